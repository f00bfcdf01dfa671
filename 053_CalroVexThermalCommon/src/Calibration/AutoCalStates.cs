/*
 * Maps each auto-calibration outcome code to a user-facing message taken from the thermal
 * resources class, so callers can show a result without knowing the resource keys. The mapping is
 * one switch with a fallback and keeps no state, so it can be called from anywhere in any order.
 */
using System;

namespace CalroVex.ThermalCommon.Calibration
{
    /// <summary>
    /// Stateless holder for the result-to-text lookup: nothing is stored between calls, and each
    /// call reads the resource property afresh.
    /// </summary>
    public static class AutoCalStates
    {
        /// <summary>
        /// Return the localized versions of the auto-cal result.
        /// </summary>
        public static string GetLocalizedAutoCalResult(AutoCalResult result)
        {
            // Several codes share one message. MissingInfo and MissingData both give
            // MissingFileInfo, TemplateName and TestTypeMismatch both give TestTypeMismatch, and
            // BadInstrument and InstrumentMismatch both give InstrumentTypeMismatch, so the
            // returned text cannot be turned back into a unique code.
            switch (result)
            {
                case AutoCalResult.UnknownFailure:
                    // UnknownFailure returns the same text as the fallback after the switch, so an
                    // explicit unknown result and an unmapped value look the same to the user.
                    return CalroVex.ThermalResources.Properties.Resources.Unknown;

                case AutoCalResult.Success:
                    return CalroVex.ThermalResources.Properties.Resources.String_Success;

                case AutoCalResult.VerifyFail:
                    return CalroVex.ThermalResources.Properties.Resources.VerificationDidNotPassCriteria;

                case AutoCalResult.BadInstrument:
                    return CalroVex.ThermalResources.Properties.Resources.InstrumentTypeMismatch;

                case AutoCalResult.BadProcList:
                    return CalroVex.ThermalResources.Properties.Resources.BadProcedureId;

                case AutoCalResult.BadCal:
                    return CalroVex.ThermalResources.Properties.Resources.MismatchedBaselineCalibration;

                case AutoCalResult.Exception:
                    return CalroVex.ThermalResources.Properties.Resources.Exception;

                case AutoCalResult.MissingFile:
                    return CalroVex.ThermalResources.Properties.Resources.IncorrectNumberOfInputFiles;

                case AutoCalResult.TemplateName:
                    return CalroVex.ThermalResources.Properties.Resources.TestTypeMismatch;

                case AutoCalResult.NotClosed:
                    return CalroVex.ThermalResources.Properties.Resources.InputFileNotComplete;

                case AutoCalResult.InvalidFile:
                    return CalroVex.ThermalResources.Properties.Resources.IncorrectFileType;

                case AutoCalResult.MethodMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.InputFileMethodsMismatch;

                case AutoCalResult.MissingInfo:
                    return CalroVex.ThermalResources.Properties.Resources.MissingFileInfo;

                case AutoCalResult.MissingStd:
                    return CalroVex.ThermalResources.Properties.Resources.StandardNotFound;

                case AutoCalResult.MissingData:
                    return CalroVex.ThermalResources.Properties.Resources.MissingFileInfo;

                case AutoCalResult.SerialNumMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.SerialNumberMismatch;

                case AutoCalResult.InvalidType:
                    return CalroVex.ThermalResources.Properties.Resources.IncorrectTestType;

                case AutoCalResult.TooManyFiles:
                    return CalroVex.ThermalResources.Properties.Resources.TooManyInputFiles;

                case AutoCalResult.PanTypeMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.PanTypesMismatch;

                case AutoCalResult.CoolerMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.CoolerMismatch;

                case AutoCalResult.TZeroIdMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.BaselineCalMismatch;

                case AutoCalResult.TestTypeMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.TestTypeMismatch;

                case AutoCalResult.InstrumentMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.InstrumentTypeMismatch;

                case AutoCalResult.MissingSignals:
                    return CalroVex.ThermalResources.Properties.Resources.MissingSignals;

                case AutoCalResult.HeatFlowMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.HeatFlowMismatch;

                case AutoCalResult.MissingHeatFlowCalibration:
                    return CalroVex.ThermalResources.Properties.Resources.NoHeatFlowCalibration;

                case AutoCalResult.T1IdMismatch:
                    return CalroVex.ThermalResources.Properties.Resources.T1CalibrationMismatch;

                case AutoCalResult.InvalidData:
                    return CalroVex.ThermalResources.Properties.Resources.DataError;

                // FailedAnalysis is the last listed code. Any enum member without its own case
                // here falls through to the fallback.
                case AutoCalResult.FailedAnalysis:
                    return CalroVex.ThermalResources.Properties.Resources.AutoAnalysisFailedString;
            }

            // Reached for any value with no case, including a number cast to AutoCalResult that
            // names no member, so every path ends in a resource lookup rather than leaving the
            // method without a string.
            return CalroVex.ThermalResources.Properties.Resources.Unknown;
        }
    }
}
