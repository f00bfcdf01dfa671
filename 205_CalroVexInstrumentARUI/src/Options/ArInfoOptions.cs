/*
 * Shows an options page of instrument facts: serial number, address, name and location, a list of
 * firmware and software versions, and licensed option keys with their expiry dates. It also offers
 * buttons to print, update firmware, and save or load settings files. The instrument constructor
 * hooks run-state changes and then fills both lists, which subscribes to scalar changes. Scalar
 * events arrive off the UI thread, so their ids are gathered and marshalled back to refresh
 * matching version rows by their Guid tag. Run-state changes recompute which controls are enabled
 * and visible, and DisposeMain removes both subscriptions.
 */
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using static CalroVex.Utils.MainApp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Xps;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;
using System.Diagnostics;
using CalroVex.CommonComponents.ApplicationSupport;
using System.Data;
using System.Windows.Documents;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// ArInfoOptions provides general information about the instrument and software.
    /// </summary>
    internal class ArInfoOptions : ArOptionsBase
    {
        /// <summary>
        /// Serves both as optionsPanel.PanelName and as this control's Name, set in
        /// InitializeComponent.
        /// </summary>
        public const string PanelName = "ArInfoOptions";
        private ArOptionsPanel optionsPanel;
        private Button button1;
        private TextBox IpBox;
        private WinFileNameSafeTextBox Link_InstrumentLocation_E;
        private WinFileNameSafeTextBox Link_InstrumentName_E;
        private TextBox Link_InstrumentSerialNumber_E;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private ListView softwareList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private OptionsBorderBox firmwareBorderBox;
        private OptionsBorderBox optionsBorderBox2;
        private Button updateButton;
        private ErrorProvider errorProvider;
        private TableLayoutPanel tableLayoutPanel1;
        private Button loadButton;
        private OptionsBorderBox settingsBorderBox;
        private Button saveButton;
        private OptionsBorderBox instOptionsBorderBox;
        private ListView instOptionsList;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;

        /// <summary>
        /// Array order sets the row order of softwareList, and each id becomes its row's Tag so
        /// later scalar updates can find the row.
        /// </summary>
        private readonly Guid[] _versionIds = { ARScalarIds.ARFirmwareVersion, ARScalarIds.FirmwareConfigurationVersion,
            ARScalarIds.FirmwareParameterVersion, ARScalarIds.ARTouchscreenVersion };
		/// <summary>
		/// Maps option flag values to display names; a key supplies an option when every bit of the
		/// flag is set in its Options mask, e.g. flag 4 with Options 6 gives 6 &amp; 4 = 4, a
		/// match.
		/// </summary>
		private readonly Dictionary<int, string> _allInstOptions = new Dictionary <int, string>
        {
            {(int)OptionFlagsDetector.DHR_DMA_BENDING, Resources.KeyOptionDhrDmaBending },
            {(int)OptionFlagsDetector.CONTINUOUS_OSC, Resources.KeyOptionContinuousOsc },
            {(int)OptionFlagsDetector.DHR_AXIAL, Resources.KeyOptionDHRAxial },
            {(int)OptionFlagsDetector.OWCH, Resources.KeyOptionOwch },
			{(int)OptionFlagsDetector.FAST_SAMPLING, Resources.KeyOptionFastSampling },
			{(int)OptionFlagsDetector.TRANSIENT_DATA_ACQUISITION, Resources.KeyOptionTransientDataAcquisition }
        };

        /// <summary>
        /// Container owned by this control and disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Builds only the controls; no events are hooked and neither list nor the enable logic
        /// runs.
        /// </summary>
        public ArInfoOptions()
        {
            InitializeComponent();
        }

        public ArInfoOptions(IInstrumentAr instrument) : base(instrument)
        {
            InitializeComponent();

            // Removed again in DisposeMain so the instrument does not keep calling into a disposed
            // panel.
            Instrument.RunStateChanged += InstrumentOnRunStateChanged;

            // Hands the helper the result of Clone() on the required controller's scalar pool
            // together with the error provider used by AnyErrors.
            InitializePanelHelper(Instrument, (ScalarPool)InstrumentControllers.RequiredControl.Scalars.Clone(), errorProvider);
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;

            // initialize
            IpBox.Text = Instrument.ConnectionPoint;
            // Fills the version rows and subscribes ScalarChanged; the option list follows, and
            // EnableControls then sets the initial state.
            InitializeSoftwareList();
            InitializeInstOptionsList();

            EnableControls();
        }

        /// <summary>
        /// Gets the master form that can be added by the caller.
        /// </summary>
        public override Panel MasterForm
        {
            // Callers receive the inner optionsPanel rather than this control;
            // ArInfoOptionsHelper.OptionForm returns it.
            get { return optionsPanel; }
        }

        private List<TAKey> InstKeys
        {
            // Each read builds a new list from GetOnlineKeys.
            get { return new List<TAKey>(Instrument.GetOnlineKeys()); }
        }
        public override void SaveDataChanges()
        {
            // The base save always runs; the information options are sent only when the instrument
            // is neither running nor busy, no field has a validation error, and something changed.
            base.SaveDataChanges();

            if (!Instrument.IsRunning && !Instrument.IsBusy && !AnyErrors() && AnyChanges)
            {
                InstrumentOptions.InstrumentOptions.SendInformationOptions(ScalarPool);
            }
        }

        protected override void DisposeMain(bool disposing)
        {
            // Handlers are detached only on a disposing call, with null checks for instances where
            // Instrument or ScalarPool was never set.
            if (disposing)
            {
                if (Instrument != null)
                {
                    Instrument.RunStateChanged -= InstrumentOnRunStateChanged;
                }
                if (ScalarPool != null)
                {
                    ScalarPool.Events.OnChanged -= ScalarChanged;
                }
            }
            base.DisposeMain(disposing);
        }

        /// <summary>
        /// The main firmware version is stored as an integer and formatted by
        /// FormatFirmwareVersion; every other version id is read as text.
        /// </summary>
        static string GetVersion(Scalar scalar)
        {
            string result;
            if (scalar.Id == ARScalarIds.ARFirmwareVersion)
            {
                result = ArInstrumentBase.FormatFirmwareVersion(scalar.GetInt());
            }
            else
            {
                result = scalar.GetString();
            }

            return result;
        }

        /// <summary>
        /// Sends the text in the specified string to the default printer.
        /// </summary>
        /// <param name="stringToPrint">The text to send to the default printer.</param>
        [SuppressMessage("Microsoft.Security", "CA2000:DisposeObjectsBeforeLosingScope")]
        static void PrintText(string stringToPrint)
        {
            // Wraps the whole text in one paragraph of a FlowDocument.
            FlowDocument doc = new FlowDocument();
            doc.Blocks.Add(new Paragraph(new Run(stringToPrint)));

            System.Printing.PrintDocumentImageableArea area = null;
            // This WPF call opens a print dialog and fills area with the printable region; a null
            // writer or area ends the method without printing.
            var writer = System.Printing.PrintQueue.CreateXpsDocumentWriter(ref area);

            if (writer != null && area != null)
            {
                var paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;
                // Each padding side takes the larger of the document's own padding and the
                // printer's unprintable margin, e.g. width 816, origin 48 and extent 720 give a
                // right margin of 816 - (48 + 720) = 48.
                paginator.PageSize = new System.Windows.Size(area.MediaSizeWidth, area.MediaSizeHeight);
                var tempPadding = doc.PagePadding;
                doc.PagePadding = new System.Windows.Thickness(
                    Math.Max(area.OriginWidth, tempPadding.Left),
                    Math.Max(area.OriginHeight, tempPadding.Top),
                    Math.Max(area.MediaSizeWidth - (area.OriginWidth + area.ExtentWidth), tempPadding.Right),
                    Math.Max(area.MediaSizeHeight - (area.OriginHeight + area.ExtentHeight), tempPadding.Bottom));
                // An infinite column width keeps the text in a single column spanning the page.
                doc.ColumnWidth = double.PositiveInfinity;

                writer.Write(paginator);
            }
        }

        void InitializeSoftwareList()
        {
            softwareList.SuspendLayout();
            // Clearing lets UpdateButtonClick rebuild the list without duplicate rows.
            softwareList.Items.Clear();

            foreach(var scalarId in _versionIds)
            {
                var variable = ApplicationHelper.VariablesHandler.GetVariable(scalarId);
                // Ids with no registered variable produce no row.
                if(variable == null)
                {
                    continue;
                }
                string version;

                // The touchscreen row is recognised by variable name; its version comes from the
                // UI handler, and the row is left out when the instrument has no touchscreen.
                if(variable.Name == "Touchscreen version")
                {
                    if(Instrument.HasTouchscreen)
                    {
                        version = Instrument.UserInterfaceHandler.TouchscreenAppVersion.ToString();
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    // Other versions are read from the required controller's scalars, not from
                    // ScalarPool.
                    version = GetVersion(InstrumentControllers.RequiredControl.Scalars[scalarId]);
                }

                var item = new ListViewItem(new[] { variable.Name, version })
                {
                    // The Guid tag is what UpdateVersionScalar compares against incoming scalar
                    // ids.
                    Tag = scalarId
                };
                softwareList.Items.Add(item);
            }
            // Removing before adding leaves one subscription however often this method runs.
            ScalarPool.Events.OnChanged -= ScalarChanged;
            ScalarPool.Events.OnChanged += ScalarChanged;

            softwareList.Columns[0].Width = -1; // This sets the column as wide as it needs to be
            softwareList.Columns[1].Width = -2; // This sets the column to the remaining size.
            softwareList.ResumeLayout();
        }

        void InitializeInstOptionsList()
        {
            // Only DHR-X instruments show licensed options; others hide the list and its border
            // box.
            if(Instrument.IsDhrXInstrument)
            {
                instOptionsList.SuspendLayout();
                instOptionsList.Items.Clear();

                InstKeys.Sort();

                foreach(int option in _allInstOptions.Keys)
                {
                    // The first online key whose Options mask contains all bits of this flag gives
                    // the expiry date; an option with no matching key gets no row.
                    TAKey key = InstKeys.Find(x => (x.Options & option) == option);

                    if(null != key)
                    {
                        var item = new ListViewItem(new[] { _allInstOptions[option], key.GetExpirationDateStr() });

                        instOptionsList.Items.Add(item);
                    }
                }

                instOptionsList.ResumeLayout();
            }
            else
            {
                instOptionsList.Visible = false;
                instOptionsBorderBox.Visible = false;
            }
        }

        void UpdateVersionScalar(Scalar scalar) 
        {
            Trace.WriteLine("UpdateVersionScalar " + scalar);
            // Scans every row and rewrites the version of each row tagged with this id; an id with
            // no row changes nothing.
            foreach (ListViewItem item in softwareList.Items)
            {
                // compare the scalar's guid to the item's tag
                if ((Guid)item.Tag == scalar.Id)
                {
                    item.SubItems[1].Text = GetVersion(scalar);
                }
            }
        }

        void UpdateVersionScalars(List<Guid> scalarIds)
        {
            foreach (Guid id in scalarIds)
            {
                // do update.
                Scalar scalar = ScalarPool[id];
                // The scalar is read from ScalarPool on the UI thread, after the event has
                // finished.
                UpdateVersionScalar(scalar);
            }
        }

        /// <summary>
        /// Lets EnableControls be queued to the UI thread from InstrumentOnRunStateChanged.
        /// </summary>
        protected delegate void EnableControlsXThread();

        void PrintButtonClick(object sender, EventArgs e)
        {
            // The template holds literal backslash-n and backslash-t sequences, turned into real
            // newline and tab characters before the placeholders are filled.
            var info = Instrument.IsDhrInstrument ? Resources.InstrumentInformationDHRTemplate : Resources.InstrumentInformationARTemplate;
            info = info.Replace(@"\n", "\n");
            info = info.Replace(@"\t", "\t");
            info = info.Replace("<DATE>", DateTime.Now.ToShortDateString());
            info = info.Replace("<SERIALNUMBER>", Link_InstrumentSerialNumber_E.Text);
            info = info.Replace("<IPADDRESS>", IpBox.Text);
            info = info.Replace("<INSTRUMENTNAME>", Link_InstrumentName_E.Text);

            // The software table is built only if the template asks for it; each two-column row
            // becomes "header: name", a tab, then "header: version" and a newline.
            if (info.Contains("<INSTRUMENTSOFTWARETABLE>"))
            {
                var table = new System.Text.StringBuilder();
                foreach (ListViewItem item in softwareList.Items)
                {
                    if (item.SubItems.Count == 2)
                    {
                        table.Append(columnHeader1.Text + ": " +  item.SubItems[0].Text + "\t");
                        table.Append(columnHeader2.Text + ": " + item.SubItems[1].Text + "\n");
                    }
                }

                info = info.Replace("<INSTRUMENTSOFTWARETABLE>", table.ToString());
            }

            PrintText(info);
        }

        /// <summary>
        /// Scalar changed event--fires on a non-UI thread.
        /// </summary>
        void ScalarChanged(object sender, MultipleEventArgs e)
        {
            // Validate the sender and instrument
            ScalarPool scalarPool = sender as ScalarPool;

            // Ignores senders that are not a ScalarPool; ids are gathered inside one transaction,
            // ids that resolve to Guid.Empty are dropped, and nothing is marshalled when none
            // remain.
            if (scalarPool != null && Instrument != null)
            {
           
                // Build up a list of the updated scalars while grabbing them all under 
                // one transaction so we can do it efficiently (in the update call below)
                List<Guid> updatedScalars = new List<Guid> { };
                using (Transaction.On(scalarPool))
                {
                    for (int i = 0; i < e.Count; ++i)
                    {
                        Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);
                        if (id != Guid.Empty)
                        {
                            // make sure the ScalarPool sent us an updated scalar
                            updatedScalars.Add(id);
                        }
                    }
                }
                // Refresh the version list on the UI thread
                if (updatedScalars.Count > 0)
                {
                    if (softwareList.InvokeRequired)
                    {
                        // BeginInvoke queues the refresh and returns at once, so the event thread
                        // does not wait for the UI.
                        softwareList.BeginInvoke(new UpdateScalarsXThread(UpdateVersionScalars), updatedScalars);
                    }
                    else
                    {
                        UpdateVersionScalars(updatedScalars);
                    }
                }
            }
        }
        /// <summary>
        /// Signature used to marshal UpdateVersionScalars with its id list onto the UI thread.
        /// </summary>
        protected delegate void UpdateScalarsXThread(List<Guid> guids);

        void UpdateButtonClick(object sender, EventArgs e)
        {
            // The update form opens only when a user interface handler exists.
            var userInterface = Instrument.UserInterfaceHandler;
            CheckParameter.ForAsFailure(userInterface, null);
            if (userInterface != null)
            {
                userInterface.ShowFirmwareUpdateForm();
            }
            // Rebuilt after ShowFirmwareUpdateForm returns so new firmware versions appear.
            InitializeSoftwareList();
        }

        void InstrumentOnRunStateChanged(object sender, RunStateEventArgs e)
        {
            // Run-state events can arrive on any thread, so EnableControls is queued to the UI
            // thread when needed.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new EnableControlsXThread(EnableControls));
            }
            else
            {
                EnableControls();
            }
        }

        void EnableControls()
        {
            // True only when the instrument is neither running nor busy; name and location edits
            // also need the instrument online.
            bool isNotRunning = (!Instrument.IsRunning && !Instrument.IsBusy);

            updateButton.Enabled = isNotRunning;
            Link_InstrumentName_E.Enabled = isNotRunning && Instrument.IsOnline;
            Link_InstrumentLocation_E.Enabled = isNotRunning && Instrument.IsOnline;
            // Visibility of the update button needs an online instrument and the current user's
            // firmware update permission, while Enabled only tracks the idle state.
            updateButton.Visible = Instrument.IsOnline && App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting);
            softwareList.Visible = Instrument.IsOnline;
            firmwareBorderBox.Visible = Instrument.IsOnline;
            settingsBorderBox.Visible = Instrument.IsOnline;
            saveButton.Visible = Instrument.IsOnline;
            loadButton.Visible = Instrument.IsOnline;
        }

        void loadButton_Click(object sender, EventArgs e)
        {
            string filename;
            // A false result, such as a cancelled query, leaves settings untouched.
            var res = ARSettingsHelper.QueryLoad(Instrument, out filename);
            if (res)
            {
                var form = optionsPanel.TopLevelControl as Form;
                // materialize any pending text changes before committing current temperature settings
                form.AcceptButton.PerformClick();  // it would be nice if OptionsForm just supported a SaveChanges method, but for now we'll just press the OK button to accomplish the same thing.

                // Loading comes after the OK button click so the file's values are applied after
                // the pending edits are committed.
                ARSettingsHelper.LoadSettingsFile(filename);
                TAMessageBox.Show(Resources.ARInfoOptions_Load, 
                        "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            }
        }

        void saveButton_Click(object sender, EventArgs e)
        {
            string filename;
            // Unlike loading, saving does not commit pending edits first; only a confirmed
            // QuerySave writes the file.
            var res = ARSettingsHelper.QuerySave(Instrument, out filename);
            if (res)
            {
                ARSettingsHelper.SaveSettingsFile(filename);
                TAMessageBox.Show(Resources.ARInfoOptions_Save, 
                    "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on a disposing call; the base Dispose always
            // runs afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArInfoOptions));
            this.optionsPanel = new ArOptionsPanel();
            this.instOptionsList = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.instOptionsBorderBox = new OptionsBorderBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.settingsBorderBox = new OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_InstrumentSerialNumber_E = new System.Windows.Forms.TextBox();
            this.IpBox = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.Link_InstrumentLocation_E = new CalroVex.Utils.WinFileNameSafeTextBox();
            this.Link_InstrumentName_E = new CalroVex.Utils.WinFileNameSafeTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.updateButton = new System.Windows.Forms.Button();
            this.optionsBorderBox2 = new OptionsBorderBox();
            this.firmwareBorderBox = new OptionsBorderBox();
            this.softwareList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.optionsPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.instOptionsList);
            this.optionsPanel.Controls.Add(this.instOptionsBorderBox);
            this.optionsPanel.Controls.Add(this.saveButton);
            this.optionsPanel.Controls.Add(this.loadButton);
            this.optionsPanel.Controls.Add(this.settingsBorderBox);
            this.optionsPanel.Controls.Add(this.tableLayoutPanel1);
            this.optionsPanel.Controls.Add(this.updateButton);
            this.optionsPanel.Controls.Add(this.optionsBorderBox2);
            this.optionsPanel.Controls.Add(this.firmwareBorderBox);
            this.optionsPanel.Controls.Add(this.softwareList);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // instOptionsList
            // 
            this.instOptionsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.instOptionsList.HideSelection = false;
            resources.ApplyResources(this.instOptionsList, "instOptionsList");
            this.instOptionsList.Name = "instOptionsList";
            this.instOptionsList.UseCompatibleStateImageBehavior = false;
            this.instOptionsList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // instOptionsBorderBox
            // 
            resources.ApplyResources(this.instOptionsBorderBox, "instOptionsBorderBox");
            this.instOptionsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.instOptionsBorderBox.Name = "instOptionsBorderBox";
            this.instOptionsBorderBox.TabStop = false;
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.Tag = "SaveSettings";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // loadButton
            // 
            resources.ApplyResources(this.loadButton, "loadButton");
            this.loadButton.Name = "loadButton";
            this.loadButton.Tag = "LoadSettings";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // settingsBorderBox
            // 
            resources.ApplyResources(this.settingsBorderBox, "settingsBorderBox");
            this.settingsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.settingsBorderBox.Name = "settingsBorderBox";
            this.settingsBorderBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentSerialNumber_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.IpBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentLocation_E, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentName_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_InstrumentSerialNumber_E
            // 
            resources.ApplyResources(this.Link_InstrumentSerialNumber_E, "Link_InstrumentSerialNumber_E");
            this.Link_InstrumentSerialNumber_E.Name = "Link_InstrumentSerialNumber_E";
            this.Link_InstrumentSerialNumber_E.ReadOnly = true;
            // 
            // IpBox
            // 
            resources.ApplyResources(this.IpBox, "IpBox");
            this.IpBox.Name = "IpBox";
            this.IpBox.ReadOnly = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.PrintButtonClick);
            // 
            // Link_InstrumentLocation_E
            // 
            resources.ApplyResources(this.Link_InstrumentLocation_E, "Link_InstrumentLocation_E");
            this.Link_InstrumentLocation_E.Name = "Link_InstrumentLocation_E";
            // 
            // Link_InstrumentName_E
            // 
            resources.ApplyResources(this.Link_InstrumentName_E, "Link_InstrumentName_E");
            this.Link_InstrumentName_E.Name = "Link_InstrumentName_E";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // updateButton
            // 
            resources.ApplyResources(this.updateButton, "updateButton");
            this.updateButton.Name = "updateButton";
            this.updateButton.Tag = "FirmwareUpdate";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.UpdateButtonClick);
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.MenuBar;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // firmwareBorderBox
            // 
            resources.ApplyResources(this.firmwareBorderBox, "firmwareBorderBox");
            this.firmwareBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.firmwareBorderBox.Name = "firmwareBorderBox";
            this.firmwareBorderBox.TabStop = false;
            // 
            // softwareList
            // 
            this.softwareList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.softwareList.HideSelection = false;
            resources.ApplyResources(this.softwareList, "softwareList");
            this.softwareList.Name = "softwareList";
            this.softwareList.UseCompatibleStateImageBehavior = false;
            this.softwareList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
