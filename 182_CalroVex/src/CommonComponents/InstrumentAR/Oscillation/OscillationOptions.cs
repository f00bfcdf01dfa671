/*
 * Holds the oscillation step options (torque, displacement and velocity tolerances, torque,
 * displacement and raw phase limits, and the reset-auto-strain flag) as scalars in one bucket
 * under ArOptions.OscillationOptionsBucketId. Each property reads or writes its scalar in
 * ScalarBucket through the matching static id. The constructors differ in where that bucket lives
 * and where its values come from. Set and Clone copy values between instances by merging buckets.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{

	/// <summary>
	/// Class <see cref="OscillationOptions"/> defines an object which can represent all the Step Options that can be applied to all steps.
	/// </summary>
	public class OscillationOptions : BaseOptions, IArOscillationOptions
	{
		#region public constants

		/// <summary>
		/// Every property below looks up its scalar through one of these ids, and InitializeScalars
		/// adds exactly these seven ids to the bucket.
		/// </summary>
		public static Guid TorqueToleranceScalarId = ARScalarIds.AROscillationTorqueTolerance;
		public static Guid DisplacementToleranceScalarId = ARScalarIds.AROscillationDisplacementTolerance;
		public static Guid VelocityToleranceScalarId = ARScalarIds.AROscillationVelocityTolerance;
		public static Guid TorqueLimitScalarId = ARScalarIds.AROscillationTorqueLimit;
		public static Guid DisplacementLimitScalarId = ARScalarIds.AROscillationDisplacementLimit;
		public static Guid RawPhaseLimitScalarId = ARScalarIds.AROscillationRawPhaseLimit;
    public static Guid ResetAutoStrainAtStartOfStepScalarId = ARScalarIds.AROscillationResetAutoStrainAtStartOfStep;
		#endregion

		#region package constructor

		/// <summary>
		/// The bucket is added to the caller's pool, so its values sit beside that pool's other
		/// buckets. Because of the "as" cast, an instrument that is not an ArInstrument reaches
		/// InitializeScalars as null.
		/// </summary>
		public OscillationOptions(ScalarPool scalarPool, IInstrumentAr instrument)
			: base(scalarPool)
		{
			CheckParameter.ForNull(scalarPool);
			ScalarBucket = scalarPool.AddBucket(ArOptions.OscillationOptionsBucketId);
			InitializeScalars(instrument as ArInstrument);
		}

		/// <summary>
		/// Copy constructor: it adds a bucket to this object's own ScalarPool and merges the
		/// source's bucket into it. InitializeScalars is not called, so the scalars come only from
		/// the source.
		/// </summary>
		public OscillationOptions(OscillationOptions source)
		{
			ScalarBucket = ScalarPool.AddBucket(ArOptions.OscillationOptionsBucketId);
			ScalarBucket.Merge(source.ScalarBucket);
		}

		/// <summary>Initializes a new instance of the <see cref="OscillationOptions"/> class.</summary>
		public OscillationOptions()
		{
			// Here the bucket is created on its own rather than added to a pool, and its scalars
			// are set up without an instrument.
			ScalarBucket = new ScalarBucket(ArOptions.OscillationOptionsBucketId);
			InitializeScalars(null);
		}

		#endregion

		public double TorqueTolerance
		{
			get { return ScalarBucket[TorqueToleranceScalarId].GetDouble(); }
			set { ScalarBucket[TorqueToleranceScalarId].SetValue(value); }
		}

		public double DisplacementTolerance
		{
			get { return ScalarBucket[DisplacementToleranceScalarId].GetDouble(); }
			set { ScalarBucket[DisplacementToleranceScalarId].SetValue(value); }
		}

		public double VelocityTolerance
		{
			get { return ScalarBucket[VelocityToleranceScalarId].GetDouble(); }
			set { ScalarBucket[VelocityToleranceScalarId].SetValue(value); }
		}

		public double TorqueLimit
		{
			get { return ScalarBucket[TorqueLimitScalarId].GetDouble(); }
			set { ScalarBucket[TorqueLimitScalarId].SetValue(value); }
		}
		
		public double DisplacementLimit
		{
			get { return ScalarBucket[DisplacementLimitScalarId].GetDouble(); }
			set { ScalarBucket[DisplacementLimitScalarId].SetValue(value); }
		}

		public double RawPhaseLimit
		{
			get { return ScalarBucket[RawPhaseLimitScalarId].GetDouble(); }
			set { ScalarBucket[RawPhaseLimitScalarId].SetValue(value); }
		}

		/// <summary>
		/// The options page binds the raw phase limit under this name; it is the same scalar as RawPhaseLimit.
		/// </summary>
		public double PhaseLimit
		{
			get { return RawPhaseLimit; }
			set { RawPhaseLimit = value; }
		}

		public bool ResetAutoStrainAtStartOfStep
		{
			get => ScalarBucket[ResetAutoStrainAtStartOfStepScalarId].GetBool();
			set => ScalarBucket[ResetAutoStrainAtStartOfStepScalarId].SetValue(value);
		}

		/// <summary>
		/// Merges the source's bucket into this one instead of replacing the bucket, so this object
		/// keeps its own bucket.
		/// </summary>
		public void Set(IArOscillationOptions source)
		{
			CheckParameter.ForNull(source);
			ScalarBucket.Merge(source.GetScalarBucket());
		}

		/// <summary>Creates a copy of these options.</summary>
		public override IArBaseOptions Clone()
		{
			// Goes through the copy constructor, so the clone gets its own bucket holding merged
			// copies of these values.
			return new OscillationOptions(this);
		}

		private void InitializeScalars(ArInstrument instrument)
		{
			AddScalar(TorqueToleranceScalarId, instrument);
			AddScalar(DisplacementToleranceScalarId, instrument);
			AddScalar(VelocityToleranceScalarId, instrument);
			AddScalar(TorqueLimitScalarId, instrument);
			AddScalar(DisplacementLimitScalarId, instrument);
			AddScalar(RawPhaseLimitScalarId, instrument);
      AddScalar(ResetAutoStrainAtStartOfStepScalarId, instrument);
		}
	}
}
