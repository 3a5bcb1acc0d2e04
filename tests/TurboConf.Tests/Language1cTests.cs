/*
 * Checks the Metadata lookups that classify words of the built-in language: reserved words, query
 * terms, global-context names, events, event parameters, form properties and object properties.
 * Each lookup is tried with Russian and English names in mixed letter case, against near-miss
 * names and, where the lookup allows it, null.
 */
using TurboConf.Language1c;
using Xunit;

namespace TurboConf.Tests
{
    public class Language1cTests
    {
        /// <summary>
        /// Matching ignores letter case, so lower-case procedure and upper-case КОНЕЦФУНКЦИИ are
        /// both found.
        /// </summary>
        [Theory]
        [InlineData("Процедура")]
        [InlineData("procedure")]
        [InlineData("КОНЕЦФУНКЦИИ")]
        [InlineData("EndFunction")]
        [InlineData("Неопределено")]
        [InlineData("Undefined")]
        public void ReservedWordsAreKnownInBothSpellings(string word)
        {
            Assert.True(Metadata.IsReservedWord(word));
        }

        [Theory]
        [InlineData("Для", "While")]
        [InlineData("Пока", "For")]
        [InlineData("Если", "Try")]
        [InlineData("Попытка", "If")]
        public void ExcludeTemplatesLetsThroughTheFourTemplateOpeners(string russian, string english)
        {
            Assert.True(Metadata.IsReservedWord(russian));
            Assert.True(Metadata.IsReservedWord(english));
            // Each word is reserved by default and stops being reserved only when the
            // exclude-templates flag is true.
            Assert.False(Metadata.IsReservedWord(russian, true));
            Assert.False(Metadata.IsReservedWord(english, true));
        }

        [Fact]
        public void ExcludeTemplatesKeepsTheOtherWordsReserved()
        {
            // The flag excludes only the four template openers: Тогда, EndIf and Исключение stay
            // reserved with it set, while Перечисления is not reserved at all.
            Assert.True(Metadata.IsReservedWord("Тогда", true));
            Assert.True(Metadata.IsReservedWord("EndIf", true));
            Assert.True(Metadata.IsReservedWord("Исключение", true));
            Assert.False(Metadata.IsReservedWord("Перечисления"));
        }

        [Fact]
        public void QueryTermsAndGlobalContext()
        {
            Assert.True(Metadata.IsQueryTerm("выбрать"));
            Assert.True(Metadata.IsQueryTerm("Where"));
            // A term may contain a space, as ORDER BY is matched as a single term.
            Assert.True(Metadata.IsQueryTerm("ORDER BY"));
            Assert.False(Metadata.IsQueryTerm("Процедура"));

            Assert.True(Metadata.IsGlobalContext("рабочаядата"));
            Assert.True(Metadata.IsGlobalContext("MainInterface"));
            // РабочаяДата is in the global-context list and ТекущаяДата is not, so the result
            // depends on list membership alone.
            Assert.False(Metadata.IsGlobalContext("ТекущаяДата"));
        }

        [Fact]
        public void EventsAreFoundThroughEachOfTheirLists()
        {
            // Each specific list is checked with a name from it, then IsEvent must find a name
            // from every list, including CommandProcessing for the command event.
            Assert.True(Metadata.IsFormEvent("ПриОткрытии"));
            Assert.True(Metadata.IsObjectEvent("ОбработкаЗаполнения"));
            Assert.True(Metadata.IsSystemEvent("OnStart"));
            Assert.True(Metadata.IsFormAndObjectEvent("BeforeWrite"));
            Assert.True(Metadata.IsCommandEvent("ОбработкаКоманды"));
            foreach (var name in new[] { "ПриОткрытии", "ОбработкаЗаполнения", "OnStart", "BeforeWrite", "CommandProcessing" })
                Assert.True(Metadata.IsEvent(name), name);

            // IsEvent matches whole names only, so a longer name that begins with an event fails;
            // null returns false; an event from one list is not found through another list's
            // lookup.
            Assert.False(Metadata.IsEvent("ПриОткрытииФормы"));
            Assert.False(Metadata.IsEvent(null));
            Assert.False(Metadata.IsSystemEvent("ПриОткрытии"));
        }

        [Fact]
        public void PropertiesAndParametersAreWholeNameMatches()
        {
            // Matching is case-insensitive and on whole names: Авто and Ссылк, which are prefixes
            // of real names, are rejected, and null gives false.
            Assert.True(Metadata.IsEventParameter("ДополнительныеПараметры"));
            Assert.True(Metadata.IsEventParameter("item"));
            Assert.False(Metadata.IsEventParameter("Элементы"));

            Assert.True(Metadata.IsFormProperty("АвтоЗаголовок"));
            Assert.True(Metadata.IsFormProperty("modified"));
            Assert.False(Metadata.IsFormProperty("Авто"));

            Assert.True(Metadata.IsObjectProperty("Наименование"));
            Assert.True(Metadata.IsObjectProperty("ref"));
            Assert.False(Metadata.IsObjectProperty("Ссылк"));
            Assert.False(Metadata.IsObjectProperty(null));
        }
    }
}
