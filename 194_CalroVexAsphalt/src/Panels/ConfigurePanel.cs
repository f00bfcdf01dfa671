/*
 * Hosts the configuration screen: a top menu of buttons leads to pages for application settings,
 * reports, temperature calibration, tests, common settings, tests to display, calibration
 * intervals and geometries. The tab control is never shown. Its pages only store the page
 * contents, and the first control of the chosen page is moved into this panel and held in
 * SelectedControl until another page is picked. Navigation comes from button clicks and from the
 * handler's SelectionChanged event. Before content is swapped out, it is saved through
 * IConfigurationPanelSave. Application settings are written to AsphaltSettings when that page is
 * left, or when the panel is disposed.
 */
namespace CalroVex.Asphalt.Panels
{
    #region Header Includes
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using CalroVex.Asphalt.Definitions;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;
using CalroVex.UIComponents;
using AsphaltAdd;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;
    #endregion

    /// <summary>
    /// Allows user to set calibration and other global configuration settings.
    /// </summary>
    public class ConfigurePanel : UserControl
    {
        #region Constructor, Destructor

        /// <summary>
        /// Designer constructor: only builds the controls, so Handler and CalibrateHandler stay
        /// null and no handler or main-form events are subscribed.
        /// </summary>
        public ConfigurePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the constructor used in the actual app.
        /// </summary>
        /// <param name="handler">the program's configuration handler</param>
        public ConfigurePanel(AsphaltConfigure handler)
        {
            // Handler is assigned before InitializeComponent and before any event hookup, so every
            // handler wired below can rely on it.
            Handler = handler;
            InitializeComponent();
            // Each image list gets the primary-colour image first and the hover-colour image
            // second; button_MouseEnter and button_MouseLeave switch ImageIndex between 1 and 0
            // and depend on this order.
            imageList2.Images.Add(AsphaltButton.GetAsphaltButton("OriginalBinder", MainAsphaltForm.PrimaryButtonColor));
            imageList2.Images.Add(AsphaltButton.GetAsphaltButton("OriginalBinder", MainAsphaltForm.HoverButtonColor));
            selectButton1.ImageIndex = 0;
            this.selectButton1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList1.Images.Add(AsphaltButton.GetAsphaltButton("CannonStandard", MainAsphaltForm.PrimaryButtonColor));
            imageList1.Images.Add(AsphaltButton.GetAsphaltButton("CannonStandard", MainAsphaltForm.HoverButtonColor));
            selectButton4.ImageIndex = 0;
            this.selectButton4.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList3.Images.Add(AsphaltButton.GetAsphaltButton("RTFOResidue", MainAsphaltForm.PrimaryButtonColor));
            imageList3.Images.Add(AsphaltButton.GetAsphaltButton("RTFOResidue", MainAsphaltForm.HoverButtonColor));
            selectButton2.ImageIndex = 0;
            this.selectButton2.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList4.Images.Add(AsphaltButton.GetAsphaltButton("HighStress", MainAsphaltForm.PrimaryButtonColor));
            imageList4.Images.Add(AsphaltButton.GetAsphaltButton("HighStress", MainAsphaltForm.HoverButtonColor));
            selectButton5.ImageIndex = 0;
            this.selectButton5.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList5.Images.Add(AsphaltButton.GetAsphaltButton("PAVResidue", MainAsphaltForm.PrimaryButtonColor));
            imageList5.Images.Add(AsphaltButton.GetAsphaltButton("PAVResidue", MainAsphaltForm.HoverButtonColor));
            selectButton3.ImageIndex = 0;
            this.selectButton3.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList6.Images.Add(AsphaltButton.GetAsphaltButton("HighStressRepeated", MainAsphaltForm.PrimaryButtonColor));
            imageList6.Images.Add(AsphaltButton.GetAsphaltButton("HighStressRepeated", MainAsphaltForm.HoverButtonColor));
            selectButton6.ImageIndex = 0;
            this.selectButton6.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            imageList7.Images.Add(AsphaltButton.GetAsphaltButton("LASTest", MainAsphaltForm.PrimaryButtonColor));
            imageList7.Images.Add(AsphaltButton.GetAsphaltButton("LASTest", MainAsphaltForm.HoverButtonColor));
            selectButton7.ImageIndex = 0;
            this.selectButton7.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            SizeChanged += this.PanelSizeChanged;

            // Lets other code drive navigation by raising SelectionChanged with a tab index;
            // DisposeMain unsubscribes it.
            Handler.SelectionChanged += this.Handler_SelectionChanged;

            configureReportsPanel1.Handler = handler;
            configureTestsToDisplayPanel1.Handler = handler;
            configureAllTestsPanel1.Handler = handler;
            configureThermistorParametersPanel1.Handler = handler;
            configureGeometrySettingsPanel1.Handler = handler;

            // Moving the tab control 5 pixels left and 28 up, and growing it by the same amounts,
            // pushes its tab headers outside the visible area.
            tabControl1.Location = new Point(-5, -28);
            tabControl1.Size = new Size(tabControl1.Width + 10, tabControl1.Height + 28);

            // ConfigurePanelSizeChanged clips the tab control to its display rectangle on each
            // resize, which hides the borders the offset above leaves.
            this.SizeChanged += ConfigurePanelSizeChanged;

            // The tests-to-show subscription and the calibration handler only exist when the main
            // form is a MainAsphaltForm; otherwise CalibrateHandler stays null.
            if (CalroVex.Utils.MainApp.App.MainForm is MainAsphaltForm mainForm)
            {
                mainForm.ActivitiesHandler.TestsToShowChanged += TestsToShowChanged;
                CalibrateHandler = mainForm.ActivitiesHandler.AsphaltCalibrate;
                configureCalibrationIntervalsPanel.CalibrateHandler = CalibrateHandler;
            }

            textBoxDefaultTemplate.Text = AsphaltSettings.FileTemplate;
            textBoxDefaultPath.Text = AsphaltSettings.DefaultPath;

            textBoxRunNumber.Text = AsphaltSettings.RunNumber.ToString(CultureInfo.CurrentCulture);

            // The stored path may contain the %AppData% token, which is shown expanded to the
            // common application data folder. Because the expanded text then differs from the
            // stored value, leaving the application page writes the expanded path back to
            // AsphaltSettings.
            if (AsphaltSettings.DefaultPath.Contains(@"%AppData%"))
            {
                textBoxDefaultPath.Text = textBoxDefaultPath.Text.Replace(@"%AppData%",
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            }

            checkBoxDisableAcrossLabelView.Checked = AsphaltSettings.DisableAcrossLabView;
            // The tab control stays hidden for good; page contents are shown by moving them into
            // this panel in Handler_SelectionChanged and OnButtonPress.
            tabControl1.Visible = false;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Does the same swap as OnButtonPress, but skips saving the outgoing control and always
        /// shows the back button with Tag -1, so Back returns through Handler.Back().
        /// </summary>
        private void Handler_SelectionChanged(object sender, EventArgs e)
        {
            if (!(e is SelectEventArgs selectEventArgs)) return;
            // int.Parse throws on a tag that is not an integer; an index outside the page range is
            // ignored and nothing changes.
            int nextTabPageIndex = int.Parse(selectEventArgs.Tag);
            if (tabControl1.TabCount > nextTabPageIndex && nextTabPageIndex >= 0)
            {
                // A ConfigureTestPanel is built per visit in OnTestSettings, so it is disposed.
                // Any other control is borrowed from the current tab page and is put back there
                // before the selection moves.
                Controls.Remove(SelectedControl);
                if (SelectedControl is ConfigureTestPanel)
                    SelectedControl.Dispose();
                else
                    tabControl1.SelectedTab.Controls.Add(SelectedControl);
                tabControl1.SelectedTab = tabControl1.TabPages[nextTabPageIndex];
                // The new page's first control is taken out of the page and hosted directly in
                // this panel, which is where the user sees it.
                SelectedControl = tabControl1.SelectedTab.Controls[0];
                tabControl1.SelectedTab.Controls.Remove(SelectedControl);
                Controls.Add(SelectedControl);
                backButton.Tag = -1;
                backButton.Visible = true;
            }
        }

        /// <summary>
        /// Configuration handler passed to every sub-panel; null with the designer constructor and
        /// after DisposeMain.
        /// </summary>
        private AsphaltConfigure Handler { get; set; }
        private AsphaltCalibrate CalibrateHandler { get; set; }

        /// <summary>
        /// Shared tear-down, called from Dispose. It saves and releases the visible content,
        /// commits application settings if that page is current, and unhooks events.
        /// _alreadyDisposed makes the second and later calls do only the main-form unsubscription
        /// and clear Handler.
        /// </summary>
        private void DisposeMain()
        {
            if ((CalroVex.Utils.MainApp.App.MainForm as MainAsphaltForm) is MainAsphaltForm mainForm)
            {
                mainForm.ActivitiesHandler.TestsToShowChanged -= TestsToShowChanged;
            }

            if (!_alreadyDisposed)
            {
                if (tabControl1 != null && tabControl1.SelectedIndex >= 0 && tabControl1.SelectedIndex < tabControl1.TabPages.Count)
                {
                    Controls.Remove(SelectedControl);
                    if (SelectedControl is ConfigureTestPanel)
                    {
                        // Test settings are saved before the panel is disposed; a borrowed control
                        // is returned to its page first, so LeavePanel can find it as that page's
                        // first control when it is the page's only control.
                        SaveConfigurationSettingsIfChanged(SelectedControl);
                        SelectedControl.Dispose();
                    }
                    else
                        tabControl1.SelectedTab.Controls.Add(SelectedControl);
                    SelectedControl = null;

                    TabPage tabPage = tabControl1.TabPages[tabControl1.SelectedIndex];
                    LeavePanel(tabPage);
                    // The Leave event of the application page may not fire during disposal, so its
                    // settings are committed explicitly here.
                    if (tabPage.Name.Equals("tabPageApplication", StringComparison.Ordinal))
                    {
                        OnLeaveApplicationPanel(this, EventArgs.Empty);
                    }
                }

                SizeChanged -= this.PanelSizeChanged;
                if (Handler != null)
                    Handler.SelectionChanged -= Handler_SelectionChanged;
            }
            _alreadyDisposed = true;
            Handler = null;
        }

        /// <summary>
        /// Fires for programmatic selection too; the back button is hidden only when page 0, the
        /// top menu, is being selected.
        /// </summary>
        private void OnTabControlSelecting(object sender, TabControlCancelEventArgs e)
        {
            backButton.Visible = e.TabPageIndex != 0; 
        }

        ////click left navigation buttons
        void OnButtonPress(object sender, EventArgs e)
        {
            if (!(sender is Control control)) return;
            // A tag that does not parse leaves the index at 0, which is the top menu page. The
            // bubble buttons carry page indices; for example, Tag "10" opens the geometries page
            // and "1" the application page.
            Int32.TryParse(((Control) sender).Tag.ToString(), out int nextTabPageIndex);

            // Tag -1 on the back button means the top-level return, which is handed to the
            // configuration handler rather than done here.
            if (control == backButton && nextTabPageIndex < 0)
            {
                Handler.Back();
                return;
            }

            // select new page ONLY if we have a page for index specified.
            if (tabControl1.TabCount > nextTabPageIndex && nextTabPageIndex >= 0)
            {
                if (nextTabPageIndex == TestSelectionIndex) // This is the  "Tests" tab
                    (CalroVex.Utils.MainApp.App.MainForm as MainAsphaltForm).Message = Properties.Resources.MessageConfigure;

                Controls.Remove(SelectedControl);
                // Unlike Handler_SelectionChanged, the outgoing control is saved before it is
                // disposed or returned to its page.
                SaveConfigurationSettingsIfChanged(SelectedControl);
                if (SelectedControl is ConfigureTestPanel)
                    SelectedControl.Dispose();
                else
                    tabControl1.SelectedTab.Controls.Add(SelectedControl);
                tabControl1.SelectedTab = tabControl1.TabPages[nextTabPageIndex];
                SelectedControl = tabControl1.SelectedTab.Controls[0];
                tabControl1.SelectedTab.Controls.Remove(SelectedControl);
                Controls.Add(SelectedControl);
                // After any page change, the back button defaults to leaving through
                // Handler.Back(); OnTestSettings overrides this to 4.
                backButton.Tag = -1;
            }
        }

        /// <summary>
        /// Switches a test button to the hover colour and the second image in its list.
        /// </summary>
        void button_MouseEnter(object sender, EventArgs e)
        {
            (sender as Button).ForeColor = MainAsphaltForm.HoverButtonColor;
            (sender as Button).ImageIndex = 1;
        }

        void button_MouseLeave(object sender, EventArgs e)
        {
            (sender as Button).ForeColor = MainAsphaltForm.PrimaryButtonColor;
            (sender as Button).ImageIndex = 0;
        }

        // Request the configuration panel of a specific test panel..
        void OnTestSettings(object sender, EventArgs e)
        {
            Control control = (Control)sender;

            if (!(control is null))
            {
                TestDefinition test = AsphaltActivities.FindTestDefinition(control.Tag.ToString());
                if (!(test is null) && !(Handler is null))
                {
                    TestDefinition selectedTest = test;
                    if (TestHelper.HasConfigurationForm(selectedTest))
                    {
                        Handler.CurrentTest = selectedTest;
                        Control c = new ConfigureTestPanel(Handler, selectedTest);
                        c.Dock = DockStyle.Fill;
                        Controls.Remove(SelectedControl);
                        // The individual-tests content goes back to its page, which stays selected
                        // while the test panel is shown.
                        tabControl1.SelectedTab.Controls.Add(SelectedControl);
                        SelectedControl = c;
                        Controls.Add(SelectedControl);
                        // Back now carries index 4, so the next back press returns to the test
                        // list through OnButtonPress, which saves and disposes this
                        // ConfigureTestPanel.
                        backButton.Tag = TestSelectionIndex;
                    }
                }
            }
        }

        void OnLayout(object sender, LayoutEventArgs e)
        {
        }

        /// <summary>
        /// Writes each application setting only if it changed. The path is also checked for invalid
        /// characters, and the run number must pass validation. For example, "12" is stored if the
        /// setting is not already 12, while "0" and "abc" are kept out.
        /// </summary>
        private void OnLeaveApplicationPanel(object sender, EventArgs e)
        {
            if (IsValidFileName(textBoxDefaultPath.Text)
              && (textBoxDefaultPath.Text != AsphaltSettings.DefaultPath))
            {
                AsphaltSettings.DefaultPath = textBoxDefaultPath.Text;
            }

            if (textBoxDefaultTemplate.Text != AsphaltSettings.FileTemplate)
            {
                AsphaltSettings.FileTemplate = textBoxDefaultTemplate.Text;
            }

            // ValidateRunNumber returns an empty string only for a parsed value of at least 1, so
            // the value is at least 1 whenever this condition passes.
            if ((String.IsNullOrEmpty(ValidateRunNumber(out int intValidatedValue))
            && (intValidatedValue > 0)
            && (AsphaltSettings.RunNumber != intValidatedValue)))
            {
                AsphaltSettings.RunNumber = intValidatedValue; //Save run number change
            }
        }

        private void TabPageLeave(object sender, EventArgs e)
        {
            LeavePanel(sender as Control);
        }

        /// <summary>
        /// Saves only the first control of the given page, and only if it implements
        /// IConfigurationPanelSave; a null or empty page does nothing.
        /// </summary>
        private static void LeavePanel(Control tabPage)
        {
            if (tabPage != null && tabPage.Controls.Count > 0)
            {
                Control ctrl = tabPage.Controls[0];
                SaveConfigurationSettingsIfChanged(ctrl);                
            }
        }

        /// <summary>
        /// The panel decides whether anything changed; controls without the interface, and null,
        /// are ignored.
        /// </summary>
        private static void SaveConfigurationSettingsIfChanged(Control configurationPanel)
        {
            if (configurationPanel != null)
            {
                if (configurationPanel is IConfigurationPanelSave saveConfigurationPanelSettings)
                {
                    saveConfigurationPanelSettings.SaveConfigurationSettingsIfChanged();
                }
            }
        }

        /// <summary>
        /// Writes to AsphaltSettings at once on each change, unlike the text fields, which wait
        /// until the page is left.
        /// </summary>
        void OnDisableAcrossLabViewChanged(object sender, EventArgs e)
        {
            AsphaltSettings.DisableAcrossLabView = checkBoxDisableAcrossLabelView.Checked;
        }

        void AddTokenClick(object sender, EventArgs e)
        {
            // The token dialog is given the template text box to edit, and it is modal and
            // disposed when closed.
            using (TokenDialog dlg = new TokenDialog(textBoxDefaultTemplate, (FileTokenHelper)null))
            {
                dlg.ShowDialog(this);
            }
        }

        void SetDirectoryClick(object sender, EventArgs e)
        {
            TAFolderBrowser dlg = new TAFolderBrowser();
            // The getter resolves a default-result provider and passes it the dialog's initial
            // directory; the dialog call receives it as a way to get a result and directory.
            Func<(DialogResult, string)> selectedDirectoryGetter =
                () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance
                    .Get()
                    .Get<IRheology_AR_FastTrack_ModalDialogDefaultResultProvider>()
                    .Asphalt_Panels_ConfigurePanel_GetDefaultDirectory(dlg.InitialDirectory);
            // Only an OK result changes the text box; the new path reaches AsphaltSettings later,
            // in OnLeaveApplicationPanel.
            if (dlg.ShowDialogTAFolderBrowser(selectedDirectoryGetter) != DialogResult.OK)
                return;
            textBoxDefaultPath.Text = dlg.SelectedDirectory;
        }

        /// <summary>
        /// Keeps the individual test buttons in line with the tests chosen for display.
        /// </summary>
        void TestsToShowChanged(object sender, EventArgs e)
        {
            SetTestEditButtons();
        }       

        void ConfigurePanelSizeChanged(object sender, EventArgs e)
        {
            if (tabControl1 != null)
            {
                tabControl1.Region = new Region(tabControl1.DisplayRectangle);
            }
        }

        /// <summary>
        /// Keeps the back button centred horizontally as the panel resizes.
        /// </summary>
        void PanelSizeChanged(object sender, EventArgs e)
        {
            PanelHelper.CenterControlInX(backButton, this);
        }

        /// <summary>
        /// Shows or clears an error icon but never sets e.Cancel, so focus can still leave a bad
        /// path; the save step does its own check.
        /// </summary>
        void DefaultPathValidating(object sender, CancelEventArgs e)
        {
            bool isValid = IsValidFileName(textBoxDefaultPath.Text);
            errorProvider1.SetError(textBoxDefaultPath, (isValid ? string.Empty : Properties.Resources.InvalidPath));
        }

        void DefaultTemplateValidating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Checks only for characters .NET treats as invalid in a path; it does not test whether
        /// the path exists, and an empty string passes.
        /// </summary>
        static bool IsValidFileName(string fileName)
        {
            return fileName.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        /// <summary>
        /// Shows the validation message next to the run number box, or clears it when the text is
        /// valid; focus is never blocked.
        /// </summary>
        void RunNumberValidating(object sender, CancelEventArgs e)
        {
            string errorString = ValidateRunNumber(out int value);

            errorProvider1.SetError(textBoxRunNumber, errorString);
        }

        /// <summary>
        /// Returns an empty string when valid, otherwise a resource message: text that is not an
        /// integer in the current culture gives EnterNumber, and a value of 0 or less gives
        /// EnterPositiveNumber.
        /// </summary>
        private string ValidateRunNumber(out int runNumber)
        {
            string errorString = string.Empty;
            if (!Int32.TryParse(textBoxRunNumber.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out runNumber))
                errorString = Properties.Resources.EnterNumber;
            else if (runNumber <= 0)
                errorString = Properties.Resources.EnterPositiveNumber;
            return errorString;
        }

        /// <summary>
        /// The button list is built here, so any TestsToShowChanged events raised before Load find
        /// _testEditButtons null and are ignored.
        /// </summary>
        void ConfigurePanelLoad(object sender, EventArgs e)
        {
            groupBox1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            groupBox2.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            configureReportsPanel1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton6.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton7.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton3.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton5.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton2.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton4.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.selectButton1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            configureTestsToDisplayPanel1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            InitializeTestEditButtonSupport();
            SetTestEditButtons();
        }

        private void InitializeTestEditButtonSupport()
        {
            _testEditButtons = new List<Button> { selectButton1, selectButton2, selectButton3, selectButton4, selectButton5, selectButton6, selectButton7 };
            SetTestEditButtons();
        }

        /// <summary>
        /// Shows each test button only when AsphaltActivities says the test named in its Tag should
        /// be shown; index moves in step with the foreach loop.
        /// </summary>
        private void SetTestEditButtons()
        {
            if (_testEditButtons != null)
            {
                int index = 0;
                foreach (Button button in _testEditButtons)
                {
                    if (AsphaltActivities.GetShouldShowTest(button.Tag.ToString()))
                    {
                        _testEditButtons[index].Visible = true;
                    }
                    else
                    {
                        _testEditButtons[index].Visible = false;
                    }
                    index++;
                }
            }
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Matches tabPageIndividualTests, the fifth page added to tabControl1; the back button
        /// carries it while a test panel is open.
        /// </summary>
        private const int TestSelectionIndex = 4; //index of the individual tests tab
        /// <summary>
        /// Matches tabPageGenericTest, the sixth page added to tabControl1.
        /// </summary>
        private const int TestTabIndex = 5;

        //this is the control which is displays in td tab page area.
        private Control SelectedControl = null;
        /// <summary>
        /// Null until ConfigurePanelLoad builds it.
        /// </summary>
        private List<Button> _testEditButtons;
        #endregion

        /// <summary>
        /// Designer components go first, then DisposeMain returns or disposes the hosted content,
        /// then the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            DisposeMain();
            base.Dispose(disposing);
        }

        #region Form Designer

        /// <summary>
        /// Set by DisposeMain so that the save and unhook steps run only once.
        /// </summary>
        private Boolean _alreadyDisposed;

        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurePanel));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageTop = new System.Windows.Forms.TabPage();
            this.buttonPanelMaster = new CalroVex.Misc.CustomControls.ButtonGridPanel();
            this.bubbleBarButton13 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton14 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton15 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton11 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton2 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton12 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton16 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.bubbleBarButton1 = new CalroVex.Misc.CustomControls.BubbleBarButton();
            this.promptSelectLabel = new CalroVex.Misc.CustomControls.FlashingLabel();
            this.tabPageApplication = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonPathDialog = new System.Windows.Forms.Button();
            this.buttonTokens = new System.Windows.Forms.Button();
            this.textBoxDefaultTemplate = new CalroVex.Utils.CWindowsFileEditPath();
            this.textBoxDefaultPath = new CalroVex.Utils.CWindowsFileEditPath();
            this.textBoxRunNumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxDisableAcrossLabelView = new System.Windows.Forms.CheckBox();
            this.tabPageReports = new System.Windows.Forms.TabPage();
            this.configureReportsPanel1 = new CalroVex.Asphalt.Panels.ConfigureReportsPanel();
            this.tabPageTempCalibration = new System.Windows.Forms.TabPage();
            this.configureThermistorParametersPanel1 = new CalroVex.Asphalt.Panels.ConfigureTemperatureCalibrationPanel();
            this.tabPageIndividualTests = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.selectButton6 = new System.Windows.Forms.Button();
            this.selectButton7 = new System.Windows.Forms.Button();
            this.imageList6 = new System.Windows.Forms.ImageList(this.components);
            this.imageList7 = new System.Windows.Forms.ImageList(this.components);
            this.selectButton3 = new System.Windows.Forms.Button();
            this.imageList5 = new System.Windows.Forms.ImageList(this.components);
            this.selectButton5 = new System.Windows.Forms.Button();
            this.imageList4 = new System.Windows.Forms.ImageList(this.components);
            this.selectButton2 = new System.Windows.Forms.Button();
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.selectButton4 = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.selectButton1 = new System.Windows.Forms.Button();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.tabPageGenericTest = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageTests = new System.Windows.Forms.TabPage();
            this.buttonGridPanel3 = new CalroVex.Misc.CustomControls.ButtonGridPanel();
            this.flashingLabel3 = new CalroVex.Misc.CustomControls.FlashingLabel();
            this.tabPageCommon = new System.Windows.Forms.TabPage();
            this.configureAllTestsPanel1 = new CalroVex.Asphalt.Panels.ConfigureAllTestsPanel();
            this.tabPageTestsToDisplay = new System.Windows.Forms.TabPage();
            this.configureTestsToDisplayPanel1 = new CalroVex.Asphalt.Panels.ConfigureTestsToDisplayPanel();
            this.tabPageCalibrationIntervals = new System.Windows.Forms.TabPage();
            this.configureCalibrationIntervalsPanel = new CalroVex.Asphalt.Panels.ConfigureCalibrationIntervalsPanel();
            this.tabPageGeometries = new System.Windows.Forms.TabPage();
            this.configureGeometrySettingsPanel1 = new CalroVex.Asphalt.Panels.ConfigureGeometrySettingsPanel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.testImageList = new System.Windows.Forms.ImageList(this.components);
            this.backButton = new AsphaltAdd.CustomButton();
            this.tabControl1.SuspendLayout();
            this.tabPageTop.SuspendLayout();
            this.buttonPanelMaster.SuspendLayout();
            this.tabPageApplication.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageReports.SuspendLayout();
            this.tabPageTempCalibration.SuspendLayout();
            this.tabPageIndividualTests.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tabPageGenericTest.SuspendLayout();
            this.tabPageTests.SuspendLayout();
            this.tabPageCommon.SuspendLayout();
            this.tabPageTestsToDisplay.SuspendLayout();
            this.tabPageCalibrationIntervals.SuspendLayout();
            this.tabPageGeometries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageTop);
            this.tabControl1.Controls.Add(this.tabPageApplication);
            this.tabControl1.Controls.Add(this.tabPageReports);
            this.tabControl1.Controls.Add(this.tabPageTempCalibration);
            this.tabControl1.Controls.Add(this.tabPageIndividualTests);
            this.tabControl1.Controls.Add(this.tabPageGenericTest);
            this.tabControl1.Controls.Add(this.tabPageTests);
            this.tabControl1.Controls.Add(this.tabPageCommon);
            this.tabControl1.Controls.Add(this.tabPageTestsToDisplay);
            this.tabControl1.Controls.Add(this.tabPageCalibrationIntervals);
            this.tabControl1.Controls.Add(this.tabPageGeometries);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Tag = "";
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.OnTabControlSelecting);
            // 
            // tabPageTop
            // 
            this.tabPageTop.BackColor = System.Drawing.Color.Transparent;
            this.tabPageTop.Controls.Add(this.buttonPanelMaster);
            this.tabPageTop.Controls.Add(this.promptSelectLabel);
            resources.ApplyResources(this.tabPageTop, "tabPageTop");
            this.tabPageTop.Name = "tabPageTop";
            this.tabPageTop.Tag = "0";
            // 
            // buttonPanelMaster
            // 
            resources.ApplyResources(this.buttonPanelMaster, "buttonPanelMaster");
            this.buttonPanelMaster.BackColor = System.Drawing.Color.Transparent;
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton13);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton14);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton15);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton11);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton2);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton12);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton16);
            this.buttonPanelMaster.Controls.Add(this.bubbleBarButton1);
            this.buttonPanelMaster.ElementPadding = 5;
            this.buttonPanelMaster.Name = "buttonPanelMaster";
            this.buttonPanelMaster.NumberOfElementPerLine = 3;
            // 
            // bubbleBarButton13
            // 
            this.bubbleBarButton13.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton13.AdornmentImage")));
            this.bubbleBarButton13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton13, "bubbleBarButton13");
            this.bubbleBarButton13.Name = "bubbleBarButton13";
            this.bubbleBarButton13.Tag = "7";
            this.bubbleBarButton13.UseVisualStyleBackColor = false;
            this.bubbleBarButton13.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton14
            // 
            this.bubbleBarButton14.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton14.AdornmentImage")));
            this.bubbleBarButton14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton14, "bubbleBarButton14");
            this.bubbleBarButton14.Name = "bubbleBarButton14";
            this.bubbleBarButton14.Tag = "8";
            this.bubbleBarButton14.UseVisualStyleBackColor = false;
            this.bubbleBarButton14.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton15
            // 
            this.bubbleBarButton15.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton15.AdornmentImage")));
            this.bubbleBarButton15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton15, "bubbleBarButton15");
            this.bubbleBarButton15.Name = "bubbleBarButton15";
            this.bubbleBarButton15.Tag = "4";
            this.bubbleBarButton15.UseVisualStyleBackColor = false;
            this.bubbleBarButton15.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton11
            // 
            this.bubbleBarButton11.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton11.AdornmentImage")));
            this.bubbleBarButton11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton11, "bubbleBarButton11");
            this.bubbleBarButton11.Name = "bubbleBarButton11";
            this.bubbleBarButton11.Tag = "2";
            this.bubbleBarButton11.UseVisualStyleBackColor = false;
            this.bubbleBarButton11.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton2
            // 
            this.bubbleBarButton2.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton2.AdornmentImage")));
            this.bubbleBarButton2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton2, "bubbleBarButton2");
            this.bubbleBarButton2.Image = global::CalroVex.Asphalt.Properties.Resources.CalibrateButton;
            this.bubbleBarButton2.Name = "bubbleBarButton2";
            this.bubbleBarButton2.Tag = "10";
            this.bubbleBarButton2.UseVisualStyleBackColor = false;
            this.bubbleBarButton2.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton12
            // 
            this.bubbleBarButton12.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton12.AdornmentImage")));
            this.bubbleBarButton12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton12, "bubbleBarButton12");
            this.bubbleBarButton12.Name = "bubbleBarButton12";
            this.bubbleBarButton12.Tag = "3";
            this.bubbleBarButton12.UseVisualStyleBackColor = false;
            this.bubbleBarButton12.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton16
            // 
            this.bubbleBarButton16.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton16.AdornmentImage")));
            this.bubbleBarButton16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton16, "bubbleBarButton16");
            this.bubbleBarButton16.Name = "bubbleBarButton16";
            this.bubbleBarButton16.Tag = "1";
            this.bubbleBarButton16.UseVisualStyleBackColor = false;
            this.bubbleBarButton16.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // bubbleBarButton1
            // 
            this.bubbleBarButton1.AdornmentImage = ((System.Drawing.Image)(resources.GetObject("bubbleBarButton1.AdornmentImage")));
            this.bubbleBarButton1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bubbleBarButton1, "bubbleBarButton1");
            this.bubbleBarButton1.Image = global::CalroVex.Asphalt.Properties.Resources.CalibrateButton;
            this.bubbleBarButton1.Name = "bubbleBarButton1";
            this.bubbleBarButton1.Tag = "9";
            this.bubbleBarButton1.UseVisualStyleBackColor = false;
            this.bubbleBarButton1.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // promptSelectLabel
            // 
            resources.ApplyResources(this.promptSelectLabel, "promptSelectLabel");
            this.promptSelectLabel.BackColor = System.Drawing.Color.Transparent;
            this.promptSelectLabel.FontSize = 12F;
            this.promptSelectLabel.Name = "promptSelectLabel";
            // 
            // tabPageApplication
            // 
            this.tabPageApplication.BackColor = System.Drawing.Color.Transparent;
            this.tabPageApplication.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.tabPageApplication, "tabPageApplication");
            this.tabPageApplication.Name = "tabPageApplication";
            this.tabPageApplication.Tag = "0";
            this.tabPageApplication.Leave += new System.EventHandler(this.OnLeaveApplicationPanel);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonPathDialog);
            this.groupBox1.Controls.Add(this.buttonTokens);
            this.groupBox1.Controls.Add(this.textBoxDefaultTemplate);
            this.groupBox1.Controls.Add(this.textBoxDefaultPath);
            this.groupBox1.Controls.Add(this.textBoxRunNumber);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonPathDialog
            // 
            this.buttonPathDialog.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.buttonPathDialog, "buttonPathDialog");
            this.buttonPathDialog.Name = "buttonPathDialog";
            this.buttonPathDialog.UseVisualStyleBackColor = true;
            this.buttonPathDialog.Click += new System.EventHandler(this.SetDirectoryClick);
            // 
            // buttonTokens
            // 
            this.buttonTokens.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.buttonTokens, "buttonTokens");
            this.buttonTokens.Name = "buttonTokens";
            this.buttonTokens.UseVisualStyleBackColor = true;
            this.buttonTokens.Click += new System.EventHandler(this.AddTokenClick);
            // 
            // textBoxDefaultTemplate
            // 
            resources.ApplyResources(this.textBoxDefaultTemplate, "textBoxDefaultTemplate");
            this.textBoxDefaultTemplate.Name = "textBoxDefaultTemplate";
            this.textBoxDefaultTemplate.TemplateBox = true;
            this.textBoxDefaultTemplate.Validating += new System.ComponentModel.CancelEventHandler(this.DefaultTemplateValidating);
            // 
            // textBoxDefaultPath
            // 
            resources.ApplyResources(this.textBoxDefaultPath, "textBoxDefaultPath");
            this.textBoxDefaultPath.Name = "textBoxDefaultPath";
            this.textBoxDefaultPath.TemplateBox = false;
            this.textBoxDefaultPath.Validating += new System.ComponentModel.CancelEventHandler(this.DefaultPathValidating);
            // 
            // textBoxRunNumber
            // 
            resources.ApplyResources(this.textBoxRunNumber, "textBoxRunNumber");
            this.textBoxRunNumber.Name = "textBoxRunNumber";
            this.textBoxRunNumber.Validating += new System.ComponentModel.CancelEventHandler(this.RunNumberValidating);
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxDisableAcrossLabelView);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxDisableAcrossLabelView
            // 
            resources.ApplyResources(this.checkBoxDisableAcrossLabelView, "checkBoxDisableAcrossLabelView");
            this.checkBoxDisableAcrossLabelView.Name = "checkBoxDisableAcrossLabelView";
            this.checkBoxDisableAcrossLabelView.UseVisualStyleBackColor = true;
            this.checkBoxDisableAcrossLabelView.CheckedChanged += new System.EventHandler(this.OnDisableAcrossLabViewChanged);
            // 
            // tabPageReports
            // 
            this.tabPageReports.Controls.Add(this.configureReportsPanel1);
            resources.ApplyResources(this.tabPageReports, "tabPageReports");
            this.tabPageReports.Name = "tabPageReports";
            this.tabPageReports.Tag = "0";
            this.tabPageReports.UseVisualStyleBackColor = true;
            this.tabPageReports.Leave += new System.EventHandler(this.TabPageLeave);
            // 
            // configureReportsPanel1
            // 
            this.configureReportsPanel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.configureReportsPanel1, "configureReportsPanel1");
            this.configureReportsPanel1.Handler = null;
            this.configureReportsPanel1.Name = "configureReportsPanel1";
            // 
            // tabPageTempCalibration
            // 
            this.tabPageTempCalibration.Controls.Add(this.configureThermistorParametersPanel1);
            resources.ApplyResources(this.tabPageTempCalibration, "tabPageTempCalibration");
            this.tabPageTempCalibration.Name = "tabPageTempCalibration";
            this.tabPageTempCalibration.Tag = "0";
            this.tabPageTempCalibration.UseVisualStyleBackColor = true;
            this.tabPageTempCalibration.Leave += new System.EventHandler(this.TabPageLeave);
            // 
            // configureThermistorParametersPanel1
            // 
            resources.ApplyResources(this.configureThermistorParametersPanel1, "configureThermistorParametersPanel1");
            this.configureThermistorParametersPanel1.Handler = null;
            this.configureThermistorParametersPanel1.Name = "configureThermistorParametersPanel1";
            // 
            // tabPageIndividualTests
            // 
            this.tabPageIndividualTests.BackColor = System.Drawing.Color.Transparent;
            this.tabPageIndividualTests.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.tabPageIndividualTests, "tabPageIndividualTests");
            this.tabPageIndividualTests.Name = "tabPageIndividualTests";
            this.tabPageIndividualTests.Tag = "0";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.selectButton7, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.selectButton6, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.selectButton3, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.selectButton5, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.selectButton2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.selectButton4, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.selectButton1, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // selectButton6
            // 
            resources.ApplyResources(this.selectButton6, "selectButton6");
            this.selectButton6.FlatAppearance.BorderSize = 0;
            this.selectButton6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton6.ImageList = this.imageList6;
            this.selectButton6.Name = "selectButton6";
            this.selectButton6.Tag = "HighStressRepeatedCreep";
            this.selectButton6.UseVisualStyleBackColor = false;
            this.selectButton6.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton6.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton6.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList6
            // 
            this.imageList6.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList6, "imageList6");
            this.imageList6.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton7
            // 
            resources.ApplyResources(this.selectButton7, "selectButton7");
            this.selectButton7.FlatAppearance.BorderSize = 0;
            this.selectButton7.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton7.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton7.ImageList = this.imageList7;
            this.selectButton7.Name = "selectButton7";
            this.selectButton7.Tag = "LASTest";
            this.selectButton7.UseVisualStyleBackColor = false;
            this.selectButton7.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton7.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton7.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList7
            // 
            this.imageList7.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList7, "imageList7");
            this.imageList7.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton3
            // 
            resources.ApplyResources(this.selectButton3, "selectButton3");
            this.selectButton3.FlatAppearance.BorderSize = 0;
            this.selectButton3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton3.ImageList = this.imageList5;
            this.selectButton3.Name = "selectButton3";
            this.selectButton3.Tag = "PAVResidue";
            this.selectButton3.UseVisualStyleBackColor = false;
            this.selectButton3.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton3.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton3.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList5
            // 
            this.imageList5.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList5, "imageList5");
            this.imageList5.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton5
            // 
            resources.ApplyResources(this.selectButton5, "selectButton5");
            this.selectButton5.FlatAppearance.BorderSize = 0;
            this.selectButton5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton5.ImageList = this.imageList4;
            this.selectButton5.Name = "selectButton5";
            this.selectButton5.Tag = "MSCR";
            this.selectButton5.UseVisualStyleBackColor = false;
            this.selectButton5.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton5.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton5.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList4
            // 
            this.imageList4.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList4, "imageList4");
            this.imageList4.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton2
            // 
            resources.ApplyResources(this.selectButton2, "selectButton2");
            this.selectButton2.FlatAppearance.BorderSize = 0;
            this.selectButton2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton2.ImageList = this.imageList3;
            this.selectButton2.Name = "selectButton2";
            this.selectButton2.Tag = "RTFOResidue";
            this.selectButton2.UseVisualStyleBackColor = false;
            this.selectButton2.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton2.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton2.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList3
            // 
            this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList3, "imageList3");
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton4
            // 
            resources.ApplyResources(this.selectButton4, "selectButton4");
            this.selectButton4.FlatAppearance.BorderSize = 0;
            this.selectButton4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton4.ImageList = this.imageList1;
            this.selectButton4.Name = "selectButton4";
            this.selectButton4.Tag = "CannonStandard";
            this.selectButton4.UseVisualStyleBackColor = false;
            this.selectButton4.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton4.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton4.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // selectButton1
            // 
            resources.ApplyResources(this.selectButton1, "selectButton1");
            this.selectButton1.FlatAppearance.BorderSize = 0;
            this.selectButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.selectButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.selectButton1.ImageList = this.imageList2;
            this.selectButton1.Name = "selectButton1";
            this.selectButton1.Tag = "OriginalBinder";
            this.selectButton1.UseVisualStyleBackColor = false;
            this.selectButton1.Click += new System.EventHandler(this.OnTestSettings);
            this.selectButton1.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.selectButton1.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList2, "imageList2");
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabPageGenericTest
            // 
            this.tabPageGenericTest.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPageGenericTest, "tabPageGenericTest");
            this.tabPageGenericTest.Name = "tabPageGenericTest";
            this.tabPageGenericTest.Tag = "4";
            this.tabPageGenericTest.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.DarkRed;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPageTests
            // 
            this.tabPageTests.Controls.Add(this.buttonGridPanel3);
            this.tabPageTests.Controls.Add(this.flashingLabel3);
            resources.ApplyResources(this.tabPageTests, "tabPageTests");
            this.tabPageTests.Name = "tabPageTests";
            this.tabPageTests.Tag = "1";
            this.tabPageTests.UseVisualStyleBackColor = true;
            // 
            // buttonGridPanel3
            // 
            resources.ApplyResources(this.buttonGridPanel3, "buttonGridPanel3");
            this.buttonGridPanel3.BackColor = System.Drawing.SystemColors.Window;
            this.buttonGridPanel3.ElementPadding = 5;
            this.buttonGridPanel3.Name = "buttonGridPanel3";
            this.buttonGridPanel3.NumberOfElementPerLine = 3;
            // 
            // flashingLabel3
            // 
            resources.ApplyResources(this.flashingLabel3, "flashingLabel3");
            this.flashingLabel3.BackColor = System.Drawing.Color.Transparent;
            this.flashingLabel3.FontSize = 12F;
            this.flashingLabel3.Name = "flashingLabel3";
            // 
            // tabPageCommon
            // 
            this.tabPageCommon.Controls.Add(this.configureAllTestsPanel1);
            resources.ApplyResources(this.tabPageCommon, "tabPageCommon");
            this.tabPageCommon.Name = "tabPageCommon";
            this.tabPageCommon.Tag = "0";
            this.tabPageCommon.UseVisualStyleBackColor = true;
            this.tabPageCommon.Leave += new System.EventHandler(this.TabPageLeave);
            // 
            // configureAllTestsPanel1
            // 
            resources.ApplyResources(this.configureAllTestsPanel1, "configureAllTestsPanel1");
            this.configureAllTestsPanel1.Handler = null;
            this.configureAllTestsPanel1.Name = "configureAllTestsPanel1";
            // 
            // tabPageTestsToDisplay
            // 
            this.tabPageTestsToDisplay.Controls.Add(this.configureTestsToDisplayPanel1);
            resources.ApplyResources(this.tabPageTestsToDisplay, "tabPageTestsToDisplay");
            this.tabPageTestsToDisplay.Name = "tabPageTestsToDisplay";
            this.tabPageTestsToDisplay.Tag = "0";
            this.tabPageTestsToDisplay.UseVisualStyleBackColor = true;
            // 
            // configureTestsToDisplayPanel1
            // 
            resources.ApplyResources(this.configureTestsToDisplayPanel1, "configureTestsToDisplayPanel1");
            this.configureTestsToDisplayPanel1.BackColor = System.Drawing.Color.Transparent;
            this.configureTestsToDisplayPanel1.Handler = null;
            this.configureTestsToDisplayPanel1.Name = "configureTestsToDisplayPanel1";
            // 
            // tabPageCalibrationIntervals
            // 
            this.tabPageCalibrationIntervals.BackColor = System.Drawing.Color.Transparent;
            this.tabPageCalibrationIntervals.Controls.Add(this.configureCalibrationIntervalsPanel);
            resources.ApplyResources(this.tabPageCalibrationIntervals, "tabPageCalibrationIntervals");
            this.tabPageCalibrationIntervals.Name = "tabPageCalibrationIntervals";
            this.tabPageCalibrationIntervals.Tag = "0";
            // 
            // configureCalibrationIntervalsPanel
            // 
            resources.ApplyResources(this.configureCalibrationIntervalsPanel, "configureCalibrationIntervalsPanel");
            this.configureCalibrationIntervalsPanel.BackColor = System.Drawing.Color.Transparent;
            this.configureCalibrationIntervalsPanel.CalibrateHandler = null;
            this.configureCalibrationIntervalsPanel.Name = "configureCalibrationIntervalsPanel";
            // 
            // tabPageGeometries
            // 
            this.tabPageGeometries.Controls.Add(this.configureGeometrySettingsPanel1);
            resources.ApplyResources(this.tabPageGeometries, "tabPageGeometries");
            this.tabPageGeometries.Name = "tabPageGeometries";
            this.tabPageGeometries.Tag = "0";
            this.tabPageGeometries.UseVisualStyleBackColor = true;
            this.tabPageGeometries.Leave += new System.EventHandler(this.TabPageLeave);
            // 
            // configureGeometrySettingsPanel1
            // 
            resources.ApplyResources(this.configureGeometrySettingsPanel1, "configureGeometrySettingsPanel1");
            this.configureGeometrySettingsPanel1.Handler = null;
            this.configureGeometrySettingsPanel1.Name = "configureGeometrySettingsPanel1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // testImageList
            // 
            this.testImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.testImageList, "testImageList");
            this.testImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.BackgroundImage = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.backButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.backButton.FlatAppearance.BorderSize = 0;
            this.backButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.backButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.backButton.ForeColor = System.Drawing.Color.White;
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.OnButtonPress);
            // 
            // ConfigurePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.tabControl1);
            this.DoubleBuffered = true;
            this.Name = "ConfigurePanel";
            this.Load += new System.EventHandler(this.ConfigurePanelLoad);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
            this.tabControl1.ResumeLayout(false);
            this.tabPageTop.ResumeLayout(false);
            this.buttonPanelMaster.ResumeLayout(false);
            this.tabPageApplication.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageReports.ResumeLayout(false);
            this.tabPageTempCalibration.ResumeLayout(false);
            this.tabPageIndividualTests.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tabPageGenericTest.ResumeLayout(false);
            this.tabPageTests.ResumeLayout(false);
            this.tabPageCommon.ResumeLayout(false);
            this.tabPageTestsToDisplay.ResumeLayout(false);
            this.tabPageCalibrationIntervals.ResumeLayout(false);
            this.tabPageGeometries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Holds eleven pages in a fixed order whose positions are the indices used by button tags,
        /// SelectEventArgs tags and TestSelectionIndex.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageTop;
        private CalroVex.Misc.CustomControls.ButtonGridPanel buttonPanelMaster;
        private CalroVex.Misc.CustomControls.FlashingLabel promptSelectLabel;
        private System.Windows.Forms.TabPage tabPageApplication;
        private System.Windows.Forms.TabPage tabPageTempCalibration;
        private System.Windows.Forms.TabPage tabPageIndividualTests;
        private System.Windows.Forms.TabPage tabPageGenericTest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageTests;
        private CalroVex.Misc.CustomControls.ButtonGridPanel buttonGridPanel3;
        private CalroVex.Misc.CustomControls.FlashingLabel flashingLabel3;
        private System.Windows.Forms.TabPage tabPageCommon;
        private System.Windows.Forms.TabPage tabPageTestsToDisplay;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton13;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton14;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton15;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton11;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton12;
        private System.Windows.Forms.TabPage tabPageReports;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton16;
        private ConfigureAllTestsPanel configureAllTestsPanel1;
        private ConfigureTestsToDisplayPanel configureTestsToDisplayPanel1;
        private ConfigureReportsPanel configureReportsPanel1;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton1;
        private System.Windows.Forms.TabPage tabPageCalibrationIntervals;
        private ConfigureCalibrationIntervalsPanel configureCalibrationIntervalsPanel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ImageList testImageList;
        private CalroVex.Misc.CustomControls.BubbleBarButton bubbleBarButton2;
        private System.Windows.Forms.TabPage tabPageGeometries;
        private ConfigureGeometrySettingsPanel configureGeometrySettingsPanel1;
        private TableLayoutPanelNoFlicker tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonPathDialog;
        private System.Windows.Forms.Button buttonTokens;
        private CWindowsFileEditPath textBoxDefaultTemplate;
        private CWindowsFileEditPath textBoxDefaultPath;
        private System.Windows.Forms.TextBox textBoxRunNumber;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxDisableAcrossLabelView;
        /// <summary>
        /// Its Tag is -1 to leave through the handler, or 4 to return to the individual test list.
        /// </summary>
        private CustomButton backButton;
        private TableLayoutPanelNoFlicker tableLayoutPanel3;
        /// <summary>
        /// The seven select buttons carry test names in their Tag, used for lookup in
        /// OnTestSettings and for visibility in SetTestEditButtons.
        /// </summary>
        private System.Windows.Forms.Button selectButton1;
        private System.Windows.Forms.Button selectButton6;
        private System.Windows.Forms.Button selectButton7;
        private System.Windows.Forms.Button selectButton3;
        private System.Windows.Forms.Button selectButton5;
        private System.Windows.Forms.Button selectButton2;
        private System.Windows.Forms.Button selectButton4;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList4;
        private System.Windows.Forms.ImageList imageList5;
        private System.Windows.Forms.ImageList imageList6;
        private System.Windows.Forms.ImageList imageList7;
        private System.Windows.Forms.ImageList imageList2;
        private ConfigureTemperatureCalibrationPanel configureThermistorParametersPanel1;
        #endregion
    }
}
