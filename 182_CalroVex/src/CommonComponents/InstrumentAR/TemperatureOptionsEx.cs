using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Updateable scalars
    /// </summary>
    public class TemperatureOptionsEx : BaseOptions, IArTemperatureOptions
    {
        /// <summary>
        /// Scalar Id's that can be updated depending on specification level
        /// </summary>
        private static readonly Guid[] ScalarIdsToUpdate = 
                                   new Guid[] 
                                   {
                                        ARScalarIds.ARTemperatureWaitTolerance,
                                        ARScalarIds.ARTemperatureWaitDuration
                                   };

        #region Construction
        /// <summary>
        /// Initializes a new instance of the TemperatureOptionsEx class with an existing shared ScalarBucket.
        /// </summary>
        public TemperatureOptionsEx(ScalarBucket bucket)
            : base(new ScalarPool(new Node<ScalarBucket>(bucket)))
        {
            ScalarBucket = bucket;
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureOptionsEx class that configures a new ScalarPool using defaults.
        /// </summary>
        public TemperatureOptionsEx(ScalarPool scalarPool, IInstrumentAr instrument)
            : base(scalarPool)
        {
            CheckParameter.ForNull(scalarPool, null);

            // Add default bucket.
            ScalarBucket = scalarPool.AddBucket(ArOptions.TemperatureExperimentOptionsBucketId);

            InitializeScalars(instrument as ArInstrument);
        }
        /// <summary>
        /// Initializes a new instance of the TemperatureOptionsEx class based upon an existing TemperatureOptionsEx object.
        /// </summary>
        /// <param name="source"> The source options</param>
        public TemperatureOptionsEx(TemperatureOptionsEx source)
        {
            // Copies by merging the source bucket into a new bucket rather than sharing it, so
            // later edits to the clone do not reach the source.
            ScalarBucket = ScalarPool.AddBucket(ArOptions.TemperatureExperimentOptionsBucketId);

            ScalarBucket.Merge(source.ScalarBucket);
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureOptionsEx class with a new ScalarBucket.
        /// </summary>
        public TemperatureOptionsEx()
        {
            // Standalone bucket that belongs to no pool, filled with defaults for no particular
            // instrument.
            ScalarBucket = new ScalarBucket(ArOptions.TemperatureExperimentOptionsBucketId);
            InitializeScalars(null);
        }
        #endregion

        /// <summary>
        /// Scalar Id's that can be updated depending on specification level
        /// </summary>
        public static Guid[] ScalarIds
        {
            get
            {
                return ScalarIdsToUpdate;
            }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the temperature tolerance value used in Temperature Ramps.
        /// </summary>
        public double TemperatureWaitTolerance
        {
            get
            {
                // The wait properties read the scalars added by InitializeScalars. The span and
                // offset properties use scalars that are never added here, so the bucket must
                // already contain them.
                return ScalarBucket[ARScalarIds.ARTemperatureWaitTolerance].GetDouble();
            }
            set
            {
                ScalarBucket[ARScalarIds.ARTemperatureWaitTolerance].SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the temperature duration value used in Temperature Ramps.
        /// </summary>
        public double TemperatureWaitDuration
        {
            get
            {
                return ScalarBucket[ARScalarIds.ARTemperatureWaitDuration].GetDouble();
            }
            set
            {
                ScalarBucket[ARScalarIds.ARTemperatureWaitDuration].SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the current Temperature's System Span
        /// </summary>
        public double CurrentTemperatureSystemSpan
        {
            get
            {
                return ScalarBucket[ARScalarIds.CurrentTemperatureSystemSpan].GetDouble();
            }
            set
            {
                ScalarBucket[ARScalarIds.CurrentTemperatureSystemSpan].SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the current Temperature's System Offset
        /// </summary>
        public double CurrentTemperatureSystemOffset
        {
            get
            {
                return ScalarBucket[ARScalarIds.CurrentTemperatureSystemOffset].GetDouble();
            }
            set
            {
                ScalarBucket[ARScalarIds.CurrentTemperatureSystemOffset].SetValue(value);
            }
        }
        #endregion

        /// <summary>
        /// Gets the list of scalars to remove from the smart scalars panel
        /// </summary>
        /// <returns>list of all the scalars to remove</returns>
        public static List<Guid> GetScalarsToHide()
        {
            // A new list is built on each call, so callers may change it freely.
            var scalarsToHide = new List<Guid>
            {
                ARScalarIds.PeltierSpan,
                ARScalarIds.PeltierOffset,
                ARScalarIds.PeltierCompensation,
                ARScalarIds.JulaboSpan,
                ARScalarIds.JulaboOffset,
                ARScalarIds.JulaboCompensation,
                ARScalarIds.OvenPlateModeSpan,
                ARScalarIds.OvenPlateModeOffset,
                ARScalarIds.OvenPlateModeCompensation,
                ARScalarIds.OvenSolidSampleModeSpan,
                ARScalarIds.OvenSolidSampleModeOffset,
                ARScalarIds.OvenSolidSampleModeCompensation,
                ARScalarIds.PeltierConcentricCylindersSpan,
                ARScalarIds.PeltierConcentricCylindersOffset,
                ARScalarIds.PeltierConcentricCylindersCompensation,
                ARScalarIds.UHPSpan,
                ARScalarIds.UHPOffset,
                ARScalarIds.UHPCompensation,
                ARScalarIds.EHPSpan,
                ARScalarIds.EHPOffset,
                ARScalarIds.EHPCompensation,
                ARScalarIds.StarchCellSpan,
                ARScalarIds.StarchCellOffset,
                ARScalarIds.StarchCellCompensation,
                ARScalarIds.ArMagnetoSpan,
                ARScalarIds.ArMagnetoOffset,
                ARScalarIds.ArMagnetoCompensation,
                ARScalarIds.ArEhcSpan,
                ARScalarIds.ArEhcOffset,
                ARScalarIds.ArEhcCompensation,
                ARScalarIds.ArHumiditySpan,
                ARScalarIds.ArHumidityOffset,
                ARScalarIds.ArHumidityCompensation,
                ARScalarIds.UPPCoolingFluidAirCooled
            };
            return scalarsToHide;
        }

        public void Set(TemperatureOptionsEx source)
        {
            CheckParameter.ForNull(source, null);
            // Merges values into the existing bucket rather than replacing it, so a scalar missing
            // from the source keeps its current value.
            ScalarBucket.Merge(source.ScalarBucket);
        }

        #region Overrides
        /// <summary>
        /// Duplicates an existing TemperatureOptionsEx object
        /// </summary>
        /// <returns>Returns a new instance of this object</returns>
        public override IArBaseOptions Clone()
        {
            return new TemperatureOptionsEx(this);
        }
        #endregion

        private void InitializeScalars(ArInstrument instrument)
        {
            AddScalar(ARScalarIds.ARTemperatureWaitTolerance, instrument);
            AddScalar(ARScalarIds.ARTemperatureWaitDuration, instrument);
        }
    }
}
