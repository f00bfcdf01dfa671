using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Utility to determine calibration parameters for a shaker
    /// </summary>
    public class OspInertiaCalHandler
    {
        ITartInstrument tartInstr;
        private List<Guid> ospVars = new List<Guid>() {
            VariableConstants.AngularFrequency,                 // 0
            RheologyVariableConstants.OspRawForceMagData,       // 1
            RheologyVariableConstants.OspDynForceMagData,       // 2
            RheologyVariableConstants.OspDynDispMagData,        // 3
            Guid.Empty,         // 4
            Guid.Empty,         // 5
            Guid.Empty,         // 6
            Guid.Empty,         // 7
        };
        /// <summary>
        /// Working copy of the calibration results, with columns in the order of ospVars; the
        /// Guid.Empty columns hold values computed by setCalibration.
        /// </summary>
        TAMatrix m;

        // matrix columns
        const int iFreq = 0;            // frequency in rad/s
        /// <summary>
        /// Force is in newtons in the results, and setCalibration scales it to grams force.
        /// </summary>
        const int iRawForce = 1;        // uncorrected force in g
        const int iForce = 2;           // corrected force in g
        const int iDisp = 3;            // displacement in microns
        const int iRawStiff = 4;        // uncorrected stiffness g/um
        const int iStiff = 5;           // corrected stiffness g/um
        const int iRawDrag = 6;         // uncorrected drag g/um/(rad/s)
        const int iDrag = 7;            // corrected drag g/um/(rad/s)

        //Old School(TA2000) Mass Calc
        //These constants define what the answer will be tuned to.
        const double calToolMass = 95.3;        // mass of cal fixture, g (all cal fixtures are same)
        //Use these freqs, newVals are calculated rad/s
        const double hiFreq = 189.0;        // rad/s
        /// <summary>
        /// Low-frequency point used for the raw axial stiffness; the high-frequency point gives the
        /// transducer mass.
        /// </summary>
        const double loFreq = 0.3;          // rad/s

        // force unit conv
        const double gc = 0.000101972;

        public static void DoAnalysis(ITartInstrument ares)
        {
            OspInertiaCalHandler handler = new OspInertiaCalHandler(ares);
            handler.DoCalibration();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tInstr"></param>
        public OspInertiaCalHandler(ITartInstrument tInstr)
        {
            tartInstr = tInstr;
        }

        /// <summary>
        /// Tests current resultsFile to see if it is a valid OSP Inertial calibration file
        /// and calculates the pending values, if it is.
        /// </summary>
        /// <returns></returns>
        public bool DoCalibration()
        {
            // The calibration is only applied when the results hold exactly one zone and that zone
            // is an OSP inertial calibration run.
            bool status = false;
            if (tartInstr.ResultsFactory != null)
            {
                var res = tartInstr.ResultsFactory.Results;
                if (res != null)
                {
                    //if there is only because the user may have accidentally run something else
                    if (res.Count == 1)
                    {
                        //Check the procedure and ramp id's
                        if (((IResultsZoneMain)res[0]).ProcedureType == ProcedureType.Calibration
                            && ((IResultsZoneMain)res[0]).RampType == (int)AresTestID.CalOSPInertial)
                        {
                            //we are go
                            if (setCalibration(((IResultsZoneMain)res[0]).Matrix))
                                status = true;
                        }
                    }
                }
            }
            return status;
        }

        private bool setCalibration(ResultsMatrix rm)
        {
            // set up matrix with units in new columns
            m = new TAMatrix(rm, ospVars, false);
            // 101.9716213 converts N to gf, since 1 N / 9.80665 m/s^2 = 0.10197 kg = 101.97 g.
            m.MultiplyColumnBy(iForce, 101.9716213);
            m.MultiplyColumnBy(iRawForce, 101.9716213);
            m.MultiplyColumnBy(iDisp, 1000.0);              // m -> um

            // Zero displacement or zero frequency in a row gives infinity or NaN in that row's
            // stiffness and drag.
            for (int i = 0; i < m.RowCount; i++)
            {
                // calc stiff, raw stiff
                m[i, iRawStiff] = m[i, iRawForce] / m[i, iDisp];        // gf/um
                m[i, iStiff] = m[i, iForce] / m[i, iDisp];              // gf/um
                // calc drag, raw drag
                m[i, iRawDrag] = m[i, iRawStiff] / m[i, iFreq];
                m[i, iDrag] = m[i, iStiff] / m[i, iFreq];
            }

            // calculate raw axial stiffness
            // find lo freq
            int loIdx = m.FindNearestIndex(iFreq, loFreq, -1, -1);
            // Both indexes are the nearest existing frequencies, not exact matches, so calibration
            // data far from 0.3 or 189 rad/s still yields values.
            int hiIdx = m.FindNearestIndex(iFreq, hiFreq, -1, -1);

            // note
            // raw axial stiffness
            // calibration procedure stores the corrected raw stiffness stiffness in the RawAxialStiffness TocDef
            // TA2000 calibration stored the uncorrected
            // from a DB standpoint there is no way to tell the difference
            // and the value is calculated from the uncorrected raw
            // if we attempt to use the corrected version
            // it is also possible that the ON BL could have a different value from when it originally calibrated,
            // but for whatever reason is not supposed to have changed 
            RawAxialStiffness = m[loIdx, iRawStiff];
            // dampingterm
            // find the minimum drag factor
            double min = double.MaxValue;
            for (int i = 0; i < m.RowCount; i++)
            {
                // The damping term is the negated minimum raw drag over all rows. For example, a
                // minimum of -0.02 gives +0.02.
                if (m[i, iRawDrag] < min)
                    min = m[i, iRawDrag];
            }
            NormalDampingTerm = -min;
            // mass
            double w = m[hiIdx, iFreq];
            // Mass = k / (w^2 * gc) minus the fixture mass; gc (about 1/9807) makes the units
            // agree with k in gf/um and w in rad/s.
            TransducerMass = (m[hiIdx, iRawStiff] / (w * w * gc)) - calToolMass;

            //Get old values for use in determining what the percentage change will be
            var tart = tartInstr.SuperTart;
            RawAxialStiffnessOld = tart.PullFloatObject(TocDef.TD_AXIALSTIFFNESS);
            NormalDampingTermOld = tart.PullFloatObject(TocDef.TD_NTD_BALANCING);
            // The old values are read before anything is pushed, so callers can show the
            // percentage change.
            TransducerMassOld = tart.PullFloatObject(TocDef.TD_XDCR_MASS);
            return true;
        }

        public bool CommitCalibration()
        {
            // The && chain stops at the first failed push, so later values are not written once
            // one fails.
            bool status = pushFloatTD(TocDef.TD_AXIALSTIFFNESS, RawAxialStiffness) &&
                pushFloatTD(TocDef.TD_NTD_BALANCING, NormalDampingTerm) &&
                pushFloatTD(TocDef.TD_XDCR_MASS, TransducerMass);
            ITartInstrNotify notify = tartInstr as ITartInstrNotify;
            if (status && tartInstr.GeneralScalars is AresTartScalars)
            {
                status = ValidateCalibration();
                if (status)
                {
                    (tartInstr.GeneralScalars as AresTartScalars).LogCalType(TocDef.TD_NTN_CALIBRATION_SHIP_SN);
                    // The event time is stored as a ulong file time, the same format formatULong
                    // turns back into a date.
                    tartInstr.SuperTart.SetObject(TocDef.TD_NTN_CALIBRATION_SHIP_SN, (ulong)DateTime.Now.ToFileTime());
                    tartInstr.SuperTart.PushObjectToServer(TocDef.TD_NTN_CALIBRATION_SHIP_SN);
                    tartInstr.SuperTart.WaitTx(TocDef.TD_NTN_CALIBRATION_SHIP_SN);
                    // The table is saved to file only after all three values have been read back
                    // and match.
                    doTDBSave();
                }
                else
                    notify.Notify(NotificationLevel.Error, TartInstrError.CalValidateFailed);
            }
            else
                notify.Notify(NotificationLevel.Error, TartInstrError.CalPushFailed);
            return status;
        }

        public bool ValidateCalibration()
        {
            bool status = notifyValid(TocDef.TD_AXIALSTIFFNESS, RawAxialStiffness) &&
                notifyValid(TocDef.TD_NTD_BALANCING, NormalDampingTerm) &&
                notifyValid(TocDef.TD_XDCR_MASS, TransducerMass);
            return status;
        }

        private bool notifyValid(TocDef td, double calcValue)
        {
            ITartInstrNotify notify = tartInstr as ITartInstrNotify;
            var tart = tartInstr.SuperTart;
            float tdValue = tart.PullFloatObject(td);
            // Values are compared as floats because pushFloatTD stores (float)x; a double compare
            // would fail on rounding.
            bool status = tdValue.EqualishTo((float)calcValue);
            if (status)
                notify.Notify(NotificationLevel.Information, TartInstrError.CalValidated, td.ToString());
            else
                notify.Notify(NotificationLevel.Error, TartInstrError.CalValidateFailed, td.ToString());
            return status;
        }

        protected string formatDbl(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Exponential, 8, 4, false);
        }

        // push new float value for calibration (with notification)
        private bool pushFloatTD(TocDef td, double x)
        {
            bool status = false;
            try
            {
                ISuperTartDB stdb = tartInstr.SuperTart;
                // An unknown td or a failed push throws into the catch below, which reports it and
                // returns false.
                stdb.TartDic[td].SetValue((float)x);
                stdb.PushObjectToServer(td);
                status = stdb.WaitTx(td);
                if (status)
                {
                    string s = td.ToString() + " = " + formatDbl(x);
                    tartInstr.TartUI.InfoMsg(AresInfoMsg.ParamUpdate, s);
                }
            }
            catch (Exception)
            {
                Notify(NotificationLevel.Error, TartInstrError.CalUpdateFailed, td.ToString());
            }
            return status;
        }

        private void Notify(NotificationLevel level, TartInstrError code, string msg)
        {
            ((ITartInstrNotify)tartInstr.TartUI).Notify(level, code, msg);
        }


        // save current tdb out to file
        private bool doTDBSave()
        {
            bool status = false;
            ISuperTartDB stdb = tartInstr.SuperTart;
            // Save starts with OP_initTDECSave; OP_TDBSave is sent only when that first op is
            // acknowledged on TD_OPTOP.
            stdb.SetCmdOpRemote(ISLCode.BaseOp.OpId.OP_initTDECSave);
            if (stdb.WaitTx(TocDef.TD_OPTOP))
            {
                stdb.SetCmdOpRemote(ISLCode.BaseOp.OpId.OP_TDBSave);
                if (stdb.WaitTx(TocDef.TD_OPTOP))
                    status = true;
            }
            // The result is reported whether it succeeded or failed.
            Notify(NotificationLevel.Information, TartInstrError.Misc, string.Format(" Do TDBSave {0}", status));
            return status;
        }


        // calibration values
        public double RawAxialStiffness { get; set; }
        public double NormalDampingTerm { get; set; }
        public double TransducerMass { get; set; }

        // old calibration values
        public double RawAxialStiffnessOld { get; set; }
        public double NormalDampingTermOld { get; set; }
        public double TransducerMassOld { get; set; }
    }

}
