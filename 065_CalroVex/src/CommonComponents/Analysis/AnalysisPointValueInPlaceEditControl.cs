using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
namespace CalroVex.CommonComponents.Analysis
{
    // We're going to use some tricks to try to get the most out of class even though it's all internal for talisman
    //    (because we're implementing a public interface and we don't want other's to implement it and differ from our
    //     expectation.  So we put a lot of protected or virtual methods into the base interface even if we don't
    //     intend to be able to use them from the outside.  That's all this class does.
    internal class AnalysisPointValueInPlaceEditControl : TextBox, IInplaceEditor

    {
        #region Private Member Variables

        private bool _completeEdit;

        #endregion

        #region IEditControl members

        public bool Initialized { get; set; }

        public object Value
        {
            get { return Text; }
            set
            {
                // Anything that is not a string sets the text to null, which a TextBox shows as
                // empty.
                Text = value as string;
            }
        }
        #endregion

        /// <summary>
        /// Just a guess as to whether or not we need to do column formatting,
        /// but we'll try not to anyway because we want balance and size information
        /// </summary>
        public bool UsesColumnTextFormat
        {
            get { return false; /* this never gets called if this returns true anyway.  whatever.*/ }
        }

        public Control Control => this;

        System.Drawing.Size IInplaceEditor.Size {
            get => this.Size;
            set => this.Size = value;
        }
        System.Drawing.Point IInplaceEditor.Location {
            get => this.Location;
            set => this.Location = value;
        }
        bool IInplaceEditor.Visible {
            get => this.Visible;
            set => this.Visible = value;
        }

        #region Protected methods

        public event KeyEventHandler EditComplete;
        public event KeyEventHandler EditStart;

        public bool CanEdit
        {
            get { return true; }
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Showing the editor re-arms the single completion report and takes focus.
            if (Visible)
            {
                Focus();
                _completeEdit = false;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus ends the edit with null event arguments, so handlers must not assume
            // they get key data.
            if (EditComplete != null && !_completeEdit)
            {
                _completeEdit = true;
                EditComplete(this, null);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tab, Enter and Escape all end the edit the same way and never reach the base
            // handler; handlers tell them apart by KeyCode.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (EditComplete != null && !_completeEdit)
                {
                    _completeEdit = true;
                    EditComplete(this, e);
                }
            }
            else
                base.OnKeyDown(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Tab is normally used by the form for focus navigation before OnKeyDown runs, so it
            // is sent to OnKeyDown by hand here.
            if (keyData == Keys.Tab)
            {
                KeyEventArgs args = new KeyEventArgs(Keys.Tab);
                OnKeyDown(args);
                // Returning true stops the focus move, but only if a handler set Handled;
                // otherwise focus moves, and the lost-focus path may also try to complete.
                if (args.Handled)
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
