/*
 * Shows a dialog where the user picks from a list that narrows as they type. ListForm keeps the
 * full item list, and every change of Items or of the search text rebuilds the ListBox from the
 * items Matches accepts, then selects the first one. The Up and Down keys in the search box move
 * that selection, and a double-click closes the dialog with OK. SelectedIndex maps the shown item
 * back to its position in Items. JumpToForm loads its items from a JSON file beside the assembly
 * and matches an item only when every typed word appears in its search string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using TurboConf.Core;
using TurboConf.Shared;

namespace TurboConf.Service
{
    /// <summary>
    /// A list to choose from, narrowed as the user types; SelectedIndex is the chosen item's index in Items.
    /// </summary>
    public class ListForm : TurboForm
    {
        protected readonly TextBox Search = new TextBox { Width = 360 };
        protected readonly ListBox List = new ListBox { Width = 360, Height = 240, IntegralHeight = false };
        /// <summary>
        /// The full, unfiltered list; the ListBox holds only the matching subset.
        /// </summary>
        private List<DisplayedItem> _items = new List<DisplayedItem>();

        public ListForm(IntPtr foregroundWindow, IntPtr keyboardLayout, string clipboard, string searchText)
            : base(foregroundWindow, keyboardLayout, clipboard)
        {
            // The TextChanged handler is attached after this line, so this assignment runs no
            // Filter.
            Search.Text = searchText;
            Search.TextChanged += (s, e) => Filter();
            Search.KeyDown += Search_KeyDown;
            List.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            Build(new Control[] { Search, List }, ("ОК", DialogResult.OK), ("Отмена", DialogResult.Cancel));
            ActiveControl = Search;
        }

        public List<DisplayedItem> Items
        {
            get => _items;
            set
            {
                // Null becomes an empty list, so Filter and SelectedIndex never see a null list.
                _items = value ?? new List<DisplayedItem>();
                Filter();
            }
        }

        public string SearchText
        {
            get => Search.Text;
            set => Search.Text = value;
        }

        /// <summary>
        /// Returns -1 when nothing is selected.
        /// </summary>
        public int SelectedIndex => List.SelectedItem is DisplayedItem item ? _items.IndexOf(item) : -1;

        /// <summary>
        /// An empty search text matches every item, because IndexOf of "" returns 0.
        /// </summary>
        protected virtual bool Matches(DisplayedItem item, string text) =>
            (item.ValueForFilter ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        private void Filter()
        {
            List.BeginUpdate();
            List.Items.Clear();
            List.Items.AddRange(_items.Where(i => Matches(i, Search.Text)).ToArray());
            // Selecting the first match lets OK accept the top item without any arrow key.
            if (List.Items.Count > 0)
                List.SelectedIndex = 0;
            List.EndUpdate();
        }

        /// <summary>The arrow keys move the choice while the caret stays in the search box.</summary>
        private void Search_KeyDown(object sender, KeyEventArgs e)
        {
            var step = e.KeyCode == Keys.Down ? 1 : e.KeyCode == Keys.Up ? -1 : 0;
            if (step == 0 || List.Items.Count == 0)
                return;
            // Stops the text box from also handling the arrow key.
            e.Handled = true;
            // Clamps to the list's bounds; with three items and index 2, Down stays at 2, and with
            // no selection (-1), Up gives 0.
            var index = Math.Max(0, Math.Min(List.Items.Count - 1, List.SelectedIndex + step));
            // In MultiExtended mode, setting SelectedIndex adds to the selection, so it is cleared
            // first to leave one item chosen.
            List.ClearSelected();
            List.SelectedIndex = index;
        }
    }

    /// <summary>
    /// The configuration's metadata objects to choose from, found by their search strings. The
    /// configurator supplies them; here they are read from JumpToData.json beside the program.
    /// </summary>
    public class JumpToForm : ListForm
    {
        public JumpToForm(IntPtr foregroundWindow, IntPtr keyboardLayout, string clipboard, NotifyIcon notifyIcon, string searchText)
            : base(foregroundWindow, keyboardLayout, clipboard, searchText)
        {
            Text = "Объекты метаданных";
            var file = Path.Combine(Path.GetDirectoryName(typeof(JumpToForm).Assembly.Location), "JumpToData.json");
            if (File.Exists(file))
                Items = JsonConvert.DeserializeObject<JumpToData>(File.ReadAllText(file)).Items?.Cast<DisplayedItem>().ToList();
        }

        public bool MultiSelect
        {
            get => List.SelectionMode == SelectionMode.MultiExtended;
            set => List.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One;
        }

        /// <summary>The full names of the chosen objects.</summary>
        public IEnumerable<string> SelectedValues => List.SelectedItems.Cast<DisplayedMetadataType>().Select(i => i.OriginalValue).ToList();

        /// <summary>Every word typed stands in the object's search string.</summary>
        protected override bool Matches(DisplayedItem item, string text) =>
            text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .All(word => (((DisplayedMetadataType)item).SearchString ?? "").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
    }
}
