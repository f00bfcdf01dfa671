/*
 * Adapts the shared Mercury results file to TMA runs. As instrument records arrive, AddRecord
 * decodes GET responses into the main scalar pool, and most values go both to an instrument scalar
 * and to a matching user scalar. Those pool values later feed the legend summary in
 * SetUniqueSummaryScalars and the default graph header. After a fast binary read, a
 * dimension-at-25 °C scalar is derived from zone data if the file did not already hold one. Clone,
 * CloneSelectedZones and CreateCalculator all run under the shared Key lock, and Dispose releases
 * the test service once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using IResultsFileMercury = CalroVex.CommonComponents.ResultsHandler.IResultsFile;
using CalroVex.Mercury.General;
using System.Windows.Threading;
using CalroVex.TmaTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.Linq;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.Utils;
using CalroVex.ThermalCommon;

namespace CalroVex.InstrumentTriosTma
{
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        // Substatus ids of the GET records read below; each name carries its own value.
        private const uint _100671508_CTE_CORRECTION_DATUM_SUBSTATUS = 100671508u;
        private const uint _100671501_GET_PROBE_TYPE_SUBSTATUS = 100671501u;
        private const uint _100671517_CTE_LENGTH_CONSTANT_SUBSTATUS = 100671517u;
        private const uint _100663297_CORTEX_PROCEDURE_SUBSTATUS = 100663297u;
        private const uint _100663299_CORTEX_PREFERENCES_SUBSTATUS = 100663299u;
        private const uint _100671519_GET_GEOMETRY_FACTOR_SUBSTATUS = 100671519u;
        private const uint _100671520_GET_STRAIN_FACTOR_SUBSTATUS = 100671520u;
        private const uint _100671521_GET_STRESS_FACTOR_SUBSTATUS = 100671521u;

        #region methods ***************************************************

        /// <summary>
        /// Builds a TmaTest in the DONE status on the calling thread's dispatcher. Its units,
        /// instrument and application services come from the document's instrument, cast to
        /// TriosMercuryCommonInstrument.
        /// </summary>
        protected override ITest CreateEmptyTestForDeserializing()
        {
            var instrument = Doc.Instrument as TriosMercuryCommonInstrument;
            return new TmaTest(TestService, Dispatcher.CurrentDispatcher, instrument.TheUnitsService, instrument.TheMercuryInstrument, instrument.TheApplicationService,MercuryTestStatus.DONE);
        }


        /// <summary>
        /// Needed by all instruments for resources.Uses a factory pattern to create the specific 
        /// ResultsMatrixCalculator for this instrument type.
        /// </summary>
        /// <param name="matrix">Results matrix being created for, or the matrix we are recalculating for on a zone change.</param>
        /// <returns></returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // This takes the same Key lock as Clone and CloneSelectedZones, so a calculator is
            // never built while one of those copies is running.
            lock (Key)
            {
                CheckParameter.ForNull(matrix);
                return new ResultsMatrixCalculatorMercuryTma(matrix);
            }
        }

        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            // Pan mass and sample size are dropped from the legend summary when present. The
            // Contains checks mean Remove is only called for ids the bucket holds.
            if (summaryScalars.Contains(ScalarIds.ThermalSamplePanMass))
            {
                summaryScalars.Remove(ScalarIds.ThermalSamplePanMass);
            }
            if (summaryScalars.Contains(ScalarIds.ThermalSampleSize))
            {
                summaryScalars.Remove(ScalarIds.ThermalSampleSize);
            }

            // add some specific scalars to the legend summary scalars
            summaryScalars[ThermalScalarIds.ProbeType].SetValue(ScalarPool.MainBucket[ThermalScalarIds.ProbeType].GetInt());
            // As with probe type, each value is read from the main pool with the getter matching
            // its type: ints for probe type and shape, doubles for the CTE constant and initial
            // length. The User scalars are the ones read, so the legend shows the user copies.
            summaryScalars[ThermalScalarIds.UserCteConstant].SetValue(ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant].GetDouble());
            summaryScalars[ThermalScalarIds.SampleShape].SetValue(ScalarPool.MainBucket[ThermalScalarIds.SampleShape].GetInt());
            summaryScalars[ThermalScalarIds.UserInitialLengthMeters].SetValue(ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters].GetDouble());
        }

        /// <summary>
        /// In this override - we pull all scalars from various records from the instrument and load them into the scalar's pool.
        /// </summary>
        /// <param name="record"></param>
        public override void AddRecord(IMercuryRecord record)
        {
            // The base handling runs first for every record; the TMA decoding below only adds
            // scalars to the pool afterwards.
            base.AddRecord(record);

            // Only records tagged "GET " (with its trailing space) that are also MercuryGetRecord
            // instances are decoded here. All other records get only the base handling.
            if (record.Tag == "GET ")
            {
                if (record is MercuryGetRecord get_rec)
                {
                    Exception ex;
                    try
                    {
                        // Each case decodes the payload after its first four bytes, using the
                        // file's protocol version; a 20-byte Data yields bytes 4 to 19. Substatus
                        // values not listed are ignored.
                        switch (get_rec.Substatus)
                        {
                            case _100671508_CTE_CORRECTION_DATUM_SUBSTATUS:
                                TMACmdGetInitialLengthResponse initialLengthResponse = new TMACmdGetInitialLengthResponse();
                                if (InstrumentItemBase.FromBinary(initialLengthResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    // Micrometres are converted to metres, so 12500 µm becomes
                                    // 0.0125 m. The instrument value and its user copy start out
                                    // equal.
                                    ScalarPool.MainBucket[ThermalScalarIds.InstrumentInitialLengthMeters].SetValue(initialLengthResponse.InitalLengthMicroMeter / 1000000.0);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters].SetValue(initialLengthResponse.InitalLengthMicroMeter / 1000000.0);
                                }
                                break;
                            case _100671501_GET_PROBE_TYPE_SUBSTATUS:
                                TmaCmdGetProbeTypeResponse probeTypeResponse = new TmaCmdGetProbeTypeResponse();
                                if (InstrumentItemBase.FromBinary(probeTypeResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    // The enum is stored as its int value so that
                                    // SetUniqueSummaryScalars can read it back with GetInt.
                                    ScalarPool.MainBucket[ThermalScalarIds.ProbeType].SetValue((int)probeTypeResponse.ProbeType);
                                }
                                break;
                            case _100671517_CTE_LENGTH_CONSTANT_SUBSTATUS:
                                TmaCmdGetCTECalConstantResponse cteConstantResponse = new TmaCmdGetCTECalConstantResponse();
                                if (InstrumentItemBase.FromBinary(cteConstantResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    ScalarPool.MainBucket[ThermalScalarIds.InstrumentCTEConstant].SetValue(cteConstantResponse.CTEConstant);
                                    // The user copy is set after the instrument copy, so both hold
                                    // the same constant until the user changes it.
                                    MainAppNotify.NotifyDialogDebug("GET record seen for cte constant: " + cteConstantResponse.CTEConstant.ToString());

                                    ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant].SetValue(cteConstantResponse.CTEConstant);
                                }
                                break;
                            case _100663297_CORTEX_PROCEDURE_SUBSTATUS:
                                MainAppNotify.NotifyDialogDebug("GET record seen for procedure");
                                TMACmdGetProcedureAction procedureResponse = new TMACmdGetProcedureAction();
                                InstrumentItemBase.FromBinary(procedureResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                                // Shape and sample sizes come from the setup section of the
                                // decoded procedure, cast to TMASetupSectionData.
                                TMASetupSectionData tmaSetupSectionData = procedureResponse.SetupSection as TMASetupSectionData;
                                ScalarPool.MainBucket[ThermalScalarIds.SampleShape].SetValue((int)tmaSetupSectionData.SampleShape);
                                // When auto-zero dimension is on and an instrument initial length
                                // is already in the pool, that length replaces size parameter 1.
                                // This path therefore depends on the initial-length GET record
                                // having been added before the procedure record; otherwise
                                // SampleSizeParam1 is used.
                                if (ScalarPool.MainBucket.Contains(ThermalScalarIds.InstrumentInitialLengthMeters) &&
                                    tmaSetupSectionData.PreTestAutoZeroDimension)
                                {
                                    // Metres are converted to millimetres, so 0.0125 m gives 12.5
                                    // mm for both the sample and the user sample size.
                                    double length_mm = ScalarPool.MainBucket[ThermalScalarIds.InstrumentInitialLengthMeters].GetFloat() * 1000.0;
                                    MainAppNotify.NotifyNoDialogDebug("Setting sample length == to initial length due to auto dimension set: length = " + length_mm.ToString() + " mm");
                                    ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].SetValue(length_mm);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm].SetValue(length_mm);
                                }
                                else
                                {
                                    // Without auto dimension, or without a stored initial length,
                                    // parameter 1 is taken directly from the procedure's setup.
                                    ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].SetValue(tmaSetupSectionData.SampleSizeParam1);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm].SetValue(tmaSetupSectionData.SampleSizeParam1);
                                }
                                //width and thickness for a rectangle sample geometry
                                ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm].SetValue(tmaSetupSectionData.SampleSizeParam2);
                                ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm].SetValue(tmaSetupSectionData.SampleSizeParam3);
                                ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm].SetValue(tmaSetupSectionData.SampleSizeParam2);
                                ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm].SetValue(tmaSetupSectionData.SampleSizeParam3);

                                break;
                            // The remaining cases write the decoded value both to the instrument
                            // scalar and to its user copy, only when decoding succeeds.
                            case _100663299_CORTEX_PREFERENCES_SUBSTATUS:
                                TmaCmdGetPreferencesCommandResponse preferencesResponse = new TmaCmdGetPreferencesCommandResponse();
                                if (InstrumentItemBase.FromBinary(preferencesResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    // Poisson's ratio goes to the general ScalarIds entry rather
                                    // than a thermal instrument scalar; its user copy is the
                                    // thermal one.
                                    ScalarPool.MainBucket[ScalarIds.SamplePoissonsRatio].SetValue(preferencesResponse.PoissonRatio);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserPoissonRatio].SetValue(preferencesResponse.PoissonRatio);
                                }
                                break;
                            case _100671519_GET_GEOMETRY_FACTOR_SUBSTATUS:
                                TmaCmdGetGeometryFactorResponse geometryFactorResponse = new TmaCmdGetGeometryFactorResponse();
                                if (InstrumentItemBase.FromBinary(geometryFactorResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    ScalarPool.MainBucket[ThermalScalarIds.InstrumentGeometryFactor].SetValue(geometryFactorResponse.GeometryFactor);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserGeometryFactor].SetValue(geometryFactorResponse.GeometryFactor);
                                }
                                break;
                            case _100671520_GET_STRAIN_FACTOR_SUBSTATUS:
                                TmaCmdGetStrainFactorResponse strainFactorResponse = new TmaCmdGetStrainFactorResponse();
                                if (InstrumentItemBase.FromBinary(strainFactorResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    ScalarPool.MainBucket[ThermalScalarIds.InstrumentStrainFactor].SetValue(strainFactorResponse.StrainFactor);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserStrainFactor].SetValue(strainFactorResponse.StrainFactor);
                                }
                                break;
                            case _100671521_GET_STRESS_FACTOR_SUBSTATUS:
                                TmaCmdGetStressFactorResponse stressFactorResponse = new TmaCmdGetStressFactorResponse();
                                if (InstrumentItemBase.FromBinary(stressFactorResponse, get_rec.Data.GetRange(4, get_rec.Data.Count() - 4), InstrumentProtocolVersion, out ex))
                                {
                                    ScalarPool.MainBucket[ThermalScalarIds.InstrumentStressFactor].SetValue(stressFactorResponse.StressFactor);
                                    ScalarPool.MainBucket[ThermalScalarIds.UserStressFactor].SetValue(stressFactorResponse.StressFactor);
                                }
                                break;
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Any exception from slicing, decoding or setting scalars is reported as a
                        // warning and swallowed, so AddRecord returns normally. Scalars that a
                        // case set before the throw stay set.
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.WARN, 10000, "Exception creating scalar bucket in results file: " + ex2, null);
                    }
                }
            }
        }

        public override List<GraphTextItem> GetDefaultHeaderItems()
        {
           // A new list is built on each call, so callers may change it without affecting later
           // calls. The initial length in the header is the user copy, in metres.
           var headData = new List<GraphTextItem>
                   {
                        new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendSampleName, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Right, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendSampleNotes, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendMethodName, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Right, ThermalScalarIds.UserInitialLengthMeters, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendOperator, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Right, ScalarIds.GraphLegendProject, GraphTextShow.Always),
                        new GraphTextItem(GraphTextPosition.Left, ScalarIds.GraphTextFullFileName, GraphTextShow.Always),
                    };
            return headData;

        }

        public override object Clone()
        {
            // The lock keeps this file from changing while CopyFrom copies its content into the
            // new TMA instance.
            lock (Key)
            {
                var clone = new ResultsFileMercuryTMA();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                // Same as Clone, except that only the zones named in zoneIndices are copied.
                var clone = new ResultsFileMercuryTMA();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            }
        }

        protected override MercuryPrintHelper GetPrintHelper()
        {

            // Each call creates a fresh TMA print helper bound to Doc.
            return new TmaPrintHelper(Doc);
        }

        protected override void Dispose(bool isDisposing)
        {
            // The flag is read before the base call, so the test service is disposed only on the
            // first Dispose(true). Repeat calls and Dispose(false) leave it alone.
            bool wasDisposed = AlreadyDisposed;

            _isDisposing = isDisposing;
            base.Dispose(isDisposing);

            if (_isDisposing && !wasDisposed && _testService != null)
            {
                ((IDisposable)_testService).Dispose();
                // The field is cleared so that a later Dispose finds no service to release.
                _testService = null;
            }
        }

        public override void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            base.FastReadContent(reader, log, o);
            // Files saved without DimensionAt25C get the value computed here. This happens after
            // the base read has loaded the zones that SetDimensionAt25C scans.
            if(!ScalarPool.ContainsScalar(ThermalScalarIds.DimensionAt25C)) {
                SetDimensionAt25C();
            }
        }

        /// <summary>
        /// SetDimensionAt25C sets the dimension at 25 C scalar into the file,
        /// or NaN if no zone reaches 25 C
        /// </summary>
        public void SetDimensionAt25C()
        {
            // Only the first qualifying zone sets the scalar; once didSetScalar is true, later
            // zones are skipped.
            bool didSetScalar = false;
            foreach (IResultsZone zone in this)
            {
                // A zone needs more than one point and both the dimension-change and temperature
                // variables before it is examined.
                if (!didSetScalar && zone.Matrix.PointCount > 1)
                {
                    if (zone.Matrix.ContainsVariables(new System.Collections.Generic.List<Guid>()
                    {
                        ThermalVariableConstants.IdDimensionChange_um,VariableConstants.Temperature
                    }))
                    {
                        var minTemp = zone.Matrix.GetMin(VariableConstants.Temperature);
                        var maxTemp = zone.Matrix.GetMax(VariableConstants.Temperature);
                        // Keeps zones whose temperature range can include 25: the minimum must be
                        // below 26 and the maximum at least 25. A zone from 20 to 300 passes,
                        // while one from 30 to 300 or from 10 to 24 is skipped.
                        if (!(minTemp >= 26) && !(maxTemp < 25))
                        {
                            var mat = new TAMatrix(zone.Matrix, VariableConstants.Temperature, ThermalVariableConstants.IdDimensionChange_um);
                            // Interpolates the dimension change (column 1) at a temperature of 25
                            // in column 0 of the two-column matrix. A NaN result means no value
                            // was found, and the next zone is tried.
                            var index = mat.LinearInterpolate(0, 1, 25, false);
                            if (!Double.IsNaN(index))
                            {
                                MainAppNotify.NotifyNoDialogDebug("Setting Dimension at 25C into file: dimension at first 25C == " + index.ToString("N3") + " um");
                                ScalarPool.MainBucket[ThermalScalarIds.DimensionAt25C].SetValue(index);
                                didSetScalar = true;
                            }
                        }
                    }
                }
            }
            // When no zone gave a value, NaN is stored, so the file still carries the scalar,
            // marked as not found.
            if (!didSetScalar)
            {
                MainAppNotify.NotifyNoDialogDebug("Setting Dimension at 25C into file: No 25 C found in file, setting to NAN");
                ScalarPool.MainBucket[ThermalScalarIds.DimensionAt25C].SetValue(Double.NaN);
            }
        }

        #endregion
    }
}
