/*
 * A user control for editing repeated creep test setup values held in a scalar pool.
 * InitializeForm builds a WinFormScalarFormControlHelper over mainPanel, subscribes to the pool's
 * change events, then gives the embedded temperature range control its limits and two scalar ids
 * before initialising it, and returns both init messages combined. Validation and the error flag
 * cover the helper and the embedded control together. UpdateControls runs on Load and after each
 * scalar change; it enables the equilibration time and trim gap offset boxes only while their "use
 * common" scalars are false. InitializeForm must run before the other members do anything, since
 * they all check for a helper first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using AsphaltAdd;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt.Tests.RepeatedCreep
{
    public partial class RepeatedCreepConfigure : UserControl, IAsphaltForm
    {
        /// <summary>
        /// Created by InitializeForm. It is null before that call and after disposal, and then the
        /// error flag, validation and control updates do nothing.
        /// </summary>
        WinFormScalarFormControlHelper _helper;

        /// <summary>
        /// False before InitializeForm. Otherwise true when either the helper or the embedded
        /// temperature range control reports controls in error.
        /// </summary>
        public bool HasControlsInError { get { return _helper != null && (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError); } }

        public RepeatedCreepConfigure()
        {
            InitializeComponent();
        }//RepeatedCreepConfigure

        public string InitializeForm(IHasScalars scalarObject)
        {
            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
            // The limits list holds only the application's limits pool. scalarsEditable is null
            // when the object does not implement IScalarsEditable, because "as" yields null.
            _helper = new WinFormScalarFormControlHelper(
                                                    scalarObject.ScalarPool,
                                                    variablesHandler,
                                                    variablesHandler.VariablePreferences,
                                                    limits: new List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool>() { AsphaltApp.Instance.Limits},
                                                    scalarsEditable: scalarObject as IScalarsEditable,
                                                    viewType: 1,
                                                    parentControl: this)
            {
                IsEnabled = true
            };
            // These are assigned before the helper's own InitializeForm call below.
            _helper.Form = mainPanel;
            _helper.ErrorProvider = errorProvider1;

            // Keeps the enabled state of the two edit boxes in step with scalar changes.
            // DisposeMain removes this handler.
            scalarObject.ScalarPool.Events.OnChanged += ScalarsChanged;

            string msg1 = _helper.InitializeForm(mainPanel);

            // Limits and both scalar ids are set before the embedded control's InitializeForm,
            // replacing the null limits and empty ids the designer assigned.
            temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
            temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
            temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;
            string msg3 = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

            // Merges the helper's message and the embedded control's message into the one string
            // returned.
            return AsphaltUtilities.CombineErrorMessages(msg1, msg3);
        }//InitializeForm

        /// <summary>
        /// Returns true when controls are in error after validation. Returns false when all input
        /// is valid or the form was never initialised.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper != null)
            {
                // Both parts are validated before their error flags are read, so the result
                // reflects the current input.
                _helper.ValidateForm(mainPanel);
                temperatureRangeAndSampleConfigure.ValidateForm();
                return _helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError;
            }
            else
            {
                return false;
            }
        }//ValidateForm

        public void SetGroupBoxForeColor(Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
            // The embedded control gets its own call because it applies the colour to its own
            // group boxes.
            temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
        }//SetGroupBoxForeColor

        private void RepeatedCreepConfigure_Load(object sender, EventArgs e)
        {
            // Sets the initial enabled state. With no helper yet, this call does nothing.
            UpdateControls();
        }//RepeatedCreepConfigure_Load

        private void UpdateControls()
        {
            if (_helper != null)
            {
                // Each edit box is enabled only while its "use common" scalar is false. For
                // example, AsphaltEquilibrationTimeUseCommon = true disables
                // Link_AsphaltEquilibrationTime_E.
                Link_AsphaltEquilibrationTime_E.Enabled = !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon].GetBool();
                Link_AsphaltTrimGapOffset_E.Enabled = !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon].GetBool();
            }//if
        }//UpdateControls

        /// <summary>
        /// Acts only when disposing is true. It unhooks the change handler, disposes the helper and
        /// clears the field, so HasControlsInError and ValidateForm then return false.
        /// </summary>
        void DisposeMain(bool disposing)
        {
            if (disposing && (_helper != null))
            {
                if (_helper.Scalars != null)
                {
                    _helper.Scalars.Events.OnChanged -= ScalarsChanged;
                }//if
                _helper.Dispose();
                _helper = null;
            }//if
        }//DisposeMain

        /// <summary>
        /// Change events may arrive off the UI thread. In that case UpdateControls is queued with
        /// BeginInvokeForUI instead of touching the controls directly.
        /// </summary>
        void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[0]);
            }//if
            else
            {
                UpdateControls();
            }//else
        }//ScalarsChanged

        /// <summary>
        /// Disposes the designer components first, then the helper, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }//if

            DisposeMain(disposing);

            base.Dispose(disposing);
        }//Dispose

        /// <summary>
        /// Signature used to queue UpdateControls onto the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();
    }//RepeatedCreepConfigure
}//CalroVex.Asphalt.Tests.RepeatedCreep
