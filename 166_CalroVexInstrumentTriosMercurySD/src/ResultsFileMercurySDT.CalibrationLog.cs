/*
 * Builds the calibration part of an SDT results export as an ordered list of ParameterInformation
 * entries, working from the raw GET records the instrument returned. GetCalibrationLog handles a
 * fixed sequence of calibration kinds, and the steps are the same for each: add a section header,
 * find the first record whose Substatus matches that kind, drop the record's first four bytes, and
 * decode the rest into a typed response with InstrumentItemBase.FromBinary. Each decoded response
 * becomes one of three things: a collection element with its values, a Not Applied row, or an
 * Error Reading row. Some kinds also look up the first matching entry in
 * TestObject.AppliedCalibrations, which supplies a fallback date plus description and source-file
 * details. All sections sit between one Calibrations collection start and its matching end. Detail
 * tables and GUIDs appear only when the application user level allows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.MercuryCommonTestService;
using CalroVex.General;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// This object translates a live instrument data to a file
    /// </summary>
    public partial class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
    {
        /// <summary>
        /// Function to get Calibrations.
        /// </summary>
        /// <param name="getBucket">List of bytes in GET list</param>
        /// <param name="exportModes">Export modes to be considered</param>
        public override IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // list of parameters
            Common.RenmeDor.ParameterInformationList listToReturn = new Common.RenmeDor.ParameterInformationList(exportModes, ParameterInformation.CreateSection(ThermalResources.Properties.Resources.RoomTemperatureCalibration, substituteName: "RoomTemp"));
            #region RoomTemperatureCalibration
            // Opens the Calibrations collection, which the CollectionEnd just before the return
            // closes. Every calibration section below is added between these two markers, so any
            // new section must be inserted before that final CollectionEnd or it will fall outside
            // the collection. The Room Temperature section header was already passed to the list
            // constructor together with exportModes, which is why this first block adds no
            // CreateSection of its own while every later block does.
            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.InstrumentConfiguration.Calibrations));

            // FromBinary fills this response object in place. It is created before the record
            // lookup, so it exists on every path, but when no record matches it is never read.
            SDTCmdGetRoomTempResponse rtResponse = new SDTCmdGetRoomTempResponse();
            // FirstOrDefault uses only the first record carrying this substatus; any later
            // duplicates in getBucket are ignored. When nothing matches, the result is null and
            // the section falls through to the Not Applied row at the bottom of this block.
            var rtRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x0300000Du);
            if (rtRecord != null)
            {
                // Skips the first four bytes of the record payload and decodes the remainder with
                // the current InstrumentProtocolVersion. For example, a 20-byte payload passes
                // bytes 4 through 19, which is 16 bytes, to the decoder. A payload shorter than
                // four bytes gives GetRange a negative count, and GetRange throws
                // ArgumentOutOfRangeException before FromBinary runs. That exception is not
                // reported through error and leaves this method.
                InstrumentItemBase.FromBinary(rtResponse, rtRecord.Data.GetRange(4, rtRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                // FromBinary reports decode problems through the out parameter instead of
                // throwing. Any non-null error sends the section to the Error Reading row, so
                // values from a partly decoded response never reach the output.
                if (error == null)
                {
                    // A decoded response with an empty GUID is treated as a calibration that was
                    // never applied. It produces the same Not Applied row as a missing record,
                    // with no collection element.
                    if(rtResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Starts one calibration element inside the Calibrations collection. The
                        // Name entry that follows is XmlOnly, so the XML output records which
                        // calibration this element is, while other export modes rely on the
                        // section header added earlier.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.RoomTemperatureCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // DateTime.MinValue stands for "no timestamp", and in that case the Date
                        // Applied row is left out entirely. This block has no applied-calibration
                        // lookup, so there is nothing to fall back on, unlike the Baseline, Heat
                        // Flow, Temperature, Cell Constant and Rev Cp blocks.
                        if (rtResponse.TimeApplied != DateTime.MinValue)
                        {
                            // The DateTime value is kept for structured output. The display text
                            // is formatted with CurrentCulture, so the same timestamp can read
                            // differently on machines with different regional settings.
                            listToReturn.Add(ParameterInformation.CreateDateTime(rtResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, rtResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtRoomTempDateApplied"));
                        }

                        // The "N3" format gives three decimals with group separators in the
                        // current culture. For example, 23.4567 becomes "23.457", and 1234.5
                        // becomes "1,234.500" under an English (US) culture.
                        listToReturn.Add(ParameterInformation.CreateSingle(rtResponse.MeasuredTemperature, Common.DataExportSchema.Calibration.MeasuredTemperature, ThermalResources.Properties.Resources.Measured, rtResponse.MeasuredTemperature.ToString("N3"), substituteName: "SdtRoomTempMeasured", units: ThermalResources.Properties.Resources.DegreesC));
                        // The correct temperature uses the same N3 format and DegreesC units as
                        // the measured value, so the two rows line up in the display.
                        listToReturn.Add(ParameterInformation.CreateSingle(rtResponse.CorrectTemperature, Common.DataExportSchema.Calibration.CorrectTemperature, ThermalResources.Properties.Resources.Correct, rtResponse.CorrectTemperature.ToString("N3"), substituteName: "SdtRoomTempCorrect", units: ThermalResources.Properties.Resources.DegreesC));
                    }
                }
                else
                {
                    // A decode error yields only this single row. No element start is written, so
                    // the section contributes no values.
                    listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // No record with this substatus exists in getBucket. The row written here is
                // identical to the empty-GUID case, so the output cannot tell a missing record
                // apart from an unapplied calibration.
                listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion RoomTemperatureCalibration
            #region FurnaceRoomTemperature
            // From here on, each section adds its own header to the list before its lookup. The
            // furnace block follows the same decode-and-check steps as the room temperature block
            // but looks for a different substatus.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.FurnaceRoomTemp, substituteName: "FurnaceRoomTemp"));

            SDTCmdGetFurnaceRoomTempResponse furnaceTempResponse = new SDTCmdGetFurnaceRoomTempResponse();
            // Only the first record with this substatus is used. A null result leads to the Not
            // Applied row at the end of this block.
            var furnaceTempRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03003013u);
            if (furnaceTempRecord != null)
            {
                // Applies the same four-byte skip as the room temperature block, so the same rule
                // holds: a payload shorter than four bytes throws in GetRange.
                InstrumentItemBase.FromBinary(furnaceTempResponse, furnaceTempRecord.Data.GetRange(4, furnaceTempRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                // A non-null error produces the Error Reading row instead of any values.
                if (error == null)
                {
                    // An empty GUID means this calibration counts as not applied, and no element
                    // is opened.
                    if(furnaceTempResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the element for this calibration. Its Name entry is XmlOnly, as in
                        // the other sections.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.FurnaceRoomTemp, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // There is no applied-calibration fallback here. A MinValue timestamp
                        // simply omits the date row.
                        if (furnaceTempResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(furnaceTempResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, furnaceTempResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtFurnaceRoomTempDateApplied"));
                        }
                        // Measured and correct furnace temperatures use the same N3 formatting and
                        // DegreesC units as the room temperature values.
                        listToReturn.Add(ParameterInformation.CreateSingle(furnaceTempResponse.MeasuredTemperature, Common.DataExportSchema.Calibration.MeasuredTemperature, ThermalResources.Properties.Resources.Measured, furnaceTempResponse.MeasuredTemperature.ToString("N3"), substituteName: "SdtFurnaceRoomTempMeasured", units: ThermalResources.Properties.Resources.DegreesC));
                        listToReturn.Add(ParameterInformation.CreateSingle(furnaceTempResponse.CorrectTemperature, Common.DataExportSchema.Calibration.CorrectTemperature, ThermalResources.Properties.Resources.Correct, furnaceTempResponse.CorrectTemperature.ToString("N3"), substituteName: "SdtFurnaceRoomTempCorrect", units: ThermalResources.Properties.Resources.DegreesC));
                    }
                }
                else
                {
                    // Decode failure produces one placeholder row, and the section ends there.
                    listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion FurnaceRoomTemperature
            #region DeltaTCalibration
            // The header text comes from the DTASignalSetup resource, while the substitute name is
            // DeltaTCalibration. Both that resource and this section's Name entry use the same
            // DTASignalSetup text.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.DTASignalSetup, substituteName: "DeltaTCalibration"));

            // This response is filled by FromBinary below. Its CalPoints feed the baseline table
            // that advanced users see.
            SDTCmdGetDeltaTBaselineCalibrationResponse deltaTResponse = new SDTCmdGetDeltaTBaselineCalibrationResponse();
            // Finds the first applied calibration of Baseline type. It supplies a fallback date,
            // the description and the source files. The as-cast yields null for any
            // InstrumentResponse that does not implement IMercuryCalibration, and reading
            // CalibrationType on that null throws, so every applied calibration must implement the
            // interface. This lookup runs even when the section later turns out Not Applied.
            var calDeltaT = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.Baseline); //Get FIRST Calibration
            // Selects the instrument's baseline record by substatus. Only the first match is used.
            var deltaTRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x0300000Au);
            if (deltaTRecord != null)
            {
                // Uses the same four-byte header skip, so the same short-payload rule applies.
                InstrumentItemBase.FromBinary(deltaTResponse, deltaTRecord.Data.GetRange(4, deltaTRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                // Errors reported by the decoder divert to the Error Reading row.
                if (error == null)
                {
                    // An empty GUID means not applied, even when a Baseline entry exists in
                    // AppliedCalibrations, because that entry is consulted only inside the else
                    // branch.
                    if(deltaTResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens this calibration's element, which holds the date, the description,
                        // the source files and, for advanced users, the table.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.DTASignalSetup, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // The instrument's own timestamp wins. When it is MinValue, the Date of
                        // the applied calibration is used instead. When neither is available, no
                        // date row is written. Both branches use the substitute name
                        // SdtBaselineDateApplied, so consumers see a single key whichever source
                        // supplied the date.
                        if (deltaTResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(deltaTResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, deltaTResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtBaselineDateApplied"));
                        }
                        else if (calDeltaT != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(calDeltaT.Date, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, calDeltaT.Date.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtBaselineDateApplied"));
                        }

                        // The description and source-file rows come only from the applied
                        // calibration. When there is none, these rows are omitted and the element
                        // goes straight on to the table, if the table is shown.
                        if (calDeltaT != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(calDeltaT.Description, Common.DataExportSchema.Calibration.Description, ThermalResources.Properties.Resources.Description, substituteName: "SdtBaselineDescription"));

                            // A one-based counter that numbers the source-file rows. With two
                            // source files, the substitute names are SdtBaselineCalFilePaths1 and
                            // SdtBaselineCalFilePaths2, and the labels are the SourceFiles text
                            // followed by " 1" and " 2".
                            int fileNumber = 0;
                            foreach (ITest curFile in calDeltaT.SourceFiles)
                            {
                                fileNumber++;
                                listToReturn.Add(ParameterInformation.CreateString(curFile.AbsoluteFilePath, valueComment: ThermalResources.Properties.Resources.SourceFiles + " " + fileNumber.ToString(), substituteName: "SdtBaselineCalFilePaths" + fileNumber.ToString()));
                            }
                        }

                        // The baseline table appears only when the application user level compares
                        // less than or equal to Advanced. At other levels, the element carries
                        // just the date, description and file rows.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // The table has its own collection start and end, nested inside the
                            // calibration element. Each point becomes one element of that
                            // collection.
                            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.DeltaTBaselineTable));
                            foreach (var item in deltaTResponse.CalPoints)
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                                // The display row shows the baseline as its value and the
                                // temperature plus DegreesC text as its comment. For example, Temp
                                // 100 and Baseline 0.5 give the value "0.5" with the comment "100
                                // " followed by the degrees unit. Both numbers are formatted with
                                // the default culture-sensitive ToString.
                                listToReturn.Add(ParameterInformation.CreateString(item.Baseline.ToString(), valueComment: string.Format("{0} {1}", item.Temp, ThermalResources.Properties.Resources.DegreesC), substituteName: "DegreesC"));
                                // Numeric copy of the baseline, restricted to XmlOnly so that
                                // structured output gets the raw float and not the display text.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Baseline, Common.DataExportSchema.DeltaTBaselineTableEntry.Baseline, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Numeric copy of the point temperature, also XmlOnly.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Temp, Common.DataExportSchema.DeltaTBaselineTableEntry.Temperature, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                            }
                            // Closes the baseline table collection. It is reached even when
                            // CalPoints is empty, which yields an empty table.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.DeltaTBaselineTable));
                        }
                    }
                }
                else
                {
                    // Decode failure: one placeholder row. Here the empty string is written as "",
                    // which is the same value as string.Empty.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing baseline record: the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion DeltaTCalibration
            #region WeightCalibration
            // The weight calibration block has no AppliedCalibrations lookup, so its date, when
            // present, comes only from the instrument response.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.WeightCalibration, substituteName: "WeightCalibration"));

            SDTCmdGetWeightCalibrationResponse weightResponse = new SDTCmdGetWeightCalibrationResponse();
            // Only the first record with this substatus is used.
            var weightRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000007u);
            if (weightRecord != null)
            {
                // Same four-byte header skip and the same short-payload behaviour as the other
                // blocks.
                InstrumentItemBase.FromBinary(weightResponse, weightRecord.Data.GetRange(4, weightRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied, and none of the beam or weight values are
                    // written.
                    if(weightResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the element that holds all the beam weight, gain and ratio values.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.WeightCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // A MinValue timestamp omits the date row, with no fallback. The
                        // substitute name used for this date is SdtBaselineDateApplied.
                        if (weightResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(weightResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, weightResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtBaselineDateApplied"));
                        }
                        // The reference beam values use the parameterless float ToString, so their
                        // display text uses the current culture's default formatting instead of
                        // the fixed three decimals used for temperatures.
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.ReferenceBeamWeight, Common.DataExportSchema.Calibration.ReferenceBeamWeight, ThermalResources.Properties.Resources.ReferenceBeamWeight, weightResponse.ReferenceBeamWeight.ToString(), substituteName: "ReferenceBeamWeight"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.ReferenceBeamWeightAt200C, Common.DataExportSchema.Calibration.ReferenceBeamWeightAt200C, ThermalResources.Properties.Resources.ReferenceBeamWeightAt200C, weightResponse.ReferenceBeamWeightAt200C.ToString(), substituteName: "ReferenceBeamWeightAt200C"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.ReferenceBeamGain, Common.DataExportSchema.Calibration.ReferenceBeamGain, ThermalResources.Properties.Resources.ReferenceBeamGain, weightResponse.ReferenceBeamGain.ToString(), substituteName: "ReferenceBeamGain"));

                        // The sample beam weight, weight at 200C and gain mirror the three
                        // reference beam rows, in the same order.
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.SampleBeamWeight, Common.DataExportSchema.Calibration.SampleBeamWeight, ThermalResources.Properties.Resources.SampleBeamWeight, weightResponse.SampleBeamWeight.ToString(), substituteName: "SampleBeamWeight"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.SampleBeamWeightAt200C, Common.DataExportSchema.Calibration.SampleBeamWeightAt200C, ThermalResources.Properties.Resources.SampleBeamWeightAt200C, weightResponse.SampleBeamWeightAt200C.ToString(), substituteName: "SampleBeamWeightAt200C"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.SampleBeamGain, Common.DataExportSchema.Calibration.SampleBeamGain, ThermalResources.Properties.Resources.SampleBeamGain, weightResponse.SampleBeamGain.ToString(), substituteName: "SampleBeamGain"));

                        // The ratio and both weights come next, written for all user levels.
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.WeightRatio, Common.DataExportSchema.Calibration.WeightRatio, ThermalResources.Properties.Resources.WeightRatio, weightResponse.WeightRatio.ToString(), substituteName: "WeightRatio"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.ReferenceWeight, Common.DataExportSchema.Calibration.ReferenceWeight, ThermalResources.Properties.Resources.ReferenceWeight, weightResponse.ReferenceWeight.ToString(), substituteName: "ReferenceWeight"));
                        listToReturn.Add(ParameterInformation.CreateSingle(weightResponse.SampleWeight, Common.DataExportSchema.Calibration.SampleWeight, ThermalResources.Properties.Resources.SampleWeight, weightResponse.SampleWeight.ToString(), substituteName: "SampleWeight"));

                        // The GUID row is added only when the user level compares less than or
                        // equal to Advanced. Guid.ToString uses the default hyphenated
                        // 36-character form.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(weightResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID, substituteName: "GUID"));
                        }

                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing weight record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion
            #region HeatFlowCalibration
            // The heat flow block follows the baseline pattern: a date with fallback, details from
            // the applied calibration, and an advanced-only table.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.HeatFlowCalibration, substituteName: "HeatFlowCalibration"));

            // This response's ListOfCalibrationPoints becomes the heat flow table below.
            SDTCmdGetHeatFlowCalibrationResponse heatFlowResponse = new SDTCmdGetHeatFlowCalibrationResponse();
            // First applied calibration of HeatFlow type. The same rule applies as for the
            // Baseline lookup: every entry must implement IMercuryCalibration, or the lookup
            // throws.
            var calHeatFlow = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.HeatFlow); //Get FIRST Calibration
            // Only the first record with this substatus is used.
            var heatFlowRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000006u);
            if (heatFlowRecord != null)
            {
                // Same four-byte header skip before decoding.
                InstrumentItemBase.FromBinary(heatFlowResponse, heatFlowRecord.Data.GetRange(4, heatFlowRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(heatFlowResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the heat flow element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.HeatFlowCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // Instrument timestamp first. If it is MinValue, the applied calibration's
                        // Date is used. If neither exists, there is no date row.
                        if (heatFlowResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(heatFlowResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, heatFlowResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtHeatFlowDateApplied"));
                        }
                        else if (calHeatFlow != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(calHeatFlow.Date, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, calHeatFlow.Date.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtHeatFlowDateApplied"));
                        }

                        // The description and numbered source files appear only when a HeatFlow
                        // entry was found in AppliedCalibrations.
                        if (calHeatFlow != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(calHeatFlow.Description, Common.DataExportSchema.Calibration.Description, ThermalResources.Properties.Resources.Description, substituteName: "SdtHeatFlowDescription"));

                            // One-based numbering, giving substitute names
                            // SdtHeatFlowCalFilePaths1, SdtHeatFlowCalFilePaths2, and so on.
                            int fileNumber = 0;
                            foreach (ITest curFile in calHeatFlow.SourceFiles)
                            {
                                fileNumber++;
                                listToReturn.Add(ParameterInformation.CreateString(curFile.AbsoluteFilePath, valueComment: ThermalResources.Properties.Resources.SourceFiles + " " + fileNumber.ToString(), substituteName: "SdtHeatFlowCalFilePaths" + fileNumber.ToString()));
                            }
                        }

                        // The table and the GUID are both gated on the user level comparing less
                        // than or equal to Advanced.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // Nested collection for the heat flow points.
                            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.HeatFlowTable));
                            foreach (var item in heatFlowResponse.ListOfCalibrationPoints)
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                                // The display value joins the baseline, the uV unit text and the
                                // ECurve, with two spaces before the ECurve. For example, Baseline
                                // 12.5 and ECurve 0.98 give "12.5 " followed by the uV text, then
                                // two spaces and "0.98". The comment carries the temperature with
                                // the degrees unit.
                                listToReturn.Add(ParameterInformation.CreateString(string.Format("{0} {1}  {2}", item.Baseline, ThermalResources.Properties.Resources.uV, item.ECurve), valueComment: string.Format("{0} {1}", item.Temperature, ThermalResources.Properties.Resources.DegreesC), substituteName: "DegreesC"));
                                // Raw baseline, XmlOnly, with uV units.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Baseline, Common.DataExportSchema.HeatFlowTableEntry.Baseline, units: ThermalResources.Properties.Resources.uV, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // The ECurve value is XmlOnly and has no units argument.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.ECurve, Common.DataExportSchema.HeatFlowTableEntry.ExponentialGrowthCurve, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // The point temperature is XmlOnly with DegreesC units.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Temperature, Common.DataExportSchema.HeatFlowTableEntry.Temperature, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                            }
                            // Closes the heat flow table collection.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.HeatFlowTable));

                            // Unlike the baseline block, this block writes the GUID here, inside
                            // the same advanced-only branch after the table.
                            listToReturn.Add(ParameterInformation.CreateString(heatFlowResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID, substituteName: "GUID"));
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing heat flow record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion HeatFlowCalibration
            #region TempCalibration
            // The temperature calibration block also records gas type and pan type, and writes its
            // table for every user level.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.TempCalibration, substituteName: "TempCalibration"));

            // Its TemperatureTableList supplies the measured/known pairs below.
            SDTCmdGetTemperatureCalibrationResponse tempResponse = new SDTCmdGetTemperatureCalibrationResponse();
            // First applied calibration of Temperature type. Every entry must implement
            // IMercuryCalibration, as in the earlier lookups.
            var calTemperature = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.Temperature); //Get FIRST Calibration
            // Only the first record with this substatus is used.
            var tempRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000005u);
            if (tempRecord != null)
            {
                // Same four-byte header skip.
                InstrumentItemBase.FromBinary(tempResponse, tempRecord.Data.GetRange(4, tempRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(tempResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the temperature calibration element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.TempCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // Instrument timestamp first, then the applied calibration's Date, then no
                        // row.
                        if (tempResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(tempResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, tempResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtTemperatureDateApplied"));
                        }
                        else if (calTemperature != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(calTemperature.Date, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, calTemperature.Date.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtTemperatureDateApplied"));
                        }

                        // The description, gas type, pan type and source files all depend on the
                        // applied calibration being found.
                        if (calTemperature != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(calTemperature.Description, Common.DataExportSchema.Calibration.Description, ThermalResources.Properties.Resources.Description, substituteName: "SdtTemperatureDescription"));
                            // The gas type enum is converted to localized user text through
                            // LocalizedEnums.
                            listToReturn.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(calTemperature.GasType), Common.DataExportSchema.Calibration.GasType, ThermalResources.Properties.Resources.GasType, substituteName: "SdtTemperatureGasType"));
                            // The pan type is converted to its display name through
                            // MercuryPanTypes.GetName.
                            listToReturn.Add(ParameterInformation.CreateString(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryPanTypes.GetName(calTemperature.PanType), Common.DataExportSchema.Calibration.PanType, ThermalResources.Properties.Resources.PanType, substituteName: "SdtTemperaturePanType"));
                            // One-based numbering for the SdtTempCalFilePaths rows.
                            int fileNumber = 0;
                            foreach (ITest curFile in calTemperature.SourceFiles)
                            {
                                fileNumber++;
                                listToReturn.Add(ParameterInformation.CreateString(curFile.AbsoluteFilePath, valueComment: ThermalResources.Properties.Resources.SourceFiles + " " + fileNumber.ToString(), substituteName: "SdtTempCalFilePaths" + fileNumber.ToString()));
                            }
                        }

                        // This table is written at every user level, unlike the baseline, heat
                        // flow, dual and Rev Cp tables.
                        listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.TemperatureTable));
                        // Starts at zero and is incremented before use, so the first row sees 1.
                        // That lets the first row keep unsuffixed substitute names.
                        int index = 0;
                        {
                            // The brace block around this loop only scopes it. index is declared
                            // outside the block.
                            foreach (var item in tempResponse.TemperatureTableList)
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                                index++;
                                // The first row gets the bare substitute names Measured and Known,
                                // while later rows append their number. Three rows give Measured,
                                // Known, Measured2, Known2, Measured3, Known3. The display labels
                                // always carry the number, such as the Measured text followed by "
                                // 1".
                                if (index == 1)
                                {
                                    listToReturn.Add(ParameterInformation.CreateSingle(item.Measured, Common.DataExportSchema.TemperatureTableEntry.MeasuredTemperature, string.Format("{0} {1}", ThermalResources.Properties.Resources.Measured, index), item.Measured.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "Measured", units: ThermalResources.Properties.Resources.DegreesC));
                                    listToReturn.Add(ParameterInformation.CreateSingle(item.Correct, Common.DataExportSchema.TemperatureTableEntry.KnownTemperature, string.Format("{0} {1}", ThermalResources.Properties.Resources.Known, index), item.Correct.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "Known", units: ThermalResources.Properties.Resources.DegreesC));
                                }
                                else
                                {
                                    // Rows after the first append their position to the substitute
                                    // name, which keeps the keys unique within the table.
                                    listToReturn.Add(ParameterInformation.CreateSingle(item.Measured, Common.DataExportSchema.TemperatureTableEntry.MeasuredTemperature, string.Format("{0} {1}", ThermalResources.Properties.Resources.Measured, index), item.Measured.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "Measured" + index.ToString(), units: ThermalResources.Properties.Resources.DegreesC));
                                    listToReturn.Add(ParameterInformation.CreateSingle(item.Correct, Common.DataExportSchema.TemperatureTableEntry.KnownTemperature, string.Format("{0} {1}", ThermalResources.Properties.Resources.Known, index), item.Correct.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "Known" + index.ToString(), units: ThermalResources.Properties.Resources.DegreesC));
                                }
                            }
                            // Closes the temperature table collection, including when the list is
                            // empty.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.TemperatureTable));

                            // Only the GUID row is gated by user level here. The table above is
                            // not.
                            if (MainApp.App.UserLevel <= UserLevels.Advanced)
                            {
                                listToReturn.Add(ParameterInformation.CreateString(tempResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID, substituteName: "GUID"));
                            }
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing temperature record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion TempCalibration
            #region DualWeight
            // The dual weight block has no AppliedCalibrations lookup, so it shows only the
            // instrument date and the advanced-only table.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.DualWeight, substituteName: "DualWeight"));

            SDTCmdGetDualWeightCalibrationResponse dualWeightResponse = new SDTCmdGetDualWeightCalibrationResponse();
            // Only the first record with this substatus is used.
            var dualWeightRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000009u);
            if (dualWeightRecord != null)
            {
                // Same four-byte header skip.
                InstrumentItemBase.FromBinary(dualWeightResponse, dualWeightRecord.Data.GetRange(4, dualWeightRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(dualWeightResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the dual weight element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.DualWeight, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // A MinValue timestamp omits the date row, with no fallback.
                        if (dualWeightResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(dualWeightResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, dualWeightResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtDualWeightDateApplied"));
                        }

                        // Both the table and the GUID are behind the user level check. Other users
                        // see an element that holds only the date, or nothing but the Name entry.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // Nested collection for the per-temperature weight pairs.
                            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.DualWeightTemperatureTable));

                            foreach (var item in dualWeightResponse.DualWeightList)
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                                // The display value lists both weights with their labels and mg
                                // units. For example, SampleWeight 10.2 and ReferenceWeight 9.8
                                // give the sample-weight label, "10.2" and the mg text, then a
                                // comma, then the reference-weight label, "9.8" and mg. The
                                // comment carries the temperature.
                                listToReturn.Add(ParameterInformation.CreateString(string.Format("{0} {1} {2}, {3} {4} {5}", ThermalResources.Properties.Resources.SampleWeight, item.SampleWeight, ThermalResources.Properties.Resources.mg, ThermalResources.Properties.Resources.ReferenceWeight, item.ReferenceWeight, ThermalResources.Properties.Resources.mg), valueComment: string.Format("{0} {1}", item.Temperature, ThermalResources.Properties.Resources.DegreesC), substituteName: "DegreesC"));
                                // Raw sample weight, XmlOnly, in mg.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.SampleWeight, Common.DataExportSchema.DualWeightTemperatureTableEntry.SampleWeight, units: ThermalResources.Properties.Resources.mg, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Raw reference weight, XmlOnly, in mg.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.ReferenceWeight, Common.DataExportSchema.DualWeightTemperatureTableEntry.ReferenceWeight, units: ThermalResources.Properties.Resources.mg, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Raw temperature, XmlOnly, in DegreesC.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Temperature, Common.DataExportSchema.DualWeightTemperatureTableEntry.Temperature, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                            }

                            // Closes the dual weight table collection.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.DualWeightTemperatureTable));

                            // The GUID is written after the table, still inside the advanced-only
                            // branch.
                            listToReturn.Add(ParameterInformation.CreateString(dualWeightResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID, substituteName: "GUID"));
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing dual weight record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion DualWeight
            #region DualDeltaT
            // The dual delta-T block has the same shape as dual weight, but its table holds uV
            // signal pairs.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.DualDeltaT, substituteName: "DualDeltaT"));

            SDTCmdGetDualDeltaTCalibrationResponse dualDeltaTResponse = new SDTCmdGetDualDeltaTCalibrationResponse();
            // Only the first record with this substatus is used.
            var dualDeltaTRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000011u);
            if (dualDeltaTRecord != null)
            {
                // Same four-byte header skip.
                InstrumentItemBase.FromBinary(dualDeltaTResponse, dualDeltaTRecord.Data.GetRange(4, dualDeltaTRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(dualDeltaTResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the dual delta-T element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.DualDeltaT, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // A MinValue timestamp omits the date row, with no fallback.
                        if (dualDeltaTResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(dualDeltaTResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, dualDeltaTResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtDualDeltaTDateApplied"));
                        }

                        // The table and the GUID are only for user levels comparing less than or
                        // equal to Advanced.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // Nested collection for the delta-T pairs.
                            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.DualDeltaTTemperatureTable));
                            foreach (var item in dualDeltaTResponse.DualDeltaTList)
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                                // The labels "Delta T A" and "Delta T B" are literal strings, not
                                // resources, so they stay the same in every UI language. A is
                                // paired with SampleDeltaT and B with ReferenceDeltaT, each
                                // followed by the uV text.
                                listToReturn.Add(ParameterInformation.CreateString(string.Format("{0} {1} {2}, {3} {4} {5}", "Delta T A", item.SampleDeltaT, ThermalResources.Properties.Resources.uV, "Delta T B", item.ReferenceDeltaT, ThermalResources.Properties.Resources.uV), valueComment: string.Format("{0} {1}", item.Temperature, ThermalResources.Properties.Resources.DegreesC), substituteName: "DegreesC"));
                                // Raw sample delta T, XmlOnly, in uV.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.SampleDeltaT, Common.DataExportSchema.DualDeltaTTemperatureTableEntry.SampleDeltaT, units: ThermalResources.Properties.Resources.uV, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Raw reference delta T, XmlOnly, in uV.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.ReferenceDeltaT, Common.DataExportSchema.DualDeltaTTemperatureTableEntry.ReferenceDeltaT, units: ThermalResources.Properties.Resources.uV, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Raw temperature, XmlOnly.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.Temperature, Common.DataExportSchema.DualDeltaTTemperatureTableEntry.Temperature, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                            }

                            // Closes the dual delta-T table collection.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.DualDeltaTTemperatureTable));

                            // The GUID is written after the table, inside the advanced-only
                            // branch.
                            listToReturn.Add(ParameterInformation.CreateString(dualDeltaTResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID, substituteName: "GUID"));
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing dual delta-T record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion DualDeltaT
            #region KCellCalibration
            // The cell constant block follows the temperature block: a date with fallback, gas and
            // pan details, and a table written for every user level.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.CellConstantCalibration, substituteName: "CellConstantCalibration"));

            // Its TemperatureTableList supplies the cell constant per temperature.
            SDTCmdGetKCellCalibrationResponse cellConstantResponse = new SDTCmdGetKCellCalibrationResponse();
            // First applied calibration of CellConstant type. Every entry must implement
            // IMercuryCalibration, as in the other lookups.
            var calCellConstant = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.CellConstant); //Get FIRST Calibration
            // Only the first record with this substatus is used.
            var cellConstantRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03000004u);
            if (cellConstantRecord != null)
            {
                // Same four-byte header skip.
                InstrumentItemBase.FromBinary(cellConstantResponse, cellConstantRecord.Data.GetRange(4, cellConstantRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(cellConstantResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the cell constant element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.CellConstantCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // Instrument timestamp first, then the applied calibration's Date, then no
                        // row.
                        if (cellConstantResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(cellConstantResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, cellConstantResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtKcellDateApplied"));
                        }
                        else if (calCellConstant != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(calCellConstant.Date, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, calCellConstant.Date.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtKcellDateApplied"));
                        }

                        // The description, gas type, pan type and source files come only from the
                        // applied calibration.
                        if (calCellConstant != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(calCellConstant.Description, Common.DataExportSchema.Calibration.Description, ThermalResources.Properties.Resources.Description, substituteName: "SdtKcellDescription"));
                            listToReturn.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(calCellConstant.GasType), Common.DataExportSchema.Calibration.GasType, ThermalResources.Properties.Resources.GasType, substituteName: "SdtKcellGasType"));
                            listToReturn.Add(ParameterInformation.CreateString(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryPanTypes.GetName(calCellConstant.PanType), Common.DataExportSchema.Calibration.PanType, ThermalResources.Properties.Resources.PanType, substituteName: "SdtKcellPanType"));
                            // One-based numbering for the SdtKcellFilePaths rows.
                            int fileNumber = 0;
                            foreach (ITest curFile in calCellConstant.SourceFiles)
                            {
                                fileNumber++;
                                listToReturn.Add(ParameterInformation.CreateString(curFile.AbsoluteFilePath, valueComment: ThermalResources.Properties.Resources.SourceFiles + " " + fileNumber.ToString(), substituteName: "SdtKcellFilePaths" + fileNumber.ToString()));
                            }
                        }

                        // Written at every user level, unlike most other tables.
                        listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.CellConstantTemperatureTable));
                        foreach (var item in cellConstantResponse.TemperatureTableList)
                        {
                            listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                            // Every row uses the same CellConstant1 label and the same unnumbered
                            // substitute names, so rows are told apart only by their order.
                            listToReturn.Add(ParameterInformation.CreateSingle(item.CellConstant, Common.DataExportSchema.CellConstantTemperatureTableEntry.CellConstant, ThermalResources.Properties.Resources.CellConstant1, item.CellConstant.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "CellConstant"));
                            // The temperature is shown with current-culture formatting and
                            // DegreesC units.
                            listToReturn.Add(ParameterInformation.CreateSingle(item.Temperature, Common.DataExportSchema.CellConstantTemperatureTableEntry.Temperature, ThermalResources.Properties.Resources.Temperature, item.Temperature.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "Temperature", units: ThermalResources.Properties.Resources.DegreesC));
                        }
                        // Closes the cell constant table collection.
                        listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.CellConstantTemperatureTable));

                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // This GUID row is passed no substitute name, unlike the GUID rows in
                            // most other sections.
                            listToReturn.Add(ParameterInformation.CreateString(cellConstantResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID));
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing cell constant record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion KCellCalibration

            #region VerificationCriteria
            // The verification criteria come entirely from TestObject, not from getBucket. The
            // section appears only for the EnthalpyReversible and EnthalpyVerification test types,
            // and for any other type no header is added at all.
            if (TestObject != null &&
                (TestObject.TestType == MercuryProcedureType.EnthalpyReversible || TestObject.TestType == MercuryProcedureType.EnthalpyVerification))
            {
                // Unlike the calibration blocks, this header is added only when the condition
                // holds.
                listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.VerificationCriteria, substituteName: "VerificationCriteria"));

                // Opens an element inside the Calibrations collection, with an XmlOnly Name like
                // the calibration elements have.
                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());
                listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.VerificationCriteria, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                // The temperature criterion's display text is the current-culture number followed
                // by a space and the DegreesC text.
                listToReturn.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaTemperature, Common.DataExportSchema.Calibration.VerificationCriteriaTemperature, ThermalResources.Properties.Resources.Verification_Criteria, string.Format("{0} {1}", TestObject.VerificationCriteriaTemperature.ToString(System.Globalization.CultureInfo.CurrentCulture), ThermalResources.Properties.Resources.DegreesC), substituteName: "Verification_Criteria", units: ThermalResources.Properties.Resources.DegreesC));

                // The enthalpy criterion is added only for EnthalpyVerification.
                // EnthalpyReversible gets just the temperature criterion.
                if (TestObject.TestType == MercuryProcedureType.EnthalpyVerification)
                {
                    // Shown as the number followed by " %", with "%" also passed as the units.
                    listToReturn.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaEnthalpy, Common.DataExportSchema.Calibration.VerificationCriteriaEnthalpy, ThermalResources.Properties.Resources.Verification_CriteriaEnthalpy, string.Format("{0} %", TestObject.VerificationCriteriaEnthalpy.ToString(System.Globalization.CultureInfo.CurrentCulture)), substituteName: "Verification_CriteriaEnthalpy", units: "%"));
                }
            }
            #endregion VerificationCriteria

            #region RevHeatCapacityCalibration
            // The reversible heat capacity block follows the baseline pattern, with an
            // advanced-only table.
            listToReturn.Add(ParameterInformation.CreateSection(ThermalResources.Properties.Resources.RevCpCalibration, substituteName: "RevCpCalibration"));

            // Its RevHeatCapacityTable supplies the temperature/Cp rows.
            SDTCmdGetRevHeatCapacityCalibrationResponse revHeatCapResponse = new SDTCmdGetRevHeatCapacityCalibrationResponse();
            // First applied calibration of RevCp type. Every entry must implement
            // IMercuryCalibration, as in the other lookups.
            var calRevHeatCap = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.RevCp); //Get FIRST Calibration
            // Only the first record with this substatus is used.
            var revHeatCapRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x0300000Eu);
            if (revHeatCapRecord != null)
            {
                // Same four-byte header skip.
                InstrumentItemBase.FromBinary(revHeatCapResponse, revHeatCapRecord.Data.GetRange(4, revHeatCapRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);
                if (error == null)
                {
                    // An empty GUID means not applied.
                    if(revHeatCapResponse.GUID == Guid.Empty)
                    {
                        listToReturn.Add(ParameterInformation.CreateString(string.Empty, valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
                    }
                    else
                    {
                        // Opens the Rev Cp element.
                        listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                        listToReturn.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.RevCpCalibration, Common.DataExportSchema.Calibration.Name, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                        // Instrument timestamp first, then the applied calibration's Date, then no
                        // row.
                        if (revHeatCapResponse.TimeApplied != DateTime.MinValue)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(revHeatCapResponse.TimeApplied, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, revHeatCapResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtRevCpDateApplied"));
                        }
                        else if (calRevHeatCap != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateDateTime(calRevHeatCap.Date, Common.DataExportSchema.Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, calRevHeatCap.Date.ToString(System.Globalization.CultureInfo.CurrentCulture), substituteName: "SdtRevCpDateApplied"));
                        }

                        // The description, gas type, pan type and source files appear only when a
                        // RevCp entry was found.
                        if (calRevHeatCap != null)
                        {
                            listToReturn.Add(ParameterInformation.CreateString(calRevHeatCap.Description, Common.DataExportSchema.Calibration.Description, ThermalResources.Properties.Resources.Description, substituteName: "SdtRevCpDescription"));
                            listToReturn.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(calRevHeatCap.GasType), Common.DataExportSchema.Calibration.GasType, ThermalResources.Properties.Resources.GasType, substituteName: "SdtRevCpGasType"));
                            listToReturn.Add(ParameterInformation.CreateString(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryPanTypes.GetName(calRevHeatCap.PanType), Common.DataExportSchema.Calibration.PanType, ThermalResources.Properties.Resources.PanType, substituteName: "SdtRevCpPanType"));
                            // One-based numbering for the SdtRevCpFilePaths rows.
                            int fileNumber = 0;
                            foreach (ITest curFile in calRevHeatCap.SourceFiles)
                            {
                                fileNumber++;
                                listToReturn.Add(ParameterInformation.CreateString(curFile.AbsoluteFilePath, valueComment: ThermalResources.Properties.Resources.SourceFiles + " " + fileNumber.ToString(), substituteName: "SdtRevCpFilePaths" + fileNumber.ToString()));
                            }
                        }

                        // The table and the GUID are only for user levels comparing less than or
                        // equal to Advanced.
                        if (MainApp.App.UserLevel <= UserLevels.Advanced)
                        {
                            // Nested collection for the heat capacity rows.
                            listToReturn.Add(ParameterInformation.CreateCollectionStart(Common.DataExportSchema.Calibration.HeatCapacityTable));

                            // Select pairs each row with its zero-based position, as a tuple whose
                            // fields are named item and index.
                            foreach (var item in revHeatCapResponse.RevHeatCapacityTable.Select((item, index) => (item, index)))
                            {
                                listToReturn.Add(ParameterInformation.CreateCollectionElementStart());

                                // The format puts no space between the temperature and the degrees
                                // unit. Temp 50 and Cp 1.8 give "50", then the degrees text, a
                                // space, the Cp text, ": " and "1.8". The comment is the one-based
                                // row number, so the first row shows "1".
                                listToReturn.Add(ParameterInformation.CreateString(string.Format("{0}{1} {2}: {3}",
                                    item.item.Temp.ToString(System.Globalization.CultureInfo.CurrentCulture),
                                    ThermalResources.Properties.Resources.DegreesC,
                                    ThermalResources.Properties.Resources.Cp,
                                    item.item.Cp.ToString(System.Globalization.CultureInfo.CurrentCulture)),
                                    valueComment: (item.index + 1).ToString(System.Globalization.CultureInfo.CurrentCulture), //The index starts at 0.
                                    substituteName: "DegreesC"));

                                // Raw temperature, XmlOnly.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.item.Temp, Common.DataExportSchema.HeatCapacityTableEntry.Temperature, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));
                                // Raw Cp value, XmlOnly. The units argument passed here is the
                                // DegreesC resource.
                                listToReturn.Add(ParameterInformation.CreateSingle(item.item.Cp, Common.DataExportSchema.HeatCapacityTableEntry.HeatCapacity, units: ThermalResources.Properties.Resources.DegreesC, exportModes: Common.RenmeDor.ParameterInformationExportMode.XmlOnly));

                            }
                            // Closes the heat capacity table collection.
                            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.Calibration.HeatCapacityTable));

                            // The GUID row is passed no substitute name, as in the cell constant
                            // block.
                            listToReturn.Add(ParameterInformation.CreateString(revHeatCapResponse.GUID.ToString(), valueComment: ThermalResources.Properties.Resources.GUID));
                        }
                    }
                }
                else
                {
                    // Decode failure produces the Error Reading row.
                    listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.ErrorReading, substituteName: "ErrorReading"));
                }
            }
            else
            {
                // Missing Rev Cp record produces the Not Applied row.
                listToReturn.Add(ParameterInformation.CreateString("", valueComment: ThermalResources.Properties.Resources.NotApplied, substituteName: "NotApplied"));
            }
            #endregion RevHeatCapacityCalibration

            // Closes the Calibrations collection opened at the start. This line runs on every path
            // that does not throw, because no section returns early.
            listToReturn.Add(ParameterInformation.CreateCollectionEnd(Common.DataExportSchema.InstrumentConfiguration.Calibrations));

            // Returns the built list through its IEnumerable interface, with entries in exactly
            // the order they were added above.
            return listToReturn;
        }
    }
}
