/*
 * Shows an axial mapping calibration, handing its designer panel and error provider to the base
 * class. It toggles the progress area and status text from the calibration handler, and reports a
 * failed calibration to the user.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.Panels
{
    public partial class AxialMappingControl : CalibrationControlBase
    {

        #region Construction

        public AxialMappingControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// These overrides expose the designer-created panelMain and errorProvider to the base
        /// class.
        /// </summary>
        protected override System.Windows.Forms.Panel MainPanel
        {
            get
            {
                return panelMain;
            }
        }

        protected override ErrorProvider ErrorProvider
        {
            get
            {
                return errorProvider;
            }
        }

        #endregion

        #region Functions

        protected override void UpdateControls()
        {
            // show calibrating panel
            calibratingPanel.Visible = CalibrationHandler.IsCalibrating;

            // Only bit 64 of the display mask matters here; for example, a mask of 72 shows the
            // status text and a mask of 8 hides it.
            informationPanel.Visible = (CalibrationHandler.WhatToDisplay & 64) != 0;
        }

        protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            // Runs the base handling first. Only Failed gets extra handling: it is reported with a
            // fixed resource title and the request-style message box.
            base.OnCalibrationStateChanged(oldState, newState);
            if (CalibrationHandler != null)
            {
                switch (newState)
                {
                    case CalibratingState.Failed:
                        InformCalibrationFailed(Resources.RotationalMappingTitle, true);
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
