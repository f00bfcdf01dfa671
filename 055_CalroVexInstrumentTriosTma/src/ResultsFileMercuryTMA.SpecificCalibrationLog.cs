/*
 * Builds the calibration part of a TMA results log by appending three sections to the caller's
 * parameter list: single-point temperature calibration, MTMA CTE calibration and temperature
 * calibration. Each section takes the first record in getBucket with a fixed substatus code, drops
 * its first four bytes and decodes the rest with InstrumentItemBase.FromBinary. The last two
 * sections also merge in metadata from the matching entry in TestObject.AppliedCalibrations. Each
 * section has its own try/catch, so a failure in one section becomes an ErrorReading row and the
 * later sections still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Globalization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;

using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

using Immutable2;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General;
using CalroVex.Mercury.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.MercuryCommonBootstrapper;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.ThermalCommon.Properties;
using CalroVex.Common.Variables;
using CalroVex.Common.Analysis;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Common.DataExportSchema;

namespace CalroVex.InstrumentTriosTma
{
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        /// <summary>
        /// Appends rows to items and returns that same list, so the caller gets the input list back
        /// with the three sections added. A null items makes both the try body and the catch body
        /// throw, so the exception leaves this method.
        /// </summary>
        protected virtual IEnumerable<ParameterInformation> GetSpecificCalibrationLog(IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // Any exception in this block adds one ErrorReading row to this section. That includes
            // a null getBucket, or a record shorter than four bytes, where GetRange gets a
            // negative count. The method then moves on to the next section.
            try
            {
                // The section header is added before any lookup, so the section title appears
                // whether the outcome is data, NotApplied or ErrorReading.
                items.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.SinglePointTempCal, Guid.Empty, new OptionalArgument<string>(), "SinglePointTemperatureCalibration"));
                var spTempCal = new TmaCmdGetSinglePointTempCalResponse();
                // Only the first record with this substatus is used and any later duplicates are
                // ignored. With no such record, the outer else reports NotApplied.
                var spTCalRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x600200B);
                if (spTCalRecord != null)
                {
                    // Skips the first four bytes of the payload and decodes the remainder. For
                    // example, a record with 40 data bytes decodes bytes 4 to 39, a count of 36. A
                    // decoding error is returned through exp, and the next check reads that value.
                    InstrumentItemBase.FromBinary(spTempCal, spTCalRecord.Data.GetRange(4, spTCalRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception exp);
                    if (exp == null)
                    {
                        // A decoded GUID equal to Guid.Empty is treated the same as a missing
                        // record and reported as NotApplied.
                        if (spTempCal.GUID == Guid.Empty)
                            items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
                        else
                        {
                            // The rows that follow describe this one applied calibration as a
                            // single collection element.
                            items.Add(ParameterInformation.CreateCollectionElementStart());
                            // The name row is the only row in this section exported as
                            // HumanReadableOnly. Its display value is the localized section title.
                            items.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.SinglePointTempCal, Calibration.Name, new OptionalArgument<string>(), Guid.Empty, exportMode: ParameterInformationExportMode.HumanReadableOnly));
                            // Each row carries the typed value plus a display string formatted
                            // with the current culture, so the display text can differ by locale
                            // while the typed value stays the same.
                            items.Add(ParameterInformation.CreateDateTime(spTempCal.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, spTempCal.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TmaSinglePointTempCalTime", exportMode: ParameterInformationExportMode.HumanReadable));
                            items.Add(ParameterInformation.CreateSingle(spTempCal.ObservedTemp, Calibration.ObservedTemperature, "Observed", spTempCal.ObservedTemp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Observed", exportMode: ParameterInformationExportMode.HumanReadable));
                            items.Add(ParameterInformation.CreateSingle(spTempCal.FurnaceTempCorr, Calibration.FurnaceTemperatureCorrection, CalroVex.ThermalResources.Properties.Resources.FurnaceTempCorr, spTempCal.FurnaceTempCorr.ToString(CultureInfo.CurrentCulture), Guid.Empty, "FurnaceTempCorr", exportMode: ParameterInformationExportMode.HumanReadable));
                            items.Add(ParameterInformation.CreateSingle(spTempCal.HeaterTempCorr, Calibration.HeaterTemperatureCorrection, CalroVex.ThermalResources.Properties.Resources.HeaterTempCorr, spTempCal.HeaterTempCorr.ToString(CultureInfo.CurrentCulture), Guid.Empty, "HeaterTempCorr", exportMode: ParameterInformationExportMode.HumanReadable));
                            items.Add(ParameterInformation.CreateSingle(spTempCal.SampleTempCorr, Calibration.SampleTemperatureCorrection, CalroVex.ThermalResources.Properties.Resources.SampleTempCorr, spTempCal.SampleTempCorr.ToString(CultureInfo.CurrentCulture), Guid.Empty, "SampleTempCorr", exportMode: ParameterInformationExportMode.HumanReadable));
                        }
                    }
                    else items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
                }
                else
                    items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
            }
            catch
            {
                items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
            }
            // The second section combines the decoded instrument record with the applied
            // calibration that the test object holds for the MTMACTE type.
            try
            {
                items.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.MTMACTECalibration, Guid.Empty, new OptionalArgument<string>(), "MTMACTECalibration"));
                var mTMACTECal = new TmaCmdGetMTMACTECalConstantResponse();
                // This lookup runs before the record check, so a failing cast here gives
                // ErrorReading even when no record exists. The failing cast could be the
                // InstrumentResponse to IMercuryCalibration, or the result to ITmaCTECalData. A
                // null result only removes the metadata rows below.
                CalibrationSummaryTma.ITmaCTECalData cTECalData = (CalibrationSummaryTma.ITmaCTECalData)TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.MTMACTE);
                // The record is chosen by substatus in the same way as the first section: the
                // first match wins, and no match gives NotApplied.
                var mTMACTECalRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x600201E);
                if (mTMACTECalRecord != null)
                {
                    // Uses the same layout as the first section: four leading bytes skipped,
                    // remainder decoded, and a non-null exp reported as ErrorReading.
                    InstrumentItemBase.FromBinary(mTMACTECal, mTMACTECalRecord.Data.GetRange(4, mTMACTECalRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception exp);
                    if (exp == null)
                    {
                        // An empty GUID means no calibration is applied, even when the record was
                        // found and decoded without error.
                        if (mTMACTECal.GUID == Guid.Empty)
                            items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
                        else
                        {
                            items.Add(ParameterInformation.CreateCollectionElementStart());
                            items.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.MTMACTECalibration, Calibration.Name, new OptionalArgument<string>(), Guid.Empty, exportMode: ParameterInformationExportMode.HumanReadableOnly));
                            // A TimeApplied of DateTime.MinValue counts as no date from the
                            // instrument, and the date then comes from the applied calibration. If
                            // neither source has a date, no date row is written.
                            if (mTMACTECal.TimeApplied != DateTime.MinValue)
                                items.Add(ParameterInformation.CreateDateTime(mTMACTECal.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, mTMACTECal.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TmaMTMACTECalDate", exportMode: ParameterInformationExportMode.HumanReadable));
                            else if (cTECalData != null)
                                items.Add(ParameterInformation.CreateDateTime(cTECalData.Date, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cTECalData.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TmaMTMACTECalDate", exportMode: ParameterInformationExportMode.HumanReadable));
                            // Description, gas type, probe type and source files come only from
                            // the applied calibration, so they are missing when no MTMACTE
                            // calibration is attached to the test object.
                            if (cTECalData != null)
                            {
                                items.Add(ParameterInformation.CreateString(cTECalData.Description, Calibration.Description, CalroVex.ThermalResources.Properties.Resources.Description, Guid.Empty, "TmaMTMACTECalDescription", exportMode: ParameterInformationExportMode.HumanReadable));
                                items.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(cTECalData.GasType), Calibration.GasType, CalroVex.ThermalResources.Properties.Resources.GasType, Guid.Empty, "TmaMTMACTECalGasType", exportMode: ParameterInformationExportMode.HumanReadable));
                                items.Add(ParameterInformation.CreateString(GetProbeTypeLocalizedString(cTECalData.ProbeType), Calibration.ProbeType, CalroVex.ThermalResources.Properties.Resources.ProbeType, Guid.Empty, "TmaMTMACTECalProbeType", exportMode: ParameterInformationExportMode.HumanReadable));
                                // The counter is incremented before use, so export keys start at
                                // 1. Two source files produce TmaMTMACTECalFilePaths1 and
                                // TmaMTMACTECalFilePaths2, and each key stays unique.
                                var counter = 0;
                                foreach (var file in cTECalData.SourceFiles)
                                {
                                    counter++;
                                    items.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, CalroVex.ThermalResources.Properties.Resources.SourceFiles, Guid.Empty, "TmaMTMACTECalFilePaths" + counter, exportMode: ParameterInformationExportMode.HumanReadable));
                                }
                            }
                            // The CTE constant row is skipped only when the procedure is a
                            // standard calibration. Every other procedure type shows it.
                            if (ProcedurePreamble.Test_TestType != MercuryProcedureType.StandardCalibration)
                                items.Add(ParameterInformation.CreateDouble(mTMACTECal.MTMACTEConstant, Calibration.CTEConstant, CalroVex.ThermalResources.Properties.Resources.CTEConstant, mTMACTECal.MTMACTEConstant.ToString(CultureInfo.CurrentCulture), Guid.Empty, "MTMACTEConstant", exportMode: ParameterInformationExportMode.HumanReadable));
                            // The raw GUID row appears only when App.UserLevel compares less than
                            // or equal to SuperUser.
                            if (App.UserLevel <= UserLevels.SuperUser)
                                items.Add(ParameterInformation.CreateString(mTMACTECal.GUID.ToString(), null, CalroVex.ThermalResources.Properties.Resources.GUID, Guid.Empty, "GUID", exportMode: ParameterInformationExportMode.HumanReadable));
                        }
                    }
                    else items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
                }
                else
                    items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
            }
            catch
            {
                // Adds ErrorReading to the MTMA CTE section after any exception raised after its
                // header, and the temperature section still runs.
                items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
            }

            // The third section follows the same pattern and adds the observed/known temperature
            // table decoded from the instrument record.
            try
            {
                items.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.TempCalibration, Guid.Empty, new OptionalArgument<string>(), "TemperatureCalibration"));
                var tCalCal = new TmaCmdGetTempCalResponse();
                // This lookup is not cast to ITmaCTECalData, and this section writes no probe type
                // row. Only Date, Description, GasType and SourceFiles are read from the applied
                // calibration.
                var cal = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);
                // The temperature calibration record is selected by its own substatus code, using
                // the same first-match rule.
                var tempCalRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x600200A);
                if (tempCalRecord != null)
                {
                    // Uses the same four-byte skip as the other sections before decoding into
                    // tCalCal.
                    InstrumentItemBase.FromBinary(tCalCal, tempCalRecord.Data.GetRange(4, tempCalRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception exp);
                    if (exp == null)
                    {
                        if (tCalCal.GUID == Guid.Empty)
                            items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
                        else
                        {
                            items.Add(ParameterInformation.CreateCollectionElementStart());
                            items.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.TempCalibration, Calibration.Name, new OptionalArgument<string>(), Guid.Empty, exportMode: ParameterInformationExportMode.HumanReadableOnly));
                            // Like the CTE section, the instrument's own TimeApplied is preferred.
                            // The applied calibration's date is used only when the instrument
                            // reports DateTime.MinValue.
                            if (tCalCal.TimeApplied != DateTime.MinValue)
                                items.Add(ParameterInformation.CreateDateTime(tCalCal.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, tCalCal.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TmaTempCalDate", exportMode: ParameterInformationExportMode.HumanReadable));
                            else if (cal != null)
                                items.Add(ParameterInformation.CreateDateTime(cal.Date, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cal.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TmaTempCalDate", exportMode: ParameterInformationExportMode.HumanReadable));
                            if (cal != null)
                            {
                                items.Add(ParameterInformation.CreateString(cal.Description, Calibration.Description, CalroVex.ThermalResources.Properties.Resources.Description, Guid.Empty, "TmaTempCalDescription", exportMode: ParameterInformationExportMode.HumanReadable));
                                items.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(cal.GasType), Calibration.GasType, CalroVex.ThermalResources.Properties.Resources.GasType, Guid.Empty, "TmaTempCalGasType", exportMode: ParameterInformationExportMode.HumanReadable));
                                // Numbering starts at 1, so each source file gets a distinct key
                                // such as TmaTempCalFilePaths1 or TmaTempCalFilePaths2.
                                var counter = 0;
                                foreach (var file in cal.SourceFiles)
                                {
                                    counter++;
                                    items.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, CalroVex.ThermalResources.Properties.Resources.SourceFiles, Guid.Empty, "TmaTempCalFilePaths" + counter, exportMode: ParameterInformationExportMode.HumanReadable));
                                }
                            }
                            // CollectionStart and the matching CollectionEnd after the loop
                            // enclose the whole table. An empty TemperatureTableList still writes
                            // both markers with nothing between them.
                            items.Add(ParameterInformation.CreateCollectionStart(Calibration.TemperatureTable));
                            foreach (var tableElement in tCalCal.TemperatureTableList)
                            {
                                // Each table entry opens its own element, so its measured and
                                // known values stay paired in the output.
                                items.Add(ParameterInformation.CreateCollectionElementStart());
                                // ObservedTemp is reported as the measured temperature and
                                // CorrectTemp as the known temperature. Both use the same
                                // current-culture display formatting as the other rows.
                                items.Add(ParameterInformation.CreateSingle(tableElement.ObservedTemp, TemperatureTableEntry.MeasuredTemperature, CalroVex.ThermalResources.Properties.Resources.Measured, tableElement.ObservedTemp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TempObserved", exportMode: ParameterInformationExportMode.HumanReadable));
                                items.Add(ParameterInformation.CreateSingle(tableElement.CorrectTemp, TemperatureTableEntry.KnownTemperature, CalroVex.ThermalResources.Properties.Resources.Known, tableElement.CorrectTemp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TempCorrect", exportMode: ParameterInformationExportMode.HumanReadable));
                            }
                            items.Add(ParameterInformation.CreateCollectionEnd(Calibration.TemperatureTable));
                            // Shows the GUID under the same user-level check as in the CTE
                            // section.
                            if (App.UserLevel <= UserLevels.SuperUser)
                                items.Add(ParameterInformation.CreateString(tCalCal.GUID.ToString(), null, CalroVex.ThermalResources.Properties.Resources.GUID, Guid.Empty, "GUID", exportMode: ParameterInformationExportMode.HumanReadable));
                        }
                    }
                    else items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
                }
                else
                    items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, Guid.Empty, "NotApplied", exportMode: ParameterInformationExportMode.HumanReadable));
            }
            catch
            {
                // Adds ErrorReading to the temperature section only. Rows already added to this
                // section before the exception stay in the list ahead of this row.
                items.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, Guid.Empty, "ErrorReading", exportMode: ParameterInformationExportMode.HumanReadable));
            }
            // Returns the list that was passed in, now holding the three section headers and the
            // rows added under them.
            return items;
        }
    }
}
