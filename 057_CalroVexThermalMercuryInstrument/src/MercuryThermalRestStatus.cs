/*
 * Fills a caller's status dictionary from the cortex, the PCU and an autosampler flag, and each of
 * those may be null. A missing cortex reports the procedure state as Idle and no calibration, and
 * a missing PCU means the furnace is not moving. The temperature and optional weight are added
 * only when a cortex exists.
 */
using System.Collections.Generic;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public static class MercuryThermalRestStatus
    {
        public static void PopulateInfoEx(
            IDictionary<string, object> infoEx,
            IMercuryCortex cortex,
            bool autosamplerInMotion,
            IMercuryPCU pcu,
            bool includeCurrentWeight = false)
        {
            // A null PCU counts as the furnace not moving.
            bool furnaceIsMoving = pcu != null && pcu.FurnacePositionState == MercuryFurnacePositionState.Moving;
            var procedureRunStatus = cortex?.ProcedureRunStatus;
            // The state is Idle when there is no cortex or the cortex reports no run status.
            string procedureState = procedureRunStatus?.ToString() ?? "Idle";
            // Any nonzero run status counts as busy.
            bool isProcedureRunStatusBusy = procedureRunStatus.HasValue && procedureRunStatus.Value != 0;
            bool isInstrumentBusy = cortex != null && cortex.InstrumentIsBusy;
            bool isCalibrationState = cortex != null && IsCalibrationProgressMode(cortex);
            bool isAnyActionInProgress = isProcedureRunStatusBusy || autosamplerInMotion || isInstrumentBusy || furnaceIsMoving;
            infoEx["ProcedureState"] = procedureState;
            infoEx["AutosamplerMotionState"] = autosamplerInMotion ? "Moving" : "Idle";
            infoEx["LoaderInMotion"] = autosamplerInMotion;
            infoEx["FurnaceIsMoving"] = furnaceIsMoving;
            infoEx["IsCalibrationState"] = isCalibrationState;
            // This key gets the combined flag, so it is true when a procedure runs, the
            // autosampler or furnace moves, or the cortex reports busy.
            infoEx["InstrumentIsBusy"] = isAnyActionInProgress;
            // Without a cortex these keys are not written, and any values already in the
            // dictionary under them stay.
            if (cortex != null)
            {
                infoEx["CurrentTemperature"] = (double)cortex.CurrentTemperature;
                if(includeCurrentWeight)
                    infoEx["CurrentWeight"] = (double)cortex.CurrentWeightValue;
            }
        }
        
        /// <summary>
        /// True when any of the five tare, pre-weigh, weight, position or general calibration
        /// progress bits is set.
        /// </summary>
        private static bool IsCalibrationProgressMode(IMercuryCortex cortex)
        {
            if (cortex == null)
                return false;
            var progressMode = cortex.ProgressMode;
            return progressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress) ||
                   progressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress) ||
                   progressMode.isSet(MercuryProgressModeEnum.kHBWeightCalInProgress) ||
                   progressMode.isSet(MercuryProgressModeEnum.kHBPositionCalibration) ||
                   progressMode.isSet(MercuryProgressModeEnum.kHBCalibrationInProgress);
        }
    }
}
