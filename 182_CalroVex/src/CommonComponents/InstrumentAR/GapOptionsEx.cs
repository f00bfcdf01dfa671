/*
 * Holds the gap-setting and sample-compression options for an AR experiment as scalars in a
 * ScalarBucket, and each typed property reads or writes one scalar by its ARScalarIds key. The
 * constructors either wrap an existing bucket or create a bucket under the gap options bucket id.
 * The instrument and default forms then add each id in LocalScalarIds through AddScalar. Copies
 * are made by merging one bucket into another, which both Clone and Set rely on. GetScalarsToHide
 * is static and looks only at a bucket and an instrument to decide which of these scalars should
 * not be shown.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using InstrumentCapability = CalroVex.CommonComponents.InstrumentAR.InstrumentCapability;

namespace CalroVex.CommonComponents.InstrumentAR
{
   /// <summary>
   /// Option for Gap requirement
   /// </summary>
   public class GapOptionsEx : BaseOptions, IArGapOptions
   {
      /// <summary>
      /// InitializeScalars creates scalars only from this array, so a property added below also
      /// needs its id here or its scalar is never created.
      /// </summary>
      private static readonly Guid[] LocalScalarIds =
      {
         ARScalarIds.GapZeroSettingMode,
         ARScalarIds.GapZeroNormalForce,
         ARScalarIds.SampleCompressionMode,
         ARScalarIds.CompressionDistance,
         ARScalarIds.CompressionNormalForce,
         ARScalarIds.CompressionVelocity,
         ARScalarIds.GapSetFarVelocity,
         ARScalarIds.GapSetNearVelocity,
         ARScalarIds.GeneralGotoGapSetVelocity,
         ARScalarIds.ARGapWaitTolerance,
         ARScalarIds.ARGapWaitDuration,
         ARScalarIds.ARGapHandling,
         ARScalarIds.AROverrideWaitForGap,
     };

      #region Constructors

      /// <summary>
      /// Wraps the given bucket in a new single-node ScalarPool and adds no scalars, so the
      /// properties read whatever that bucket already holds.
      /// </summary>
      public GapOptionsEx(ScalarBucket bucket)
         : base(new ScalarPool(new Node<ScalarBucket>(bucket)))
      {
         ScalarBucket = bucket;
      }

      public GapOptionsEx(ScalarPool scalarPool, IInstrumentAr instrument) : base(scalarPool)
      {
         CheckParameter.ForNull(scalarPool, null);
         // The bucket is added to the caller's pool under the gap options id and then filled with
         // one scalar per id.
         ScalarBucket = scalarPool.AddBucket(ArOptions.GapExperimentOptionsBucketId);
         // If instrument is not an ArInstrument, the as cast yields null and AddScalar receives
         // null for every id.
         InitializeScalars(instrument as ArInstrument);
      }

      public GapOptionsEx(GapOptionsEx source)
      {
         // Runs after the base parameterless constructor, adds a new gap bucket to the inherited
         // ScalarPool and merges the source bucket into it; InitializeScalars is not called, so
         // the scalars come only from the merge.
         ScalarBucket = ScalarPool.AddBucket(ArOptions.GapExperimentOptionsBucketId);
         ScalarBucket.Merge(source.ScalarBucket);
      }

      public GapOptionsEx()
      {
         // This bucket is created on its own rather than through a pool, and its scalars are added
         // with no instrument.
         ScalarBucket = new ScalarBucket(ArOptions.GapExperimentOptionsBucketId);
         InitializeScalars(null);
      }

      #endregion Constructors

      #region Interface Methods

      /// <summary>
      /// Gets the guids for all of the scalars to the bucket
      /// </summary>
      public static Guid[] ScalarIds
      {
         get
         {
            // Returns the LocalScalarIds array instance itself rather than a copy.
            return LocalScalarIds;
         }
      }

      public double GeneralGotoGapSetVelocity
      {
         get
         {
            return ScalarBucket[ARScalarIds.GeneralGotoGapSetVelocity].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.GeneralGotoGapSetVelocity].SetValue(value);
         }
      }

      public double GapSetNearVelocity
      {
         get
         {
            return ScalarBucket[ARScalarIds.GapSetNearVelocity].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.GapSetNearVelocity].SetValue(value);
         }
      }

      public double GapSetFarVelocity
      {
         get
         {
            return ScalarBucket[ARScalarIds.GapSetFarVelocity].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.GapSetFarVelocity].SetValue(value);
         }
      }

      public double CompressionVelocity
      {
         get
         {
            return ScalarBucket[ARScalarIds.CompressionVelocity].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.CompressionVelocity].SetValue(value);
         }
      }

      public double CompressionNormalForce
      {
         get
         {
            return ScalarBucket[ARScalarIds.CompressionNormalForce].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.CompressionNormalForce].SetValue(value);
         }
      }

      public double CompressionDistance
      {
         get
         {
            return ScalarBucket[ARScalarIds.CompressionDistance].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.CompressionDistance].SetValue(value);
         }
      }

      public SampleCompressionMode SampleCompressionMode
      {
         get
         {
            // Enum options are stored as ints, and the cast back does not check the value, so an
            // int with no matching SampleCompressionMode member still comes back as that number.
            return ((SampleCompressionMode)ScalarBucket[ARScalarIds.SampleCompressionMode].GetInt());
         }
         set
         {
            ScalarBucket[ARScalarIds.SampleCompressionMode].SetValue((int)value);
         }
      }

      public double GapZeroNormalForce
      {
         get
         {
            return ScalarBucket[ARScalarIds.GapZeroNormalForce].GetDouble();
         }

         set
         {
            ScalarBucket[ARScalarIds.GapZeroNormalForce].SetValue(value);
         }
      }

      public GapZeroSettingMode GapZeroSettingMode
      {
         get
         {
            return ((GapZeroSettingMode)ScalarBucket[ARScalarIds.GapZeroSettingMode].GetInt());
         }
         set
         {
            ScalarBucket[ARScalarIds.GapZeroSettingMode].SetValue((int)value);
         }
      }

      public double GapWaitTolerance
      {
         get
         {
            return ScalarBucket[ARScalarIds.ARGapWaitTolerance].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.ARGapWaitTolerance].SetValue(value);
         }
      }

      public double GapWaitDuration
      {
         get
         {
            return ScalarBucket[ARScalarIds.ARGapWaitDuration].GetDouble();
         }
         set
         {
            ScalarBucket[ARScalarIds.ARGapWaitDuration].SetValue(value);
         }
      }

      public bool OverrideWaitForGap
      {
         get
         {
            return ScalarBucket[ARScalarIds.AROverrideWaitForGap].GetBool();
         }
         set
         {
            ScalarBucket[ARScalarIds.AROverrideWaitForGap].SetValue(value);
         }
      }

      public GapSettingType GapCheckingRequired
      {
         get
         {
            // Returns the stored value unchanged, whereas GetGapCheckingRequired folds it into two
            // cases.
            return (GapSettingType)ScalarBucket[ARScalarIds.ARGapHandling].GetInt();
         }
         set
         {
            ScalarBucket[ARScalarIds.ARGapHandling].SetValue((int)value);
         }
      }

      public static List<Guid> GetScalarsToHide(ScalarBucket bucket, IInstrumentAr instrument)
      {
         var scalarsToHide = new List<Guid>();

         // Gap-zero mode and its normal force are hidden when the instrument lacks the
         // GapZeroSettingMode capability.
         if (!instrument.Supports(InstrumentCapability.GapZeroSettingMode))
         {
            scalarsToHide.Add(ARScalarIds.GapZeroSettingMode);
            scalarsToHide.Add(ARScalarIds.GapZeroNormalForce);
         }

         // Note: there is demand for a 'compression distance', whether or not the user is setting the gap to
         // zero normal force or a zero gap
         var sampleCompressionMode = (SampleCompressionMode)bucket[ARScalarIds.SampleCompressionMode].GetInt();
         // The gap-zero normal force is kept only when compression is by NormalForce or
         // NormalStress and is hidden for any other mode; if the capability check above also
         // fired, GapZeroNormalForce appears in the list twice.
         if (sampleCompressionMode != SampleCompressionMode.NormalForce &&
             sampleCompressionMode != SampleCompressionMode.NormalStress)
         {
            scalarsToHide.Add(ARScalarIds.GapZeroNormalForce);
         }

         return scalarsToHide;
      }

      public void Set(GapOptionsEx source)
      {
         CheckParameter.ForNull(source, null);
         // Null is rejected first, then the source bucket is merged into this object's existing
         // bucket, so this instance keeps the same ScalarBucket.
         ScalarBucket.Merge(source.ScalarBucket);
      }

      /// <summary>
      /// Obtains the GapSettingType indicating what checking is being requested.
      /// </summary>
      public GapSettingType GetGapCheckingRequired()
      {
         // Only DefaultSetting survives as itself; any stored int that differs from
         // DefaultSetting's value, including one outside the enum, returns ByVelocity.
         return ScalarBucket[ARScalarIds.ARGapHandling].GetInt() == (int)GapSettingType.DefaultSetting ? GapSettingType.DefaultSetting : GapSettingType.ByVelocity;
      }

      public override IArBaseOptions Clone()
      {
         // Goes through the copy constructor, so the clone gets a new bucket merged from this one
         // rather than sharing it.
         return new GapOptionsEx(this);
      }

      #endregion Interface Methods

      #region Private Helpers

      private void InitializeScalars(ArInstrument instrument)
      {
         // Ids are added in LocalScalarIds order, each with the same instrument, which may be
         // null.
         foreach (Guid id in ScalarIds)
         {
            AddScalar(id, instrument);
         }
      }

      #endregion Private Helpers
   }
}
