/*
 * Presents an instrument information panel as a WinForms form. The form either embeds itself
 * borderless inside a parent control or stands alone as a sizable window. It shows installed
 * software versions, serial number, network address, name, location and the DHCP or static
 * setting, and lets the user print these or save an edited name and location back to the
 * instrument. The constructor links the form to its parent, sets button availability from user
 * permission and instrument state, then fills the fields once through remote calls. Printing fills
 * a per-instrument-type template into a StringReader field, which pd_PrintPage then consumes page
 * by page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources;
using CalroVex.Utils;
using System.Diagnostics.CodeAnalysis;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using System.Text;
using System.Collections.Generic;
using Renci.SshNet;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.TAXmlRpcLib;
using CalroVex.ThermalGeneral.ThermalControls;
using CalroVex.Thermal.Discovery.ThermalGeneral;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
    public sealed class OptionInformation : Form, IOptionsPanel
    {
        /// <summary>
        /// When the parent is a ThermalOptionBasePanel it gets this form as its derived panel, so
        /// the container can reach the panel's interface members.
        /// </summary>
        public OptionInformation(Control parent, ThermalInstrument theInstrument)
        {
            Instrument = theInstrument;


            if (parent is ThermalOptionBasePanel)
                (parent as ThermalOptionBasePanel).DerivedOptionPanel = this;
            ParentControl = parent;

            // Must come before the permission checks below, because they set Enabled on buttons
            // that this call creates.
            InitializeComponent();

            // A guardian whose current user lacks the firmware-update permission disables both
            // upgrade and refresh. Otherwise the buttons keep whatever state InitializeComponent
            // gave them, unless the online branch below changes the upgrade button.
            if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSettingGuid))
            {
                this.buttonUpgrade.Enabled = false;
                this.buttonRefresh.Enabled = false;
            }
            else if (iiAccessor.GetInstAccessor(null) != null && !iiAccessor.GetInstAccessor(null).Startup.InstOffline)
            {
                if (EmbeddedUpgrade.embeddedUpgradeAvailable)
                {
                    // To reach this branch, either there is no guardian, so the ?? yields true, or
                    // the user already passed the same permission check above.
                    this.buttonUpgrade.Enabled = MainApp.App.Guardian?.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSettingGuid) ?? true;
                }
            }

            // A Form must stop being top-level before it can be added to another control's
            // Controls. WinForms rejects adding a top-level form as a child.
            if (parent != null)
            {
                this.SetTopLevel(false);
                parent.Controls.Add(this);
                this.FormBorderStyle = FormBorderStyle.None;
            }
            else
                this.FormBorderStyle = FormBorderStyle.Sizable;

            // Double buffering, with all painting done in WM_PAINT, keeps the embedded panel from
            // flickering when it repaints on resize.
            this.SetStyle(ControlStyles.DoubleBuffer
                          | ControlStyles.AllPaintingInWmPaint
                          | ControlStyles.ResizeRedraw
                          | ControlStyles.UserPaint, true);

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Visible = true;
            // Runs once Visible is set. The initialized flag makes later calls return without
            // repeating the remote reads.
            InitializeFormOnce();
        }

        /// <summary>
        /// Guards InitializeFormOnce so that the software list, identity fields and DHCP state load
        /// once per instance.
        /// </summary>
        private bool initialized = false;
        public bool Modified { get; set; }

       
        private ThermalInstrument Instrument
        {
            get;
            set;
        }

        #region Software Version List

        /// <summary>
        /// Rebuilds swList from the keyed version collection. Each value is split on ';' into a
        /// version and an optional serial number. For example, a key "Main:1" with value "2.3;A100"
        /// gives the text "Main", image 1, version "2.3" and serial "A100". A key "Main:0" gives
        /// image 0. A key without a colon keeps its full text and image 1.
        /// </summary>
        private void GetSoftwareVersions()
        {
            var versions = ThermalProperties.SoftwareVersions(Instrument.Startup);
            this.swList.Items.Clear();

            if (versions.Count > 0)
            {
                foreach (string name in versions.Keys)
                {

                    var listItem = new ListViewItem
                    {
                        Text = name
                    };

                    var versionItem = new ListViewItem.ListViewSubItem();
                    // Split always yields at least one element, so vv[0] exists even for an empty
                    // value. That empty value then shows as "1.0" below.
                    string[] vv = versions[name].Split(';');

                    //Software goes to bootloader after reset, set version to 1.0 (only if in bootloader though)

                    versionItem.Text = string.IsNullOrWhiteSpace(vv[0]) ? "1.0" : vv[0];

                    // Index 1 is the image list's "node.png" and index 0 is "node_delete.png".
                    // Index 0 applies only to colon-named entries whose name does not end in "1".
                    listItem.ImageIndex = 1;
                    if (name.Contains(":"))
                    {
                        if (!name.EndsWith("1")) listItem.ImageIndex = 0;
                        listItem.Text = name.Substring(0, name.IndexOf(":", StringComparison.Ordinal));
                    }

                    listItem.SubItems.Add(versionItem);

                    // The serial column is added only when the value contains a ';'.
                    // BuildVersionString relies on SubItems.Count being below 3 in that case.
                    if (vv.Length > 1)
                    {
                        var serialNoitem = new ListViewItem.ListViewSubItem { Text = vv[1] };
                        listItem.SubItems.Add(serialNoitem);
                    }
                    this.swList.Items.Add(listItem);
                }

            }
        }

        #endregion

        #region Print
        /// <summary>
        /// Opens a multi-select file picker for embedded update files. The picker starts in the
        /// Firmware\Discovery folder under the executable path, in the subfolder for the instrument
        /// type. Null arguments throw before any dialog is created.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var openfile = new OpenFileDialog();
            openfile.Filter = Properties.Resources.EmbeddedUpdateFilter;
            openfile.RestoreDirectory = false;

            using (var getFileNames = DialogWrapper.CreateFromCommonDialog(openfile))
            {
                // Drops the first two characters of the design accessor's InstType, so "NGDSC"
                // would become "DSC". Strings shorter than two characters make Substring throw.
                var instType = iiAccessor.GetDesignAccessor(null).Startup.InstType.Substring(2);

                // The first delegate configures the dialog before it shows. The second maps the
                // closed dialog to its FileNames. The third supplies a result through the
                // default-result provider locator.
                var (fileDialogResult, updatefiles) = getFileNames.ShowDialog(
                dialog =>
                {

                    dialog.InitialDirectory = MainApp.App.Prefs.ExePath + "\\Firmware\\Discovery\\" + instType;
                    dialog.Multiselect = true;
                    dialog.Title = Properties.Resources.SelectUpdateFilesTitle;

                }, (res, dlg) => dlg.FileNames, 
                     () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_OptionInformation_PromptFileNamesToSendToInstrument());

                if (fileDialogResult == DialogResult.OK)
                {
                    List<string> orderedFileNames = new List<String>(updatefiles);
                }
            }

        }

        /// <summary>
        /// Builds the plain-text software table for printing, one line per swList row. The template
        /// is picked by instrument type, and its literal "\n" and "\t" escape pairs are turned into
        /// real newline and tab characters. The tabs restored here are what pd_PrintPage splits
        /// table rows on. Unknown types throw NotImplementedException, which OnPrintClick catches.
        /// </summary>
        private string BuildVersionString()
        {
            StringBuilder sb = new StringBuilder();

            //check what instrument type it is and set filename here
            string versionEntryTemplate;
            switch (Instrument.InstrumentType)
            {
                case InstrumentType.NGDSC:
                    versionEntryTemplate = Properties.Resources.VersionTableEntry.Replace("\\n", "\n").Replace("\\t", "\t");
                    break;
                case InstrumentType.NGTGA:
                    versionEntryTemplate = Properties.Resources.TGAVersionTableEntry.Replace("\\n", "\n").Replace("\\t", "\t");
                    break;
                case InstrumentType.NGSA:
                    versionEntryTemplate = Properties.Resources.SAVersionTableEntry.Replace("\\n", "\n").Replace("\\t", "\t");
                    break;
                default:
                    throw new NotImplementedException(Properties.Resources.OptionInformation_BuildVersionString_Unrecognized_instrument_type_);
            }

            foreach (ListViewItem item in this.swList.Items)
            {

                // A blank version prints as "1.0", the same default that
                // GetSoftwareVersions shows in the list.
                string version = string.IsNullOrWhiteSpace(item.SubItems[1].Text) ? "1.0" : item.SubItems[1].Text;
                // Template placeholder {0} receives the name, {1} the version and {2} the serial,
                // with an empty string when the row has no serial column.
                string line = string.Format(versionEntryTemplate, item.Text,
                    version,
                    item.SubItems.Count < 3 ? "" : item.SubItems[2].Text) + "\n";
                //redo the formattor so it only shows the 2 columns at the most

                if ((item.SubItems.Count < 3) || ((item.SubItems.Count > 2) && string.IsNullOrWhiteSpace(item.SubItems[2].Text)))
                    line = line.Substring(0, line.IndexOf(version, StringComparison.Ordinal) + version.Length) + "\n";

                sb.Append(line);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Fills the print template's placeholder tokens and hands the text to streamToPrint. It
        /// then asks the user via the print dialog and prints. Any exception, including an
        /// unrecognized instrument type, is reported through MainAppNotify rather than rethrown.
        /// </summary>
        private void OnPrintClick(object sender, EventArgs e)
        {
            try
            {
                string printFormat;
                switch (Instrument.InstrumentType)
                {
                    case InstrumentType.NGDSC:
                        printFormat = Properties.Resources.PrintInformationTemplate.Replace("\\n", "\n").Replace("\\t", "\t");
                        break;
                    case InstrumentType.NGTGA:
                        printFormat = Properties.Resources.TGAPrintInformationTemplate.Replace("\\n", "\n").Replace("\\t", "\t");
                        break;
                    case InstrumentType.NGSA:
                        printFormat = Properties.Resources.SAPrintInformationTemplate.Replace("\\n", "\n").Replace("\\t", "\t");
                        break;
                    default:
                        throw new NotImplementedException(Properties.Resources.OptionInformation_BuildVersionString_Unrecognized_instrument_type_);
                }


                // Each Replace swaps every occurrence of its token, so a token repeated in the
                // template is filled everywhere.
                printFormat = printFormat.Replace("<TRIOSVERSION>", TRIOSVersionNumber.ToString());

                var keyedOptionsStr = "None";
                // Stays "None" when the application does not implement IKeyedOptionsApp.
                if (MainApp.App is IKeyedOptionsApp app)
                    keyedOptionsStr = app.GetKeyedOptionsString();
                printFormat = printFormat.Replace("<TRIOSKEYS>", keyedOptionsStr);
                // Reflects the radio buttons as the user sees them now. InitializeFormOnce checked
                // radioButton2 when the instrument reported DHCP.
                printFormat = printFormat.Replace("<STATICORDHCP>", radioButton1.Checked ? Properties.Resources.OptionInformation_OnPrintClick_Static_IP : "DHCP");



                string mask = "Unknown";

                // The netmask is queried only for an online instrument. An offline instrument, a
                // non-TAStringSet reply, or an empty value all leave "Unknown".
                if (Instrument.IsOnline)
                {
                    var netmask = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.InstrumentNetMask", typeof(TAStringSet), Instrument.Startup,
                     new object[] { TACommandType.tarGet, null });
                    if (netmask is TAStringSet va && !string.IsNullOrEmpty(va.value))
                        mask = va.value;
                }

                printFormat = printFormat.Replace("<GATEWAYSUBNET>", mask);

                // Uses the current culture's short date format.
                printFormat = printFormat.Replace("<DATE>", DateTime.Now.ToShortDateString());
                printFormat = printFormat.Replace("<SERIALNUMBER>", this.editSerialNumber.Text);
                printFormat = printFormat.Replace("<IPADDRESS>", this.IpBox.Text);
                printFormat = printFormat.Replace("<INSTRUMENTNAME>", this.editInstrumentName.Text);
                printFormat = printFormat.Replace("<LOCATION>", this.editInstrumentLocation.Text);
                // The <TABLE> and <TABLE/> marker lines wrap the version rows. pd_PrintPage
                // toggles table drawing on them and does not print them.
                printFormat =
                    printFormat.Replace("<INSTRUMENTSOFTWARETABLE>", "<TABLE>\n" + BuildVersionString() + "\n<TABLE/>");

                // Shared with pd_PrintPage, which reads lines from this reader. It must be
                // assigned before Print starts.
                streamToPrint = new System.IO.StringReader(printFormat);

                try
                {

                    System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
                    var dlg = new PrintDialog();
                    dlg.Document = printDoc;
                    dlg.AllowSomePages = false;
                    using (var dlgWrapper = DialogWrapper.CreateFromCommonDialog(dlg))
                    {

                        var result = dlgWrapper.ShowDialog(this, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_OptionInformation_PromptToPrint(printDoc));
                        if (result == DialogResult.OK)
                        {

                            // The previous print's font is released and a new one made.
                            // pd_PrintPage measures line height from this field.
                            printFont?.Dispose();
                            printFont = new Font("Arial", 10);
                            // The handler is attached to a newly created PrintDocument each time,
                            // so subscriptions never pile up. Print raises PrintPage repeatedly
                            // while HasMorePages is true.
                            printDoc.PrintPage += pd_PrintPage;
                            printDoc.Print();
                        }
                    }
                }
                finally
                {
                    // Closes the reader whether the user printed, cancelled or an exception
                    // occurred.
                    streamToPrint.Close();
                }
            }
            catch (Exception up)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Standard, 2501, Properties.Resources.OptionInformation_OnPrintClick_Print_Failed_ + up.Message, up);
            }


        }

        private Font printFont;
        private System.IO.StringReader streamToPrint;

        /// <summary>
        /// Draws one page from streamToPrint. The line budget is the margin height divided by the
        /// font height. For example, 900 / 16 = 56.25 lets count run from 0 to 56, which is 57
        /// lines. Marker lines consume a read but no row. Table rows are split on tabs into columns
        /// spaced 60 units apart. Every second table row, starting with the second, gets a yellow
        /// band 600 units wide.
        /// </summary>
        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {

            int count = 0;

            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string line = null;

            var maxlines = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
            bool isTable = false;
            bool isEven = false;
            var yellow = new SolidBrush(Color.Yellow);

            // ReadLine advances the shared reader, so the next PrintPage call resumes at the first
            // unprinted line.
            while (count < maxlines && ((line = streamToPrint.ReadLine()) != null))
            {
                float yPos = topMargin + count * printFont.GetHeight(ev.Graphics);

                // Markers match regardless of case and are skipped without advancing count.
                if (line.ToLower() == "<table>" || line.ToLower() == "<table/>")
                {
                    isTable = !isTable;
                    continue;
                }

                if (isTable)
                {
                    if (isEven)
                    {
                        ev.Graphics.FillRectangle(yellow, leftMargin, yPos - 1, 600, printFont.Height + 2);
                    }
                    isEven = !isEven;

                    var values = line.Split('\t');
                    var xPos = leftMargin;
                    foreach (var value in values)
                    {
                        ev.Graphics.DrawString(value, printFont, System.Drawing.Brushes.Black, xPos,
                            yPos, StringFormat.GenericDefault);
                        xPos += 60;
                    }
                }
                else
                {
                    ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin,
                        yPos, StringFormat.GenericDefault);
                }
                count++;
            }
            yellow.Dispose();
            // When the loop stopped on the line budget, line still holds the last line read, which
            // requests another page. A null line means the reader is exhausted.
            ev.HasMorePages = line != null;
        }



        #endregion

        #region IOptionsPanel Members

        public Image PictureHeader => Properties.Resources.Computer;

        /// <summary>
        /// Fills the fields on the first call only. Name and location are read from the Preferences
        /// path when InstrumentPreferences exposes a matching public instance member, and from the
        /// Configuration path otherwise. A reply that is not a TAStringSet leaves that box
        /// untouched.
        /// </summary>
        private void InitializeFormOnce()
        {
            if (initialized) return;
            initialized = true;

            GetSoftwareVersions();

            this.editSerialNumber.Text = Instrument.SerialNumber;
            // Shown as the dotted address, a colon, then the port number. The box is read-only,
            // and SaveDataChanges never writes it back.
            this.IpBox.Text = string.Format("{0}:{1}", Instrument.Accessor.Startup.InstDotIP,Instrument.Accessor.Startup.InstPortNo);


            var results = TAXmlRpcProxyBase.CallRemoteMethod(
                iiAccessor.IsObjectExist("InstrumentName", Instrument.Accessor.InstrumentPreferences,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.SetField)
                    ? "Instrument.Preferences.InstrumentName"
                    : "Instrument.Configuration.InstrumentName", typeof(TAStringSet), Instrument.Startup,
                new object[] { TACommandType.tarGet, null });
            if (results is TAStringSet res)
                this.editInstrumentName.Text = res.ValueText;

            results = TAXmlRpcProxyBase.CallRemoteMethod(
                iiAccessor.IsObjectExist("InstrumentLocation", Instrument.Accessor.InstrumentPreferences,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.SetField)
                    ? "Instrument.Preferences.InstrumentLocation"
                    : "Instrument.Configuration.InstrumentLocation", typeof(TAStringSet), Instrument.Startup,
                new object[] { TACommandType.tarGet, null });

            if (results is TAStringSet re)
                this.editInstrumentLocation.Text = re.ValueText;

            // DHCP is read only when online. Unless it reports true, the designer default keeps
            // radioButton1 checked.
            if (Instrument.IsOnline)
            {

                var check = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.DHCPSetting", typeof(TABoolSet), Instrument.Startup,
                    new object[] { TACommandType.tarGet, null });
                if (check is TABoolSet c && c.value)
                    this.radioButton2.Checked = true;
            }

        }
        /// <summary>
        /// Localizable(false) keeps this identifier out of translation. PanelName returns it.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionsInformation";

        /// <summary>
        /// Chooses the title by instrument type name and throws NotImplementedException for any
        /// name other than the three handled.
        /// </summary>
        public string LabelHeader
        {
            get
            {
                switch (Instrument.InstrumentTypeName)
                {
                    case "NGDSC":
                        return Properties.Resources.DSCInformationOptionsTitle;
                    case "NGTGA":
                        return Properties.Resources.TGAInformationOptionsTitle;
                    case "NGSA":
                        return Properties.Resources.SAInformationOptionsTitle;
                    default:
                        throw new NotImplementedException(Properties.Resources.OptionInformation_BuildVersionString_Unrecognized_instrument_type_);
                }
            }
        }

        public string ComboListString => Properties.Resources.OptionInformation;

        public void DialogClosed()
        {
        }

        public string PanelName => panelName;

        public Control ParentControl { get; set; }

        /// <summary>
        /// Sends name and location to the instrument only when the box text differs from the cached
        /// value. Each call uses the same Preferences or Configuration path choice as
        /// InitializeFormOnce. It returns true whenever it completes, and allPanelsBeforeSucceeded
        /// is not consulted.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            var pval = new TAStringSet { value = this.editInstrumentName.Text };
            var d = pval;
            if (this.editInstrumentName.Text != Instrument.Startup.InstName)
            {
                var cmdResponse = TAXmlRpcProxyBase.CallRemoteMethod(
                    iiAccessor.IsObjectExist("InstrumentName", Instrument.Accessor.InstrumentPreferences,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.SetField)
                        ? "Instrument.Preferences.InstrumentName"
                        : "Instrument.Configuration.InstrumentName", typeof(TAStringSet), Instrument.Startup,
                    new object[] { TACommandType.set, d });
                // The cached startup name is updated only from a TAStringSet reply. Other replies
                // leave the old value, so the next save compares against it again.
                if (cmdResponse is TAStringSet)
                    Instrument.Accessor.Startup.InstName = (cmdResponse as TAStringSet).value;
                // Runs after any attempted name change, even if the reply was not a TAStringSet.
                // It formats the main window title with Instrument.Name.
                MainApp.App.MainForm.Text = string.Format(Properties.Resources.OptionInformation_SaveDataChanges__0____CalroVex_Trios, Instrument.Name);
            }

            pval = new TAStringSet { value = this.editInstrumentLocation.Text };
            d = pval;
            if (this.editInstrumentLocation.Text != Instrument.Location)
            {
                object cmdResponse;
                if (iiAccessor.IsObjectExist("InstrumentLocation", Instrument.Accessor.InstrumentPreferences,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.SetField))
                    cmdResponse = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.InstrumentLocation",
                        typeof(TAStringSet), Instrument.Startup, new object[] { TACommandType.set, d });
                else
                    cmdResponse = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.InstrumentLocation",
                        typeof(TAStringSet), Instrument.Startup, new object[] { TACommandType.set, d });
                // Same caching rule as the name. Only a TAStringSet reply updates InstLocation.
                if (cmdResponse is TAStringSet)
                    Instrument.Accessor.Startup.InstLocation = (cmdResponse as TAStringSet).value;
            }

            return true;
        }

        #endregion





        /// <summary>
        /// Re-reads the version collection and rebuilds swList from scratch.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            GetSoftwareVersions();
        }

       

        /// <summary>
        /// Starts the embedded upgrade only when a global instrument accessor exists and an upgrade
        /// is flagged available. It passes that accessor's startup data.
        /// </summary>
        private void UpdateEmbedded(object sender, EventArgs e)
        {
            if ((iiAccessor.GetInstAccessor(null) != null) && EmbeddedUpgrade.embeddedUpgradeAvailable)
            {
                EmbeddedUpgrade.DoUpgrade(iiAccessor.GetInstAccessor(null).Startup);
            }

        }

        /// <summary>
        /// Explicit interface implementation that forwards to the Form's own Validate.
        /// </summary>
        bool IOptionsPanel.Validate()
        {
            return this.Validate();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Panel optionsPanel1;
        /// <summary>
        /// Print button. InitializeComponent wires its Click to OnPrintClick.
        /// </summary>
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox IpBox;
        private System.Windows.Forms.TextBox editInstrumentLocation;
        private System.Windows.Forms.TextBox editInstrumentName;
        private System.Windows.Forms.TextBox editSerialNumber;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView swList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        /// <summary>
        /// Checked when the instrument reports DHCP enabled. radioButton1 starts checked and is
        /// printed as the static-IP setting.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColumnHeader columnSerialNumber;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Label LabelSoftwareUpdateState;
        private System.Windows.Forms.Button buttonUpgrade;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns imageList1, before the base Form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: sizes, positions and texts come from the form's resource file through
        /// ApplyResources. It wires buttonUpgrade to UpdateEmbedded, buttonRefresh to
        /// buttonRefresh_Click and button1 to OnPrintClick. The image list's keys at 0 and 1 are
        /// the icons that GetSoftwareVersions picks by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionInformation));
            this.optionsPanel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.IpBox = new System.Windows.Forms.TextBox();
            this.editInstrumentLocation = new System.Windows.Forms.TextBox();
            this.editInstrumentName = new System.Windows.Forms.TextBox();
            this.editSerialNumber = new System.Windows.Forms.TextBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonUpgrade = new System.Windows.Forms.Button();
            this.LabelSoftwareUpdateState = new System.Windows.Forms.Label();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.swList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnSerialNumber = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.optionsPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsPanel1
            // 
            resources.ApplyResources(this.optionsPanel1, "optionsPanel1");
            this.optionsPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsPanel1.Controls.Add(this.tableLayoutPanel1);
            this.optionsPanel1.Controls.Add(this.buttonUpgrade);
            this.optionsPanel1.Controls.Add(this.LabelSoftwareUpdateState);
            this.optionsPanel1.Controls.Add(this.buttonRefresh);
            this.optionsPanel1.Controls.Add(this.optionsBorderBox2);
            this.optionsPanel1.Controls.Add(this.optionsBorderBox1);
            this.optionsPanel1.Controls.Add(this.swList);
            this.optionsPanel1.Controls.Add(this.button1);
            this.optionsPanel1.Name = "optionsPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.editInstrumentLocation, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.editInstrumentName, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.editSerialNumber, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.IpBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioButton2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButton1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // IpBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.IpBox, 2);
            resources.ApplyResources(this.IpBox, "IpBox");
            this.IpBox.Name = "IpBox";
            this.IpBox.ReadOnly = true;
            // 
            // editInstrumentLocation
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.editInstrumentLocation, 2);
            resources.ApplyResources(this.editInstrumentLocation, "editInstrumentLocation");
            this.editInstrumentLocation.Name = "editInstrumentLocation";
            // 
            // editInstrumentName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.editInstrumentName, 2);
            resources.ApplyResources(this.editInstrumentName, "editInstrumentName");
            this.editInstrumentName.Name = "editInstrumentName";
            // 
            // editSerialNumber
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.editSerialNumber, 2);
            resources.ApplyResources(this.editSerialNumber, "editSerialNumber");
            this.editSerialNumber.Name = "editSerialNumber";
            this.editSerialNumber.ReadOnly = true;
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonUpgrade
            // 
            resources.ApplyResources(this.buttonUpgrade, "buttonUpgrade");
            this.buttonUpgrade.Name = "buttonUpgrade";
            this.buttonUpgrade.UseVisualStyleBackColor = true;
            this.buttonUpgrade.Click += new System.EventHandler(this.UpdateEmbedded);
            // 
            // LabelSoftwareUpdateState
            // 
            resources.ApplyResources(this.LabelSoftwareUpdateState, "LabelSoftwareUpdateState");
            this.LabelSoftwareUpdateState.Name = "LabelSoftwareUpdateState";
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            // 
            // swList
            // 
            this.swList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnSerialNumber});
            resources.ApplyResources(this.swList, "swList");
            this.swList.Name = "swList";
            this.swList.SmallImageList = this.imageList1;
            this.swList.UseCompatibleStateImageBehavior = false;
            this.swList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnSerialNumber
            // 
            resources.ApplyResources(this.columnSerialNumber, "columnSerialNumber");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "node_delete.png");
            this.imageList1.Images.SetKeyName(1, "node.png");
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnPrintClick);
            // 
            // OptionInformation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.optionsPanel1);
            this.Name = "OptionInformation";
            this.optionsPanel1.ResumeLayout(false);
            this.optionsPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
