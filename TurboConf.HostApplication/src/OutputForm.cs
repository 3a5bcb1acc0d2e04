/*
 * Shows a borderless popup with a drop shadow that lists output messages. The list starts from a
 * snapshot of HostApplicationForm.OutputItems taken in the constructor, and the MessageReceived
 * event adds to it from Load until FormClosing. Typing in the search box or ticking «Важные»
 * reruns Filter. Filter rebuilds the list box from the local _items list, using a literal,
 * case-insensitive match on ShortText and, if ticked, only Important and VeryImportant statuses;
 * AddItem applies the same test to each new message. The list box height follows its item count,
 * and its Resize handler sizes the search box and the form to match. When deactivated, the form
 * can hand focus and a keyboard layout back to the window it was created for.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using ScriptEngine.HostedScript.Library;
using TurboConf.Core;
using TurboConf.Shared;

namespace TurboConf.HostApplication
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using TurboConf.Service;
    using TurboConf.Core.Native;
    using TurboConf.Core.TurboAPI;
    
    public partial class OutputForm : TurboForm
    {
        /// <summary>
        /// Used together with ReleaseCapture in panel1_MouseDown so that dragging the panel moves
        /// this borderless form.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Local copy of the messages; Filter always rebuilds the list box from this list, not from
        /// HostApplicationForm.OutputItems.
        /// </summary>
        private List<OutputItem> _items = new List<OutputItem>();
        /// <summary>
        /// Layout handle passed to the constructor; Load posts it to this form as an input language
        /// change request.
        /// </summary>
        private readonly IntPtr _1cKeyboardLayout;
        /// <summary>
        /// Window that gets focus and a layout request back in OutputForm_Deactivate; the
        /// constructor rejects IntPtr.Zero.
        /// </summary>
        private readonly IntPtr _foregroundWindow;
        private string _module;
        /// <summary>
        /// Row last seen under the mouse, so the tooltip is only reset when the hovered row
        /// changes; -1 means none yet.
        /// </summary>
        private int _curIndex = -1;
        private StatusForm _statusForm;

        public OutputForm(IntPtr foregroundWindow, IntPtr currentInputLanguage)
        {
            InitializeComponent();
            DoubleBuffered = true;
            SetStyle
                (
                    ControlStyles.ResizeRedraw
                    , true
                );
            // The check runs after InitializeComponent, so a zero handle still creates the
            // controls before the exception is thrown.
            if (foregroundWindow == IntPtr.Zero)
            {
                throw new ArgumentNullException("foregroundWindow");
            }
            ActiveControl = textBoxSearch;
            // The form starts pinned, so by default deactivation does not hide it.
            buttonPin.Checked = true;
            listBoxFoundItems.ItemHeight = listBoxFoundItems.Font.Height;
            // Form height is the search box bottom plus the list height plus a 6 pixel margin,
            // e.g. 49 + 20 + 56 + 6 = 131 with the designer sizes.
            Height = textBoxSearch.Top + textBoxSearch.Height + listBoxFoundItems.Height + 6;
            var left = Left;
            if (Left > Screen.GetWorkingArea(this).Width)
                left = Left - Screen.GetWorkingArea(this).Width;

            // The maximum width is the working area width minus left, Left and 60; the maximum
            // height is what remains below the search box, so long lists stop growing and scroll.
            listBoxFoundItems.MaximumSize = new Size(Screen.GetWorkingArea(this).Width - left - 60 - Left, Screen.GetWorkingArea(this).Height - Top - textBoxSearch.Top - textBoxSearch.Height - 6);
            // With a minimum width of 700, the Resize handler widens the search box and the form
            // to at least that width.
            listBoxFoundItems.MinimumSize = new Size(700, 0);
            // Setting the height to zero and then to a computed value raises Resize, which resizes
            // the search box and the form.
            listBoxFoundItems.Height = 0;
            this._foregroundWindow = foregroundWindow;
            this._1cKeyboardLayout = currentInputLanguage;
            User32.GetText(_foregroundWindow);
            this._items = HostApplicationForm.OutputItems.ToList();
            listBoxFoundItems.Items.Clear();
            listBoxFoundItems.Items.AddRange(_items.ToArray());
            // One spare row is added to the item count, e.g. ItemHeight 13 and 4 items give 65
            // pixels; MaximumSize caps the result.
            listBoxFoundItems.Height = listBoxFoundItems.ItemHeight * (listBoxFoundItems.Items.Count + 1);
            SetListBoxFoundItemsWidth(_items);
        }
       
        /// <summary>
        /// Returning true lets the form appear without taking focus; OutputForm_Shown then calls
        /// Activate itself.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Escape closes the form. Ctrl+C or Ctrl+Insert copies DisplayedValue of the selected
        /// item, not the drawn ToString text, and the key is still passed on to the base class.
        /// </summary>
        protected override  bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            if (keyData == (Keys.Control | Keys.C) || keyData == (Keys.Control | Keys.Insert))
            {
                if (listBoxFoundItems.SelectedIndex >= 0)
                {
                    var item = listBoxFoundItems.SelectedItem as OutputItem;
                    Clipboard.SetText(item.DisplayedValue);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

       private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // The empty-search branch of Filter selects nothing, so any old selection is cleared
            // here before it runs.
            if (string.IsNullOrEmpty(textBoxSearch.Text))
            {
                listBoxFoundItems.SelectedIndex = -1;
            }
            Filter();
        }

        private void OutputForm_Deactivate(object sender, EventArgs e)
        {
            // Unpinned: the current layout is read before switching this thread to English, the
            // target window is brought forward, the form hides, and the saved layout is then
            // requested for that window.
            if (!buttonPin.Checked)
            {
                var currentLayout = InputLanguage.CurrentInputLanguage.Handle;
                InputLanguage.CurrentInputLanguage = Helpers.EnglishInputLanguage;
                TurboApi.SetForegroundWindow(_foregroundWindow);
                if (Visible)
                    Hide();
                User32.PostMessage(_foregroundWindow, (uint) User32.WindowsMessages.WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, currentLayout);
                return;
            }

            // Pinned: the form stays visible and the target window is asked to switch to the
            // layout active on this form's thread.
            var s = TurboApi.GetKeyboardLayout(Handle);
            User32.PostMessage(_foregroundWindow, (uint) User32.WindowsMessages.WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, s);
        }

        /// <summary>
        /// With an empty search, Filter shows all items (or only important ones) and scrolls to the
        /// last item without selecting it. With search text, it shows only the matching items and
        /// selects the first.
        /// </summary>
        private void Filter()
        {
            if (string.IsNullOrEmpty(textBoxSearch.Text))
            {
                listBoxFoundItems.BeginUpdate();
                listBoxFoundItems.Items.Clear();
               var q = _items.AsQueryable();
               if (checkBoxExtFiles.Checked)
               {
                // Important and VeryImportant are the statuses «Важные» keeps; AddItem and the
                // drawing code use the same pair.
                q = q.Where(i => i.Status== MessageStatusEnum.Important||  i.Status == MessageStatusEnum.VeryImportant);
               }
               listBoxFoundItems.Items.AddRange( q.ToArray());
                listBoxFoundItems.Height = listBoxFoundItems.ItemHeight * (listBoxFoundItems.Items.Count+1);
                SetListBoxFoundItemsWidth(_items);
                
                listBoxFoundItems.EndUpdate();
                if (listBoxFoundItems.Items.Count > 0)
                {
                   // Setting TopIndex to the last index scrolls so the newest message is visible.
                   listBoxFoundItems.TopIndex = listBoxFoundItems.Items.Count - 1; 
                }
                return;
            }

            listBoxFoundItems.Items.Clear();
            // With no items the list is left empty and its height is not recalculated.
            if (_items.Count == 0) return;
            listBoxFoundItems.BeginUpdate();
            var results = _items.AsQueryable();
            // Regex.Escape makes the search text literal, so input like "a.b" matches only the
            // exact characters, ignoring case.
            results = results.Where(i => Regex.IsMatch(i.ShortText, Regex.Escape(textBoxSearch.Text), RegexOptions.IgnoreCase));
            if (checkBoxExtFiles.Checked)
            {
                results = results.Where(i => i.Status == MessageStatusEnum.VeryImportant 
                                            || i.Status == MessageStatusEnum.Important);
            }
            var resultsArray = results.ToArray();
            listBoxFoundItems.Items.AddRange(resultsArray);
            listBoxFoundItems.EndUpdate();
            listBoxFoundItems.Height = listBoxFoundItems.ItemHeight * (listBoxFoundItems.Items.Count + 1);
            if (resultsArray.Any())
            {
                // Selecting the first match lets Up and Down in the search box move from the top
                // of the results.
                listBoxFoundItems.SelectedIndex = 0;
            }
        }

        private void SetListBoxFoundItemsWidth(List<OutputItem> items)
        {
        }

        private void listBoxFoundItems_Resize(object sender, EventArgs e)
        {
            // The search box follows the list width, and the form is 10 pixels wider to fit the
            // panel border.
            textBoxSearch.Width = listBoxFoundItems.Width;
            Width = textBoxSearch.Width + 10;
            Height = textBoxSearch.Top + textBoxSearch.Height + listBoxFoundItems.Height + 6;
        }

        private void listBoxFoundItems_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Navigation keys pressed in the search box move the list selection while focus stays in
        /// the text box, and Handled keeps the caret from moving.
        /// </summary>
        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                e.Handled = true;
                if (listBoxFoundItems.Items.Count > 0)
                {
                    if (listBoxFoundItems.SelectedIndex < listBoxFoundItems.Items.Count - 1)
                    {
                        // From SelectedIndex -1, Down selects row 0.
                        listBoxFoundItems.SelectedIndex++;
                    }
                }
            }
            else
                if (
                    e.KeyCode == Keys.Up)
            {
                e.Handled = true;
                if (listBoxFoundItems.SelectedIndex > 0)
                {
                    listBoxFoundItems.SelectedIndex--;
                }
            }
            else
                    if (e.Control && e.KeyCode == Keys.Home)
            {
                e.Handled = true;
                if (listBoxFoundItems.Items.Count > 0)
                {
                    listBoxFoundItems.SelectedIndex = 0;
                }
            }
                    else if (e.Control && e.KeyCode == Keys.End)
                    {
                        e.Handled = true;
                        if (listBoxFoundItems.Items.Count > 0)
                        {
                            listBoxFoundItems.SelectedIndex = listBoxFoundItems.Items.Count-1;    
                        }
                    }
                        else if (e.KeyCode == Keys.PageDown)
                        {
                            e.Handled = true;
                            if (listBoxFoundItems.Items.Count > 0)
                            {
                                // A page is the visible height divided by the row height, e.g. 65
                                // / 13 = 5 rows; from index 2 PageDown goes to 7, or to the last
                                // index if 7 is past the end.
                                var rows = listBoxFoundItems.Height / listBoxFoundItems.ItemHeight;
                                var index = listBoxFoundItems.SelectedIndex+rows;
                                if (index > listBoxFoundItems.Items.Count-1)
                                {
                                    listBoxFoundItems.SelectedIndex = listBoxFoundItems.Items.Count - 1;
                                    return;
                                }
                                listBoxFoundItems.SelectedIndex = index;
                            }
                        }
                        else if (e.KeyCode == Keys.PageUp)
                        {
                            e.Handled = true;
                            if (listBoxFoundItems.Items.Count > 0)
                            {
                                var rows = listBoxFoundItems.Height / listBoxFoundItems.ItemHeight;
                                // Below zero the selection clamps to the first row, e.g. index 3
                                // minus 5 rows gives -2 and then 0.
                                var index = listBoxFoundItems.SelectedIndex-rows;
                                if (index < 0)
                                {
                                    listBoxFoundItems.SelectedIndex = 0;
                                    return;
                                }
                                listBoxFoundItems.SelectedIndex = index;
                            }
                        }
        }

        private void listBoxFoundItems_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var item = listBoxFoundItems.SelectedItem as OutputItem;
                if (item != null)
                {
                    // Each double-click opens a new details window with the full DisplayedValue,
                    // titled with the message time in the "f" format: full date, short time.
                    var detailsForm = new NotificationDetailsForm(item.DisplayedValue)
                    {
                        Text = "TurboConf - уведомление",
                        Title = "[" + item.DateTime.ToString("f") + "]"
                    };
                    detailsForm.Show();
                }
            }
        }

        private void textBoxSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private  void OutputForm_Activated(object sender, EventArgs e)
        {
            textBoxSearch.Focus();
        }

        private void OutputForm_Shown(object sender, EventArgs e)
        {
            // Activate is needed because ShowWithoutActivation keeps the form from being activated
            // when shown. Filter then scrolls the list to the newest message.
            Activate();
            Filter();
        }

        private void OutputForm_Load(object sender, EventArgs e)
        {
            // The layout is posted to the form's own handle, so the request is handled once the
            // message loop runs, after Load returns.
            User32.PostMessage(Handle, (uint) User32.WindowsMessages.WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, _1cKeyboardLayout);
            // The handler is removed again in OutputForm_FormClosing, so a closed form is no
            // longer called for new messages.
            HostApplicationForm.MessageReceived += HostApplicationForm_MessageReceived;
        }

        private void HostApplicationForm_MessageReceived(object o, OutputEventArgs args)
        {
            // Messages raised on another thread are queued to the UI thread with BeginInvoke. If
            // the handle is not created yet, AddItem runs directly on the calling thread.
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() => AddItem(args)));
            }
            else
            {
                AddItem(args);
            }
        }

        private void AddItem(OutputEventArgs args)
        {
            // Every message goes into _items, even a hidden one, so a later Filter can show it.
            _items.Add(args.OutputItem);
            // A message that the search or «Важные» hides is kept, but not shown.
            var item = args.OutputItem;
            if (!string.IsNullOrEmpty(textBoxSearch.Text) && !Regex.IsMatch(item.ShortText, Regex.Escape(textBoxSearch.Text), RegexOptions.IgnoreCase)
                || checkBoxExtFiles.Checked && item.Status != MessageStatusEnum.Important && item.Status != MessageStatusEnum.VeryImportant)
                return;
            listBoxFoundItems.BeginUpdate();
            listBoxFoundItems.Items.Add(args.OutputItem);
            if (listBoxFoundItems.Items.Count > 0)
            {
                // Appended messages scroll the list to the bottom, but the selection does not
                // change.
                listBoxFoundItems.TopIndex = listBoxFoundItems.Items.Count - 1;    
            }
            listBoxFoundItems.EndUpdate();
            // Uses the same height formula as Filter, which raises Resize and grows the form.
            listBoxFoundItems.Height = listBoxFoundItems.ItemHeight * (listBoxFoundItems.Items.Count + 1);
        }

        private const int CS_DROPSHADOW = 0x00020000;
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                // CS_DROPSHADOW is a window class style that gives the borderless form a drop
                // shadow.
                cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }    
        }

        private void listBoxFoundItems_MouseMove(object sender, MouseEventArgs e)
        {
            var i = listBoxFoundItems.IndexFromPoint(e.Location);
            // The tooltip is only updated when the mouse enters a different valid row.
            if (i!= -1 && i < listBoxFoundItems.Items.Count && _curIndex != i)
            {
                _curIndex = i;
                var item = listBoxFoundItems.Items[i] as OutputItem;
                if (item == null)
                {
                    return;
                }
                // The tooltip shows ShortText shortened by Truncate with a limit of 1000.
                var toolTipText = item.ShortText.Truncate(1000,true);
                if (toolTip1.GetToolTip(listBoxFoundItems) != toolTipText)
                {
                    
                    toolTip1.SetToolTip(listBoxFoundItems, toolTipText);
                }
            }
        }
       
            #region ListBox DrawItem
        private static readonly Brush ImportantBrush = new SolidBrush(Color.FromArgb(255, 199, 206));
        private static readonly Brush AttentionBrush = new SolidBrush(Color.FromArgb(255, 235, 156));

        private void listBoxFoundItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The index is checked because DrawItem can be raised with -1 or a stale index while
            // the list is empty or changing.
            if (e.Index >= listBoxFoundItems.Items.Count || e.Index <=-1)
            {
                return;
            }
            var item = listBoxFoundItems.Items[e.Index] as OutputItem;
            if (item ==null) return;
            e.DrawBackground();
            var g = e.Graphics;
            Brush backColor = SystemBrushes.Window;
            // Important and VeryImportant rows get a pink fill and Attention rows a yellow one;
            // other rows use the window colour. Selected rows use the highlight colour instead.
            if (item.Status == MessageStatusEnum.VeryImportant || item.Status == MessageStatusEnum.Important)
            {
                backColor = ImportantBrush;
            }
            else if (item.Status == MessageStatusEnum.Attention)
            {
                  backColor = AttentionBrush;
            }
            Color foreColor = SystemColors.ControlText;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                foreColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(backColor, e.Bounds);
            }
            
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // Text uses the form's Font, is centred vertically, and ends with an ellipsis when
                // it is wider than the row.
                TextRenderer.DrawText(g, item.ToString(),
                    Font, e.Bounds, SystemColors.HighlightText, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            }
            else
            {
                TextRenderer.DrawText(g, item.ToString(),
                    Font, e.Bounds, foreColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter); 
            }
        }
        #endregion
        private void listBoxFoundItems_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var i = listBoxFoundItems.IndexFromPoint(e.Location);
                if (i >= 0)
                {
                    // Right-clicking selects the row under the mouse first, so Copy in the menu
                    // acts on that row.
                    listBoxFoundItems.SelectedIndex = i;
                    if ((listBoxFoundItems.SelectedItem as OutputItem) != null)
                    {
                        contextMenu.Show(listBoxFoundItems, e.Location);
                    }
                }

            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listBoxFoundItems.SelectedIndex < 0)
            {
                return;
            }
            var item = listBoxFoundItems.SelectedItem as OutputItem;
            if (item != null)
            {
                Clipboard.SetText(item.DisplayedValue);
            }
        }

        private void checkBoxExtFiles_CheckedChanged(object sender, EventArgs e)
        {
            // BeginInvoke runs Filter after this handler returns, on a later pass of the message
            // loop.
            BeginInvoke(new Action(() => { Filter(); }));
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            
            Close();
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                // ReleaseCapture ends the panel's mouse capture. The message then tells Windows
                // the button was pressed on a caption, so Windows drags the form.
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
    
    public const Int32 WM_NCLBUTTONDOWN = 0xA1;
    public const Int32 HT_CAPTION = 0x2;
    
    private void OutputForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Matches the subscription made in OutputForm_Load.
        HostApplicationForm.MessageReceived-= HostApplicationForm_MessageReceived;
    }

    private void toolStripMenuItemClear_Click(object sender, EventArgs e)
    {
        // Clears the shared HostApplicationForm.OutputItems as well as this form's list and copy;
        // Filter then sets the list height for zero items.
        HostApplicationForm.OutputItems.Clear();
        listBoxFoundItems.Items.Clear();
        _items.Clear();
        Filter();
    }
    }
}
