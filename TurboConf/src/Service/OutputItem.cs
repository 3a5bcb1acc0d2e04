using System;
using System.Text.RegularExpressions;
using ScriptEngine.HostedScript.Library;
using TurboConf.Shared;

namespace TurboConf.Service
{
    /// <summary>A service message: its whole text (DisplayedValue), its status and its time.</summary>
    public class OutputItem : DisplayedItem
    {
        public OutputItem(string title, string text, MessageStatusEnum status, DateTime dateTime) : base(text, text)
        {
            Title = title;
            Status = status;
            DateTime = dateTime;
            ShortText = Regex.Replace(text ?? "", @"\s*[\r\n]+\s*", " ");
        }

        public string Title { get; }
        public MessageStatusEnum Status { get; }
        public DateTime DateTime { get; }

        /// <summary>The text on one line.</summary>
        public string ShortText { get; }

        public override string ToString() => $"[{DateTime:HH:mm:ss}] {ShortText}";
    }
}
