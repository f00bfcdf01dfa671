using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Gap options for instruments that support dialogs (currently only AR and DSR)</summary>
	public class GapOptions : BaseOptions, IArGapOptions
	{
		/// <summary>Constructs the instrument options.</summary>
		public GapOptions(ScalarPool scalarPool, IInstrumentAr instrument)
			: base(scalarPool)
		{
			CheckParameter.ForNull(scalarPool);

			// The bucket is found or created in the given pool under the fixed gap experiment id,
			// so every GapOptions built on the same pool shares one bucket.
			ScalarBucket = scalarPool.AddBucket(ArOptions.GapExperimentOptionsBucketId);

			// The cast yields null for any instrument that is not an ArInstrument; AddScalar is
			// then called with null.
			InitializeScalars(instrument as ArInstrument);
		}

		/// <summary>Constructor that copies
		/// <para /> NOTE: This new instance has its own pools/buckets, so updating values in this new instance will NOT
		/// affect the source instance. To update the actual options, update through the source instance only.</summary>
		public GapOptions(GapOptions source)
		{
			// This uses the pool inherited from the base class, not the source's pool, so the
			// copy's values are independent of the source.
			ScalarBucket = ScalarPool.AddBucket(ArOptions.GapExperimentOptionsBucketId);
			// Merge copies the source's scalar values into the new bucket; later edits to either
			// instance are not seen by the other.
			ScalarBucket.Merge(source.ScalarBucket);
		}

		/// <summary>Constructor that creates the internal buckets, but does not initialize them with scalars.</summary>
		public GapOptions()
		{
			// A standalone bucket that belongs to no pool, so values set here are stored nowhere
			// else.
			ScalarBucket = new ScalarBucket(ArOptions.GapExperimentOptionsBucketId);
			// NOTE: This should be used only for serialization!
			InitializeScalars(null);
		}

		/// <summary>Returns a list of the scalars needed for thus class.</summary>
		public static Guid[] ScalarIds => LocalScalarIds;

		/// <summary>Amount of error from the set point</summary>
		public double GapWaitTolerance
		{
			get => ScalarBucket[GapWaitToleranceScalarId].GetDouble();
			set => ScalarBucket[GapWaitToleranceScalarId].SetValue(value);
		}

		/// <summary>Settle time for zeroing</summary>
		public double GapWaitDuration
		{
			get => ScalarBucket[GapWaitDurationScalarId].GetDouble();
			set => ScalarBucket[GapWaitDurationScalarId].SetValue(value);
		}

		/// <summary>
		///The override wait for gap option to be applied to future data points
		/// </summary>
		/// <remarks>For future data points, the override wait for gap sets/unsets
		/// the override wait gap finish bit for the data record being collected.
		///</remarks>
		public bool OverrideWaitForGap
		{
			get => ScalarBucket[OverrideWaitForGapScalarId].GetBool();
			set => ScalarBucket[OverrideWaitForGapScalarId].SetValue(value);
		}

		/// <summary>
		/// The gap setting required.
		///</summary>
		/// <remarks>For all data records in the current procedure, the gap setting required
		/// indicates if the procedure relies on an external/hard gap.
		///</remarks>
		public GapSettingType GapCheckingRequired
		{
			// The stored int is cast back without range checking, so an unknown value comes back
			// as an undefined GapSettingType.
			get => (GapSettingType)ScalarBucket[GapHandlingScalarId].GetInt();
			set => ScalarBucket[GapHandlingScalarId].SetValue((int)value);
		}

		/// <summary>Gets the subset of scalars (enum constants) that should be hidden in this uiObject.</summary>
		public static List<Guid> GetScalarsToHide(ScalarBucket bucket, IInstrumentAr instrument)
		{
			var toHide = new List<Guid>();

			// Without zero-setting mode support, both the mode and its normal force are hidden.
			if (!instrument.Supports(InstrumentCapability.GapZeroSettingMode))
			{
				toHide.Add(ARScalarIds.GapZeroSettingMode);
				toHide.Add(ARScalarIds.GapZeroNormalForce);
			}

			// The same id may be added twice when both conditions hold, so callers should treat
			// the list as a set.
			var sampleCompressionMode = (SampleCompressionMode)bucket[ARScalarIds.SampleCompressionMode].GetInt();
			// The zero normal force is shown only in the normal force or normal stress compression
			// modes.
			if (sampleCompressionMode != SampleCompressionMode.NormalForce && sampleCompressionMode != SampleCompressionMode.NormalStress)
			{
				toHide.Add(ARScalarIds.GapZeroNormalForce);
			}

			return toHide;
		}

		#region IOptions

		/// <summary>Set from another instance. Use this instead of assignment to be sure scalars can be properly merged.</summary>
		public void Set(GapOptions source)
		{
			CheckParameter.ForNull(source);

			ScalarBucket.Merge(source.ScalarBucket);
		}

		/// <summary>
		/// The gap setting required.
		///</summary>
		/// <remarks>For all data records in the current procedure, the gap setting required
		/// indicates if the procedure relies on an external/hard gap.
		///</remarks>
		public GapSettingType GetGapCheckingRequired()
		{
			// Any stored value other than Off is reported as OnHardGap, so this gives a two-way
			// answer where the property can give more.
			return ScalarBucket[GapHandlingScalarId].GetInt() == (int)GapSettingType.Off ? GapSettingType.Off : GapSettingType.OnHardGap;
		}

		#endregion

		/// <summary>Clone itself.</summary>
		public override IArBaseOptions Clone()
		{
			return new GapOptions(this);
		}

		private void InitializeScalars(ArInstrument instrument)
		{
			AddScalar(GapWaitToleranceScalarId, instrument);
			AddScalar(GapWaitDurationScalarId, instrument);
			AddScalar(OverrideWaitForGapScalarId, instrument);
			AddScalar(GapHandlingScalarId, instrument);
		}

		#region Private properties

		private static readonly Guid GapHandlingScalarId = ARScalarIds.ARGapHandling;
		private static readonly Guid GapWaitToleranceScalarId = ARScalarIds.ARGapWaitTolerance;
		private static readonly Guid GapWaitDurationScalarId = ARScalarIds.ARGapWaitDuration;
		private static readonly Guid OverrideWaitForGapScalarId = ARScalarIds.AROverrideWaitForGap;

		/// <summary>
		/// ScalarIds returns this array itself, so a caller that writes into it changes it for
		/// every instance.
		/// </summary>
		private static readonly Guid[] LocalScalarIds = new[] { GapWaitToleranceScalarId, GapWaitDurationScalarId, OverrideWaitForGapScalarId, GapHandlingScalarId };

		#endregion
	}
}
