/*
 * Derives three OSP calibration values (raw axial stiffness, normal damping term and transducer
 * mass) from a single frequency-sweep result and writes them to the instrument's TartDB.
 * DoCalibration accepts only a results file holding exactly one frequency sweep. setCalibration
 * then builds a column matrix, derives stiffness and drag for every row and fills the three
 * properties. It also reads the values currently stored on the instrument into the *Old
 * properties. CommitCalibration pushes the new values, reads them back through ValidateCalibration
 * and, on success, stamps the calibration time. Outcomes are reported as instrument notifications.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using System.Collections.Generic;
    using CommonComponents.Analysis;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.Variables;

    using NotificationLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;

    using SimpleStep;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using System.Diagnostics;

    public class OspInertiaCalHandler
    {
        /// <summary>
        /// Instrument supplied by the constructor. Every read, push and notification goes through
        /// it.
        /// </summary>
        private ITartInstrument tartInstr = null;
        /// <summary>
        /// Working matrix, rebuilt on each setCalibration call.
        /// </summary>
        private CalroVex.CommonComponents.Analysis.TAMatrix m;
        /// <summary>
        /// Column indices into m. Columns 0 to 3 follow the order of ospVars. Columns 4 to 7
        /// correspond to its Guid.Empty entries, and setCalibration fills them.
        /// </summary>
        private const int iFreq = 0;
        private const int iRawForce = 1;
        private const int iForce = 2;
        private const int iDisp = 3;
        private const int iRawStiff = 4;
        private const int iStiff = 5;
        private const int iRawDrag = 6;
        private const int iDrag = 7;

        private const double calToolMass = 95.3;

        /// <summary>
        /// Target frequencies passed to FindNearestIndex. The rows nearest these values are used,
        /// not exact matches.
        /// </summary>
        private const double hiFreq = 189;
        private const double loFreq = 0.3;

        private const double gc = 0.000101972;

        /// <summary>
        /// Static entry point that builds a handler for one instrument and runs DoCalibration on
        /// it.
        /// </summary>
        public static void DoAnalysis(ITartInstrument ares)
        {
            OspInertiaCalHandler self = new OspInertiaCalHandler(ares);
            self.DoCalibration();
        }
        /// <summary>
        /// The order here fixes the column layout addressed by the index constants above.
        /// </summary>
        private readonly List<Guid> ospVars = new List<Guid>(){
            VariableConstants.AngularFrequency,
            TartVariableConstants.OspRawForceMagData,
            TartVariableConstants.OspDynForceMagData,
            TartVariableConstants.OspDynDispMagData,
            Guid.Empty,
            Guid.Empty,
            Guid.Empty,
            Guid.Empty
        };

        public OspInertiaCalHandler(ITartInstrument tInstr)
        {
            tartInstr = tInstr;
        }

        /// <summary>
        /// Returns false, leaving the properties untouched, unless the factory and results exist
        /// and there is exactly one run. That run must be a sweep procedure whose ramp type is
        /// frequency. The cast to ResultsFile throws InvalidCastException if Results is some other
        /// type.
        /// </summary>
        public bool DoCalibration()
        {
            bool result = false;
            if (tartInstr.ResultsFactory != null)
            {
                ResultsFile rf = (ResultsFile)tartInstr.ResultsFactory.Results;
                if (rf != null)
                {
                    if (rf.Count == 1)
                    {
                        if (rf[0].ProcedureType == ProcedureType.Sweep)
                            if (rf[0].RampType == (int)TartSweepCntrlType.FREQUENCY)
                                if (setCalibration(rf[0].Matrix)) result = true;
                    }
                }
            }
            return result;
        }

        private bool setCalibration(ResultsMatrix rm)
        {
            m = new TAMatrix(rm, ospVars, false);
            // Both force columns get the same factor, so raw and corrected stiffness stay on the
            // same scale. Displacement is scaled separately before the ratios are taken.
            m.MultiplyColumnBy(iRawForce, 101.9716213);
            m.MultiplyColumnBy(iForce, 101.9716213);
            m.MultiplyColumnBy(iDisp, 1000.0);

            // For each row, stiffness is force divided by displacement, and drag is stiffness
            // divided by frequency. For example, force 200, displacement 2 and frequency 10 give
            // stiffness 100 and drag 10. A zero divisor yields infinity or NaN rather than an
            // exception.
            for (int i = 0; i < m.RowCount; i++)
            {
                m[i, iRawStiff] = m[i, iRawForce] / m[i, iDisp];
                m[i, iStiff] = m[i, iForce] / m[i, iDisp];
                m[i, iRawDrag] = m[i, iRawStiff] / m[i, iFreq];
                m[i, iDrag] = m[i, iStiff] / m[i, iFreq];
            }

            int li = m.FindNearestIndex(iFreq, loFreq);
            int hi = m.FindNearestIndex(iFreq, hiFreq);

            // Raw axial stiffness comes from the row nearest loFreq.
            RawAxialStiffness = m[li, iRawStiff];

            // Finds the smallest raw drag over all rows, and the damping term is its negation, so
            // a minimum of -0.4 gives 0.4. Comparisons with NaN are false, so NaN rows never
            // become the minimum.
            double dragMin = Double.MaxValue;
            for (int i = 0; i < m.RowCount; i++)
            {
                if (m[i, iRawDrag] < dragMin)
                    dragMin = m[i, iRawDrag];
            }

            NormalDampingTerm = -dragMin;

            // Mass is the raw stiffness at the row nearest hiFreq, divided by freq² times gc,
            // minus the tool mass. For example, stiffness 1000 at frequency 100 gives 1000 /
            // (10000 × 0.000101972) ≈ 980.66, and subtracting 95.3 gives about 885.36.
            double freqSq = (m[hi, iFreq] * m[hi, iFreq]);

            TransducerMass = (m[hi, iRawStiff] / (freqSq * gc)) - calToolMass;

            Trace.WriteLine("setCalibration() : RawAxialStiffness: " + RawAxialStiffness.ToString() + " NormalDampingTerm: " + NormalDampingTerm.ToString() + " TransducerMass: " + TransducerMass.ToString());

            // The stored values are read before anything is pushed, so callers can compare old and
            // new values before committing.
            ISuperTartDB tart = tartInstr.SuperTart;
            RawAxialStiffnessOld = tart.PullFloatObject(TocDef.TOCD_DM_MOT_OSP_AXIAL_STIFF_RAW);
            NormalDampingTermOld = tart.PullFloatObject(TocDef.TOCD_DM_MOT_OSP_NORMAL_DAMP_CONST);
            TransducerMassOld = tart.PullFloatObject(TocDef.TOCD_DM_MOT_OSP_TRANSDUCER_EFFECTIVE_MASS);

            return true;
        }

        /// <summary>
        /// The three pushes run in order, and &amp;&amp; stops at the first failure. When they all
        /// succeed and the scalars are AresTartScalars, the values are read back and validated. On
        /// success the calibration type is logged and the current local time is pushed as a
        /// file-time timestamp. A failed push, or scalars of another type, raises CalPushFailed. In
        /// the second case the result still stays true.
        /// </summary>
        public bool CommitCalibration()
        {
            bool result = this.pushFloatTD(TocDef.TOCD_DM_MOT_OSP_AXIAL_STIFF_RAW, this.RawAxialStiffness)
                && this.pushFloatTD(TocDef.TOCD_DM_MOT_OSP_NORMAL_DAMP_CONST, this.NormalDampingTerm)
                && this.pushFloatTD(TocDef.TOCD_DM_MOT_OSP_TRANSDUCER_EFFECTIVE_MASS, this.TransducerMass);

            ITartInstrNotify instr = tartInstr as ITartInstrNotify;
            if (result && tartInstr.GeneralScalars is AresTartScalars)
            {
                result = this.ValidateCalibration();
                if (result)
                {
                    AresTartScalars scalars = tartInstr.GeneralScalars as AresTartScalars;
                    scalars.LogCalType(TocDef.TOCD_DIGIOPTION_CALIBRATION_TS_STF_A);
                    tartInstr.SuperTart.SetObject(TocDef.TOCD_DIGIOPTION_CALIBRATION_TS_STF_A, (ulong)DateTime.Now.ToFileTime());
                    tartInstr.SuperTart.PushObjectToServer(TocDef.TOCD_DIGIOPTION_CALIBRATION_TS_STF_A);
                    tartInstr.SuperTart.WaitTx(TocDef.TOCD_DIGIOPTION_CALIBRATION_TS_STF_A);
                }
                else
                    instr.Notify(NotificationLevel.Error, TartInstrError.CalValidateFailed);
            }
            else
                instr.Notify(NotificationLevel.Error, TartInstrError.CalPushFailed);

            return result;
        }

        /// <summary>
        /// Reads each value back from the instrument and stops at the first mismatch. Each check
        /// that runs posts its own information or error notification.
        /// </summary>
        public bool ValidateCalibration()
        {
            bool result = this.notifyValid(TocDef.TOCD_DM_MOT_OSP_AXIAL_STIFF_RAW, this.RawAxialStiffness)
                && this.notifyValid(TocDef.TOCD_DM_MOT_OSP_NORMAL_DAMP_CONST, this.NormalDampingTerm)
                && this.notifyValid(TocDef.TOCD_DM_MOT_OSP_TRANSDUCER_EFFECTIVE_MASS, this.TransducerMass);

            return result;
        }

        private bool notifyValid(TocDef td, double calcValue)
        {
            ITartInstrNotify instr = tartInstr as ITartInstrNotify;
            ISuperTartDB tart = tartInstr.SuperTart;
            float instrVal = tart.PullFloatObject(td);
            // Compares as float because pushFloatTD stores the value as float. The tolerance is
            // whatever EqualishTo applies.
            bool result = instrVal.EqualishTo((float)calcValue);
            if (result)
                instr.Notify(NotificationLevel.Information, TartInstrError.CalValidated, td.ToString());
            else
                instr.Notify(NotificationLevel.Error, TartInstrError.CalValidateFailed, td.ToString());

            return result;
        }

        /// <summary>
        /// Formats the values shown in parameter-update messages.
        /// </summary>
        protected string formatDbl(double d)
        {
            return General.DoubleFormatter.Format(d, General.DoubleFormatter.DoubleFormat.FIXED_DECIMALS, 8, 4);
        }

        /// <summary>
        /// Stores x as a float in the TartDB entry, pushes it and returns the WaitTx outcome. A
        /// successful push posts a "name = value" ParamUpdate message. Any exception is turned into
        /// a CalUpdateFailed notification and a false result.
        /// </summary>
        private bool pushFloatTD(TocDef td, double x)
        {
            bool result = false;
            try
            {
                ISuperTartDB tart = tartInstr.SuperTart;
                tart.TartDic[td].SetValue((float)x);
                tart.PushObjectToServer(td);
                result = tart.WaitTx(td);
                if (result)
                {
                    string instrMsg = td.ToString() + " = " + formatDbl(x);
                    tartInstr.TartUI.InfoMsg(AresInfoMsg.ParamUpdate, instrMsg);
                }
            }
            catch (Exception)
            {
                Notify(NotificationLevel.Error, TartInstrError.CalUpdateFailed, td.ToString());
            }
            return result;
        }

        /// <summary>
        /// Routes the message through the instrument's TartUI, unlike notifyValid and
        /// CommitCalibration, which notify through the instrument itself.
        /// </summary>
        private void Notify(NotificationLevel level, TartInstrError code, string msg)
        {
            ((ITartInstrNotify)tartInstr.TartUI).Notify(level, code, msg);
        }

        /// <summary>
        /// New values are set by setCalibration and consumed by CommitCalibration and
        /// ValidateCalibration. Their public setters let a caller change them before committing.
        /// </summary>
        public double RawAxialStiffness
        {
            get;
            set;
        }

        public double NormalDampingTerm
        {
            get;
            set;
        }

        public double TransducerMass
        {
            get;
            set;
        }

        /// <summary>
        /// Values held on the instrument before this calibration, captured in setCalibration.
        /// </summary>
        public double RawAxialStiffnessOld
        {
            get;
            set;
        }

        public double NormalDampingTermOld
        {
            get;
            set;
        }

        public double TransducerMassOld
        {
            get;
            set;
        }
    }
}
