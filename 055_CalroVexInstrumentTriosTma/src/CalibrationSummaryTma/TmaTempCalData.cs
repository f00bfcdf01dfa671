/*
 * Holds the TMA temperature-calibration input: for each default standard, a list of measured
 * temperatures flagged by ApplyTempOffset, together with the instrument response built from them.
 * Built from an analysis file's metadata, it averages the flagged measurements into the response
 * table through FillResponseWithAverageApplied. Built from an existing instrument response, it
 * matches each table row back to a known standard. Clone and CopyFrom produce a deep copy under a
 * lock on Key, and Write and Read store the base data followed by the grouped analyses in one
 * fixed order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    public class TmaTempCalData : TmaCalData, ITmaTempCalData, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// MetadataEx must be a Dictionary&lt;string, object&gt; holding "TempCalRows", or the cast
        /// or the indexer throws. A value of another type leaves TemperatureInputAnalysis null and
        /// the new response unfilled. The response GUID comes from "procedureGUID" when that parses
        /// to a non-empty Guid; otherwise a fresh Guid is used.
        /// </summary>
        public TmaTempCalData(IMercuryTmaInstrument instrumentService, ITestService testService, IResultsFile analysisFile) : base(instrumentService, testService, analysisFile, CalibrationTypes.Temperature)
        {
            TemperatureInputAnalysis = ((Dictionary<string, object>)analysisFile.MetadataEx)["TempCalRows"] as Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>;
            InstrumentResponse = new TmaCmdGetTempCalResponse();
            // Must follow both assignments above, because it reads TemperatureInputAnalysis and
            // writes into the TmaCmdGetTempCalResponse held by InstrumentResponse.
            FillResponseWithAverageApplied();

            var guid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                // TryParse sets guid to Guid.Empty on failure, so an unparseable value falls
                // through to Guid.NewGuid below.
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
            }
            InstrumentResponse.GUID = guid != Guid.Empty ? guid : Guid.NewGuid();
        }

        public TmaTempCalData(IMercuryTmaInstrument instrumentService, ITestService testService) : base(instrumentService, testService)
        {
        }

        /// <summary>
        /// A response of any other type gives an empty dictionary. Otherwise each table row becomes
        /// one analysis whose TempMeasured is the row's ObservedTemp.
        /// </summary>
        public TmaTempCalData(TriosTmaInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            var response = instrumentResponse as TmaCmdGetTempCalResponse;
            var dictionary = new Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>();

            if (response != null)
            {
                foreach (var tempCalTable in response.TemperatureTableList)
                {
                    // The match is exact float equality between DefaultTemperature and
                    // CorrectTemp. A row with no match becomes a CustomStandard with the Unknown
                    // name at the row's temperature.
                    var foundStandard =
                        triosInstrument.DefaultTemperatureKCellStandards.FirstOrDefault(
                            x => x.DefaultTemperature == tempCalTable.CorrectTemp);
                    MercuryTemperatureKCellStandard standard;
                    if (foundStandard == null)
                    {
                        standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandard, ThermalResources.Properties.Resources.Unknown, tempCalTable.CorrectTemp, 0f);
                    }
                    else
                    {
                        standard = new MercuryTemperatureKCellStandard(foundStandard.Standard, foundStandard.UserName, foundStandard.DefaultTemperature, false);
                    }

                    var standardInputAnalyses = new TMATempCalAnalysis{TempMeasured = tempCalTable.ObservedTemp, Standard = standard};
                    // Rows that map to the same key, such as several unmatched rows all keyed
                    // CustomStandard, are appended to one list rather than replacing each other.
                    if (dictionary.ContainsKey(standard.Standard))
                    {
                        dictionary[standard.Standard].Add(standardInputAnalyses);
                    }
                    else
                    {
                        dictionary.Add(standard.Standard, new List<TMATempCalAnalysis> { standardInputAnalyses});
                    }

                }
            }

            TemperatureInputAnalysis = dictionary;
        }

        public TmaTempCalData()
        {
        }

        private Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>> _temperatureInputAnalysis;
        public Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>> TemperatureInputAnalysis
        {
            get { return _temperatureInputAnalysis; }
            // PropertyChanged is raised on every assignment, even of the same dictionary. Edits
            // inside the lists raise nothing.
            set
            {
                _temperatureInputAnalysis = value;
                RaisePropertyChanged("TemperatureInputAnalysis");
            }
        }

        /// <summary>
        /// Only entries with ApplyTempOffset are averaged, and each standard with at least one
        /// gives one table row. That row's CorrectTemp is the UserTemperature of the list's first
        /// entry, applied or not. For example, 156.2 and 156.8 applied and 157.5 not applied give
        /// 313.0 / 2, so ObservedTemp is 156.5. The returned list mirrors the rows. It is null when
        /// InstrumentResponse is not a TmaCmdGetTempCalResponse, and empty, with the response
        /// untouched, when there is no input.
        /// </summary>
        public List<TMATempCalAnalysis> FillResponseWithAverageApplied()
        {
            var tempTables = TemperatureInputAnalysis;
            var result = new List<TMATempCalAnalysis>();
            if (tempTables != null)
            {
                var response = InstrumentResponse as TmaCmdGetTempCalResponse;
                if (response == null) return null;
                // Cleared first so that repeated calls replace the rows instead of adding to them.
                response.TemperatureTableList.Clear();
                foreach (var standardGroup in tempTables.Keys)
                {
                    // Custom standards share one key but may have different temperatures, so they
                    // are averaged per temperature instead of as one group.
                    if (standardGroup == DefaultStandardsEnum.CustomStandard)
                    {
                        AverageCustomStandards(tempTables, ref result, ref response);
                        continue;
                    }
                    var sum = 0.0f;
                    var numberOfApplied = 0;
                    foreach (var inputAnalysis in tempTables[standardGroup])
                    {
                        if (inputAnalysis.ApplyTempOffset)
                        {
                            sum = sum + inputAnalysis.TempMeasured;
                            numberOfApplied++;
                        }
                    }
                    var observedTemp = 0.0;
                    if (numberOfApplied != 0)
                    {
                        observedTemp = sum / numberOfApplied;
                    }
                    if (numberOfApplied != 0)
                    {
                        response.TemperatureTableList.Add(new TMATemperatureCalTable
                        {
                            CorrectTemp = (float)tempTables[standardGroup][0].Standard.UserTemperature,
                            ObservedTemp = (float) observedTemp
                        });
                        result.Add(new TMATempCalAnalysis
                        {
                            TempMeasured = (float) observedTemp,
                            Standard = tempTables[standardGroup][0].Standard,
                            ApplyTempOffset = true
                        });
                    }
                }
                // Set from the rows actually added, which can be fewer than the number of
                // standards.
                response.NumberOfPoints = (uint)response.TemperatureTableList.Count;
            }
            return result;
        }

        /// <summary>
        /// Called only when the CustomStandard key exists, so customTemps.Value is the real list.
        /// Entries are grouped by Standard.UserTemperature, in the order each temperature first
        /// appears, and every group is averaged like a default standard. For example, custom
        /// entries at 200, 200 and 300 give at most two rows.
        /// </summary>
        private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>> tempList, ref List<TMATempCalAnalysis> outputList, ref TmaCmdGetTempCalResponse response)
        {
            var customTemps = tempList.FirstOrDefault(x => x.Key == DefaultStandardsEnum.CustomStandard);
            foreach (var samples in customTemps.Value.GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).ToList())
            {
                var sum = 0.0f;
                var numberOfApplied = 0;
                foreach (var inputAnalysis in samples)
                {
                    if (inputAnalysis.ApplyTempOffset)
                    {
                        sum = sum + inputAnalysis.TempMeasured;
                        numberOfApplied++;
                    }
                }
                var observedTemp = 0.0;
                if (numberOfApplied != 0)
                {
                    observedTemp = sum / numberOfApplied;
                }
                if (numberOfApplied != 0)
                {
                    response.TemperatureTableList.Add(new TMATemperatureCalTable
                    {
                        CorrectTemp = (float)samples[0].Standard.UserTemperature,
                        ObservedTemp = (float)observedTemp
                    });
                    outputList.Add(new TMATempCalAnalysis
                    {
                        TempMeasured = (float)observedTemp,
                        Standard = samples[0].Standard,
                        ApplyTempOffset = true
                    });
                }
            }
        }

        public override object Clone()
        {
            // Clone holds this object's Key lock while the new, empty instance copies from it.
            lock (Key)
            {
                var newData = new TmaTempCalData();
                newData.CopyFrom(this);
                return newData;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CheckParameter.ForNull(o);

                TmaTempCalData tO = o as TmaTempCalData;

                CheckParameter.ForAsFailure(tO);

                // Builds a deep copy: each Standard is cloned, so edits to the copy do not reach
                // the source lists. A source without TemperatureInputAnalysis gives an empty copy.
                var tempCalAnalysisDict = new Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>();
 
                foreach (var tempKey in tO.TemperatureInputAnalysis?.Keys ?? Enumerable.Empty<DefaultStandardsEnum>())
                {
                    tempCalAnalysisDict.Add(tempKey, new List<TMATempCalAnalysis>());
                    foreach (var tempCalAnalysis in tO.TemperatureInputAnalysis[tempKey])
                    {
                        tempCalAnalysisDict[tempKey].Add(new TMATempCalAnalysis
                        {
                            Standard = (MercuryTemperatureKCellStandard)tempCalAnalysis.Standard.Clone(),
                            TempMeasured = tempCalAnalysis.TempMeasured,
                            ApplyTempOffset = tempCalAnalysis.ApplyTempOffset,
                            ResultFileProcedureGuid = tempCalAnalysis.ResultFileProcedureGuid
                        });
                    }
                }

                // Assigned through the property only once the whole dictionary is built, so
                // listeners get a single PropertyChanged.
                TemperatureInputAnalysis = tempCalAnalysisDict;
            }
        }


    #region IWritable implementation
        /// <summary>
        /// The type id and Version are the header values given to WriteObject and to
        /// FastSerializationReadHelper2 in Read. FastReadContent receives the stored version but
        /// does not branch on it.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 13820; }
        }

        private byte Version
        {
            get { return 4; }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Content is read and PostRead is called only when PreRead succeeds. The return value is
        /// PreRead's, so a failed header leaves this object's data as it was.
        /// </summary>
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int bytesToRead;
            var ret = helper.PreRead(out thisVersion, out bytesToRead);
            if (ret)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return ret;
        }

        /// <summary>
        /// Writes the base data, then the number of standards, then each standard's key, its entry
        /// count and its entries. FastReadContent reads that sequence back with Int32 counts and
        /// key, so both methods must change together. Counts go through WriteLegacyFormatOnly, and
        /// a null dictionary is written as zero standards.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            var dictionary = TemperatureInputAnalysis ?? new Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>();
            writer.WriteLegacyFormatOnly(dictionary.Count);
            foreach (var pair in dictionary)
            {
                var defaultStandardEntityId = writer.GetNextEntityId();
                writer.WriteEnumField(
                    defaultStandardEntityId,
                    Fields.MercuryDefaultStandard,
                    typeof(DefaultStandardsEnum),
                    typeof(StandardMaterialType),
                    (int)pair.Key,
                    TargetFormatFlags.min_max);

                var tempCalAnalyses = pair.Value;
                var count = tempCalAnalyses.Count;
                writer.WriteLegacyFormatOnly(count);
                for (var i = 0; i < count; i++)
                {
                    var entityIdTuple = tempCalAnalyses[i].Write(writer, null);
                    // The position is recorded only for the entity/attribute/value format, which links
                    // each entry through the TemperatureCalibrationAnalysis field.
                    writer.WriteField(entityIdTuple.Value, Fields.PositionInParent, i,
                                 TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(defaultStandardEntityId, Fields.TemperatureCalibrationAnalysis,
                                 entityIdTuple);
                }

                // The standard's entity is linked to this object only after all of its entries
                // have been linked to it.
                writer.WriteField(entityId, Fields.TemperatureCalibrationAnalysesByDefaultStandardType,
                                  defaultStandardEntityId);
            }
        }

        /// <summary>
        /// Sets the backing field directly, so reading raises no PropertyChanged. An entry whose
        /// Read returns false is skipped and reading goes on with the next one. A key that appears
        /// twice makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            var count = reader.ReadInt32();
            _temperatureInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>();
            for (var i = 0; i < count; i++)
            {
                var defStandard = (DefaultStandardsEnum)reader.ReadInt32();
                _temperatureInputAnalysis.Add(defStandard, new List<TMATempCalAnalysis>());
                var cec = reader.ReadInt32();
                for (var j = 0; j < cec; j++)
                {
                    var tempCalAnalysis = new TMATempCalAnalysis();
                    if (tempCalAnalysis.Read(reader, log, o)) _temperatureInputAnalysis[defStandard].Add(tempCalAnalysis);
                }
            }
        }
        #endregion
    }
}
