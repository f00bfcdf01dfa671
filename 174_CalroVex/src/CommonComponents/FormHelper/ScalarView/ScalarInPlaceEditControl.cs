/*
 * Provides the text box used to edit a list cell in place. It filters keystrokes and checks the
 * entered text before reporting the end of the edit through EditComplete. An edit ends on Return,
 * Tab, Escape or loss of focus. Return and Tab with invalid text beep and keep the editor open,
 * while Escape and focus loss put back the text last given through Value. The _completeEdit flag
 * is reset whenever the editor becomes visible, so EditComplete fires at most once each time it is
 * shown.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.FormHelper.ScalarView
{
    internal class ScalarInPlaceEditControl : TextBox, IInplaceEditor
    {
        #region Fields
        private bool _completeEdit;
        /// <summary>
        /// Captured in the constructor and whenever Value is set, so an invalid entry reverts to
        /// the text the editor was last given.
        /// </summary>
        private string _initialText;
        #endregion

        #region Properties

        /// <summary>
        /// Characters blocked when RestrictCharacters is on: space, arithmetic operators, brackets,
        /// colon and hash.
        /// </summary>
        private static readonly char[] ForbiddenChars = new[] { ' ', '+', '-', '*', '/', '^', '(', ')', ':', '#' };
        public bool RestrictCharacters { get; set; }
        public bool NumericTextRequired { get; set; }
        public bool NumericTextForbidden { get; set; }
        public bool NoEmptyText { get; set; }
        public bool CanEdit { get; set; } = true;
        #endregion

        public ScalarInPlaceEditControl()
        {
            _initialText = Text;
            RestrictCharacters = false;
            NumericTextForbidden = false;
            NumericTextRequired = false;
            NoEmptyText = false;
        }

        #region Protected overridden methods
        /// <summary>
        /// Each time the editor is shown it takes focus and resets _completeEdit for a new edit.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Focus();
                _completeEdit = false;
            }
        }

        /// <summary>
        /// Filters only typed characters; text arriving by other means is not checked here.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (RestrictCharacters)
            {
                if(ForbiddenChars.Contains(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Text passes when it meets every enabled rule, or when it parses exactly as HH:mm:ss. For
        /// example, with NumericTextForbidden set, "12" fails but "12:30:00" passes.
        /// double.TryParse uses the current culture.
        /// </summary>
        private bool ValidContent(string content)
        {
            var isDouble = double.TryParse(content, out var doubleResult);
            var isDate = DateTime.TryParseExact(content, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var datetimeResult);

            return (!(NumericTextForbidden && isDouble) && (!NumericTextRequired || isDouble) && (!NoEmptyText || !string.IsNullOrWhiteSpace(content))) || isDate;
        }

        /// <summary>
        /// Focus loss never blocks: invalid text is put back to _initialText before EditComplete
        /// fires, with null key arguments.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (EditComplete != null && !_completeEdit)
            {
                _completeEdit = true;

                if (!ValidContent(Text))
                {
                    Text = _initialText;
                }
                EditComplete(this, null);
            }
        }

        /// <summary>
        /// Return and Tab with invalid text stop here, leaving the editor open with its text
        /// selected.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                double.TryParse(Text, out _);
                if (!ValidContent(Text))
                {
                    System.Media.SystemSounds.Beep.Play();
                    SelectAll();
                    e.Handled = true;
                    return;
                }
            }

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab || e.KeyCode == Keys.Escape)
            {
                if (EditComplete != null && !_completeEdit)
                {
                    _completeEdit = true;
                    if (!ValidContent(Text))
                    {
                        Text = _initialText;
                    }
                    // send the event.  Either the tab or the escape key is fine
                    EditComplete(this, e);
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Tab is normally used for focus navigation before OnKeyDown sees it, so it is sent to
        /// OnKeyDown here. Navigation is stopped only when that call marks it handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Tab)
            {
                var keyEventArgs = new KeyEventArgs(Keys.Tab);
                OnKeyDown(keyEventArgs);
                if (keyEventArgs.Handled) return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region IInplaceEditor Members
        public bool Initialized { get; set; }

        /// <summary>
        /// Setting Value also records the text to revert to. A value that is not a string becomes
        /// empty text.
        /// </summary>
        public object Value
        {
            get => Text;
            set
            {
                Text = value as string ?? string.Empty;
                _initialText = Text;
            }
        }

        Size IInplaceEditor.Size { get => Size; set => Size = value; }

        Point IInplaceEditor.Location { get => Location; set => Location = value; }

        bool IInplaceEditor.Visible { get => Visible; set => Visible = value; }

        public bool UsesColumnTextFormat => false;

        public Control Control => this;

        public event KeyEventHandler EditComplete;

        public event KeyEventHandler EditStart;
        #endregion
    }
}
