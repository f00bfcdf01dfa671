/*
 * Supplies the multi-sample DSC results file's header layout, its sample-size graph text, a K-cell
 * text report and its applied calibrations, mostly by reading the scalar pool and the stored
 * instrument get records. When the sensor-location scalar equals LocationC, the header list and
 * the sample-size string switch to a layout that lists sample sizes A, B and C. Otherwise the
 * inherited behaviour, or a plain sample size, is used. WriteKCell and
 * PopulateAppliedCalibrationsFromGetRecords each take the first get record with a given Substatus,
 * skip its first four bytes and decode the rest into a response object using
 * InstrumentProtocolVersion. A static helper turns K-cell points into a marked collection of
 * parameter items.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using IParameterInformationList = CalroVex.Common.RenmeDor.IParameterInformationList;
using static CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using CommonScalarIds = CalroVex.CommonComponents.General.ScalarIds;
using ParameterInformationExportMode = CalroVex.Common.RenmeDor.ParameterInformationExportMode;
using DataExportSchema = CalroVex.Common.DataExportSchema;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    public partial class ResultsFileMercuryDscMultiSample : ResultsFileMercuryDSC
    {
        /// <summary>
        /// Appends one collection to items for a sample. It starts with a start marker keyed by the
        /// keyword and sampleIndex. Each point then adds an element start, a display-only string
        /// and three numeric entries. A matching end marker closes the collection. An empty points
        /// sequence still yields the start and end markers.
        /// </summary>
        private static void AddKCellPointXItems(IParameterInformationList items, IEnumerable<KCellPointX> points, string name, string resourceId, Keyword dataExportCollectionKeyword, int sampleIndex)
        {
            items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionStart(dataExportCollectionKeyword, sampleIndex));
            foreach (KCellPointX point in points)
            {
                items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionElementStart());
                // The display row has a value like "{KcellT4P} {OnsetSlope} {slope} {mW}/{°C}" and
                // a label like "{name} {KCell} {at} {temp} {°C}". Export mode Ignored keeps it out
                // of the export, so only the three single values below carry the numbers.
                items.Add(CalroVex.Utils.ParameterInformation.CreateString(string.Format("{0} {1} {2} {3}/{4}", point.KcellT4P.ToString(CultureInfo.CurrentCulture), Resources.OnsetSlope, point.OnsetSlopeT4P, Resources.mW, Resources.DegreesC), null, (OptionalArgument<string>)string.Format("{0} {1} {2} {3} {4}", name, Resources.KCell, Resources.at, point.KnownMeltTemp.ToString(CultureInfo.CurrentCulture), Resources.DegreesC), default, resourceId, false, null, null, ParameterInformationExportMode.Ignored, null));
                // Each numeric entry is tagged with its own schema field and exported with a unit.
                // Within every element the order is T4P, then onset slope, then known melt
                // temperature.
                items.Add(CalroVex.Utils.ParameterInformation.CreateSingle(point.KcellT4P, DataExportSchema.KCellPointXTableEntry.T4P, default(OptionalArgument<String>), default(OptionalArgument<String>), default(Guid), null, false, null, Resources.mW, ParameterInformationExportMode.Units, null));
                items.Add(CalroVex.Utils.ParameterInformation.CreateSingle(point.OnsetSlopeT4P, DataExportSchema.KCellPointXTableEntry.OnsetSlopeT4P, default(OptionalArgument<String>), default(OptionalArgument<String>), default(Guid), null, false, null, Resources.DegreesC, ParameterInformationExportMode.Units, null));
                items.Add(CalroVex.Utils.ParameterInformation.CreateSingle(point.KnownMeltTemp, DataExportSchema.KCellPointXTableEntry.KnownMeltTemperature, default(OptionalArgument<String>), default(OptionalArgument<String>), default(Guid), null, false, null, Resources.DegreesC, ParameterInformationExportMode.Units, null));
            }
            items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionEnd(dataExportCollectionKeyword, sampleIndex));
        }

        /// <summary>
        /// In LocationC mode the header becomes nine items, alternating left and right, with the
        /// full file name centred last. Every item is shown only if its scalar is set, and
        /// HeaderSampleSizeString is resolved through GetGraphTextItem below.
        /// </summary>
        public override List<GraphTextItem> GetDefaultHeaderItems()
        {
            if (ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() == (int)DscSensorLocation.LocationC)
            {
                return new List<GraphTextItem>()
                {
                    new GraphTextItem( GraphTextPosition.Left, CommonScalarIds.GraphLegendSampleName,GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Right, CommonScalarIds.GraphLegendInstrumentNameAndRunDate,GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Left, CommonScalarIds.GraphLegendSampleNotes,GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Right, ThermalScalarIds.HeaderSampleSizeString, GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Left, CommonScalarIds.GraphLegendMethodName, GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Right, ThermalScalarIds.PanTypeId, GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Left, CommonScalarIds.GraphLegendOperator, GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Right, CommonScalarIds.GraphLegendProject,GraphTextShow.OnlyIfSet),
                    new GraphTextItem( GraphTextPosition.Center, CommonScalarIds.GraphTextFullFileName, GraphTextShow.OnlyIfSet),

                };
            }
            // Any other sensor location keeps the inherited header layout.
            return base.GetDefaultHeaderItems();
        }

        /// <summary>
        /// Only HeaderSampleSizeString is handled here. All other ids, and this id when the
        /// sensor-location scalar is absent from the pool, are passed to the base class.
        /// </summary>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            if (scalarId == ThermalScalarIds.HeaderSampleSizeString)
            {
                // A value already stored in the pool takes precedence over the computed string.
                if (ScalarPool.MainBucket.Contains(ThermalScalarIds.HeaderSampleSizeString))
                {
                    return ScalarPool.MainBucket[ThermalScalarIds.HeaderSampleSizeString];
                }
                Scalar scalar = new Scalar(ScalarIds.GenericString);

                StringBuilder mySampleSizeSb = new StringBuilder();
                if (ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
                {
                    if (ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() == (int)DscSensorLocation.LocationC)
                    {
                        // Sample is cast to X3Sample, so in this branch the file's sample must be
                        // of that type.
                        X3Sample mySample = (X3Sample)Sample;
                        //	A 8.324 mg, B 8.584 mg, C 8.024mg

                        if (mySample.UseSampleA)
                        {
                            // Each enabled flag appends "label value units, ". Each size uses its
                            // own scalar id, so it is formatted with that scalar's variable and
                            // units.
                            string myA = GetFormattedScalarValue(ScalarIds.ThermalSampleSize, mySample.SampleSize);
                            mySampleSizeSb.Append ($"{Resources.A} {myA}, ");
                        }
                        if (mySample.UseSampleB)
                        {
                            string myB = GetFormattedScalarValue(ThermalScalarIds.ThermalSampleBSize, mySample.SampleBSize);
                            mySampleSizeSb.Append(string.Format("{0} {1}, ", Resources.B, myB));
                        }
                        if (mySample.UseSampleC)
                        {
                            string myC = GetFormattedScalarValue(ThermalScalarIds.ThermalSampleCSize, mySample.SampleCSize);
                            mySampleSizeSb.Append(string.Format("{0} {1}, ", Resources.C, myC));
                        }
                        // remove the appended space and comma 
                        if (mySampleSizeSb.Length > 0)
                        {
                            // Drops the final two characters left by the last enabled sample. For
                            // example, with only A and C enabled, "A x mg, C y mg, " becomes "A x
                            // mg, C y mg". With no flag set the builder stays empty and the scalar
                            // holds an empty string.
                            mySampleSizeSb.Remove(mySampleSizeSb.Length - 1 - 1, 2);
                        }
                    }
                    else
                    {
                        // Other sensor locations show only the primary SampleSize, appended as a
                        // raw number with no unit formatting.
                        mySampleSizeSb.Append(((X3Sample)Sample).SampleSize);
                    }

                    // The computed scalar is returned but not stored in the pool, so it is rebuilt
                    // on each call.
                    scalar.SetValue(mySampleSizeSb.ToString());
                    return scalar;
                }
            }

            return base.GetGraphTextItem(scalarId);
        }

        /// <summary>
        /// Formats value through the display variable linked to the scalar stored under scalarId,
        /// using the application's variable preferences. When the current units string is
        /// non-empty, it is appended after a space. If the scalar has no variable id or the
        /// variable is not found, the result is an empty string.
        /// </summary>
        private string GetFormattedScalarValue(Guid scalarId, double value)
        {
            string result = "";
            Scalar scalar = ScalarPool.MainBucket[scalarId];
            IVariableDisplay myVariable = null;
            if (scalar.VariableId != Guid.Empty)
            {
                myVariable = VariablesManager.Instance.FindVariable(scalar.VariableId);
            }

            if (myVariable != null)
            {
                result = myVariable.Format(value, ApplicationHelper.VariablePreferences, null, false, 0, false);
                string unitsString = myVariable.GetCurrentUnits(ApplicationHelper.VariablePreferences, null);
                if (unitsString.Length > 0)
                {
                    result += " " + unitsString;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the K-cell points for locations A, B and C, in that order, with each point taking
        /// two lines: "KCellA at T °C&lt;tab&gt;KcellT4P" and then "Onset slope&lt;tab&gt;slope
        /// mW/°C". Nothing is written when no get record has Substatus 16777241, when decoding
        /// reports an exception, or when the decoded GUID is empty.
        /// </summary>
        public override void WriteKCell(System.IO.TextWriter writer, SampleThermal sample)
        {
            List<MercuryGetRecord> myGetRecords = Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            DSCCmdGetMultiCellConstantCalibrationResponse multiKCellZero = new DSCCmdGetMultiCellConstantCalibrationResponse();
            MercuryGetRecord record = myGetRecords.FirstOrDefault(x => x.Substatus == 16777241);
            if (record != null)
            {
                Exception ex;
                // Record data must hold at least four bytes. The first four are skipped and the
                // remainder is decoded into multiKCellZero.
                InstrumentItemBase.FromBinary(multiKCellZero, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                // An empty GUID is taken as no calibration data, so a response left at its default
                // writes no lines.
                if (ex == null && multiKCellZero.GUID != Guid.Empty)
                {
                    string tempUnits = " " + Resources.DegreesC;
                    string sensitivityUnits = " " + Resources.mW + "/" + Resources.DegreesC;
                    foreach (var item in multiKCellZero.LocationAPoints)
                    {
                        // The labels are fixed text, while the unit strings come from resources.
                        StringBuilder oneKCellParameter = new StringBuilder("KCellA at ");
                        oneKCellParameter.Append(item.KnownMeltTemp);
                        oneKCellParameter.Append(tempUnits);
                        oneKCellParameter.Append("\t");
                        oneKCellParameter.Append(item.KcellT4P);
                        writer.WriteLine(oneKCellParameter.ToString());

                        oneKCellParameter.Clear();
                        oneKCellParameter.Append("Onset slope\t");
                        oneKCellParameter.Append(item.OnsetSlopeT4P);
                        oneKCellParameter.Append(sensitivityUnits);
                        writer.WriteLine(oneKCellParameter.ToString());
                    }

                    foreach (var item in multiKCellZero.LocationBPoints)
                    {
                        StringBuilder oneKCellParameter = new StringBuilder("KCellB at ");
                        oneKCellParameter.Append(item.KnownMeltTemp);
                        oneKCellParameter.Append(tempUnits);
                        oneKCellParameter.Append("\t");
                        oneKCellParameter.Append(item.KcellT4P);
                        writer.WriteLine(oneKCellParameter.ToString());
                        oneKCellParameter.Clear();

                        oneKCellParameter.Append("Onset slope\t");
                        oneKCellParameter.Append(item.OnsetSlopeT4P);
                        oneKCellParameter.Append(sensitivityUnits);
                        writer.WriteLine(oneKCellParameter.ToString());
                    }

                    foreach (var item in multiKCellZero.LocationCPoints)
                    {
                        StringBuilder oneKCellParameter = new StringBuilder("KCellC at ");
                        oneKCellParameter.Append(item.KnownMeltTemp);
                        oneKCellParameter.Append(tempUnits);
                        oneKCellParameter.Append("\t");
                        oneKCellParameter.Append(item.KcellT4P);
                        writer.WriteLine(oneKCellParameter.ToString());
                        oneKCellParameter.Clear();

                        oneKCellParameter.Append("Onset slope\t");
                        oneKCellParameter.Append(item.OnsetSlopeT4P);
                        oneKCellParameter.Append(sensitivityUnits);
                        writer.WriteLine(oneKCellParameter.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base population first, then may add one DSC calibration entry built from the
        /// serial number, the heat flow type and the T-zero response.
        /// </summary>
        protected override void PopulateAppliedCalibrationsFromGetRecords()
        {
            base.PopulateAppliedCalibrationsFromGetRecords();

            List<MercuryGetRecord> myGetRecords = Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            Exception ex;
            string mySerialNumber;
            MercuryGetSerialNumberResponse serialResponse = new MercuryGetSerialNumberResponse();
            // The serial number comes from the first record with Substatus 2. Without such a
            // record, "Unknown" is used.
            MercuryGetRecord record = myGetRecords.FirstOrDefault(x => x.Substatus == 2);
            if (record != null)
            {
                InstrumentItemBase.FromBinary(serialResponse, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                mySerialNumber = serialResponse.SerialNumber;
            }
            else
            {
                mySerialNumber = "Unknown";
            }

            DSCCmdGetMultiTZeroResponse tZero = new DSCCmdGetMultiTZeroResponse();
            // The same record variable is reused for the T-zero lookup on Substatus 16777239.
            record = myGetRecords.FirstOrDefault(x => x.Substatus == 16777239);

            if (record != null)
            {
                InstrumentItemBase.FromBinary(tZero, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                // An entry is added only when T-zero decoding reports no exception. When no
                // matching record exists, this override adds nothing beyond what the base call
                // added.
                if (ex == null)
                {
                    // The calibration entry pairs the serial number found above with
                    // HeatFlowTypeDsc and the decoded T-zero data.
                    CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc.DscCalData myData = new CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc.DscCalData(mySerialNumber, HeatFlowTypeDsc, tZero);
                    TestObject.AppliedCalibrations.Add(myData);
                }
            }
        }
    }
}
