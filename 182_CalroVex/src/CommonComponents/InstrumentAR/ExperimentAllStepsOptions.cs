/*
 * Holds the experiment options that apply to every step: temperature tolerance, minimum and
 * maximum normal force limits, and zeroing the encoder on start. Each is a scalar in a bucket with
 * the ExperimentAllStepsOptions id, and the properties read and write straight through that
 * bucket. One constructor adds the bucket to a shared pool and creates the scalars for an
 * instrument. The copy constructor, used by Clone, builds a bucket in the inherited pool and fills
 * it by merging the source's values. The parameterless constructor keeps a standalone bucket whose
 * scalars are created without an instrument.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ExperimentAllStepsOptions  : BaseOptions, IArExperimentAllStepsOptions
    {

        #region Public Scalar Ids

        
        public static Guid TemperatureToleranceScalarId = ARScalarIds.ARExperimentValueTemperatureTolerance;
        public static Guid NormalForceLimitMinScalarId = ARScalarIds.ARExperimentNormalForceLimitMin;
        public static Guid NormalForceLimitMaxScalarId = ARScalarIds.ARExperimentNormalForceLimitMax;
        public static Guid ARExperimentZeroEncoderOnStartId = ARScalarIds.ARExperimentZeroEncoderOnStart;
               
        #endregion

        #region Construction

        /// <summary>
        /// The bucket joins the caller's pool, so the owning ExperimentOptions can reach these
        /// scalars through that pool.
        /// </summary>
        public ExperimentAllStepsOptions(ScalarPool scalarPool, IInstrumentAr instrument)
            : base(scalarPool)
        {
            CheckParameter.ForNull(scalarPool);
            ScalarBucket = scalarPool.AddBucket(ArOptions.ExperimentAllStepsOptionsBucketId);
            InitializeScalars(instrument as ArInstrument);
        }

        /// <summary>
        /// InitializeScalars is not called here; the scalars and their values come entirely from
        /// merging the source bucket.
        /// </summary>
        public ExperimentAllStepsOptions(ExperimentAllStepsOptions source)
        {
            ScalarBucket = ScalarPool.AddBucket(ArOptions.ExperimentAllStepsOptionsBucketId);
            ScalarBucket.Merge(source.ScalarBucket);
        }

        /// <summary>
        /// The bucket belongs to no pool, and the scalars are created with a null instrument.
        /// </summary>
        public ExperimentAllStepsOptions()
        {
            ScalarBucket = new ScalarBucket(ArOptions.ExperimentAllStepsOptionsBucketId);
            InitializeScalars(null);
        }
        #endregion

        #region Properties

        public double TemperatureTolerance
        {
            get => ScalarBucket[TemperatureToleranceScalarId].GetDouble();
            set => ScalarBucket[TemperatureToleranceScalarId].SetValue(value);
        }
        public double NormalForceLimitMin
        {
            get => ScalarBucket[NormalForceLimitMinScalarId].GetDouble();
            set => ScalarBucket[NormalForceLimitMinScalarId].SetValue(value);
        }
        public double NormalForceLimitMax
        {
            get => ScalarBucket[NormalForceLimitMaxScalarId].GetDouble();
            set => ScalarBucket[NormalForceLimitMaxScalarId].SetValue(value);
        }

        public bool ARExperimentZeroEncoderOnStart
        {
            get => ScalarBucket[ARExperimentZeroEncoderOnStartId].GetBool();
            set => ScalarBucket[ARExperimentZeroEncoderOnStartId].SetValue(value);
        }

        #endregion
        #region IArExperimentAllStepsOptions 
        /// <summary>
        /// Copies the source's scalar values into this bucket; a null source is rejected.
        /// </summary>
        public void Set(IArExperimentAllStepsOptions source)
        {
            CheckParameter.ForNull(source);

            ScalarBucket.Merge(source.GetScalarBucket());
        }
        #endregion
        #region IArInstrumentOptions Methods

        public override IArBaseOptions Clone()
        {
            return new ExperimentAllStepsOptions(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The instrument may be null, either from the parameterless constructor or when the given
        /// instrument is not an ArInstrument.
        /// </summary>
        private void InitializeScalars(ArInstrument instrument)
        {
            AddScalar(TemperatureToleranceScalarId, instrument);
            AddScalar(NormalForceLimitMinScalarId, instrument);
            AddScalar(NormalForceLimitMaxScalarId, instrument);
            AddScalar(ARExperimentZeroEncoderOnStartId, instrument);
        }

        #endregion

    }
}
