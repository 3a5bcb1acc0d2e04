/*
 * Defines T9Item, a completion item that extends DisplayedItem with many flags and texts, along
 * with its template type and the T9Context enum. Newtonsoft.Json skips Parameter and
 * FromContextMenu, so after a JSON round trip those two are back at their defaults. Clone builds a
 * new item through the main constructor and then copies fields one at a time.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace TurboConf.Shared
{
    [System.Serializable]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class T9Item : DisplayedItem
    {
        /// <summary>
        /// Both constructors leave Type at "??" until a caller sets it.
        /// </summary>
        public string Type = "??";
        public bool FromContext;
        public string ContextMenu;
        public string CustomFilter;
        [JsonIgnore]
        public string Parameter;
        public Service.T9Context Context;
        public T9Template Template;
        /// <summary>
        /// HasParams and ReturnsValue start true on every construction path, unlike the other
        /// flags, which start false.
        /// </summary>
        public bool HasParams = true;
        [JsonIgnore]
        public bool FromContextMenu;
        public int Priority;
        public string ValueForFilterAlias;
        public int Index;
        public bool ReturnsValue = true;
        public bool HasConstructor;
        public bool Cached;
        public bool AllowFields;
        /// <summary>
        /// These four start as empty strings, not null, so string calls on a fresh item do not meet
        /// null.
        /// </summary>
        public string Value = "";
        public string Html = "";
        public string SmartFilter = "";
        public string STOptionalFilter = "";
        public bool SmartFilterRawText;
        public bool Identified;
        public bool IsMethod;
        public bool IsStTemplate;
        public bool IsDynamicTemplate;
        public bool EmptyLineOnly;
        public bool IsTemplate;
        public bool IsServiceTemplate;
        public bool AutoSemicolonDisabled;
        public bool AutoMoveCursorDisabled;
        public List<T9Item> ChildItems;
        public string DictionaryKey = "";
        public bool ScriptsOnly;
        public bool CurLineOnly;

        public string Image;

        public override string ToString()
        {
            return this.DisplayedValue;
        }

        /// <summary>
        /// The constructor sets DisplayedValue to Value, so the next line restores the source's own
        /// DisplayedValue, which may differ.
        /// </summary>
        public T9Item Clone()
        {
            T9Item res = new T9Item(ValueForFilter, Value, FromContext, IsMethod);
            res.DisplayedValue = DisplayedValue;
            res.IsStTemplate = IsStTemplate;
            res.IsDynamicTemplate = IsDynamicTemplate;
            res.ContextMenu = ContextMenu;
            res.CustomFilter = CustomFilter;
            res.Context = Context;
            res.Type = Type;
            // Copies into a new T9Template, so changing the clone's template does not change the
            // source's template.
            if (Template != null)
                res.Template = new T9Template(Template.Name, Template.Text);
            res.Priority = Priority;
            res.ValueForFilterAlias = ValueForFilterAlias;
            res.Index = Index;
            res.Parameter = Parameter;
            res.FromContextMenu = FromContextMenu;
            res.ReturnsValue = ReturnsValue;
            res.Cached = Cached;
            res.AllowFields = AllowFields;
            res.SmartFilter = SmartFilter;
            res.STOptionalFilter = STOptionalFilter;
            res.Identified = Identified;
            res.IsTemplate = IsTemplate;
            res.EmptyLineOnly = EmptyLineOnly;
            res.IsServiceTemplate = IsServiceTemplate;
            res.HasParams = HasParams;
            res.HasConstructor = HasConstructor;
            res.Html = Html;
            res.AutoSemicolonDisabled = AutoSemicolonDisabled;
            res.AutoMoveCursorDisabled = AutoMoveCursorDisabled;

            return res;
        }

        /// <summary>
        /// DisplayedValue starts equal to value. The child list and template are stored as the same
        /// references that were passed in.
        /// </summary>
        public T9Item(string valueForFilter, string value, bool fromContext, bool isMethod, string customFilter = "", bool clearDisplayedValue = false,
            List<T9Item> childItems = null, T9Template template = null)
        {
            this.ValueForFilter = valueForFilter;
            this.Value = value;
            this.DisplayedValue = value;
            this.FromContext = fromContext;
            this.CustomFilter = customFilter;
            this.IsMethod = isMethod;
            this.ChildItems = childItems;
            this.Template = template;
        }

        /// <summary>
        /// Leaves every field at its initializer value: Type "??", HasParams and ReturnsValue true.
        /// </summary>
        public T9Item()
        {
        }
    } //T9Item

    [System.Serializable]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class T9Template
    {
        /// <summary>
        /// Name and Text default to empty strings, and ToString shows Name.
        /// </summary>
        public string Name = "";
        public string Text = "";

        public override string ToString()
        {
            return this.Name;
        }

        public T9Template(string name, string text)
        {
            this.Name = name;
            this.Text = text;
        }

        public T9Template()
        {
        }
    }
}

namespace TurboConf.Service
{
    #region Enums

    [System.Serializable]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum T9Context
    {
        /// <summary>
        /// Unknown is value 0, so a T9Item whose Context is never set reads as Unknown.
        /// </summary>
        Unknown,
        Global,
        Local,
        Type,
        Query,
        Script
    } // T9Context
    #endregion

}
