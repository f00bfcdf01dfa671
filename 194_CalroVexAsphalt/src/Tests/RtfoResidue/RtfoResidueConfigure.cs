/*
 * Edits test settings through a user control whose mainPanel controls are bound to a scalar pool
 * by a form helper, with the temperature range fields handled by an embedded child control.
 * InitializeForm must run first: it builds the helper, subscribes to scalar changes, initializes
 * both parts and merges their error messages. Validation and error state combine the helper and
 * the child. On load and on every scalar change, UpdateControls enables or disables entry boxes
 * from three boolean scalars, and DisposeMain detaches the handler and releases the helper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AsphaltAdd;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt.Tests.RtfoResidue
{
    public partial class RtfoResidueConfigure : UserControl, IAsphaltForm
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RtfoResidueConfigure()
        {
            InitializeComponent();
        }

        #region Configure Initialization

        /// <summary>
        /// A reference to the Form helper which manages synchronization between
        ///	form controls and test scalars. The Form helper is defined as a field,
        /// rather than a property, because it must support access data access during the
        /// control disposal cycle, during which unused class members are cleared out.
        /// </summary>
        private WinFormScalarFormControlHelper _helper = null;

        /// <summary>
        /// Indicates if any form control is in error.
        /// </summary>
        public bool HasControlsInError => (_helper != null) && (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError);

        /// <summary>
        /// Returns the combined error text from the helper and the child control.
        /// </summary>
        public string InitializeForm(IHasScalars scalarObject)
        {
            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;

            // The "as" cast yields null when scalarObject does not implement IScalarsEditable, and
            // that null is passed on as is.
            _helper =
                new WinFormScalarFormControlHelper(scalarObject.ScalarPool, variablesHandler, variablesHandler.VariablePreferences, new List<ILimitsPool>() { AsphaltApp.Instance.Limits }, scalarObject as IScalarsEditable, 1, this)
                {
                    IsEnabled = true,
                    Form = mainPanel,
                    ErrorProvider = errorProvider1
                };


            // This handler is detached in DisposeMain, so the two must stay paired.
            scalarObject.ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(ScalarsChanged);

            string errorMessage = _helper.InitializeForm(mainPanel);

            // The child's limits and both temperature range scalar ids are assigned before its
            // InitializeForm call below.
            temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
            temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
            temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;
            string errorMessageTemperatureRange = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

            return AsphaltUtilities.CombineErrorMessages(errorMessage, errorMessageTemperatureRange);
        }

        /// <summary>
        /// Returns true when any control is in error, so true means the form is invalid.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper != null)
            {
                _helper.ValidateForm(mainPanel);

                temperatureRangeAndSampleConfigure.ValidateForm();

                return HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError;
            }

            // Before InitializeForm or after disposal nothing is validated and no error is
            // reported.
            return false;
        }

        public void SetGroupBoxForeColor(Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
            temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
        }
        #endregion

        private void RtfoResidueConfigure_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            // Load can fire before InitializeForm has created the helper; the controls then keep
            // their designer state.
            if (_helper != null)
            {
                // For example, when this scalar is true, both the test count box and its prompt
                // checkbox are disabled; when false, both are enabled.
                Boolean useNumberOfTestsType = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltNumberOfTestsType].GetBool();

                Link_AsphaltNumberOfTests_E.Enabled = !useNumberOfTestsType;
                Link_AsphaltPromptNumberOfTests_E.Enabled = !useNumberOfTestsType;

                // When the shared value is chosen, the local entry box is disabled.
                Link_AsphaltEquilibrationTime_E.Enabled = !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon].GetBool();

                Link_AsphaltTrimGapOffset_E.Enabled = !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon].GetBool();
            }
        }

        /// <summary>
        /// Called from Dispose; clearing _helper makes HasControlsInError and ValidateForm report
        /// no errors afterwards.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing && _helper != null)
            {
                if (_helper.Scalars != null)
                {
                    _helper.Scalars.Events.OnChanged -= ScalarsChanged;
                }

                _helper.Dispose();
                _helper = null;
            }
        }

        private delegate void NoParametersDelegate();

        /// <summary>
        /// Handles scalar pool updates, to update associated controls
        /// </summary>
        /// <param name="sender">Object initiating scalar event</param>
        /// <param name="e">Scalar event arguments.</param>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Scalar events may arrive off the UI thread, so the update is queued asynchronously
            // on the UI thread and this call returns at once.
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[0]);
                return;
            }

            UpdateControls();
        }
    }
}
