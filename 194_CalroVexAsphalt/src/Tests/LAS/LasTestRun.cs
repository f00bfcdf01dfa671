/*
 * A WinForms control for the settings of an LAS test run. It has edit fields for sample, operator,
 * project and notes, plus initial temperature, reset temperature and user percent strain.
 * InitializeForm must run first: it builds a WinFormScalarFormControlHelper over the supplied
 * object's scalars and hands it mainPanel and the error provider. Validation, the error state and
 * the Load-time visibility of the temperature rows all go through that helper, and each does
 * nothing, or reports no errors, while the helper is null. The helper is released by DisposeMain,
 * which the designer part's Dispose calls.
 */
using AsphaltAdd;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.Asphalt.Tests.LAS
{
    /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Summary description for LasTestRun.
    /// </summary>
    public partial class LasTestRun : UserControl, IAsphaltForm
    {
        
        ///////////////////////////////////////////////////////////////
        /// <summary>
        /// Construction of the form.
        /// </summary>
        public LasTestRun()
        {
            InitializeComponent();
        }

        #region IAsphaltForm External Methods

        /// <summary>
        /// False before InitializeForm has run and after disposal has cleared the helper.
        /// </summary>
        public bool HasControlsInError => _helper != null && _helper.HasControlsInError;

        /// <summary>
        /// Created in InitializeForm and disposed and nulled in DisposeMain. Every member that uses
        /// it checks it for null first.
        /// </summary>
        private WinFormScalarFormControlHelper _helper;

        /// <summary>
        /// Used for initializing the form.
        /// </summary>
        /// <remarks>The argument is an IHasScalars so that it can work
        /// with file properties, instrument limits and test step definition</remarks>                
        public string InitializeForm(CommonComponents.General.IHasScalars scalarObject)
        {
            var handler = ApplicationHelper.VariablesHandler;

            // The application's limits are the only limits pool given. The `as` cast passes null
            // when the object does not implement IScalarsEditable.
            _helper = new WinFormScalarFormControlHelper(
                scalarObject.ScalarPool,
                handler, 
                handler.VariablePreferences, 
                new List<ILimitsPool>
                {
                    AsphaltApp.Instance.Limits
                }, 
                scalarObject as CommonComponents.General.IScalarsEditable, 
                1,
                this)
            {
                IsEnabled = true,
                Form = mainPanel,
                ErrorProvider = errorProvider1
            };

            // Passes the helper's string result back unchanged.
            return _helper.InitializeForm(mainPanel);
        }

        /// <summary>
        /// Returns true when controls are in error after validation, and false when there is no
        /// helper.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper != null)
            {
                _helper.ValidateForm(mainPanel);
                return _helper.HasControlsInError;
            }
            return false;
        }

        /// <summary>
        /// Used to set the group box color of this tabbed dialog when the word locked does not apply.
        /// </summary>
        /// <param name="newColor">The new color of the group box decription.</param>
        public void SetGroupBoxForeColor(System.Drawing.Color newColor)
        {
            // Delegates to the shared utility for this control.
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Wired to Load in the designer part. It only acts if InitializeForm ran before the
        /// control loaded; otherwise the rows keep their designer visibility.
        /// </summary>
        private void TP101_14Run_Load(object sender, EventArgs e)
        {
            if (_helper != null)
            {
                bool showInitialTemperature =
                    _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltInitialTemperatureShow].GetBool();
                // The description, edit box and unit label of a row are shown or hidden together,
                // so a row never shows only in part.
                Link_AsphaltInitialTemperature_D.Visible = showInitialTemperature;
                Link_AsphaltInitialTemperature_E.Visible = showInitialTemperature;
                Link_AsphaltInitialTemperature_U.Visible = showInitialTemperature;

                bool showResetTemperature =
                    _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltResetTemperatureShow].GetBool();
                Link_AsphaltResetTemperature_D.Visible = showResetTemperature;
                Link_AsphaltResetTemperature_E.Visible = showResetTemperature;
                Link_AsphaltResetTemperature_U.Visible = showResetTemperature;
            }
        }
        #endregion

        /// <summary>
        /// Called from Dispose before base.Dispose. It acts only when disposing is true, and it
        /// nulls the field so a repeated call does nothing.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing && _helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }
        }
    }
}
