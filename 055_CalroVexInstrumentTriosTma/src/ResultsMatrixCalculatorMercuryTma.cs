/*
 * Reads a TMA results file written in Mercury format and supplies the values the TMA
 * results-matrix calculation needs: CTE factor, initial length, sample dimensions, geometry,
 * strain and stress factors, probe type, sample shape and Poisson ratio. Most overrides cast
 * Matrix.File to ResultsFileMercuryTMA and take the first MercuryGetRecord whose Substatus equals
 * a fixed constant. They drop the first four entries of its Data and deserialize the rest into a
 * typed instrument response with InstrumentItemBase.FromBinary. If the record is missing or fails
 * to deserialize, most of them post a debug notification and return a fallback value. Probe type
 * and sample shape first look for a scalar in the file's scalar pool, and then map the Mercury
 * enums to the results-matrix enums.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CommonHasSample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasSample;
using MercuryCommonIResultsFileMain = CalroVex.CommonComponents.ResultsHandler.IResultsFileMain;
using MercuryDimensions = CalroVex.ThermalCommon.Dimensions;
using MercuryFactors = CalroVex.ThermalCommon.Factors;
using MercuryTmaSetupSection = CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TMASetupSectionData;
using MercuryTmaTestMode = CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TMACmdGetProcedureAction;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;

namespace CalroVex.InstrumentTriosTma
{
    /// <summary>
    /// Output calculator that will pull information from the data file in mercury format and convert it to the diamond format
    /// This will then use the tma calculations derived in the results matrix calculator
    /// </summary>
    public class ResultsMatrixCalculatorMercuryTma : ResultsMatrixCalculatorTma
    {
        /// <summary>
        /// Only stores the matrix. Every record reader below casts Matrix.File to
        /// ResultsFileMercuryTMA, so the matrix must carry that file type or those casts throw
        /// InvalidCastException.
        /// </summary>
        public ResultsMatrixCalculatorMercuryTma(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// Returns the CTE calibration constant held in the matching get record. If the record is
        /// absent or fails to deserialize, it returns 1.0 without any notification, unlike the
        /// dimension and factor readers below.
        /// </summary>
        protected override double GetCteFactorFromDataRecord()
        {
            // FirstOrDefault means only the earliest record with this substatus is read, and any
            // later record with the same substatus is ignored.
            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671517u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal.TmaCmdGetCTECalConstantResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal.TmaCmdGetCTECalConstantResponse();
                // Data is skipped by four entries before deserializing. FromBinary reports failure
                // through the out exception, so the response fields are read only when e is null.
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    return response.CTEConstant;
                }
            }

            return 1.0;
        }

        /// <summary>
        /// Returns the sample's initial length in metres, or NaN when the record is missing or
        /// fails to deserialize. Callers must test with double.IsNaN rather than compare against
        /// zero.
        /// </summary>
        protected override double GetInitialLengthMetersFromFile()
        {
            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671508u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TMACmdGetInitialLengthResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TMACmdGetInitialLengthResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    // The instrument reports micrometres, so dividing by one million gives metres.
                    // For example, 25,400 µm becomes 0.0254 m.
                    return response.InitalLengthMicroMeter / 1000000.0;

                }
            }

            return double.NaN;

        }

        /// <summary>
        /// Fills Size1 to Size3 from the setup section of the get-procedure record. GetSampleShape
        /// reads the same record for the shape, so the sizes and the shape come from one setup.
        /// </summary>
        protected override MercuryDimensions GetInstrumentDimensionsFromFile()
        {
            // If the record is missing or fails to deserialize, this object is returned with its
            // sizes left as the Dimensions constructor set them.
            var d = new MercuryDimensions();

            //read back size parameters from the data file
            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100663297u);

            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TMACmdGetProcedureAction procedure = new MercuryTmaTestMode();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    // The as cast assumes the procedure's setup section is a TMA setup section.
                    // Any other type gives null here, and reading its size fields then throws.
                    var setupData = procedure.SetupSection as MercuryTmaSetupSection;
                    d.Size1 = setupData.SampleSizeParam1;
                    d.Size2 = setupData.SampleSizeParam2;
                    d.Size3 = setupData.SampleSizeParam3;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize dimensions for signal calculation inside results matrix calculator", null, false);

                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Procedure record in data file.  Cannot initialize dimensions for signal calculation inside results matrix calculator", null, false);
            }

            return d;
        }

        /// <summary>
        /// Three independent lookups, one each for geometry, strain and stress. Each factor keeps
        /// 0.0 unless its own record is found and deserializes. The result can therefore be
        /// partial: if only the geometry record exists, it returns Geometry = g, Strain = 0, Stress
        /// = 0, with two debug notifications.
        /// </summary>
        protected override MercuryFactors GetInstrumentFactorsFromFile()
        {
            double geometryfactor = 0.0;
            double strainFactor = 0.0;
            double stressFactor = 0.0;

            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671519u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetGeometryFactorResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetGeometryFactorResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    geometryfactor = response.GeometryFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Geometry Factor  message from data file get records.Cannot initialize Geometry Factor  for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Geometry Factor  record in data file.  Cannot initialize Geometry Factor for signal calculation inside results matrix calculator", null, false);
            }

            getRecord = null;

            getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671520u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetStrainFactorResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetStrainFactorResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    strainFactor = response.StrainFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Strain Factor  message from data file get records. Cannot initialize Strain Factor  for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Strain Factor  record in data file.  Cannot initialize Strain Factor for signal calculation inside results matrix calculator", null, false);
            }

            getRecord = null;

            getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671521u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetStressFactorResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetStressFactorResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    stressFactor = response.StressFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Stress Factor  message from data file get records. Cannot initialize Stress Factor  for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Stress Factor  record in data file.  Cannot initialize Stress Factor for signal calculation inside results matrix calculator", null, false);
            }

            return new MercuryFactors { Geometry = geometryfactor, Strain = strainFactor, Stress = stressFactor };
        }

        /// <summary>
        /// A probe type stored as a scalar in the file takes precedence over the get record. The
        /// stored int is cast to ProbeTypeEnum, so an int that matches no named member maps to
        /// Undefined in the converter. With neither source available, the ProbeType default value
        /// is returned.
        /// </summary>
        protected override ProbeType GetProbeType()
        {

            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.ProbeType))
            {
                return ConvertMercuryProbeTypeToResultsMatrix((ProbeTypeEnum)Matrix.File.ScalarPool[ThermalScalarIds.ProbeType].GetInt());
            }

            // This runs only when no ProbeType scalar exists, for example in files that carry the
            // get records but not the scalar.
            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100671501u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetProbeTypeResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetProbeTypeResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    return ConvertMercuryProbeTypeToResultsMatrix(response.ProbeType);

                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize Probe Type  for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Probe Type  record in data file.  Cannot initialize Probe Type  for signal calculation inside results matrix calculator", null, false);
            }

            return new ProbeType();
        }

        /// <summary>
        /// Same order as GetProbeType: the SampleShape scalar wins, and otherwise the shape comes
        /// from the setup section of the get-procedure record. Any failure returns the SampleShape
        /// default value.
        /// </summary>
        protected override SampleShape GetSampleShape(ProbeType probe)
        {
            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleShape))
            {
                return ConvertMercurySampleEnumToResultsMatrix((SampleShapesEnum)Matrix.File.ScalarPool[ThermalScalarIds.SampleShape].GetInt());
            }

            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100663297u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TMACmdGetProcedureAction procedure = new MercuryTmaTestMode();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    // The same assumption about the setup section type as in
                    // GetInstrumentDimensionsFromFile applies here.
                    var setupData = procedure.SetupSection as MercuryTmaSetupSection;                    
                    // The setup section's SampleShape is cast to SampleShapesEnum before mapping,
                    // so an unknown number reaches the default branch of the converter.
                    return ConvertMercurySampleEnumToResultsMatrix((SampleShapesEnum)setupData.SampleShape);
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize Sample Shape for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Procedure record in data file.  Cannot initialize Sample Shape for signal calculation inside results matrix calculator", null, false);
            }

            return new SampleShape();
        }

        /// <summary>
        /// Maps the Mercury shape enum to the results-matrix SampleShape member of the same name,
        /// one to one for nine shapes. Every other value, including undefined numeric values from a
        /// cast, becomes Undefined. Custom has a counterpart here but no entry in
        /// ShapeMetadata.MetadataBySampleShape.
        /// </summary>
        private SampleShape ConvertMercurySampleEnumToResultsMatrix(CalroVex.Thermal.Mercury.InstrumentSupport.SampleShapesEnum shape)
        {
            switch (shape)
            {
                case SampleShapesEnum.Beam:
                    return SampleShape.Beam;

                case SampleShapesEnum.Cone:
                    return SampleShape.Cone;

                case SampleShapesEnum.Cylinder:
                    return SampleShape.Cylinder;

                case SampleShapesEnum.Disk:
                    return SampleShape.Disk;

                case SampleShapesEnum.LWT:
                    return SampleShape.LWT;

                case SampleShapesEnum.RectangularPrism:
                    return SampleShape.RectangularPrism;

                case SampleShapesEnum.Tube:
                    return SampleShape.Tube;

                case SampleShapesEnum.Spherical:
                    return SampleShape.Spherical;

                case SampleShapesEnum.Custom:
                    return SampleShape.Custom;

                default:
                    return SampleShape.Undefined;
            }
        }

        /// <summary>
        /// Maps the nine named Mercury probe types to the results-matrix ProbeType member of the
        /// same name. Any other value becomes Undefined, so an unrecognized probe never throws
        /// here.
        /// </summary>
        private ProbeType ConvertMercuryProbeTypeToResultsMatrix(ProbeTypeEnum probe)
        {
            switch (probe)
            {

                case ProbeTypeEnum.ExpansionVIIFixture:
                    return ProbeType.ExpansionVIIFixture;

                case ProbeTypeEnum.ExpansionVIIMovable:
                    return ProbeType.ExpansionVIIMovable;

                case ProbeTypeEnum.Expansion:
                    return ProbeType.Expansion;

                case ProbeTypeEnum.Dilatometer:
                    return ProbeType.Dilatometer;

                case ProbeTypeEnum.Compression:
                    return ProbeType.Compression;

                case ProbeTypeEnum.Punch:
                    return ProbeType.Punch;

                case ProbeTypeEnum.PenetrationLWT:
                    return ProbeType.PenetrationLWT;

                case ProbeTypeEnum.PenetrationMedium:
                    return ProbeType.PenetrationMedium;

                case ProbeTypeEnum.PenetrationShort:
                    return ProbeType.PenetrationShort;

                default:
                    return ProbeType.Undefined;
            }
        }

        /// <summary>
        /// Reads the Poisson ratio from the instrument preferences response stored in the file. A
        /// missing or undeserializable record leaves 0.0 and posts a debug notification.
        /// </summary>
        protected override double GetInstrumentPoissonRatio()
        {
            double poissonRatio = 0.0;

            var getRecord = ((ResultsFileMercuryTMA)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 100663299u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TmaCmdGetPreferencesCommandResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX.TmaCmdGetPreferencesCommandResponse();
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    poissonRatio = response.PoissonRatio;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Poisson Ratio message from data file get records.Cannot initialize Poisson Ratio for signal calculation inside results matrix calculator", null, false);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Poisson Ratio record in data file.  Cannot initialize Poisson Ratio for signal calculation inside results matrix calculator", null, false);
            }

            return poissonRatio;

        }

        /// <summary>
        /// Resolves a scalar for graph text. When the file is null, it returns a new generic string
        /// scalar rather than null, so callers always get an object back. Only the user initial
        /// length is handled specially; every other id goes straight to the base implementation.
        /// </summary>
        public override Scalar GetGraphTextItem(System.Guid scalarId)
        {
            Scalar foundItem = null;
            if (Matrix.File != null)
            {
                //if initial length scalar is requested 
                if (scalarId == ThermalScalarIds.UserInitialLengthMeters)
                {
                    //can pull from sample in data file along with experiment handler if it is there
                    var sample = ((CommonHasSample)Matrix.File).Sample;
                    //if we do not find it on the sample test in data file, use the experiment handler layer to search the stack
                    if (sample != null && !sample.ScalarPool.ContainsScalar(scalarId))
                    {
                        // The file's own lookup is tried only when a sample exists and does not
                        // hold the scalar itself. The file must implement both IHasSample and the
                        // common IResultsFileMain for these casts to succeed.
                        foundItem = ((MercuryCommonIResultsFileMain)Matrix.File).GetGraphTextItem(scalarId);
                    }
                    // This covers three cases: the sample holds the scalar, the sample is null, or
                    // the file lookup returned null. In each, the base implementation is used
                    // instead.
                    if (foundItem == null)
                    {
                        foundItem = base.GetGraphTextItem(scalarId);
                    }
                }
                else
                {
                    foundItem = base.GetGraphTextItem(scalarId);
                }

            }
            else
            {
                // A null file still yields a scalar, built with the generic string id rather than
                // the requested one.
                foundItem = new Scalar(ScalarIds.GenericString);
            }

            return foundItem;

        }
    }
}
