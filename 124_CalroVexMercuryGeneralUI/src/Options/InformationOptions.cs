/*
 * Shows an instrument's identifying details in an options dialog and lets the user edit some of
 * them: network mode and IP address, serial number, the editable name and location, labels for
 * enabled features, and a list of module software and bootloader versions. The constructor fills
 * all of this from the instrument's cortex node and its other nodes. It also starts a background
 * query for network settings and subscribes to property changes, so labels, button states and the
 * version list follow the instrument while the panel lives; Dispose removes those subscriptions.
 * Printing fills a resource template with the current field values and the version table, then
 * pages it out through pd_PrintPage. The licensing buttons write a binary request file built from
 * instrument replies, and send a chosen license file to the cortex. SaveDataChanges writes the
 * name and location back to the cortex, but only where they differ from the values InitializePane
 * captured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;
using CalroVex.Utils;

#nullable disable
namespace CalroVex.Mercury.GeneralUI.Options
{
    /// <summary>
    /// An options-dialog page that works only with instruments that expose a cortex node. Most of
    /// its logic reads from and writes to that node through _mercuryInstrument.
    /// </summary>
    public sealed class InformationOptions : Panel, IOptionsPanel
    {
        /// <summary>
        /// Taken from the wrapped Trios instrument in the constructor, which then reads its Nodes
        /// and Cortex without further null checks.
        /// </summary>
        private readonly CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument _mercuryInstrument;
        /// <summary>
        /// Used only by UpdateEmbedded to trigger the firmware upgrade check.
        /// </summary>
        private CalroVex.MercuryCommonApplicationService.IApplicationService _appService;

        [Localizable(false)]
        public static string panelName = "OptionsInformation";

        /// <summary>
        /// Rebuilt from scratch on every call to InitializeModuleSerialandVersionListView. Its
        /// order (filtered nodes, then the touchscreen entry) is the row order of swList.
        /// </summary>
        private List<InstrumentModule> _modules;

        /// <summary>
        /// Snapshot of the location box taken by InitializePane. SaveDataChanges compares against
        /// it to decide whether to write Location.
        /// </summary>
        private string _oldLocation;
        /// <summary>
        /// Snapshot of the cortex name taken by InitializePane. SaveDataChanges writes Name only
        /// when the box text differs from it.
        /// </summary>
        private string _oldName;
        private readonly TriosMercuryCommonInstrument _triosInstrument;

        public const string LicenseFileName = "LicenseRequest.req";
        /// <summary>
        /// The node whose Role is Cortex. It is found once in the constructor, and InitializePane
        /// and SaveDataChanges read and write its Name, Location and SerialNumber.
        /// </summary>
        private IMercuryCortex _cortex;
    
        #region Printing Routines
        
        /// <summary>
        /// Created by OnPrintClick just before printing. pd_PrintPage uses it for both drawing and
        /// line-height arithmetic.
        /// </summary>
        Font _printFont;
        /// <summary>
        /// Holds the filled print text. Each pd_PrintPage call continues reading where the previous
        /// page stopped, so the reader's position carries state across pages.
        /// </summary>
        StringReader _streamToPrint;
        private IContainer components;
        private Panel optionsPanel1;
        private Button button1;
        private TextBox IpBox;
        private WinFileNameSafeTextBox editInstrumentLocation;
        private WinFileNameSafeTextBox editInstrumentName;
        private TextBox editSerialNumber;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private ListView swList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private OptionsBorderBox optionsBorderBox1;
        private OptionsBorderBox optionsBorderBox2;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Label label5;
        private ImageList imageList1;
        private Button buttonRefresh;
        private Label LabelSoftwareUpdateState;
        private Button buttonUpgrade;
        private ColumnHeader columnHeader3;
        private TableLayoutPanel licensingLabel;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label6;
        private Label modulationLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Button requestLicenseButton;
        private Button loadLicenseFile;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label hiResLabel;
        private Label noneLabel;
        private Label label7;

        /// <summary>
        /// Accepts any IInstrument. Only a TriosMercuryCommonInstrument supplies the mercury
        /// instrument and application service; everything after the if block dereferences
        /// _mercuryInstrument.
        /// </summary>
        public InformationOptions(IInstrument instrument)
        {
            this.InitializeComponent();
            // These styles give the panel double-buffered, fully user-drawn painting, so resizing
            // redraws without flicker.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Dock = DockStyle.Fill;
            this.Visible = true;
            // An "as" cast, so any other instrument type leaves _triosInstrument null and skips
            // the block below.
            this._triosInstrument = instrument as TriosMercuryCommonInstrument;
            if (this._triosInstrument != null)
            {
                this._mercuryInstrument = this._triosInstrument.TheMercuryInstrument;
                this._appService = this._triosInstrument.Bootstrapper.ApplicationService;
                this.InitializeModuleSerialandVersionListView();
                // Firmware buttons are hidden only when a Guardian is present and the current user
                // lacks the update-firmware setting. Without a Guardian they stay visible.
                if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSettingGuid))
                {
                    this.buttonUpgrade.Visible = false;
                    this.buttonRefresh.Visible = false;
                }
                // These Enabled values are provisional; SetEnabled further down resets both
                // buttons from the procedure run status.
                this.buttonUpgrade.Enabled = true;
                this.buttonRefresh.Enabled = true;
                this.IpBox.Text = this._triosInstrument.InstAccess.dotIP;
            }
            // Find returns null when no node has the Cortex role. In that case InitializePane
            // would fail on its first _cortex access.
            this._cortex = (IMercuryCortex)this._mercuryInstrument.Nodes.ToList<IMercuryNodeBase>().Find((Predicate<IMercuryNodeBase>)(n => n.Role == MercuryNodeRole.Cortex));
            this.InitializeModuleSerialandVersionListView();
            // The network-settings query runs off the UI thread because SendCommand is called
            // without a callback and its result is read straight after. The replies are marshalled
            // back with BeginInvoke.
            Task.Factory.StartNew((Action)(() =>
            {
                    InstrumentCommand instrumentCommand = this._mercuryInstrument.SendCommand((IInstrumentItemBinaryWritable)new MercuryGetNetworkSettingsCommand(), (Action<InstrumentCommand>)null);
                    // On a failed command or an unexpected response type, the radio buttons and IP
                    // box keep their earlier values. radioButton1 (static) is checked by the
                    // designer, and the IP box holds dotIP.
                    if (instrumentCommand.Result != InstrumentCommandResult.Succeeded || !(instrumentCommand.Response is MercuryGetNetworkSettingsResponse settingsResponse))
                    return;
                    // radioButton2 checked means DHCP is active. Checking it unchecks radioButton1
                    // because they share a container, and OnPrintClick reads radioButton1 to print
                    // "static" or "DHCP".
                    if (this.radioButton2.InvokeRequired)
                    this.radioButton2.BeginInvoke((Delegate)(MethodInvoker)(() => this.radioButton2.Checked = settingsResponse.DhcpActive));
                    else
                    this.radioButton2.Checked = settingsResponse.DhcpActive;
                    if (this.IpBox.InvokeRequired)
                    this.IpBox.BeginInvoke((Delegate)(MethodInvoker)(() => this.IpBox.Text = settingsResponse.IpAddress));
                    else
                    this.IpBox.Text = settingsResponse.IpAddress;
            }));
            this.InitializePane();
            this.SetEnabled();
            // Each feature label mirrors one cortex flag. label7 follows the DTA flag, but only on
            // DMA instruments; on every other type it stays hidden.
            this.modulationLabel.Visible = this._mercuryInstrument.Cortex.IsModulationEnabled;
            this.hiResLabel.Visible = this._mercuryInstrument.Cortex.IsHiResEnabled;
            this.label7.Visible = false;
            if (this._mercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DMA)
                this.label7.Visible = this._mercuryInstrument.Cortex.IsDtaEnabled;
            // The none label shows only when no feature flag is set. HAST instruments then hide
            // both it and label6, and SetNoneLabelVisibility applies the same rule, including
            // HAST.
            if (this._mercuryInstrument.Cortex.IsModulationEnabled || this._mercuryInstrument.Cortex.IsHiResEnabled || this._mercuryInstrument.Cortex.IsDtaEnabled)
                this.noneLabel.Visible = false;
            else
                this.noneLabel.Visible = true;
            if (this._mercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.HAST)
            {
                this.noneLabel.Visible = false;
                this.label6.Visible = false;
            }
            this.SetNoneLabelVisibility();
            // Subscribing here means the cortex and every node hold references to this panel until
            // Dispose removes the same handlers.
            this._mercuryInstrument.Cortex.PropertyChanged += new PropertyChangedEventHandler(this.CortexOnPropertyChanged);
            foreach (IMercuryNode node in (IEnumerable<IMercuryNodeBase>)this._mercuryInstrument.Nodes)
                node.PropertyChanged += new PropertyChangedEventHandler(this.NodeOnPropertyChanged);
            // The modulation label's text depends on instrument type: DifferentialScan and DMA
            // each get their own trademarked name, and other types keep the designer text.
            if (this._mercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DifferentialScan)
                this.modulationLabel.Text = CalroVex.ThermalResources.Properties.Resources.MDSC + "™";
            // Returning early here leaves the DMA relabel as the last step. Any code added below
            // this point would run for DMA instruments only.
            if (this._mercuryInstrument.GetInstrumentType != MercuryInstrumentTypes.DMA)
                return;
            this.modulationLabel.Text = CalroVex.ThermalResources.Properties.Resources.MTGA + "™";
        }

        /// <summary>
        /// A node's Version change rebuilds the whole version list instead of patching one row.
        /// This can run on a non-UI thread, which ClearList and AddListItem handle.
        /// </summary>
        void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "Version")
                return;
            this.InitializeModuleSerialandVersionListView();
        }

        /// <summary>
        /// Routes cortex property changes to the matching UI update. SetEnabled marshals itself,
        /// and each label update uses BeginInvoke when called off the UI thread.
        /// </summary>
        void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "ProcedureRunStatus")
                this.SetEnabled();
            if (propertyChangedEventArgs.PropertyName == "IsModulationEnabled")
            {
                if (this.InvokeRequired)
                    this.BeginInvoke((Delegate)(MethodInvoker)(() => this.modulationLabel.Visible = this._mercuryInstrument.Cortex.IsModulationEnabled));
                else
                    this.modulationLabel.Visible = this._mercuryInstrument.Cortex.IsModulationEnabled;
            }
            if (propertyChangedEventArgs.PropertyName == "IsHiResEnabled")
            {
                if (this.InvokeRequired)
                    this.BeginInvoke((Delegate)(MethodInvoker)(() => this.hiResLabel.Visible = this._mercuryInstrument.Cortex.IsHiResEnabled));
                else
                    this.hiResLabel.Visible = this._mercuryInstrument.Cortex.IsHiResEnabled;
            }
            // DTA visibility is tracked only for DMA instruments, matching the constructor, so
            // label7 stays hidden on other types whatever the flag says.
            if (propertyChangedEventArgs.PropertyName == "IsDtaEnabled" && this._mercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DMA)
            {
                if (this.InvokeRequired)
                    this.BeginInvoke((Delegate)(MethodInvoker)(() => this.label7.Visible = this._mercuryInstrument.Cortex.IsDtaEnabled));
                else
                    this.label7.Visible = this._mercuryInstrument.Cortex.IsDtaEnabled;
            }
            // Any property other than the three feature flags stops here. Only those flags can
            // change whether the none label should show.
            if (!(propertyChangedEventArgs.PropertyName == "IsModulationEnabled") && !(propertyChangedEventArgs.PropertyName == "IsHiResEnabled") && !(propertyChangedEventArgs.PropertyName == "IsDtaEnabled"))
                return;
            if (this.InvokeRequired)
                this.BeginInvoke((Delegate)(MethodInvoker)this.SetNoneLabelVisibility);
            else
                this.SetNoneLabelVisibility();
        }

        /// <summary>
        /// Hides the none label when any feature flag is set or the instrument is HAST. Example:
        /// modulation off, hi-res on → hidden; all three off on a DifferentialScan instrument →
        /// shown.
        /// </summary>
        private void SetNoneLabelVisibility()
        {
            if (this._mercuryInstrument.Cortex.IsModulationEnabled || this._mercuryInstrument.Cortex.IsHiResEnabled || this._mercuryInstrument.Cortex.IsDtaEnabled || this._mercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.HAST)
                this.noneLabel.Visible = false;
            else
                this.noneLabel.Visible = true;
        }

        public bool Modified { get; set; }

        /// <summary>
        /// Copies the cortex location, name and serial number into the boxes, marshalling the copy
        /// when called off the UI thread, and then records the baseline values SaveDataChanges
        /// compares against.
        /// </summary>
        private void InitializePane()
        {
            if (this.editInstrumentLocation.InvokeRequired)
            {
                this.editInstrumentLocation.BeginInvoke((Delegate)(MethodInvoker)(() =>
                {
                    this.editInstrumentLocation.Text = this._cortex.Location;
                    this.editInstrumentName.Text = this._cortex.Name;
                    this.editSerialNumber.Text = this._cortex.SerialNumber;
                }));
            }
            else
            {
                this.editInstrumentLocation.Text = this._cortex.Location;
                this.editInstrumentName.Text = this._cortex.Name;
                this.editSerialNumber.Text = this._cortex.SerialNumber;
            }
            this._oldLocation = this.editInstrumentLocation.Text;
            // The name baseline comes from the cortex itself, not from the box.
            this._oldName = this._cortex.Name;
        }

        /// <summary>
        /// Uses the blocking Invoke, so the list is empty before the caller goes on to add rows.
        /// </summary>
        private void ClearList()
        {
            if (this.swList.InvokeRequired)
            {
                this.swList.Invoke((Delegate)(MethodInvoker)(() => this.swList.Items.Clear()));
            }
            else
            {
                this.swList.Items.Clear();
            }
        }

        /// <summary>
        /// Also uses the blocking Invoke, so rows are appended in the caller's loop order, even
        /// when the caller runs on a background thread.
        /// </summary>
        private void AddListItem(ListViewItem item)
        {
            if (this.swList.InvokeRequired)
            {
                this.swList.Invoke((Delegate)(MethodInvoker)(() => this.swList.Items.Add(item)));
            }
            else
            {
                this.swList.Items.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds _modules and swList together. Each row has three columns: module name, version
        /// and bootloader version, which BuildVersionString reads as SubItems 0, 1 and 2.
        /// </summary>
        private void InitializeModuleSerialandVersionListView()
        {
            this._modules = new List<InstrumentModule>();
            var instrumentType = this._mercuryInstrument.GetInstrumentType;
            var model = this._mercuryInstrument.Cortex.Model;
            foreach (IMercuryNode node in this._mercuryInstrument.Nodes)
            {
                // The node filter decides from role, instrument type and cortex model which nodes
                // get a row.
                if (InformationOptionsNodeFilter.ShouldIncludeNodeInSoftwareList(node.Role, instrumentType, model))
                    this._modules.Add(new InstrumentModule(node));
            }
            // The touchscreen entry has no node behind it, so its row always shows the version
            // reported by the cortex.
            this._modules.Add(new InstrumentModule(CalroVex.ThermalResources.Properties.Resources.TouchscreenSoftware, this._mercuryInstrument.Cortex.TouchscreenVersion.ToString()));

            this.ClearList();
            foreach (InstrumentModule module in this._modules)
            {
                ListViewItem listViewItem = new ListViewItem()
                {
                    Text = module.ModuleName
                };
                ListViewItem.ListViewSubItem listViewSubItem1 = new ListViewItem.ListViewSubItem();
                ListViewItem.ListViewSubItem listViewSubItem2 = new ListViewItem.ListViewSubItem();
                // Rows without a node, or with an online node, show real versions; rows for
                // offline nodes show the Offline text in both version columns.
                if (module.Node == null || module.Node != null && module.Node.IsOnline)
                {
                    listViewSubItem1.Text = module.ModuleVersion;
                    listViewSubItem2.Text = module.ModuleBootloaderVersion;
                }
                else if (module.Node != null && !module.Node.IsOnline)
                {
                    listViewSubItem1.Text = CalroVex.ThermalResources.Properties.Resources.Offline;
                    listViewSubItem2.Text = CalroVex.ThermalResources.Properties.Resources.Offline;
                }
                // Image 1 is the normal node icon and image 0 the delete-style icon (see the key
                // names set in InitializeComponent). An empty ModuleVersion picks image 0, even on
                // an offline row.
                listViewItem.ImageIndex = 1;
                if (module.ModuleVersion == "")
                    listViewItem.ImageIndex = 0;
                listViewItem.SubItems.Add(listViewSubItem1);
                listViewItem.SubItems.Add(listViewSubItem2);
                this.AddListItem(listViewItem);
            }
        }

        /// <summary>
        /// Sets the version column and icon of one row, with the same empty-version icon rule as
        /// the rebuild. It does nothing on an empty list; otherwise indexOfItem must be a valid row
        /// index.
        /// </summary>
        void UpdateListViewItem(int indexOfItem, string version)
        {
            if (this.swList.Items.Count == 0)
                return;
            if (this.swList.InvokeRequired)
                this.swList.BeginInvoke((Delegate)(MethodInvoker)(() =>
                {
                this.swList.Items[indexOfItem].SubItems[1].Text = version;
                this.swList.Items[indexOfItem].ImageIndex = version == "" ? 0 : 1;
                }));
            else
            {
                this.swList.Items[indexOfItem].SubItems[1].Text = version;
                this.swList.Items[indexOfItem].ImageIndex = version == "" ? 0 : 1;
            }
        }

        /// <summary>
        /// Asks each online node for its version with no callback, then rebuilds the list and pane
        /// at once from the values the nodes hold now. If a reply later changes a node's Version
        /// property, NodeOnPropertyChanged rebuilds the list again.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            foreach (IMercuryNode node in this._mercuryInstrument.Nodes)
            {
                if (node.IsOnline)
                    node.RequestVersion((Action<bool>)null);
            }
            this.InitializeModuleSerialandVersionListView();
            this.InitializePane();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Clears IgnoreUpdates before checking so the check is not suppressed. When
        /// CheckForUpgrades returns false, the user is told the firmware is up to date.
        /// </summary>
        private void UpdateEmbedded(object sender, EventArgs e)
        {
            this._appService.IgnoreUpdates = false;
            if (this._appService.CheckForUpgrades())
                return;
            CalroVex.Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, (ushort)10474U, CalroVex.ThermalResources.Properties.Resources.OptionInformation_OnFirmwareUpToDate, (Exception)null, false, false);
        }

        /// <summary>
        /// The whole info and licensing table, plus the Refresh and Upgrade buttons, are enabled
        /// only while a procedure status is known and equals Idle. Disabling the table also
        /// disables every control inside it.
        /// </summary>
        private void SetEnabled()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Delegate)(MethodInvoker)(() =>
                {
                // The HasValue test keeps a null status from counting as Idle, since
                // GetValueOrDefault returns the enum's default value for null.
                this.licensingLabel.Enabled = this._mercuryInstrument.Cortex.ProcedureRunStatus.GetValueOrDefault() == MercuryProcedureRunStatus.Idle && this._mercuryInstrument.Cortex.ProcedureRunStatus.HasValue;
                this.buttonRefresh.Enabled = this.licensingLabel.Enabled;
                this.buttonUpgrade.Enabled = this.licensingLabel.Enabled;
                }));
            }
            else
            {
                this.licensingLabel.Enabled = this._mercuryInstrument.Cortex.ProcedureRunStatus.GetValueOrDefault() == MercuryProcedureRunStatus.Idle && this._mercuryInstrument.Cortex.ProcedureRunStatus.HasValue;
                this.buttonRefresh.Enabled = this.licensingLabel.Enabled;
                this.buttonUpgrade.Enabled = this.licensingLabel.Enabled;
            }
        }

        /// <summary>
        /// Turns each list row into one text line for the print table, using a resource row
        /// template whose literal \n and \t sequences are first converted into real newline and tab
        /// characters.
        /// </summary>
        private string BuildVersionString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            string rowTemplate = CalroVex.ThermalResources.Properties.Resources.VersionTableEntry.Replace("\\n", "\n").Replace("\\t", "\t");
            foreach (ListViewItem listViewItem in this.swList.Items)
            {
                // A blank version column prints as "1.0".
                string version = string.IsNullOrWhiteSpace(listViewItem.SubItems[1].Text) ? "1.0" : listViewItem.SubItems[1].Text;
                // The template gets the name, the version, and the bootloader (or an empty string
                // when the row has fewer than three columns); a newline is appended.
                string row = string.Format(rowTemplate, listViewItem.Text, version, listViewItem.SubItems.Count < 3 ? "" : listViewItem.SubItems[2].Text) + "\n";
                // When there is no bootloader text, the row is cut right after the first
                // occurrence of the version. Example: name "Cortex", version "2.1", empty
                // bootloader → the row ends at "2.1" and the bootloader part of the template is
                // dropped.
                if (listViewItem.SubItems.Count < 3 || listViewItem.SubItems.Count > 2 && string.IsNullOrWhiteSpace(listViewItem.SubItems[2].Text))
                    row = row.Substring(0, row.IndexOf(version, StringComparison.Ordinal) + version.Length) + "\n";
                stringBuilder.Append(row);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Fills the print template placeholders from the on-screen fields, asks for a printer, and
        /// prints. Any exception, including one from building the text, is reported through a
        /// notification instead of being thrown.
        /// </summary>
        private void OnPrintClick(object sender, EventArgs e)
        {
            try
            {
                // Literal \n and \t escapes in the resource template are converted to real newline
                // and tab characters before the placeholders are replaced.
                string template = CalroVex.ThermalResources.Properties.Resources.PrintInformationTemplate.Replace("\\n", "\n").Replace("\\t", "\t").Replace("<TRIOSVERSION>", TRIOSVersionNumber.ToString());
                string keyedOptions = "None";
                if (MainApp.App is IKeyedOptionsApp app)
                    keyedOptions = app.GetKeyedOptionsString();
                string templateWithOptions = template.Replace("<TRIOSKEYS>", keyedOptions).Replace("<STATICORDHCP>", this.radioButton1.Checked ? CalroVex.ThermalResources.Properties.Resources.OptionInformation_OnPrintClick_Static_IP : "DHCP");
                // The gateway/subnet placeholder is always filled with "Unknown".
                string newValue = "Unknown";
                // The version table is wrapped in <TABLE> and <TABLE/> lines, which pd_PrintPage
                // treats as markers that switch tab-split, banded row drawing on and off.
                string filledTemplate = templateWithOptions.Replace("<GATEWAYSUBNET>", newValue).Replace("<DATE>", DateTime.Now.ToShortDateString()).Replace("<SERIALNUMBER>", this.editSerialNumber.Text).Replace("<IPADDRESS>", this.IpBox.Text).Replace("<INSTRUMENTNAME>", this.editInstrumentName.Text).Replace("<LOCATION>", this.editInstrumentLocation.Text).Replace("<INSTRUMENTSOFTWARETABLE>", "<TABLE>\n" + this.BuildVersionString() + "\n<TABLE/>");
                this._streamToPrint = new StringReader(filledTemplate);
                try
                {
                    PrintDocument printDoc = new PrintDocument();
                    PrintDialog cd = new PrintDialog();
                    cd.Document = printDoc;
                    cd.AllowSomePages = false;
                    using (DialogWrapper<PrintDialog> dlg = DialogWrapper.CreateFromCommonDialog(cd))
                    {
                        // The default-result provider is passed to the dialog wrapper together
                        // with the print document; printing happens only when the result is OK.
                        if (dlg.ShowDialog(() => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider>().Mercury_GeneralUI_Options_InformationOptions_PromptToPrint(printDoc)) == DialogResult.OK)
                        {
                            this._printFont = new Font("Arial", 10f);
                            // PrintDocument.Print runs the PrintPage handler synchronously, so the
                            // reader is fully consumed before the finally block closes it.
                            printDoc.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                            printDoc.Print();
                        }
                    }
                }
                finally
                {
                    this._streamToPrint.Close();
                }
            }
            catch (Exception ex)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)10471U, CalroVex.ThermalResources.Properties.Resources.OptionInformation_OnPrintClick_Print_Failed_ + ex.Message, ex, false);
            }
        }

        /// <summary>
        /// Draws one page from _streamToPrint and sets HasMorePages so the print system calls it
        /// again for the next page. Table and shading state start fresh on each page.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            int lineCount = 0;
            float left = (float)ev.MarginBounds.Left;
            float top = (float)ev.MarginBounds.Top;
            string s = (string)null;
            float linesPerPage = (float)ev.MarginBounds.Height / this._printFont.GetHeight(ev.Graphics);
            bool inTable = false;
            bool shadeRow = false;
            SolidBrush bandBrush = new SolidBrush(Color.Yellow);
            while ((double)lineCount < (double)linesPerPage && (s = this._streamToPrint.ReadLine()) != null)
            {
                float lineTop = top + (float)lineCount * this._printFont.GetHeight(ev.Graphics);
                // Both marker spellings, compared case-insensitively, flip the table mode. Marker
                // lines take no vertical space and do not count toward the page.
                if (s.ToLower() == "<table>" || s.ToLower() == "<table/>")
                {
                    inTable = !inTable;
                }
                else
                {
                    if (inTable)
                    {
                        // Every second table row gets a yellow band 600 units wide, starting one
                        // unit above the text and two units taller than the font.
                        if (shadeRow)
                            ev.Graphics.FillRectangle((Brush)bandBrush, left, lineTop - 1f, 600f, (float)(this._printFont.Height + 2));
                        shadeRow = !shadeRow;
                        // Table lines are split on tabs, and the cells are placed at fixed 60-unit
                        // steps from the left margin, however long each cell is.
                        string[] strArray = s.Split(new char[1] { '\t' });
                        float cellLeft = left;
                        foreach (string cell in strArray)
                        {
                            ev.Graphics.DrawString(cell, this._printFont, (Brush)Brushes.Black, cellLeft, lineTop, new StringFormat());
                            cellLeft += 60f;
                        }
                    }
                    else
                    {
                        ev.Graphics.DrawString(s, this._printFont, (Brush)Brushes.Black, left, lineTop, new StringFormat());
                    }
                    ++lineCount;
                }
            }
            bandBrush.Dispose();
            // The loop stops either because the reader ran out (s is null, so this is the last
            // page) or because the page filled while s still held the last line drawn.
            ev.HasMorePages = s != null;
        }

        #endregion

        public Image PictureHeader => (Image) CalroVex.ThermalResources.Properties.Resources.Computer;

        public string ComboListString => CalroVex.ThermalResources.Properties.Resources.InformationTitle;

        public Control ParentControl { get; set; }

        public string PanelName => InformationOptions.panelName;

        /// <summary>
        /// The name and location boxes take any text, so the panel always validates.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Writes name and location to the cortex only when they differ from the InitializePane
        /// snapshots. It always returns true, whatever allPanelsBeforeSucceeded says.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (this._oldName != this.editInstrumentName.Text)
                this._cortex.Name = this.editInstrumentName.Text;
            if (this._oldLocation != this.editInstrumentLocation.Text)
                this._cortex.Location = this.editInstrumentLocation.Text;
            return true;
        }

        #region Licensing

        /// <summary>
        /// Builds a license request file in a folder the user picks. The file holds the
        /// instrument's network-settings reply followed by its serial-number reply, both written in
        /// binary form.
        /// </summary>
        void requestLicenseButton_Click(object sender, EventArgs e)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();
            Func <(DialogResult, string)> defaultResultProvider = 
                () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider>().Mercury_GeneralUI_Options_InformationOptions_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);

            if (folderBrowserDialog.ShowDialogTAFolderBrowser(defaultResultProvider) != DialogResult.OK)
                return;

            // Example: the folder C:\Req and serial 12345 give C:\Req\12345_LicenseRequest.req.
            string fileName = folderBrowserDialog.SelectedDirectory + "\\" + this._mercuryInstrument.SerialNumber + "_LicenseRequest.req";
            bool success = true;

            try
            {
                // File.Create replaces any existing file with the same name. A failure to create
                // the file is caught below and reported as a save failure.
                using (FileStream output = File.Create(fileName, 2048, FileOptions.None))
                {
                    BinaryWriter writer = new BinaryWriter((Stream)output);
                    // Both commands are sent synchronously (no callback), so the replies are
                    // written in a fixed order: network settings first, then serial number.
                    var result = this._mercuryInstrument.SendCommand((IInstrumentItemBinaryWritable)new MercuryGetNetworkSettingsCommand(), (Action<InstrumentCommand>)null);
                    if (result.Result == InstrumentCommandResult.Succeeded)
                    {
                        if (result.Response is MercuryGetNetworkSettingsResponse settingsResponse)
                            settingsResponse.WriteToBinary(writer, 0);
                    }
                    else
                    {
                        this._triosInstrument.TheNotificationService.LogDebugMessage("Failed to get network settings from instrument: " + result.Result.ToString(), false, (Exception)null);
                        success = false;
                    }
                    // The serial-number query runs only when the network-settings query succeeded.
                    if (success)
                    {
                        result = this._mercuryInstrument.SendCommand((IInstrumentItemBinaryWritable)new MercuryGetSerialNumberCommand(), (Action<InstrumentCommand>)null);
                        if (result.Result == InstrumentCommandResult.Succeeded)
                        {
                            if (result.Response is MercuryGetSerialNumberResponse numberResponse)
                                numberResponse.WriteToBinary(writer, 0);
                        }
                        else
                        {
                            this._triosInstrument.TheNotificationService.LogDebugMessage("Failed to get network settings from instrument: " + result.Result.ToString(), false, (Exception)null);
                            success = false;
                        }
                    }
                    if (!success)
                    {
                        TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.FailedToSaveFile + " " + fileName, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, MessageBoxIcon.Hand, "");
                        this._triosInstrument.TheNotificationService.LogDebugMessage("Failed to save a request file", false, (Exception)null);
                    }
                    else
                    {
                        TAMessageBox.Show("", CalroVex.ThermalResources.Properties.Resources.String_Success, MessageBoxIcon.Asterisk, string.Format(CalroVex.ThermalResources.Properties.Resources.NotifySavedProcedureFileSuccessfully, (object)fileName));
                        this._triosInstrument.TheNotificationService.LogDebugMessage("Successfully saved a request file to :" + fileName, false, (Exception)null);
                    }
                }
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.FailedToSaveFile + " " + fileName, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, MessageBoxIcon.Hand, "");
                this._triosInstrument.TheNotificationService.LogDebugMessage("Failed to save a request file due to exception: " + ex.Message, false, (Exception)null);
            }
        }

        /// <summary>
        /// Lets the user pick a license file, sends its bytes to the cortex as a file named
        /// "license", and then sends a follow-up command. Failure and success messages come from
        /// the asynchronous callbacks.
        /// </summary>
        void loadLicenseFile_Click(object sender, EventArgs e)
        {
            using (DialogWrapper<OpenFileDialog> dlg = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                Action<OpenFileDialog> customizeDialog = licenseFileDialog =>
                {
                    // The .tal filter is listed first and FilterIndex 1 selects it, so the dialog
                    // opens showing license files.
                    licenseFileDialog.Filter = (CalroVex.ThermalResources.Properties.Resources.LicenseFile + " (.tal)|*.tal|" + CalroVex.ThermalResources.Properties.Resources.OpenAllFiles + "(*.*)|*.*");
                    licenseFileDialog.FilterIndex = 1;
                };

                Func<DialogResult, OpenFileDialog, string> okHandler = (result, dialog) =>
                {
                    return dialog.FileName;
                };

                Func<(DialogResult Result, string FileName)> defaultResultProvider =
                    () =>
                    {
                        return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider>().
                            Mercury_GeneralUI_Options_InformationOptions_PromptFileNameToLoadLicenseFile();
                    };

                (DialogResult dialogResult, string fileName) = dlg.ShowDialog<string>(
                    customizeDialog,
                    okHandler,
                    defaultResultProvider);

                if (dialogResult == DialogResult.OK)
                {
                    try
                    {
                        MercuryFile licenseFile = new MercuryFile("license");
                        // Reading the whole file can throw for a missing or locked file; that
                        // exception, like one from starting the write, is caught below.
                        byte[] file = System.IO.File.ReadAllBytes(fileName);
                        licenseFile.Data.AddRange((IEnumerable<byte>)file);
                        // WriteFile reports through its callback. The follow-up command is sent
                        // only after the write reports success.
                        this._mercuryInstrument.Cortex.WriteFile((IMercuryFile)licenseFile, (Action<bool>)(b =>
                        {
                            if (!b)
                                TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.ThereWasAnErrorSendingTheLicenseToTheInstrument, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, MessageBoxIcon.Hand, "");
                            else
                            {
                                MercuryGenericAction mercuryGenericAction = new MercuryGenericAction(65558u, "LICENSE_FILE_SAVED_REQUEST");
                                this._mercuryInstrument.SendCommand((IInstrumentItemBinaryWritable)mercuryGenericAction, new Action<MercuryDeviceSupport.InstrumentCommand>((MercuryDeviceSupport.InstrumentCommand ic) =>
                                {
                                    if (ic.Result == MercuryDeviceSupport.InstrumentCommandResult.Succeeded)
                                    {
                                        TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.LicenseSuccessfullySetOnTheInstrument, CalroVex.ThermalResources.Properties.Resources.InformationTitle, MessageBoxIcon.Asterisk, "");
                                    }
                                    else
                                    {
                                        this._triosInstrument.TheNotificationService.LogDebugMessage(string.Format("License set request failed with error: {0}!", ic.ErrorCode), false, (Exception)null);
                                        TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.ThereWasAnErrorSendingTheLicenseToTheInstrument, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, MessageBoxIcon.Hand, "");
                                    }
                                }));
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        this._triosInstrument.TheNotificationService.LogDebugMessage(string.Format("License set failed due to exception: {0}!", ex.Message), false, (Exception)null);
                        TAMessageBox.Show(CalroVex.ThermalResources.Properties.Resources.ThereWasAnErrorSendingTheLicenseToTheInstrument, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, MessageBoxIcon.Hand, "");
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes the handlers added in the constructor. Otherwise the cortex and nodes would keep
        /// this panel reachable and keep calling into it after disposal. Removal works because
        /// delegates with the same target and method compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
                this._mercuryInstrument.Cortex.PropertyChanged -= new PropertyChangedEventHandler(this.CortexOnPropertyChanged);
                foreach (IMercuryNode node in (IEnumerable<IMercuryNodeBase>)this._mercuryInstrument.Nodes)
                    node.PropertyChanged -= new PropertyChangedEventHandler(this.NodeOnPropertyChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls from the class's resources and wires the buttons
        /// to their handlers: button1 prints, buttonUpgrade runs the upgrade check, buttonRefresh
        /// refreshes versions, and the two license buttons request and load licenses. The image
        /// list's key order (delete icon at 0, normal node at 1) is what the version rows'
        /// ImageIndex values rely on, and radioButton1 starts checked, so the panel shows static
        /// addressing until the network query answers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (IContainer)new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(InformationOptions));
            this.optionsPanel1 = new Panel();
            this.optionsBorderBox1 = new OptionsBorderBox();
            this.swList = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.optionsBorderBox2 = new OptionsBorderBox();
            this.button1 = new Button();
            this.licensingLabel = new TableLayoutPanel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.modulationLabel = new Label();
            this.hiResLabel = new Label();
            this.noneLabel = new Label();
            this.label7 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.requestLicenseButton = new Button();
            this.loadLicenseFile = new Button();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label1 = new Label();
            this.IpBox = new TextBox();
            this.editSerialNumber = new TextBox();
            this.editInstrumentName = new WinFileNameSafeTextBox();
            this.label3 = new Label();
            this.editInstrumentLocation = new WinFileNameSafeTextBox();
            this.label2 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.label6 = new Label();
            this.buttonUpgrade = new Button();
            this.LabelSoftwareUpdateState = new Label();
            this.buttonRefresh = new Button();
            this.optionsPanel1.SuspendLayout();
            this.licensingLabel.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.optionsPanel1.BackColor = SystemColors.Window;
            this.optionsPanel1.Controls.Add((Control)this.optionsBorderBox1);
            this.optionsPanel1.Controls.Add((Control)this.swList);
            this.optionsPanel1.Controls.Add((Control)this.optionsBorderBox2);
            this.optionsPanel1.Controls.Add((Control)this.button1);
            this.optionsPanel1.Controls.Add((Control)this.licensingLabel);
            this.optionsPanel1.Controls.Add((Control)this.buttonUpgrade);
            this.optionsPanel1.Controls.Add((Control)this.LabelSoftwareUpdateState);
            this.optionsPanel1.Controls.Add((Control)this.buttonRefresh);
            componentResourceManager.ApplyResources(this.optionsPanel1, "optionsPanel1");
            this.optionsPanel1.Name = "optionsPanel1";
            componentResourceManager.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            this.swList.Columns.AddRange(new ColumnHeader[3]
            {       this.columnHeader1,       this.columnHeader2,       this.columnHeader3    });
            this.swList.HideSelection = false;
            componentResourceManager.ApplyResources(this.swList, "swList");
            this.swList.Name = "swList";
            this.swList.SmallImageList = this.imageList1;
            this.swList.TabStop = false;
            this.swList.UseCompatibleStateImageBehavior = false;
            this.swList.View = View.Details;
            componentResourceManager.ApplyResources(this.columnHeader1, "columnHeader1");
            componentResourceManager.ApplyResources(this.columnHeader2, "columnHeader2");
            componentResourceManager.ApplyResources(this.columnHeader3, "columnHeader3");
            this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "node_delete.png");
            this.imageList1.Images.SetKeyName(1, "node.png");
            componentResourceManager.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            componentResourceManager.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.OnPrintClick);
            componentResourceManager.ApplyResources(this.licensingLabel, "licensingLabel");
            this.licensingLabel.Controls.Add((Control)this.flowLayoutPanel2, 1, 5);
            this.licensingLabel.Controls.Add((Control)this.tableLayoutPanel1, 1, 6);
            this.licensingLabel.Controls.Add((Control)this.label5, 0, 0);
            this.licensingLabel.Controls.Add((Control)this.label4, 0, 1);
            this.licensingLabel.Controls.Add((Control)this.label1, 0, 2);
            this.licensingLabel.Controls.Add((Control)this.IpBox, 1, 1);
            this.licensingLabel.Controls.Add((Control)this.editSerialNumber, 1, 2);
            this.licensingLabel.Controls.Add((Control)this.editInstrumentName, 1, 3);
            this.licensingLabel.Controls.Add((Control)this.label3, 0, 4);
            this.licensingLabel.Controls.Add((Control)this.editInstrumentLocation, 1, 4);
            this.licensingLabel.Controls.Add((Control)this.label2, 0, 3);
            this.licensingLabel.Controls.Add((Control)this.flowLayoutPanel1, 1, 0);
            this.licensingLabel.Controls.Add((Control)this.label6, 0, 5);
            this.licensingLabel.Name = "licensingLabel";
            this.licensingLabel.TabStop = true;
            componentResourceManager.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add((Control)this.modulationLabel);
            this.flowLayoutPanel2.Controls.Add((Control)this.hiResLabel);
            this.flowLayoutPanel2.Controls.Add((Control)this.noneLabel);
            this.flowLayoutPanel2.Controls.Add((Control)this.label7);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            componentResourceManager.ApplyResources(this.modulationLabel, "modulationLabel");
            this.modulationLabel.Name = "modulationLabel";
            componentResourceManager.ApplyResources(this.hiResLabel, "hiResLabel");
            this.hiResLabel.Name = "hiResLabel";
            componentResourceManager.ApplyResources(this.noneLabel, "noneLabel");
            this.noneLabel.Name = "noneLabel";
            componentResourceManager.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            componentResourceManager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.licensingLabel.SetColumnSpan((Control)this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.Controls.Add((Control)this.requestLicenseButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add((Control)this.loadLicenseFile, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            componentResourceManager.ApplyResources(this.requestLicenseButton, "requestLicenseButton");
            this.requestLicenseButton.Name = "requestLicenseButton";
            this.requestLicenseButton.UseVisualStyleBackColor = true;
            this.requestLicenseButton.Click += new EventHandler(this.requestLicenseButton_Click);
            componentResourceManager.ApplyResources(this.loadLicenseFile, "loadLicenseFile");
            this.loadLicenseFile.Name = "loadLicenseFile";
            this.loadLicenseFile.UseVisualStyleBackColor = true;
            this.loadLicenseFile.Click += new EventHandler(this.loadLicenseFile_Click);
            componentResourceManager.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            componentResourceManager.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            componentResourceManager.ApplyResources(this.IpBox, "IpBox");
            this.IpBox.Name = "IpBox";
            this.IpBox.ReadOnly = true;
            this.IpBox.TabStop = false;
            componentResourceManager.ApplyResources(this.editSerialNumber, "editSerialNumber");
            this.editSerialNumber.Name = "editSerialNumber";
            this.editSerialNumber.ReadOnly = true;
            this.editSerialNumber.TabStop = false;
            componentResourceManager.ApplyResources(this.editInstrumentName, "editInstrumentName");
            this.editInstrumentName.Name = "editInstrumentName";
            componentResourceManager.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            componentResourceManager.ApplyResources(this.editInstrumentLocation, "editInstrumentLocation");
            this.editInstrumentLocation.Name = "editInstrumentLocation";
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            componentResourceManager.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add((Control)this.radioButton1);
            this.flowLayoutPanel1.Controls.Add((Control)this.radioButton2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            componentResourceManager.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            componentResourceManager.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            componentResourceManager.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            componentResourceManager.ApplyResources(this.buttonUpgrade, "buttonUpgrade");
            this.buttonUpgrade.Name = "buttonUpgrade";
            this.buttonUpgrade.UseVisualStyleBackColor = true;
            this.buttonUpgrade.Click += new EventHandler(this.UpdateEmbedded);
            componentResourceManager.ApplyResources(this.LabelSoftwareUpdateState, "LabelSoftwareUpdateState");
            this.LabelSoftwareUpdateState.Name = "LabelSoftwareUpdateState";
            componentResourceManager.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new EventHandler(this.buttonRefresh_Click);
            componentResourceManager.ApplyResources(this, "$this");
            this.Controls.Add((Control)this.optionsPanel1);
            this.Name = "InformationOptions";
            this.optionsPanel1.ResumeLayout(false);
            this.optionsPanel1.PerformLayout();
            this.licensingLabel.ResumeLayout(false);
            this.licensingLabel.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
