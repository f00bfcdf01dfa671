/*
 * Holds one heat-capacity calibration, either the direct Cp table or the reversing one, for a
 * single-cell or a multi-sample DSC. The analysis-file constructor takes the Cp standard from the
 * first source file and copies every point of the first zone's matrix into a temperature/factor
 * table on a matching instrument response. It then records the GUIDs of the calibrations this one
 * depends on and stamps the response with the procedure GUID or a new one. Clone and CopyFrom copy
 * under the Key lock and clone the standard. Write and Read frame the base data plus the standard
 * with a fixed type id and version, so the two must stay in step.
 */
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;

using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    public class CpCalData : DscCalData, ICpCalData
    {
        /// <summary>
        /// Backing field: the setter raises the SelectedStandard change notification, but
        /// FastReadContent assigns this field directly and raises none.
        /// </summary>
        private MercuryHeatCpStandard _selectedStandard;
        /// <summary>
        /// type chooses the table: HeatCapacity builds the direct table and the full dependency
        /// set, and any other value builds the reversing table and the mode-dependent dependency
        /// set.
        /// </summary>
        public CpCalData(IDSCInstrument instrumentService, ITestService testService, IResultsFile analysisFile,
                         CalibrationTypes type) : base(instrumentService, testService, analysisFile, type)
        {           
            // This main scalar bucket supplies the TZero, temperature and KCell calibration ids,
            // which are read below as GUID strings.
            var scalars = analysisFile.ScalarPool.MainBucket;
            
            // get the heat cp standard attached to the calculation, if any.
            if (SourceFiles[0].Standard is MercuryHeatCpStandard)
            {
                SelectedStandard = SourceFiles[0].Standard as MercuryHeatCpStandard;
            }
            else
            {
                // An Unknown placeholder with zero values and an empty table keeps
                // SelectedStandard non-null, which FastWriteContent relies on.
                SelectedStandard = new MercuryHeatCpStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, 0f, 0f, new Dictionary<float, float>());
            }
            if (type == CalibrationTypes.HeatCapacity) // build the table from the analysis file matrix.
            {
                if ((instrumentService as DSCInstrument).IsMultiSample)
                {
                    var response = new DSCCmdGetMultiSampleHeatCapacityCalibrationResponse();
                    var rows = new List<MultiSampleHeatCapacityValues>();
                    var rm = analysisFile[0].Matrix;
                    for (int i = 0; i < rm.PointCount; ++i)
                    {
                        // Factors for samples the procedure does not use stay at 1, so every row
                        // carries all three columns; e.g. with only UseSampleA set, a row reads
                        // (T, fA, 1, 1).
                        double calFactorA = 1;
                        double calFactorB = 1;
                        double calFactorC = 1;

                        var temperature = rm.GetDouble(VariableConstants.Temperature, i);

                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleA)
                        {
                            calFactorA = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorA, i);
                        }
                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleB)
                        {
                            calFactorB = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorB, i);
                        }
                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleC)
                        {
                            calFactorC = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorC, i);
                        }

                        // Matrix doubles are narrowed to float for the instrument table.
                        rows.Add(new MultiSampleHeatCapacityValues((float)temperature, (float)calFactorA, (float)calFactorB, (float)calFactorC));
                    }

                    response.HeatCapacityTable = rows;
                    response.HeatCapacityTableRows = rows.Count;

                    InstrumentResponse = response;
                    // Only the two multi-sample branches set this flag.
                    IsMultiSample = true;
                }
                else
                {
                    var response = new DSCCmdGetHeatCapacityCalibrationResponse();
                    var rows = new List<HeatCapacityValues>();
                    var rm = analysisFile[0].Matrix;
                    for (int i = 0; i < rm.PointCount; ++i)
                    {
                        // The single-cell direct Cp table is keyed on the sample pan temperature,
                        // while the other tables use Temperature.
                        var panTemp = rm.GetDouble(ThermalVariableConstants.SamplePanTC, i);
                        var calFactor = rm.GetDouble(ThermalVariableConstants.HeatCapacityCalFactor, i);
                        rows.Add(new HeatCapacityValues((float)panTemp, (float)calFactor));
                    }

                    response.HeatCapacityTable = rows;
                    response.HeatCapacityTableRows = rows.Count;

                    InstrumentResponse = response;
                }
            }
            else
            {
                if ((instrumentService as DSCInstrument).IsMultiSample)
                {
                    // Reversing counterpart of the direct multi-sample branch: the rows are built
                    // the same way and only the response type differs.
                    var response = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse();
                    var rows = new List<MultiSampleHeatCapacityValues>();
                    var rm = analysisFile[0].Matrix;
                    for (int i = 0; i < rm.PointCount; ++i)
                    {
                        double calFactorA = 1;
                        double calFactorB = 1;
                        double calFactorC = 1;

                        var temperature = rm.GetDouble(VariableConstants.Temperature, i);

                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleA)
                        {
                            calFactorA = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorA, i);
                        }
                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleB)
                        {
                            calFactorB = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorB, i);
                        }
                        if (((IDscProcedure)SourceFiles[0].Procedure).UseSampleC)
                        {
                            calFactorC = rm.GetDouble(MultiSampleVariableConstants.HeatCapacityCalFactorC, i);
                        }

                        rows.Add(new MultiSampleHeatCapacityValues((float)temperature, (float)calFactorA, (float)calFactorB, (float)calFactorC));
                    }

                    response.HeatCapacityTable = rows;
                    response.HeatCapacityTableRows = rows.Count;

                    InstrumentResponse = response;
                    IsMultiSample = true;
                }
                else
                {
                    // The single-cell reversing table is keyed on Temperature, unlike the direct
                    // table, which uses the sample pan temperature.
                    var response = new DSCCmdGetRevHeatCapacityCalibrationResponse();
                    var rows = new List<HeatCapacityValues>();
                    var rm = analysisFile[0].Matrix;
                    for (int i = 0; i < rm.PointCount; ++i)
                    {
                        var temperature = rm.GetDouble(VariableConstants.Temperature, i);
                        var calFactor = rm.GetDouble(ThermalVariableConstants.HeatCapacityCalFactor, i);
                        rows.Add(new HeatCapacityValues((float)temperature, (float)calFactor));
                    }

                    response.HeatCapacityTable = rows;
                    // The reversing response stores its row count in RevHeatCapacityTableRows, not
                    // in HeatCapacityTableRows.
                    response.RevHeatCapacityTableRows = rows.Count;

                    InstrumentResponse = response;
                }
            }

            // Obtain the ZeroCalibration GUID, TemperatureCalibration GUID, and KCellCalibration GUID and add
            // them as a dependency in case there is a change in these calibrations
            // that will invalidate this calibration

            if (type == CalibrationTypes.HeatCapacity)
            {
                // Direct Cp depends on the TZero, temperature and KCell calibrations; new
                // Guid(string) throws FormatException if a scalar string is not a valid GUID.
                Dependencies = new Dictionary<CalibrationTypes, System.Guid>
                {
                    { CalibrationTypes.TZero,       new System.Guid(scalars[ThermalScalarIds.TZereoCalId].GetString()) },
                    { CalibrationTypes.Temperature, new System.Guid(scalars[ThermalScalarIds.TempCalId].GetString()) },
                    { CalibrationTypes.KCell,       new System.Guid(scalars[ThermalScalarIds.KCellCalId].GetString()) }
                };
            }
            else
            {
                // Can't assume the T-Zero calibration is the same in a cp calibration used for the sample/reference cells swapped in the high temperature side vs tZCal.  
                //  If this is a stange situation we dont't want to put an expired dependency in the cal that succeeds.

                Dependencies = new Dictionary<CalibrationTypes, System.Guid>();

                // This is required to deal with the nightmare of TZero cart cals in Cp cals vs HSM cals.  
                if (SelectedHeatFlowType != MercuryHeatFlowType.HighSensitivity)
                {
                    // Outside high-sensitivity mode, the T-Zero calibration id is filed under the
                    // TZero key.
                    Dependencies.Add(CalibrationTypes.TZero, new System.Guid(scalars[ThermalScalarIds.TZereoCalId].GetString()));
                }
                else
                {
                    // In high-sensitivity mode the same scalar id is filed under SampleCell
                    // instead of TZero.
                    Dependencies.Add(CalibrationTypes.SampleCell, new System.Guid(scalars[ThermalScalarIds.TZereoCalId].GetString()));
                }

                Dependencies.Add(CalibrationTypes.Temperature, new System.Guid(scalars[ThermalScalarIds.TempCalId].GetString()));
                Dependencies.Add(CalibrationTypes.KCell, new System.Guid(scalars[ThermalScalarIds.KCellCalId].GetString()));
            }

            // Stays Guid.Empty when the metadata has no procedureGUID entry, and TryParse also
            // leaves it Empty when the text does not parse.
            System.Guid procGUID = System.Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                System.Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procGUID);
            }

            // A missing or unparsable procedure GUID is replaced with a newly generated one, so
            // the response always gets a GUID.
            InstrumentResponse.GUID = (procGUID != System.Guid.Empty ? procGUID : System.Guid.NewGuid());
        }

        /// <summary>
        /// Passes only the services to the base; SelectedStandard stays null and must be set before
        /// Write, because FastWriteContent calls into it.
        /// </summary>
        public CpCalData(IDSCInstrument instrumentService, ITestService testService) :
            base(instrumentService, testService
            ) {
        }

        /// <summary>
        /// Wraps an existing instrument response and sets an Unknown placeholder as the standard.
        /// </summary>
        public CpCalData(IDSCInstrument theMercuryInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) :
            base(theMercuryInstrument, instrumentResponse)
        {
            SelectedStandard = new MercuryHeatCpStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, 0f, 0f, new Dictionary<float, float>());
        }

        /// <summary>
        /// Used by Clone; SelectedStandard starts null until CopyFrom fills it.
        /// </summary>
        public CpCalData()
        {
        }

        public MercuryHeatCpStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged("SelectedStandard");
            }
        }
        
        public override object Clone()
        {
            // Holds this instance's Key while the copy is filled; CopyFrom then also locks the new
            // copy's Key.
            lock (Key)
            {
                var copy = new CpCalData();
                copy.CopyFrom(this);
                return copy;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base fields are copied before o is null-checked or type-checked, so an argument
                // that is not a CpCalData fails at ForAsFailure only after the base copy has run.
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                var t = o as CpCalData;
                CheckParameter.ForAsFailure(t, null);
                // The standard is cloned so the copy does not share it with the source; a null
                // standard stays null.
                SelectedStandard = t.SelectedStandard == null ? null : (MercuryHeatCpStandard)t.SelectedStandard.Clone();
            }
        }

        /// <summary>
        /// Write and Read both use this value as the object version.
        /// </summary>
        private const byte CpDataObjectVersionNum = 1;

        private short ObjectTypeId
        {
            // Write and Read pass this same type id to the serialization helpers.
            get { return 13577; }
        }
        private byte Version { get { return CpDataObjectVersionNum; } }
        /// <summary>
        /// Functions.WriteObject frames the object with the type id and version and calls
        /// FastWriteContent for the body.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int dataSize;
            // PreRead yields the stored version and data size; the body is read only when PreRead
            // succeeds, and its result is returned either way.
            var readOk = helper.PreRead(out thisVersion, out dataSize);
            if (readOk)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return readOk;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base fields go first, then the standard, in the same order FastReadContent reads
            // them back.
            base.Write(writer, context, entityId);
            // SelectedStandard must not be null here; the analysis-file constructor falls back to
            // an Unknown standard.
            var standardId = SelectedStandard.Write(writer, 0);
            // Links the standard's entity id to this entity under the MercuryHeatCpStandard field.
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.MercuryHeatCpStandard, standardId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            var newStd = new MercuryHeatCpStandard();
            newStd.ReadFromBinary(reader, 0);
            // Assigned directly, so no SelectedStandard change notification is raised during
            // reading.
            _selectedStandard = newStd;
        }

    }
}
