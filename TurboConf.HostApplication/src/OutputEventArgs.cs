/*
 * Event data that carries a single OutputItem.
 */
using System;
using System.Windows.Forms;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    public class OutputEventArgs : EventArgs
    {
        public OutputItem OutputItem { get; set; }
    }
}
