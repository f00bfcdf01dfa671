/*
 * View model for an SDT run's experiment details. It adds the sample B (reference) mass and the
 * single or dual sample mode to the base experiment view model. The constructor marks each mass as
 * updated when it is nonzero and reads dual mode from the results' scalar pool. ScalarsAreOriginal
 * recomputes the initial masses every time it is read and stores them in fields. OnResetSample
 * restores the masses from those fields, so a reset uses whatever that getter last found, and 0 if
 * it has never run.
 */
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.MercurySDTTestService;

namespace CalroVex.Mercury.SDTUI.ResultsFile
{
    public class MercurySdtResultsExperimentViewModel : ExperimentBaseViewModel
    {
        #region Ctor

        private double _initialWeight;
        private double _initialWeightB;
        private bool _sampleSizeUpdated;
        private bool _sampleBSizeUpdated;
        private SampleModeEnum _sampleMode;

        public MercurySdtResultsExperimentViewModel(IAppDoc doc)
            : base(doc)
        {
            // A nonzero stored size means the mass is already set, so the matching flag starts as
            // true.
            if ((Results.Sample as SampleThermal).SampleSize != 0)
            {
                SampleSizeUpdated = true;
            }

            if ((Results.Sample as SampleThermal).ReferenceSize != 0)
            {
                SampleBSizeUpdated = true;
            }

            // Without this scalar, SampleMode keeps the enum's default value.
            if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.IsDualSampleMode))
            {
                SampleMode = Results.ScalarPool[ThermalScalarIds.IsDualSampleMode].GetBool() ? SampleModeEnum.Dual : SampleModeEnum.Single;
            }
        }

        #endregion

        public bool SampleSizeUpdated
        {
            get => _sampleSizeUpdated;
            set
            {
                _sampleSizeUpdated = value;
                OnPropertyChanged("SampleSizeUpdated");
            }
        }

        public bool SampleBSizeUpdated
        {
            get => _sampleBSizeUpdated;
            set
            {
                _sampleBSizeUpdated = value;
                OnPropertyChanged("SampleBSizeUpdated");
            }
        }

        /// <summary>
        /// Reads and writes the sample's ReferenceSize and returns 0 when the sample is not a
        /// SampleThermal. Both notifications are raised even when nothing is stored, because
        /// ScalarsAreOriginal compares against ReferenceSize.
        /// </summary>
        public double SampleBMassScalar
        {
            get
            {
                SampleThermal sample = Results.Sample as SampleThermal;
                return sample?.ReferenceSize ?? 0.0;
            }
            set
            {
                SampleThermal sample = Results.Sample as SampleThermal;
                if (sample != null)
                {
                    sample.ReferenceSize = value;
                }
                OnPropertyChanged("SampleBMassScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public override List<KeyValuePair<MercuryTestMode, string>> TestModeList => InstrumentMercuryTypesSdt.SdtTestModes.AllTestModeList;

        /// <summary>
        /// The base reset runs first. Both masses are then set from the initial weights that
        /// ScalarsAreOriginal last computed.
        /// </summary>
        public override void OnResetSample(object o)
        {
            base.OnResetSample(null);

            SampleMassScalar = _initialWeight;
            SampleSizeUpdated = true;

            SampleBMassScalar = _initialWeightB;
            SampleBSizeUpdated = true;
        }

        public override bool ScalarsAreOriginal
        {
            get
            {
                SampleThermal sample = Results.Sample as SampleThermal;

                // For these procedure types, the initial mass comes from the test's calibration
                // sample mass, scaled by 1e-6.
                if (Test.TestType == MercuryProcedureType.Unknown
                    || Test.TestType == MercuryProcedureType.HeatCapacity
                    || Test.TestType == MercuryProcedureType.Calibration
                    || Test.TestType == MercuryProcedureType.SegCalibration)
                {
                    _initialWeight = ((ISdtTest)Test).SampleMassCal.DoubleValue * 1e-6;
                }
                else
                {
                    SDTCmdGetInitialWeightResponse weightDataGet = new SDTCmdGetInitialWeightResponse();

                    // Otherwise the first get record with this substatus is parsed, skipping the
                    // record's first four bytes. If no such record exists or parsing fails,
                    // _initialWeight keeps its previous value. Example: a Weight_mg of 12.5 gives
                    // 1.25e-5.
                    MercuryGetRecord r = Results.Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 0x0200000Au);
                    if (r != null && InstrumentItemBase.FromBinary(weightDataGet, r.Data.GetRange(4, r.Data.Count()-4), Results.InstrumentProtocolVersion, out _))
                    {
                        _initialWeight = weightDataGet.Weight_mg * 1e-6;
                    }

                    // The reference initial weight is read only in dual mode.
                    if (SampleMode == SampleModeEnum.Dual)
                    {
                        SDTCmdGetInitialRefWeightResponse weightDataGet2 = new SDTCmdGetInitialRefWeightResponse();
                        r = Results.Records.OfType<MercuryGetRecord>().FirstOrDefault(x => x.Substatus == 0x0300000Fu);
                        if (r != null && InstrumentItemBase.FromBinary(weightDataGet2, r.Data.GetRange(4, r.Data.Count() - 4), Results.InstrumentProtocolVersion, out _))
                        {
                            _initialWeightB = weightDataGet2.Weight_mg * 1e-6;
                        }
                    }
                }
                
                // In single mode only the sample mass is compared, within an absolute tolerance of
                // 1e-9. Example: 1.25e-5 against 1.25e-5 plus 5e-10 still counts as original.
                if (SampleMode == SampleModeEnum.Single)
                {
                    return base.ScalarsAreOriginal && sample != null && System.Math.Abs(sample.SampleSize - _initialWeight) < 1e-9;
                }

                // In dual mode the reference mass must also match its initial weight within the
                // same tolerance.
                return base.ScalarsAreOriginal && sample != null && System.Math.Abs(sample.SampleSize - _initialWeight) < 1e-9 && System.Math.Abs(sample.ReferenceSize - _initialWeightB) < 1e-9;
            }
        }

        protected override IPrintSampleText GetPrintHelper(IAppDoc doc)
        {
            return new MercurySdtPrintHelper(doc);
        }

        /// <summary>
        /// This value selects which masses ScalarsAreOriginal compares and whether it reads the
        /// reference initial weight.
        /// </summary>
        public SampleModeEnum SampleMode
        {
            get => _sampleMode;
            set
            {
                _sampleMode = value;
                OnPropertyChanged("SampleMode");
            }
        }
    }
}
