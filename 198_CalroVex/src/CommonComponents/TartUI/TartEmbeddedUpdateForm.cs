/*
 * Runs an embedded file update for one instrument and shows its progress in an owner-drawn check
 * list. The constructor fills the list from the synchronizer's update list, and the update button
 * starts a BackgroundWorker. On the worker thread, onDoUpdate picks checked, untouched items one
 * by one and uploads and validates each with retries. Synchronizer callbacks arrive on that thread
 * and are passed to the UI thread through Invoke, where they update an item's progress bar and the
 * status box. When the worker finishes, the form records the outcome in UpdateStatus and closes
 * itself; while the update is running, closing needs the user's confirmation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;

namespace CalroVex.CommonComponents.TartUI
{
    public sealed partial class TartEmbeddedUpdateForm : Form
    {
        #region Private Members
        /// <summary>
        /// Set only by the instrument constructor; the parameterless constructor leaves it and ares
        /// null.
        /// </summary>
        private readonly IAresCodeSynch synch;
        private readonly AresG2Instrument ares;
        /// <summary>
        /// Row height stored by MeasureItem; UpdateItemState multiplies it to find a row's offset,
        /// so it stays -1 until the list has measured an item.
        /// </summary>
        private int itemHeight = -1;
        private int farLeft = -1;
        /// <summary>
        /// Written on the worker thread and read in onUpdateDone to choose DoneError or
        /// DoneSuccess.
        /// </summary>
        private bool errorFlag = false;
        /// <summary>
        /// Shared by UpdateFileEx and UpdateStatusMsg, so status messages raised during a retry
        /// carry the current attempt count.
        /// </summary>
        private int retryCnt = 0;
        /// <summary>
        /// Created on first draw from the form font and released in Dispose.
        /// </summary>
        private Font boldFont;

        private const int bufferSpaceAroundObjects = 5;
        private const int maxTries = 5;
        /// <summary>
        /// Progress-bar geometry of the most recently drawn row, relative to the row's top;
        /// UpdateItemState uses it to invalidate just the bar.
        /// </summary>
        private Rectangle recCheckBoxRelativePositon = new Rectangle();
        private Point progressBarTopLeft = new Point();
        private Size progressBarSize = new Size();
        /// <summary>
        /// The drawn bar is 400 pixels wide; a full fill is 396 after the 2-pixel inset on each
        /// side, which matches the width UpdateItemState invalidates.
        /// </summary>
        private const int widthProgressBar = 400;
        #endregion
        /// <summary>
        /// Delegate signatures matching UpdateItemState and UpdateStatusMsg, used to re-enter them
        /// on the UI thread.
        /// </summary>
        private delegate void UpdateItemStateCallback(int item, int percentComplete);
        private delegate void UpdateStatusCallback(CalroVex.AresLink.TartDBWrapper.UpdateSyncStatus status, string fileName);
        /// <summary>
        /// Set to true after at least one file uploads and validates, even if a later file fails.
        /// </summary>
        public bool Updated = false;

        public TartEmbeddedUpdateForm()
        {
            InitializeComponent();
        }

        #region Constructor
        /// <summary>
        /// The header gets the instrument type name in front of its designer text, and the update
        /// button is enabled only when the instrument is both master and online.
        /// </summary>
        public TartEmbeddedUpdateForm(AresG2Instrument aresIn)
        {
            InitializeComponent();
            UpdateStatus = FormUpdateStatus.Init;
            ares = aresIn;
            synch = (ares.TartUI as TartUIWrapper).Synch;

            string originalCaption = labelHeader.Text;
            labelHeader.Text = ares.InstrumentTypeName +" "+ originalCaption;


            foreach (UpdateClassItem uci in synch.UpdateList)
                listBox1.Items.Add(uci);


            // With an empty update list the button keeps its designer state, and only a message is
            // shown.
            if (synch.UpdateList.Count > 0)
                UpdateUI(ares.IsMaster && ares.IsOnline);
            else
                statusTextBox.Text = "There are no files to update.";
        }
        #endregion

        #region Public Members
        public FormUpdateStatus UpdateStatus { get; set; }
        #endregion

        #region Private Methods

        private void UpdateUI(bool bEnable)
        {
            updateAllBtn.Enabled = bEnable;
        }
        /// <summary>
        /// Handlers are attached here and detached in onUpdateDone, so each run subscribes exactly
        /// once while the worker is busy.
        /// </summary>
        private void onUpdate(object sender, EventArgs e)
        {
            UpdateUI(false);
            (synch as CodeSyncher).OnPercentDoneChanged += synch_OnPercentDoneChanged;
            (synch as CodeSyncher).OnUpdateStatusChanged += synch_OnUpdateStatusChanged;

            this.Cursor = Cursors.WaitCursor;
            // Must be Running before the worker starts so that OnFormClosing prompts if the user
            // tries to close mid-update.
            UpdateStatus = FormUpdateStatus.Running;

            backgroundWorker1.RunWorkerAsync();
        }

        // Loop through list box for items to update (that are checked)
        // when the update is run the "percent complete" will go > 0 but
        // < 100.  When the update of the item is done it will be set to 120.
        // 
        private string GetNextUpdateName(out string versionString)
        {
            string nextFileToUpdate = "";
            versionString = "";
            foreach (UpdateClassItem uci in listBox1.Items)
            {
                // An item with PercentComplete 0 has not been processed; UpdateFileEx always
                // pushes 120 for a processed file, so the same item is not returned again and the
                // caller's loop can end.
                if (uci != null && uci.Checked && uci.PercentComplete==0)
                {
                    nextFileToUpdate = uci.FileName;
                    versionString = uci.NewVersion;
                    break;
                }
            }

            // Returns an empty string when no checked item is left, which stops the loop in
            // onDoUpdate.
            return nextFileToUpdate;
        }

        /// <summary>
        /// Runs on the worker thread and processes files in list order, stopping at the first file
        /// that fails after all retries.
        /// </summary>
        private void onDoUpdate(object sender, DoWorkEventArgs e)
        {
            try
            {
                errorFlag = false;
                string fileName;
                string versionString;
                while (!string.IsNullOrEmpty(fileName = GetNextUpdateName(out versionString)))
                {
                    if (!UpdateFileEx(fileName))
                    {
                        errorFlag = true;
                        ares.Notify(NotificationLevel.ERROR_HARD, TartInstrError.T_RHEOLOGY_ERROR_116,
                            string.Format(Resources.NotifyFileCopyToInstrumentFailed, fileName, versionString));
                        break;
                    }
                    Updated = true;
                }

                // Temporary files are flushed whether the loop ended normally or on a failure.
                synch.FlushTempFiles();

                if (!errorFlag)
                    ares.Notify(NotificationLevel.SUCCESSFUL, TartInstrError.T_RHEOLOGY_ERROR_116, Resources.TartEmbeddedUpdateForm_onDoUpdate_Embedded_update_completed_successfully);
            }
            catch (Exception)
            {
                // An unexpected exception counts as a failure, so onUpdateDone reports DoneError
                // and leaves SynchStatus unchanged.
                errorFlag = true;
                ares.Notify(NotificationLevel.ERROR_HARD, TartInstrError.T_RHEOLOGY_ERROR_118);
            }
        }

        private bool UpdateFileEx(string fileName)
        {
            // Each upload and validation counts as one attempt. A failed upload becomes FSS_ERR_IO
            // and is retried. FSS_ERR_EXCEPTION stops the retries at once.
            retryCnt = 0;
            FileSynchStatus retVal = FileSynchStatus.FSS_NONE;

            do
            {
                // Validation runs only after an upload that returned true.
                if (synch.UploadFile(fileName))
                    retVal = synch.ValidateFile(fileName);
                else
                    retVal = FileSynchStatus.FSS_ERR_IO;

                if (retVal != FileSynchStatus.FSS_OK)
                {
                    string msg = string.Format(Resources.TartEmbeddedUpdateForm_UpdateFileEx__Validation_failure___0__File___1_, retVal, fileName);
                    // The first attempt has retryCnt 0, so only retries get the count suffix.
                    if (retryCnt != 0)
                        msg += Resources.TartEmbeddedUpdateForm_UpdateFileEx__Retry_Count__ + retryCnt;
                    ares.Notify(NotificationLevel.ERROR_SOFT, TartInstrError.T_RHEOLOGY_ERROR_116, msg);
                }

            } while ((retryCnt++ < maxTries) && (retVal != FileSynchStatus.FSS_OK) && (retVal != FileSynchStatus.FSS_ERR_EXCEPTION));


            // Always sent, even after a failure, so the row's bar fills (120 of 120) and
            // GetNextUpdateName skips this file.
            synch_OnPercentDoneChanged(120, fileName);  // will force it to mark it validated

            if (retVal == FileSynchStatus.FSS_ERR_EXCEPTION)
                ares.Notify(
                    NotificationLevel.ERROR_HARD, TartInstrError.T_RHEOLOGY_ERROR_118,
                    Resources.TartEmbeddedUpdateForm_UpdateFileEx_File_validation_exception);

            // Because retryCnt++ is tested before the other conditions, the loop allows up to six
            // attempts: it stops when the count reaches 5 before incrementing, or at the first
            // FSS_OK or FSS_ERR_EXCEPTION.
            return (retVal == FileSynchStatus.FSS_OK);
        }


        /// <summary>
        /// Returns the index of the first item whose FileName matches, or -1; UpdateItemState
        /// ignores -1.
        /// </summary>
        private int ListBoxIndexFromFileName(string fileName)
        {
            int idx = -1;// not found
            foreach (UpdateClassItem uci in listBox1.Items)
            {
                if (uci != null && uci.FileName == fileName)
                {
                    idx = listBox1.Items.IndexOf(uci);
                    break;
                }
            }
            return idx;
        }

        // Will be called by a background thread
        void synch_OnPercentDoneChanged(int percentComplete, string activeFileName)
        {
            UpdateItemState(ListBoxIndexFromFileName(activeFileName), percentComplete);
        }

        // Will be called by a background thread
        void synch_OnUpdateStatusChanged(UpdateSyncStatus stat, string activeFileName)
        {
            UpdateStatusMsg(stat, activeFileName);
        }

        /// <summary>
        /// Shows the file name passed in the progress report's UserState; a non-string state leaves
        /// only the prefix.
        /// </summary>
        private void onUpdateProgressChng(object sender, ProgressChangedEventArgs e)
        {
            string fileName = e.UserState as string;
            statusTextBox.Text = Resources.TartEmbeddedUpdateForm_onUpdateProgressChng_Active_File__ + fileName;
        }

        /// <summary>
        /// RunWorkerCompleted is raised on the thread that started the worker, so the controls can
        /// be touched directly here.
        /// </summary>
        private void onUpdateDone(object sender, RunWorkerCompletedEventArgs e)
        {
            (synch as CodeSyncher).OnPercentDoneChanged -= synch_OnPercentDoneChanged;
            (synch as CodeSyncher).OnUpdateStatusChanged -= synch_OnUpdateStatusChanged;

            UpdateUI(true);
            this.Cursor = Cursors.Default;
            // Must be set before Close; if it were still Running, OnFormClosing would prompt and
            // could cancel the form's own close.
            UpdateStatus = errorFlag ? FormUpdateStatus.DoneError : FormUpdateStatus.DoneSuccess;
            // The synchronizer is marked current only when every selected file succeeded.
            if(!errorFlag)
                synch.SynchStatus = SynchState.Current;

            Close();
        }
        #endregion

        #region TACheckList Items

        // All of the custom drawing for the checklist
        private void DrawItem(object sender, DrawItemEventArgs et)
        {

            // Draws the row into an off-screen 32-bit bitmap as wide as the row and as tall as the
            // form, then copies it at the row's location.
            if (et.Bounds.Width > 0 && et.Bounds.Height > 0)
            {
                Bitmap b = new Bitmap(et.Bounds.Width, 
                   this.Height, 
                    PixelFormat.Format32bppArgb);

                Graphics g = Graphics.FromImage(b);
                g.FillRectangle(SystemBrushes.Window, new Rectangle(0, 0, et.Bounds.Width, et.Bounds.Height));

                g.DrawImage(Resources.fileicon, new Point(bufferSpaceAroundObjects, bufferSpaceAroundObjects));

                UpdateClassItem uci = et.Index >= 0 ? (listBox1.Items[et.Index]) as UpdateClassItem : null;
                // Text starts at icon width plus 25 pixels (four gaps before the icon edge plus
                // one after) and 10 pixels down. The current version follows the bold name after a
                // 5-pixel gap.
                if (uci != null)
                {
                    //DRAW FILENAME
                    Point runningTopLeft = new Point(bufferSpaceAroundObjects * 4 + Resources.fileicon.Width + bufferSpaceAroundObjects, 10);

                    if (boldFont == null)
                        boldFont = new Font(Font, FontStyle.Bold);
                    g.DrawString(uci.Name, boldFont, Brushes.Black, runningTopLeft);
                    // get the size of boldFont then we can use that to space the next item
                    SizeF sizLeftString = g.MeasureString(uci.Name, boldFont);
                    //DRAW FILE VERSIONS
                    g.DrawString(uci.CurrentVersion, Font, Brushes.Black, new Point(runningTopLeft.X+(int)sizLeftString.Width+bufferSpaceAroundObjects,runningTopLeft.Y));

                    // Each line advance uses the bold name's height plus 5.
                    runningTopLeft.Y += (int)sizLeftString.Height + bufferSpaceAroundObjects;
                    //DRAW DESCRIPTION
                    g.DrawString(uci.FileName + " - " + string.Format(Resources.DescriptionForAvailableUpdate, uci.NewVersion), Font, Brushes.Black, new Point(runningTopLeft.X, runningTopLeft.Y));

                    runningTopLeft.Y += (int)sizLeftString.Height + bufferSpaceAroundObjects;
                    SizeF sizRightString = g.MeasureString(Resources.UpdateCheckboxDescription, Font); // used for rectangle size
                    farLeft = runningTopLeft.X;
                    // The caption is right-aligned 10 pixels from the row's right edge, but never
                    // left of the text column; it is drawn only once the item is validated.
                    runningTopLeft.X = Math.Max(runningTopLeft.X, b.Width - ((int)sizRightString.Width + 10));
                    if (uci.Validated)
                        g.DrawString(Resources.UpdateCheckboxDescription, Font, Brushes.Black, runningTopLeft);
                    runningTopLeft.X -= (int)sizRightString.Height + bufferSpaceAroundObjects;

                    recCheckBoxRelativePositon = new Rectangle();
                    recCheckBoxRelativePositon.X = runningTopLeft.X;
                    recCheckBoxRelativePositon.Y = runningTopLeft.Y;
                    recCheckBoxRelativePositon.Width = ((int)sizRightString.Width + (int)sizRightString.Height+5);
                    recCheckBoxRelativePositon.Height = (int)sizRightString.Height;

                    Rectangle recProgressBar = new Rectangle(new Point(farLeft, runningTopLeft.Y), new Size(widthProgressBar, (int)sizRightString.Height));
                    progressBarTopLeft = new Point(farLeft+2, runningTopLeft.Y+2);
                    // Fill width is 400 times PercentComplete/120, minus 4. For example, 60 gives
                    // 196 pixels, and the 120 sent after a file gives 396.
                    progressBarSize = new Size((int)((widthProgressBar * (uci.PercentComplete / 120.0f)) - 4), (int)sizRightString.Height - 4);
                    // Falls back to plain drawing when visual-style rendering is not available.
                    if (ProgressBarRenderer.IsSupported)
                    {
                        ProgressBarRenderer.DrawHorizontalBar(g, recProgressBar);
                        ProgressBarRenderer.DrawHorizontalChunks(g, new Rectangle(progressBarTopLeft, progressBarSize));
                    }
                    else
                    {
                        g.DrawRectangle(SystemPens.Control, recProgressBar);
                        g.FillRectangle(SystemBrushes.HotTrack, new Rectangle(progressBarTopLeft, progressBarSize));
                    }

                    runningTopLeft.Y += (int)sizLeftString.Height + 15; // final bottom area space

                    // A separator line closes the row at its computed bottom.
                    g.DrawLine(SystemPens.ControlDark, new Point(0, runningTopLeft.Y), new Point(b.Width, runningTopLeft.Y));
                }

                g.Dispose();
                et.Graphics.DrawImage(b, et.Bounds.Location);

                b.Dispose();

                et.DrawFocusRectangle();
            }
        }
        /// <summary>
        /// Every row gets the same height, the icon height plus 30, which is why UpdateItemState
        /// can find a row by multiplying with itemHeight.
        /// </summary>
        private void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            SizeF sizMe = e.Graphics.MeasureString("test", Font);
            e.ItemWidth = (int)sizMe.Width;
            e.ItemHeight = Resources.fileicon.Size.Height + bufferSpaceAroundObjects * 6;
            itemHeight = e.ItemHeight;
        }


        /// <summary>
        /// Invoke blocks the worker thread until the UI thread has applied the change.
        /// </summary>
        private void UpdateItemState(int item, int percentComplete)
        {
            if (InvokeRequired)
            {
                // Since UpdateItemStateCallBack is private, accessed via reflection!!!!
                UpdateItemStateCallback deg = new UpdateItemStateCallback(UpdateItemState);
                Invoke(deg, new object[] { item, percentComplete });
            }
            else
            {
                // Scrolls the item to the top and selects it, so the item's offset below TopIndex
                // is normally 0 when the bar area is invalidated.
                if (item >= 0 && item < listBox1.Items.Count)
                {
                    listBox1.TopIndex = item;
                    UpdateClassItem uci = (listBox1.Items[item]) as UpdateClassItem;
                    if (uci != null)
                    {
                        // Any value above 100 marks the item validated; UpdateFileEx sends 120 for
                        // this.
                        if (percentComplete > 100)
                            uci.Validated = true; // slight hack

                        // Repainting happens only when the value changes, so repeated reports of
                        // the same percentage cost nothing.
                        if (uci.PercentComplete != percentComplete)
                        {
                            uci.PercentComplete = percentComplete;
                            listBox1.SelectedIndex = item;
                            int selectedTop = (listBox1.SelectedIndex - listBox1.TopIndex) * itemHeight;
                            listBox1.Invalidate(new Rectangle(new Point(progressBarTopLeft.X, progressBarTopLeft.Y + selectedTop),
                                                              new Size(396, progressBarSize.Height)), true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Translates synchronizer status into text for the status box; status values without a
        /// mapped message fall back to the enum name and the file name.
        /// </summary>
        private void UpdateStatusMsg(UpdateSyncStatus status, string fileName)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (InvokeRequired)
            {
                // Since UpdateStatus is private, accessed via reflection!!!!
                UpdateStatusCallback deg = new UpdateStatusCallback(UpdateStatusMsg);
                Invoke(deg, new object[] { status, fileName });
            }
            else
            {
                string activity = (status.ToString() + " : " + fileName);

                // Uploading and validating remain at INFORMATION level and are only shown;
                // completed uploads, valid files and failed validations are also sent to the
                // instrument notifications.
                NotificationLevel lvl = NotificationLevel.INFORMATION;

                switch (status)
                {
                    case UpdateSyncStatus.USS_UPLOADING:
                        activity = Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Uploading_file__ + fileName;
                        break;
                    case UpdateSyncStatus.USS_UPLOAD_COMPLETE:
                        lvl = NotificationLevel.SUCCESSFUL;
                        activity = Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Uploaded_completed_file__ + fileName;
                        break;
                    case UpdateSyncStatus.USS_VALIDATING:
                        activity = Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Validating_file__ + fileName;
                        break;
                    case UpdateSyncStatus.USS_VALID:
                        lvl = NotificationLevel.SUCCESSFUL;
                        activity = Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Validated_File__ + fileName;
                        break;
                    case UpdateSyncStatus.USS_INVALID:
                        lvl = NotificationLevel.ERROR_SOFT;
                        activity = Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Validation_FAILED_File__ + fileName;
                        break;
                }
                statusTextBox.Text = activity;

                if (lvl != NotificationLevel.INFORMATION)
                {
                    if (retryCnt != 0)
                        activity += Resources.TartEmbeddedUpdateForm_UpdateStatusMsg__Retry_Count__ + retryCnt;
                    ares.Notify(lvl, TartInstrError.T_RHEOLOGY_ERROR_116, activity);
                }
            }
        }

        /// <summary>
        /// Only a Running update asks for confirmation. Any answer other than Yes cancels the
        /// close, and the prompt's default answer comes from the registered modal-dialog result
        /// provider.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (UpdateStatus == FormUpdateStatus.Running)
            {
                DialogResult res = TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.TartEmbeddedUpdateForm_OnFormClosing_Embedded_code_update,
                    Resources.TartEmbeddedUpdateForm_OnFormClosing,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                            .Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>()
                                .CommonComponents_TartUI_TartEmbeddedUpdateForm_OnFormClosingPrompt()
                    );
                
                if (res != DialogResult.Yes)
                    e.Cancel = true;
            }
        }
        #endregion
    }
}
