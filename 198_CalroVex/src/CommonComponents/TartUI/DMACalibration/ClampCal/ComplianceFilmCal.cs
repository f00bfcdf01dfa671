/*
 * Specializes the compliance calibration for film compliance. The run-state machine, daemon events
 * and typical-value lookup come from ComplianceClampCal. This class swaps in its own prompts and
 * images, a plain zero daemon, and a commit that writes FilmCompliance instead of clamp compliance
 * and reference displacement. Its ShowTypicalValue shows a typical value for every geometry,
 * including tension clamps.
 */
using System;
using CalroVex.CommonComponents.TartUI.GeometrySupport;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    public class ComplianceFilmCal : CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal.ComplianceClampCal
    {
        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the ComplianceFilmCal class.
        /// </summary>
        public ComplianceFilmCal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the ComplianceFilmCal class.
        /// </summary>
        public ComplianceFilmCal(CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.IDMACalSection calSection)
            : base(calSection)
        {
            InitializeComponent();
            filmComplFlag = true;
        }

        #endregion constructor/destructor

        #region base functions

        /// <summary>
        /// Set the cal section dependent text to the user interface.  
        /// </summary>
        public override void InitCalibrationText()
        {
            // Prompt and time text differ from the base class. The Single screw type selects the
            // single-screw text, and any other type selects the dual text.
            CalPrompt = DMACalResources.ComplianceFilmCal_PartOne;
            CalTimeLabel = calSection.DmaClamp.ScrewType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.FilmClampScrewType.Single
                          ? DMACalResources.ComplianceFilmCal_PartTwo
                          : DMACalResources.ComplianceFilmCal_PartTwo_dual;

            // An L1 geometry set takes the submersion image before screw type is checked.
            // Otherwise Double selects the dual image and any other screw type the single one.
            bool bLinkerBar = (calSection.DmaClamp.GeomSet == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomSet.L1);

            SetImage(
                bLinkerBar ? DMACalResources.Submersion_Film_Fiber_02
                : calSection.DmaClamp.ScrewType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.FilmClampScrewType.Double
                    ? DMACalResources.FilmTension_4_dual
                    : DMACalResources.FilmTension_4_single
                );

            ShowTypicalValue();

            HandleComplianceBar(calSection.DmaClamp);
        }

        /// <summary>
        /// HandleComplianceBar
        /// </summary>
        /// <param name="dmaGeom"></param>
        public override void HandleComplianceBar(CalroVex.CommonComponents.InstrumentAresG2.Geometries.DMAClampGeometry dmaGeom)
        {
            // Defers entirely to the base handling.
            base.HandleComplianceBar(dmaGeom);
        }

        /// <summary>
        /// Set the image and text of the cal.  Abstract.
        /// </summary>
        public override void SetCalibrationText()
        {
            // Compares the stored FilmCompliance with the daemon result. Unlike the base class, it
            // shows compliance for every geometry and applies no check for a non-positive result.
            double newCompl = complCal.CalculatedCompliance;
            double curCompl = calSection.DmaClamp.FilmCompliance;

            setCurrent(DMACalResources.ComplianceClampCal_Current1,
                DMAPanelHelpers.FormatCompliance(curCompl),
                DMACalResources.ComplianceClampCal_micronsPerNewton);

            setCalculated(
                DMACalResources.ComplianceClampCal_New1,
                DMAPanelHelpers.FormatCompliance(newCompl),
                DMACalResources.ComplianceClampCal_micronsPerNewton);
        }

        /// <summary>
        /// createDaemon
        /// </summary>
        /// <returns></returns>
        protected override CalroVex.CommonComponents.InstrumentAresG2.IDmaZeroDaemon createDaemon()
        {
            CalroVex.CommonComponents.InstrumentAresG2.IDmaZeroDaemon daemon;

            // Every geometry uses the general zero daemon, run as non-tension with no initial
            // offset and no gap tare, so the clamp type does not change zeroing here.
            daemon = new CalroVex.CommonComponents.InstrumentAresG2.DMAZeroDaemon(((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)(calSection.DmaInstr)).SuperTart);

            daemon.IsTension = false;
            daemon.SkipInitialOffset = true;
            daemon.TareGapFlag = false;

            return daemon;
        }

        /// <summary>
        /// setCompliance
        /// </summary>
        /// <returns></returns>
        protected override bool setCompliance()
        {
            // ClampSpacerLength is swapped for the instrument gap only while UpdateComplianceBar
            // runs, then restored, so the clamp keeps its own spacer length.
            double spacer = calSection.DmaClamp.ClampSpacerLength;
            calSection.DmaClamp.ClampSpacerLength = calSection.DmaInstr.InstrumentGap;
            UpdateComplianceBar();
            calSection.DmaClamp.ClampSpacerLength = spacer;

            // Only film compliance and its date are written; clamp compliance and the reference
            // displacements stay as they were.
            calSection.DmaClamp.FilmCompliance = complCal.CalculatedCompliance;
            calSection.DmaClamp.GeometryDMAFilmComplianceCalDate = System.DateTime.Now;

            string complStr = CalroVex.CommonComponents.TartUI.GeometrySupport.DMAPanelHelpers.FormatCompliance(complCal.CalculatedCompliance);
            string note = String.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.DMAClampCompliance_Commit, complStr, 0.0);
            ((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)calSection.DmaInstr).Notify(
                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.INFORMATION,
                CalroVex.CommonComponents.InstrumentAresG2.TartInstrError.TaAlertStartingPositionDriftStable,
                note);

            // Both the current and the calculated values read FilmCompliance, which now holds the
            // new result.
            setCurrent(DMACalResources.ComplianceClampCal_Current1,
                            CalroVex.CommonComponents.TartUI.GeometrySupport.DMAPanelHelpers.FormatCompliance(calSection.DmaClamp.FilmCompliance),
                            DMACalResources.ComplianceClampCal_micronsPerNewton);
            setCalculated("Calculated compliance",
                            CalroVex.CommonComponents.TartUI.GeometrySupport.DMAPanelHelpers.FormatCompliance(calSection.DmaClamp.FilmCompliance),
                            DMACalResources.ComplianceClampCal_micronsPerNewton);

            return true;
        }

        protected override void ShowTypicalValue()
        {
            // This overrides the base class, which leaves the value empty for film and fiber
            // tension.
            CalTypicalValue = GetTypicalComplianceValuePrompt();
        }

        #endregion base functions

        #region Code entered at design time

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

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// put any code in here to override init*Comp*onent() functions
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComplianceFilmCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComplianceFilmCal";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
