/*
 * Holds temperature calibration data for a Mercury DSC instrument: rows of measured temperatures
 * for calibration standards, grouped by standard, and the instrument response table built from
 * them. The rows come from a results file's metadata, from a temperature calibration response read
 * off the instrument, from a deep copy, or from a binary read. FillResponseWithAverageApplied
 * turns the rows into the response table, with one averaged point per default standard and per
 * distinct custom-standard temperature, and it uses only rows marked for the temperature offset.
 * Clone and CopyFrom run under a lock on Key, and Write and Read handle the base data before the
 * rows.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonCalibrationService;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    /// <summary>
    /// Adds the per-standard temperature rows to the DscCalData base and keeps the base's
    /// InstrumentResponse in step with them.
    /// </summary>
    public class TempCalData : DscCalData, ITempCalData, ICloneable
    {
        /// <summary>
        /// Backing field for the rows keyed by standard; FastReadContent fills it directly, so
        /// reading raises no property change.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _temperatureKCellInputAnalysis;

        /// <summary>
        /// Builds calibration data from an analysed results file: the rows from its metadata, the
        /// response table averaged from them, the dependency on the earlier calibration, and the
        /// procedure GUID.
        /// </summary>
        public TempCalData(IDSCInstrument instrumentService, ITestService testService, IResultsFile analysisFile) :
            base(instrumentService, testService, analysisFile, CalibrationTypes.Temperature)
        {
            // The "as" cast leaves the rows null if the metadata entry is not this dictionary
            // type; FillResponseWithAverageApplied then returns an empty list and leaves the
            // response untouched.
            TemperatureKCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>;
            // Must come before the fill below, because the fill returns null unless
            // InstrumentResponse is a temperature calibration response.
            InstrumentResponse = new DSCCmdGetTemperatureCalibrationResponse();            
            // Uses the heat flow type held by the base; the returned summary list is discarded,
            // and only the rebuilt response table is kept.
            FillResponseWithAverageApplied(SelectedHeatFlowType);

            ScalarBucket mainBucket = analysisFile.ScalarPool.MainBucket;

            // The dependency key depends on the heat flow type: Classic depends on a Baseline
            // calibration, and any other type depends on a Zero calibration. Both take their id
            // from the same scalar, and new Guid throws if that string is not a valid GUID.
            Dependencies = new Dictionary<CalibrationTypes, Guid>
                               {
                                   {
                                       (SelectedHeatFlowType == MercuryHeatFlowType.Classic) ? CalibrationTypes.Baseline : CalibrationTypes.Zero,
                                       new Guid((mainBucket[ThermalScalarIds.TZereoCalId]).GetString())
                                   }
                               };

            // The results file's procedure GUID becomes the response GUID when present and
            // parsable; a missing key, or a failed TryParse that leaves Guid.Empty, gets a fresh
            // GUID instead.
            Guid procedureGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGuid);
            }

            InstrumentResponse.GUID = procedureGuid != Guid.Empty ? procedureGuid : Guid.NewGuid();
        }


        /// <summary>
        /// Passes the services to the base and creates no rows, so TemperatureKCellInputAnalysis
        /// stays null until set.
        /// </summary>
        public TempCalData(IDSCInstrument instrumentService, ITestService testService) :
            base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Rebuilds rows from a temperature calibration response that the instrument already holds,
        /// with one row per table entry, grouped under the standard that entry matches.
        /// </summary>
        public TempCalData(TriosMercuryDSCInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) :
            base((IDSCInstrument)triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            // Any other response type gives null here, and the data is then left with an empty
            // dictionary rather than null.
            DSCCmdGetTemperatureCalibrationResponse tempResponse = instrumentResponse as DSCCmdGetTemperatureCalibrationResponse;

            Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempCalRows = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            if (tempResponse != null)
            {
                foreach (var item in tempResponse.TemperatureTableList)
                {

                    // Matches a default standard by exact float equality of its default
                    // temperature with the entry's Correct value, so an entry that differs by any
                    // rounding counts as unmatched.
                    var defaultStandards = 
                        triosInstrument.DefaultTemperatureKCellStandards.FirstOrDefault(x => x.DefaultTemperature == item.Correct);
                    MercuryTemperatureKCellStandard kCellStandard;

                    // An unmatched entry becomes a custom standard: NotApplicable, named Unknown,
                    // with the entry's Correct temperature and zero enthalpy. All such entries
                    // share the NotApplicable key, and AverageCustomStandards later separates them
                    // by temperature.
                    if (defaultStandards == null)
                    {
                        kCellStandard =
                            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NotApplicable, Resources.Unknown,
                                                                item.Correct, 0.0f);
                    }
                    else
                    {
                        kCellStandard = new MercuryTemperatureKCellStandard(defaultStandards.Standard, defaultStandards.UserName,
                                                                            defaultStandards.DefaultTemperature,
                                                                            defaultStandards.DefaultEnthalpy);
                    }

                    // Only the measured temperature for the instrument's current heat flow type is
                    // filled in; the response holds no other per-row values.
                    TempCalKCellAnalysis row = new TempCalKCellAnalysis
                                                   {
                                                       TempMeasured =
                                                           new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                               {
                                                                   {
                                                                       ((IDSCInstrument)triosInstrument.TheMercuryInstrument).DscCortex.
                                                                           HeatFlowType,
                                                                       new FloatPropertyChangeWrapper
                                                                           {
                                                                               Float = item.Measured
                                                                           }
                                                                   }
                                                               },
                                                       Standard = kCellStandard
                                                   };
                    // Entries with the same standard are appended to one list, in table order.
                    if (tempCalRows.ContainsKey(kCellStandard.Standard))
                    {
                        tempCalRows[kCellStandard.Standard].Add(row);
                    }
                    else
                    {
                        tempCalRows.Add(kCellStandard.Standard, new List<TempCalKCellAnalysis> { row });
                    }
                }
            }

            TemperatureKCellInputAnalysis = tempCalRows;
        }

        public TempCalData()
        {
        }

        /// <summary>
        /// Setting this raises a change notification; the dictionary's contents can change without
        /// one.
        /// </summary>
        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis
        {
            get { return _temperatureKCellInputAnalysis; }
            set 
            { 
                _temperatureKCellInputAnalysis = value;
                RaisePropertyChanged("TemperatureKCellInputAnalysis");
            }
        }

        /// <summary>
        /// Rebuilds the response table from the rows for one heat flow type and returns the
        /// averaged rows as a summary list. Returns null when InstrumentResponse is not a
        /// temperature calibration response, and an empty list when there are no rows.
        /// </summary>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlow)
        {

            var tempList = TemperatureKCellInputAnalysis;
            List<TempCalKCellAnalysis> outputList = new List<TempCalKCellAnalysis>();

            if (tempList != null)
            {
                var response = InstrumentResponse as DSCCmdGetTemperatureCalibrationResponse;
                if (response == null)
                    return null;

                // The table is replaced rather than appended to, so repeated calls do not pile up
                // points.
                response.TemperatureTableList = new List<DSCTemperatureOffsetTable>();

                // Points are added in the dictionary's enumeration order, one block per key.
                foreach (var standardType in tempList.Keys)
                {
                    // Custom standards all share this key but can have different temperatures, so
                    // they are averaged per temperature instead of as one group.
                    if (standardType == DefaultStandardsEnum.NotApplicable)
                    {
                        AverageCustomStandards(tempList, ref outputList, ref response, heatFlow);
                    }
                    else
                    {
                        float tempMeas = 0, onsetSlope = 0f;

                        int count = 0;

                        // Averages only the rows with ApplyTempOffset set. For example, applied
                        // measurements of 156.2 and 156.8 with a third row excluded give count 2
                        // and an average of 156.5.
                        foreach (var row in tempList[standardType])
                        {
                            if (row.ApplyTempOffset == false)
                                continue;

                            // Throws if a row has no entry for this heat flow type in TempMeasured
                            // or OnsetSlope.
                            tempMeas += row.TempMeasured[heatFlow].Float;
                            onsetSlope += row.OnsetSlope[heatFlow].Float;
                            count++;
                        }

                        float tempMeasAvg = 0, onsetSlopeAvg = 0f;
                        // With no applied rows, the averages stay 0 and the standard adds no point
                        // below.
                        if (count != 0)
                        {
                            tempMeasAvg = tempMeas / count;
                            onsetSlopeAvg = onsetSlope / count;
                        }

                        // Correct comes from the first row's standard whether or not that row is
                        // applied. A NaN average, from a NaN measurement, is replaced by the
                        // Correct temperature, which gives that point zero offset.
                        DSCTemperatureOffsetTable responseRow = new DSCTemperatureOffsetTable
                                                                    {
                                                                        Correct = tempList[standardType][0].Standard.UserTemperature,
                                                                        Measured = float.IsNaN(tempMeasAvg) ? tempList[standardType][0].Standard.UserTemperature : tempMeasAvg
                                                                    };
                        if (count != 0)
                        {
                            response.TemperatureTableList.Add(responseRow);

                            // The summary row holds only the averaged values for this heat flow
                            // type and is always marked as applied.
                            outputList.Add(new TempCalKCellAnalysis
                                               {
                                                   TempMeasured =
                                                       new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                           {
                                                               {
                                                                   heatFlow,
                                                                   new FloatPropertyChangeWrapper
                                                                       {
                                                                           Float = tempMeasAvg
                                                                       }
                                                               }
                                                           },
                                                   OnsetSlope =
                                                       new Dictionary<MercuryHeatFlowType,
                                                           FloatPropertyChangeWrapper>
                                                           {
                                                               {
                                                                   heatFlow,
                                                                   new FloatPropertyChangeWrapper
                                                                       {
                                                                           Float = onsetSlopeAvg
                                                                       }
                                                               }
                                                           },
                                                   Standard = tempList[standardType][0].Standard,
                                                   ApplyTempOffset = true
                                               });
                        }
                    }
                }

                // set the count
                response.NumberOfPoints = (uint)response.TemperatureTableList.Count;

                // Raised after the table and point count are replaced; no notification is raised
                // when the call returns early.
                RaisePropertyChanged("InstrumentResponse");
            }
            return outputList;
        }

        /// <summary>
        /// Appends one point and one summary row for each distinct custom-standard temperature with
        /// at least one applied row, in the order the groups are first met. It is called only when
        /// the NotApplicable key exists, so kvp always has a list.
        /// </summary>
        private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempList, ref List<TempCalKCellAnalysis> outputList, ref DSCCmdGetTemperatureCalibrationResponse response, MercuryHeatFlowType heatFlow)
        {
            var kvp = tempList.FirstOrDefault(x => x.Key == DefaultStandardsEnum.NotApplicable);

            // group by the temperature
            var groups =
                kvp.Value.GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).
                    ToList();


            // loop through each group of standards
            foreach (var group in groups)
            {
                float tempMeas = 0;
                int count = 0;

                // compute the average...
                foreach (var row in group)
                {
                    // Same rule as for default standards: excluded rows count neither toward the
                    // sum nor toward the count.
                    if (row.ApplyTempOffset == false)
                        continue;

                    tempMeas += row.TempMeasured[heatFlow].Float;
                    count++;
                }

                // Only the measured temperature is averaged here; custom summary rows get no
                // OnsetSlope.
                float tempMeasAvg = 0;
                if (count != 0)
                {
                    tempMeasAvg = tempMeas / count;
                }

                // make the dsc offset row
                DSCTemperatureOffsetTable responseRow = new DSCTemperatureOffsetTable
                {
                    Correct = group[0].Standard.UserTemperature,
                    Measured = float.IsNaN(tempMeasAvg) ? group[0].Standard.UserTemperature : tempMeasAvg
                };
                // A temperature group whose rows are all excluded adds nothing to the response
                // table.
                if (count != 0)
                {

                    response.TemperatureTableList.Add(responseRow);

                    outputList.Add(new TempCalKCellAnalysis
                    {
                        TempMeasured =
                            new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                               {
                                                                   {
                                                                       heatFlow,
                                                                       new FloatPropertyChangeWrapper
                                                                           {
                                                                               Float = tempMeasAvg
                                                                           }
                                                                   }
                                                               },
                        Standard = group[0].Standard,
                        ApplyTempOffset = true
                    });
                }
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Builds an empty instance through the parameterless constructor and deep-copies this one
        /// into it, under the same lock CopyFrom takes on Key.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var value = new TempCalData();
                value.CopyFrom(this);
                return value;
            }
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copies the base state first, then replaces the rows with a rebuilt copy of the source's
        /// rows. Throws if the source has no row dictionary.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);

                CheckParameter.ForNull(o);

                // A source of another type gives null here, which CheckParameter.ForAsFailure
                // checks.
                var source = o as TempCalData;
                CheckParameter.ForAsFailure(source);

                Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> newInputs =
                    new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

                // Rebuilds the dictionaries and lists and clones each Standard, so edits to the
                // copy's row structure do not affect the source. The dictionary constructors copy
                // the entries, but they keep references to the same FloatPropertyChangeWrapper
                // objects. OnsetSlope is copied the same way when present.
                foreach (var standard in source.TemperatureKCellInputAnalysis.Keys)
                {
                    newInputs.Add(standard, new List<TempCalKCellAnalysis>());
                    foreach (var analysis in source.TemperatureKCellInputAnalysis[standard])
                    {
                        newInputs[standard].Add(new TempCalKCellAnalysis
                                                    {
                                                        Standard = (MercuryTemperatureKCellStandard)analysis.Standard.Clone(), // Copy
                                                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.TempMeasured),
                                                        KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.KCellMeasured),
                                                        OnsetSlope = analysis.OnsetSlope != null ? new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.OnsetSlope) : null,
                                                        ApplyTempOffset = analysis.ApplyTempOffset,
                                                        ApplyKCell = analysis.ApplyKCell,
                                                        ResultFileProcedureGuid = analysis.ResultFileProcedureGuid
                                                    });
                    }
                }



                // Assigning through the property raises the change notification for the new
                // dictionary.
                TemperatureKCellInputAnalysis = newInputs;
            }
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Fixed type identifier passed to both the write helper and the read helper; the two must
        /// match for a stored record to read back.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 13580; }
        }

        /// <summary>
        /// Record version written with the object; FastReadContent gets the version read from the
        /// record but handles every version the same way.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Hands the type id, version and FastWriteContent to the shared writer, which calls it
        /// back with the entity id for this object.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse,
                                                    ObjectTypeId, Version, this.FastWriteContent);
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the record header against this type's id and version before any
            // content is read.
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte r;
            int recordLength;
            // PreRead gives the stored version and record length; the content is read, and
            // PostRead called, only when the header is accepted.
            var readOk = readHelper.PreRead(out r, out recordLength);
            if (readOk)
            {
                this.FastReadContent(reader, log, r, o);
                readHelper.PostRead();
            }

            return readOk;
        }

        /// <summary>
        /// Writes the base data, then each standard with its rows. The legacy-only counts written
        /// here are the lengths that FastReadContent reads back, so the two methods must keep the
        /// same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);

            var calibrationRows = TemperatureKCellInputAnalysis;


            // Standard count for the legacy stream; FastReadContent reads it first, after the base
            // data.
            writer.WriteLegacyFormatOnly(calibrationRows.Count);

            foreach (var standardKvp in calibrationRows)
            {
                // Each standard gets its own entity, which links its rows to this object's entity.
                EntityId? standardEntityId = writer.GetNextEntityId();

                // The standard is written as its integer value, which is also what FastReadContent
                // reads back as an Int32.
                writer.WriteEnumField(standardEntityId.Value,
                                      Fields.MercuryDefaultStandard,
                                      typeof(DefaultStandardsEnum),
                                      typeof(StandardMaterialType),
                                      (int)standardKvp.Key,
                                      TargetFormatFlags.Legacy | TargetFormatFlags.TriFormat);

                var calibrationKCellAnalyses = standardKvp.Value;
                int n = calibrationKCellAnalyses.Count;

                writer.WriteLegacyFormatOnly(calibrationKCellAnalyses.Count);
                // Each row is written as its own entity, with its index stored as PositionInParent
                // for non-legacy formats and a link from the standard's entity.
                for (int i = 0; i < n; ++i)
                {
                    EntityId? kvp = calibrationKCellAnalyses[i].Write(writer, null);
                    writer.WriteField(kvp.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(standardEntityId.Value, Fields.TemperatureCalibrationKCellAnalysis, kvp);
                }

                // Links the standard's entity to this object once all of its rows are written.
                writer.WriteField(entityId,
                                  Fields.TemperatureCalibrationKCellAnalysesByMaterialStandardType,
                                  standardEntityId);
            }
        }

        /// <summary>
        /// Reads the legacy layout that FastWriteContent writes: base data, standard count, then
        /// for each standard its value, its row count and its rows.
        /// </summary>
        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);

            int rows = reader.ReadInt32();

            // Replaces any existing rows without going through the setter, so no change
            // notification is raised.
            _temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            for (int i = 0; i < rows; i++)
            {
                DefaultStandardsEnum standard = (DefaultStandardsEnum)reader.ReadInt32();
                // A standard value repeated in the stream makes Dictionary.Add throw; data written
                // from a dictionary has no repeats.
                _temperatureKCellInputAnalysis.Add(standard, new List<TempCalKCellAnalysis>());
                int subRows = reader.ReadInt32();
                for (int j = 0; j < subRows; j++)
                {
                    TempCalKCellAnalysis kCellAnalysis = new TempCalKCellAnalysis();
                    // Rows whose Read fails are skipped, so a list can end up shorter than its
                    // stored count, or empty.
                    if (kCellAnalysis.Read(reader, null, null))
                        _temperatureKCellInputAnalysis[standard].Add(kCellAnalysis);
                }
            }
        }

        #endregion

    }
}
