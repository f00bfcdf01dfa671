/*
 * Shows a results document's log in a tab: a list of records on top and, below it, a read-only
 * rich-text pane that shows the extra data of the selected record. The constructor connects the
 * list to the log of the ResultsDoc, if the document is one, and puts a prompt in the pane. Two
 * toolbar buttons either add a note record or run the electronic-signature dialog. A successful
 * signature is written to the log and the document is saved, and a wrong password is logged
 * through the dialog's IncorrectSignature event. Printing is passed on to the list view. Every log
 * write sets ResultsLog.SuppressComment to true just before AddResultsLogRecord and back to false
 * right after.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.UI;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.LightListView;

using Trios.ResultsLogView;

namespace Trios.DocTabs
{
    /// <include file='xmldoc.xml' path='doc/member[@name="T:ResultsLogTab"]/*'/>
    public class ResultsLogTab : DocTabBase, IResultsLogList
    {
        /// <summary>
        /// Record ids passed to AddResultsLogRecord for a note, a successful signature and a failed
        /// sign attempt.
        /// </summary>
        private const ushort AddNoteRecordId = 12019;
        private const ushort DocumentSignedRecordId = 12018;
        private const ushort SignAttemptFailedRecordId = 12185;

        private IContainer components;
        private ToolStripContainer _toolStripContainer1;
        private ToolStrip _toolStrip1;
        private ToolStripButton _addNoteButton;
        private SplitContainer _splitContainer1;
        private RichTextBox _richTextBox1;
        private ResultsLogListView _listView;
        /// <summary>
        /// Set once in the constructor, so AfterListFilled can put the prompt's font back after a
        /// selection has switched the pane to the tab font.
        /// </summary>
        private readonly Font _italicFont;
        private ToolStripButton _toolStripButton1;

        #region Doc Tab Registration
        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.#ctor(CalroVex.Utils.IAppDoc,CalroVex.Utils.IAppViewSettings)"]/*'/>
        public ResultsLogTab(IAppDoc document, IAppViewSettings settings)
          : base(document, settings)
        {
            // Must run first: every control used below is created here.
            this.InitializeComponent();
            this.Image = global::Trios.Properties.Resources.scroll_information16;

            //grab italic font...
            _italicFont = _richTextBox1.Font;

            // Any other document type leaves the list without a ResultsLog; the tab still builds,
            // but the list has no log to show.
            ResultsDoc resDoc = document as ResultsDoc;
            if (resDoc != null)
                _listView.ResultsLog = resDoc.ResultsLog;

            // Runs after ResultsLog is assigned, so the list is set up against the document's log.
            this._listView.InitializeControl();
            this.Title = Trios.Properties.Resources.ResultsLogTitle;
            this.ToolTipText = Trios.Properties.Resources.ResultsLogToolTip;

            // StretchLast overrides the false value set in InitializeComponent, so the last column
            // fills the remaining width.
            _listView.UpdateRowColoring(true);

            _listView.StretchLast = true;
            _listView.Update();

            //default text...
            _richTextBox1.Text = global::Trios.Properties.Resources.ResultsLogSelectRecordPrompt;
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.CreateDefaultViewSettings"]/*'/>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            IAppViewSettings restoredSettings = new ResultsLogViewSettings();
            return restoredSettings;
        }
        #endregion

        #region Printing
        //*************************************************************************
        //  Printing
        //*************************************************************************

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.Print(System.Boolean)"]/*'/>
        public override void Print(bool showPrintDialog)
        {
            _listView.Print(showPrintDialog);
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.PrintPreview"]/*'/>
        public override void PrintPreview()
        {
            _listView.PrintPreview();
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.PageSetup"]/*'/>
        public override void PageSetup()
        {
            _listView.PrintPageSetup();
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="P:ResultsLogTab.CanPrint"]/*'/>
        public override bool CanPrint
        {
            get
            {
                // Printing is always offered, because every print request goes to the list view.
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Passes straight to the list view so callers can read rows through IResultsLogList
        /// without reaching the control.
        /// </summary>
        public IResultsLogItemDisplay GetDisplayedItem(int index)
        {
            return _listView.GetDisplayedItem(index);
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.GetVisibleColumns"]/*'/>
        public System.Collections.Generic.List<LightListColumnDefinition> GetVisibleColumns()
        {
            return _listView.GetVisibleColumns();
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsLogTab));
            this._toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this._splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._listView = new ResultsLogListView();
            this._richTextBox1 = new System.Windows.Forms.RichTextBox();
            this._toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._addNoteButton = new System.Windows.Forms.ToolStripButton();
            this._toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this._toolStripContainer1.ContentPanel.SuspendLayout();
            this._toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).BeginInit();
            this._splitContainer1.Panel1.SuspendLayout();
            this._splitContainer1.Panel2.SuspendLayout();
            this._splitContainer1.SuspendLayout();
            this._toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStripContainer1
            // 
            this._toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // _toolStripContainer1.ContentPanel
            // 
            this._toolStripContainer1.ContentPanel.Controls.Add(this._splitContainer1);
            resources.ApplyResources(this._toolStripContainer1.ContentPanel, "_toolStripContainer1.ContentPanel");
            resources.ApplyResources(this._toolStripContainer1, "_toolStripContainer1");
            this._toolStripContainer1.LeftToolStripPanelVisible = false;
            this._toolStripContainer1.Name = "_toolStripContainer1";
            this._toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // _toolStripContainer1.TopToolStripPanel
            // 
            this._toolStripContainer1.TopToolStripPanel.Controls.Add(this._toolStrip1);
            // 
            // _splitContainer1
            // 
            resources.ApplyResources(this._splitContainer1, "_splitContainer1");
            this._splitContainer1.Name = "_splitContainer1";
            // 
            // _splitContainer1.Panel1
            // 
            this._splitContainer1.Panel1.Controls.Add(this._listView);
            // 
            // _splitContainer1.Panel2
            // 
            this._splitContainer1.Panel2.Controls.Add(this._richTextBox1);
            // 
            // _listView
            // 
            this._listView.AlternateDataColor = true;
            this._listView.CellSelected = new System.Drawing.Point(-1, -1);
            this._listView.ColumnSorted = 0;
            this._listView.ColumnsRearrangable = false;
            this._listView.ColumnsSizable = true;
            this._listView.ColumnsSortable = true;
            this._listView.ColumnWidths = null;
            this._listView.CustomDrawFilter = null;
            this._listView.DisableMouseSelection = false;
            resources.ApplyResources(this._listView, "_listView");
            this._listView.EmptyRowMarker = "DO NOT TRANSLATE";
            this._listView.FrozenView = null;
            this._listView.HasHyperLinkColumn = false;
            this._listView.HideSelection = false;
            this._listView.HotTracking = false;
            this._listView.HyperLinkColumnID = 0;
            this._listView.ICE_enabled = false;
            this._listView.LightData = ((System.Collections.ArrayList)(resources.GetObject("_listView.LightData")));
            this._listView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("_listView.LightHeaders")));
            this._listView.LockPaintingToImage = false;
            this._listView.MasterTitle = false;
            this._listView.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this._listView.Name = "_listView";
            this._listView.PromptClickInFirstBlankRow = false;
            this._listView.ShowIcons = true;
            this._listView.StretchLast = false;
            this._listView.Title = global::Trios.Properties.Resources.ResultsLogTitle;
            this._listView.UseTreeExpanders = false;
            this._listView.AfterListFilled += new System.EventHandler(this.listView_AfterListFilled);
            this._listView.SelectionChangedEvent += new System.EventHandler(this.listView_SelectionChangedEvent);
            // 
            // _richTextBox1
            // 
            this._richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._richTextBox1, "_richTextBox1");
            this._richTextBox1.Name = "_richTextBox1";
            this._richTextBox1.ReadOnly = true;
            // 
            // _toolStrip1
            // 
            resources.ApplyResources(this._toolStrip1, "_toolStrip1");
            this._toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._addNoteButton,
            this._toolStripButton1});
            this._toolStrip1.Name = "_toolStrip1";
            // 
            // _addNoteButton
            // 
            this._addNoteButton.Image = Trios.Properties.Resources.note_add16;
            resources.ApplyResources(this._addNoteButton, "_addNoteButton");
            this._addNoteButton.Name = "_addNoteButton";
            this._addNoteButton.Click += new System.EventHandler(this.addNoteButton_Click);
            // 
            // _toolStripButton1
            // 
            resources.ApplyResources(this._toolStripButton1, "_toolStripButton1");
            this._toolStripButton1.Name = "_toolStripButton1";
            this._toolStripButton1.Click += new System.EventHandler(this.authorshipButton_Click);
            // 
            // ResultsLogTab
            // 
            this.Controls.Add(this._toolStripContainer1);
            this.Name = "ResultsLogTab";
            resources.ApplyResources(this, "$this");
            this._toolStripContainer1.ContentPanel.ResumeLayout(false);
            this._toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer1.TopToolStripPanel.PerformLayout();
            this._toolStripContainer1.ResumeLayout(false);
            this._toolStripContainer1.PerformLayout();
            this._splitContainer1.Panel1.ResumeLayout(false);
            this._splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).EndInit();
            this._splitContainer1.ResumeLayout(false);
            this._toolStrip1.ResumeLayout(false);
            this._toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsLogTab.Dispose(System.Boolean)"]/*'/>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the designer container; the base class is disposed in
            // both cases.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Events
        private void addNoteButton_Click(object sender, System.EventArgs e)
        {
            // The using block disposes the wrapped NoteDialog on every path out of the handler.
            using (var noteDialog = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new NoteDialog(true)))
            {
                // The first lambda takes the note text from the closed dialog. The second gets
                // this tab's add-note result from the ITriosModalDialogDefaultResultProvider found
                // through the locator singleton.
                var (dialogResult, noteText) = noteDialog.ShowDialog((result, dialog) => dialog.NoteText,
                    () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_ResultsLogTab_GetAddNoteDialogResult());

                // A cancelled dialog writes nothing to the log.
                if (dialogResult == DialogResult.OK)
                {
                    ResultsDoc resDoc = this.Doc as ResultsDoc;
                    if (resDoc != null)
                    {
                        // This reset is not inside a finally, so if AddResultsLogRecord throws,
                        // the flag stays true.
                        resDoc.ResultsLog.SuppressComment = true;
                        resDoc.AddResultsLogRecord(ResultsLogItemType.Note, AddNoteRecordId, noteText, string.Empty);
                        resDoc.ResultsLog.SuppressComment = false;
                    }
                }
            }
        }

        private void listView_SelectionChangedEvent(object sender, EventArgs e)
        {
            // The cast gives null when nothing is selected or the row is not a log item; the pane
            // then keeps what it showed before.
            ResultsLogItemWrapper item = this._listView.SelectedRowObject() as ResultsLogItemWrapper;
            if (item != null)
            {
                if (!string.IsNullOrEmpty(item.Item.AdditionalData))
                {
                    // Text that RichTextHandler recognises as a rich-text package is loaded as RTF
                    // and keeps its formatting; anything else is shown as plain text.
                    if (RichTextHandler.IsRichTextPackage(item.Item.AdditionalData))
                        _richTextBox1.Rtf = item.Item.AdditionalData;
                    else
                        _richTextBox1.Text = item.Item.AdditionalData;
                }
                else
                    _richTextBox1.Text = string.Empty;
                // Switches away from the prompt's font, so AfterListFilled must set that font
                // again.
                _richTextBox1.Font = this.Font;
            }
        }

        private void listView_AfterListFilled(object sender, EventArgs e)
        {
            // Each refill of the list clears the selection view back to the prompt.
            _richTextBox1.Text = global::Trios.Properties.Resources.ResultsLogSelectRecordPrompt;
            _richTextBox1.Font = _italicFont;
        }

        private void authorshipButton_Click(object sender, System.EventArgs e)
        {
            // The dialog is given the existing signature only when the document is already signed,
            // and null otherwise.
            ElectronicSignatureForm dlg =
             new ElectronicSignatureForm(MainApp.App.Guardian,
                                         "CalroVex TRIOS",
                                         (Doc as IGuardianSignable).Signed ? (Doc as IGuardianSignable).Signature : null);
            dlg.IncorrectSignature += new ElectronicSignatureForm.IncorrectSignatureAttempt(Dlg_IncorrectSignature);
            try
            {
                {
                    ResultsDoc doc = this.Doc as ResultsDoc;
                    // If the document is not a ResultsDoc, the dialog is still shown, but nothing
                    // is signed or saved.
                    if (dlg.ShowDialog() == DialogResult.OK && doc != null)
                    {
                        doc.ResultsLog.SuppressComment = true;
                        // The finally clears SuppressComment even if Sign or the log write throws;
                        // the exception then goes to the outer catch, and Save is skipped.
                        try
                        {
                            (Doc as IGuardianSignable).Sign(new TriosGuardianSignature(dlg.Signature));
                            doc.AddResultsLogRecord(ResultsLogItemType.Signature, DocumentSignedRecordId, (Doc as IGuardianSignable).Signature.ToString(), global::Trios.Properties.Resources.GuardianDocumentSigned);
                        }
                        finally
                        {
                            doc.ResultsLog.SuppressComment = false;
                        }
                        bool canceled = false;
                        // The document is saved right after signing; the canceled flag is passed
                        // by reference, but its value is not read afterwards.
                        EuphylliaAppWrap.Instance.DocumentsManager.Save(doc, ref canceled, SuppressSaveAs.No);
                    }
                }
            }
            catch(Exception exc)
            {
                // Exceptions are only sent to the debug notification and no message box is shown,
                // so the user sees no error.
                MainAppNotify.NotifyNoDialogDebug("Exception occured in Electronic Signature prompting: " + exc.ToString(), null, false);
            }
            finally
            {
                // The handler is detached before Dispose, so the form holds no reference back to
                // this tab.
                dlg.IncorrectSignature -= new ElectronicSignatureForm.IncorrectSignatureAttempt(Dlg_IncorrectSignature);
                dlg.Dispose();
            }
        }

        private void Dlg_IncorrectSignature(ElectronicSignatureForm form, ElectronicSignatureEventArgs e)
        {
            ResultsDoc doc = this.Doc as ResultsDoc;
            if (doc == null)
                return;
            doc.ResultsLog.SuppressComment = true;
            // The failed attempt's record text is the password-failure resource followed by the
            // user name from the event args.
            doc.AddResultsLogRecord(ResultsLogItemType.Signature, SignAttemptFailedRecordId, global::Trios.Properties.Resources.GuardianFailedSigningDueToPassword + e.UserName, global::Trios.Properties.Resources.GuardianDocumentSignAttempt);
            doc.ResultsLog.SuppressComment = false;
        }

        #endregion
    }
}
