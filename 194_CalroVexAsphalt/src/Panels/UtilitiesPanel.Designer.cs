using System;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Asphalt.Properties;

namespace CalroVex.Asphalt.Panels
{
    public class UtilitiesPanel : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ErrorProvider errorProvider;
        private Panel panelResetTemperature;
        private System.Windows.Forms.TextBox Link_AsphaltTemperatureSetPoint_E;
        private Label Link_AsphaltTemperatureSetPoint_U;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private Button drainBathButton;
        private Button sendTemperatureButton;
        private Button fillBathButton;
        private Button zeroGapButton;
        private Button oldFilePrintoutButton;
        private System.Windows.Forms.ImageList FilePrintoutButtonImageList;
        private System.Windows.Forms.ImageList DrainBathImageList;
        private System.Windows.Forms.ImageList SetTempImageList;
        private System.Windows.Forms.ImageList FillBathImageList;
        private System.Windows.Forms.ImageList ZeroGapImageList;
        private Button aboutButton;
        private System.Windows.Forms.ImageList AboutImageList;
        private Button helpButton;
        private System.Windows.Forms.ImageList HelpImageList;
        private Button setButton;
        private Button startUpButton;
        private Button shutDownButton;
        private System.Windows.Forms.ImageList StartupImageList;
        private System.Windows.Forms.ImageList ShutDownImageList;

        public UtilitiesPanel(AsphaltUtilities handler)
        {
            Handler = handler;
            Handler.UtilityTypeChanged += HandlerUtilityTypeChanged;
            Handler.ActionCompleted += HandlerActionCompleted;
            InitializeComponent();
            
            // Printout Button
            this.FilePrintoutButtonImageList.Images.Add(AsphaltButton.GetAsphaltButton("PrintFiles", MainAsphaltForm.PrimaryButtonColor));
            this.FilePrintoutButtonImageList.Images.Add(AsphaltButton.GetAsphaltButton("PrintFiles", MainAsphaltForm.HoverButtonColor));
            this.oldFilePrintoutButton.ImageIndex = 0;
            this.oldFilePrintoutButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Drain Bath Button
            this.DrainBathImageList.Images.Add(AsphaltButton.GetAsphaltButton("DrainBath", MainAsphaltForm.PrimaryButtonColor));
            this.DrainBathImageList.Images.Add(AsphaltButton.GetAsphaltButton("DrainBath", MainAsphaltForm.HoverButtonColor));
            this.drainBathButton.ImageIndex = 0;
            this.drainBathButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Set Temp Button
            this.SetTempImageList.Images.Add(AsphaltButton.GetAsphaltButton("SetTemperature", MainAsphaltForm.PrimaryButtonColor));
            this.SetTempImageList.Images.Add(AsphaltButton.GetAsphaltButton("SetTemperature", MainAsphaltForm.HoverButtonColor));
            this.sendTemperatureButton.ImageIndex = 0;
            this.sendTemperatureButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Fill Bath Button
            this.FillBathImageList.Images.Add(AsphaltButton.GetAsphaltButton("FillBath", MainAsphaltForm.PrimaryButtonColor));
            this.FillBathImageList.Images.Add(AsphaltButton.GetAsphaltButton("FillBath", MainAsphaltForm.HoverButtonColor));
            this.fillBathButton.ImageIndex = 0;
            this.fillBathButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Zero Gap Button
            this.ZeroGapImageList.Images.Add(AsphaltButton.GetAsphaltButton("ZeroGap", MainAsphaltForm.PrimaryButtonColor));
            this.ZeroGapImageList.Images.Add(AsphaltButton.GetAsphaltButton("ZeroGap", MainAsphaltForm.HoverButtonColor));
            this.zeroGapButton.ImageIndex = 0;
            this.zeroGapButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Startup Button
            this.StartupImageList.Images.Add(AsphaltButton.GetAsphaltButton("Startup", MainAsphaltForm.PrimaryButtonColor));
            this.StartupImageList.Images.Add(AsphaltButton.GetAsphaltButton("Startup", MainAsphaltForm.HoverButtonColor));
            this.startUpButton.ImageIndex = 0;
            this.startUpButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // ShutDown Button
            this.ShutDownImageList.Images.Add(AsphaltButton.GetAsphaltButton("Shutdown", MainAsphaltForm.PrimaryButtonColor));
            this.ShutDownImageList.Images.Add(AsphaltButton.GetAsphaltButton("Shutdown", MainAsphaltForm.HoverButtonColor));
            this.shutDownButton.ImageIndex = 0;
            this.shutDownButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // Help Button
            this.HelpImageList.Images.Add(AsphaltButton.GetAsphaltButton("Help", MainAsphaltForm.PrimaryButtonColor));
            this.HelpImageList.Images.Add(AsphaltButton.GetAsphaltButton("Help", MainAsphaltForm.HoverButtonColor));
            this.helpButton.ImageIndex = 0;
            this.helpButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;

            // About Button
            this.AboutImageList.Images.Add(AsphaltButton.GetAsphaltButton("About", MainAsphaltForm.PrimaryButtonColor));
            this.AboutImageList.Images.Add(AsphaltButton.GetAsphaltButton("About", MainAsphaltForm.HoverButtonColor));
            this.aboutButton.ImageIndex = 0;
            this.aboutButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;
        }

        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

