/*
 * Checks whether a set of results files agrees on one identifier, either the TZero calibration id
 * or the instrument serial number, and if not, lets the user pick a consistent subset in a modal
 * dialog. CheckFiles runs the static validators first and builds the form only when they fail. The
 * form's fill method lists each file with its id and pre-checks the files that share the most
 * common id. Each check change re-runs isValidCheck to enable Continue, and on OK the caller's
 * list is replaced by the checked files from CalFilesOut.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;

using static CalroVex.Utils.MainApp;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class CalFilesetChecker : Form
    {
        /// <summary>
        /// Indexed by the integer value of CalCheckType, so its order must follow the enum; None
        /// (2) maps to the empty entry.
        /// </summary>
        private string[] infoString = {
            "The files selected were generated using different TZero calibrations.",
            "The files selected were generated using different instruments.",
            "",
        };

        /// <summary>
        /// Dispatches on the check type; None accepts any list, even an empty one, and an unknown
        /// value rejects it.
        /// </summary>
        private static bool isValidFiles(CalCheckType checkType, List<IResultsFile> rfList)
        {
            bool ok;
            switch (checkType)
            {
                case CalCheckType.TZeroId:
                    ok = isValidFilesTZeroId(rfList);
                    break;

                case CalCheckType.InstrumentSerialNumber:
                    ok = isValidFilesSerialNumber(rfList);
                    break;

                case CalCheckType.None:
                    ok = true;
                    break;

                default:
                    ok = false;
                    break;
            }

            return ok;
        }

        /// <summary>
        /// Passes only when every file yields a readable, non-empty TZero id and all ids are equal;
        /// the first id seen becomes the reference. An empty list leaves the reference empty and
        /// returns false.
        /// </summary>
        public static bool isValidFilesTZeroId(List<IResultsFile> rfList)
        {
            var tzIdIn = Guid.Empty;
            for (int ic = rfList.Count, i = 0; i < ic; i++)
            {
                INGDataFileInfoPeeker ndif = new NGDataFileInfoPeeker(rfList[i]);
                Guid tzId = ndif.IsValid ? ndif.TZeroId : Guid.Empty;
                if (tzId == Guid.Empty)
                    return false;
                if (tzIdIn == Guid.Empty)
                    tzIdIn = tzId;
                if (tzIdIn != tzId)
                    return false;
            }

            return tzIdIn != Guid.Empty;
        }

        /// <summary>
        /// Same rule as the TZero check but for serial numbers: an unreadable file or an empty
        /// serial number fails at once, and "A", "A", "B" fails on the third file.
        /// </summary>
        public static bool isValidFilesSerialNumber(List<IResultsFile> rfList)
        {
            var snIn = string.Empty;
            for (int ic = rfList.Count, i = 0; i < ic; i++)
            {
                INGDataFileInfoPeeker ndif = new NGDataFileInfoPeeker(rfList[i]);
                string sn = ndif.IsValid ? ndif.InstrumentSerialNumber : string.Empty;
                Trace.WriteLine("File: " + rfList[i] + " SerialNumber: " + sn);
                if (sn == string.Empty)
                    return false;
                if (snIn == string.Empty)
                    snIn = sn;
                if (snIn != sn)
                    return false;
            }

            return snIn != string.Empty;
        }

        /// <summary>
        /// Returns true without showing anything when the list already passes; otherwise the dialog
        /// decides, and rfList is replaced only when the user confirms with OK.
        /// </summary>
        public static bool CheckFiles(CalCheckType chkType, ref List<IResultsFile> rfList)
        {
            List<IResultsFile> tmpRfList = rfList;
            DialogResult dialogResult;
            List<IResultsFile> validFileList;
            if (!isValidFiles(chkType, tmpRfList))
            {
                // fill runs with the original list before display, the result selector reads
                // CalFilesOut from the dialog, and the last lambda gets a result from the
                // registered default-result provider for this check.
                using (var calChk = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm<CalFilesetChecker>(new CalFilesetChecker(chkType)))
                    (dialogResult, validFileList) = calChk.ShowDialog(CalroVex.Utils.MainApp.App.MainForm, cfc => cfc.fill(tmpRfList), (res, dlg) => dlg.CalFilesOut, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_Analysis_CalFilesetChecker_PromptGetResultsFileList(chkType, tmpRfList));

                if (dialogResult == DialogResult.OK)
                {
                    rfList = validFileList;
                    // Confirming with no files checked still counts as failure.
                    return rfList.Count > 0;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Leaves checkType at its default, TZeroId, and label1 at its designer text.
        /// </summary>
        private CalFilesetChecker()
        {
            guidEmptyStr = Guid.Empty.ToString();
            components = null;
            InitializeComponent();
        }

        public CalFilesetChecker(CalCheckType chkType)
        {
            guidEmptyStr = Guid.Empty.ToString();
            components = null;
            checkType = chkType;
            InitializeComponent();
            label1.Text = infoString[(int)chkType];
        }


        /// <summary>
        /// Returns the checked files in list order, or an empty list when the current checks are
        /// not a valid selection; the indexes line up because fill adds one list item per file.
        /// </summary>
        public List<IResultsFile> CalFilesOut
        {
            get
            {
                var chkList = new List<IResultsFile>();
                if (isValidCheck())
                {
                    for (int ic = calFilesIn.Count, i = 0; i < ic; i++)
                        if ( fileCheckList.GetItemChecked(i))
                            chkList.Add(calFilesIn[i]);
                }
                return chkList;
            }
        }

        /// <summary>
        /// Must run before the dialog is used: it fills calFilesIn, calIdsIn and the list items in
        /// the same order, so index i refers to the same file in all three.
        /// </summary>
        void fill(List<IResultsFile> files)
        {
            calFilesIn = files;
            calIdsIn = new List<string>(files.Count);

            fileCheckList.Items.Clear();
            foreach (var f in calFilesIn)
            {
                string id;
                fileCheckList.Items.Add(fileStr(f, out id));
                calIdsIn.Add(id);
            }

            // Example: ids A, B, B leave only the two B files checked.
            var mostFreq = findMostFrequent();
            for (var i = 0; i < calIdsIn.Count; i++)
                fileCheckList.SetItemChecked(i, mostFreq == calIdsIn[i]);

            // Setting checks in code raises ItemCheck for each item, so the button state is
            // recomputed here once all items are set.
            continueBtn.Enabled = isValidCheck();
        }

        /// <summary>
        /// Counts each id against the whole list and keeps the first id that reaches a strictly
        /// higher count, so in a tie such as A, B, B, A the earlier id, A, wins; an empty list
        /// returns string.Empty.
        /// </summary>
        string findMostFrequent()
        {
            string mostFrequent = string.Empty;
            var th = 0;
            foreach (var str in calIdsIn)
            {
                var freq = 0;
                foreach (var q in calIdsIn)
                    if (q == str)
                        freq++;
                if (freq > th)
                {
                    th = freq;
                    mostFrequent = str;
                }
            }
            return mostFrequent;
        }


        /// <summary>
        /// Returns the list caption and reports the id used for grouping; under the TZero check an
        /// unreadable file gets the empty-Guid text, and under None the id stays the fixed
        /// placeholder text.
        /// </summary>
        string fileStr(IResultsFile rf, out string idStr)
        {
            INGDataFileInfoPeeker ndif = new NGDataFileInfoPeeker(rf);
            idStr = "Invalid file type";
            if (checkType == CalCheckType.TZeroId)
            {
                Guid tzId = ndif.IsValid ? ndif.TZeroId : Guid.Empty;
                idStr = tzId.ToString();
            }
            else if (checkType == CalCheckType.InstrumentSerialNumber)
                idStr = ndif.InstrumentSerialNumber;

            return rf.Name + " ID: " + idStr;
        }

        /// <summary>
        /// A selection is valid when at least one item is checked and all checked items share one
        /// id; under the TZero check an empty-Guid id is never valid. indChk and chkState stand in
        /// for one item's pending state, and the default -1 matches no index.
        /// </summary>
        private bool isValidCheck(int indChk = -1, bool chkState = false)
        {
            Trace.WriteLine("isValidCheck: " + indChk + " state: " + chkState);
            string id1 = string.Empty;
            for (var k = 0; k < fileCheckList.Items.Count; k++)
            {
                if ((k == indChk) ? chkState : fileCheckList.GetItemChecked(k))
                {
                    Trace.WriteLine("ItemSel: " + k);
                    var idn = calIdsIn[k];
                    if (checkType == CalCheckType.TZeroId)
                    {
                        if (idn == guidEmptyStr)
                            return false;
                    }
                    if (id1 == string.Empty)
                        id1 = idn;
                    if (id1 != idn)
                        return false;
                }
                else
                    Trace.WriteLine("ItemNotSel: " + k);
            }
            return id1 != string.Empty;
        }

        /// <summary>
        /// ItemCheck fires before the list updates, so GetItemChecked still reports the old state
        /// for e.Index; passing the new value lets the check judge the state about to take effect.
        /// </summary>
        private void onItemChkChng(object sender, ItemCheckEventArgs e)
        {
            Trace.WriteLine("onItemChkChng Index: " + e.Index + " Old: " + e.CurrentValue + " New: " + e.NewValue);
            var ok = isValidCheck(e.Index, e.NewValue == CheckState.Checked);
            Trace.WriteLine("onItemChkChng: " + ok);
            continueBtn.Enabled = ok;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, wires ItemCheck to onItemChkChng and gives Continue and Abort the OK and
        /// Cancel dialog results that close the modal form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalFilesetChecker));
            this.fileCheckList = new CheckedListBox();
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.abortBtn = new Button();
            this.continueBtn = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.panelContent = new Panel();
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((ISupportInitialize)this.pictureHeader).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.fileCheckList.FormattingEnabled = true;
            resources.ApplyResources(this.fileCheckList, "fileCheckList");
            this.fileCheckList.Name = "fileCheckList";
            this.fileCheckList.ItemCheck += this.onItemChkChng;

            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.fileCheckList);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.abortBtn, "abortBtn");
            this.abortBtn.DialogResult = DialogResult.Cancel;
            this.abortBtn.Name = "abortBtn";
            this.abortBtn.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.continueBtn, "continueBtn");
            this.continueBtn.DialogResult = DialogResult.OK;
            this.continueBtn.Name = "continueBtn";
            this.continueBtn.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = SystemColors.Window;
            this.panelContent.Controls.Add(this.flowLayoutPanel1);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Controls.Add(this.label1);
            this.panelContent.Controls.Add(this.label3);
            this.panelContent.Controls.Add(this.label2);
            this.panelContent.Name = "panelContent";

            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";

            this.pictureHeader.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;

            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = Color.Transparent;
            this.labelHeader.ForeColor = SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";

            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.abortBtn);
            this.flowLayoutPanel1.Controls.Add(this.continueBtn);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Name = "CalFilesetChecker";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;

            this.groupBox1.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((ISupportInitialize)this.pictureHeader).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The integer values index infoString, so reordering members changes the message shown.
        /// </summary>
        public enum CalCheckType
        {
            TZeroId,
            InstrumentSerialNumber,
            None,
        }

        private readonly CalCheckType checkType;

        /// <summary>
        /// Parallel by index to calFilesIn and to the list items; set by fill.
        /// </summary>
        List<string> calIdsIn;
        List<IResultsFile> calFilesIn;
        /// <summary>
        /// Text form of Guid.Empty, compared with ids from fileStr to reject files that have no
        /// TZero id.
        /// </summary>
        readonly string guidEmptyStr;

        private IContainer components;		// Required designer variable.
        private CheckedListBox fileCheckList;
        private GroupBox groupBox1;
        private Label label1;
        private Button abortBtn;
        private Button continueBtn;
        private Label label2;
        private Label label3;
        private Panel panelContent;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private FlowLayoutPanel flowLayoutPanel1;
    }
}
