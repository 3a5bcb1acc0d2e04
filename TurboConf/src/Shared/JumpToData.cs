/*
 * Wraps a list of displayed metadata entries in one settable property.
 */
using System.Collections.Generic;
using System.Reflection;

namespace TurboConf.Shared
{
    [Obfuscation(Exclude = true)]
    public class JumpToData
    {
        public List<DisplayedMetadataType> Items { get; set; }
    }
}
