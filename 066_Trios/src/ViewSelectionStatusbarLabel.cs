namespace Trios
{
    /// <summary>
    /// Status bar panel for view selection; its text can be set from any thread.
    /// </summary>
    public class ViewSelectionStatusbarLabel : CalroVex.Utils.IStatPanel
    {
        private string statusItemText;

        public ViewSelectionStatusbarLabel(CalroVex.Utils.IStatusBarLabel theLabelIn)
        {
            TheLabel = theLabelIn;
            TheLabel.Text = string.Empty;
            TheLabel.Image = Image;
        }

        /// <summary>
        /// Gets or sets the status item text.
        /// </summary>
        /// <value>The status item text.</value>
        public string StatusItemText
        {
            get
            {
                return statusItemText;
            }

            set
            {
                // Unchanged text, compared case-sensitively under the current culture, skips a UI
                // update.
                if (string.Compare(statusItemText, value, false, System.Globalization.CultureInfo.CurrentCulture) != 0)
                {
                    statusItemText = value;
                    OnUpdateLabelText();
                }
            }
        }

        public CalroVex.Utils.IStatusBarLabel TheLabel { get; set; }

        #region IStatPanel Members

        public System.Drawing.Image Image { get; set; }

        public void Add(CalroVex.Utils.StatusBarPosition position)
        {
            TheLabel.Add(position);            
        }
        
        public void Tick()
        {
            OnUpdateLabelText();
        }

        #region Thread Safe UI Methods

        private delegate void SetUiCallback();

        public void OnUpdateLabelText()
        {
            // Calls from a worker thread re-enter on the UI thread through Invoke, which blocks
            // until the label has been set.
            if (CalroVex.Utils.MainApp.App.MainForm.InvokeRequired)
            {
                SetUiCallback updateEditItems = new SetUiCallback(OnUpdateLabelText);

                try
                {
                    // Invoke can throw during shutdown, so the error is swallowed here.
                    CalroVex.Utils.MainApp.App.MainForm.Invoke(updateEditItems);
                }
                catch (System.Exception)
                {
                    //This here is a gross hack. But when the app is shutting down if this thread is
                    //at exactly the right place, it will crash when the thread is already signaled so
                    //we ignore any errors returned from the above Invoke if we are shutting down.
                }
            }
            else
            {
                TheLabel.Text = StatusItemText;
            }
        }    
    
        #endregion

        #endregion
    }
}
