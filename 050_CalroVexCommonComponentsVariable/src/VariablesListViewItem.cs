/*
 * Shows one VariableWrapper as a list view row whose text is the wrapper's string, and can give
 * the row an embedded CheckBox that stays in step with the row's Checked state. The CheckBox is
 * made only on first access; ticking it sets the row's Checked and raises ItemChecked, while
 * OnItemChecked copies the row's state back into the CheckBox if one exists. Dispose frees that
 * CheckBox once.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Variables
{
    public class VariablesListViewItem : ListViewItem, IDisposable
    {
        #region Private members

        /// <summary>A checkbox</summary>
        private CheckBox _checkBox;

        /// <summary>Has Dispose already been called?</summary>
        private bool _alreadyDisposed;

        #endregion

        #region Public Constructors

        public VariablesListViewItem(VariableWrapper variable)
            : base(variable.ToString())
        {
            Variable = variable;
        }

        #endregion

        #region Public events

        public event ItemCheckedEventHandler ItemChecked;

        #endregion

        #region Public Properties

        public VariableWrapper Variable { get; private set; }

        public CheckBox CheckBox
        {
            get
            {
                if (_checkBox == null)
                {
                    // The box starts from the row's current Checked value, and the handler is
                    // hooked once because this block runs only while the field is null.
                    _checkBox = new CheckBox { Checked = Checked };
                    _checkBox.CheckedChanged += CheckBoxCheckedChanged;
                }

                return _checkBox;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Row-to-box sync. When no CheckBox has been made yet, nothing happens. A WinForms
        /// CheckBox raises CheckedChanged only when its value really changes, so copying an equal
        /// value does not raise ItemChecked again.
        /// </summary>
        public void OnItemChecked()
        {
            if (_checkBox != null)
            {
                _checkBox.Checked = Checked;
            }
        }

        public void UpdateText()
        {
            // Text is set once in the constructor. This re-reads the wrapper's string, so a row
            // whose wrapper text has changed shows the new value.
            Text = ToString();
        }

        public override string ToString()
        {
            // A null Variable gives an empty string, so UpdateText then shows an empty row.
            return Variable != null ? Variable.ToString() : string.Empty;
        }

        #endregion

        #region Private Methods

        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Box-to-row sync: the row takes the box's value first, so listeners of ItemChecked
            // see the new state.
            Checked = _checkBox.Checked;
            ItemChecked?.Invoke(this, new ItemCheckedEventArgs(this));
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Dispose Protected Methods
        /// <summary>
        /// Dispose protected methods
        /// </summary>
        /// <param name="isDisposing">bool for is disposing</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Guards against a second call, so the CheckBox is disposed at most once.
            if (_alreadyDisposed == false)
            {
                // The CheckBox is only touched on the explicit Dispose path, not when isDisposing
                // is false.
                if (isDisposing)
                {
                    // Dispose of managed resources
                    if (_checkBox != null)
                    {
                        _checkBox.Dispose();
                    }
                }

                _alreadyDisposed = true;
            }
        }
        #endregion
        #endregion
    }
}
