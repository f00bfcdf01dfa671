/*
 * Shows a modal dialog that lists the pending firmware files for an instrument and runs their
 * update on a background worker. The constructor fills the owner-drawn list from the code-synch
 * object's update list. It enables the update button only when there are files and the instrument
 * is master and online. Clicking update subscribes to the synch object's progress and status
 * events, then blocks a worker thread on UpdateFirmwareAsync; those events are marshalled with
 * Invoke to redraw one row's progress bar and the status text. When the worker finishes, the
 * handlers are detached, the final status and Updated flag are read from the synch run status, and
 * the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.CommonComponents.TartUI.FirmwareUpdate;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    /// <summary>
    /// Callers use ITartEmbeddedUpdateForm to show the dialog, then read Updated and UpdateStatus
    /// after it closes.
    /// </summary>
    public sealed class TartEmbeddedUpdateForm : Form, ITartEmbeddedUpdateForm
    {
        /// <summary>
        /// Maps each sync status to a function that builds the status-box text from the active file
        /// name; entries that ignore the argument return fixed text. Example: UploadFailure with
        /// "A.bin" yields "Upload failed:  A.bin" (two spaces, because the prompt already ends in
        /// one).
        /// </summary>
        public static readonly IImmutableDictionary<UpdateSyncStatus, Func<string, string>> UPDATE_SYNC_STATUS_PROMPT_MAP = ImmutableDictionary<UpdateSyncStatus, Func<string, string>>.Create(new[]
            {
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.Unknown,
                    f => "Uknown"),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.Preparing,
                    f => "Preparing to update the instrument's firmware."),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(
                    UpdateSyncStatus.PrepareSuccess, f => "Firmware update preparation successful."),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.PrepareFailure,
                    f => "Firmware update failed."),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.Uploading,
                    f => FormatUpdateSyncStatusPrompt(
                        Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Uploading_file__, f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.UploadSuccess,
                    f => FormatUpdateSyncStatusPrompt(
                        Resources.TartEmbeddedUpdateForm_UpdateStatusMsg_Uploaded_completed_file__, f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.UploadFailure,
                    f => FormatUpdateSyncStatusPrompt("Upload failed: ", f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.Applying,
                    f => FormatUpdateSyncStatusPrompt("Applying the Firmware update: ", f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.ApppliedSuccess,
                    f => FormatUpdateSyncStatusPrompt("The Firmware update was successfully applied: ", f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.AppliedFailure,
                    f => FormatUpdateSyncStatusPrompt("An error occurred applying the Firmware update: ", f)),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.Finalizing,
                    f => "Finalizing the Firmware update."),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.FinalizeSuccess,
                    f => "Firmware update was successfully finalized."),
                new AssociativeEntry<UpdateSyncStatus, Func<string, string>>(UpdateSyncStatus.FinalizeFailure,
                    f => "Finalizing the firmware update fialed.")
            });

        /// <summary>
        /// Joins the prompt and the file name with one space, using the invariant culture; a null
        /// file name formats as empty text.
        /// </summary>
        public static string FormatUpdateSyncStatusPrompt(string prompt, string fileName) =>
            string.Format(CultureInfo.InvariantCulture, "{0} {1}", prompt, fileName);

        /// <summary>
        /// Delegate types used to re-run UpdateItemState and UpdateStatusMsg on the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void UpdateItemStateCallback(int item, int percentComplete);
        private delegate void UpdateStatusCallback(UpdateSyncStatus status, string fileName);
        private readonly ITartInstrument _tartInstrument;
        private readonly ITartInstrNotify _tartInstrumentNotify;
        private readonly IAresCodeSynch _aresCodeSynch;
        /// <summary>
        /// 30 * 60000 = 1,800,000 ms, passed as the timeout to UpdateFirmwareAsync.
        /// </summary>
        public const int FIRMWARE_UPDATE_TIMEOUT_MS = 30 * 60000; // 30 minutes

        /// <summary>
        /// Set by MeasureItem and stays -1 until the list measures a row; UpdateItemState
        /// multiplies it by the visible row number to find a row's bar.
        /// </summary>
        private int itemHeight = -1;
        /// <summary>
        /// Left edge of the text column from the last DrawItem call; each row's progress bar starts
        /// here.
        /// </summary>
        private int farLeft = -1;
        private Font _boldFont;
        private const int bufferSpaceAroundObjects = 5;
        /// <summary>
        /// Geometry from the most recent DrawItem call; UpdateItemState reuses the bar position and
        /// size for every row, relying on all rows sharing one layout.
        /// </summary>
        private Rectangle recCheckBoxRelativePositon;
        private Point progressBarTopLeft;
        private Size progressBarSize;
        /// <summary>
        /// Pixel width of the full bar at 100 percent.
        /// </summary>
        private const int widthProgressBar = 400;

        private BackgroundWorker backgroundWorker1;
        private Panel panelContent;
        private TACheckList listBox1;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private Button updateAllBtn;
        private Button closeButton;
        private CalroVex.CommonComponents.GeneralUI.RichTextBoxWithRendering statusTextBox;

        /// <summary>
        /// Builds only the controls and leaves the three collaborators null.
        /// </summary>
        public TartEmbeddedUpdateForm()
        {
            InitializeComponent();
        }

        public TartEmbeddedUpdateForm(ITartInstrument tartInstrument, ITartInstrNotify tartInstrumentNotify, IAresCodeSynch aresCodeSynch)
        {
            InitializeComponent();

            // Null arguments throw here, before the header or list is touched.
            _tartInstrument = tartInstrument ?? throw new ArgumentNullException(nameof(tartInstrument));
            _tartInstrumentNotify = tartInstrumentNotify ?? throw new ArgumentNullException(nameof(tartInstrumentNotify));
            _aresCodeSynch = aresCodeSynch ?? throw new ArgumentNullException(nameof(aresCodeSynch));

            // Stays Init until the update button is clicked; OnFormClosing prompts only in
            // Running.
            UpdateStatus = FormUpdateStatus.Init;

            // Prefixes the designer's header text with the instrument type name and a space.
            var title = labelHeader.Text;
            labelHeader.Text = _tartInstrument.InstrumentTypeName + " " + title;

            // Rows keep the synch object's order; ListBoxIndexFromFileName later finds them by
            // FileName.
            foreach (UpdateClassItem item in _aresCodeSynch.UpdateList)
            {
                listBox1.Items.Add(item);
            }

            // The button is enabled only when there is at least one file and the instrument is
            // both master and online.
            UpdateUI(_aresCodeSynch.UpdateList.Count > 0 && _tartInstrument.IsMaster && _tartInstrument.IsOnline);

            // With an empty list the button stays disabled, and this message is the only content.
            if (_aresCodeSynch.UpdateList.Count == 0)
            {
                statusTextBox.Text = "There are no files to update.";
            }
        }

        /// <summary>
        /// Called off the UI thread, it returns without touching the button; on the UI thread it
        /// disables the button only while the run is Running.
        /// </summary>
        private void OnSynchRunStatusChangedHandler(object sender, SynchRunStatus synchRunStatus)
        {
            if (updateAllBtn.InvokeRequired)
            {
                return;
            }
            
            updateAllBtn.Enabled = (synchRunStatus != SynchRunStatus.Running);
        }

        /// <summary>
        /// True only when the final synch run status is Success; set when the worker completes.
        /// </summary>
        public bool Updated
        {
            get;
            private set;
        }

        /// <summary>
        /// Moves from Init to Running on click, then to DoneError or DoneSuccess when the worker
        /// completes.
        /// </summary>
        public FormUpdateStatus UpdateStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Explicit interface member that forwards to the modal Form.ShowDialog.
        /// </summary>
        DialogResult ITartEmbeddedUpdateForm.ShowDialog() => ShowDialog();

        private void UpdateUI(bool bEnable)
        {
            updateAllBtn.Enabled = bEnable;
        }

        /// <summary>
        /// Events are subscribed before the worker starts so no early progress is missed. Both
        /// buttons are disabled because a second RunWorkerAsync on a busy worker throws
        /// InvalidOperationException.
        /// </summary>
        private void OnUpdate(object sender, EventArgs e)
        {
            _aresCodeSynch.OnPercentDoneChanged += Synch_OnPercentDoneChanged;
            _aresCodeSynch.OnUpdateStatusChanged += Synch_OnUpdateStatusChanged;

            Cursor = Cursors.WaitCursor;

            // Set before the worker starts, so any attempt to close during the run gets the
            // confirmation prompt.
            UpdateStatus = FormUpdateStatus.Running;
            backgroundWorker1.RunWorkerAsync();

            updateAllBtn.Enabled = false;
            closeButton.Enabled = false;
        }

        /// <summary>
        /// Runs on a worker thread and blocks on .Result until the firmware update returns or times
        /// out; the token cannot cancel. Any exception, including one wrapped by .Result, is
        /// reported as the exception notice, so the worker still completes normally and
        /// OnUpdateDone runs.
        /// </summary>
        private void BackgroundWorker_OnDoUpdate(object sender, DoWorkEventArgs e)
        {
            try
            {
                var (allSuccessful, userMessage) = _aresCodeSynch.UpdateFirmwareAsync(FIRMWARE_UPDATE_TIMEOUT_MS,
                    CancellationToken.None).Result;

                // On success, posts an information notice with resource text; otherwise, posts an
                // error carrying the synch object's user message.
                if (allSuccessful)
                {
                    _tartInstrumentNotify.Notify(NotificationLevel.Information, TartInstrError.TartEmbeddedUpdateForm_ON_DO_UPDATE_FAILED,
                        Resources.TartEmbeddedUpdateForm_onDoUpdate_Embedded_update_completed_successfully);
                }
                else
                {
                    _tartInstrumentNotify.Notify(NotificationLevel.Error, TartInstrError.TartEmbeddedUpdateForm_ON_DO_UPDATE_FAILED,
                        userMessage);
                }
            }
            catch (Exception)
            {
                _tartInstrumentNotify.Notify(NotificationLevel.Error, TartInstrError.TartEmbeddedUpdateForm_ON_DO_UPDATE_EXCEPTION);
            }
        }

        /// <summary>
        /// Linear scan for the first row whose FileName matches exactly under ordinal comparison;
        /// returns -1 when no row matches, which UpdateItemState ignores.
        /// </summary>
        private int ListBoxIndexFromFileName(string fileName)
        {
            var nIndex = -1;
            foreach (UpdateClassItem item in listBox1.Items)
            {
                if (item == null || item.FileName != fileName) continue;
                nIndex = listBox1.Items.IndexOf(item);
                break;
            }

            return nIndex;
        }

        /// <summary>
        /// Runs on the UI thread; a UserState that is not a string becomes null and appends
        /// nothing.
        /// </summary>
        private void BackgroundWorker_OnUpdateProgressChng(object sender, ProgressChangedEventArgs e)
        {
            var overAll = e.UserState as string;
            statusTextBox.Text = Resources.TartEmbeddedUpdateForm_onUpdateProgressChng_Active_File__ + overAll;
        }


        /// <summary>
        /// Runs on the UI thread. Handlers are detached first so late synch events cannot reach a
        /// closing form. UpdateStatus leaves Running before Close, so OnFormClosing lets the form
        /// close without prompting.
        /// </summary>
        private void BackgroundWorker_OnUpdateDone(object sender, RunWorkerCompletedEventArgs e)
        {
            _aresCodeSynch.OnPercentDoneChanged -= Synch_OnPercentDoneChanged;
            _aresCodeSynch.OnUpdateStatusChanged -= Synch_OnUpdateStatusChanged;

            UpdateUI(true);
            Cursor = Cursors.Default;

            // Only a Failed sync run counts as DoneError; every other final status, including
            // Running, maps to DoneSuccess.
            UpdateStatus = _aresCodeSynch.SynchRunStatus == SynchRunStatus.Failed
                ? FormUpdateStatus.DoneError
                : FormUpdateStatus.DoneSuccess;

            // Kept apart from UpdateStatus: a status other than Failed or Success gives
            // DoneSuccess but Updated false.
            Updated = _aresCodeSynch.SynchRunStatus == SynchRunStatus.Success;

            Close();
        }

        /// <summary>
        /// Paints each row into an off-screen bitmap, then copies it to the list. The layout is an
        /// icon at (5,5); a bold name followed by the current version; the file name with the
        /// new-version text; then a progress bar on the left and the completion label on the right.
        /// Example: a 16-pixel icon puts the text at x = 20 + 16 + 5 = 41.
        /// </summary>
        private void DrawItem(object sender, DrawItemEventArgs et)
        {
            // A zero-size row would make the Bitmap constructor throw ArgumentException.
            if (et.Bounds.Width <= 0 || et.Bounds.Height <= 0) return;
            var bm = new Bitmap(et.Bounds.Width, Height);
            var gbm = Graphics.FromImage(bm);

            gbm.FillRectangle(SystemBrushes.Window, new Rectangle(0, 0, et.Bounds.Width, et.Bounds.Height));
            gbm.DrawImage(Resources.fileicon, new Point(5, 5));
            // Index is -1 when there is no row to draw; then only the background and icon are
            // painted.
            var item = et.Index >= 0 ? listBox1.Items[et.Index] as UpdateClassItem : null;

            if (item != null)
            {
                var printPoint = new Point(20 + Resources.fileicon.Width + 5, 10);
                // Created once on first draw and reused; Dispose frees it.
                _boldFont = _boldFont ?? new Font(Font, FontStyle.Bold);

                gbm.DrawString(item.Name, _boldFont, Brushes.Black, printPoint);
                var stringSize = gbm.MeasureString(item.Name, _boldFont);
                gbm.DrawString(item.CurrentVersion, Font, Brushes.Black,
                    new Point(printPoint.X + (int) stringSize.Width + 5, printPoint.Y));

                // Each text line advances by the name's measured height plus 5 pixels.
                printPoint.Y += (int) stringSize.Height + bufferSpaceAroundObjects;

                gbm.DrawString(item.FileName + " - " + string.Format(Resources.DescriptionForAvailableUpdate, item.NewVersion),
                    Font, Brushes.Black, new Point(printPoint.X, printPoint.Y));

                printPoint.Y += (int) stringSize.Height + bufferSpaceAroundObjects;

                var checkBoxLabel = gbm.MeasureString(Resources.UpdateCheckboxDescription, Font);

                // Records the text column before X is moved right; the progress bar starts here.
                farLeft = printPoint.X;
                // Right-aligns the completion label without crossing the text column. Example: a
                // width of 600 and a label 80 wide give X = max(41, 510) = 510.
                printPoint.X = Math.Max(printPoint.X, bm.Width - ((int) checkBoxLabel.Width + 10));

                // The label appears only once UpdateItemState has marked the row complete.
                if (item.UpdateCompleted)
                    gbm.DrawString(Resources.UpdateCheckboxDescription, Font, Brushes.Black, printPoint);

                // Steps left by the label height plus 5 pixels, then records a box wide enough for
                // that gap and the label.
                printPoint.X -= (int) checkBoxLabel.Height + bufferSpaceAroundObjects;
                recCheckBoxRelativePositon = new Rectangle(printPoint.X, printPoint.Y,
                    (int) checkBoxLabel.Width + (int) checkBoxLabel.Height + 5, (int) checkBoxLabel.Height);

                var progressBarRec = new Rectangle(new Point(farLeft, printPoint.Y), // X position starts at X compleated check box
                    new Size(widthProgressBar, (int) checkBoxLabel.Height)); //width should be percent complete

                progressBarTopLeft = new Point(farLeft + 2, printPoint.Y + 2);
                // Fill width is 400 * percent / 100 - 4, inset by 2 pixels on each side. Example:
                // 50% gives 196 wide and label height minus 4 tall.
                progressBarSize = new Size((int) (widthProgressBar * (item.PercentComplete / 100.0f) - 4), (int) checkBoxLabel.Height - 4);
                // Without visual styles, it falls back to a plain outline and a solid fill.
                if (ProgressBarRenderer.IsSupported)
                {
                    ProgressBarRenderer.DrawHorizontalBar(gbm, progressBarRec);
                    ProgressBarRenderer.DrawHorizontalChunks(gbm, new Rectangle(progressBarTopLeft, progressBarSize));
                }
                else
                {
                    gbm.DrawRectangle(SystemPens.Control, progressBarRec);
                    gbm.FillRectangle(SystemBrushes.HotTrack, new Rectangle(progressBarTopLeft, progressBarSize));
                }

                // Draws a separator below the row's last line.
                printPoint.Y += (int) stringSize.Height + bufferSpaceAroundObjects * 3;
                gbm.DrawLine(SystemPens.ControlDark, new Point(0, printPoint.Y), new Point(bm.Width, printPoint.Y));
            }

            // The bitmap's Graphics is released before the bitmap is copied; the focus rectangle
            // is drawn last, over the copied image.
            gbm.Dispose();
            et.Graphics.DrawImage(bm, et.Bounds.Location);
            bm.Dispose();
            et.DrawFocusRectangle();
        }

        /// <summary>
        /// Every row gets the same height, icon height plus 30 (for example, a 32-pixel icon gives
        /// 62); the width comes from measuring "test".
        /// </summary>
        private void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            var stringSize = e.Graphics.MeasureString("test", Font);
            e.ItemWidth = (int) stringSize.Width;
            e.ItemHeight = Resources.fileicon.Size.Height + 30;
            itemHeight = e.ItemHeight;
        }


        /// <summary>
        /// Updates the progress state of the list item at the specified index.
        /// </summary>
        /// <param name="itemIndex">Index of the item.</param>
        /// <param name="percentComplete">The percent complete.</param>
        private void UpdateItemState(int itemIndex, int percentComplete)
        {
            // Synch events call this on the worker thread; Invoke blocks that thread until the UI
            // thread has applied the change.
            if (InvokeRequired)
            {
                UpdateItemStateCallback d = UpdateItemState;
                Invoke(d, itemIndex, percentComplete);
            }
            else
            {
                // Skips -1 from a failed file-name lookup and any out-of-range index.
                if (itemIndex >= 0 && itemIndex < listBox1.Items.Count)
                {
                    // Scrolls the row toward the top; near the end of the list, TopIndex can stay
                    // lower. Example: for row 5 with TopIndex held at 3, selectedRow is 2, and the
                    // bar is offset by 2 * itemHeight.
                    listBox1.TopIndex = itemIndex;
                    UpdateClassItem item = listBox1.Items[itemIndex] as UpdateClassItem;
                    if (item != null)
                    {
                        // At 100 or more the row is marked complete, even if the stored percent is
                        // unchanged; the setter clamps values to 0..100.
                        if (percentComplete >= 100)
                        {
                            item.UpdateCompleted = true;
                        }

                        // Repaints only when the stored percent changes.
                        if (item.PercentComplete != percentComplete)
                        {
                            item.PercentComplete = percentComplete;

                            listBox1.SelectedIndex = itemIndex;
                            int selectedRow = listBox1.SelectedIndex - listBox1.TopIndex;

                            int relativeHeight = selectedRow*itemHeight;
                            // Invalidates just that row's bar area, built from the last drawn
                            // geometry; true also invalidates child controls.
                            listBox1.Invalidate(new Rectangle(new Point(progressBarTopLeft.X, progressBarTopLeft.Y + relativeHeight), new Size(widthProgressBar - 4, progressBarSize.Height)), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the OnPercentDoneChanged event of the Synch control.
        /// </summary>
        /// <param name="percentComplete">The overall percent complete.</param>
        /// <param name="activeFileName">The active file being updated.</param>
        private void Synch_OnPercentDoneChanged(int percentComplete, string activeFileName)
        {
            // Applies the reported percent to the row whose file name matches the active file.
            UpdateItemState(ListBoxIndexFromFileName(activeFileName), percentComplete);
        }

        /// <summary>
        /// Runs on the thread that raised the event. Applying shows the component-update form,
        /// after first handling power-controller files; ApppliedSuccess hides it. Every status then
        /// updates the status box.
        /// </summary>
        private void Synch_OnUpdateStatusChanged(UpdateSyncStatus stat, string activeFileName)
        {
            if (stat == UpdateSyncStatus.Applying)
            {
                // Calling StartsWith on a null file name throws NullReferenceException.
                if (IsPowerControllerBinary(activeFileName))
                    handlePowerController();
                
                HarmonyProcessingUpdateForm.ShowComponentUpdate(this, activeFileName);
            }
            else if (stat == UpdateSyncStatus.ApppliedSuccess)
            {
                HarmonyProcessingUpdateForm.HideComponentUpdate();
            }

            UpdateStatusMsg(stat, activeFileName);
        }

        /// <summary>
        /// Shows the status message for the specified update status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="fileName">The fileName being updated.</param>
        private void UpdateStatusMsg(UpdateSyncStatus status, string fileName)
        {
            // Marshals to the UI thread, blocking the caller until the text is set.
            if (InvokeRequired)
            {
                UpdateStatusCallback d = UpdateStatusMsg;
                Invoke(d, status, fileName);
            }
            else
            {
                NotificationLevel notificationLevel = NotificationLevel.Debug;
                // Mapped statuses use their builder; an unmapped status gives " : " plus the file
                // name, for example " : A.bin".
                string updateStatusMsg = UPDATE_SYNC_STATUS_PROMPT_MAP.TryGet(status, out var mapFunc) ? mapFunc(fileName) : string.Format(CultureInfo.InvariantCulture, " : {0}", fileName);

                statusTextBox.Text = updateStatusMsg;

                if (notificationLevel != NotificationLevel.Debug)
                {
                    _tartInstrumentNotify.Notify(notificationLevel, TartInstrError.TartEmbeddedUpdateForm_ON_DO_UPDATE_FAILED,
                        updateStatusMsg);
                }
            }
        }

        /// <summary>
        /// Prompts only while Running; No or Cancel both keep the form open, and only Yes lets it
        /// close. The final lambda supplies a default answer from the registered dialog result
        /// provider.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (UpdateStatus == FormUpdateStatus.Running)
            {
                var dr = TAMessageBox.Show(MainApp.App.MainForm,
                    Resources.TartEmbeddedUpdateForm_OnFormClosing_Embedded_code_update,
                    Resources.TartEmbeddedUpdateForm_OnFormClosing, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_TartEmbeddedUpdateForm_OnFormClosingPrompt());
                if (dr != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// checks to see if the file is a power controller Binary
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool IsPowerControllerBinary(string fileName)
        {
            // Case-sensitive, culture-sensitive check for a "Q" prefix.
            return (fileName.StartsWith("Q"));        
        }

        /// <summary>
        /// When called from a worker thread, shows the reboot message for the power controller update
        /// and then finishes the update on the UI thread.
        /// </summary>
        private bool handlePowerController()
        {
            // Acts only off the UI thread. The message box is shown on the calling thread; Invoke
            // then blocks until the completion handler on the UI thread has detached events, set
            // the final status and closed the form. Returns true in both branches.
            if (InvokeRequired)
            {
                TAMessageBox.Show(Resources.TartEmbeddedUpdateForm_RebootMsg,
                    Resources.TartEmbeddedUpdateForm_RebootTitle, MessageBoxIcon.Information, "");
                this.Invoke((Action)(() =>
                    this.BackgroundWorker_OnUpdateDone(null, null)));
            }

            return true;
        }

        /// <summary>
        /// Disposes the designer container, when present, and the lazily created bold font.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // _boldFont is still null if no row was ever drawn.
            if (disposing) _boldFont?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires up the list drawing and measuring, the worker events, the
        /// update click and the closing check; the close button's Cancel result ends the modal
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TartEmbeddedUpdateForm));
            panelContent = new Panel();
            statusTextBox = new CalroVex.CommonComponents.GeneralUI.RichTextBoxWithRendering();
            listBox1 = new TACheckList();
            panelHeader = new Panel();
            pictureHeader = new PictureBox();
            labelHeader = new Label();
            backgroundWorker1 = new BackgroundWorker();
            updateAllBtn = new Button();
            closeButton = new Button();
            panelContent.SuspendLayout();
            panelHeader.SuspendLayout();
            ((ISupportInitialize) (pictureHeader)).BeginInit();
            SuspendLayout();
            // 
            // panelContent
            // 
            panelContent.BackColor = SystemColors.Window;
            panelContent.Controls.Add(statusTextBox);
            panelContent.Controls.Add(listBox1);
            resources.ApplyResources(panelContent, "panelContent");
            panelContent.Name = "panelContent";
            // 
            // statusTextBox
            // 
            statusTextBox.BackColor = SystemColors.ControlLightLight;
            statusTextBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(statusTextBox, "statusTextBox");
            statusTextBox.Name = "statusTextBox";
            statusTextBox.ReadOnly = true;
            // 
            // listBox1
            // 
            listBox1.BackColor = SystemColors.Control;
            listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            listBox1.ForeColor = SystemColors.ActiveCaptionText;
            listBox1.FormattingEnabled = true;
            resources.ApplyResources(listBox1, "listBox1");
            listBox1.Name = "listBox1";
            listBox1.DrawItem += DrawItem;
            listBox1.MeasureItem += MeasureItem;
            // 
            // panelHeader
            // 
            panelHeader.BackColor = SystemColors.Window;
            resources.ApplyResources(panelHeader, "panelHeader");
            panelHeader.Controls.Add(pictureHeader);
            panelHeader.Controls.Add(labelHeader);
            panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            pictureHeader.BackColor = Color.Transparent;
            resources.ApplyResources(pictureHeader, "pictureHeader");
            pictureHeader.Name = "pictureHeader";
            pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(labelHeader, "labelHeader");
            labelHeader.BackColor = Color.Transparent;
            labelHeader.ForeColor = SystemColors.HotTrack;
            labelHeader.Name = "labelHeader";
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += BackgroundWorker_OnDoUpdate;
            backgroundWorker1.ProgressChanged += BackgroundWorker_OnUpdateProgressChng;
            backgroundWorker1.RunWorkerCompleted += BackgroundWorker_OnUpdateDone;
            // 
            // updateAllBtn
            // 
            resources.ApplyResources(updateAllBtn, "updateAllBtn");
            updateAllBtn.Name = "updateAllBtn";
            updateAllBtn.UseVisualStyleBackColor = true;
            updateAllBtn.Click += OnUpdate;
            // 
            // closeButton
            // 
            closeButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(closeButton, "closeButton");
            closeButton.Name = "closeButton";
            closeButton.UseVisualStyleBackColor = true;
            // 
            // TartEmbeddedUpdateForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(closeButton);
            Controls.Add(updateAllBtn);
            Controls.Add(panelContent);
            Controls.Add(panelHeader);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TartEmbeddedUpdateForm";
            FormClosing += OnFormClosing;
            panelContent.ResumeLayout(false);
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            ((ISupportInitialize) (pictureHeader)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Never assigned in this class, so Dispose skips it.
        /// </summary>
        private IContainer components = null;
    }
}
