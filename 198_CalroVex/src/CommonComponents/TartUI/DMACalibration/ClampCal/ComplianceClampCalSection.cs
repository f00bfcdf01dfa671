/*
 * Hosts the clamp compliance calibration as a section. Construction sets the scalar used for the
 * calibration date, and init creates a ComplianceClampCal bound to this section. The header shows
 * the value that calibration writes: reference displacement for film, fiber and 3-point bend
 * clamps, and compliance for the rest.
 */
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    public class ComplianceClampCalSection : DMACalSectionBase
    {
        #region constructor/destructor

        /// <summary>
        /// Ctor
        /// </summary>
        public ComplianceClampCalSection()
        {
            InitializeComponent();
            // This points the section at the compliance calibration date, the same field that
            // ComplianceClampCal.setCompliance stamps.
            CalDateScalarId = CalroVex.CommonComponents.InstrumentAres.TartScalarIds.GeometryDMAComplianceCalDate;
        }

        /// <summary>
        /// Init function
        /// </summary>
        protected override void init()
        {
            base.init();

            // The calibration receives this section and reads the clamp, the instrument and the
            // run state from it.
            CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal.ComplianceClampCal cal = new CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal.ComplianceClampCal(this);
            SetCal(cal);
        }

        /// <summary>
        /// ShowCurrentValueInHeader
        /// </summary>
        public override void ShowCurrentValueInHeader()
        {
            // IsFilmFiber selects the tension branch. The 3-point bend branch shows the raw
            // reference displacement, and all other clamps show clamp compliance.
            if (CalroVex.CommonComponents.InstrumentAresG2.Geometries.DMAClampFromTart.IsFilmFiber(DmaClamp))
            {
                string prompt = DMACalResources.ComplianceClampFilmHeaderStr;
                // This subtracts the same 0.025 as the calibration's motorFullRange, so a
                // reference of 0.030 is shown as 0.005.
                double refDispInMeters = DmaClamp.ClampRefDisplacement - 0.025;
                ShowCurrentValueInHeader(refDispInMeters, CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants.ClampRefDisplacement, prompt, 1);
            }
            else if (DmaClamp.GeomType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_3_POINT_BEND)
            {
                string prompt = DMACalResources.ComplianceClampFilmHeaderStr;
                ShowCurrentValueInHeader(DmaClamp.ClampRefDisplacement, CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants.ClampRefDisplacement, prompt, 1);
            }
            else
            {
                string prompt = DMACalResources.ComplianceClampHeaderStr;
                ShowCurrentValueInHeader(DmaClamp.ClampCompliance, CalroVex.CommonComponents.InstrumentAres.TartScalarIds.ClampCompliance, prompt, 1);
            }

            // The base header update runs after this section's value has been set.
            base.ShowCurrentValueInHeader();
        }

        /// <summary>
        /// Event sink for when the section is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComplianceClampCalSection_Load(object sender, System.EventArgs e)
        {
            // Refreshes the controls once the section has loaded.
            UpdateControls();
        }

        #endregion constructor/destructor

        #region IDisposable Members

        /// <summary>
        /// dispose() routine.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Code Entered at Design Time

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// put any code in here to override init*Comp*onent() functions
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComplianceClampCalSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComplianceClampCalSection";
            this.Load += new System.EventHandler(this.ComplianceClampCalSection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
