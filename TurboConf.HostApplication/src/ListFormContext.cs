/*
 * Wraps a list form as a script object. The script supplies an array of maps, the form shows them
 * and filters them by text, and the chosen entry's value is handed back to a script handler. Items
 * turns each map into a displayed row in array order, which lets SelectedItem map the form's
 * selected index straight back into the stored array. SetAction stores a closure that, when the
 * form runs it, calls the named script procedure with the selected value and a cancel flag.
 */
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using Native = TurboConf.Core.Native;
using TurboConf.Service;
using TurboConf.Shared;


namespace TurboConf.HostApplication
{
    [ContextClass("ФормаСписка", "ListForm")]
    public class ListFormContext : AutoContext<ListFormContext>
    {
        private readonly ListForm _form;

        private ArrayImpl _items;

        public ListFormContext()
        {
            var hWnd = Native.User32.GetForegroundWindow();
            var text = Helpers.GetClipboard();
            var kbLayout = TurboApi.GetKeyboardLayout(hWnd);

            _form = new ListForm(hWnd, kbLayout, text, "");
        }
        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new ListFormContext();
        }

        [ContextProperty("Заголовок", "Title")]
        public string Title
        {
            // Title maps to the form's label text, not its window caption.
            get { return _form.LabelText; }
            set { _form.LabelText = value; }
        }
        [ContextProperty("ТекстФильтра", "FilterText")]
        public string FilterText
        {
            get { return _form.SearchText; }
            set { _form.SearchText = value; }
        }
        /// <summary>
        /// Setting Items rebuilds the displayed list from each map's filter text and display text.
        /// Setting null empties the form's list.
        /// </summary>
        [ContextProperty("Данные", "Items")]
        public ArrayImpl Items
        {
            get { return _items; }
            set
            {
                // The script's array object itself is stored. The rows below are built once from
                // its current contents.
                _items = value;
                if (_items != null)
                {
                    List<DisplayedItem> items = new List<DisplayedItem>();
                    foreach (var item in _items)
                    {
                        // Every element is cast to a map; a non-map element leaves val null and
                        // the setter throws.
                        var val = item as MapImpl;
                        items.Add(new DisplayedItem(val.GetIndexedValue(ValueFactory.Create("Фильтр")).AsString(),
                            val.GetIndexedValue(ValueFactory.Create("Представление")).AsString())
                            );
                    }
                    _form.Items = items;
                }
                else
                    _form.Items = new List<DisplayedItem>();
            }
        }
        [ContextProperty("ВыбранноеЗначение", "SelectedItem")]
        public IValue SelectedItem
        {
            get
            {
                // A negative index means no selection and yields undefined. Otherwise the row
                // index is used directly as the array index, so selecting the third row returns
                // the "Значение" entry of element 2 of _items.
                if (_form.SelectedIndex >= 0)
                {
                    return ((_items.Get(_form.SelectedIndex) as MapImpl).GetIndexedValue(ValueFactory.Create("Значение")));
                }
                else
                {
                    return ValueFactory.Create();
                }
            }
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            _form.Show();
            _form.BringToFront();
            _form.Activate();
        }

        [ContextMethod("УстановитьДействие", "SetAction")]
        public void SetAction(IRuntimeContextInstance contex, string handler)
        {

            _form.Action = () =>
            {
                try
                {

                    var ind = contex.FindMethod(handler);

                    var arguments = new IValue[]
                    {
                        SelectedItem,
                        ValueFactory.Create(_form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    };

                    contex.CallAsProcedure(ind, arguments);
                }
                catch (Exception ex)
                {
                    // Any exception from the lookup or the call appears only as a notification
                    // message for 10000 ms, with no trace log.
                    TurboApi.MainForm.ShowNotification(ex.Message, 10000);
                }
            };
        }
    }
}
