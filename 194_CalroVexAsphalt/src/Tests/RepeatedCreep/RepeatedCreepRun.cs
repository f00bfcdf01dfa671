/*
 * A user control that shows the run-time fields of a repeated creep test, such as sample name,
 * operator, project, notes and the two temperatures, through a WinFormScalarFormControlHelper over
 * mainPanel. InitializeForm creates the helper and returns its init message. ValidateForm and
 * HasControlsInError report only the helper's state and return false before initialisation. On
 * Load, two "Show" scalars decide whether the initial and reset temperature rows are visible.
 * Nothing subscribes to scalar changes, so later changes to those scalars leave visibility as set
 * at Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using AsphaltAdd;

namespace CalroVex.Asphalt.Tests.RepeatedCreep
{
    public partial class RepeatedCreepRun : UserControl, IAsphaltForm
    {
        /// <summary>
        /// Null until InitializeForm runs, and null again after disposal.
        /// </summary>
        WinFormScalarFormControlHelper _helper;

        /// <summary>
        /// No embedded control here, so only the helper's flag counts.
        /// </summary>
        public bool HasControlsInError { get { return _helper != null && _helper.HasControlsInError; } }

        public RepeatedCreepRun()
        {
            InitializeComponent();

        }//RepeatedCreepRun

        public string InitializeForm(IHasScalars scalarObject)
        {
            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
            // The limits list holds only the application's limits pool. scalarsEditable is null
            // when the object does not implement IScalarsEditable.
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
            _helper.Form = mainPanel;
            _helper.ErrorProvider = errorProvider1;

            // The helper's message is returned unchanged.
            return _helper.InitializeForm(mainPanel);
        }//InitializeForm

        /// <summary>
        /// Returns true when controls are in error after validation. Returns false when all input
        /// is valid or the form was never initialised.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper != null)
            {
                _helper.ValidateForm(mainPanel);
                return _helper.HasControlsInError;
            }
            else
            {
                return false;
            }
        }//ValidateForm

        public void SetGroupBoxForeColor(Color newColor)
        {
            // Only this control's group boxes are recoloured, since it has no nested configure
            // control.
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
        }//SetGroupBoxForeColor

        private void RepeatedCreepRun_Load(object sender, EventArgs e)
        {
            // Visibility is read once, at Load. If Load fires before InitializeForm, the rows keep
            // the visibility set by the designer.
            if (_helper != null)
            {
                bool visible;

                // A row's description label, edit box and unit label share one flag. For example,
                // AsphaltInitialTemperatureShow = false hides all three initial-temperature
                // controls.
                visible = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltInitialTemperatureShow].GetBool();
                Link_AsphaltInitialTemperature_D.Visible = visible;
                Link_AsphaltInitialTemperature_E.Visible = visible;
                Link_AsphaltInitialTemperature_U.Visible = visible;

                visible = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltResetTemperatureShow].GetBool();
                Link_AsphaltResetTemperature_D.Visible = visible;
                Link_AsphaltResetTemperature_E.Visible = visible;
                Link_AsphaltResetTemperature_U.Visible = visible;
            }//if
        }//RepeatedCreepRun_Load

        /// <summary>
        /// Only the helper needs releasing here, because no event handler was attached.
        /// </summary>
        void DisposeMain(bool disposing)
        {
            if (disposing && (_helper != null))
            {
                _helper.Dispose();
                _helper = null;
            }//if
        }//DisposeMain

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

    }//RepeatedCreepRun
}//CalroVex.Asphalt.Tests.RepeatedCreep
