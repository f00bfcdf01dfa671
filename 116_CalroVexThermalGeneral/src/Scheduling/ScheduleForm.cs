/*
 * Collects a schedule (sequence name, frequency, start day and time, end day) in a dialog and, on
 * OK, writes it back into the public Item. The form has two modes picked by ForTableView before it
 * is shown. In new-name mode the user types a name, and the static ScheduleSequence helpers save a
 * sequence or weight-cal object as XML under the Schedule folder, then append Item to
 * ThermalScheduleTab's list. In table-view mode the user picks an existing .sseq or .swcal file.
 * The event handlers share the end-date picker's Enabled state as the signal that the end date
 * must follow the begin date.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.ThermalGeneral.Scheduling
{
    public partial class ScheduleForm : Form
    {
        /// <summary>
        /// Document the user may be offered to switch to after OK; the static ScheduleSequence
        /// helpers pass null, which skips that prompt.
        /// </summary>
        private IAppDoc _scheduleDocument;

        /// <summary>
        /// Read only in ScheduleForm_Load, so it must be set before the form is shown: false means
        /// type a new name, true means pick an existing schedule file.
        /// </summary>
        public bool ForTableView = false;

        /// <summary>
        /// Serves as both input and output: Load copies it into the controls, and btnApp_Click
        /// writes the controls back into it before returning OK.
        /// </summary>
        public ScheduleItem Item = new ScheduleItem();

        public ScheduleForm(IAppDoc scheduleDocument)
        {
            InitializeComponent();
            // Set after InitializeComponent, where dtpTime gets the Custom format, so the up-down
            // picker shows only the current culture's short time.
            dtpTime.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            _scheduleDocument = scheduleDocument;
        }
        private void btnApp_Click(object sender, EventArgs e)
        {
            // A Cancel in the date-range prompt returns here and leaves the dialog open for
            // editing.
            if (!ValidateDateRange())
                return;

            // With no existing schedule picked, the form closes without DialogResult being set to
            // OK, so callers see no result to save.
            if (cmbSequenceName.Text == "" && cmbSequenceName.Visible)
            {
                this.Close();
                return;
            }

            // In new-name mode the name becomes a file name under the Schedule folder. A
            // same-named .sseq file triggers a Yes/No prompt, and only No keeps the dialog open.
            if (tbSequenceName.Visible)
            {
                Item.Sequence = this.tbSequenceName.Text;
                // Trailing backslash lets the file name be appended directly, giving
                // <LocalSequencePath>\Schedule\<name>.sseq.
                string PATH = string.Format(@"{0}\Schedule\", iiAccessor.LocalSequencePath);
                if (!Directory.Exists(PATH))
                    Directory.CreateDirectory(PATH);
                string file = string.Format("{0}{1}.sseq", PATH, Item.Sequence);
                if (File.Exists(file))
                {
                    if (TAMessageBox.Show(ThermalResources.Properties.Resources.SameScheduledSequenceWarning
                        , ThermalResources.Properties.Resources.Warning
                        , MessageBoxButtons.YesNo
                        , () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_Scheduling_ScheduleForm_GetSameScheduledSequenceConfirmation()
                        , MessageBoxIcon.Exclamation
                        ) == DialogResult.No)
                        return;
                }
            }
            else if (cmbSequenceName.Visible)
                Item.Sequence = this.cmbSequenceName.Text;
            // The localized display text is stored, and ScheduleItem.ScheduledDateTime compares it
            // against the same resource strings.
            Item.Frequence = this.cmbFrequency.Text;
            // Takes the day from dtpBeginDate and the hour and minute from dtpTime, with seconds
            // zeroed; a time picker at 14:30 yields 14:30:00 on the picked day.
            Item.BeginDate = new DateTime(dtpBeginDate.Value.Year, dtpBeginDate.Value.Month, dtpBeginDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, 0, DateTimeKind.Local);
            // DateTime.MaxValue is the open-ended marker that ScheduleForm_Load checks. Otherwise
            // the end is 23:59:59 on the picked day, so runs on the last day still count.
            Item.EndDate = chkNoEndDate.Checked ? DateTime.MaxValue : new DateTime(dtpEndDate.Value.Year, dtpEndDate.Value.Month, dtpEndDate.Value.Day, 23, 59, 59);

            // The result is set and the form closed before the switch prompt, so that prompt
            // appears over the main form rather than this dialog.
            this.DialogResult = DialogResult.OK;
            this.Close();

            // Asks only when the app is an IDocViewApp, a document was given and it isn't already
            // active; Yes makes it the active document.
            if (MainApp.App is IDocViewApp
                && _scheduleDocument != null
                && (MainApp.App as IDocViewApp).ActiveDoc != _scheduleDocument
                && TAMessageBox.Show(MainApp.App.MainForm
                                    , ThermalResources.Properties.Resources.SwitchToScheduleViewTitle
                                    , ThermalResources.Properties.Resources.SwitchToScheduleView
                                    , MessageBoxButtons.YesNo
                                    , MessageBoxIcon.Question
                                    
                                    , () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_Scheduling_ScheduleForm_PromptSwitchToScheduleView()
                                    
                                    ) == DialogResult.Yes)
            {
                (MainApp.App as IDocViewApp).ActiveDoc = _scheduleDocument;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ScheduleForm_Load(object sender, EventArgs e)
        {
            // btnApp starts enabled only in table view. In new-name mode, setting
            // tbSequenceName.Text just below raises TextChanged, which enables it if the name is
            // non-empty and valid.
            this.tbSequenceName.Visible = !ForTableView;
            this.cmbSequenceName.Visible = ForTableView;
            btnApp.Enabled = ForTableView;

            if (this.tbSequenceName.Visible)
                this.tbSequenceName.Text = Item.Sequence;
            else if (this.cmbSequenceName.Visible)
            {
                cmbSequenceName.Text = Item.Sequence;
            }

            // On a DropDownList this selects the matching item and raises
            // cmbFrequency_SelectedIndexChanged, which overwrites the end picker. The end date is
            // restored from Item further down, so this line must stay before the date assignments.
            cmbFrequency.Text = Item.Frequence;

            // dtpTime receives the full BeginDate but displays only its time. Setting dtpBeginDate
            // raises its ValueChanged, which copies into the end picker while that picker is
            // disabled.
            dtpTime.Value = Item.BeginDate;
            dtpBeginDate.Value = Item.BeginDate;
            // Checking the box disables dtpEndDate through NoEndDate_CheckedChanged, and the
            // picker keeps whatever value it had.
            if (Item.EndDate == DateTime.MaxValue)
                chkNoEndDate.Checked = true;
            else
                dtpEndDate.Value = Item.EndDate;
        }

        private void cmbSequenceName_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every drop-down, so files saved since the last opening
            // appear.
            cmbSequenceName.Items.Clear();

            string PATH = string.Format(@"{0}\Schedule\", iiAccessor.LocalSequencePath);
            // Creating the folder first keeps Directory.GetFiles from failing when it does not
            // exist yet.
            if (!Directory.Exists(PATH))
                Directory.CreateDirectory(PATH);
            string[] files = Directory.GetFiles(PATH, "*.sseq", SearchOption.TopDirectoryOnly);
            string[] weightCalFiles = Directory.GetFiles(PATH, "*.swcal", SearchOption.TopDirectoryOnly);
            // Extensions are dropped, so a .sseq and a .swcal with the same base name show up as
            // two identical entries.
            var fileList = new List<string>();
            foreach (var item in files)
            {
                var name = Path.GetFileNameWithoutExtension(item);
                fileList.Add(name);
            }
            foreach (var item in weightCalFiles)
            {
                var name = Path.GetFileNameWithoutExtension(item);
                fileList.Add(name);
            }

            // With no files the combo stays empty, and btnApp_Click then closes without OK.
            if (fileList.Count > 0)
            {
                var objArray = new string[fileList.Count];
                fileList.CopyTo(objArray);
                this.cmbSequenceName.Items.AddRange(objArray);
            }
        }

        /// <summary>
        /// On OK, builds a "Sequence" experiment object through iiAccessor and tags its type with
        /// the instrument type. It then adds each procedure from procList in order and serializes
        /// it to &lt;name&gt;.sseq. On Cancel nothing is created or saved.
        /// </summary>
        public static void ScheduleSequence(List<Object> procList)
        {
            using (var ctx = DialogWrapper.CreateFromForm(new ScheduleForm(null)))
            {
                // The selector reads form.Item after the dialog closes, so item holds the values
                // btnApp_Click wrote.
                var (res, item) = ctx.ShowDialog(
                    (result, form) => form.Item,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitem());
                if (res == DialogResult.OK)
                {
                    iiAccessor acc = iiAccessor.GetDesignAccessor(null);
                    object objObj = acc.CreateTypedExperimentObject("Sequence", new object[] { acc.Startup.InstOffline, null });
                    iiAccessor.SetObjectField("type", objObj, new object[] { "Sequence-" + acc.Startup.InstType });

                    object Procedures = iiAccessor.GetObjectField("Procedures", objObj);

                    foreach (Object proc in procList)
                    {
                        iiAccessor.CollectionAddItem(Procedures, proc);
                    }

                    string PATH = string.Format(@"{0}\Schedule\", iiAccessor.LocalSequencePath);
                    string file = string.Format("{0}{1}.sseq", PATH, item.Sequence);
                    SaveScheduledSequence(file, objObj, item);
                }
            }
        }

        /// <summary>
        /// Same dialog flow as the procedure overload, but the given weight-cal object is
        /// serialized unchanged to &lt;name&gt;.swcal.
        /// </summary>
        public static void ScheduleSequence(SavedWeightCal weightCalInfo)
        {
            using (var ctx = DialogWrapper.CreateFromForm(new ScheduleForm(null)))
            {
                var (res, item) = ctx.ShowDialog(
                    (result, form) => form.Item,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitemForSavedWeightCal());
                if (res == DialogResult.OK)
                {
                    string PATH = string.Format(@"{0}\Schedule\", iiAccessor.LocalSequencePath);
                    string file = string.Format("{0}{1}.swcal", PATH, item.Sequence);
                    SaveScheduledSequence(file, weightCalInfo, item);
                }
            }

        }
        /// <summary>
        /// Serializes with the runtime type of sequence, so any XmlSerializer-compatible object
        /// works. If the file exists afterwards, item is appended to the schedule list, the grid is
        /// refreshed and the list is saved. Errors are reported as notification 1162 and not
        /// rethrown, and the writer is closed in finally even on failure.
        /// </summary>
        private static void SaveScheduledSequence(string file, object sequence, ScheduleItem item)
        {
            StreamWriter sw = null;
            try
            {
                XmlSerializer myXmlSerializer = new XmlSerializer(sequence.GetType());
                sw = new StreamWriter(file);
                myXmlSerializer.Serialize(sw, sequence);
                if (File.Exists(file))
                {
                    ThermalScheduleTab.ScheduleItemList.Add(item);
                    ThermalScheduleTab.TabCtrl.RefreshDataGridView();
                    ThermalScheduleTab.ScheduleItemList.SaveScheduleList(true);
                }
            }
            catch (Exception mex)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1162,
                    "Save scheduled sequence: " + mex.Message,
                    mex,
                    false
                );
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Computed once per form instance and reused on every keystroke.
        /// </summary>
        char[] invalidChars = Path.GetInvalidFileNameChars();

        private void tbSequenceName_TextChanged(object sender, EventArgs e)
        {
            // IndexOfAny returns -1 when no invalid character is present. The button is enabled
            // only for a non-empty name with none, and the warning repeats on each edit while one
            // remains.
            int index = tbSequenceName.Text.IndexOfAny(invalidChars);
            btnApp.Enabled = index < 0 && !string.IsNullOrEmpty(tbSequenceName.Text);
            if (index >= 0)
            {
                tbSequenceName.Focus();
                TAMessageBox.Show(
                    ThermalResources.Properties.Resources.InvalidCharacter,
                    ThermalResources.Properties.Resources.Warning,
                     MessageBoxIcon.Information,
                     ""
                    );
            }
        }

        /// <summary>
        /// Works on a scratch ScheduleItem so Item is untouched unless the user cancels. Only an
        /// exact begin/end match is checked: Once accepts it, and other frequencies ask OK/Cancel.
        /// Any other combination returns true.
        /// </summary>
        private bool ValidateDateRange()
        {
            ScheduleItem item = new ScheduleItem();
            item.Frequence = cmbFrequency.Text;
            item.BeginDate = new DateTime(dtpBeginDate.Value.Year, dtpBeginDate.Value.Month, dtpBeginDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, 0);
            item.EndDate = dtpEndDate.Value;
            item.Time = new DateTime(item.BeginDate.Year, item.BeginDate.Month, item.BeginDate.Day, item.BeginDate.Hour, item.BeginDate.Minute, 0);
            if (item.BeginDate == item.EndDate)
            {
                if (item.Frequence == ThermalResources.Properties.Resources.Once)
                    return true;
                if (TAMessageBox.Show(ThermalResources.Properties.Resources.InCorrectDateRange
                    , ThermalResources.Properties.Resources.DataError
                    , MessageBoxButtons.OKCancel
                    
                    , () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_Scheduling_ScheduleForm_GetInCorrectDateRangeConfirmation()
                    
                    , MessageBoxIcon.Stop
                    ) == DialogResult.Cancel)
                {
                    // Cancel marks Item disabled and returns false, which leaves the dialog open.
                    this.Item.Enabled = false;
                    return false;
                }
            }
            return true;
        }

        private void NoEndDate_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The end picker's Enabled state also tells dtpBeginDate_ValueChanged and
                // dtpTime_ValueChanged to keep the end in step with the begin.
                dtpEndDate.Enabled = !cb.Checked;
            }
        }

        private void cmbFrequency_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            ComboBox cb = sender as ComboBox;
            if (cb == null)
                return;
            // Once locks the end to the begin day and disables the no-end option. Otherwise Weekly
            // and Monthly default the end to one month after the begin, and any other choice to
            // seven days after.
            if (cb.SelectedItem.ToString() == ThermalResources.Properties.Resources.Once)
            {
                dtpEndDate.Enabled = false;
                chkNoEndDate.Enabled = false;
                dtpEndDate.Value = dtpBeginDate.Value;
                Item.EndDate = dtpBeginDate.Value;
            }
            else
            {
                dtpEndDate.Enabled = !chkNoEndDate.Checked;
                chkNoEndDate.Enabled = true;
                if (cb.SelectedItem.ToString() == ThermalResources.Properties.Resources.Monthly
                    || cb.SelectedItem.ToString() == ThermalResources.Properties.Resources.Weekly)
                {
                    dtpEndDate.Value = dtpBeginDate.Value.AddMonths(1);
                }
                else
                {
                    dtpEndDate.Value = dtpBeginDate.Value.AddDays(7);
                }
            }
        }

        private void dtpBeginDate_ValueChanged(object sender, EventArgs e)
        {
            // Runs only when the end picker is disabled (Once or no end date), so the end follows
            // the begin. For no end date, btnApp_Click still replaces Item.EndDate with MaxValue.
            if (!dtpEndDate.Enabled)
            {
                dtpEndDate.Value = dtpBeginDate.Value;
                Item.EndDate = dtpBeginDate.Value;
            }
        }

        private void dtpTime_ValueChanged(object sender, EventArgs e)
        {
            if (!dtpEndDate.Enabled)
            {
                // Combines the begin day with the picked hour and minute, matching how
                // btnApp_Click builds BeginDate.
                dtpEndDate.Value = new DateTime(dtpBeginDate.Value.Year, dtpBeginDate.Value.Month, dtpBeginDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, 0);
                Item.EndDate = dtpEndDate.Value;
            }
        }
    }
}
