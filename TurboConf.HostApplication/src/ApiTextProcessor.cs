/*
 * Gives scripts one shared TextProcessor object for working with module text. It finds the method
 * or block around a caret index, reads the identifier under the caret, and converts between a
 * character index and a column/row pair. Each method passes the text and index to BslAnalyzer or
 * TextProcessor, returns the main result, and writes any secondary results into by-reference
 * script variables.
 */
using Newtonsoft.Json;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TurboConf.Core.Analyzers;
using TurboConf.Core.Module;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;
using static TurboConf.Core.Module.TextProcessor;

namespace TurboConf.HostApplication
{
    [ContextClass("ТекстовыйПроцессор", "TextProcessor")]
    public class ApiTextProcessor : AutoContext<ApiTextProcessor>
    {
        static object _locker = new object();

        static ApiTextProcessor _instance;

        /// <summary>
        /// Double-checked creation: the unlocked test skips the lock once the object exists, and
        /// the test inside the lock stops a thread that waited from building a second one.
        /// </summary>
        public static ApiTextProcessor Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_locker)
                    {
                        if (_instance == null)
                        {
                            _instance = new ApiTextProcessor();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Script construction returns the shared instance, so every script that creates a
        /// TextProcessor gets the same object.
        /// </summary>
        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return Instance;
        }

        [ContextMethod("ПолучитьТекстМетодаИзПозиции", "GetMethodTextFromPos")]
        public string GetMethodTextFromPos(string text, int pos, [ByRef] IVariable startPos, [ByRef] IVariable endPos)
        {
            var posMethodStart = 0;
            var posMethodEnd = 0;
            CodeScopeType codeScopeType = CodeScopeType.ДругойТип;
            // The analyzer's scope type is dropped here, so only the text and the start and end
            // indexes reach the script.
            var methodText = BslAnalyzer.GetFullMethodText(text, pos, out posMethodStart, out posMethodEnd, out codeScopeType);
            startPos.Value = ValueFactory.Create(posMethodStart);
            endPos.Value = ValueFactory.Create(posMethodEnd);
            return methodText;
        }

        [ContextMethod("ПолучитьТекстБлокаСлева", "GetCodeScopeText")]
        public string GetCodeScopeText(string text, int pos, [ByRef] IVariable startPos, [ByRef] IVariable codeScope)
        {
            var posMethodStart = 0;
                CodeScopeType codeScopeType = CodeScopeType.ДругойТип;
            var methodText = GetMethodText(text, pos, out posMethodStart, out codeScopeType);
            startPos.Value = ValueFactory.Create(posMethodStart);
            // Procedure maps to "процедура" and function to "функция"; every other scope type
            // falls back to "тело модуля".
            var strScopeType = "тело модуля";
            if (codeScopeType == CodeScopeType.Процедура)
                strScopeType = "процедура";
            else if(codeScopeType == CodeScopeType.Функция)
                strScopeType = "функция";
            codeScope.Value = ValueFactory.Create(strScopeType);
            return methodText;
        }

        [ContextMethod("ПолучитьИмяИдентификатораИзПозиции", "GetSymbolNameFromPos")]
        public IValue GetSymbolNameFromPos(string text, int pos)
        {
            // A marker character is inserted at the caret so the regex can anchor on it. pos must
            // be within 0..text.Length, or Insert throws.
            text = text.Insert(pos, "◘");

            // Matches the identifier characters just before and after the marker. For example, "x
            // = Value;" with pos 6 becomes "x = Va◘lue;", which matches "Va◘lue" and yields
            // "Value". With no identifier characters beside the caret, only the marker matches and
            // the result is an empty string.
            var match = Regex.Match(text, @"([\w_][\w\d_]*)?◘[\w\d_]*");
            if (match.Success)
            {
                return ValueFactory.Create(match.Value.Replace("◘",""));
            }
            
            return ValueFactory.Create();
        }

        [ContextMethod("ПолучитьПозициюПоИндексу", "GetPositionByIndex")]
        public string GetPositionByIndex(string text, int pos, [ByRef] IVariable col, [ByRef] IVariable row)
        {
            string line;
            // The point's Y goes to row and its X to col, and the method returns the text of the
            // line holding the index.
            var result = TextProcessor.GetCaretPosAndCurrentLine(text, pos, out line);
            row.Value = ValueFactory.Create(result.Y);
            col.Value = ValueFactory.Create(result.X);
            return line;
        }

        [ContextMethod("ПолучитьИндексИзПозиции", "GetIndexByPosition")]
        public int GetIndexByPosition(string text, int col, int row)
        {
            return TextProcessor.GetIndexFromCaretPos(text, new Point(col, row));
        }
    }
}
