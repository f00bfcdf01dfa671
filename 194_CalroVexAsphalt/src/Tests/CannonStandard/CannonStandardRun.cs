using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;

namespace CalroVex.Asphalt.Tests.CannonStandard
{
    /// <summary>
    /// Run setup control for the test that implements the IAsphaltForm interface.
    /// It uses a WinFormScalarFormControlHelper to bind the linked entry fields to the scalars.
    /// </summary>
    public partial class CannonStandardRun : System.Windows.Forms.UserControl, AsphaltAdd.IAsphaltForm
    {
        public CannonStandardRun()
        {
            InitializeComponent();
        }

        #region IAsphaltForm Members
        /// <summary>
        /// Reports false until InitializeForm has created the helper, and again after disposal.
        /// </summary>
        public bool HasControlsInError
        {
            get { return _helper != null && _helper.HasControlsInError; }
        }

        /// <summary>
        /// Initializes the Form - mainly does the Scalar helper settings that must be done ONCE for
        ///  all the controls on the test
        /// </summary>
        /// <param name="scalarObject"></param>
        public string InitializeForm(CalroVex.CommonComponents.General.IHasScalars scalarObject)
        {
            // create the helper with its parameter object
            CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler = CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;

            _helper = new WinFormScalarFormControlHelper(scalarObject.ScalarPool,
                                                         variablesHandler,
                                                          variablesHandler.VariablePreferences,
                                                         new System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> { AsphaltApp.Instance.Limits },
                                                          scalarObject as CalroVex.CommonComponents.General.IScalarsEditable,
                                                          1,
                                                          this);

            // Scalar setup
            _helper.IsEnabled = true;
            // The helper only binds and validates controls inside mainPanel, so any new entry
            // field must be placed there.
            _helper.Form = this.mainPanel;
            // Validation messages are shown through this provider, which the designer attaches to
            // this control.
            _helper.ErrorProvider = this.errorProvider1;

            // call form initialization to iterate concrete layout panel's controls and set default values
            return _helper.InitializeForm(this.mainPanel);
        }

        /// <summary>
        /// Returns true when a control is in error, not when the form is valid; it returns false if
        /// InitializeForm was never called.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper != null)
            {
                _helper.ValidateForm(this.mainPanel);
                return _helper.HasControlsInError;
            }

            return false;
        }

        public void SetGroupBoxForeColor(System.Drawing.Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
        }
        #endregion

        /// <summary>
        /// Shows and hides the optional entry fields according to the scalar settings.
        /// </summary>
        private void CannonStandardRun_Load(System.Object sender, System.EventArgs e)
        {
            // If Load fires before InitializeForm, the optional rows keep their designer
            // visibility.
            if (_helper != null)
            {
                // Each optional field is shown or hidden as a whole row: caption, entry box and
                // unit label together.
                bool isVisibile = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltPromptNumberOfTests].GetBool();
                Link_AsphaltNumberOfTests_D.Visible = isVisibile;
                Link_AsphaltNumberOfTests_E.Visible = isVisibile;
                Link_AsphaltNumberOfTests_U.Visible = isVisibile;

                isVisibile = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltInitialTemperatureShow].GetBool();
                Link_AsphaltInitialTemperature_D.Visible = isVisibile;
                Link_AsphaltInitialTemperature_E.Visible = isVisibile;
                Link_AsphaltInitialTemperature_U.Visible = isVisibile;

                isVisibile = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltResetTemperatureShow].GetBool();
                Link_AsphaltResetTemperature_D.Visible = isVisibile;
                Link_AsphaltResetTemperature_E.Visible = isVisibile;
                Link_AsphaltResetTemperature_U.Visible = isVisibile;
            }
        }

        // Called by this class if the parent class's Dispose() method is called
        private void DisposeMain(bool disposing)
        {
            // Called from the designer Dispose before base.Dispose, so the helper is released
            // while the controls still exist.
            if (disposing && _helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }
        }

        private CalroVex.CommonComponents.FormHelper.WinFormScalarFormControlHelper _helper;
    }
}
