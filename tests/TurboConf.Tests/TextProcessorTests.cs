/*
 * Checks the module text processor against one sample module. The sample holds a variable, a
 * comment that names a procedure, a Russian procedure with end keywords inside a multi-line string
 * and a comment, an English function, and body code at the end. Positions are computed from the
 * sample with IndexOf. ApiTextProcessor is called both through its script method name and through
 * its C# methods, and bounds, scope, column and row come back through Variable arguments.
 */
using System.Drawing;
using ScriptEngine.Machine;
using TurboConf.Core.Module;
using TurboConf.HostApplication;
using Xunit;

namespace TurboConf.Tests
{
    public class TextProcessorTests
    {
        private const string Text =
            "Перем А;\r\n" +
            "// Процедура ВКомментарии()\r\n" +
            "Процедура Первая(П) Экспорт\r\n" +
            "\tС = \"КонецПроцедуры в строке\r\n" +
            "\t|и КонецПроцедуры на второй\";\r\n" +
            "\t// КонецПроцедуры в комментарии\r\n" +
            "\tВозврат;\r\n" +
            "КонецПроцедуры\r\n" +
            "\r\n" +
            "Function Second()\r\n" +
            "\tReturn 1;\r\n" +
            "EndFunction\r\n" +
            "Тело = 1;";

        /// <summary>
        /// Each method spans from its keyword to just past its end keyword.
        /// </summary>
        private static readonly int FirstStart = Text.IndexOf("Процедура Первая");
        /// <summary>
        /// Only the real "КонецПроцедуры" is followed by a blank line, so this skips the copies in
        /// the string and the comment.
        /// </summary>
        private static readonly int FirstEnd = Text.IndexOf("КонецПроцедуры\r\n\r\n") + "КонецПроцедуры".Length;
        private static readonly int SecondStart = Text.IndexOf("Function");
        private static readonly int SecondEnd = Text.IndexOf("EndFunction") + "EndFunction".Length;

        /// <summary>
        /// Every access calls Constructor, which the first test shows returns one shared instance.
        /// </summary>
        private static ApiTextProcessor Processor => (ApiTextProcessor)ApiTextProcessor.Constructor();

        [Fact]
        public void TheScriptGetsTheMethodAroundAPositionWithItsBounds()
        {
            var processor = Processor;
            var start = new Variable();
            var end = new Variable();
            var pos = Text.IndexOf("Возврат");

            // Called by its script name, and the start and end Variables are filled as out-values.
            processor.CallAsFunction(processor.FindMethod("ПолучитьТекстМетодаИзПозиции"),
                new IValue[] { ValueFactory.Create(Text), ValueFactory.Create(pos), start, end }, out var result);

            Assert.Equal(Text.Substring(FirstStart, FirstEnd - FirstStart), result.AsString());
            Assert.Equal(FirstStart.ToString(), start.AsString());
            Assert.Equal(FirstEnd.ToString(), end.AsString());
            Assert.Same(processor, ApiTextProcessor.Constructor());
        }

        [Fact]
        public void WordsInStringsAndCommentsDoNotEndOrStartAMethod()
        {
            // A position inside the second string line still yields the whole procedure, so the
            // "КонецПроцедуры" in the string does not end it.
            var inString = Text.IndexOf("на второй");
            Assert.Equal(Text.Substring(FirstStart, FirstEnd - FirstStart), Processor.GetMethodTextFromPos(Text, inString, new Variable(), new Variable()));

            var inComment = Text.IndexOf("ВКомментарии");
            var scope = new Variable();
            // In a comment before any method, the scope text runs from the start of the module up
            // to the position, and the scope is the module body.
            Assert.Equal(Text.Substring(0, inComment), Processor.GetCodeScopeText(Text, inComment, new Variable(), scope));
            Assert.Equal("тело модуля", scope.AsString());
        }

