using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace TurboConf.Core.Module
{
    public enum CodeScopeType
    {
        Процедура,
        Функция,
        ДругойТип
    }

    /// <summary>Positions and blocks in a module's text; positions are indexes from 0.</summary>
    public static class TextProcessor
    {
        /// <summary>
        /// Comments, strings (which may run over several lines) and dates are matched whole, so that
        /// a word inside them is not taken for the start or the end of a method.
        /// </summary>
        private static readonly Regex MethodWords = new Regex(
            @"//[^\n]*|""(?:[^""]|"""")*""?|'[^'\n]*'?|(?<![\w.&#])(?:(Процедура|Procedure)|(Функция|Function)|(КонецПроцедуры|EndProcedure|КонецФункции|EndFunction))(?!\w)",
            RegexOptions.IgnoreCase);

        /// <summary>The module's procedures and functions: from the start of their first word to the end of their last.</summary>
        internal static List<(int Start, int End, CodeScopeType Type)> GetMethods(string text)
        {
            var methods = new List<(int, int, CodeScopeType)>();
            (int Start, CodeScopeType Type)? open = null;
            foreach (Match match in MethodWords.Matches(text))
            {
                if (open == null && (match.Groups[1].Success || match.Groups[2].Success))
                    open = (match.Index, match.Groups[1].Success ? CodeScopeType.Процедура : CodeScopeType.Функция);
                else if (open != null && match.Groups[3].Success)
                {
                    methods.Add((open.Value.Start, match.Index + match.Length, open.Value.Type));
                    open = null;
                }
            }
            if (open != null)
                methods.Add((open.Value.Start, text.Length, open.Value.Type));
            return methods;
        }

        /// <summary>The method around the position, if there is one: the position is after its first character, up to its end.</summary>
        internal static (int Start, int End, CodeScopeType Type)? GetMethodAt(List<(int Start, int End, CodeScopeType Type)> methods, int pos) =>
            methods.Where(m => m.Start < pos && pos <= m.End).Select(m => ((int, int, CodeScopeType)?)m).FirstOrDefault();

        /// <summary>
        /// The text to the left of the position inside its block: from the start of the method around
        /// it, or outside any method from the end of the last method before it (the module's body).
        /// </summary>
        public static string GetMethodText(string text, int pos, out int start, out CodeScopeType codeScopeType)
        {
            pos = Math.Max(0, Math.Min(pos, text.Length));
            var methods = GetMethods(text);
            var method = GetMethodAt(methods, pos);
            codeScopeType = method?.Type ?? CodeScopeType.ДругойТип;
            start = method?.Start ?? methods.Where(m => m.End <= pos).Select(m => m.End).DefaultIfEmpty(0).Max();
            return text.Substring(start, pos - start);
        }

        /// <summary>The caret of the position as (column, row), both from 1, and the text of its line.</summary>
        public static Point GetCaretPosAndCurrentLine(string text, int pos, out string line)
        {
            pos = Math.Max(0, Math.Min(pos, text.Length));
            var lineStart = pos == 0 ? 0 : text.LastIndexOf('\n', pos - 1) + 1;
            var lineEnd = text.IndexOf('\n', pos);
            line = text.Substring(lineStart, (lineEnd < 0 ? text.Length : lineEnd) - lineStart).TrimEnd('\r');
            var row = text.Take(lineStart).Count(c => c == '\n') + 1;
            return new Point(pos - lineStart + 1, row);
        }

        /// <summary>The position of the caret (column, row), both from 1; a column past the line's end gives its end.</summary>
        public static int GetIndexFromCaretPos(string text, Point caret)
        {
            var lineStart = 0;
            for (var row = 1; row < caret.Y; row++)
            {
                var next = text.IndexOf('\n', lineStart);
                if (next < 0)
                    return text.Length;
                lineStart = next + 1;
            }
            var lineEnd = text.IndexOf('\n', lineStart);
            lineEnd = lineEnd < 0 ? text.Length : lineEnd;
            if (lineEnd > lineStart && text[lineEnd - 1] == '\r')
                lineEnd--;
            return Math.Min(lineStart + Math.Max(caret.X, 1) - 1, lineEnd);
        }

        /// <summary>Whether the entry point is one of the two handlers of T9 (the autocomplete).</summary>
        public static bool IsT9Handler(string entryPoint) =>
            "ПередПолучениемДанныхТ9".Equals(entryPoint, StringComparison.OrdinalIgnoreCase) ||
            "ПриПолученииДанныхТ9".Equals(entryPoint, StringComparison.OrdinalIgnoreCase);
    }
}

namespace TurboConf.Core.Analyzers
{
    using TurboConf.Core.Module;

    public static class BslAnalyzer
    {
        /// <summary>
        /// The whole procedure or function around the position, with its bounds; outside any method
        /// an empty text, the bounds -1 and ДругойТип.
        /// </summary>
        public static string GetFullMethodText(string text, int pos, out int start, out int end, out CodeScopeType codeScopeType)
        {
            var method = TextProcessor.GetMethodAt(TextProcessor.GetMethods(text), pos);
            start = method?.Start ?? -1;
            end = method?.End ?? -1;
            codeScopeType = method?.Type ?? CodeScopeType.ДругойТип;
            return method == null ? "" : text.Substring(start, end - start);
        }
    }
}
