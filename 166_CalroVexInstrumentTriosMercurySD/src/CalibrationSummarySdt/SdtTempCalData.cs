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
    /// <summary>
    /// The SDT temperature calibration, written from its callers (TriosMercurySdtInstrument, the
    /// SDT temperature/K-cell calibration view model) after the SDT cell constant calibration beside
    /// it: per standard the measured onset temperatures of the runs, averaged over the applied runs
    /// into the instrument's table of measured and correct (standard) temperatures.
    /// </summary>
    public class SdtTempCalData : SdtCalData, ISdtTempCalData
    {
        /// <summary>
        /// The key is the standard and the value is a list of all TempCalRow's that were calibrated on that standard.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _temperatureKCellInputAnalysis;

        public SdtTempCalData(ISDTInstrument instrumentService, ITestService testService,
            IResultsFile analysisFile) : base(instrumentService, testService, analysisFile,
            CalibrationTypes.Temperature)
        {
            TemperatureKCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum,
                List<TempCalKCellAnalysis>>;

            InstrumentResponse = new SDTCmdGetTemperatureCalibrationResponse();
            FillResponseWithAverageApplied();

            Guid packageGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                // An unparsable procedure GUID leaves packageGuid empty, so a fresh GUID is used
                // instead.
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out packageGuid);
            }
            ((IMercuryCalibration)InstrumentResponse).GUID = packageGuid != Guid.Empty ? packageGuid : Guid.NewGuid();
        }

        public SdtTempCalData(ISDTInstrument instrumentService, ITestService testService) :
            base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Rebuilds the rows from a temperature calibration read from the instrument: each table
        /// entry becomes one row under the default standard of its correct temperature, or under
        /// the custom standards when none matches.
        /// </summary>
        public SdtTempCalData(TriosMercurySdtInstrument triosInstrument,
            IMercuryCalibrationBinaryReadableWritable instrumentResponse)
            : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            var tempResponse = instrumentResponse as SDTCmdGetTemperatureCalibrationResponse;
            var rows = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            if (tempResponse != null)
            {
                foreach (SdtTemperatureOffsetTable entry in tempResponse.TemperatureTableList)
                {
                    MercuryTemperatureKCellStandard standard;
                    MercuryTemperatureKCellStandard foundStandard = triosInstrument.DefaultTemperatureKCellStandards.
                        FirstOrDefault(x => x.DefaultTemperature == entry.Correct);
                    if (foundStandard == null)
                    {
                        standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.CustomStandards, Resources.Unknown,
                            entry.Correct, 0f);
                    }
                    else
                    {
                        standard = new MercuryTemperatureKCellStandard(foundStandard.Standard, foundStandard.UserName, foundStandard.DefaultTemperature, foundStandard.DefaultEnthalpy);
                    }

                    var rowToAdd = new TempCalKCellAnalysis()
                    {
                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {
                                MercuryHeatFlowType.ReferenceBasedOnTemp,
                                new FloatPropertyChangeWrapper{Float = entry.Measured}
                            }
                        },
                        Standard = standard,
                    };

                    if (rows.ContainsKey(standard.Standard))
                    {
                        rows[standard.Standard].Add(rowToAdd);
                    }
                    else
                    {
                        rows.Add(standard.Standard, new List<TempCalKCellAnalysis>() { rowToAdd });
                    }
                }
            }
            TemperatureKCellInputAnalysis = rows;
        }

        public SdtTempCalData()
        {
        }

        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis
        {
            get { return _temperatureKCellInputAnalysis; }
            set { _temperatureKCellInputAnalysis = value; RaisePropertyChanged(nameof(TemperatureKCellInputAnalysis)); }
        }

        /// <summary>
        /// Fills the response with the average measured temperature of the applied rows of each
        /// standard, against the standard's temperature. Custom standards are grouped by their
        /// temperature. Returns one averaged row per table entry.
        /// </summary>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            var input = TemperatureKCellInputAnalysis;
            List<TempCalKCellAnalysis> outputList = new List<TempCalKCellAnalysis>();
            if (input == null)
            {
                return outputList;
            }

            var tempResponse = InstrumentResponse as SDTCmdGetTemperatureCalibrationResponse;
            if (tempResponse == null)
            {
                return null;
            }
            tempResponse.TemperatureTableList.Clear();

            foreach (var key in input.Keys)
            {
                var groups = key == DefaultStandardsEnum.CustomStandards
                    ? input[key].GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).ToList()
                    : new List<List<TempCalKCellAnalysis>> { input[key] };

                foreach (var rows in groups)
                {
                    float totalMeasuredValue = 0f;
                    int count = 0;
                    foreach (var row in rows)
                    {
                        if (row.ApplyTempOffset)
                        {
                            totalMeasuredValue += row.TempMeasured[MercuryHeatFlowType.ReferenceBasedOnTemp].Float;
                            count++;
                        }
                    }
                    // A standard with no applied rows adds no table entry.
                    if (count == 0)
                    {
                        continue;
                    }

                    var standard = rows.First().Standard;
                    float average = totalMeasuredValue / count;
                    tempResponse.TemperatureTableList.Add(new SdtTemperatureOffsetTable()
                    {
                        Correct = standard.UserTemperature,
                        Measured = average
                    });
                    outputList.Add(new TempCalKCellAnalysis()
                    {
                        TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {
                                MercuryHeatFlowType.ReferenceBasedOnTemp,
                                new FloatPropertyChangeWrapper{Float = average}
                            }
                        },
                        Standard = standard,
                        ApplyTempOffset = true
                    });
                }
            }
            return outputList;
        }

        public override object Clone()
        {
            // Clone and CopyFrom lock the same Key, so a copy is not taken while another copy into
            // this object is running.
            lock (Key)
            {
                var toReturn = new SdtTempCalData();
                toReturn.CopyFrom(this);
                return toReturn;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // The base copy runs before the null and type checks below.
                base.CopyFrom(o);

                CheckParameter.ForNull(o);

                var rhs = o as SdtTempCalData;
                CheckParameter.ForAsFailure(rhs);

                var newTempList = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
                foreach (var key in rhs.TemperatureKCellInputAnalysis.Keys)
                {
                    newTempList.Add(key, new List<TempCalKCellAnalysis>());
                    foreach (var row in rhs.TemperatureKCellInputAnalysis[key])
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
                TemperatureKCellInputAnalysis = newTempList;
            }
        }

        #region COMPONENT format serialization
        private short ObjectTypeId { get { return 0x350F; } }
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

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            var tempList = TemperatureKCellInputAnalysis;

            // The counts are written only in the legacy format, and FastReadContent reads them
            // back in this order: key count, then for each key the enum and its row count, then
            // the rows.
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
                    EntityId? TempRowsEntityId = listOfRows[i].Write(writer, null);

                    // Record the overall position/order of the entities in parallel to all other entities - irrespective of the 
                    // fact that some entities might have been record in inner-containment structures
                    writer.WriteField(TempRowsEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(metaDataWriterId, Fields.TemperatureCalibrationKCellAnalysis, TempRowsEntityId);
                }
                // The per-standard entity is attached to the parent after all its rows are linked.
                writer.WriteField(entityId, Fields.TemperatureCalibrationKCellAnalysesByMaterialStandardType, metaDataWriterId);
            }
        }

        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            int numberMetadata = reader.ReadInt32();
            _temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            for (int j = 0; j < numberMetadata; j++)
            {
                DefaultStandardsEnum materialStdType = (DefaultStandardsEnum)(reader.ReadInt32());
                _temperatureKCellInputAnalysis.Add(materialStdType, new List<TempCalKCellAnalysis>());

                int numChildRows = reader.ReadInt32();
                for (int i = 0; i < numChildRows; i++)
                {
                    TempCalKCellAnalysis row = new TempCalKCellAnalysis();
                    // Rows that fail to read are skipped, so a list may end up shorter than
                    // numChildRows.
                    if (row.Read(reader, null, null))
                    {
                        _temperatureKCellInputAnalysis[materialStdType].Add(row);
                    }
                }
                // The field is set directly during the read, so the change notification is raised
                // by hand once per key.
                RaisePropertyChanged(nameof(TemperatureKCellInputAnalysis));
            }
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
            TemperatureKCellInputAnalysis?.Clear();
        }
    }
}
