using System;
using System.Linq;
using System.Windows.Forms;

namespace TurboConf.Core
{
    public static class Helpers
    {
        /// <summary>The clipboard's text, empty when it holds none or cannot be read.</summary>
        public static string GetClipboard()
        {
            try
            {
                return Clipboard.ContainsText() ? Clipboard.GetText() : "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>Puts the text on the clipboard; an empty text clears it.</summary>
        public static void SetClipboard(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                    Clipboard.Clear();
                else
                    Clipboard.SetText(text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>The installed English input language, else the default one.</summary>
        public static InputLanguage EnglishInputLanguage =>
            InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().FirstOrDefault(l => l.Culture.TwoLetterISOLanguageName == "en")
            ?? InputLanguage.DefaultInputLanguage;

        public static string Truncate(this string value, int maxLength, bool ellipsis = false)
        {
            if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
                return value;
            return value.Substring(0, maxLength) + (ellipsis ? "..." : "");
        }
    }
}
