/*
 * Answers yes-or-no questions about a single word: whether it is a keyword of the scripting
 * language, a query-language term, one of three global-context names, a known event handler name,
 * an event parameter name, or a form or object property. Every check compares the whole input
 * against fixed Cyrillic and Latin spellings, using current-culture, case-insensitive equality. So
 * "ENDIF", "EndIf" and "endif" are treated alike, but "End If" is not. The keyword, query-term and
 * global-context checks are chains of if statements that return on the first hit, while the other
 * checks scan private static lists with Any. IsEvent ties the event lists together by trying each
 * event category in turn, and since nothing here changes the lists, the methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TurboConf.Language1c
{
    /// <summary>
    /// Static helper with no instance state; every method is a pure lookup over literals or the
    /// read-only-in-practice lists at the bottom.
    /// </summary>
    public static class Metadata
    {
        /// <summary>
        /// Returns true when name equals any entry of _objectProperties, ignoring case under the
        /// current culture. A null name gives false, because string.Equals with a null argument
        /// returns false. An empty name also gives false, since no entry is empty. Example: "ref",
        /// "REF" and "Ссылка" all return true, while "Refs" returns false because only whole-string
        /// equality counts.
        /// </summary>
        public static bool IsObjectProperty(string name)
        {
            return _objectProperties.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Same linear, case-insensitive scan as IsObjectProperty, but over _formProperties. For
        /// example, "thisform" and "ЭТАФОРМА" both return true, and null returns false.
        /// </summary>
        public static bool IsFormProperty(string name)
        {
            return _formProperties.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Checks keyword pairs one after another and returns true on the first match, so the order
        /// of the checks never changes the result. Because word.Equals is called on the argument
        /// itself, a null word throws NullReferenceException instead of returning false. When
        /// excludeTemplates is true, only the four opening words guarded below (for, while, if, try
        /// and their Cyrillic forms) stop counting as reserved. Every other keyword is still
        /// reported.
        /// </summary>
        public static bool IsReservedWord(string word, bool excludeTemplates = false)
        {
            // The three literal constants (undefined, false, true) are counted as reserved words
            // here, before any statement keywords.
            if (word.Equals("Неопределено", StringComparison.CurrentCultureIgnoreCase) || word.Equals("Undefined", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("Ложь", StringComparison.CurrentCultureIgnoreCase) || word.Equals("False", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("Истина", StringComparison.CurrentCultureIgnoreCase) || word.Equals("True", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Logical operators are reserved as whole words only; a token like "android" does not
            // match "and" because the comparison is on the entire string.
            if (word.Equals("и", StringComparison.CurrentCultureIgnoreCase) || word.Equals("and", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("или", StringComparison.CurrentCultureIgnoreCase) || word.Equals("or", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("не", StringComparison.CurrentCultureIgnoreCase) || word.Equals("not", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("возврат", StringComparison.CurrentCultureIgnoreCase) || word.Equals("return", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("новый", StringComparison.CurrentCultureIgnoreCase) || word.Equals("new", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // When excludeTemplates is true this block does not return, and control falls through
            // the remaining checks, none of which equal "for". So IsReservedWord("For", true) ends
            // at the final return false, while IsReservedWord("For") returns true here.
            if (word.Equals("для", StringComparison.CurrentCultureIgnoreCase) || word.Equals("for", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!excludeTemplates)
                    return true;
            }

            // The remaining parts of a loop header ("each", "in", "to", "do") stay reserved even
            // when excludeTemplates is true; only the opening word of the construct is affected.
            if (word.Equals("каждого", StringComparison.CurrentCultureIgnoreCase) || word.Equals("each", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("из", StringComparison.CurrentCultureIgnoreCase) || word.Equals("in", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("по", StringComparison.CurrentCultureIgnoreCase) || word.Equals("to", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("цикл", StringComparison.CurrentCultureIgnoreCase) || word.Equals("do", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Closing keywords are matched as one concatenated token, such as "enddo"; the input
            // "End Do" with a space never matches.
            if (word.Equals("конеццикла", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("enddo", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Same fall-through as the "for" check: with excludeTemplates set, "while" reaches the
            // final return false.
            if (word.Equals("пока", StringComparison.CurrentCultureIgnoreCase) || word.Equals("while", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!excludeTemplates)
                    return true;
            }

            if (word.Equals("прервать", StringComparison.CurrentCultureIgnoreCase) || word.Equals("break", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("продолжить", StringComparison.CurrentCultureIgnoreCase) || word.Equals("continue", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("вызватьисключение", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("raise", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("перем", StringComparison.CurrentCultureIgnoreCase) || word.Equals("var", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("процедура", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("procedure", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("конецпроцедуры", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("endprocedure", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("функция", StringComparison.CurrentCultureIgnoreCase) || word.Equals("function", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("конецфункции", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("endfunction", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("экспорт", StringComparison.CurrentCultureIgnoreCase) || word.Equals("export", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("знач", StringComparison.CurrentCultureIgnoreCase) || word.Equals("val", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("перейти", StringComparison.CurrentCultureIgnoreCase) || word.Equals("goto", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // With excludeTemplates set, "if" falls through; "then", "elsif", "else" and "endif"
            // below still return true regardless of the flag.
            if (word.Equals("если", StringComparison.CurrentCultureIgnoreCase) || word.Equals("if", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!excludeTemplates)
                    return true;
            }

            if (word.Equals("тогда", StringComparison.CurrentCultureIgnoreCase) || word.Equals("then", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("иначеесли", StringComparison.CurrentCultureIgnoreCase) || word.Equals("elsif", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("иначе", StringComparison.CurrentCultureIgnoreCase) || word.Equals("else", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("конецесли", StringComparison.CurrentCultureIgnoreCase) || word.Equals("endif", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            
            // With excludeTemplates set, "try" falls through to false, but "except" and "endtry"
            // remain reserved.
            if (word.Equals("попытка", StringComparison.CurrentCultureIgnoreCase) || word.Equals("try", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!excludeTemplates)
                    return true;
            }

            if (word.Equals("исключение", StringComparison.CurrentCultureIgnoreCase) || word.Equals("except", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("конецпопытки", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("endtry", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Dynamic-code keywords count as reserved words, so a caller that treats reserved
            // words specially treats "Execute(...)" or "Eval(...)" names the same way.
            if (word.Equals("выполнить", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("execute", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (word.Equals("вычислить", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("eval", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Region and the insert/delete markers below are matched as bare words. Any leading
            // character in the input, such as "#" or "&", prevents a match, so a caller must strip
            // such prefixes first.
            if (word.Equals("Область", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("Region", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (word.Equals("КонецОбласти", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("EndRegion", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Async and await modifiers are reserved in both spellings, like the other keywords.
            if (word.Equals("Асинх", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("Async", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("Ждать", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("Await", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("Вставка", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("Insert", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("КонецВставки", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("EndInsert", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("Удаление", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("Delete", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("КонецУдаления", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("EndDelete", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Reached when no pair matched, and also for the four template openers when
            // excludeTemplates is true.
            return false;
        }

        /// <summary>
        /// Like IsReservedWord, this calls Equals on word, so a null word throws, and the first
        /// match returns true. Most checks are single words, but a few contain a space. Those only
        /// match when the caller passes the phrase with exactly one space between the words.
        /// </summary>
        public static bool IsQueryTerm(string word)
        {
            if (word.Equals("ВЫБРАТЬ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("SELECT", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ГДЕ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("WHERE", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("РАЗЛИЧНЫЕ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("DISTINCT", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ПОДОБНО", StringComparison.CurrentCultureIgnoreCase) || word.Equals("LIKE", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ПЕРВЫЕ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("TOP", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (word.Equals("ВЫБОР", StringComparison.CurrentCultureIgnoreCase) || word.Equals("CASE", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (word.Equals("СОЕДИНЕНИЕ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("JOIN", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            // "GROUP BY" matches only as that exact two-word string. For "GROUP  BY" with two
            // spaces, or with a line break, this check fails, but the separate GROUP and BY checks
            // below still accept each word on its own.
            if (word.Equals("СГРУППИРОВАТЬ ПО", StringComparison.CurrentCultureIgnoreCase) || word.Equals("GROUP BY", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("СГРУППИРОВАТЬ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("GROUP", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ОБЪЕДИНИТЬ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("UNION", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // The same one-space rule applies to "ORDER BY"; the following checks accept "ORDER"
            // and "BY" individually.
            if (word.Equals("УПОРЯДОЧИТЬ ПО", StringComparison.CurrentCultureIgnoreCase) || word.Equals("ORDER BY", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("УПОРЯДОЧИТЬ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("ORDER", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Accepting "ПО"/"BY" alone means a caller that splits a query into single words still
            // gets true for both halves of "GROUP BY" and "ORDER BY".
            if (word.Equals("ПО", StringComparison.CurrentCultureIgnoreCase) || word.Equals("BY", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ИМЕЮЩИЕ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("HAVING", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ИЗ", StringComparison.CurrentCultureIgnoreCase) || word.Equals("FROM", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // "IN" is compared case-insensitively, so "in" returns true here and also from
            // IsReservedWord, where it pairs with "из". A word can therefore belong to both
            // vocabularies at once.
            if (word.Equals("В", StringComparison.CurrentCultureIgnoreCase) || word.Equals("IN", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // The constants undefined, NULL, true and false are query terms as well, so literals
            // in query text are recognised in either spelling.
            if (word.Equals("НЕОПРЕДЕЛЕНО",StringComparison.CurrentCultureIgnoreCase) || word.Equals("Undefined", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("NULL", StringComparison.CurrentCultureIgnoreCase) || word.Equals("ПУСТОТА", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ИСТИНА", StringComparison.CurrentCultureIgnoreCase) || word.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase) || word.Equals("ЛОЖЬ", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // "INTO" and its Cyrillic form mark temporary-table placement; either word alone
            // returns true.
            if (word.Equals("ПОМЕСТИТЬ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("INTO", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("В", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("ИЕРАРХИИ", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (word.Equals("ИНДЕКСИРОВАТЬ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("ПО", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            // "DROP" and its Cyrillic form return true on their own, independent of any table name
            // that follows.
            if (word.Equals("УНИЧТОЖИТЬ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("DROP", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ДЛЯ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("ИЗМЕНЕНИЯ", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("СОЕДИНЕНИЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("JOIN", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            // Join modifiers are accepted one word at a time, so "LEFT", "OUTER" and "JOIN" each
            // return true separately, whatever words surround them.
            if (word.Equals("ЛЕВОЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("LEFT", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ПРАВОЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("RIGHT", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ВНЕШНЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("OUTER", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ВНУТРЕННЕЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("INNER", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ПОЛНОЕ", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("FULL", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            } 

            // Any word not matched above, including an empty string, ends here as false.
            return false;
        }

        /// <summary>
        /// Recognises only three global-context names, each in Cyrillic and Latin spelling. A null
        /// word throws, because Equals is called on it.
        /// </summary>
        public static bool IsGlobalContext(string word)
        {
            if (word.Equals("РабочаяДата", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("WorkingDate", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ГлавныйСтиль", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("MainStyle", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            if (word.Equals("ГлавныйИнтерфейс", StringComparison.CurrentCultureIgnoreCase) ||
                word.Equals("MainInterface", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// _commandEvents holds a single pair, so this returns true only for "CommandProcessing" or
        /// its Cyrillic form, in any letter case.
        /// </summary>
        public static bool IsCommandEvent(string name)
        {
            return _commandEvents.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Scans _formEvents case-insensitively; a null name returns false instead of throwing.
        /// </summary>
        public static bool IsFormEvent(string name)
        {
            return _formEvents.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Scans _eventsParameters. Since "Item" and "Control" are both listed, either parameter
        /// name returns true.
        /// </summary>
        public static bool IsEventParameter(string name)
        {
            return _eventsParameters.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Scans _objectEvents only; names shared by forms and objects live in _formAndObjectEvents
        /// and are not seen here.
        /// </summary>
        public static bool IsObjectEvent(string name)
        {
            return _objectEvents.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        public static bool IsSystemEvent(string name)
        {
            return _systemEvents.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns true only for the names in _formAndObjectEvents. For example, "BeforeWrite" is
        /// true here but false from both IsFormEvent and IsObjectEvent.
        /// </summary>
        public static bool IsFormAndObjectEvent(string name)
        {
            return _formAndObjectEvents.Any(s => s.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Tries the five event categories in order and stops at the first that matches; the order
        /// affects only speed, not the result. For example, "BeforeStart" is found by IsFormEvent
        /// first, even though _systemEvents also lists it. "CommandProcessing" fails four scans
        /// before IsCommandEvent returns true, and null passes through all five and gives false.
        /// </summary>
        public static bool IsEvent(string name)
        {
            return IsFormEvent(name) || IsObjectEvent(name) || IsSystemEvent(name) || IsFormAndObjectEvent(name) ||
                   IsCommandEvent(name);
        }
        /// <summary>
        /// Event names valid in both object modules and form modules. IsFormEvent and IsObjectEvent
        /// do not consult this list, so callers needing these names must use IsFormAndObjectEvent
        /// or IsEvent.
        /// </summary>
        private static List<string> _formAndObjectEvents = new List<string>()
        {
            // События модуля объекта и события формы
            "ПередЗаписью", "BeforeWrite",
            "ПриЗаписи", "OnWrite",
            "ПередВыполнением", "BeforeExecute",
            "ОбработкаПроверкиЗаполнения", "FillCheckProcessing"
        };

        /// <summary>
        /// Object-module event names, mostly as Cyrillic/Latin pairs, read only by IsObjectEvent.
        /// </summary>
        private static List<string> _objectEvents = new List<string>()
        {
            "ОбработкаЗаполнения", "Filling",
            "ПередУдалением", "BeforeDelete",
            "ПриКопировании", "OnCopy",
            "ПриУстановкеНовогоКода", "OnSetNewCode",
            "ОбработкаПроведения", "Posting",
            "ОбработкаУдаленияПроведения", "UndoPosting",
            "ПриУстановкеНовогоНомера", "OnSetNewNumber",
            "ПриКомпоновкеРезультата", "OnComposeResult",
            "ОбработкаИнтерактивнойАктивации", "InteractiveActivationProcessing",
            "ОбработкаПроверкиВыполнения", "OnCheckExecutionProcessing",
            "ПередИнтерактивнымВыполнением", "BeforeExecuteInteractively",
            "ПриВыполнении", "OnExecute"
        };

        /// <summary>
        /// Form event names in three commented groups. Some names appear more than once, and a
        /// repeat changes nothing because Any only asks whether some entry matches. Several names,
        /// such as "BeforeStart" and "BeforeExecute", also appear in other event lists, so one name
        /// can belong to more than one category.
        /// </summary>
        private static List<string> _formEvents = new List<string>()
        {
            "ВнешнееСобытие", "ExternalEvent",
            "ОбновлениеОтображения", "RefreshDisplay",
            "ОбработкаАктивизацииОбъекта", "ObjectActivationProcessing",
            "ОбработкаВыбора", "ChoiceProcessing",
            "ОбработкаЗаписиНовогоОбъекта", "NewObjectWriteProcessing",
            "ОбработкаОповещения", "NotificationProcessing",
            "ПриОткрытии", "OnOpen",
            "ПередЗакрытием", "BeforeClose",
            "ПередОткрытием", "BeforeOpen",
            "ПриЗакрытии", "OnClose",
            "ПриПовторномОткрытии", "OnReopen",
            "ПослеЗаписи", "AfterWrite",
            "ПриИзмененииДанных", "OnDataChange",
            "ПередСохранениемЗначений", "BeforeSaveValues",
            "ПослеВосстановленияЗначений", "AfterRestoreValues",
            // События формы модуля формы УФ
            "ВнешнееСобытие", "ExternalEvent",
            "ОбработкаАктивизации", "ActivationProcessing",
            "ОбработкаВыбора", "ChoiceProcessing",
            "ОбработкаЗаписиНового", "NewWriteProcessing",
            "ОбработкаОповещения", "NotificationProcessing",
            "ОбработкаПроверкиЗаполненияНаСервере", "FillCheckProcessingAtServer",
            "ПередЗагрузкойДанныхИзНастроекНаСервере", "BeforeLoadDataFromSettingsAtServer",
            "ПередЗакрытием", "BeforeClose",
            "ПриЗагрузкеДанныхИзНастроекНаСервере", "OnLoadDataFromSettingsAtServer",
            "ПриЗакрытии", "OnClose",
            "ПриОткрытии", "OnOpen",
            "ПриПовторномОткрытии", "OnReopen",
            "ПриСозданииНаСервере", "OnCreateAtServer",
            "ПриСохраненииДанныхВНастройкахНаСервере", "OnSaveDataInSettingsAtServer",
            "ПередЗаписьюНаСервере", "BeforeWriteAtServer",
            "ПослеЗаписиНаСервере", "AfterWriteAtServer",
            "ПриЗаписиНаСервере", "OnWriteAtServer",
            "ПриЧтенииНаСервере", "OnReadAtServer",
            "ПередЗагрузкойВариантаНаСервере", "BeforeLoadVariantAtServer",
            "ПередЗагрузкойПользовательскихНастроекНаСервере", "BeforeLoadUserSettingsAtServer",
            "ПриЗагрузкеВариантаНаСервере", "OnLoadVariantAtServer",
            "ПриЗагрузкеПользовательскихНастроекНаСервере", "OnLoadUserSettingsAtServer",
            "ПриСохраненииВариантаНаСервере", "OnSaveVariantAtServer",
            "ПриСохраненииПользовательскихНастроекНаСервере", "OnSaveUserSettingsAtServer",
            // События модуля управляемого приложения
            "ПередСтартом", "BeforeStart",
            "ПослеВосстановленияЗначений", "AfterRestoreValues",
            "ПередВыполнением", "BeforeExecute"
        };

        /// <summary>
        /// Command handler event names, read only by IsCommandEvent.
        /// </summary>
        private static List<string> _commandEvents = new List<string>()
        {
            "ОбработкаКоманды", "CommandProcessing"
        };

        /// <summary>
        /// Application-level event names read by IsSystemEvent. "BeforeStart" pairs here with a
        /// different Cyrillic word than in _formEvents, so both Cyrillic forms are recognised by
        /// IsEvent.
        /// </summary>
        private static List<string> _systemEvents = new List<string>()
        {
            // События модуля управляемого приложения
            "ПередНачаломРаботыСистемы", "BeforeStart",
            "ПриНачалеРаботыСистемы", "OnStart",
            "ПередЗавершениемРаботыСистемы", "BeforeExit",
            "ПриЗавершенииРаботыСистемы", "OnExit",
            "ОбработкаВнешнегоСобытия", "ExternEventProcessing",
            "УстановкаПараметровСеанса", "SessionParametersSetting"
        };

        /// <summary>
        /// Parameter names read by IsEventParameter. Not every entry has a partner in the other
        /// script: "Item" stands alone, and the last two entries are Cyrillic only.
        /// </summary>
        private static List<string> _eventsParameters = new List<string>()
        {
            "Кнопка", "Button",
            "Элемент", "Control",
            "Item",
            "Команда", "Command",
            "Результат", "ДополнительныеПараметры"
        };

        /// <summary>
        /// Form property names in Cyrillic/Latin pairs, read only by IsFormProperty. Lookup is a
        /// linear scan, so cost grows with the list, and duplicated names still give the same true
        /// result.
        /// </summary>
        private static List<string> _formProperties = new List<string>()
        {
            "АвтоЗаголовок", "AutoTitle",
            "ВладелецФормы", "FormOwner",
            "Высота", "Height",
            "Заголовок", "Caption",
            "ЗакрыватьПриВыборе", "CloseOnChoice",
            "ЗакрыватьПриЗакрытииВладельца", "CloseOnOwnerClose",
            "ИзменениеРазмера", "SizeChange",
            "ИзменятьСпособОтображенияОкна", "ChangeWindowAppearanceMode",
            "КартинкаЗаголовка", "CaptionPicture",
            "КлючСохраненияПоложенияОкна", "WindowOptionsKey",
            "КлючУникальности", "UniqueKey",
            "МножественныйВыбор", "MultipleChoice",
            "МодальныйРежим", "ModalMode",
            "Модифицированность", "Modified",
            "НачальноеЗначениеВыбора", "ChoiceInitialValue",
            "Панель", "Panel",
            "ПоведениеКлавишиEnter", "EnterKeyBehavior",
            "ПоложениеОкна", "WindowLocation",
            "ПоложениеПрикрепленногоОкна", "WindowDockLocation",
            "РазрешитьЗакрытие", "AllowClose",
            "РазрешитьСоединятьОкно", "AllowJoinWindow",
            "РазрешитьСостояниеОбычное", "AllowNormalState",
            "РазрешитьСостояниеПрикрепленное", "AllowDockedState",
            "РазрешитьСостояниеПрячущееся", "AllowAutohideState",
            "РазрешитьСостояниеСвободное", "AllowFloatState",
            "РежимВыбора", "ChoiceMode",
            "РежимРабочегоСтола", "DesktopMode",
            "СоединяемоеОкно", "ConnectableWindow",
            "СостояниеОкна", "WindowState",
            "СпособОтображенияОкна", "WindowAppearanceMode",
            "Стиль", "Style",
            "ТекущийЭлемент", "CurrentControl",
            "ТолькоПросмотр", "ReadOnly",
            "Ширина", "Width",
            "ЭлементыФормы", "Controls",
            "ЭтаФорма", "ThisForm",
            "АвтоматическоеСохранениеДанныхВНастройках", "AutoSaveDataInSettings",
            "Группировка", "Group",
            "Доступность", "Enabled",
            "ИмяФормы", "FormName",
            "КлючНазначенияИспользования", "PurposeUseKey",
            "КоманднаяПанель", "CommandBar",
            "Команды", "Commands",
            "Окно", "Window",
            "Параметры", "Parameters",
            "ПодчиненныеЭлементы", "ChildItems",
            "ПоложениеКоманднойПанели", "CommandBarLocation",
            "ПроверятьЗаполнениеАвтоматически", "AutoFillCheck",
            "РежимОткрытияОкна", "WindowOpeningMode",
            "СохранениеДанныхВНастройках", "SaveDataInSettings",
            "СохраняемыеВНастройкахДанныеМодифицированы", "SavedInSettingsDataModified",
            "УникальныйИдентификатор", "UUID",
            "УсловноеОформление", "ConditionalAppearance",
            "ШиринаПодчиненныхЭлементов", "SlaveItemsWidth",
            "Элементы", "Items",
            "ПараметрОтборПоЗначению", "FilterByValueParameter",
            "Автонумерация", "Autonumeration",
            "ИспользованиеДляГруппИЭлементов", "UseForFoldersAndItems",
            "ПараметрОбъектКопирования", "CopyingObjectParameter",
            "ПараметрОснование", "BasisParameter",
            "ПараметрВыборГруппИЭлементов", "ChoiceFoldersAndItemsParameter",
            "ПараметрВыборПоВладельцу", "ChoiceByOwnerParameter",
            "ПараметрОтборПоВладельцу", "FilterByOwnerParameter",
            "ПараметрТекущаяСтрока", "CurrentLineParameter",
            "АвтоВремя", "AutoTime",
            "ИспользоватьРежимПроведения", "UsePostingMode",
            "ПараметрОснование", "BasisParameter",
            "ПриЗаписиПерепроводить", "RepostOnWrite",
            "НастройкаОтбора", "FilterSettings",
            "ПроверкаОтображенияНовойСтроки", "NewRowShowCheck",
            "ВосстанавливатьЗначенияПриОткрытии", "RestoreValuesOnOpen",
            "ДанныеРасшифровки", "DetailsData",
            "РезультатОтчета", "ReportResult",
            "ОтображатьСтандартнуюКартинку", "DisplayDefaultPicture",
            "ЗаписатьВФорме", "WriteInForm",
            "ПараметрОтборПоИзмерению", "FilterByDimensionParameter",
            "ПараметрОтборПоРегистратору", "FilterByRecorderParameter",
            "Основное", "IsMain"
        };

        /// <summary>
        /// Object property names read only by IsObjectProperty. Entries span several kinds of
        /// objects, so a true result says the name is a known property of some object, not of a
        /// particular one.
        /// </summary>
        private static List<string> _objectProperties = new List<string>()
        {
            "ВерсияДанных", "DataVersion",
            "Владелец", "Owner",
            "ДополнительныеСвойства", "AdditionalProperties",
            "Код", "Code",
            "Наименование", "Description",
            "ОбменДанными", "DataExchange",
            "ПометкаУдаления", "DeletionMark",
            "Предопределенный", "Predefined",
            "Родитель", "Parent",
            "Ссылка", "Ref",
            "ЭтоГруппа", "IsFolder",
            "ЭтотОбъект", "ThisObject",
            "Дата", "Date",
            "Движения", "RegisterRecords",
            "ДополнительныеСвойства", "AdditionalProperties",
            "Номер", "Number",
            "ПринадлежностьПоследовательностям", "BelongingToSequences",
            "Проведен", "Posted",
            "КомпоновщикНастроек", "SettingsComposer",
            "СхемаКомпоновкиДанных", "DataCompositionSchema",
            "ИспользуемоеИмяФайла", "UsedFileName",
            "ТипЗначения", "ValueType",
            "ВидыСубконто", "ExtDimensionTypes",
            "Забалансовый", "OffBalance",
            "Порядок", "Order",
            "БазовыеВидыРасчета", "BaseCalculationTypes",
            "ВедущиеВидыРасчета", "LeadingCalculationTypes",
            "ВытесняющиеВидыРасчета", "DisplacingCalculationTypes",
            "ПериодДействияБазовый", "ActionPeriodIsBasic",
            "ВедущаяЗадача", "HeadTask",
            "ВерсияДанных", "DataVersion",
            "Завершен", "Completed",
            "Стартован", "Started",
            "БизнесПроцесс", "BusinessProcess",
            "Выполнена", "Executed",
            "ТочкаМаршрута", "RoutePoint"
        };
    }
}
