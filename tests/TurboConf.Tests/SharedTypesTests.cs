/*
 * Checks the shared autocomplete and metadata types: T9Item.Clone, the three equality comparers
 * used with Distinct, and the search string of DisplayedMetadataType. Distinct keeps the first
 * item of each equal group, so each expected array lists the surviving items in their original
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboConf.Service;
using TurboConf.Shared;
using Xunit;

namespace TurboConf.Tests
{
    public class SharedTypesTests
    {
        [Fact]
        public void CloneCopiesTheItemButNotItsTemplate()
        {
            // Every property is set so that each one can be checked on the copy.
            var item = new T9Item("Сообщить", "Сообщить(", true, true)
            {
                DisplayedValue = "Сообщить(Текст)",
                Template = new T9Template("Шаблон", "Сообщить(\"\");"),
                Context = T9Context.Global,
                Priority = 5,
                Parameter = "p"
            };

            var copy = item.Clone();

            Assert.Equal("Сообщить(Текст)", copy.DisplayedValue);
            Assert.Equal("Сообщить(", copy.Value);
            Assert.True(copy.IsMethod);
            Assert.Equal(T9Context.Global, copy.Context);
            Assert.Equal(5, copy.Priority);
            Assert.Equal("p", copy.Parameter);
            // The template is a new object that holds the same name and text.
            Assert.NotSame(item.Template, copy.Template);
            Assert.Equal("Шаблон", copy.Template.Name);
            Assert.Equal("Сообщить(\"\");", copy.Template.Text);
            // A missing template stays null in the copy.
            Assert.Null(new T9Item("a", "a", false, false).Clone().Template);
        }

        [Fact]
        public void T9ItemComparerMatchesFilterIgnoringCaseAndKeepsMethodsAndStTemplatesApart()
        {
            // Items 0 and 1 differ only in case and collapse into one. Item 2 survives as a method
            // and item 3 as an St template. Items 4 and 5 have a null first argument, and item 5
            // is found equal to an earlier item without throwing.
            var items = new List<T9Item>
            {
                new T9Item("Строка", "Строка", false, false),
                new T9Item("СТРОКА", "СТРОКА", false, false),
                new T9Item("строка", "строка(", false, true),
                new T9Item("Строка", "Строка", false, false) { IsStTemplate = true },
                new T9Item(null, "x", false, false),
                new T9Item(null, "y", false, false) { IsStTemplate = true },
            };

            var distinct = items.Distinct(new T9ItemComparer()).ToList();

            Assert.Equal(new[] { items[0], items[2], items[3], items[4] }, distinct);
        }

        [Fact]
        public void T9ItemComparerSlowRemovesItemsThatDifferOnlyInCase()
        {
            // The slow comparer is created through reflection by its full type name.
            var comparer = (IEqualityComparer<T9Item>)Activator.CreateInstance(typeof(T9ItemComparer).Assembly.GetType("TurboConf.Service.T9ItemComparerSlow"));
            var items = new List<T9Item>
            {
                new T9Item("сообщ", "Сообщить(", false, true),
                new T9Item("СООБЩ", "сообщить(", false, true),
                new T9Item("сообщ", "Сообщить()", false, true),
            };

            // The second item equals the first once case is ignored. The third has "()" instead of
            // "(", so it is kept.
            Assert.Equal(new[] { items[0], items[2] }, items.Distinct(comparer));
        }

        [Fact]
        public void T9ItemEqualityComparerKeepsTemplatesAndOtherContexts()
        {
            var template = new T9Template("Если", "Если Тогда");
            // Item 1 differs from item 0 only in its first argument and in the case of its value,
            // so it collapses. A different context (item 2), the method flag (item 3) or a
            // template (item 4) keep an item apart.
            var items = new List<T9Item>
            {
                new T9Item("a", "Значение", false, false) { Context = T9Context.Local },
                new T9Item("b", "ЗНАЧЕНИЕ", false, false) { Context = T9Context.Local },
                new T9Item("a", "Значение", false, false) { Context = T9Context.Global },
                new T9Item("a", "Значение", false, true) { Context = T9Context.Local },
                new T9Item("a", "Значение", false, false, template: template) { Context = T9Context.Local },
            };

            var distinct = items.Distinct(new T9ItemEqualityComparer()).ToList();

            Assert.Equal(new[] { items[0], items[2], items[3], items[4] }, distinct);
        }

        [Fact]
        public void DisplayedMetadataTypeSearchesByFilterWhenNoSearchStringIsGiven()
        {
            // A null or empty search string falls back on the first constructor argument. Any
            // other string is kept as given.
            Assert.Equal("Номенклатура", new DisplayedMetadataType("Номенклатура", "Справочник.Номенклатура", "o", 0, MetadataTypes.Catalog, null).SearchString);
            Assert.Equal("Номенклатура", new DisplayedMetadataType("Номенклатура", "Справочник.Номенклатура", "o", 0, MetadataTypes.Catalog, "").SearchString);
            Assert.Equal("Спр Номенклатура", new DisplayedMetadataType("Номенклатура", "Справочник.Номенклатура", "o", 0, MetadataTypes.Catalog, "Спр Номенклатура").SearchString);
        }
    }
}
