using TurboConf.Core.TurboAPI;

namespace TurboConf.Service.Actions
{
    public static class TurboConfActions
    {
        /// <summary>The document window that the configurator's focused element belongs to, if it is a known document.</summary>
        public static DocumentWindow IdentifyDocument(UIAutomationInfo info)
        {
            if (info?.ControlType != "документ" || string.IsNullOrEmpty(info.DocumentRuntimeId))
                return null;
            return TurboApi.Documents.TryGetValue(info.DocumentRuntimeId, out var document) ? document : null;
        }
    }
}
