/*
 * Builds the DSC calibration log by pairing raw instrument records, picked from getBucket by
 * substatus and decoded past their 4-byte header with InstrumentItemBase.FromBinary, with the
 * matching applied-calibration history on TestObject. The cell serial number comes first. Then,
 * inside one Calibrations collection, come ECAL, T1, T-zero, temperature, cell constant, extended
 * items, verification criteria, Direct Cp and Reversing Cp, in that order. Which entries appear
 * depends on MainApp.App.UserLevel, TestObject.TestType, InstrumentType and the decoded cell type.
 * The cell-constant section also reads the selected heat-flow signal from ScalarPool.MainBucket to
 * choose which constant to list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using DataExportSchema = CalroVex.Common.DataExportSchema;
using LocalizedEnums = CalroVex.Thermal.Mercury.InstrumentSupport.LocalizedEnums;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class ResultsFileMercuryDSC : ResultsFileMercury, IThermalKCellResults
    {
        /// <summary>
        /// Builds the calibration log for this run as a flat, ordered list of parameter entries,
        /// used both for on-screen display and for data export. Each calibration record is picked
        /// from getBucket by its substatus code. The order in which entries are added is the order
        /// of the log, and collection start and end markers must stay paired so the export nests
        /// correctly.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // The export modes passed in are carried by the list, and individual entries can
            // narrow them further, for example to show-only or export-only.
            var resultList = new ParameterInformationList(exportModes);
            // fep
            var fepResponse = new DSCCmdGetFEPCellInfoResponse();

            // If no cell-info record is present, fepResponse keeps its default values. Those
            // defaults still decide later whether the Direct Cp section is shown, so the object is
            // built even when the record is missing.
            var cell = getBucket.FirstOrDefault(x => x.Substatus == 16801800u);

            // When this record is absent, no serial-number entry is added at all, and nothing such
            // as NotApplied takes its place.
            if (cell != null)
            {
                // Every record's payload starts after a 4-byte header. GetRange(4, Count - 4)
                // skips that header, so a record of 20 bytes decodes 16 bytes starting at index 4.
                // A record shorter than 4 bytes makes GetRange throw. Here the decode exception is
                // ignored, and the serial number is listed whether or not decoding succeeded.
                InstrumentItemBase.FromBinary(fepResponse, cell.Data.GetRange(4, cell.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);

                // This is added ahead of the Calibrations collection start, so it is not nested
                // inside that collection.
                resultList.Add(ParameterInformation.CreateString(fepResponse.CellSerialNumber, null, Resources.CellSerialNumber, Guid.Empty, nameof(DSCCmdGetFEPCellInfoResponse.CellSerialNumber)));
            }

            // Opens the Calibrations collection for export. The matching CollectionEnd is added as
            // the very last entry, so every section below nests inside it.
            resultList.Add(ParameterInformation.CreateCollectionStart(DataExportSchema.InstrumentConfiguration.Calibrations));

            /* Cell Calibrations */

            if (MainApp.App.UserLevel < CalroVex.Utils.UserLevels.Standard)
            {
                // The ECAL section is only listed for user levels below Standard.
                resultList.Add(ParameterInformation.CreateSection("ECAL", Guid.Empty, default(OptionalArgument<string>), "ECAL", exportMode: ParameterInformationExportMode.ShowParametersOnly));

                // Ecal Calibration

                var response = new DSCCmdGetFEPEcalResponse();

                // FirstOrDefault returns the first match, so if the bucket held two records with
                // the same substatus, only the earlier one is decoded. The same holds for every
                // record lookup below.
                var ecalCalibration = getBucket.FirstOrDefault(x => x.Substatus == 16801795u);

                if (ecalCalibration != null)
                {
                    // Each section below follows the same pattern. A decode failure is reported as
                    // an ErrorReading entry. An empty GUID means no calibration was applied, and
                    // is reported as NotApplied rather than as zeroed values.
                    InstrumentItemBase.FromBinary(response, ecalCalibration.Data.GetRange(4, ecalCalibration.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);

                    if (exception == null)
                    {
                        if (response.GUID == Guid.Empty)
                        {
                            resultList.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                        }
                        else
                        {
                            // Each applied calibration becomes one collection element inside
                            // Calibrations. The Name entry is export-only, so the exported element
                            // carries its type while the display relies on the section header
                            // instead.
                            resultList.Add(ParameterInformation.CreateCollectionElementStart());
                            resultList.Add(ParameterInformation.CreateString("ECAL", DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));
                            // The ECAL labels are the plain property names rather than localized
                            // Resources strings, and values are formatted with the parameterless
                            // ToString(). In these Create calls the raw value comes first and its
                            // display text fourth.
                            resultList.Add(ParameterInformation.CreateSingle(response.T0Bias, DataExportSchema.Calibration.T0Bias, "T0Bias", response.T0Bias.ToString(), Guid.Empty, "T0Bias"));
                            resultList.Add(ParameterInformation.CreateSingle(response.HeaterBias, DataExportSchema.Calibration.HeaterBias, "HeaterBias", response.HeaterBias.ToString(), Guid.Empty, "HeaterBias"));
                            resultList.Add(ParameterInformation.CreateSingle(response.FlangeBias, DataExportSchema.Calibration.FlangeBias, "FlangeBias", response.FlangeBias.ToString(), Guid.Empty, "FlangeBias"));
                            resultList.Add(ParameterInformation.CreateSingle(response.DeltaTBias, DataExportSchema.Calibration.DeltaTBias, "DeltaTBias", response.DeltaTBias.ToString(), Guid.Empty, "DeltaTBias"));
                            resultList.Add(ParameterInformation.CreateSingle(response.DeltaTSlope, DataExportSchema.Calibration.DeltaTSlope, "DeltaTSlope", response.DeltaTSlope.ToString(), Guid.Empty, "DeltaTSlope"));
                            resultList.Add(ParameterInformation.CreateSingle(response.DeltaT0Bias, DataExportSchema.Calibration.DeltaT0Bias, "DeltaT0Bias", response.DeltaT0Bias.ToString(), Guid.Empty, "DeltaT0Bias"));
                            resultList.Add(ParameterInformation.CreateSingle(response.DeltaT0Slope, DataExportSchema.Calibration.DeltaT0Slope, "DeltaT0Slope", response.DeltaT0Slope.ToString(), Guid.Empty, "DeltaT0Slope"));
                            resultList.Add(ParameterInformation.CreateSingle(response.PressureBias, DataExportSchema.Calibration.PressureBias, "PressureBias", response.PressureBias.ToString(), Guid.Empty, "PressureBias"));
                        }
                    }
                    else
                    {
                        // Neither this ErrorReading entry nor the NotApplied entry below opens a
                        // collection element, so in those cases the export gets no ECAL element
                        // inside Calibrations.
                        resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, ""));
                    }
                }
                else
                {
                    resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                }
            }

            // T1 and T-zero are reported as NotApplied for baseline procedures, whether or not a
            // record exists in the bucket.
            resultList.Add(ParameterInformation.CreateSection(Resources.T1Calibration, Guid.Empty, default(OptionalArgument<string>), "T1Calibration", exportMode: ParameterInformationExportMode.ShowParametersOnly));

            // When TestObject is null this test is false, so the instrument record is still read
            // and listed, just without any history details.
            if (TestObject != null && (TestObject.TestType == MercuryProcedureType.DscBaseline || TestObject.TestType == MercuryProcedureType.DscBaselineMultipleFrequency))
            {
                resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
            }
            else
            {
                var t1CalCurrentlyOnInstrument = new DSCCmdGetT1CalibrationResponse();
                // Stays null when TestObject is null or no applied T1 calibration exists. That
                // removes the history date fallback and the description, gas, pan and source-file
                // entries, while the instrument values are still listed.
                ICalibrationSummaryBase t1CalInHistory = null;

                if (TestObject != null)
                {
                    // The history lookup gives the description, gas, pan and source files that the
                    // instrument record lacks. It takes the first applied calibration of the
                    // matching type, and it casts InstrumentResponse to IMercuryCalibration, so a
                    // response of any other type would throw here.
                    t1CalInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.T1);
                }

                var t1Calibration = getBucket.FirstOrDefault(x => x.Substatus == 16777229u);

                if (t1Calibration != null)
                {
                    // The brace block that follows this call is just a plain scope, not the body
                    // of a condition. It always runs.
                    InstrumentItemBase.FromBinary(t1CalCurrentlyOnInstrument, t1Calibration.Data.GetRange(4, t1Calibration.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                    {
                        if (exception == null)
                        {
                            if (t1CalCurrentlyOnInstrument.GUID == Guid.Empty)
                            {
                                resultList.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                            }
                            else
                            {
                                // The element is opened only for an applied calibration, which is
                                // one with a non-empty GUID and a clean decode. Every entry from
                                // here to the end of this branch belongs to that element.
                                resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                resultList.Add(ParameterInformation.CreateString(Resources.T1Calibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                                // DateTime.MinValue marks a record that carries no timestamp. In
                                // that case the date from the history entry is used instead, and
                                // if there is no history entry either, no date is listed.
                                if (t1CalCurrentlyOnInstrument.TimeApplied != DateTime.MinValue)
                                {
                                    // The DateTime value is passed first for export, and the same
                                    // value formatted with the current culture is passed as
                                    // display text.
                                    resultList.Add(ParameterInformation.CreateDateTime(t1CalCurrentlyOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, t1CalCurrentlyOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "T1CalDate"));
                                }
                                else if (t1CalInHistory != null)
                                {
                                    // For example, a record whose TimeApplied is
                                    // DateTime.MinValue, together with a history entry, lists the
                                    // history Date under the same T1CalDate name, so the export
                                    // key does not change with the source.
                                    resultList.Add(ParameterInformation.CreateDateTime(t1CalInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, t1CalInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "T1CalDate"));
                                }

                                if (t1CalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateString(t1CalInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "T1CalDescription"));
                                    // The gas and pan values are converted to user-facing names
                                    // through LocalizedEnums and MercuryPanTypes before listing,
                                    // so the stored entry is the localized text, not the enum
                                    // value.
                                    resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(t1CalInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "T1CalGasType"));
                                    resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(t1CalInHistory.PanType) , DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "T1CalPanType"));

                                    // Source files are numbered from 1 in enumeration order, and
                                    // that number is part of the export key, for example
                                    // DscT1FilePaths1. Reordering SourceFiles changes which key
                                    // each path is stored under.
                                    var fileNum = 0;
                                    // An empty SourceFiles list adds no file entries, and fileNum
                                    // stays at 0.
                                    foreach (var file in t1CalInHistory.SourceFiles)
                                    {
                                        fileNum++;
                                        // With three source files, the labels read SourceFiles 1
                                        // to SourceFiles 3 and the names run DscT1FilePaths1 to
                                        // DscT1FilePaths3.
                                        resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscT1FilePaths{fileNum}"));
                                    }
                                }

                                // Slope and Offset are doubles, formatted with the current
                                // culture, and they are listed at every user level, unlike the
                                // quadratic terms below.
                                resultList.Add(ParameterInformation.CreateDouble(t1CalCurrentlyOnInstrument.Slope, DataExportSchema.Calibration.Slope, Resources.Slope, t1CalCurrentlyOnInstrument.Slope.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Slope"));
                                resultList.Add(ParameterInformation.CreateDouble(t1CalCurrentlyOnInstrument.Offset, DataExportSchema.Calibration.Offset, Resources.Offset, t1CalCurrentlyOnInstrument.Offset.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Offset"));

                                // The quadratic terms and the correction mode are only listed at
                                // Service level or lower.
                                if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Service)
                                {
                                    // These labels and names are literal English strings, not
                                    // Resources lookups, so they are not localized.
                                    resultList.Add(ParameterInformation.CreateSingle(t1CalCurrentlyOnInstrument.QuadraticA, DataExportSchema.Calibration.QuadraticA, "Quadratic A", t1CalCurrentlyOnInstrument.QuadraticA.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Quadratic A"));
                                    resultList.Add(ParameterInformation.CreateSingle(t1CalCurrentlyOnInstrument.QuadraticB, DataExportSchema.Calibration.QuadraticB, "Quadratic B", t1CalCurrentlyOnInstrument.QuadraticB.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Quadratic B"));
                                    resultList.Add(ParameterInformation.CreateSingle(t1CalCurrentlyOnInstrument.QuadraticC, DataExportSchema.Calibration.QuadraticC, "Quadratic C", t1CalCurrentlyOnInstrument.QuadraticC.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Quadratic C"));
                                }

                                // The trailing arguments attach the °C unit to the initial
                                // temperature, in the same position the other unit-bearing entries
                                // use.
                                resultList.Add(ParameterInformation.CreateSingle(t1CalCurrentlyOnInstrument.InitTemp, DataExportSchema.Calibration.InitialTemperature, Resources.InitialTemperature, t1CalCurrentlyOnInstrument.InitTemp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "InitialTemperature", false, null, Resources.DegreesC));
                                // Unlike the T-zero, temperature and cell-constant GUIDs, the T1
                                // GUID is listed at every user level.
                                resultList.Add(ParameterInformation.CreateString(t1CalCurrentlyOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "T1GUID"));

                                // This uses the same Service-level gate as the quadratic terms.
                                // The correction method comes from its own record, so it is
                                // decoded only when that gate passes.
                                if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Service)
                                {
                                    var t1CorrectionMethod = new DSCCmdGetT1CorrectionMethodResponse();

                                    var t1CGCurrentlyOnInstrument = getBucket.FirstOrDefault(x => x.Substatus == 16777234u);

                                    if (t1CGCurrentlyOnInstrument != null)
                                    {
                                        // This reuses the outer exception variable. If the
                                        // correction-method record fails to decode or is absent,
                                        // nothing is added for it, and the T1 entries already
                                        // listed stay in place.
                                        InstrumentItemBase.FromBinary(t1CorrectionMethod, t1CGCurrentlyOnInstrument.Data.GetRange(4, t1CGCurrentlyOnInstrument.Data.Count - 4), InstrumentProtocolVersion, out exception);
                                        {
                                            if (exception == null)
                                            {
                                                // Mode is listed by its ToString text, and both the
                                                // label and the name carry the trailing colon and
                                                // space.
                                                resultList.Add(ParameterInformation.CreateString(t1CorrectionMethod.Mode.ToString(), DataExportSchema.Calibration.CorrectionMode, "Correction Mode: ", Guid.Empty, "Correction Mode: "));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A failed T1 decode opens no collection element, so the export has no
                            // T1 element for this run.
                            resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, ""));
                        }
                    }
                }
                else
                {
                    resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                }
            }

            // Section headers are added with ShowParametersOnly, so they shape the display only.
            // The export nesting comes from the collection start, element and end entries instead.
            resultList.Add(ParameterInformation.CreateSection(Resources.TZeroCalibration, Guid.Empty, default(OptionalArgument<string>), "TZeroCalibration", exportMode: ParameterInformationExportMode.ShowParametersOnly));

            if (TestObject != null && (TestObject.TestType == MercuryProcedureType.DscBaseline || TestObject.TestType == MercuryProcedureType.DscBaselineMultipleFrequency))
            {
                resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
            }
            else
            {
                // The T-zero section mirrors the T1 section. Its delta values are listed with the
                // microvolt unit, and its GUID is only listed at Service level or lower.
                var t0CalCurrentlyOnInstrument = new DSCCmdGetTZeroCalibrationResponse();
                ICalibrationSummaryBase t0CalInHistory = null;

                if (TestObject != null)
                {
                    t0CalInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.Tzero);
                }
                var t0Calibration = getBucket.FirstOrDefault(x => x.Substatus == 16777218u);

                if (t0Calibration != null)
                {

                    InstrumentItemBase.FromBinary(t0CalCurrentlyOnInstrument, t0Calibration.Data.GetRange(4, t0Calibration.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                    {
                        if (exception == null)
                        {
                            // As with T1, an empty GUID adds a single NotApplied entry and opens
                            // no collection element.
                            if (t0CalCurrentlyOnInstrument.GUID == Guid.Empty)
                            {
                                resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                            }
                            else
                            {
                                resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                resultList.Add(ParameterInformation.CreateString(Resources.TZeroCalibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                                if (t0CalCurrentlyOnInstrument.TimeApplied != DateTime.MinValue)
                                {
                                    // The fallback order matches T1: first the instrument
                                    // timestamp, then the history Date, and otherwise no date
                                    // entry. Only the name differs, here TzeroCalDate.
                                    resultList.Add(ParameterInformation.CreateDateTime(t0CalCurrentlyOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, t0CalCurrentlyOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TzeroCalDate"));
                                }
                                else if (t0CalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateDateTime(t0CalInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, t0CalInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "TzeroCalDate"));
                                }

                                if (t0CalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateString(t0CalInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "TzeroCalDescription"));
                                    resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(t0CalInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "TzeroCalGasType"));
                                    resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(t0CalInHistory.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "TzeroCalPanType"));

                                    var fileNum = 0;
                                    foreach (var file in t0CalInHistory.SourceFiles)
                                    {
                                        fileNum++;
                                        // The numbering restarts at 1 for this section, so T1 and
                                        // T-zero file entries are told apart only by the DscT1 and
                                        // DscTzero name prefixes.
                                        resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscTzeroFilePaths{fileNum}"));
                                    }

                                }
                                // These four float values are listed with the microvolt unit. The
                                // DeltaTSlope and DeltaT0Slope keys are the same DataExportSchema
                                // fields the ECAL section uses, but they sit in a different
                                // collection element.
                                resultList.Add(ParameterInformation.CreateSingle(t0CalCurrentlyOnInstrument.DeltaTuVOffset, DataExportSchema.Calibration.DeltaTOffset, Resources.DeltaTOffset, t0CalCurrentlyOnInstrument.DeltaTuVOffset.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DeltaTOffset", false, null, Resources.uV));
                                resultList.Add(ParameterInformation.CreateSingle(t0CalCurrentlyOnInstrument.DeltaTuVSlope, DataExportSchema.Calibration.DeltaTSlope, Resources.DeltaTSlope, t0CalCurrentlyOnInstrument.DeltaTuVSlope.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DeltaTSlope", false, null, Resources.uV));
                                resultList.Add(ParameterInformation.CreateSingle(t0CalCurrentlyOnInstrument.DeltaT0uVOffset, DataExportSchema.Calibration.DeltaT0Offset, Resources.DeltaT0Offset, t0CalCurrentlyOnInstrument.DeltaT0uVOffset.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DeltaT0Offset", false, null, Resources.uV));
                                resultList.Add(ParameterInformation.CreateSingle(t0CalCurrentlyOnInstrument.DeltaT0uVSlope, DataExportSchema.Calibration.DeltaT0Slope, Resources.DeltaT0Slope, t0CalCurrentlyOnInstrument.DeltaT0uVSlope.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DeltaT0Slope", false, null, Resources.uV));

                                if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Service)
                                {
                                    // The T-zero GUID is listed only at Service level or lower.
                                    // Apart from that, the section lists the same entries for
                                    // every user level.
                                    resultList.Add(ParameterInformation.CreateString(t0CalCurrentlyOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "TzeroGUID"));
                                }
                            }
                        }
                        else
                        {
                            // Here the ErrorReading entry carries the name ErrorReading, and no
                            // collection element is opened.
                            resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, "ErrorReading"));
                        }
                    }
                }
                else
                {
                    resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                }
            }

            // The temperature calibration is listed for every procedure type, including baselines,
            // and its section header carries no export-mode restriction.
            resultList.Add(ParameterInformation.CreateSection(Resources.TempCalibration, Guid.Empty, default(OptionalArgument<string>), "TempCalibration"));

            // This section has no baseline test, so a baseline run that has a temperature record
            // lists it in full, including history details when TestObject supplies them.
            var tempCalCurrentlyOnInstrument = new DSCCmdGetTemperatureCalibrationResponse();

            ICalibrationSummaryBase tempCalInHistory = null;

            if (TestObject != null)
            {
                // This uses the same first-match history lookup and IMercuryCalibration cast as
                // the T1 and T-zero sections, here for the Temperature type.
                tempCalInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.Temperature);
            }

            var tempCalibration = getBucket.FirstOrDefault(x => x.Substatus == 16777219u);

            if (tempCalibration != null)
            {
                InstrumentItemBase.FromBinary(tempCalCurrentlyOnInstrument, tempCalibration.Data.GetRange(4, tempCalibration.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                {
                    if (exception == null)
                    {
                        // An empty GUID lists NotApplied and skips the temperature table entirely,
                        // including the call to AddTemperatureTableItems.
                        if (tempCalCurrentlyOnInstrument.GUID == Guid.Empty)
                        {
                            resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                        }
                        else
                        {
                            resultList.Add(ParameterInformation.CreateCollectionElementStart());
                            resultList.Add(ParameterInformation.CreateString(Resources.TempCalibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                            if (tempCalCurrentlyOnInstrument.TimeApplied != DateTime.MinValue)
                            {
                                // The name DscTempCalDate is used for both date sources, so the
                                // export key stays the same whichever one supplied the date.
                                resultList.Add(ParameterInformation.CreateDateTime(tempCalCurrentlyOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, tempCalCurrentlyOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscTempCalDate"));
                            }
                            else if (tempCalInHistory != null)
                            {
                                resultList.Add(ParameterInformation.CreateDateTime(tempCalInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, tempCalInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscTempCalDate"));
                            }

                            if (tempCalInHistory != null)
                            {
                                resultList.Add(ParameterInformation.CreateString(tempCalInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscTempCalDescription"));
                                resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(tempCalInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscTempCalGasType"));
                                resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(tempCalInHistory.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscTempCalPanType"));

                                var fileNum = 0;
                                foreach (var file in tempCalInHistory.SourceFiles)
                                {
                                    fileNum++;
                                    // For example, two source files give the names
                                    // DscTempCalFilePaths1 and DscTempCalFilePaths2.
                                    resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscTempCalFilePaths{fileNum}"));
                                }
                            }

                            // Measured and known temperatures are labelled with their index i, as
                            // supplied by AddTemperatureTableItems.
                            DSCTemperatureOffsetTable.AddTemperatureTableItems(resultList,
                                                                            tempCalCurrentlyOnInstrument.TemperatureTableList,
                                                                            DataExportSchema.Calibration.TemperatureTable,
                                                                            (i) => $"{Resources.Measured} {i}",
                                                                            (i) => $"{Resources.Known} {i}",
                                                                            (v) => v.ToString(CultureInfo.CurrentCulture),
                                                                            Resources.DegreesC, null);

                            // The temperature calibration GUID comes after the table and is listed
                            // only at Service level or lower.
                            if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Service)
                            {
                                resultList.Add(ParameterInformation.CreateString(tempCalCurrentlyOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "tempCalGUID"));
                            }
                        }
                    }
                    else
                    {
                        resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, "ErrorReading"));
                    }
                }
            }
            else
            {
                resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
            }


            // Like the temperature header, this one is added without an export-mode override, so
            // it keeps the modes the list was created with.
            resultList.Add(ParameterInformation.CreateSection(Resources.CellConstantCalibration, Guid.Empty, default(OptionalArgument<string>), "CellConstantCalibration"));


            // The cell-constant response type depends on the instrument, so it is created through
            // CreateCellConstantResponseForThisInstrument rather than with new.
            var kcellOnInstrument = CreateCellConstantResponseForThisInstrument();
            ICalibrationSummaryBase kCellInHistory = null;

            if (TestObject != null)
            {
                kCellInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.KCell);
            }
            // The same instance from CreateCellConstantResponseForThisInstrument is filled by
            // FromBinary below, so its concrete type decides how the record bytes are read.
            var kCellCalibration = getBucket.FirstOrDefault(x => x.Substatus == 16777220u);

            if (kCellCalibration != null)
            {
                InstrumentItemBase.FromBinary(kcellOnInstrument, kCellCalibration.Data.GetRange(4, kCellCalibration.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                {
                    if (exception == null)
                    {
                        // An empty GUID lists NotApplied before the heat-flow setting is read, so
                        // Enum.Parse below runs only for an applied cell constant.
                        if (kcellOnInstrument.GUID == Guid.Empty)
                        {
                            resultList.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                        }
                        else
                        {
                            // Every entry from here to the GUID, including whatever the heat-flow
                            // switch adds, belongs to this one cell-constant element.
                            resultList.Add(ParameterInformation.CreateCollectionElementStart());
                            resultList.Add(ParameterInformation.CreateString(Resources.CellConstantCalibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                            if (kcellOnInstrument.TimeApplied != DateTime.MinValue)
                            {
                                resultList.Add(ParameterInformation.CreateDateTime(kcellOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, kcellOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscKCellCalDate"));
                            }
                            else if (kCellInHistory != null)
                            {
                                // The fallback order matches the other sections: first the
                                // instrument timestamp, then the history Date.
                                resultList.Add(ParameterInformation.CreateDateTime(kCellInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, kCellInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscKCellCalDate"));
                            }


                            if (kCellInHistory != null)
                            {
                                resultList.Add(ParameterInformation.CreateString(kCellInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscKCellCalDescription"));
                                resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(kCellInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscKCellCalGasType"));
                                resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(kCellInHistory.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscKCellCalPanType"));

                                var fileNum = 0;
                                foreach (var file in kCellInHistory.SourceFiles)
                                {
                                    fileNum++;
                                    // The prefix for these names is DscKcell, so they don't
                                    // collide with the other sections' file-path names.
                                    resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscKcellFilePaths{fileNum}"));
                                }
                            }

                            // The selected heat-flow signal decides which cell constant is listed.
                            // Enum.Parse throws if the stored string is not a MercuryHeatFlowType
                            // name. Any heat-flow type not handled by the switch lists no
                            // constant, only the GUID.
                            var heatFlowType = (MercuryHeatFlowType)Enum.Parse(typeof(MercuryHeatFlowType), ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.SelectHeatFlow]).GetString());
                            // The unit of the onset slope, built as mW/°C.
                            var uom = Resources.mW + "/" + Resources.DegreesC;

                            // WLDTA and LDTA share one branch that reads the T4P values, WLDCp
                            // reads the T4 values, and WLDT1 reads the T1 values, possibly from
                            // history on coin cells.
                            switch (heatFlowType)
                            {
                                case MercuryHeatFlowType.WLDTA:
                                case MercuryHeatFlowType.LDTA:
                                {
                                    // For T4P the constant always comes from the instrument
                                    // record. The history entry is used only for the date,
                                    // description, gas, pan and file entries above.
                                    var kCellEntry = kcellOnInstrument.KcellEntry;
                                    // A constant of exactly 1.0 is taken to mean no calibration,
                                    // and is listed as NotApplied along with no slope.
                                    var t4Present = kCellEntry.KCellT4P!=1.0F;
                                    // For example, a KCellT4P of 1.0 lists NotApplied under the
                                    // T4P label and adds no slope, while 0.98 lists 0.98 and then
                                    // the scaled slope.
                                    resultList.Add(t4Present
                                        ? ParameterInformation.CreateSingle(kCellEntry.KCellT4P, DataExportSchema.Calibration.KCellT4P, Resources.T4PKCell, kCellEntry.KCellT4P.ToString(CultureInfo.CurrentCulture), Guid.Empty, "KCell")
                                        : ParameterInformation.CreateString(Resources.NotApplied, null, Resources.T4PKCell, Guid.Empty, "KCell"));
                                    if (t4Present)
                                    {
                                        // The stored slope is multiplied by 1000 for display in
                                        // mW/°C. For example, 0.0025 becomes 2.5.
                                        var kCellT4ModifiedSlope = kCellEntry.OnsetSlopeT4P * 1000;

                                        // The display text puts the unit after the scaled number,
                                        // for example 2.5 mW/°C, and the unit is also passed
                                        // separately as the last argument.
                                        resultList.Add(ParameterInformation.CreateSingle(kCellT4ModifiedSlope, DataExportSchema.Calibration.OnsetSlope, Resources.OnsetSlope, kCellT4ModifiedSlope.ToString(CultureInfo.CurrentCulture) + " " + uom, Guid.Empty, "KCellSlope", false, null, uom));
                                    }
                                    break;
                                }

                                case MercuryHeatFlowType.WLDCp:
                                {
                                    var kCellEntry = kcellOnInstrument.KcellEntry;
                                    // This uses the same exact 1.0 test as the T4P branch, applied
                                    // here to KCellT4, under the T4 label.
                                    var t4Present = kCellEntry.KCellT4 != 1.0F;

                                    resultList.Add(t4Present
                                        ? ParameterInformation.CreateSingle(kCellEntry.KCellT4, DataExportSchema.Calibration.KCellT4, Resources.T4KCell, kCellEntry.KCellT4.ToString(CultureInfo.CurrentCulture), Guid.Empty, "KCell")
                                        : ParameterInformation.CreateString(Resources.NotApplied, null, Resources.T4KCell, Guid.Empty, "KCell"));
                                    if (t4Present)
                                    {
                                        // The slope is scaled by 1000 as in the T4P branch, so
                                        // 0.004 becomes 4.
                                        var kCellT4ModifiedSlope = kCellEntry.OnsetSlopeT4 * 1000;
                                        resultList.Add(ParameterInformation.CreateSingle(kCellT4ModifiedSlope, DataExportSchema.Calibration.OnsetSlope, Resources.OnsetSlope, kCellT4ModifiedSlope.ToString(CultureInfo.CurrentCulture) + " " + uom, Guid.Empty, "KCellSlope", false, null, uom));
                                    }
                                    break;
                                }
                                case MercuryHeatFlowType.WLDT1:
                                {
                                    // For coin-cell instruments, the entry to show may come from
                                    // the history record rather than the instrument, as chosen by
                                    // SelectCellConstForCoinCellT1MultiRowDisplay.
                                    var cellConstantCalibrationResponse = InstrumentType == InstrumentGeneral.InstrumentType.MercuryDSCCoinCell
                                        ? SelectCellConstForCoinCellT1MultiRowDisplay(kcellOnInstrument, kCellInHistory)
                                        : kcellOnInstrument;

                                    // Multi-row coin-cell data is listed when the chosen response
                                    // carries additional entries. Failing that, the history's
                                    // standard rows are used when there are more than one of them.
                                    // Otherwise a single T1 constant is listed, read from the
                                    // instrument record.
                                    if (InstrumentType == InstrumentGeneral.InstrumentType.MercuryDSCCoinCell &&
                                        cellConstantCalibrationResponse.AdditionalEntries != null &&
                                        cellConstantCalibrationResponse.AdditionalEntries.Count > 0)
                                    {
                                        // This lists the rows of the chosen response, which may be
                                        // the history copy rather than kcellOnInstrument, and then
                                        // goes straight to the break below.
                                        AppendCoinCellT1KCellParametersForShowParameters(resultList, cellConstantCalibrationResponse, uom);
                                    }
                                    else
                                    {
                                        // This is reached when the chosen response has no
                                        // additional entries. A KcellCalData history record with
                                        // two or more standard rows still gets the multi-row list,
                                        // while a single row falls through to the one-value path
                                        // below.
                                        if (InstrumentType == InstrumentGeneral.InstrumentType.MercuryDSCCoinCell
                                            && kCellInHistory is CalibrationSummaryDsc.KcellCalData coinDataForDisplay
                                            && coinDataForDisplay.CoinCellKCellT1StandardRows != null
                                            && coinDataForDisplay.CoinCellKCellT1StandardRows.Count > 1)
                                        {
                                            AppendCoinCellT1KCellParametersFromStandardRows(resultList,
                                                                                            coinDataForDisplay.CoinCellKCellT1StandardRows,
                                                                                            uom);
                                            // Leaves the switch early so that the single-row T1
                                            // entries are not added after the multi-row list. The
                                            // GUID below is still listed.
                                            break;
                                        }

                                        // The single-value path reads kcellOnInstrument directly,
                                        // not the response chosen above, so on a coin cell the
                                        // history copy is not used here.
                                        var kCellEntry = kcellOnInstrument.KcellEntry;
                                        var kCellT1 = kCellEntry.KCellT1;

                                        // As with T4, a T1 constant of exactly 1 means NotApplied,
                                        // and no slope is then listed.
                                        resultList.Add(kcellOnInstrument.KcellEntry.KCellT1 == 1
                                            ? ParameterInformation.CreateString(Resources.NotApplied, null, Resources.T1KCell, Guid.Empty, "KCell")
                                            : ParameterInformation.CreateSingle(kCellT1, DataExportSchema.Calibration.KCellT1, Resources.T1KCell, kCellT1.ToString(CultureInfo.CurrentCulture), Guid.Empty, "KCell"));

                                        // The float is compared with the int literal 1, so only an
                                        // exact 1.0 removes the slope. A value such as 0.9999
                                        // still lists both the constant and the slope.
                                        if (kcellOnInstrument.KcellEntry.KCellT1 != 1)
                                        {
                                            // OnsetSlopeT1 is scaled by 1000 like the T4 slopes,
                                            // so 0.0031 becomes 3.1 in mW/°C.
                                            var kCellModifiedSlope = kCellEntry.OnsetSlopeT1 * 1000;
                                            resultList.Add(ParameterInformation.CreateSingle(kCellModifiedSlope, DataExportSchema.Calibration.OnsetSlope, Resources.OnsetSlope, kCellModifiedSlope.ToString(CultureInfo.CurrentCulture) + " " + uom, Guid.Empty, "KCellSlope", false, null, uom));
                                        }
                                    }
                                    break;
                                }
                              
                            }
                            // This runs after whichever switch branch ran, including the early
                            // break from the standard-rows path and heat-flow types the switch
                            // does not handle.
                            if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Service)
                            {
                                resultList.Add(ParameterInformation.CreateString(kcellOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "KcellGUID"));
                            }
                        }
                    }
                    else
                    {
                        // A failed decode lists ErrorReading, and the heat-flow setting is never
                        // read.
                        resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, "ErrorReading"));
                    }
                }
            }
            else
            {
                // When the cell-constant record is missing, NotApplied is listed whether or not
                // TestObject holds a history entry for it.
                resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
            }

            // Further calibration log items are appended here, inside the Calibrations collection,
            // before the verification criteria.
            AddExtendedCalibrationLogItems(resultList, getBucket, exportModes);

            // verification criteria - only verification procedures
            if (TestObject != null)
            {
                // Verification criteria are listed only for temperature and enthalpy verification
                // procedures. The enthalpy criterion is a percentage, and only the enthalpy
                // procedure adds it.
                if (TestObject.TestType == MercuryProcedureType.DscTemperatureVerification || TestObject.TestType == MercuryProcedureType.DscEnthalpyVerification)
                {
                    // These entries come from TestObject alone, not from getBucket, and they form
                    // their own collection element that uses the same Calibration.Name key as the
                    // calibration elements.
                    resultList.Add(ParameterInformation.CreateSection(Resources.VerificationCriteria, Guid.Empty, default(OptionalArgument<string>), "VerificationCriteria", exportMode: ParameterInformationExportMode.ShowParametersOnly));
                    resultList.Add(ParameterInformation.CreateCollectionElementStart());
                    resultList.Add(ParameterInformation.CreateString(Resources.VerificationCriteria, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));
                    // The display text is the value, a space and the °C unit, for example 2.5 °C,
                    // and the unit is also passed as the last argument.
                    resultList.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaTemperature, DataExportSchema.Calibration.VerificationCriteriaTemperature, Resources.Verification_Criteria, string.Format("{0} {1}", TestObject.VerificationCriteriaTemperature.ToString(CultureInfo.CurrentCulture), Resources.DegreesC), Guid.Empty, "Verification_Criteria", false, null, Resources.DegreesC));
                    if (TestObject.TestType == MercuryProcedureType.DscEnthalpyVerification)
                    {
                        // For example, a criterion of 1.5 is shown as 1.5 %, with % passed as the
                        // unit.
                        resultList.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaEnthalpy, DataExportSchema.Calibration.VerificationCriteriaEnthalpy, Resources.Verification_CriteriaEnthalpy, string.Format("{0} %", TestObject.VerificationCriteriaEnthalpy.ToString(CultureInfo.CurrentCulture)), Guid.Empty, "Verification_CriteriaEnthalpy", false, null, "%"));
                    }
                }
            }

            //Direct Cp Calibrations
            if (fepResponse.CellType != InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.CoinCell && InstrumentType != InstrumentGeneral.InstrumentType.MercuryDSCCoinCell)
            {
                // This is reached only when both the decoded cell type, which is its default when
                // the cell record was missing, and InstrumentType rule out a coin cell.
                resultList.Add(ParameterInformation.CreateSection(Resources.DirectCpCalibration, Guid.Empty, default(OptionalArgument<string>), "DirectCpCalibration", exportMode: ParameterInformationExportMode.ShowParametersOnly));

                var cpCalCurrentlyOnInstrument = new DSCCmdGetHeatCapacityCalibrationResponse();

                ICalibrationSummaryBase cpCalInHistory = null;

                if (TestObject != null)
                {
                    // This is the first applied calibration of type DirectCp, with the same
                    // IMercuryCalibration cast as the other history lookups.
                    cpCalInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.DirectCp);
                }

                var cpCal = getBucket.FirstOrDefault(x => x.Substatus == 16777221u);

                if (cpCal != null)
                {
                    InstrumentItemBase.FromBinary(cpCalCurrentlyOnInstrument, cpCal.Data.GetRange(4, cpCal.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                    {
                        if (exception == null)
                        {
                            // An empty GUID lists NotApplied, and no heat-capacity table
                            // collection is opened.
                            if (cpCalCurrentlyOnInstrument.GUID == Guid.Empty)
                            {
                                resultList.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                            }
                            else
                            {
                                resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                resultList.Add(ParameterInformation.CreateString(Resources.DirectCpCalibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                                if (cpCalCurrentlyOnInstrument.TimeApplied != DateTime.MinValue)
                                {
                                    resultList.Add(ParameterInformation.CreateDateTime(cpCalCurrentlyOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, cpCalCurrentlyOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscCpCalDate"));
                                }
                                else if (cpCalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateDateTime(cpCalInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, cpCalInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscCpCalDate"));
                                }

                                if (cpCalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateString(cpCalInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscCpCalDescription"));
                                    resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(cpCalInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscCpCalGasType"));
                                    resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(cpCalInHistory.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscCpCalPanType"));

                                    var fileNum = 0;
                                    foreach (var file in cpCalInHistory.SourceFiles)
                                    {
                                        fileNum++;
                                        resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscDirectCpFilePaths{fileNum}"));
                                    }
                                }
                                // The Direct Cp GUID is listed at every user level, under the name
                                // Cp ID.
                                resultList.Add(ParameterInformation.CreateString(cpCalCurrentlyOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "Cp ID"));
                                // The heat-capacity table is nested as its own collection inside
                                // this calibration's element, one element per row. Its
                                // CollectionEnd must follow the loop. An empty table still exports
                                // an empty collection.
                                resultList.Add(ParameterInformation.CreateCollectionStart(DataExportSchema.Calibration.HeatCapacityTable));
                                // Each row gets its own element inside the table collection, so a
                                // table of three rows exports three elements between the start and
                                // end markers.
                                foreach (var item in cpCalCurrentlyOnInstrument.HeatCapacityTable)
                                {
                                    resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                    // item.Temp is formatted with the default culture through
                                    // string concatenation, while Cp is formatted with the current
                                    // culture.
                                    resultList.Add(ParameterInformation.CreateSingle(item.Temp, DataExportSchema.HeatCapacityTableEntry.Temperature, Resources.Temperature, item.Temp + string.Format(" {0}", Resources.DegreesC), Guid.Empty, "Temperature", false, null, Resources.DegreesC));
                                    resultList.Add(ParameterInformation.CreateSingle(item.Cp, DataExportSchema.HeatCapacityTableEntry.HeatCapacity, Resources.Cp, item.Cp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Cp"));
                                }
                                // This closes the table collection opened just above the loop, and
                                // it must come before any further entry of this calibration
                                // element.
                                resultList.Add(ParameterInformation.CreateCollectionEnd(DataExportSchema.Calibration.HeatCapacityTable));
                            }
                        }
                        else
                        {
                            resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, "ErrorReading"));
                        }
                    }
                }
                else
                {
                    // When the Direct Cp record is missing, NotApplied is listed, unlike the
                    // Reversing Cp section below.
                    resultList.Add(ParameterInformation.CreateString("", null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                }
            }

            // Reversing Cp is skipped only by instrument type. Unlike the other sections, nothing
            // is added when its record is absent from the bucket.
            if (InstrumentType != InstrumentGeneral.InstrumentType.MercuryDSCCoinCell)
            {
                resultList.Add(ParameterInformation.CreateSection(Resources.RevCpCalibration, Guid.Empty, default(OptionalArgument<string>), "RevCpCalibration", exportMode: ParameterInformationExportMode.ShowParametersOnly));

                // The names are reused in a separate scope, while this section decodes the
                // reversing heat-capacity response type and looks up RevCp in history.
                var cpCalCurrentlyOnInstrument = new DSCCmdGetRevHeatCapacityCalibrationResponse();

                ICalibrationSummaryBase cpCalInHistory = null;

                if (TestObject != null)
                {
                    cpCalInHistory = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.RevCp);
                }

                var cpCal = getBucket.FirstOrDefault(x => x.Substatus == 16777222u);

                if (cpCal != null)
                {
                    InstrumentItemBase.FromBinary(cpCalCurrentlyOnInstrument, cpCal.Data.GetRange(4, cpCal.Data.Count - 4), InstrumentProtocolVersion, out Exception exception);
                    {
                        if (exception == null)
                        {
                            // An empty GUID lists NotApplied, as in the Direct Cp section.
                            if (cpCalCurrentlyOnInstrument.GUID == Guid.Empty)
                            {
                                resultList.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied"));
                            }
                            else
                            {
                                resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                resultList.Add(ParameterInformation.CreateString(Resources.RevCpCalibration, DataExportSchema.Calibration.Name, default(OptionalArgument<string>), Guid.Empty, exportMode: ParameterInformationExportMode.ExportFileOnly));

                                if (cpCalCurrentlyOnInstrument.TimeApplied != DateTime.MinValue)
                                {
                                    resultList.Add(ParameterInformation.CreateDateTime(cpCalCurrentlyOnInstrument.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, cpCalCurrentlyOnInstrument.TimeApplied.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscRevCpCalDate"));
                                }
                                else if (cpCalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateDateTime(cpCalInHistory.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, cpCalInHistory.Date.ToString(CultureInfo.CurrentCulture), Guid.Empty, "DscRevCpCalDate"));
                                }

                                if (cpCalInHistory != null)
                                {
                                    resultList.Add(ParameterInformation.CreateString(cpCalInHistory.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscRevCpCalDescription"));
                                    resultList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(cpCalInHistory.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscRevCpCalGasType"));
                                    resultList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(cpCalInHistory.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscRevCpCalPanType"));

                                    var fileNum = 0;
                                    foreach (var file in cpCalInHistory.SourceFiles)
                                    {
                                        fileNum++;
                                        resultList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + fileNum, Guid.Empty, $"DscRevCpFilePaths{fileNum}"));
                                    }
                                }
                                // The Reversing Cp GUID is listed at every user level, under the
                                // name RevCp ID.
                                resultList.Add(ParameterInformation.CreateString(cpCalCurrentlyOnInstrument.GUID.ToString(), null, Resources.GUID, Guid.Empty, "RevCp ID"));
                                // The rows are nested the same way as in Direct Cp, with one
                                // element per row between this start and the end marker after the
                                // loop.
                                resultList.Add(ParameterInformation.CreateCollectionStart(DataExportSchema.Calibration.HeatCapacityTable));
                                foreach (var item in cpCalCurrentlyOnInstrument.HeatCapacityTable)
                                {
                                    resultList.Add(ParameterInformation.CreateCollectionElementStart());
                                    resultList.Add(ParameterInformation.CreateSingle(item.Temp, DataExportSchema.HeatCapacityTableEntry.Temperature, Resources.Temperature, item.Temp + string.Format(" {0}", Resources.DegreesC), Guid.Empty, "Temperature", false, null, Resources.DegreesC));
                                    resultList.Add(ParameterInformation.CreateSingle(item.Cp, DataExportSchema.HeatCapacityTableEntry.HeatCapacity, Resources.Cp, item.Cp.ToString(CultureInfo.CurrentCulture), Guid.Empty, "Cp"));
                                }
                                resultList.Add(ParameterInformation.CreateCollectionEnd(DataExportSchema.Calibration.HeatCapacityTable));
                            }
                        }
                        else
                        {
                            // A failed decode lists ErrorReading, even though a missing record
                            // lists nothing.
                            resultList.Add(ParameterInformation.CreateString("", null, Resources.ErrorReading, Guid.Empty, "ErrorReading"));
                        }
                    }
                }
            }

            // Closes the Calibrations collection opened before the cell calibrations. This must
            // stay the last entry added.
            resultList.Add(ParameterInformation.CreateCollectionEnd(DataExportSchema.InstrumentConfiguration.Calibrations));

            // Callers get the entries in exactly the order they were added, which is the order of
            // both the display and the export nesting.
            return resultList;
        }
    }
}
