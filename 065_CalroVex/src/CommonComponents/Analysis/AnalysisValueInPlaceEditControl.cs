/*
 * Provides a text box used as an in-place cell editor: assigning Value loads the unit-less text of
 * an AnalysisParameterValue, and Value reads back the raw text. Showing the box focuses it and
 * arms a one-shot EditComplete, which fires either when focus is lost or when Tab, Return or
 * Escape is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisValueInPlaceEditControl : TextBox, IInplaceEditor
    {
        #region IBaseEditControlMethods Members

        public bool Initialized { get; set; }

        public object Value
        {
            get { return Text; }
            set
            {
                // Any non-AnalysisParameterValue value, including null, clears the text and makes
                // CanEdit false.
                _parameterValue = value as AnalysisParameterValue;
                if (_parameterValue != null)
                {
                    var t = _parameterValue.GetValue(ValueIncludesUnits.No);
                    Text = t ?? String.Empty;
                }
                else
                {
                    Text = String.Empty;
                }
            }
        }

        public bool UsesColumnTextFormat
        {
            get { return false; }
        }

        Size IInplaceEditor.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        Point IInplaceEditor.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        public event KeyEventHandler EditComplete;
        public event KeyEventHandler EditStart;


        bool IInplaceEditor.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public Control Control
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// Set once EditComplete fires and reset whenever the box becomes visible, so each showing
        /// raises the event at most once.
        /// </summary>
        bool _completeEdit;

        public bool CanEdit
        {
            get
            {
                bool result = false;

                if (_parameterValue != null)
                    result = _parameterValue.CanEdit;

                return result;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                Focus();
                _completeEdit = false;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (EditComplete != null && _completeEdit == false)
            {
                _completeEdit = true;
                // Passes null key arguments here, while the key path passes the key event, so
                // handlers can tell the two apart.
                EditComplete(this, null);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // These three keys end the edit and are not passed to the base handler; all other keys
            // are.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (EditComplete != null && _completeEdit == false)
                {
                    _completeEdit = true;
                    EditComplete(this, e);
                }
            }
            else
                base.OnKeyDown(e);
        }

        private AnalysisParameterValue _parameterValue;
    }
}
