using System;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;


namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Basic options used by all experiments.  
    /// </summary>
    public class FlowOptions : BaseOptions, IArFlowOptions   
    {
        /// <summary>
        /// Creator for the Instrument
        /// </summary>
        /// <param name="scalarPool">The pool to put the options scalars into</param>
        /// <param name="instrument">The instrument always will need to know the instrument</param>
        public FlowOptions(ScalarPool scalarPool, IInstrumentAr instrument)
            : base(scalarPool)
        {
            CheckParameter.ForNull(scalarPool);

            ScalarBucket = scalarPool.AddBucket(ArOptions.FlowOptionsBucketId);
            
            InitializeScalars(instrument as ArInstrument);  // could be null
        }

        /// <summary>
        /// Creator for the Instrument
        /// </summary>
        /// <param name="source">Pool to clone from</param>
        public FlowOptions(FlowOptions source)
        {
            ScalarBucket = ScalarPool.AddBucket(ArOptions.FlowOptionsBucketId);
            ScalarBucket.Merge(source.ScalarBucket);
        }
        
        /// <summary>
        /// Creator for an instrument 
        /// </summary>
        public FlowOptions()
        {
            ScalarBucket = new ScalarBucket(ArOptions.FlowOptionsBucketId);
            InitializeScalars(null);
        }     
                        
        #region Flow IFlowOptions Members

        /// <summary>
        /// Minimum Velocity the motor can run.  
        /// </summary>
        public double MinimumVelocity
        {
            get { return ScalarBucket[MinimumVelocityScalarId].GetDouble(); }
            set { ScalarBucket[MinimumVelocityScalarId].SetValue(value); }
        }

        /// <summary>
        /// If true then all points will always be collected regardless of time
        /// </summary>
        public bool CollectAllPoints
        {
            get { return ScalarBucket[CollectAllPointsScalarId].GetBool(); }
            set { ScalarBucket[CollectAllPointsScalarId].SetValue(value); }
        }

        /// <summary>
        /// Bool indicating that the measurement is to be done to include negative shear rate data.
        /// </summary>
        public bool CollectNegativeShearRateData
        {
            get { return ScalarBucket[CollectNegativeShearRateDataScalarId].GetBool(); }
            set { ScalarBucket[CollectNegativeShearRateDataScalarId].SetValue(value); }
        }

        /// <summary>
        /// Flag to zero strain at the start of a flow ramp step.  
        /// </summary>
        public bool ZeroStrainAtStartofStep
        {
            get { return ScalarBucket[ZeroStrainAtStartOfStepScalarId].GetBool(); }
            set { ScalarBucket[ZeroStrainAtStartOfStepScalarId].SetValue(value); }
        }

        /// <summary>
        /// Flag to indicate that no inertia correction should be performed.  
        /// </summary>
        public bool InertiaCorrection
        {
            get { return ScalarBucket[InertiaCorrectionScalarId].GetBool(); }
            set { ScalarBucket[InertiaCorrectionScalarId].SetValue(value); }
        }

        /// <summary>
        /// Velocity tolerance
        /// The max allowed difference between commanded and measured velocity, other wise instrument triggers an error
        /// </summary>
        public double VelocityTolerance
        {
            get { return ScalarBucket[VelocityToleranceScalarId].GetDouble(); }
            set { ScalarBucket[VelocityToleranceScalarId].SetValue(value); }
        }

        /// <summary>
        /// Torque Limit for Flow
        /// If defined and positive, the instrument will stop motion when the measured torque becomes larger in magnitude 
        /// than this limit.
        /// </summary>
        public double TorqueLimit
        {
            get { return ScalarBucket[TorqueLimitScalarId].GetDouble(); }
            set { ScalarBucket[TorqueLimitScalarId].SetValue(value); }
        }

        /// <summary>
        /// Velocity Limit for Flow
        /// If defined and positive, the instrument will stop motion when the measure velocity becomes larger 
        /// in magnitude than this limit.
        /// </summary>
        public double VelocityLimit
        {
            get { return ScalarBucket[VelocityLimitScalarId].GetDouble(); }
            set { ScalarBucket[VelocityLimitScalarId].SetValue(value); }
        }

        /// <summary>        
        /// Set the values for this object from the source
        /// </summary>
        /// <param name="source">Source to get values from</param>
        public void Set(IArFlowOptions source)
        {
            CheckParameter.ForNull(source);
            ScalarBucket.Merge(source.GetScalarBucket());
        }

        /// <summary>
        /// Create a clone of this object
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override IArBaseOptions Clone()
        {
            return new FlowOptions(this);
        }

        #endregion


        /// <summary>
        /// Initialize the scalar bucket to contain the needed scalars
        /// </summary>
        private void  InitializeScalars(ArInstrument instrument)
        {
            // Add all scalars in here.  
            AddScalar(MinimumVelocityScalarId, instrument);
            AddScalar(CollectAllPointsScalarId, instrument);
            AddScalar(CollectNegativeShearRateDataScalarId, instrument);
            AddScalar(ZeroStrainAtStartOfStepScalarId, instrument);
            AddScalar(InertiaCorrectionScalarId, instrument);
            AddScalar(VelocityToleranceScalarId, instrument);
            AddScalar(TorqueLimitScalarId, instrument);
            AddScalar(VelocityLimitScalarId, instrument);
        }

        #region Private Fields

        private static readonly Guid MinimumVelocityScalarId = ARScalarIds.ARFlowMinimumVelocity; 
        private static readonly Guid CollectAllPointsScalarId = ARScalarIds.ARFlowCollectAllPoints;
        private static readonly Guid CollectNegativeShearRateDataScalarId = ARScalarIds.ARFlowCollectNegativeShearRateData;
        private static readonly Guid ZeroStrainAtStartOfStepScalarId = ARScalarIds.ARFlowZeroStrainAtStartOfStep;
        private static readonly Guid InertiaCorrectionScalarId = ARScalarIds.ARFlowInertiaCorrection;
        private static readonly Guid VelocityToleranceScalarId = ARScalarIds.ARFlowVelocityTolerance;
        private static readonly Guid TorqueLimitScalarId = ARScalarIds.ARFlowTorqueLimit; 
        private static readonly Guid VelocityLimitScalarId = ARScalarIds.ARFlowVelocityLimit; 

         #endregion
    }
}