        private AsphaltUtilities Handler { get; set; }

        private static bool IsOnline
        {
            get
            {
                return AsphaltApp.Instance.Instrument != null && AsphaltApp.Instance.Instrument.IsOnline;
            }
        }

        private bool HasTemperatureSystem
        {
            get { return Handler != null && Handler.Instrument.IsOnline && Handler.InstrumentControllers.TemperatureControl.CurrentTemperatureSystem != TemperatureSystem.None; }
        }

        private void UtilitiesPanelLoad(object sender, EventArgs e)
        {
            InitializePanelHelper();

            bool online = IsOnline;

            // not all utilities available if offline

            this.zeroGapButton.Visible = online;
            this.startUpButton.Visible = online;
            this.shutDownButton.Visible = online;
            this.fillBathButton.Visible = online;
            this.drainBathButton.Visible = online;
            this.sendTemperatureButton.Visible = online;

            this.panelResetTemperature.Visible = online;
            this.Link_AsphaltTemperatureSetPoint_E.Visible = online;
            this.Link_AsphaltTemperatureSetPoint_U.Visible = online;

            this.EnableControls();
        }

        private void UtilitiesPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // make sure this is initially hidden - need this since it
                // is left visible when switching screens so page looks right
                this.panelResetTemperature.Visible = false;
            }
        }

        private void HandlerUtilityTypeChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void HandlerActionCompleted(object sender, UtilityActionCompletedEventArgs e)
        {
            if (Handler != null && Handler.LastActionedType != AsphaltUtilityType.None)
            {
                if (!Handler.FailReason.IsNoError)
                {
                    string errorMessage = null;
                    ushort errorID = 0;

                    switch (Handler.LastActionedType)
                    {
                        case AsphaltUtilityType.ZeroGap:
                            {
                                errorMessage = Resources.FailedZeroGap;
                                errorID = 34026;
                                break;
                            }
                        case AsphaltUtilityType.SetTemperature:
                            {
                                errorMessage = Resources.FailedSetTemperature;
                                errorID = 34025;
                                break;
                            }
                    }

                    if (errorMessage != null)
                    {
                        string msg = string.Format(errorMessage, Handler.FailReason.DisplayText);
                        MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, errorID, msg, null, false, false);
                    }
                }
            }

            EnableControls();
        }

        private void ButtonClicked(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Control myControl = sender as Control;

                if (myControl != null)
                {
                    AsphaltUtilityType type = AsphaltUtilities.GetUtilityType((string)myControl.Tag);

                    if (type != AsphaltUtilityType.None)
                    {
                        if (type == AsphaltUtilityType.SetTemperature && IsOnline)
                        {
                            panelResetTemperature.Visible = !panelResetTemperature.Visible;

                            if (panelResetTemperature.Visible)
                            {
                                Link_AsphaltTemperatureSetPoint_E.Text = string.Empty;
                                if (Handler.TemperatureControl != null)
                                {
                                    double currentTemperature = Handler.TemperatureControl.CurrentTemperature;
                                    Link_AsphaltTemperatureSetPoint_E.Text = currentTemperature.ToString("F1");
                                }

                                Link_AsphaltTemperatureSetPoint_E.Focus();
                                Link_AsphaltTemperatureSetPoint_E.SelectAll();
                            }
                        }
                        else
                        {
                            panelResetTemperature.Visible = false;
                            Handler.Action(type);
                        }
                    }
                }
            }
        }

        private void HelpButtonClicked(object sender, EventArgs e)
        {
            this.panelResetTemperature.Visible = false;

            string path = Path.Combine(Application.StartupPath, @"Help\Fast Track\FastTrack_Help.htm");

            if (File.Exists(path))
            {
                Help.ShowHelp(this, path);
            }
            else
            {
                TAMessageBox.Show(this, Resources.MainAsphaltForm_OnHelp_Help_File_Missing, Resources.MainAsphaltForm_OnHelp_The_help_files_are_not_found__please_reinstall_to_use_help_, MessageBoxIcon.Error);
            }
        }

        private void AboutButtonClicked(object sender, EventArgs e)
        {
            this.panelResetTemperature.Visible = false;

            global::Trios.Dialogs.AboutBox about = new global::Trios.Dialogs.AboutBox();

            about.ShowDialog();
        }

        private void ScalarPanelHelperControlsInErrorChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void TemperatureControl_TemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e)
        {
            EnableControls();
        }

        private void GapControl_GapMovingStateChanged(object sender, GapMovingStateChangedEventArgs e)
        {
            EnableControls();
        }

        private void button_MouseEnter(object sender, EventArgs e)
        {
            Button c = sender as Button;
            if (c != null)
            {
                c.ForeColor = MainAsphaltForm.HoverButtonColor;
                c.ImageIndex = 1;
            }
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            Button c = sender as Button;
            if (c != null)
            {
                c.ForeColor = MainAsphaltForm.PrimaryButtonColor;
                c.ImageIndex = 0;
            }
        }

        private void SetTempSetButtonClick(object sender, EventArgs e)
        {
            this.setButton.Enabled = false;
            SetInstrumentTemperature();
            this.setButton.Enabled = true;
        }

        private void Link_AsphaltTemperatureSetPoint_E_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                SetInstrumentTemperature();
                e.Handled = true;
            }
        }

        private void SetInstrumentTemperature()
        {
            this.ScalarPanelHelper.ControlToData(Link_AsphaltTemperatureSetPoint_E);

            if (string.IsNullOrEmpty(this.errorProvider.GetError(Link_AsphaltTemperatureSetPoint_E)))
            {
                Handler.Action(AsphaltUtilityType.SetTemperature);
            }
        }

        /// <summary>
        /// Called after the host AsphaltInterface has connected to the instrument
        /// </summary>
        public void Initialize()
        {
            if (Handler.Instrument.IsOnline)
            {
                Handler.InstrumentControllers.TemperatureControl.TemperatureSystemChanged += TemperatureControl_TemperatureSystemChanged;
                Handler.InstrumentControllers.GapControl.GapMovingStateChanged += GapControl_GapMovingStateChanged;
            }
        }

        private void InitializePanelHelper()
        {
            if (Handler != null)
            {
                this.ScalarPanelHelper = PanelHelper.InitializePanelHelper(panelResetTemperature, Handler.FormScalars.ScalarPool, this, this.errorProvider, false, true);
                this.ScalarPanelHelper.ControlsInError.ControlsInErrorChanged += ScalarPanelHelperControlsInErrorChanged;
            }
        }

        private delegate void NoParametersDelegate();

        private void EnableControls()
        {
            if (!IsDisposed)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new NoParametersDelegate(EnableControls));
                    return;
                }
                if (Handler != null)
                {
                    bool runningTest = Handler.IsRunning && IsOnline;
                    zeroGapButton.Enabled = !runningTest && !GetIsHeadMoving();
                    startUpButton.Enabled = !runningTest;
                    shutDownButton.Enabled = !runningTest;

                    bool underwaterTempSystem = IsOnline && (Handler.InstrumentControllers.TemperatureControl.CurrentTemperatureSystem == TemperatureSystem.Underwater);
                    bool canDoWaterSystemActivities = !runningTest && underwaterTempSystem;
                    fillBathButton.Visible = underwaterTempSystem;
                    fillBathButton.Enabled = canDoWaterSystemActivities;
                    drainBathButton.Visible = underwaterTempSystem;
                    drainBathButton.Enabled = canDoWaterSystemActivities;

                    bool setTemperatureButtonEnabled = string.IsNullOrEmpty(this.errorProvider.GetError(Link_AsphaltTemperatureSetPoint_E));
                    Link_AsphaltTemperatureSetPoint_E.Enabled = !runningTest;
                    sendTemperatureButton.Enabled = !runningTest && setTemperatureButtonEnabled && HasTemperatureSystem;

                    oldFilePrintoutButton.Enabled = !runningTest;
                }
            }
        }

        private bool GetIsHeadMoving()
        {
            bool result = false;

            HeadMovingState headMovingState;
            bool lowerIsInProgress, lowerIsInvalid, raiseIsInProgress, raiseIsInvalid, isNulling;
            if (IsOnline && Handler.InstrumentControllers.GapControl.GetState(out headMovingState, out lowerIsInProgress, out lowerIsInvalid, out raiseIsInProgress, out raiseIsInvalid, out isNulling))
            {
                result = (headMovingState & HeadMovingState.Moving) != 0;
            }

            return result;
        }

        private void DisposeMain()
        {
            if (Handler != null)
            {
                Handler.UtilityTypeChanged -= HandlerUtilityTypeChanged;
                Handler.ActionCompleted -= HandlerActionCompleted;
                
                if (Handler.Instrument.IsOnline)
                {
                    Handler.InstrumentControllers.TemperatureControl.TemperatureSystemChanged -= TemperatureControl_TemperatureSystemChanged;
                    Handler.InstrumentControllers.GapControl.GapMovingStateChanged -= GapControl_GapMovingStateChanged;
                }

                Handler = null;
            }

            if (ScalarPanelHelper != null)
            {
                this.ScalarPanelHelper.ControlsInError.ControlsInErrorChanged -= ScalarPanelHelperControlsInErrorChanged;
                this.ScalarPanelHelper.Dispose();
                this.ScalarPanelHelper = null;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.zeroGapButton.Click -= ButtonClicked;
                this.zeroGapButton.MouseEnter -= button_MouseEnter;
                this.zeroGapButton.MouseLeave -= button_MouseLeave;

                this.fillBathButton.Click -= ButtonClicked;
                this.fillBathButton.MouseEnter -= button_MouseEnter;
                this.fillBathButton.MouseLeave -= button_MouseLeave;

                this.sendTemperatureButton.Click -= ButtonClicked;
                this.sendTemperatureButton.MouseEnter -= button_MouseEnter;
                this.sendTemperatureButton.MouseLeave -= button_MouseLeave;

                this.drainBathButton.Click -= ButtonClicked;
                this.drainBathButton.MouseEnter -= button_MouseEnter;
                this.drainBathButton.MouseLeave -= button_MouseLeave;

                this.oldFilePrintoutButton.Click -= ButtonClicked;
                this.oldFilePrintoutButton.MouseEnter -= button_MouseEnter;
                this.oldFilePrintoutButton.MouseLeave -= button_MouseLeave;

                Load -= UtilitiesPanelLoad;
            }

            DisposeMain();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UtilitiesPanel));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelResetTemperature = new System.Windows.Forms.Panel();
            this.setButton = new System.Windows.Forms.Button();
            this.Link_AsphaltTemperatureSetPoint_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltTemperatureSetPoint_U = new System.Windows.Forms.Label();
            this.zeroGapButton = new System.Windows.Forms.Button();
            this.ZeroGapImageList = new System.Windows.Forms.ImageList(this.components);
            this.fillBathButton = new System.Windows.Forms.Button();
            this.FillBathImageList = new System.Windows.Forms.ImageList(this.components);
            this.sendTemperatureButton = new System.Windows.Forms.Button();
            this.SetTempImageList = new System.Windows.Forms.ImageList(this.components);
            this.drainBathButton = new System.Windows.Forms.Button();
            this.DrainBathImageList = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.aboutButton = new System.Windows.Forms.Button();
            this.AboutImageList = new System.Windows.Forms.ImageList(this.components);
            this.oldFilePrintoutButton = new System.Windows.Forms.Button();
            this.FilePrintoutButtonImageList = new System.Windows.Forms.ImageList(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.HelpImageList = new System.Windows.Forms.ImageList(this.components);
            this.startUpButton = new System.Windows.Forms.Button();
            this.StartupImageList = new System.Windows.Forms.ImageList(this.components);
            this.shutDownButton = new System.Windows.Forms.Button();
            this.ShutDownImageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelResetTemperature.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panelResetTemperature
            //
            resources.ApplyResources(this.panelResetTemperature, "panelResetTemperature");
            this.panelResetTemperature.Controls.Add(this.setButton);
            this.panelResetTemperature.Controls.Add(this.Link_AsphaltTemperatureSetPoint_E);
            this.panelResetTemperature.Controls.Add(this.Link_AsphaltTemperatureSetPoint_U);
            this.panelResetTemperature.Name = "panelResetTemperature";
            // 
            // setButton
            // 
            this.setButton.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.ForeColor = System.Drawing.Color.White;
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = false;
            this.setButton.Click += new System.EventHandler(this.SetTempSetButtonClick);
            // 
            // Link_AsphaltTemperatureSetPoint_E
            //
            resources.ApplyResources(this.Link_AsphaltTemperatureSetPoint_E, "Link_AsphaltTemperatureSetPoint_E");
            this.Link_AsphaltTemperatureSetPoint_E.Name = "Link_AsphaltTemperatureSetPoint_E";
            this.Link_AsphaltTemperatureSetPoint_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Link_AsphaltTemperatureSetPoint_E_KeyPress);
            //
            // Link_AsphaltTemperatureSetPoint_U
            //
            resources.ApplyResources(this.Link_AsphaltTemperatureSetPoint_U, "Link_AsphaltTemperatureSetPoint_U");
            this.Link_AsphaltTemperatureSetPoint_U.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Link_AsphaltTemperatureSetPoint_U.Name = "Link_AsphaltTemperatureSetPoint_U";
            // 
            // zeroGapButton
            //
            resources.ApplyResources(this.zeroGapButton, "zeroGapButton");
            this.zeroGapButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.zeroGapButton.FlatAppearance.BorderSize = 0;
            this.zeroGapButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.zeroGapButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.zeroGapButton.ImageList = this.ZeroGapImageList;
            this.zeroGapButton.Name = "zeroGapButton";
            this.zeroGapButton.Tag = "ZeroGap";
            this.zeroGapButton.UseVisualStyleBackColor = true;
            this.zeroGapButton.Click += new System.EventHandler(this.ButtonClicked);
            this.zeroGapButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.zeroGapButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // ZeroGapImageList
            // 
            this.ZeroGapImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ZeroGapImageList, "ZeroGapImageList");
            this.ZeroGapImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // fillBathButton
            //
            resources.ApplyResources(this.fillBathButton, "fillBathButton");
            this.fillBathButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.fillBathButton.FlatAppearance.BorderSize = 0;
            this.fillBathButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.fillBathButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.fillBathButton.ImageList = this.FillBathImageList;
            this.fillBathButton.Name = "fillBathButton";
            this.fillBathButton.Tag = "FillBath";
            this.fillBathButton.UseVisualStyleBackColor = true;
            this.fillBathButton.Click += new System.EventHandler(this.ButtonClicked);
            this.fillBathButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.fillBathButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // FillBathImageList
            // 
            this.FillBathImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.FillBathImageList, "FillBathImageList");
            this.FillBathImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // sendTemperatureButton
            //
            resources.ApplyResources(this.sendTemperatureButton, "sendTemperatureButton");
            this.sendTemperatureButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.sendTemperatureButton.FlatAppearance.BorderSize = 0;
            this.sendTemperatureButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.sendTemperatureButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.sendTemperatureButton.ImageList = this.SetTempImageList;
            this.sendTemperatureButton.Name = "sendTemperatureButton";
            this.sendTemperatureButton.Tag = "SetTemperature";
            this.sendTemperatureButton.UseVisualStyleBackColor = true;
            this.sendTemperatureButton.Click += new System.EventHandler(this.ButtonClicked);
            this.sendTemperatureButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.sendTemperatureButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // SetTempImageList
            // 
            this.SetTempImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.SetTempImageList, "SetTempImageList");
            this.SetTempImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // drainBathButton
            //
            resources.ApplyResources(this.drainBathButton, "drainBathButton");
            this.drainBathButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.drainBathButton.FlatAppearance.BorderSize = 0;
            this.drainBathButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.drainBathButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.drainBathButton.ImageList = this.DrainBathImageList;
            this.drainBathButton.Name = "drainBathButton";
            this.drainBathButton.Tag = "DrainBath";
            this.drainBathButton.UseVisualStyleBackColor = true;
            this.drainBathButton.Click += new System.EventHandler(this.ButtonClicked);
            this.drainBathButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.drainBathButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // DrainBathImageList
            // 
            this.DrainBathImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.DrainBathImageList, "DrainBathImageList");
            this.DrainBathImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.aboutButton, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.oldFilePrintoutButton, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.panelResetTemperature, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.drainBathButton, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.sendTemperatureButton, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.fillBathButton, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.zeroGapButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.helpButton, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.startUpButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.shutDownButton, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // aboutButton
            //
            resources.ApplyResources(this.aboutButton, "aboutButton");
            this.aboutButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.aboutButton.FlatAppearance.BorderSize = 0;
            this.aboutButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.aboutButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.aboutButton.ImageList = this.AboutImageList;
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.Tag = "About";
            this.aboutButton.UseVisualStyleBackColor = true;
            this.aboutButton.Click += new System.EventHandler(this.AboutButtonClicked);
            this.aboutButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.aboutButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // AboutImageList
            // 
            this.AboutImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.AboutImageList, "AboutImageList");
            this.AboutImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // oldFilePrintoutButton
            // 
            resources.ApplyResources(this.oldFilePrintoutButton, "oldFilePrintoutButton");
            this.oldFilePrintoutButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.oldFilePrintoutButton.FlatAppearance.BorderSize = 0;
            this.oldFilePrintoutButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.oldFilePrintoutButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.oldFilePrintoutButton.ImageList = this.FilePrintoutButtonImageList;
            this.oldFilePrintoutButton.Name = "oldFilePrintoutButton";
            this.oldFilePrintoutButton.Tag = "OldFilePrintout";
            this.oldFilePrintoutButton.UseVisualStyleBackColor = true;
            this.oldFilePrintoutButton.Click += new System.EventHandler(this.ButtonClicked);
            this.oldFilePrintoutButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.oldFilePrintoutButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // FilePrintoutButtonImageList
            // 
            this.FilePrintoutButtonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.FilePrintoutButtonImageList, "FilePrintoutButtonImageList");
            this.FilePrintoutButtonImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.helpButton.FlatAppearance.BorderSize = 0;
            this.helpButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.helpButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.helpButton.ImageList = this.HelpImageList;
            this.helpButton.Name = "helpButton";
            this.helpButton.Tag = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClicked);
            this.helpButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.helpButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // HelpImageList
            // 
            this.HelpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.HelpImageList, "HelpImageList");
            this.HelpImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // startUpButton
            //
            resources.ApplyResources(this.startUpButton, "startUpButton");
            this.startUpButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.startUpButton.FlatAppearance.BorderSize = 0;
            this.startUpButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.startUpButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.startUpButton.ImageList = this.StartupImageList;
            this.startUpButton.Name = "startUpButton";
            this.startUpButton.Tag = "StartUp";
            this.startUpButton.UseVisualStyleBackColor = true;
            this.startUpButton.Click += new System.EventHandler(this.ButtonClicked);
            this.startUpButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.startUpButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // StartupImageList
            // 
            this.StartupImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.StartupImageList, "StartupImageList");
            this.StartupImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // shutDownButton
            //
            resources.ApplyResources(this.shutDownButton, "shutDownButton");
            this.shutDownButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.shutDownButton.FlatAppearance.BorderSize = 0;
            this.shutDownButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.shutDownButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.shutDownButton.ImageList = this.ShutDownImageList;
            this.shutDownButton.Name = "shutDownButton";
            this.shutDownButton.Tag = "ShutDown";
            this.shutDownButton.UseVisualStyleBackColor = true;
            this.shutDownButton.Click += new System.EventHandler(this.ButtonClicked);
            this.shutDownButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.shutDownButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // ShutDownImageList
            // 
            this.ShutDownImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ShutDownImageList, "ShutDownImageList");
            this.ShutDownImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "UtilitiesPanel";
            this.Load += new System.EventHandler(this.UtilitiesPanelLoad);
            this.VisibleChanged += new System.EventHandler(this.UtilitiesPanel_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelResetTemperature.ResumeLayout(false);
            this.panelResetTemperature.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