        [Fact]
        public void TheBlockToTheLeftHasItsScope()
        {
            var start = new Variable();
            var scope = new Variable();

            var inFunction = Text.IndexOf("Return");
            // Inside the function, the text runs from "Function" up to the position, and the scope
            // is "функция".
            Assert.Equal(Text.Substring(SecondStart, inFunction - SecondStart), Processor.GetCodeScopeText(Text, inFunction, start, scope));
            Assert.Equal("функция", scope.AsString());

            var inProcedure = Text.IndexOf("Возврат");
            Assert.Equal(Text.Substring(FirstStart, inProcedure - FirstStart), Processor.GetCodeScopeText(Text, inProcedure, start, scope));
            Assert.Equal("процедура", scope.AsString());
            Assert.Equal(FirstStart.ToString(), start.AsString());

            var inBody = Text.Length;
            // At the end of the text, the block begins right after EndFunction, which is
            // SecondEnd, so it starts with the CRLF before "Тело".
            Assert.Equal("\r\nТело = 1;", Processor.GetCodeScopeText(Text, inBody, start, scope));
            Assert.Equal("тело модуля", scope.AsString());
            Assert.Equal(SecondEnd.ToString(), start.AsString());
        }

        [Fact]
        public void OutsideAnyMethodThereIsNoMethodText()
        {
            var start = new Variable();
            var end = new Variable();
            // Outside any method the text is empty and start becomes -1. The same holds at the
            // method's first character and for empty text.
            Assert.Equal("", Processor.GetMethodTextFromPos(Text, Text.IndexOf("Тело"), start, end));
            Assert.Equal("-1", start.AsString());
            Assert.Equal("", Processor.GetMethodTextFromPos(Text, FirstStart, start, end));
            Assert.Equal("", Processor.GetMethodTextFromPos("", 0, start, end));
        }

        [Fact]
        public void TheSymbolAtAPosition()
        {
            // A position inside a word yields the whole word, and in the next line so does the
            // position just after its last letter.
            Assert.Equal("Первая", Processor.GetSymbolNameFromPos(Text, Text.IndexOf("рвая")).AsString());
            Assert.Equal("Second", Processor.GetSymbolNameFromPos(Text, Text.IndexOf("Second()") + "Second".Length).AsString());
        }

        [Theory]
        [InlineData(0, 1, 1, "Перем А;")]
        [InlineData(3, 4, 1, "Перем А;")]
        [InlineData(8, 9, 1, "Перем А;")]
        [InlineData(10, 1, 2, "// Процедура ВКомментарии()")]
        [InlineData(-1, 10, 13, "Тело = 1;")]
        public void IndexAndCaretPositionGoBothWays(int index, int col, int row, string line)
        {
            // -1 stands for the end of the text, because attribute arguments must be constants.
            if (index < 0)
                index = Text.Length;
            var colVariable = new Variable();
            var rowVariable = new Variable();

            // Columns and rows start at 1. Index 8 is the CR after "Перем А;", giving column 9,
            // and index 10 follows the CRLF, giving column 1 of row 2.
            Assert.Equal(line, Processor.GetPositionByIndex(Text, index, colVariable, rowVariable));
            Assert.Equal(col.ToString(), colVariable.AsString());
            Assert.Equal(row.ToString(), rowVariable.AsString());
            // The reverse conversion must give back the same index.
            Assert.Equal(index, Processor.GetIndexByPosition(Text, col, row));
        }

        [Fact]
        public void ACaretPastTheLineOrTheTextStaysInIt()
        {
            // Column 50 on row 1 is clamped to index 8, the end of the first line. Row 99 is
            // clamped to the end of the text.
            Assert.Equal(8, TextProcessor.GetIndexFromCaretPos(Text, new Point(50, 1)));
            Assert.Equal(Text.Length, TextProcessor.GetIndexFromCaretPos(Text, new Point(1, 99)));
            // A bare LF also breaks lines: index 4 in "a\nbc" is column 3 of row 2, with X as the
            // column and Y as the row.
            Assert.Equal(new Point(3, 2), TextProcessor.GetCaretPosAndCurrentLine("a\nbc", 4, out var line));
            Assert.Equal("bc", line);
        }
    }
}
