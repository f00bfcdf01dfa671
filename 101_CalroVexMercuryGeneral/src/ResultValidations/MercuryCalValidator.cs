/*
 * Decides whether a set of Mercury calibration result files can be validated, then checks each
 * file's measured calibration temperature or enthalpy against its reference standard, within
 * windows read from the test. VerifySdtTempEnthalpyCalibration first calls CanValidateEx, which
 * screens the whole list: instrument type, a usable last ramp, one serial number, and one IRTemp
 * calibration on TMA55 and DMA. Only on Success does it walk the files again. For each file it
 * builds a ValidateSdtTempKcell, reads the reference values and the windows from
 * GetEnthalpyAndTempWindow, runs the auto calculation chosen by the standard and test type, and
 * shows a pass or fail dialog. The other overrides supply Mercury-specific windows, text and
 * validator objects to the base CalValidator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.Mercury.General.ResultValidations
{
    /// <summary>
    /// base validation object for mercury instruments.
    /// </summary>
    public class MercuryCalValidator : CalValidator
    {
        /// <summary>
        /// validations common to thermal and mercury calibration validation..
        /// </summary>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public override AutoCalResult CanValidateEx(List<IResultsFile> fileList)
        {
            // Any exception while screening is logged and turned into AutoCalResult.Exception, so
            // callers get a result code instead of a throw.
            try
            {
                // An empty list means no auto calibration ran this session; this is reported
                // before the instrument is looked up.
                if (fileList.Count == 0)
                {
                    return AutoCalResult.NoAutoCalExecutedThisSession;
                }

                AutoCalResult retVal = AutoCalResult.NotApplicable;
                CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType currentInstrument = ((IHasInstrument)MainApp.App).Instrument.InstrumentType;
                // Guid.Empty and the empty string mark "nothing seen yet"; the first file fills
                // them in and every later file must match.
                Guid sessionTransitionCalGUID = Guid.Empty;
                string firstInstrSerNum = "";
                // The checks run in this order for each file, and the first failing check returns
                // at once, so a list with several problems reports only the first one met.
                foreach (IResultsFile rf in fileList)
                {
                    ResultsFileMercury mfile = rf as ResultsFileMercury;
                    if (mfile == null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Mercury Results File is NULL when casting a ResultsFile");
                        return AutoCalResult.ResultsFileIsNull;
                    }

                    // A missing TestObject is only logged here; the same file is rejected just
                    // below as NoValidResult.
                    if (mfile.TestObject == null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Mercury Results File TestObject is NULL!!!");
                    }

                    if (rf.InstrumentType != currentInstrument)
                    {
                        return AutoCalResult.InstrumentTypeMisMatch;
                    }

                    // Only the last zone of the file is inspected as the calibration ramp.
                    int rampIndex = rf.Count - 1;

                    // The ramp needs a data matrix of at least 100 points; 99 points, no matrix,
                    // or no TestObject all give NoValidResult.
                    if (rf[rampIndex].Matrix == null
                        || rf[rampIndex].Matrix.PointCount < 100
                        || mfile.TestObject == null)
                    {
                        return AutoCalResult.NoValidResult;
                    }

                    // The first file's serial number becomes the reference; any later file with
                    // another serial number returns DifferentS.
                    if (firstInstrSerNum == "")
                        firstInstrSerNum = rf.InstrumentSerialNumber;
                    else if (firstInstrSerNum != rf.InstrumentSerialNumber)
                    {
                        return AutoCalResult.DifferentS;
                    }

                    // The shared IRTemp calibration check applies only to TMA55 and DMA
                    // instruments, and files that carry no IRTemp calibration are skipped by it.
                    if (currentInstrument == InstrumentType.TMA55
                        || currentInstrument == InstrumentType.DMA)
                    {
                        var irtemp = (mfile).TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.IRTemp);
                        if (irtemp != null)
                        {
                            // All results must be from the same sesssion transition cal
                            Guid current = ((IMercuryCalibration)((mfile).TestObject.AppliedCalibrations.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.IRTemp)).InstrumentResponse).GUID;
                            // Example: if files A and B applied IRTemp calibrations with the same
                            // GUID and file C applied one with another GUID, C returns
                            // ObsoleteCalibration.
                            if (sessionTransitionCalGUID == Guid.Empty)
                            {
                                sessionTransitionCalGUID = current;
                            }
                            else
                            {
                                if (current != sessionTransitionCalGUID)
                                {
                                    return AutoCalResult.ObsoleteCalibration;
                                }
                            }
                        }
                    }
                }

                retVal = AutoCalResult.Success;

                return retVal;
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialogDebug("Exception in MercuryCalValidator CanValidateEx: " + ex.InnerException?.ToString());
                return AutoCalResult.Exception;
            }
        }

        /// <summary>
        /// get temp and enthalpy windows for validations.
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="tempWindow"></param>
        /// <param name="enthalpyWindow"></param>
        public override void GetEnthalpyAndTempWindow(IResultsFile rf, out double tempWindow, out double enthalpyWindow)
        {
            // Both windows default to zero, so a file without a TestObject yields zero windows
            // instead of an error.
            tempWindow = 0.0;
            enthalpyWindow = 0.0;
            ITest thean = ((ResultsFileMercury)rf).TestObject; if (thean == null) { return; };
            // Passing through decimal rounds the criterion to the precision Convert.ToDecimal
            // keeps before it is used as a window.
            tempWindow = Convert.ToDouble(Convert.ToDecimal(thean.VerificationCriteriaTemperature));
            // Melt validation has no enthalpy check, so -0.01 is returned as its enthalpy window.
            if (thean.TestType == MercuryProcedureType.ValidateMelt)
            {
                enthalpyWindow = -0.01;
                return;
            }
            // Other tests give the enthalpy criterion in percent, and it is turned into a
            // fraction; for example, 5 becomes 0.05. A stored -0.01 is left unchanged.
            enthalpyWindow = Convert.ToDouble(Convert.ToDecimal(thean.VerificationCriteriaEnthalpy));
            if (enthalpyWindow != -0.01) { enthalpyWindow = enthalpyWindow / 100.0; }
        }

        /// <summary>
        /// get just the temp validation window
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="tempWindow"></param>
        public override void GetTempWindow(IResultsFile rf, out double tempWindow)
        {
            // The temperature window is then read again directly, without the decimal step. A
            // null TestObject keeps the zero window.
            double enthalpyWindow; GetEnthalpyAndTempWindow(rf, out tempWindow, out enthalpyWindow);
            ITest thean = ((ResultsFileMercury)rf).TestObject; if (thean != null) { tempWindow = thean.VerificationCriteriaTemperature; }
        }

        /// <summary>
        /// get the standard for the file
        /// </summary>
        /// <param name="standardName"></param>
        /// <returns></returns>
        public override string GetTextStandardText(string standardName)
        {
            // The standard name is shown as given, with no lookup or translation.
            return standardName;
        }

        /// <summary>
        /// get derived dsc validator.
        /// </summary>
        /// <param name="rf"></param>
        /// <returns></returns>
        protected override ValidateTemperatureEnthalpy GetDerivedDSCValidator(IResultsFile rf)
        {
            // The returned validator finds the calibration ramp itself when the base constructor
            // leaves it unset.
            return new MercuryValidateTemperatureKCell(rf);
        }

        /// <summary>
        /// get derived tga validator
        /// </summary>
        /// <param name="rf"></param>
        /// <returns></returns>
        protected override ValidateCurie GetDerivedTGAValidator(IResultsFile rf)
        {
            return new MercuryValidateCurie(rf);
        }

        /// <summary>
        /// validate temperature and enthalpy (onset or neel temp).
        /// </summary>
        /// <returns></returns>
        public AutoCalResult VerifySdtTempEnthalpyCalibration(List<IResultsFile> fileList)
        {
            // No file is analysed unless the whole list passes CanValidateEx; any other code is
            // returned unchanged.
            AutoCalResult result = CanValidateEx(fileList);
            if (result == AutoCalResult.Success)
            {
                // Validate result if all checks are successful 
                bool anyFail = false;
                foreach (IResultsFile rf in fileList)
                {
                    ValidateSdtTempKcell validator = new ValidateSdtTempKcell(rf);

                    // CheckData must pass before the fetch calls below, since they read
                    // validator.Standard. A data or reference problem stops the loop and skips the
                    // remaining files, even when dialogs were already shown for earlier ones.
                    AutoCalResult dataCheck = CheckData(validator);
                    if (dataCheck != AutoCalResult.Success)
                    {
                        return dataCheck;
                    }
                    double measuredTemp;
                    double refTemp;
                    double measuredTempNotAutoCalc = 0.0;
                    double measuredEnthalpyValue;
                    double tempWindow = 0;
                    double enthalpyWindow = 0.0;
                    string standard;

                    // A missing or wrongly typed standard returns NoRefKCellFound;
                    // measuredEnthalpyValue receives the reference enthalpy, already multiplied by
                    // 1000.
                    if (!validator.FetchRefValues(out refTemp, out measuredEnthalpyValue, out standard))
                    {
                        return AutoCalResult.NoRefKCellFound;
                    }

                    GetEnthalpyAndTempWindow(rf, out tempWindow, out enthalpyWindow);
                    MainAppNotify.NotifyNoDialogDebug("Validation Window: Temp = " + tempWindow.ToString() + " Enthalpy: " + enthalpyWindow.ToString());

                    // Curie standards use the endset on the weight curve, melt validation uses the
                    // onset on the temperature difference curve, and anything else uses peak
                    // integration. Peak integration also returns the measured enthalpy in
                    // measuredTempNotAutoCalc. A non-finite result counts as out of the window.
                    if (validator.Standard.IsCurie ? !validator.FetchCurieAutoCalc(out measuredTemp)
                            : validator.TestType == MercuryProcedureType.ValidateMelt
                                ? !validator.FetchMeltOnsetAutoCalc(out measuredTemp)
                                : !validator.FetchPeakIntegrationOnsetAndEnthalpyAutoCalc(out measuredTemp, out measuredTempNotAutoCalc))
                    {
                        return AutoCalResult.OutOfValidationWindow;
                    }

                    // Example: a measured onset of 157.2, a reference of 156.6 and a window of 0.5
                    // give a difference of 0.6, which fails; a difference exactly equal to the
                    // window passes.
                    double tempDifference = Math.Abs(measuredTemp - refTemp);
                    String output;
                    // VerifyModulus tests compare only enthalpy, and every other test type
                    // compares only temperature.
                    if (validator.TestType != MercuryProcedureType.VerifyModulus)
                    {
                        if (tempDifference > tempWindow)
                        {
                            result = AutoCalResult.OutOfValidationWindow;
                            anyFail = true;
                            output = String.Format(Resources.ValidationFailedResultsSDT,
                                GetTextStandardText(standard),
                                DoubleFormatter.Format(tempDifference, DoubleFormatter.DoubleFormat.Value, 8, 4),
                                tempWindow);
                        }
                        else
                        {
                            result = AutoCalResult.Success;
                            output = String.Format(Resources.ValidationPassedResultsSDT,
                                GetTextStandardText(standard),
                                DoubleFormatter.Format(tempDifference, DoubleFormatter.DoubleFormat.Value, 8, 4),
                                tempWindow);
                        }
                    }
                    else
                    {
                        // This is the relative deviation of the measured enthalpy from the
                        // reference: 28.8 measured against 28.45 gives about 0.0123, which passes
                        // a 0.05 window and is shown as about 1.23 against 5. If the Curie or melt
                        // path ran, measuredTempNotAutoCalc is still 0.0, and the deviation is 1
                        // for any non-zero reference.
                        double modulus = Math.Abs((measuredTempNotAutoCalc - measuredEnthalpyValue) / measuredEnthalpyValue);
                        if (modulus > enthalpyWindow)
                        {
                            result = AutoCalResult.OutOfValidationWindow;
                            anyFail = true;
                            output = String.Format(Resources.ValidationFailedResultsSDTEnthalpy,
                                GetTextStandardText(standard),
                                DoubleFormatter.Format(100.0 * modulus, DoubleFormatter.DoubleFormat.Dynamic, 10, 4), // Convert to dynamic format to display correct round of value
                                enthalpyWindow * 100.0);
                        }
                        else
                        {
                            result = AutoCalResult.Success;
                            output = String.Format(Resources.ValidationPassedResultsSDTEnthalpy,
                                GetTextStandardText(standard),
                                DoubleFormatter.Format(100.0 * modulus, DoubleFormatter.DoubleFormat.Dynamic, 10, 4), // Convert to dynamic format to display correct round of value
                                enthalpyWindow * 100.0);
                        }
                    }
                    // A failed file raises a warning dialog and a passed one an information
                    // dialog, one dialog per file.
                    MainAppNotify.NotifyDialog(result == AutoCalResult.OutOfValidationWindow ? Common.PublicInterfaces.Utils.Enums.NotificationLevel.MessageDialogWarning : Common.PublicInterfaces.Utils.Enums.NotificationLevel.MessageDialogInfo, (ushort)10833, output);
                }

                return anyFail ? AutoCalResult.OutOfValidationWindow : AutoCalResult.Success;
            }

            return result;
        }

        /// <summary>
        /// Checks, in order, that the constructor found a ramp and a standard; a RampIndex below
        /// zero gives NoValidResult before the standard is looked at.
        /// </summary>
        private AutoCalResult CheckData(ValidateSdtTempKcell validator)
        {
            if (validator.RampIndex < 0)
            {
                return AutoCalResult.NoValidResult;
            }

            if (validator.Standard == null)
            {
                return AutoCalResult.NoRefKCellFound;
            }
            return AutoCalResult.Success;
        }
    }
}
