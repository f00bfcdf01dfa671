/*
 * Holds a TGA instrument's temperature calibration points grouped by standard and turns them into
 * the instrument response table of correct versus measured temperatures. The points come from a
 * results file's metadata, from an older saved instrument response, or from copying and
 * deserialization. FillResponseWithAverageApplied rebuilds the response table from the grouping,
 * averaging only the points marked for offset; custom standards are further split by their user
 * temperature. Clone and CopyFrom lock on Key and copy the grouping into new lists. The fast
 * serialization methods write and read the grouping in one fixed order that both sides must share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercuryTga;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    public class TgaCurieCalData : TgaCalData, ITgaCurieCalData
    {
        #region Private Fields

        /// <summary>
        /// Backing field for TemperatureKCellInputAnalysis. FastReadContent assigns it directly, so
        /// deserializing does not raise PropertyChanged.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _temperatureKCellInputAnalysis;
        #endregion

        #region Constructor
        public TgaCurieCalData(ITGAInstrument instrumentService, ITestService testService,
            IResultsFile analysisFile)
            : base(instrumentService, testService, analysisFile, CalibrationTypes.TemperatureCalibration)
        {
            // The as-cast leaves the grouping null when the metadata entry holds another type.
            // FillResponseWithAverageApplied then returns an empty list and leaves the response
            // table untouched.
            TemperatureKCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>;

            // The response must exist before the fill below. Otherwise the fill finds no
            // temperature calibration response and returns null without building a table.
            InstrumentResponse = new TGACmdGetTemperatureCalibrationResponse();
            FillResponseWithAverageApplied();
            Guid procedureGuid = Guid.Empty;
            // A missing or unparsable procedureGUID leaves Guid.Empty, which the following
            // statement replaces with a freshly generated Guid.
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGuid);
            }

            InstrumentResponse.GUID = procedureGuid != Guid.Empty
                ? procedureGuid
                : Guid.NewGuid();
        }

        /// <summary>
        /// Leaves TemperatureKCellInputAnalysis null and builds no response table.
        /// </summary>
        public TgaCurieCalData(ITGAInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        { }
        /// <summary>
        /// This function MUST remain as is to add backwards compatibility for users that want to update
        /// to version 6.1.0 with calibration data saved in a prior version
        /// </summary>
        public TgaCurieCalData(TriosMercuryTgaInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse)
            : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            TGACmdGetTemperatureCalibrationResponse fromResponse = instrumentResponse as TGACmdGetTemperatureCalibrationResponse;
            if (fromResponse != null)
            {
                Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> returnList = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

                foreach (TGATemperatureOffsetTable offsets in fromResponse.TemperatureTableList)
                {
                    // Matching uses exact float equality. For example, a Correct value of 358.0
                    // with no default standard at exactly 358.0 becomes a Custom standard named
                    // Unknown with zero enthalpy.
                    MercuryTemperatureKCellStandard oldValue = triosInstrument.DefaultTemperatureKCellStandards.FirstOrDefault(x => x.DefaultTemperature == offsets.Correct);

                    MercuryTemperatureKCellStandard fillStandard;

                    if (oldValue == null)
                    {
                        fillStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Custom, ThermalResources.Properties.Resources.Unknown, offsets.Correct, 0);
                    }
                    else
                    {
                        fillStandard = new MercuryTemperatureKCellStandard(oldValue.Standard, oldValue.UserName, oldValue.DefaultTemperature, oldValue.DefaultEnthalpy);
                    }

                    TempCalKCellAnalysis temp = new TempCalKCellAnalysis()
                    {
                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            { MercuryHeatFlowType.Temperature, new FloatPropertyChangeWrapper(){ Float = offsets.Measured } }
                        },
                        Standard = fillStandard
                    };

                    // Rows that map to the same standard are collected into one list; this
                    // includes every unmatched row, which all fall under Custom.
                    if (returnList.ContainsKey(fillStandard.Standard))
                    {
                        returnList[fillStandard.Standard].Add(temp);
                    }
                    else
                    {
                        returnList.Add(fillStandard.Standard, new List<TempCalKCellAnalysis>() { temp });
                    }
                }
                TemperatureKCellInputAnalysis = returnList;

            }
            else
            {
                // A response of another type, or a null one, yields an empty grouping instead of
                // null.
                TemperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            }
        }

        /// <summary>
        /// Parameterless form used by Clone, which then fills the instance through CopyFrom.
        /// </summary>
        public TgaCurieCalData()
        { }
        #endregion

        #region Public Properties
        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis
        {
            get
            {
                return _temperatureKCellInputAnalysis;
            }
            set
            {
                // Replacing the grouping does not rebuild the response table; that happens only
                // when FillResponseWithAverageApplied is called.
                _temperatureKCellInputAnalysis = value;
                RaisePropertyChanged(nameof(TemperatureKCellInputAnalysis));
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clears and rebuilds the response's TemperatureTableList from the grouping and returns
        /// one summary point per added row, each marked ApplyTempOffset. With a null grouping it
        /// returns an empty list and changes nothing.
        /// </summary>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            var dict = TemperatureKCellInputAnalysis;
            List<TempCalKCellAnalysis> fillList = new List<TempCalKCellAnalysis>();
            if (dict != null)
            {
                if (!(InstrumentResponse is TGACmdGetTemperatureCalibrationResponse response))
                {
                    return null;
                }
                // Clearing first makes each call replace the table instead of appending to rows
                // from an earlier call.
                response.TemperatureTableList.Clear();
                foreach (DefaultStandardsEnum key in dict.Keys)
                {
                    if (key == DefaultStandardsEnum.Custom)
                    {
                        // Custom points are averaged per user temperature instead of as one group,
                        // because different custom standards share the Custom key.
                        AverageCustomStandards(dict, ref fillList, ref response);
                        continue;
                    }
                    float avg = 0;
                    int count = 0;
                    foreach (TempCalKCellAnalysis analysis in dict[key])
                    {
                        // Only points marked ApplyTempOffset are averaged. For example, applied
                        // measurements of 156.2 and 156.6 give 156.4; with the second unmarked,
                        // the row uses 156.2 alone.
                        if (analysis.ApplyTempOffset)
                        {
                            avg += analysis.TempMeasured[MercuryHeatFlowType.Temperature].Float;
                            count++;
                        }
                    }
                    float measured = 0;
                    if (count != 0)
                    {
                        measured = avg / count;
                    }

                    // A standard with no applied points adds no row, so the table can have fewer
                    // rows than the grouping has keys.
                    if (count != 0)
                    {
                        // The correct temperature for the whole key is taken from the first
                        // point's Standard.UserTemperature.
                        response.TemperatureTableList.Add(new TGATemperatureOffsetTable()
                        {
                            Correct = dict[key][0].Standard.UserTemperature,
                            Measured = measured
                        });

                        fillList.Add(new TempCalKCellAnalysis()
                        {
                            TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                            {
                                { MercuryHeatFlowType.Temperature, new FloatPropertyChangeWrapper(){ Float = measured } }
                            },
                            Standard = dict[key][0].Standard,
                            ApplyTempOffset = true
                        });
                    }
                }
                // NumberOfPoints is set from the final row count, after all keys, including
                // Custom, have added their rows.
                response.NumberOfPoints = (uint)response.TemperatureTableList.Count;
            }
            return fillList;
        }

        /// <summary>
        /// Groups the Custom points by Standard.UserTemperature and adds one averaged row and
        /// summary point for each group that has at least one applied point. For example, custom
        /// points at user temperatures 100, 100 and 200 give at most two rows.
        /// </summary>
        private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempList,
            ref List<TempCalKCellAnalysis> outputList, ref TGACmdGetTemperatureCalibrationResponse response)
        {
            // Called only when the grouping contains the Custom key, so this lookup finds an
            // existing entry.
            var custom = tempList.FirstOrDefault(x => x.Key == DefaultStandardsEnum.Custom);

            foreach (List<TempCalKCellAnalysis> groupedAnalysises in custom.Value.GroupBy(s=>s.Standard.UserTemperature).Select(g=>g.ToList()).ToList())
            {
                float avg = 0;
                int count = 0;
                foreach (TempCalKCellAnalysis analysis in groupedAnalysises)
                {
                    if (analysis.ApplyTempOffset)
                    {
                        avg += analysis.TempMeasured[MercuryHeatFlowType.Temperature].Float;
                        count++;
                    }
                }
                float measured = 0;
                if (count != 0)
                {
                    measured = avg / count;
                }

                if (count != 0)
                {
                    response.TemperatureTableList.Add(new TGATemperatureOffsetTable()
                    {
                        Correct = groupedAnalysises[0].Standard.UserTemperature,
                        Measured = measured
                    });

                    outputList.Add(new TempCalKCellAnalysis()
                    {
                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            { MercuryHeatFlowType.Temperature, new FloatPropertyChangeWrapper(){ Float = measured } }
                        },
                        Standard = groupedAnalysises[0].Standard,
                        ApplyTempOffset = true
                    });
                }
            }
        }

        public override Object Clone()
        {
            lock (Key)
            {
                // Clone builds an empty instance and relies on CopyFrom for every field, including
                // the base ones.
                TgaCurieCalData _Clone = new TgaCurieCalData();
                _Clone.CopyFrom(this);
                return _Clone;
            }
        }
        public override void CopyFrom(Object o)
        {
            lock (Key)
            {
                // Base fields are copied first. The CheckParameter calls then require the source
                // to be non-null and a TgaCurieCalData.
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                TgaCurieCalData from = o as TgaCurieCalData;
                CheckParameter.ForAsFailure(from, null);

                Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> inputTemp = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

                // A null source grouping iterates nothing here and is copied as null below. An
                // empty one yields a new empty dictionary.
                foreach (DefaultStandardsEnum key in from.TemperatureKCellInputAnalysis?.Keys ?? Enumerable.Empty<DefaultStandardsEnum>())
                {
                    inputTemp.Add(key, new List<TempCalKCellAnalysis>());
                    foreach (TempCalKCellAnalysis analysis in from.TemperatureKCellInputAnalysis[key])
                    {
                        // Each copied point gets a cloned Standard and new TempMeasured and
                        // KCellMeasured dictionaries. Adding or removing entries in the copy
                        // therefore leaves the source's dictionaries unchanged.
                        inputTemp[key].Add(new TempCalKCellAnalysis() { Standard = (MercuryTemperatureKCellStandard)analysis.Standard.Clone(), TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.TempMeasured), KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.KCellMeasured), ApplyTempOffset = analysis.ApplyTempOffset, ApplyKCell = analysis.ApplyKCell, ResultFileProcedureGuid = analysis.ResultFileProcedureGuid });
                    }
                }
                // Assigning through the property raises PropertyChanged for the copied grouping.
                TemperatureKCellInputAnalysis = from.TemperatureKCellInputAnalysis == null ? null : inputTemp;
            }

        }
        #endregion

        #region Fast Serialization
        /// <summary>
        /// Write passes this identifier and Version to WriteObject, and Read passes the same pair
        /// to its read helper.
        /// </summary>
        private Int16 ObjectTypeId
        {
            get { return unchecked((Int16)13584 + 1); }
        }
        private Byte Version
        {
            get { return 1; }
        }
        public override EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        public override Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 helper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            // PreRead reports the stored version. Content is read only when PreRead succeeds, and
            // its result is what Read returns.
            Boolean readGood = helper.PreRead(out byte thisVersion, out _);
            if (readGood)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return readGood;
        }
        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {   // Order IS important

            // Base content is written first, matching the base.Read call at the start of
            // FastReadContent.
            base.Write(writer, context, entityId);

            // A null grouping is written as an empty one, so it reads back as an empty dictionary,
            // not as null.
            Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> dictionary = TemperatureKCellInputAnalysis ?? new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            int svaCount = dictionary.Count;

            // Counts go only to the legacy format. FastReadContent reads Int32 values in this
            // order: key count, then for each key the enum value followed by its point count.
            writer.WriteLegacyFormatOnly(svaCount);
            foreach (KeyValuePair<DefaultStandardsEnum, List<TempCalKCellAnalysis>> svaPair in dictionary)
            {
                // Each key gets its own entity holding the standard enum. The key's points are
                // linked to that entity, and the entity is then linked to this object's entity.
                EntityId entityId2 = writer.GetNextEntityId();

                writer.WriteEnumField(entityId2, Fields.MercuryDefaultStandard, typeof(DefaultStandardsEnum), typeof(StandardMaterialType), (int)svaPair.Key, TargetFormatFlags.TriOnly | TargetFormatFlags.LegacyOnly);


                List<TempCalKCellAnalysis> svaCollection = svaPair.Value;
                int count = svaCollection.Count;
                writer.WriteLegacyFormatOnly(count);

                for (int i = 0; i < count; i++)
                {
                    EntityId? entityId3 = svaCollection[i].Write(writer, null);
                    // PositionInParent records each point's index within its key's list for the
                    // tri format.
                    writer.WriteField(entityId3.Value, Fields.PositionInParent, i, TargetFormatFlags.TriOnly);
                    writer.WriteField<Immutable2.Field<long>>(entityId2, Fields.TemperatureCalibrationKCellAnalysis, entityId3);
                }
                writer.WriteField<Immutable2.Field<long>>(entityId, Fields.TemperatureCalibrationKCellAnalysisByMaterialStandardType, entityId2);
            }
        }
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Object o)
        {   // Order IS important
            base.Read(reader, log, o);

            int dictionaryCount = reader.ReadInt32();
            // Reading always creates a new dictionary, replacing any grouping already held.
            _temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            for (int i = 0; i < dictionaryCount; i++)
            {
                DefaultStandardsEnum key = (DefaultStandardsEnum)reader.ReadInt32();

                _temperatureKCellInputAnalysis.Add(key, new List<TempCalKCellAnalysis>());

                int listCount = reader.ReadInt32();
                for (int j = 0; j < listCount; j++)
                {
                    TempCalKCellAnalysis newAnalysis = new TempCalKCellAnalysis();
                    // A point whose Read fails is dropped, so a list can come back shorter than
                    // its stored count.
                    if (newAnalysis.Read(reader, null, null))
                    {
                        _temperatureKCellInputAnalysis[key].Add(newAnalysis);
                    }
                }
            }
        }
        #endregion
    }
}
