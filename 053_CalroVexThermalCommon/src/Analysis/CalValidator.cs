/*
 * Checks calibration runs against reference standards and reports a pass or fail for each results
 * file. Both public checks first call CanValidateEx on the whole list. Then, for each file, they
 * get a validator from a derived class, fetch the standard's reference values and the measured
 * values, and compare the differences with a window. A window of zero means the derived class
 * supplies a default for each file. A missing ramp, standard or measurement ends the run at once.
 * Otherwise every file posts a notification, and one failing file makes the overall result
 * VerifyFail.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;

namespace CalroVex.ThermalCommon.Analysis
{
    public abstract class CalValidator
    {
        /// <summary>
        /// Sentinel enthalpy window: when GetEnthalpyAndTempWindow returns exactly this value, only
        /// the temperature difference is checked and the enthalpy branch is skipped.
        /// </summary>
        private const double notTested = -0.01;

        private const ushort resultsTitleId = 10833;

        /// <summary>
        /// True only when the derived precondition check returns Success; any other AutoCalResult
        /// counts as false.
        /// </summary>
        public bool CanValidate(List<IResultsFile> fileList)
        {
            return CanValidateEx(fileList) == AutoCalResult.Success;
        }

        public AutoCalResult VerifyTempEnthalpyCalibration(List<IResultsFile> fileList)
        {
            return VerifyTempEnthalpyCalibration(fileList, 0.0, 0.0);
        }

        /// <summary>
        /// DSC check: delT is the absolute onset temperature difference, and delH is the enthalpy
        /// difference as a fraction of the reference enthalpy. A file passes when delT &lt;=
        /// tempWindow and, unless enthalpy is not tested, delH &lt;= enthalpyWindow. Windows are in
        /// the same units as the values, and the enthalpy window is a fraction that is multiplied
        /// by 100 for display.
        /// </summary>
        public virtual AutoCalResult VerifyTempEnthalpyCalibration(List<IResultsFile> fileList, double tempWindow, double enthalpyWindow)
        {
            AutoCalResult result = CanValidateEx(fileList);
            if (result != AutoCalResult.Success)
            {
                return result;
            }

            // The caller's windows are saved because tempWindow and enthalpyWindow are overwritten
            // with per-file defaults inside the loop, and the defaults decision must be made again
            // for every file.
            double callerTempWindow = tempWindow, callerEnthalpyWindow = enthalpyWindow;
            bool fail = false;
            foreach (var resultsFile in fileList)
            {
                var validate = GetDerivedDSCValidator(resultsFile);

                // These early returns skip the remaining files and their notifications, so one
                // file without a ramp or standard gives MissingData or MissingStd for the whole
                // list.
                if (validate.RampIndex < 0) return AutoCalResult.MissingData;

                double refT, refH, medT, medH;
                string extStdName;

                if (!validate.FetchRefValues(out refT, out refH, out extStdName))
                {
                    return AutoCalResult.MissingStd;
                }

                if (!validate.FetchAutoCalc(out medT, out medH, out extStdName))
                {
                    return AutoCalResult.VerifyFail;
                }

                // A NaN temperature, a NaN reference enthalpy or a near-zero reference enthalpy
                // fails at once, because delH divides by refH.
                if (double.IsNaN(medT) || double.IsNaN(refH) || refH.IsZeroish())
                {
                    return AutoCalResult.VerifyFail;
                }

                // The measured enthalpy is compared by magnitude, so its sign doesn't matter. For
                // example, refH 28.45 and medH -28.0 give delH = |28.0 - 28.45| / 28.45 ≈ 0.0158,
                // or 1.58%, which passes a 0.02 window.
                medH = Math.Abs(medH);
                var delT = Math.Abs(medT - refT);
                var delH = Math.Abs((medH - refH) / refH);

                // When the caller passed zero for both windows, each file uses its own defaults.
                if (callerTempWindow == 0 && callerEnthalpyWindow == 0)
                {
                    // If not set grab underlying defaults
                    GetEnthalpyAndTempWindow(resultsFile, out tempWindow, out enthalpyWindow);
                }

                string message;
                if (enthalpyWindow != notTested)
                {
                    // The negated <= also fails a NaN delH, which would pass a plain > test. If
                    // only one caller window was zero, that zero is used as it is, so any nonzero
                    // difference fails.
                    if (delT > tempWindow || !(delH <= enthalpyWindow))
                    {
                        result = AutoCalResult.VerifyFail;
                        fail = true;

                        message = string.Format(ThermalResources.Properties.Resources.ValidationFailedResultsDSCEnthalpy, GetTextStandardText(extStdName),
                                                DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100f * delH, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100);
                    }
                    else
                    {
                        result = AutoCalResult.Success;

                        message = string.Format(ThermalResources.Properties.Resources.ValidationPassedResultsDSCEnthalpy, GetTextStandardText(extStdName),
                                                DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100f * delH, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100);
                    }
                }
                else
                {
                    if (delT > tempWindow)
                    {
                        fail = true;
                        result = AutoCalResult.VerifyFail;
                        message = string.Format(ThermalResources.Properties.Resources.ValidationFailedResults, GetTextStandardText(extStdName),
                                                DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow);
                    }
                    else
                    {
                        result = AutoCalResult.Success;
                        message = string.Format(ThermalResources.Properties.Resources.ValidationPassedResultsDSC, GetTextStandardText(extStdName),
                                                DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow);
                    }
                }

                // Failures are shown at Error level and passes at Debug level, under the same
                // results title for every file.
                MainAppNotify.NotifyDialog(result == AutoCalResult.VerifyFail ? Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error : Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, resultsTitleId, message);
            }

            // result holds only the last file's outcome, so the aggregated fail flag decides the
            // return value.
            if (!fail)
            {
                return AutoCalResult.Success;
            }
            
            return AutoCalResult.VerifyFail;
        }

        /// <summary>
        /// Precondition check for the whole list. Any value other than Success is passed straight
        /// back by both verify methods.
        /// </summary>
        public abstract AutoCalResult CanValidateEx(List<IResultsFile> fileList);

        /// <summary>
        /// Supplies per-file default windows when the caller passes zero for both windows.
        /// Returning the notTested sentinel for enthalpyWindow switches that file to a
        /// temperature-only check.
        /// </summary>
        public abstract void GetEnthalpyAndTempWindow(IResultsFile rf, out double tempWindow, out double enthalpyWindow);

        protected abstract ValidateTemperatureEnthalpy GetDerivedDSCValidator(IResultsFile rf);


        public AutoCalResult VerifyCurieCalibration(List<IResultsFile> fileList)
        {
            return VerifyCurieCalibration(fileList, 0.0);
        }

        /// <summary>
        /// Supplies the per-file validator for the Curie and DTA check. A negative RampIndex on it
        /// means the file has no usable ramp.
        /// </summary>
        protected abstract ValidateCurie GetDerivedTGAValidator(IResultsFile rf);

        /// <summary>
        /// Same flow as the DSC check but against a single Curie or DTA temperature. A zero window
        /// makes every file use its own default.
        /// </summary>
        public AutoCalResult VerifyCurieCalibration(List<IResultsFile> fileList, double tempWindow)
        {
            AutoCalResult result = CanValidateEx(fileList);
            if (result != AutoCalResult.Success)
            {
                return result;
            }

            double callerTempWindow = tempWindow;
            bool fail = false;
            foreach (var resultsFile in fileList)
            {
                var validate = GetDerivedTGAValidator(resultsFile);

                if (validate.RampIndex < 0) return AutoCalResult.MissingData;

                double medT;
                double refT;
                string extStdName;

                if (!validate.FetchRefValues(out refT, out extStdName))
                {
                    return AutoCalResult.MissingStd;
                }

                // Here only one window is involved, so a zero value alone selects the per-file
                // default from GetTempWindow.
                if (callerTempWindow == 0.0)
                {
                    // If not set grab underlying defaults
                    GetTempWindow(resultsFile, out tempWindow);
                }

                // IsCurie selects which measured value is fetched. If the fetch fails, an
                // invalid-value message is posted and the run stops with VerifyFail, without
                // checking later files.
                if (
                    validate.IsCurie ? !validate.FetchAutoCalc(out medT) : !validate.FetchAutoCalcDta(out medT)
                    )
                {
                    string message = string.Format(ThermalResources.Properties.Resources.ValidationFailedResultsTGA, GetTextStandardText(extStdName), DoubleFormatter.Format(ThermalResources.Properties.Resources.InvalidValueFound, DoubleFormatter.DoubleFormat.Temperature, 8, 4, false), tempWindow);

                    MainAppNotify.NotifyDialog(result == AutoCalResult.VerifyFail ? Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error : Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, resultsTitleId, message);
                    return AutoCalResult.VerifyFail;
                }

                // Pass when |medT - refT| <= tempWindow. For example, reference 358.0 and measured
                // 359.5 give 1.5, which fails a window of 1.0.
                var delT = Math.Abs(medT - refT);

                string messageFinal;
                if (delT > tempWindow)
                {
                    result = AutoCalResult.VerifyFail;
                    fail = true;

                    messageFinal = string.Format(ThermalResources.Properties.Resources.ValidationFailedResultsTGA, GetTextStandardText(extStdName),
                                            DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Temperature, 8, 4, false), tempWindow);
                }
                else
                {
                    result = AutoCalResult.Success;

                    messageFinal = string.Format(ThermalResources.Properties.Resources.ValidationPassedResultsTGA, GetTextStandardText(extStdName),
                                            DoubleFormatter.Format(delT, DoubleFormatter.DoubleFormat.Temperature, 8, 4, false), tempWindow);
                }

                MainAppNotify.NotifyDialog(result == AutoCalResult.VerifyFail ? Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error : Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, resultsTitleId, messageFinal);
            }

            if (!fail)
            {
                return AutoCalResult.Success;
            }

            return AutoCalResult.VerifyFail;
        }

        /// <summary>
        /// Default temperature window for one file, used only when the caller's window is zero.
        /// </summary>
        public abstract void GetTempWindow(IResultsFile rf, out double tempWindow);

        /// <summary>
        /// Maps a standard name from the validator to the text used in the result messages.
        /// </summary>
        public abstract string GetTextStandardText(string standardName);
    }
}
