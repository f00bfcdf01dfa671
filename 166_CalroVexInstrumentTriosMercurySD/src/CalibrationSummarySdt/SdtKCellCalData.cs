/*
 * Turns measured K-cell rows, grouped by calibration standard, into an instrument calibration
 * response. For each standard, the response table gets the standard's enthalpy divided by the
 * average of the rows marked to apply, paired with the standard's temperature. Rows come from one
 * of four sources: a results file's metadata, an existing instrument response (matched back to
 * default standards by temperature), a copy of another instance, or the legacy binary layout.
 * FillResponseWithAverageApplied rebuilds both the response table and Standards from the rows, and
 * the results-file constructor calls it after loading. FastWriteContent and FastReadContent must
 * keep the same field order, because the reader consumes plain integers in the sequence the writer
 * emits them.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainer.CalibrationSummarySdt;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.CalibrationSummary;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    public class SdtKCellCalData : SdtCalData, ISdtKCellCalData
    {
        /// <summary>
        /// Standards for the calibration. FillResponseWithAverageApplied rebuilds it with one entry
        /// per averaged group, and the legacy reader refills it from the rows of a key that has
        /// applied rows.
        /// </summary>
        public List<MercuryTemperatureKCellStandard> Standards { get; set; } = new List<MercuryTemperatureKCellStandard>();
        /// <summary>
        /// The key is the standard and the value is a list of all TempCalRow's that were calibrated on that standard.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _kCellInputAnalysis;
        private MercuryTemperatureKCellStandard _selectedStandard;
        /// <summary>
        /// The constructors and the reader here only ever set this to true, when some loaded row is
        /// marked to apply.
        /// </summary>
        private bool _kcellAppliedChecked;

        /// <summary>
        /// Builds the calibration from an analysis results file. It loads rows from its metadata,
        /// averages the response table from them, records a heat-flow calibration dependency when
        /// the file names one, and takes the response GUID from the procedure GUID when that
        /// parses.
        /// </summary>
        public SdtKCellCalData(ISDTInstrument instrumentService, ITestService testService, 
            IResultsFile analysisFile) : base(instrumentService, testService, analysisFile, 
            CalibrationTypes.KCell)
        {
            var bucket = analysisFile.ScalarPool.MainBucket;
            KCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum, 
                List<TempCalKCellAnalysis>>;

            // The response must exist before FillResponseWithAverageApplied runs, because that
            // method returns early when the response is not a K-cell response.
            InstrumentResponse = new SDTCmdGetKCellCalibrationResponse();

            // Flattens every key's rows into one list so the apply flag and the first standard can
            // be read across all keys.
            var tempList = new List<TempCalKCellAnalysis>();
            foreach (var key in KCellInputAnalysis.Keys)
            {
                tempList.AddRange(KCellInputAnalysis[key]);
            }

            if (tempList.Any(x => x.ApplyKCell))
            {
                KcellAppliedChecked = true;
            }

            SelectedStandard = tempList.FirstOrDefault().Standard;
            // Replaced again by the averaging call below, which keeps one standard per group that
            // has applied rows.
            Standards = tempList.Select(x => x.Standard).ToList();
            FillResponseWithAverageApplied();

            if (bucket.Contains(ThermalScalarIds.HeatFlowCalId))
            {
                // new Guid throws FormatException when the stored string is not in a GUID format.
                Dependencies = new Dictionary<CalibrationTypes, Guid>() { { CalibrationTypes.HeatFlow, new Guid(bucket[ThermalScalarIds.HeatFlowCalId].GetString()) } };
            }

            // Guid.TryParse leaves packageGuid empty when parsing fails, so an absent or
            // unreadable procedure GUID falls back to a newly generated GUID.
            Guid packageGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out packageGuid);
            }
            if (InstrumentResponse != null)
            {
                ((IMercuryCalibration)InstrumentResponse).GUID = packageGuid != Guid.Empty ? packageGuid : Guid.NewGuid();
            }
        }

        public SdtKCellCalData(ISDTInstrument instrumentService, ITestService testService) : 
            base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Rebuilds rows from a response read from the instrument by matching each enthalpy table's
        /// temperature exactly against the instrument's default standards. A match copies that
        /// standard, and no match gives a custom standard named Unknown with zero enthalpy.
        /// </summary>
        public SdtKCellCalData(TriosMercurySdtInstrument triosInstrument,
            IMercuryCalibrationBinaryReadableWritable instrumentResponse)
            : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            var sdtCmdGetKCellCalibrationResponse = instrumentResponse as SDTCmdGetKCellCalibrationResponse;
            var newKCellAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            if (sdtCmdGetKCellCalibrationResponse != null)
            {
                foreach (SdtEnthalpyTable sdtEnthalpyTable in sdtCmdGetKCellCalibrationResponse.TemperatureTableList)
                {
                    MercuryTemperatureKCellStandard standard;
                    MercuryTemperatureKCellStandard foundStandard = triosInstrument.DefaultTemperatureKCellStandards.
                        FirstOrDefault(x => x.DefaultTemperature == sdtEnthalpyTable.Temperature);
                    if (foundStandard == null)
                    {
                        standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandards, Resources.Unknown,
                            sdtEnthalpyTable.Temperature, 0f);
                    }
                    else
                    {
                        standard = new MercuryTemperatureKCellStandard(foundStandard.Standard, foundStandard.UserName, foundStandard.DefaultTemperature, foundStandard.DefaultEnthalpy);
                    }

                    // Only the table temperature is put into the row, under ReferenceBasedOnTemp;
                    // the table's cell constant is not carried into the row.
                    var rowToAdd = new TempCalKCellAnalysis()
                    {
                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                    {
                        {
                            MercuryHeatFlowType.ReferenceBasedOnTemp,
                            new FloatPropertyChangeWrapper{Float = sdtEnthalpyTable.Temperature}
                        }
                    },
                        Standard = standard,
                    };

                    // Rows are grouped by the standard's enum, so several tables can share a key;
                    // for example, two unmatched temperatures both land in the CustomStandards
                    // list.
                    if (newKCellAnalysis.ContainsKey(standard.Standard))
                    {
                        newKCellAnalysis[standard.Standard].Add(rowToAdd);
                    }
                    else
                    {
                        newKCellAnalysis.Add(standard.Standard, new List<TempCalKCellAnalysis>() { rowToAdd });
                    }

                }
            }
            // Assigned once at the end so a single change notification reports the finished
            // dictionary; a response of another type yields an empty dictionary.
            KCellInputAnalysis = newKCellAnalysis;
        }

        /// <summary>
        /// Used by Clone, which fills the new instance through CopyFrom.
        /// </summary>
        public SdtKCellCalData()
        {
        }

        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> KCellInputAnalysis
        {
            get { return _kCellInputAnalysis; }
            // Each assignment raises a change notification, even when the value is unchanged.
            set { _kCellInputAnalysis = value; RaisePropertyChanged(nameof(KCellInputAnalysis)); }
        }

        public MercuryTemperatureKCellStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set { _selectedStandard = value; RaisePropertyChanged(nameof(SelectedStandard)); }
        }

        public bool KcellAppliedChecked
        {
            get { return _kcellAppliedChecked; }
            set { _kcellAppliedChecked = value; RaisePropertyChanged(nameof(KcellAppliedChecked)); }
        }

        /// <summary>
        /// Fills response with an average of the apply Kcell data
        /// </summary>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            // For each key, averages KCellMeasured[ReferenceBasedOnTemp] over the rows marked
            // ApplyKCell and adds a table entry whose cell constant is the user enthalpy over that
            // average. Example: enthalpy 30 with applied values 2.0 and 4.0 gives average 3.0 and
            // cell constant 10. Returns one summary row per averaged group.
            var input = KCellInputAnalysis;
            List<TempCalKCellAnalysis> outputList = new List<TempCalKCellAnalysis>();
            if (input != null)
            {
                var sdtKcellResponse = InstrumentResponse as SDTCmdGetKCellCalibrationResponse;
                if (sdtKcellResponse == null)
                {
                    // Returns before touching Standards, so the list keeps its previous contents
                    // in this case.
                    return null;
                }
                // Cleared first so that calling this again rebuilds the table rather than
                // appending duplicate entries.
                sdtKcellResponse.TemperatureTableList.Clear();

                //DefaultStandardsEnum.CustomStandards - user created so 1 set of data
                foreach (var key in input.Keys)
                {
                    // Custom standards can mix materials, so they are averaged per enthalpy group
                    // instead of as one set, wherever their key falls in the loop.
                    if (key == DefaultStandardsEnum.CustomStandards)
                    {
                        AverageCustomStandards(input, ref outputList, ref sdtKcellResponse);
                        continue;
                    }

                    float totalMeasuredValue = 0f;
                    int count = 0;
                    foreach (var measuredValues in input[key])
                    {
                        //KCELL is the same thing as the enthalpy
                        if (measuredValues.ApplyKCell)
                        {
                            totalMeasuredValue += measuredValues.KCellMeasured[MercuryHeatFlowType.ReferenceBasedOnTemp].Float;
                            count++;
                        }
                    }
                    // A key whose rows are all unticked adds nothing, so it drops out of the
                    // table, the returned list and Standards; this also avoids dividing by zero.
                    if (count > 0)
                    {
                        // Enthalpy and temperature are taken from the first row's standard only,
                        // even when other rows under the key hold different values.
                        sdtKcellResponse.TemperatureTableList.Add(new SdtEnthalpyTable()
                        {
                            CellConstant = input[key].First().Standard.UserEnthalpy / (totalMeasuredValue / count),
                            Temperature = input[key].First().Standard.UserTemperature
                        });
                        //Add a new kcellAnalysis for each standard
                        outputList.Add(new TempCalKCellAnalysis()
                        {
                            KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                            {   {
                                MercuryHeatFlowType.ReferenceBasedOnTemp,
                                new FloatPropertyChangeWrapper{Float = totalMeasuredValue / count}
                            }
                            },
                            Standard = input[key].First().Standard,
                            ApplyKCell = true
                        });
                    }
                }
            }
            // Standards ends with one entry per returned row, in table order; when the input is
            // null it becomes empty.
            Standards.Clear();
            Standards = outputList.Select(x => x.Standard).ToList();
            return outputList;
        }

        /// <summary>
        /// Groups the custom rows by user enthalpy, so rows of equal enthalpy are averaged
        /// together; GroupBy keeps groups in the order their first row appears. Example: rows with
        /// enthalpy 30, 30 and 50 give two table entries. Each group's standard and temperature
        /// come from its first row.
        /// </summary>
        private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempList, ref List<TempCalKCellAnalysis> outputList, ref SDTCmdGetKCellCalibrationResponse response)
        {
            var customList = tempList.FirstOrDefault(x => x.Key == DefaultStandardsEnum.CustomStandards);
            //This returns a list of grouped rows. Example would be a list of 5 against india tin that all have the same enthalpy.
            //we can avg this.
            foreach (List<TempCalKCellAnalysis> list in customList.Value
                .GroupBy(s => s.Standard.UserEnthalpy).Select(g => g.ToList()).ToList())
            {
                float totalMeasuredValue = 0f;
                int count = 0;
                //This takes into account that value in the row that may not be applied.
                foreach (var measuredValues in list)
                {
                    //KCELL is the same thing as the enthalpy
                    if (measuredValues.ApplyKCell)
                    {
                        totalMeasuredValue += measuredValues.KCellMeasured[MercuryHeatFlowType.ReferenceBasedOnTemp].Float;
                        count++;
                    }
                }
                var average = 0f;
                if (count != 0)
                    average = totalMeasuredValue / count;

                // Groups with no applied rows add nothing, which also keeps the division below
                // from running with a zero count.
                if (count != 0)
                {
                    var standard = list[0].Standard;
                    response.TemperatureTableList.Add(new SdtEnthalpyTable()
                    {
                        CellConstant = standard.UserEnthalpy / (totalMeasuredValue / count),
                        Temperature = standard.UserTemperature
                    });
                    //Add a new kcellAnalysis for each standard
                    outputList.Add(new TempCalKCellAnalysis()
                    {
                        KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {   {
                            MercuryHeatFlowType.ReferenceBasedOnTemp,
                            new FloatPropertyChangeWrapper{Float = average}
                        }
                        },
                        Standard = standard,
                        ApplyKCell = true
                    });
                }
            }
        }

        /// <summary>
        /// Copies into a fresh instance under the lock on Key; CopyFrom rebuilds the row data.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var toReturn = new SdtKCellCalData();
                toReturn.CopyFrom(this);
                return toReturn;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base fields are copied first, then the K-cell data; the cast check rejects a
                // source of another type.
                base.CopyFrom(o);

                CheckParameter.ForNull(o);

                var rhs = o as SdtKCellCalData;
                CheckParameter.ForAsFailure(rhs);

                // Each row becomes a new object with a cloned standard and new measurement
                // dictionaries, so edits to the copy's rows or dictionaries leave the source's
                // unchanged. The dictionary entries themselves are copied as they stand.
                var newTempList = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
                SelectedStandard = rhs.SelectedStandard;
                // Standards is copied from the source list, while the rows below are
                // rebuilt.
                Standards = rhs.Standards?.ToList();
                // The source's KCellInputAnalysis must be set, since its keys are enumerated
                // directly.
                foreach (var key in rhs.KCellInputAnalysis.Keys)
                {
                    newTempList.Add(key, new List<TempCalKCellAnalysis>());
                    foreach (var row in rhs.KCellInputAnalysis[key])
                    {
                        newTempList[key].Add(new TempCalKCellAnalysis()
                        {
                            Standard = (MercuryTemperatureKCellStandard)row.Standard.Clone(),
                            TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(row.TempMeasured),
                            KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(row.KCellMeasured),
                            ApplyTempOffset = row.ApplyTempOffset,
                            ApplyKCell = row.ApplyKCell,
                            ResultFileProcedureGuid = row.ResultFileProcedureGuid
                        });
                    }
                }
                // Assigned after the loop so listeners see only the complete dictionary.
                KCellInputAnalysis = newTempList;
            }
        }

        #region COMPONENT format serialization
        /// <summary>
        /// Passed both to the writer and to the read helper, which uses them to recognise this
        /// object's data.
        /// </summary>
        private short ObjectTypeId { get { return 0x350e; } }
        private byte Version { get { return 1; } }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 fastHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int objectContentLength;
            // PreRead reports whether this object's data is present and yields its version and
            // content length. The content is read and PostRead called only in that case, and the
            // result tells the caller whether anything was read.
            bool objectBeingRead = fastHelper.PreRead(out thisVersion, out objectContentLength);
            if (objectBeingRead)
            {
                FastReadContent(reader, log, thisVersion, o);
                fastHelper.PostRead();
            }
            return objectBeingRead;
        }
        #endregion
        #region LEGACY format serialization

        /// <summary>
        /// Writes the base content first, then for each standard key an entity holding the enum
        /// value and links to each row entity.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            var tempList = KCellInputAnalysis;

            // The key and row counts are written only to the legacy format, where FastReadContent
            // reads them back as 32-bit integers in this order.
            writer.WriteLegacyFormatOnly(tempList.Count);

            foreach (var key in tempList)
            {
                var metaDataWriterId = writer.GetNextEntityId();

                writer.WriteEnumField(metaDataWriterId,
                    Fields.MercuryDefaultStandard, typeof(DefaultStandardsEnum), typeof(StandardMaterialType),
                    (int)key.Key, TargetFormatFlags.All);

                var listOfRows = key.Value;

                int numRows = listOfRows.Count;
                writer.WriteLegacyFormatOnly(numRows);
                for (int i = 0; i < numRows; i++)
                {
                    // Each row writes itself and returns its entity id. That id is linked to the
                    // key's entity and given its index so order survives outside the legacy
                    // format.
                    EntityId? TempRowsEntityId = listOfRows[i].Write(writer, null);

                    // Record the overall position/order of the entities in parallel to all other entities - irrespective of the 
                    // fact that some entities might have been record in inner-containment structures
                    writer.WriteField(TempRowsEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(metaDataWriterId, Fields.TemperatureCalibrationKCellAnalysis, TempRowsEntityId);
                }
                // Links the key entity to this calibration only after all of its rows are written.
                writer.WriteField(entityId, Fields.TemperatureCalibrationKCellAnalysesByMaterialStandardType, metaDataWriterId);
            }
        }

        /// <summary>
        /// Mirrors the legacy layout written by FastWriteContent: base content, key count, then for
        /// each key its enum as an int and its row count, followed by the rows.
        /// </summary>
        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            int numberMetadata = reader.ReadInt32();
            // Sets the backing field directly; the change notification is raised once per key
            // read.
            _kCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            for (int j = 0; j < numberMetadata; j++)
            {
                DefaultStandardsEnum materialStdType = (DefaultStandardsEnum)(reader.ReadInt32());
                _kCellInputAnalysis.Add(materialStdType, new List<TempCalKCellAnalysis>());

                int numChildRows = reader.ReadInt32();
                for (int i = 0; i < numChildRows; i++)
                {
                    TempCalKCellAnalysis row = new TempCalKCellAnalysis();
                    // A row whose Read returns false is dropped, but it still counts toward
                    // numChildRows.
                    if (row.Read(reader, null, null))
                    {
                        _kCellInputAnalysis[materialStdType].Add(row);
                    }
                }
                // When several keys have applied rows, the last such key decides SelectedStandard
                // and Standards, since each one overwrites the previous.
                if (_kCellInputAnalysis[materialStdType].Any(x => x.ApplyKCell))
                {
                    KcellAppliedChecked = true;
                    SelectedStandard = _kCellInputAnalysis[materialStdType].First().Standard;
                    Standards.Clear();
                    foreach (var row in _kCellInputAnalysis[materialStdType])
                    {
                        Standards.Add(row.Standard);
                    }
                }
                RaisePropertyChanged(nameof(KCellInputAnalysis));
            }
        }
        #endregion

        public override void Dispose()
        {
            // Base cleanup runs before the rows dictionary is emptied.
            base.Dispose();
            // KCellInputAnalysis may be null, as it is after the parameterless constructor
            // until a copy or read sets it.
            KCellInputAnalysis?.Clear();
        }
    }
}
