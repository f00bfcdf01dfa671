using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// Basic text editor control. Just your normal boring textbox.
    /// http://www.codeproject.com/Articles/24395/ListView-in-place-editors-taken-to-new-extremes
    /// </summary>
    public class InplaceTextEditor : TextBox, IInplaceEditor
    {
        #region Private Data Members
        /// <summary>
        /// Edit completion should be called only once.  This prevents some weird race condition issues in MsgArea.
        /// Seems somewhat specific to MatDB on this version of the control.
        /// Inherited: There are probably further investigations here worth doing.
        /// </summary>
        private bool completeEdit = false;
        #endregion Private Data Members

        #region Public Methods
        public Control Control
        {
            get { return this; }
        }

        public bool UsesColumnTextFormat
        {
            get { return true; }
        }

        public object Value
        {
            get { return Text; }
            set { Text = value.ToString(); }
        }

        public bool Initialized { get; set; }

        Size IInplaceEditor.Size { get => Size; set => Size = value; }
        Point IInplaceEditor.Location { get => Location; set => Location = value; }
        bool IInplaceEditor.Visible { get => Visible; set => Visible = value; }

        public bool CanEdit
        {
            get { return true; }
        }

        public bool SelectAllOnEdit { get; set; }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Okay I have an mat db cell that is expended to fit the text.  Here are (nearly) all of the possible flows into developing multipcommon.
            // 1) OnCellEdit gets called.
            // 2) Value is set and edited cell is shown.  Focus is not called on the textbox, select is not work on its own.
            // 3) Mouse pointer has to ENTER the cell when the edit control is shown.  Once it does a whole bunch of things happen like selection, fucusing, etc.
            // We are doomed to MOUSE ENTER?!
            // Thoughts from originator of lightlistview:
            // It could be fun to take the window Style() and ExtendedStyle() properties out of the implementation of the AddControlToplistview, see if they play
            // a role.
            // Overriding the style makes no difference at all.

            if (Visible)
            {
                // SelectAllOnEdit selects the whole text so typing replaces it. Otherwise the
                // caret goes to the end.
                Select(SelectAllOnEdit ? 0 : Text.Length, Text.Length);
                Focus();
                completeEdit = false;
            }
        }

        public InplaceTextEditor()
        {
            Initialized = false;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (EditComplete != null && !completeEdit)
            {
                completeEdit = true;
                EditComplete(this, null);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down end the edit here as well, so the host list can move to another row.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down 
                || e.KeyCode == Keys.Escape)
            {
                if (EditComplete != null && !completeEdit)
                {
                    completeEdit = true;
                    EditComplete(this, e);
                }
            }
            // Pass through to typical handling.
            else
            {
                // Keys that are not handled above go to the base key-down handling.
                base.OnKeyDown(e);
            }
        }
        #endregion Public Methods

        #region Events
        /// <summary>
        /// Edit complete event to handle changes once the edit has proceeded to its anticipated finish.
        /// </summary>
        public event KeyEventHandler EditComplete;

        /// <summary>
        /// Edit start event to handle changes to a control once it begins to be edited.
        /// </summary>
        public event KeyEventHandler EditStart;
        #endregion Events
    }
}
