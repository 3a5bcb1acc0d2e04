using System;

namespace TurboConf.Core.LogTraceListener
{
    public class TraceEventArgs : EventArgs
    {
        public string Category { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Hands each of TurboApi's traces to whoever listens, with its category (Debug, Error).
    /// </summary>
    public class MessageTraceListener
    {
        public event EventHandler<TraceEventArgs> MessageReceived;

        public void Write(string message, string category)
        {
            MessageReceived?.Invoke(this, new TraceEventArgs { Category = category, Message = message });
        }
    }
}
