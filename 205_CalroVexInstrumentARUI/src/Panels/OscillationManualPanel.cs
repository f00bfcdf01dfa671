namespace CalroVex.InstrumentARUI.Panels
{
    using System.ComponentModel;
    using System.Windows.Controls;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;

    /// <summary>
    /// The oscillation manual panel.
    /// </summary>
    public class OscillationManualPanel : WpfWrapperPanel
    {
        #region Constants
        /// <summary>
        /// The key string.
        /// </summary>
        public const string KeyStr = "OscillationManualPanel";
        #endregion
        #region Fields

        /// <summary>
        /// The current step.
        /// </summary>
        private readonly IManualOscillationStep _currentStep;

        /// <summary>
        /// The user control.
        /// </summary>
        private readonly OscillationManualControl _userControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationManualPanel" /> class.
        /// </summary>
        public OscillationManualPanel()
        {
            // Parameterless constructor leaves the step and user control null, so WrappedForm is
            // null and the step properties read false.
            this.InitializeComponent();

            this.ImageName = "manualoscillationinput";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationManualPanel" /> class.
        /// </summary>
        /// <param name="instrument">
        /// The instrument.
        /// </param>
        public OscillationManualPanel(IInstrumentAr instrument) : base(KeyStr, instrument)
        {
            this.InitializeComponent();

            this.ImageName = "manualoscillationinput";

            // The as-cast gives null when the instrument's current step is not a manual
            // oscillation step; every member below and the control's button handlers tolerate
            // that.
            this._currentStep = this.Instrument.CurrentStep as IManualOscillationStep;

            // The control and this panel share the same step reference; the panel never replaces
            // it because the field is readonly.
            this._userControl = new OscillationManualControl { CurrentStep = this._currentStep };
            // Width is the XAML width of 420, rounded up to an integer for the dock; height is
            // fixed at 180 whatever the content needs.
            this.DockSize = new System.Drawing.Size((int)System.Math.Ceiling(this._userControl.Width), 180);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets a value indicating whether performing point.
        /// </summary>
        public bool PerformingPoint
        {
            get
            {
                // Reads false rather than throwing when no manual oscillation step was found.
                return this._currentStep != null && this._currentStep.PerformingPoint;
            }
        }

        /// <summary>
        /// Gets a value indicating whether step has ended.
        /// </summary>
        public bool HasStepEnded
        {
            get
            {
                // Reads false rather than throwing when no manual oscillation step was found.
                return this._currentStep != null && this._currentStep.HasStepEnded;
            }
        }

        /// <summary>
        /// Gets the form name.
        /// </summary>
        [Localizable(false)]
        protected override string FormName
        {
            get
            {
                // Matches the XAML control's class name.
                return "OscillationManualControl";
            }
        }

        /// <summary>
        /// Gets the scalar object.
        /// </summary>
        protected override IHasScalars ScalarObject
        {
            get
            {
                // May be null; the base class receives null when no manual oscillation step
                // exists.
                return this._currentStep;
            }
        }

        /// <summary>
        /// Gets the wrapped form.
        /// </summary>
        protected override UserControl WrappedForm
        {
            get
            {
                return this._userControl;
            }
        }

        #endregion
        #region Behaviors Overrides
        /// <summary>
        /// Disposes of the Main.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void DisposeMain(bool disposing)
        {
            base.DisposeMain(disposing);

            // The null check also skips the parameterless case, where the user control is null and
            // calling Disconnect on it would throw.
            if (this._currentStep != null)
            {
                this._userControl.Disconnect();
            }
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscillationManualPanel));
            this.SuspendLayout();
            // 
            // OscillationManualPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = KeyStr;
            this.Title = "Manual oscillation";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
