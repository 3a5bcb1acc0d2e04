/*
 * Exposes a list-picker form to scripts. The constructor records the foreground window, clipboard
 * and keyboard layout and builds the form. The keys of the Items map become the visible rows, and
 * SelectedItem maps the chosen row back to that map's value by position. SetAction installs a
 * callback that calls a named script procedure with the selected value and a cancel flag.
 */
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using TurboConf.Core;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{

    [ContextClass("ФормаВыбораЗначения", "SelectValueForm")]
    public class SelectValueFormContext : AutoContext<SelectValueFormContext>
    {
        private readonly SelectValueForm _form;
        /// <summary>
        /// Source map for the rows; its keys are the displayed text and its values are what
        /// SelectedItem returns.
        /// </summary>
        private MapImpl _items;

        public SelectValueFormContext()
        {
            // These are captured before the form exists, while the caller's window is still in the
            // foreground.
            var currenWindow = User32.GetForegroundWindow();

            var currentClipboard = TurboConf.Core.Helpers.GetClipboard();
            var currenInputLanguage = TurboApi.GetKeyboardLayout(currenWindow);

            List<string> items = new List<string>();
            // _items is never assigned before this point in construction, so the form always
            // starts with an empty list.
            if (_items != null)
                items = _items.Select(i => i.Key.ToString()).ToList();

            _form = new SelectValueForm(currenWindow, currenInputLanguage, currentClipboard, items);
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new SelectValueFormContext();
        }

        [ContextProperty("Заголовок", "Title")]
        public string Title
        {
            get
            {
                return _form.LabelText;
            }
            set
            {
                _form.LabelText = value;
            }
        }

        [ContextProperty("Высота", "Height")]
        public int Height
        {
            get
            {
                return _form.Height;
            }
            set
            {
                _form.Height = value;
            }
        }

        [ContextProperty("Ширина", "Width")]
        public int Width
        {
            get
            {
                return _form.Width;
            }
            set
            {
                _form.Width = value;
            }
        }

        [ContextProperty("АвтоматическийРазмер", "AutoSize")]
        public bool AutoSize
        {
            get
            {
                return _form.FormAutoSize;
            }
            set
            {
                _form.FormAutoSize = value;
            }
        }

        [ContextProperty("Данные", "Items")]
        public MapImpl Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;

                // Setting null empties the list on the form too.
                if (_items != null)
                {
                    // Row i shows the text of the i-th key, for example a map {"a": 1, "b": 2}
                    // gives rows "a" and "b".
                    var items = _items.Select(i => i.Key.ToString()).ToList();
                    _form.Items = items;
                }
                else
                    _form.Items = new List<string>();
            }
        }

        [ContextProperty("ВыбранноеЗначение", "SelectedItem")]
        public IValue SelectedItem
        {
            get
            {
                if(_form.SelectedIndex >= 0)
                {
                    // Relies on the map enumerating in the same order when Items was set and now.
                    var values = _items.Select(impl => impl.Value).ToList();
                    // With the map above, selecting row 1 returns the value 2; with nothing
                    // selected, Undefined is returned.
                    return values[_form.SelectedIndex];
                }

                return ValueFactory.Create();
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
            // The lambda captures the context and handler name, and SelectedItem and DialogResult
            // are read only when the form calls Action, so they reflect the final choice.
            _form.Action = () =>
            {
                try
                {
                    var index = contex.FindMethod(handler);
                    var args = new IValue[] {SelectedItem, ValueFactory.Create(_form.DialogResult == DialogResult.Cancel) };
                    contex.CallAsProcedure(index, args);
                }
                catch (Exception ex)
                {
                    // Errors from finding or running the procedure are shown as a notification
                    // instead of propagating into the form.
                    TurboConf.Core.TurboAPI.TurboApi.MainForm.ShowNotification(ex.Message);
                }
            };

        }
    }
}
