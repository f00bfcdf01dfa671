/*
 * Runs four calibrations in a fixed order: inertia phase, clamp mass, clamp compliance, then phase
 * angle. init builds the calibration list in the same order as the ActiveCalType values, because
 * CurrCal indexes the list by the enum's integer value. On each run-state change, if the current
 * calibration reports completion, the handler moves to the next type. After clamp compliance it
 * first writes the clamp mass and compliance to the instrument database. SetCal swaps the
 * displayed calibration control and turns on the timer only for the one shown, and the header
 * status comes from two stored file-time stamps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    public class DMAPhaseCalSection : DMACalSectionBase
    {
        /// <summary>
        /// Each value is both an index into calList and a zero-based step number for the header, so
        /// the order must match the Add calls in init.
        /// </summary>
        enum ActiveCalType
        {
            InertiaPhase = 0,
            ClampMass = 1,
            ClampCompliance = 2,
            PhaseAngle = 3
        };
        List<ICalBase> calList = new List<ICalBase>();
        ActiveCalType _activeType = ActiveCalType.InertiaPhase;
        /// <summary>
        /// Holds the control last placed in the layout panel, so the next SetCal can remove it and
        /// stop its timer before showing another.
        /// </summary>
        ICalBase lastCalAdded = null;
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        // Default constructor for the DMAPhaseCalSection.
        public DMAPhaseCalSection()
        {
            InitializeComponent();
            // The date item is the same stamp that ShowCurrentValueInHeader reads as the last
            // calibration time.
            TdInfoDate = TocDef.TOC_09_12_PhaseAngleLastCalc_TDT;
        }
        #endregion
        #region Class Overrides
        protected override void init()
        {
            base.init();

            // Added at indexes 0 to 3, matching InertiaPhase, ClampMass, ClampCompliance and
            // PhaseAngle.
            calList.Add(new InertiaPhaseCal(this));
            calList.Add(new MassClampCal(this));
            calList.Add(new ComplianceClampCal(this));
            calList.Add(new DMAPhaseCal(this));
            // Every timer starts off, and SetCal turns on only the timer of the control it shows.
            foreach (ICalBase cal in calList)
                cal.TimerOn = false;

            // _activeType starts as InertiaPhase, so the inertia phase calibration is shown first.
            SetCal(CurrCal);
            OnCalRunStateChange += new CalRunStateChange(DMAPhaseCalSection_OnCalRunStateChange);
        }

        private void DMAPhaseCalSection_OnCalRunStateChange(CalRunState runState)
        {
            // Nothing advances unless the current calibration is complete. PhaseAngle has no next
            // type, so its completion only refreshes the header.
            if (CurrCal.CompletedFlag)
            {
                if (_activeType == ActiveCalType.InertiaPhase)
                    PushCalType(ActiveCalType.ClampMass);
                else if (_activeType == ActiveCalType.ClampMass)
                    PushCalType(ActiveCalType.ClampCompliance);
                else if (_activeType == ActiveCalType.ClampCompliance)
                {
                    // Both clamp steps have finished at this point, so mass and compliance are
                    // pushed together before the phase angle step starts.
                    updateClampCalibration();
                    PushCalType(ActiveCalType.PhaseAngle);
                }
                ShowCurrentValueInHeader();
            }
            // A finished run is put back to Idle so the next calibration can be started.
            if (RunState == CalRunState.CalComplete)
                RunState = CalRunState.Idle;
        }

        void updateClampCalibration()
        {
            // Mass is scaled by 1000 for the two float items, so 0.025 is pushed as 25. The
            // unscaled double is stored separately as a constant, which InitClampCalibration reads
            // back.
            double dMass = DmaClamp.Mass * 1000.0;
            this.DmaInstr.SuperTart.PushFloatObject(TocDef.TOC_09_13_MechanicalAssemblyMass_TDT, (float)dMass, true);
            this.DmaInstr.SuperTart.PushFloatObject(TocDef.TOC_09_12_AssemblyMassWaveFunc_TDT, (float)dMass, true);
            DMACalibrationConsts.SetDouble(this.DmaInstr.SuperTart, FloatConst.MassClampMass, DmaClamp.Mass);
            // Compliance gets the same treatment: 1000 times the value goes to both float items,
            // and the unscaled value goes to the constant.
            double dCompliance = 1000 * DmaClamp.ClampCompliance;
            this.DmaInstr.SuperTart.PushFloatObject(TocDef.TOC_09_12_AssemblyComplianceLUT_TDT, (float) dCompliance, true);
            this.DmaInstr.SuperTart.PushFloatObject(TocDef.TOC_09_12_AssemblyComplianceWaveFunc_TDT, (float) dCompliance, true);
            DMACalibrationConsts.SetDouble(this.DmaInstr.SuperTart, FloatConst.MassClampCompliance, DmaClamp.ClampCompliance);
        }

        /// <summary>
        /// Reverses the SetDouble calls in updateClampCalibration by loading the stored unscaled
        /// mass and compliance into the given clamp.
        /// </summary>
        public void InitClampCalibration(IDmaClamp dmaClamp)
        {
            double dMass = DMACalibrationConsts.GetDouble(this.DmaInstr.SuperTart, FloatConst.MassClampMass);
            dmaClamp.Mass = dMass;
            double dCompliance = DMACalibrationConsts.GetDouble(this.DmaInstr.SuperTart, FloatConst.MassClampCompliance);
            dmaClamp.ClampCompliance = dCompliance;
        }

        public override void ShowCurrentValueInHeader()
        {
            // Clear the "time of last cal"
            DateTime lastCal = DateTime.MinValue, lastTest = DateTime.MinValue;

            // Any failure while reading the stamps leaves both at MinValue, which leads to
            // NotCalibrated.
            try
            {
                UInt64 filetime;
                filetime = (UInt64)this.DmaInstr.SuperTart.GetObject(TocDef.TOC_09_12_PhaseAngleLastCalc_TDT);
                // A zero file time means the stamp was never written, so the date keeps MinValue.
                if (filetime != 0)
                    lastCal = DateTime.FromFileTime((long)filetime);
                filetime = (UInt64)this.DmaInstr.SuperTart.GetObject(TocDef.TOC_09_12_PhaseAngleTSCalc_TDT);
                if (filetime != 0)
                    lastTest = DateTime.FromFileTime((long)filetime);
            }
            catch { }

            // A missing stamp (MinValue) fails the year test and gives NotCalibrated. With a valid
            // calibration date, a later TSCalc stamp makes it Due: calibrated yesterday and
            // stamped today gives Due.
            if (lastCal.Year > 2000)
            {
                if (lastTest > lastCal)
                    this.CalState = CalibrationRequiredState.Due;
                else
                    this.CalState = CalibrationRequiredState.Calibrated;
            }
            else
                this.CalState = CalibrationRequiredState.NotCalibrated;

            ShowCurrentValueInHeader(headerTitle(_activeType));
        }

        string headerTitle(ActiveCalType calType)
        {
            // One-based step number, so ClampCompliance (2) shows as step 3.
            int iBlock = (int)calType + 1;
            return string.Format(DMACalResources.DMAPhaseCal_HeaderTemplate, iBlock);
        }

        protected override void SetCal(ICalBase calBase)
        {
            if (lastCalAdded != null)
            {
                // The previous control leaves the panel and its timer stops before the new one is
                // set.
                this.LayoutPanel.Controls.Remove(lastCalAdded as Control);
                lastCalAdded.TimerOn = false;
            }
            base.SetCal(calBase);
            calBase.TimerOn = true;
            lastCalAdded = calBase;
        }

        void PushCalType(ActiveCalType nextCalType)
        {
            _activeType = nextCalType;
            // CurrCal already resolves to the new type, so it is shown first and then reset, with
            // its text re-initialised, before the section is made visible.
            SetCal(CurrCal);
            CurrCal.ForceReset();
            CurrCal.InitCalibrationText();
            ShowCalibration = true;
        }

        public Guid GeomDocId { get; set; }

        /// <summary>
        /// Valid only while calList holds all four entries, which means after init.
        /// </summary>
        ICalBase CurrCal { get { return calList[(int)_activeType]; } }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
