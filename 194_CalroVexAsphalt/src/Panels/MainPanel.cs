/*
 * Hosts the asphalt application's top tab bar and switches between four child panels, one per tab
 * button. The constructor builds every child panel once, adds it to Controls and leaves only the
 * Tests menu visible. SetPanel swaps visibility by finding children whose Name equals a panel type
 * name, which it tracks in SelectedPanel. Each tab button is paired with an ActivityControlHelper,
 * and EnableControls combines those helpers with the instrument's online state to show, hide,
 * enable and disable the buttons. The panel registers itself in Program._MainPanel and clears that
 * reference in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt.Panels
{
    public class MainPanel : UserControl
    {

        #region CTOR / DTOR

        public MainPanel(AsphaltMain handler)
        {
            ReferenceCount++;

            // Keep the rheology handler for later
            Handler = handler;

            // InitializeComponent must run first: it creates the four buttons that the helpers
            // below wrap, and it adds them to Controls before any child panel.
            InitializeComponent();

            // Add all of the panels we intend to use to our controls collection
            // but make them invisible so that they don't eat up CPU

            Control newPanel = new TestsMenuPanel(Handler);
            // The Tests panel starts visible because SelectedPanel is set to its type name below;
            // every other panel starts hidden, so SetPanel only has to flip two controls.
            newPanel.Visible = true;
            Controls.Add(newPanel);

            // Utilities Menu 
            newPanel = Handler.Activities.UtilitiesHandler.GetMainPanel();
            // This panel comes from the utilities handler; SetPanel looks it up under the type
            // name UtilitiesPanel, so its control Name has to equal that string.
            newPanel.Visible = false;
            Controls.Add(newPanel);

            newPanel = new ConfigureMenuPanel(Handler) { Visible = false };
            Controls.Add(newPanel);

            // When the main form is not a MainAsphaltForm, CalibrateHandler stays null and the
            // calibrate panel is built with a null handler.
            MainAsphaltForm theMainForm = App.MainForm as MainAsphaltForm;
            if (theMainForm != null)
            {
                CalibrateHandler = theMainForm.ActivitiesHandler.AsphaltCalibrate;
            }
            newPanel = new CalibratePanel(this, CalibrateHandler) { Visible = false };
            Controls.Add(newPanel);
            // Configure Guardian Groupings for Buttons


            _activityControlHelpers.Add(new ActivityControlHelper(TestsButton, true, ""));
            _activityControlHelpers.Add(new ActivityControlHelper(CalibrateButton, true, SettingConstants.CalibrateInstrumentSetting));
            // Index 2 in this list is the Configure helper, which UpdateAvailableActions reads
            // directly, so reordering these entries changes which button it checks.
            _activityControlHelpers.Add(new ActivityControlHelper(ConfigureButton, false, SettingConstants.Modify_SaveProceduresSetting));
            _activityControlHelpers.Add(new ActivityControlHelper(UtilitiesButton, false, ""));



            // Set this as the default panel to show
            SelectedPanel = typeof(TestsMenuPanel).Name;

            // Dispose resets this global reference to null.
            Program._MainPanel = this;

        }

        #endregion

        #region Public Properties

        public string MyGUID = "";
        #endregion

        #region Private Properties

        private AsphaltMain Handler { get; set; }
        protected AsphaltCalibrate CalibrateHandler { get; private set; }

        /// <summary>
        /// Holds the type name of the visible child panel, which is also that panel's control Name
        /// for Controls.Find.
        /// </summary>
        private string SelectedPanel { get; set; }

        // Keep track of the ControlActivityHelpers so we can set permissions as needed
        private readonly List<ActivityControlHelper> _activityControlHelpers = new List<ActivityControlHelper>();
        #endregion

        #region Public Methods

        /// <summary>
        /// Switches tabs to look at new panel.
        /// </summary>
        public void SetPanel(string tab)
        {
            // The highlight is updated before the tab is checked, so an unknown tab name removes
            // the highlight from all four buttons and then returns without switching.
            SetActiveMenuItem(tab);
            string newPanelName;
            // The cases match the Tag strings that InitializeComponent gives the buttons.
            switch (tab)
            {
                case "Tests":
                    newPanelName = typeof(TestsMenuPanel).Name;
                    break;

                case "Utilities":
                    newPanelName = typeof(UtilitiesPanel).Name;
                    break;

                case "Configure":
                    newPanelName = typeof(ConfigureMenuPanel).Name;
                    break;

                case "Calibrate":
                    newPanelName = typeof(CalibratePanel).Name;

                    // AboutToShow is called before the same-panel check below, so it runs even
                    // when Calibrate is already selected.
                    var panel = Controls.Find(newPanelName, false)[0] as CalibratePanel;
                    if (panel != null)
                    {
                        panel.AboutToShow();
                    }
                    break;
                default:
                    return;
            }

            // Reselecting the current tab changes nothing further, and Handler.Tab is not
            // rewritten.
            if (SelectedPanel == newPanelName)
            {
                return;
            }

            // Hides the old panel, then shows the new one; both lookups search only direct
            // children, which is where the constructor added the panels.
            Controls.Find(SelectedPanel, false)[0].Visible = false;
            Controls.Find(newPanelName, false)[0].Visible = true;

            SelectedPanel = newPanelName;
            Handler.Tab = tab;
        }

        /// <summary>
        /// Shows or hides all four tab buttons together and leaves the child panels as they are.
        /// </summary>
        public void ShowTabButtons(bool show)
        {
            TestsButton.Visible = show;
            UtilitiesButton.Visible = show;
            ConfigureButton.Visible = show;
            CalibrateButton.Visible = show;
            Invalidate();
        }

        /// <summary>
        /// Enables/disables controls based on the Guardian Permissions assigned to a user
        /// This is called when:
        ///  - user logs on or off
        ///  - user attempts to logon and failed
        ///  - Application startup
        /// </summary>        
        public  void EnableControls(AsphaltActivities activitiesHandler)
        {
            // Does nothing once disposed or while the application shuts down, and leaves the
            // buttons untouched while the calibrate panel is showing.
            if (IsDisposed || AsphaltApp.Instance.IsShuttingDown) return;
            if (SelectedPanel == nameof(CalibratePanel)) return;

            // A missing instrument counts as offline.
            bool isOnline = AsphaltApp.Instance.Instrument != null && AsphaltApp.Instance.Instrument.IsOnline;

            foreach (ActivityControlHelper helper in _activityControlHelpers)
            {
                // While the application is starting up every tab button is hidden; otherwise each
                // helper decides from the online state.
                bool isAvailable = activitiesHandler.ApplicationStartingUp == false && helper.GetIsAvailable(isOnline);
                helper.Control.Visible = isAvailable;
            }

            // Now apply the enabling/disabling appropriately since buttons become invisible
            // when disabled

            foreach (ActivityControlHelper helper in _activityControlHelpers)
            {
                // A second pass sets Enabled on every button, visible or not, from the activity
                // its helper maps the control to.
                helper.Control.Enabled = activitiesHandler.IsEnabled(ActivityControlHelper.GetActivityFromControl(helper.Control));
            }
        }

        public void UpdateAvailableActions(AsphaltActivities activitiesHandler)
        {
            bool isOnline = AsphaltApp.Instance.Instrument != null && AsphaltApp.Instance.Instrument.IsOnline;
            EnableControls(activitiesHandler);
            // When offline, switches to Utilities if the Configure helper at index 2 is available
            // offline, and to Tests otherwise; when online the current tab is kept.
            if (!isOnline) SetPanel(_activityControlHelpers[2].GetIsAvailable(false) ? AsphaltAdd.AsphaltActivityType.Utilities.ToString() : AsphaltAdd.AsphaltActivityType.Tests.ToString());
        }

        #endregion

        #region Event Handlers

        // Button Press event handler used for tab selection
        private void OnClick(object sender, EventArgs e)
        {
            Control control = sender as Control;

            if (control == null)
            {
                return;
            }

            // The button's Tag carries the tab name; a sender that is not a Control, or one with
            // an empty Tag, is ignored.
            string tabValue = (string)control.Tag;
            if (string.IsNullOrEmpty(tabValue))
            {
                return;
            }
            SetPanel(tabValue);
        }

        // Switch the focused menu item color 
        private void SetActiveMenuItem(string tag)
        {
            foreach (ActivityControlHelper help in _activityControlHelpers)
            {
                if (help.Control is Button button)
                {
                    // The button whose Tag matches gets the hover color for text and border; every
                    // other button is reset to the primary text color with a silver border.
                    if (button.Tag.Equals(tag))
                    {
                        button.ForeColor = button.FlatAppearance.BorderColor = MainAsphaltForm.HoverButtonColor;
                    }
                    else
                    {
                        button.ForeColor = MainAsphaltForm.PrimaryButtonColor;
                        button.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
                    }
                }
            }
        }
        #endregion

        #region Dispose(), destructor

        protected override void Dispose(bool disposing)
        {
            // Cleared on both the Dispose and finalizer paths.
            Program._MainPanel = null;

            if (disposing)
            {
                // Child panels are disposed explicitly, then removed from the collection. Each leaves
                // the collection as it is disposed, so they are taken last first.
                for (int i = Controls.Count - 1; i >= 0; i--)
                {
                    Controls[i].Dispose();
                }

                Controls.Clear();

                if (components != null)
                {
                    components.Dispose();
                }
                TestsButton.Click -= OnClick;
                UtilitiesButton.Click -= OnClick;
                ConfigureButton.Click -= OnClick;
                CalibrateButton.Click -= OnClick;
            }

            base.Dispose(disposing);
        }

        ~MainPanel()
        {
            ReferenceCount--;
        }

        #endregion

        #region InitializeComponent()

        public Button TestsButton;
        private Button UtilitiesButton;
        private Button ConfigureButton;
        private Button CalibrateButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Incremented by each constructor and decremented by each finalizer, so it counts
        /// instances created but not yet finalized.
        /// </summary>
        public static int ReferenceCount;


        /// <summary>
        /// Builds four 120 by 28 buttons placed side by side at x = 3, 123, 243 and 363, each with
        /// a Tag naming its tab and Click wired to OnClick. Only the Tests button starts with
        /// colored text and border; the others use white text and silver borders.
        /// </summary>
        private void InitializeComponent()
        {
            MyGUID = Guid.NewGuid().ToString();
            Program._MainPanel = this;

            TestsButton = new Button();
            UtilitiesButton = new Button();
            ConfigureButton = new Button();
            CalibrateButton = new Button();
            SuspendLayout();
            // 
            // TestsButton
            // 
            TestsButton.BackColor = System.Drawing.Color.Transparent;
            TestsButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(253, 194, 56);
            TestsButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            TestsButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            TestsButton.FlatStyle = FlatStyle.Flat;
            TestsButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            TestsButton.ForeColor = System.Drawing.Color.FromArgb(253, 194, 56);
            TestsButton.Location = new System.Drawing.Point(3, 0);
            TestsButton.Margin = new Padding(0);
            TestsButton.Name = "TestsButton";
            TestsButton.Size = new System.Drawing.Size(120, 28);
            TestsButton.TabIndex = 0;
            TestsButton.Tag = "Tests";
            TestsButton.Text = "Tests";
            TestsButton.UseVisualStyleBackColor = false;
            TestsButton.Click += OnClick;
            // 
            // UtilitiesButton
            // 
            UtilitiesButton.BackColor = System.Drawing.Color.Transparent;
            UtilitiesButton.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            UtilitiesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            UtilitiesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            UtilitiesButton.FlatStyle = FlatStyle.Flat;
            UtilitiesButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            UtilitiesButton.ForeColor = System.Drawing.Color.White;
            UtilitiesButton.Location = new System.Drawing.Point(123, 0);
            UtilitiesButton.Margin = new Padding(0);
            UtilitiesButton.Name = "UtilitiesButton";
            UtilitiesButton.Size = new System.Drawing.Size(120, 28);
            UtilitiesButton.TabIndex = 1;
            UtilitiesButton.Tag = "Utilities";
            UtilitiesButton.Text = "Utilities";
            UtilitiesButton.UseVisualStyleBackColor = false;
            UtilitiesButton.Click += OnClick;
            // 
            // ConfigureButton
            // 
            ConfigureButton.BackColor = System.Drawing.Color.Transparent;
            ConfigureButton.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            ConfigureButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            ConfigureButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            ConfigureButton.FlatStyle = FlatStyle.Flat;
            ConfigureButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ConfigureButton.ForeColor = System.Drawing.Color.White;
            ConfigureButton.Location = new System.Drawing.Point(243, 0);
            ConfigureButton.Margin = new Padding(0);
            ConfigureButton.Name = "ConfigureButton";
            ConfigureButton.Size = new System.Drawing.Size(120, 28);
            ConfigureButton.TabIndex = 2;
            ConfigureButton.Tag = "Configure";
            ConfigureButton.Text = "Configure";
            ConfigureButton.UseVisualStyleBackColor = false;
            ConfigureButton.Click += OnClick;

            // 
            // CalibrateButton
            // 
            CalibrateButton.BackColor = System.Drawing.Color.Transparent;
            CalibrateButton.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            CalibrateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            CalibrateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            CalibrateButton.FlatStyle = FlatStyle.Flat;
            CalibrateButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            CalibrateButton.ForeColor = System.Drawing.Color.White;
            CalibrateButton.Location = new System.Drawing.Point(363, 0);
            CalibrateButton.Margin = new Padding(0);
            CalibrateButton.Name = "CalibrateButton";
            CalibrateButton.Size = new System.Drawing.Size(120, 28);
            CalibrateButton.TabIndex = 3;
            CalibrateButton.Tag = "Calibrate";
            CalibrateButton.Text = "Calibrate";
            CalibrateButton.UseVisualStyleBackColor = false;
            CalibrateButton.Click += OnClick;
            //
            // MainPanel
            //
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(CalibrateButton);
            Controls.Add(ConfigureButton);
            Controls.Add(UtilitiesButton);
            Controls.Add(TestsButton);
            DoubleBuffered = true;
            Margin = new Padding(4, 5, 4, 5);
            Name = "MainPanel";
            Size = new System.Drawing.Size(900, 687);
            ResumeLayout(false);
        }

        #endregion

    }
}
