/*
 * Serves as the shared base for rheometer geometries, keeping every value in one scalar pool that
 * holds three child buckets: dimensions, factors and miscellaneous settings. A dimension change is
 * validated twice, first each value against its limits and then the whole set, before it reaches
 * the dimensions bucket. CalculateAndStoreFactors then runs the derived CalculateFactors, merges
 * the result into the factors bucket and stores the sample volume. Bucket change events are wired
 * back in: a dimension change recalculates the factors, a miscellaneous change can refresh the
 * environmental system name, and pool events are re-raised through Events. The lock object key is
 * replaced with the transaction manager's key whenever a manager is assigned, so the geometry and
 * its transactions share one lock. Binary reading rebuilds the pool and then reapplies defaults,
 * recalculates, reconnects events and resets display flags, in that order.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Derived geometries supply the dimension definitions, the factor calculation, the wizard
    /// pages and the clone; this base holds storage, validation, transactions, serialization and
    /// comparison. Most accessors lock on key, and key is the transaction manager's object, so a
    /// caller holding a transaction and a caller reading a property contend for the same lock.
    /// </summary>
    public abstract class RheologyGeometry : 
        ICloneable,
        IDeepCopyableFrom,
        IWritable,
        ILegacyFormatReadable,
        IHasScalars,
        IVersionable,
        IRheologyGeometry,
        IGeometry,
        IFormattable,
        IGeometryScalars,
        IGeometryTransaction,
        IDisposable,
        IGeometryWizard,
        IGeometryChangeAfterRun,
        IScalarsEditable,
        IGeometryScalarsExtended,
        ITransactionable,
        IScalarsPrint,
        IGeometryConstantsShow,
        IGeometryParameters,
        CalroVex.Rheology.Common.RheologyGeneral.IHasGaps
    {
        // Counter for how many objects we've allocated
        private static int _objectCount;

        /// <summary>
        /// Comes from the static counter at construction time and is shared across all derived
        /// types, so the first geometry created in the process gets 0 and the next gets 1.
        /// </summary>
        protected int ThisObjectCount { get; private set; }

        // Hander for scalars in Scalar Pool
        private ScalarPool _scalars = new ScalarPool(ScalarBucketIdsInstrument.Geometry);

        // Handler for live scalar locks
        protected object key = new object();  

        // Handler for transaction manager
        private ITransactionManager _transactionManager = null;  

        // Constant buckets
        private readonly ScalarBucket _localDimensions = new ScalarBucket();
        /// <summary>
        /// Both cached bucket references are resolved lazily from the pool by their getters and are
        /// set back to null after a binary read, so the getters fetch the buckets of the newly read
        /// pool.
        /// </summary>
        private ScalarBucket _dimensionsBucket = null;                          // Dimension bucket
        private ScalarBucket _factorsBucket = null;                             // Factor bucket

        /// <summary>
        /// Belongs to the geometry itself rather than to the pool; this class only disposes it, in
        /// Dispose.
        /// </summary>
        protected ScalarBucket LocalFactors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

        // Used in conversion calculations.
        public const double toMeters = 1.0 / 1000.0;
        /// <summary>
        /// Multipliers for unit changes: 25 mm times toMeters gives 0.025, 0.002 times ToMicron
        /// gives 2000, and 1500 micronToMM gives 1.5.
        /// </summary>
        public const double toMM = 1e3;
        public const double ToMicron = 1e6;
        public const double micronToMM = 1e-3;
        public const double TwoPi = System.Math.PI * 2.0;

        // Invalid geometry reasons.
        protected const int InvalidGeometryGapIsZero = 7936;
        /// <summary>
        /// The codes run consecutively from 7936 to 7948 and are stored in InvalidGeometryReason;
        /// InvalidGeometryText turns a code into display text, and any other value falls to its
        /// default case.
        /// </summary>
        protected const int InvalidGeometryInstrumentGapFailed = 7937;
        protected const int InvalidGeometryDiameterIsZero = 7938;
        protected const int InvalidGeometryCupDiameterIsZero = 7939;
        protected const int InvalidGeometryBobDiameterIsZero = 7940;
        protected const int InvalidGeometryLengthIsZero = 7941;
        protected const int InvalidGeometryWidthIsZero = 7942;
        protected const int InvalidGeometryThicknessIsZero = 7943;
        protected const int InvalidGeometryBobLengthIsZero = 7944;
        protected const int InvalidGeometryBobBiggerThanCup = 7945;
        protected const int InvalidGeometryNegativeGapLength = 7946;
        protected const int InvalidGeometryStressConstant = 7947;
        protected const int InvalidGeometryStrainConstant = 7948;

        /// <summary>
        /// Used by SetDefaults as the backoff distance of a new geometry, and by
        /// BackoffDistanceDefinition as the default value of its 0 to 0.15 range.
        /// </summary>
        protected const double DefaultBackoffDistance = 0.01;
        protected const double DefaultTrimGap = 50e-6;

        /// <summary>
        /// The arguments are scalar id, minimum, maximum and default value. Where a variable id is
        /// also given, it comes second, as in the normal force factor definition below.
        /// </summary>
        public static readonly GeometryParameterDefinition BackoffDistanceDefinition = new GeometryParameterDefinition(RheologyScalarIds.BackoffDistance, 0, .15, DefaultBackoffDistance);
        public static readonly GeometryParameterDefinition TrimGapDefinition = new GeometryParameterDefinition(RheologyScalarIds.TrimGap, 0, .15, DefaultTrimGap);
        public static readonly GeometryParameterDefinition DisposableDefinition = new GeometryParameterDefinition(RheologyScalarIds.Disposable, 0, 1, 0);
        public static readonly GeometryParameterDefinition StressConstantFactorDefinition = new GeometryParameterDefinition(RheologyScalarIds.GeometryStressConstantFactor, 0.1, 10, 1.0);

        // Private definitions
        private static readonly GeometryParameterDefinition LocalFluidDensityFactorDefinition = new GeometryParameterDefinition(RheologyScalarIds.FluidDensityFactor, 1e-18, 1e18, 1E-18);
        /// <summary>
        /// The constant definitions use double.MaxValue as their maximum, so AddLimit gives them no
        /// NaNInvalid flag. Bounded definitions such as the backoff distance do get that flag.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalStressConstantDefinition = new GeometryParameterDefinition(RheologyScalarIds.StressConstant, 0, double.MaxValue, 0.0);
        private static readonly GeometryParameterDefinition LocalStrainConstantDefinition = new GeometryParameterDefinition(RheologyScalarIds.StrainConstant, 0, double.MaxValue, 0.0);
        private static readonly GeometryParameterDefinition LocalLinearStressConstantDefinition = new GeometryParameterDefinition(RheologyScalarIds.LinearStressConstant, 0, double.MaxValue, 0.0);
        private static readonly GeometryParameterDefinition LocallinearStrainConstantDefinition = new GeometryParameterDefinition(RheologyScalarIds.LinearStrainConstant, 0, double.MaxValue, 0.0);
        /// <summary>
        /// This overload also carries the variable id, which callers such as UpdateMaterialName use
        /// to format the value; the range is 1e-5 to 1e15 with a default of 1.0.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalNormalForceFactorDefinition = new GeometryParameterDefinition(RheologyScalarIds.NormalForceFactor, RheologyVariableConstants.NormalForceFactor, 1.0e-5, 1.0E15, 1.0);
        private static readonly GeometryParameterDefinition LocalSampleVolumeDefinition = new GeometryParameterDefinition(RheologyScalarIds.SampleVolume, 0, double.MaxValue, 0.0);
        /// <summary>
        /// The EnterMinNoGreater flag is one of the three flags that AddLimit copies from a
        /// definition into its limit record.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalInertiaDefinition = new GeometryParameterDefinition(RheologyScalarIds.Inertia, 1e-9, 0.001, 0.0, LimitsRecord.LimitsFlags.EnterMinNoGreater);
        private static readonly GeometryParameterDefinition LocalMassDefinition = new GeometryParameterDefinition(RheologyScalarIds.GeometryMass, 0, double.MaxValue, 0.0, LimitsRecord.LimitsFlags.None);
        private static readonly GeometryParameterDefinition LocalComplianceDefinition = new GeometryParameterDefinition(RheologyScalarIds.Compliance, RheologyVariableConstants.InstrumentComplianceAres, 1e-8, 1.0, 0.0, LimitsRecord.LimitsFlags.EnterMinNoGreater);
        private static readonly GeometryParameterDefinition LocalLowerComplianceDefinition = new GeometryParameterDefinition(RheologyScalarIds.LowerCompliance, RheologyVariableConstants.InstrumentComplianceAres, 1e-8, 1.0, 0.0, LimitsRecord.LimitsFlags.EnterMinNoGreater);
        /// <summary>
        /// The range is in stored units, metres, while the GapTemperatureCompensation property
        /// works in microns, so the stored maximum of 10e-6 appears to callers as 10.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalGapTemperatureCompensationDefinition = new GeometryParameterDefinition(RheologyScalarIds.GapTemperatureCompensation, 0.0, 10.0e-6, 0.0, LimitsRecord.LimitsFlags.EnterMaxNoGreater);
        public static readonly GeometryParameterDefinition GapTemperatureCompensationEnabledDefinition = new GeometryParameterDefinition(RheologyScalarIds.GapTemperatureCompensationEnabled, 0.0, 1.0, 0.0);
        public static readonly GeometryParameterDefinition GeometryThermalCompModeDefinition = new GeometryParameterDefinition(RheologyScalarIds.GeometryThermalCompMode, 0.0, 1.0, 0.0);
        /// <summary>
        /// SetDefaults writes this default of 0.5 through the PoissonsRatio setter, which also
        /// recalculates the factors.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalPoissonsRatioDefinition = new GeometryParameterDefinition(RheologyScalarIds.PoissonsRatio, 0, Double.MaxValue, 0.5);
        private static readonly GeometryParameterDefinition LocalStressConstantDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.StressConstantDimension, 0, double.MaxValue, 1.0);
        private static readonly GeometryParameterDefinition LocalStrainConstantDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.StrainConstantDimension, 0, double.MaxValue, 1.0);
        private static readonly GeometryParameterDefinition LocalFluidDensityFactorDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.FluidDensityFactorDimension, 1e-18, 1e18, 1E-18);
        public static readonly GeometryParameterDefinition EnableStressConstantFactorDefinition = new GeometryParameterDefinition(RheologyScalarIds.EnableStressConstantFactor, 0.0, 1.0, 0.0);

        // Constants
        private const double SecondsPerRadian = (180 * 3600) / System.Math.PI;
        /// <summary>
        /// These read-only accessors publish the private definitions so derived classes and callers
        /// can register limits or look up scalar ids without being able to replace the definitions.
        /// </summary>
        public static GeometryParameterDefinition StressConstantDefinition { get { return LocalStressConstantDefinition; } }
        public static GeometryParameterDefinition StrainConstantDefinition { get { return LocalStrainConstantDefinition; } }
        public static GeometryParameterDefinition LinearStressConstantDefinition { get { return LocalLinearStressConstantDefinition; } }
        public static GeometryParameterDefinition LinearStrainConstantDefinition { get { return LocallinearStrainConstantDefinition; } }
        public static GeometryParameterDefinition FluidDensityFactorDefinition { get { return LocalFluidDensityFactorDefinition; } }
        public static GeometryParameterDefinition NormalForceFactorDefinition { get { return LocalNormalForceFactorDefinition; } }
        public static GeometryParameterDefinition SampleVolumeDefinition { get { return LocalSampleVolumeDefinition; } }
        public static GeometryParameterDefinition InertiaDefinition { get { return LocalInertiaDefinition; } }
        public static GeometryParameterDefinition MassDefinition { get { return LocalMassDefinition; } }
        public static GeometryParameterDefinition ComplianceDefinition { get { return LocalComplianceDefinition; } }
        public static GeometryParameterDefinition LowerComplianceDefinition { get { return LocalLowerComplianceDefinition; } }
        public static GeometryParameterDefinition GapTemperatureCompensationDefinition { get { return LocalGapTemperatureCompensationDefinition; } }
        public static GeometryParameterDefinition PoissonsRatioDefinition { get { return LocalPoissonsRatioDefinition; } }
        public static GeometryParameterDefinition StressConstantDimensionDefinition { get { return LocalStressConstantDimensionDefinition; } }
        public static GeometryParameterDefinition StrainConstantDimensionDefinition { get { return LocalStrainConstantDimensionDefinition; } }
        public static GeometryParameterDefinition FluidDensityFactorDimensionDefinition { get { return LocalFluidDensityFactorDimensionDefinition; } }

        /// <summary>
        /// Id of the dimension holding the gap
        /// </summary>
        public abstract Guid GapDimensionId { get; }

        // 6.1 Data
        public static CalroVex.CommonComponents.Variables.IVariablesHandler VariablesHandler
        {
            // Takes the handler from the running application when that application implements
            // IVariablesApp; otherwise the else branch returns null. VariablePreferences,
            // UpdateMaterialName and UpdateEnvironmentalSystemName all go through this getter.
            get
            {
                IVariablesApp app = MainApp.App as IVariablesApp;
                CheckParameter.ForNull(app);
                if (app != null)
                {
                    CheckParameter.ForNull(app.VariablesHandler);
                    return app.VariablesHandler;
                }
                else
                    return null;
            }
        }

        public static IVariablePreferences VariablePreferences
        {
            get
            {
                return VariablesHandler.VariablePreferences;
            }
        }

        /// <summary>
        /// Name and Notes live in the pool itself rather than in a child bucket, and they are read
        /// and written under the shared lock.
        /// </summary>
        public string Name
        {
            get
            {
                lock (key)
                {
                        return _scalars[ScalarIds.Name].GetString();
                }
            }
            set
            {
                lock (key)
                {
                        _scalars[ScalarIds.Name].SetValue(value);
                }
            }
        }

        public string Notes
        {
            get
            {
                lock (key)
                {
                        return _scalars[ScalarIds.Notes].GetString();
                }
            }
            set
            {
                lock (key)
                {
                        _scalars[ScalarIds.Notes].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Returns the live Name scalar from the pool without taking the lock, so any change a
        /// caller makes to it edits this geometry's name directly.
        /// </summary>
        public CalroVex.CommonComponents.General.Scalar NameScalar
        {
            get
            {
                return _scalars[ScalarIds.Name];
            }
        }

        public string MaterialName
        {
            get
            {
                 lock (key)
                 {
                     return _scalars[RheologyScalarIds.MaterialName].GetString();
                 }
            }
            set 
            { 
                lock (key)
                {
                    _scalars[RheologyScalarIds.MaterialName].SetValue(value);
                }
            }
        }
        
        public string EnvironmentalSystemName
        {
            get 
            {
                 lock (key)
                 {
                     return _scalars[RheologyScalarIds.EnvironmentalSystemName].GetString();
                 }
            }
            set
            {
                lock (key)
                {
                    _scalars[RheologyScalarIds.EnvironmentalSystemName].SetValue(value);
                }
            }
        }

        public bool ShowEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return _scalars[RheologyScalarIds.ShowEnvironmentalSystem].GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    _scalars[RheologyScalarIds.ShowEnvironmentalSystem].SetValue(value);
                }
            }
        }

        public bool ShowSampleDensity
        {
            get { return _scalars[ScalarIds.ShowSampleFluidDensity].GetBool(); }
            set { _scalars[ScalarIds.ShowSampleFluidDensity].SetValue(value); }
        }

        public bool ShowPoissonsRatio
        {
            get { return _scalars[ScalarIds.ShowSamplePoissonsRatio].GetBool(); }
            set { _scalars[ScalarIds.ShowSamplePoissonsRatio].SetValue(value); }
        }
        
        public bool ShowTribologyConstants
        {
            get { return _scalars[RheologyScalarIds.ShowTribologyConstants].GetBool(); }
            set { _scalars[RheologyScalarIds.ShowTribologyConstants].SetValue(value); }
        }

        /// <summary>
        /// Stored as a 16-bit value and cast back to the enum on read. The protected setter takes
        /// no lock, so derived constructors can set it freely.
        /// </summary>
        public InstrumentType InstrumentType
        {
            get
            {
                lock (key)
                {
                        return (InstrumentType)_scalars[ScalarIds.InstrumentType].GetShort();
                }
            }
            protected set
            {
                    _scalars[ScalarIds.InstrumentType].SetValue((Int16)(value));
            }
        }

        public GeometryType Type
        {
            get
            {
                lock (key)
                {
                        return (GeometryType)_scalars[ScalarIds.GeometryType].GetShort();
                }
            }
            protected set
            {
                    _scalars[ScalarIds.GeometryType].SetValue((Int16)(value));
            }
        }

        /// <summary>
        /// This count, like NumberOfFactors and NumberOfMiscellaneous, comes from the bucket
        /// getters, which resolve the child bucket on first use.
        /// </summary>
        public int NumberOfDimensions
        {
            get
            {
                lock (key)
                {
                    return DimensionsBucket.Count;
                }
            }
        }


        public int NumberOfFactors
        {
            get
            {
                lock (key)
                {
                    return FactorsBucket.Count;
                }
            }
        }

        public int NumberOfMiscellaneous
        {
            get
            {
                lock (key)
                {
                    return MiscellaneousBucket.Count;
                }
            }
        }

        /// <summary>
        /// Resolves the dimensions child bucket once and caches it; after the pool is disposed and
        /// set to null, the getter returns null instead.
        /// </summary>
        public ScalarBucket DimensionsBucket
        {
            get
            {
                lock (key)
                {
                    if (_scalars != null)
                    {
                        if (_dimensionsBucket == null)
                        {
                            _dimensionsBucket = _scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryDimensions);
                        }

                        return _dimensionsBucket;
                    }
                }

                return null;
            }
        }


        public ScalarBucket FactorsBucket
        {
            get
            {
                lock (key)
                {
                    if (_scalars != null)
                    {
                        if (_factorsBucket == null)
                        {
                            _factorsBucket = _scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryFactors);
                        }

                        return _factorsBucket;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Unlike the dimensions and factors buckets, this one is looked up in the pool on every
        /// call and never cached.
        /// </summary>
        public ScalarBucket MiscellaneousBucket
        {
            get
            {
                lock (key)
                {
                    if (_scalars != null)
                    {
                        return _scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryMiscellaneous);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Only IsValid, or an override of it, writes this code. It starts at 0, which
        /// InvalidGeometryText reports as an unknown cause.
        /// </summary>
        public int InvalidGeometryReason { get; set; }

        /// <summary>
        /// Maps the stored reason code to a localized resource string; a code that matches none of
        /// the listed constants yields the unknown-cause text.
        /// </summary>
        public virtual string InvalidGeometryText
        {
            get
            {
                string reasonString = string.Empty;

                switch (this.InvalidGeometryReason)
                {
                    case RheologyGeometry.InvalidGeometryGapIsZero:
                        reasonString = Resources.InvalidGeometryGapIsZero;
                        break;
                    case RheologyGeometry.InvalidGeometryInstrumentGapFailed:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryDiameterIsZero:
                        reasonString = Resources.InvalidGeometryDiameterIsZero;
                        break;
                    case RheologyGeometry.InvalidGeometryCupDiameterIsZero:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryBobDiameterIsZero:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryLengthIsZero:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryWidthIsZero:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryThicknessIsZero:
                        reasonString = Resources.InvalidGeometryInstrumentGapFailed;
                        break;
                    case RheologyGeometry.InvalidGeometryBobLengthIsZero:
                        reasonString = Resources.InvalidGeometryBobLengthIsZero;
                        break;
                    case RheologyGeometry.InvalidGeometryBobBiggerThanCup:
                        reasonString = Resources.InvalidGeometryBobBiggerThanCup;
                        break;
                    case RheologyGeometry.InvalidGeometryNegativeGapLength:
                        reasonString = Resources.InvalidGeometryNegativeGapLength;
                        break;
                    case RheologyGeometry.InvalidGeometryStressConstant:
                        reasonString = Resources.InvalidGeometryStressConstant;
                        break;
                    case RheologyGeometry.InvalidGeometryStrainConstant:
                        reasonString = Resources.InvalidGeometryStrainConstant;
                        break;
                    default:
                        reasonString = Resources.InvalidGeometryUnknownCause;
                        break;
                }
                return reasonString;
            }
        }

        /// <summary>
        /// Sits in the miscellaneous bucket. CalculateAndStoreFactors overwrites it with
        /// CalculateSampleVolume, which returns 0 in this base class.
        /// </summary>
        public double SampleVolume
        {
            get
            {
                return GetMiscellaneous(RheologyScalarIds.SampleVolume);
            }

            set
            {
                SetMiscellaneous(RheologyScalarIds.SampleVolume, value);
            }
        }

        /// <summary>
        /// Kept as a double in the miscellaneous bucket; the cast on read truncates toward zero, so
        /// a stored 3.7 reads as 3.
        /// </summary>
        public int HeadAlignmentPosition
        {
            get
            {
                return (int) GetMiscellaneous(RheologyScalarIds.HeadAlignmentPosition);
            }
            set
            {
                SetMiscellaneous(RheologyScalarIds.HeadAlignmentPosition, (double) value);
            }
        }

        /// <summary>
        /// Stores the date as its tick count converted to double and rebuilds a DateTime from the
        /// truncated long on read.
        /// </summary>
        public System.DateTime LastHeadAlignmentDate
        {
            get { return new DateTime((long)GetMiscellaneous(RheologyScalarIds.LastHeadAlignmentDate)); } 
            set { SetMiscellaneous(RheologyScalarIds.LastHeadAlignmentDate, (double)value.Ticks); }
        }
        
        public virtual string SampleVolumeDisplayText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This constant and the others like it live in the factors bucket, so a dimension change
        /// that triggers CalculateAndStoreFactors can replace a value set here.
        /// </summary>
        public double StressConstant
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.StressConstant);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.StressConstant, value);
                }
            }
        }

        public double StrainConstant
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.StrainConstant);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.StrainConstant, value);
                }
            }
        }

        public double LinearStressConstant
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.LinearStressConstant);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.LinearStressConstant, value);
                }
            }
        }

        public double LinearStrainConstant
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.LinearStrainConstant);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.LinearStrainConstant, value);
                }
            }
        }

        /// <summary>
        /// The display flags are doubles in the miscellaneous bucket, and any value not within
        /// 1e-35 of zero reads as true. A NaN therefore reads as true, because ValueZero(NaN) is
        /// false.
        /// </summary>
        public bool ShowLinearConstants
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowLinearConstants));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowLinearConstants, value);
                }
            }
        }

        public bool ShowRotationalConstants
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowRotationalConstants));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowRotationalConstants, value);
                }
            }
        }

        public bool ShowWindowType
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowWindowType));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowWindowType, value);
                }
            }
        }

        public bool ShowDielectricConstant
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowDielectricConstant));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowDielectricConstant, value);
                }
            }
        }

        public bool ShowFluidDensityConstant
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowFluidDensityConstant));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowFluidDensityConstant, value);
                }
            }
        }

        public bool ShowNormalForceFactor
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowNormalForceFactor));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowNormalForceFactor, value);
                }
            }
        }

        public bool ShowGeometryThermalCompMode
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGeometryThermalCompMode));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowGeometryThermalCompMode, value);
                }
            }
        }

        public double NormalForceFactor
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.NormalForceFactor);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.NormalForceFactor, value);
                }
            }
        }

        public double FluidDensityFactor
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.FluidDensityFactor);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.FluidDensityFactor, value);
                }
            }
        }

        /// <summary>
        /// Base geometries report that no fluid inertia correction is needed; a derived type that
        /// returns true must also supply whatever the correction reads.
        /// </summary>
        public virtual bool FluidInertiaCorrectionRequired
        {
            get
            {
                lock (key)
                {
                    return false;
                }
            }
        }

        public double Inertia
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.Inertia);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.Inertia, value);
                }
            }
        }

        public bool ShowInertia
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowInertia));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowInertia, value);
                }
            }
        }

        public double Mass
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.GeometryMass);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.GeometryMass, value);
                }
            }
        }

        public bool ShowMass
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGeometryMass));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowGeometryMass, value);
                }
            }
        }
        
        public double Compliance
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.Compliance);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.Compliance, value);
                }
            }
        }

        public double LowerCompliance
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.LowerCompliance);
                }
            }

            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.LowerCompliance, value);
                }
            }
        }

        public bool ShowCompliance
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowCompliance));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowCompliance, value);
                }
            }
        }

        /// <summary>
        /// Exposed in microns and stored in metres: setting 5 stores 5e-6, and a stored 2e-6 reads
        /// back as 2. The definition's 10e-6 maximum is therefore 10 microns to a caller.
        /// </summary>
        public double GapTemperatureCompensation
        {
            get
            {
                lock (key)
                {           
                    return GetFactor(RheologyScalarIds.GapTemperatureCompensation) * RheologyGeometry.ToMicron;   // Internally stored as meters, but exposed as microns
                }
            }

            set
            {
                lock (key)
                {   
                    SetFactor(RheologyScalarIds.GapTemperatureCompensation, value / RheologyGeometry.ToMicron);    // Internally stored as meters, but exposed as microns
                }
            }
        }

        /// <summary>
        /// Kept as a factor holding 1.0 or 0.0 and read through GetFactorIsZero, so any nonzero
        /// stored value counts as enabled.
        /// </summary>
        public bool GapTemperatureCompensationEnabled
        {
            get
            {
                    return !GetFactorIsZero(RheologyScalarIds.GapTemperatureCompensationEnabled);
            }
            set
            {
                    SetFactor(RheologyScalarIds.GapTemperatureCompensationEnabled, (value == true) ? 1.0 : 0.0);
            }
        }

        /// <summary>
        /// Values of GeometryThermalCompMode (0 or 1; 0 is the default).
        /// </summary>
        public enum ThermalCompensationMode
        {
            VerificationMode = 0,
            TestMode = 1
        }

        /// <summary>
        /// Reads and writes the factors bucket directly as an integer, without the shared lock; its
        /// values follow ThermalCompensationMode.
        /// </summary>
        public int GeometryThermalCompMode
        {
            get
            {
                return FactorsBucket[GeometryThermalCompModeDefinition.ScalarId].GetInt();
            }
            set
            {
                FactorsBucket[GeometryThermalCompModeDefinition.ScalarId].SetValue(value);
            }
        }

        public bool ShowGapTemperatureCompensation
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGapTemperatureCompensation));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowGapTemperatureCompensation, value);
                }
            }
        }

        /// <summary>
        /// Despite its name, this value lives in the miscellaneous bucket, not the factors bucket,
        /// so factor recalculation does not touch it; its definition allows 0.1 to 10 with a
        /// default of 1.0.
        /// </summary>
        public double StressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return GetMiscellaneous(StressConstantFactorDefinition.ScalarId);
                }
            }

            set
            {
                lock (key)
                {
                    SetMiscellaneous(StressConstantFactorDefinition.ScalarId, value);
                }
            }
        }

        public bool ShowStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowStressConstantFactor));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowStressConstantFactor, value);
                }
            }
        }//Stress

        public bool ShowOrthogonalStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowOrthogonalStressConstantFactor));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowOrthogonalStressConstantFactor, value);
                }
            }
        }//Stress

        /// <summary>
        /// Kept as a double flag in the miscellaneous bucket; the protected setter leaves enabling
        /// to derived geometries.
        /// </summary>
        public bool EnableStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(EnableStressConstantFactorDefinition.ScalarId));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(EnableStressConstantFactorDefinition.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// The only factor setter in this class that calls CalculateAndStoreFactors, so changing
        /// the ratio recalculates and merges every factor inside the same lock.
        /// </summary>
        public double PoissonsRatio
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.PoissonsRatio);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.PoissonsRatio, value);

                    CalculateAndStoreFactors();
                }
            }
        }

        // Interface Compliant Gap Property - DLL's require gap as meters
        public virtual double Gap
        {
            // Base geometries report a gap of 0 and throw NotImplementedException on assignment;
            // geometries that have a gap override both accessors.
            get
            {
                lock (key)
                {
                    return 0;// Items that don't need a "Gap" do not need to overrite this property
                }
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public double BackoffDistance
        {
            get
            {
                return GetMiscellaneous(RheologyScalarIds.BackoffDistance);
            }
            set
            {
                SetMiscellaneous(RheologyScalarIds.BackoffDistance, value);
            }
        }

        /// <summary>
        /// Stored as 1.0 or 0 in the miscellaneous bucket and read as true for any nonzero value;
        /// DisposableText shows text only when it is true.
        /// </summary>
        public bool Disposable
        {
            get
            {
                    return !GetMiscellaneousIsZero(DisposableDefinition.ScalarId);
            }
            set
            {
                    SetMiscellaneous(DisposableDefinition.ScalarId, value ? 1.0 : 0);
            }
        }

        // This is needed to find a Geometry's potential to be calibrated
        public virtual GapCheckType GapCheckType
        {
            // Combines two flags by bitwise OR, so a check of either flag with HasFlag or a
            // bitmask succeeds for base geometries.
            get { return GapCheckType.GapDefined | GapCheckType.InTolerance; }
        }

        public bool ShowDisposable
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowDisposable));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowDisposable, value);
                }
            }
        }

        /// <summary>
        /// The constructor sets this to Version (3), and FastReadContent lowers it to the stored
        /// version when an older record is read, so it records the format version the geometry was
        /// created under.
        /// </summary>
        public int CreatedVersion
        {
            get
            {
                lock (key)
                {
                    return (int)GetMiscellaneous(RheologyScalarIds.GeometryCreatedVersion);
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.GeometryCreatedVersion, (double)value);
                }
            }
        }

        /// <summary>
        /// Reads and writes only when the definition has a non-empty scalar id. The base
        /// definition's id is empty, so the base getter returns 0 and the setter does nothing.
        /// </summary>
        public virtual int GeometryEnvironmentalSystem
        {
            get
            {
                if (this.GeometryEnvironmentalSystemDefinition.ScalarId != Guid.Empty)
                {
                    return (int)GetMiscellaneous(this.GeometryEnvironmentalSystemDefinition.ScalarId);
                }

                return 0;
            }
            set
            {
                if (this.GeometryEnvironmentalSystemDefinition.ScalarId != Guid.Empty)
                {
                    SetMiscellaneous(this.GeometryEnvironmentalSystemDefinition.ScalarId, (double)value);
                }
            }
        }

        // Objects should override if they have an environmental system to point to
        public virtual GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
        {
            // Builds a new empty-id definition on every call; overrides return their real
            // definition so the environmental system accessors and OnMiscellaneousChanged take
            // effect.
            get
            {
                return new GeometryParameterDefinition(Guid.Empty , 0, 0, 0);
            }
        }

        /// <summary>
        /// Base geometries have no instrument environmental system: the getter returns 0 and the
        /// setter discards the value.
        /// </summary>
        public virtual int InstrumentEnvironmentalSystem
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Kept as a double in the miscellaneous bucket; SerialNumberText casts it to long before
        /// formatting it.
        /// </summary>
        public double SerialNumber 
        {
            get
            {
                lock (key)
                {
                    return GetMiscellaneous(RheologyScalarIds.SerialNumber);
                }
            }

            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.SerialNumber, value);
                }
            }
        }

        public bool ShowSerialNumber
        {
            get
            {
                lock (key) 
                {
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowSerialNumber));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowSerialNumber, value);
                }
            }
        }

        /// <summary>
        /// Produces text only when ShowSerialNumber is set and the serial number is positive;
        /// otherwise it returns an empty string.
        /// </summary>
        public string SerialNumberText
        {
            get 
            {
                string displayText = string.Empty;

                // The cast truncates any fraction, and a zero or negative value skips formatting
                // entirely.
                long idNumber = (long)(this.SerialNumber);                
                if ((this.ShowSerialNumber) && (idNumber > 0))
                {
                    string temp = idNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    //Keep only the last 5 digits
                    if (temp.Length >= GeometryCodingTable.CODE_LENGTH_MIN)
                    {
                        // Keeps the last five characters: 1234567 becomes 34567 whenever the text
                        // is at least CODE_LENGTH_MIN characters long.
                        temp = temp.Substring(temp.Length - 5, 5);
                    }
                    displayText = string.Format(Resources.SerialNumberText, temp);
                }

                return displayText;
            }
        }

        /// <summary>
        /// Normally all of the factors for the geometry are calculated and stored whenever there is a change in a dimension.
        /// Some geometrys override this and do not save all of the factors, calculating them on demand.<br/>
        /// Adding a new type may require overriding and implementing this
        /// </summary>
        public virtual bool FactorsVary
        {
            get { return false; }
        }

        public virtual string TypeString
        {
            get
            {
                lock (key)
                {
                    return string.Empty;
                }
            }
        }

        public ILimitsPool Limits
        {
            get
            {
                lock (key)
                {
                    return _limits;
                }
            }
        }

        /// <summary>
        /// Checks the stress constant before the strain constant and records the reason for the
        /// first failure. A true result leaves any earlier reason in place. A new geometry has NaN
        /// constants from SetDefaults, so it reports invalid until factors are calculated.
        /// </summary>
        public virtual bool IsValid
        {
            // OVERRIDE - if a geometry can be invalid
            get
            {
                // A NaN, zero or negative stress constant fails: NaN 0.0 sets
                // InvalidGeometryStressConstant even when the strain constant is fine.
                if (StressConstant == 0 || double.IsNaN(StressConstant) || StressConstant < 0)
                {
                    InvalidGeometryReason = InvalidGeometryStressConstant;
                    return false;
                }
                else if(StrainConstant == 0 || double.IsNaN(StrainConstant) || StrainConstant < 0)
                {
                    InvalidGeometryReason = InvalidGeometryStrainConstant;
                    return false;
                }

                return true;                    
            }
        }

        /// <summary>
        /// Exposes the current lock object; it changes whenever a different transaction manager is
        /// assigned.
        /// </summary>
        public object Key
        {
            get
            {
                return key;
            }
        }
        
        //This parameter needs to be false for all geometries except for those with Tan Delta signal paths
        //For geometries with Tan Delta signal paths, this parameter needs to be true
        public bool IgnoreValidateDimension { get; set; } 

        #region internal props
        /// <summary>
        /// Filled by AddLimit and changed by SetLimitMin and SetLimitMax. When
        /// ValidateDimensionWithLimits and MakeOutOfRangeErrorString find a record here, they use
        /// its bounds instead of the definition's.
        /// </summary>
        private GeometryLimits _limits = new GeometryLimits();
        #endregion



        /// <summary>
        /// Created in the constructor before the transaction manager is assigned, because the
        /// TransactionManager setter reads Events.TransactionActive.
        /// </summary>
        public TransactedEventsManager Events { get; private set; }

        #region Protected properties and methods
        /// <summary>
        /// Used for both external and internal scalar changes - when cloning DO NOT DELETE A BRANCE OF THE TREE
        /// BY SETTING THIS TO TRUE W/O FINALLY - hint: catch and finally
        /// </summary>
        protected bool Cloning { get; set; }

        public string DisposableText
        {
            get
            {
                return Disposable ? Resources.DisposableText : "";
            }
        }

        /// <summary>
        /// Each overload casts Limits to GeometryLimits and checks the result before adding, so the
        /// record goes into this geometry's own limits pool.
        /// </summary>
        protected void AddLimit(Guid limitId, uint flags, double[] values)
        {
            GeometryLimits limits = Limits as GeometryLimits;
            CheckParameter.ForAsFailure(limits);
            limits.AddGeometryLimit(limitId, flags, values);
        }

        protected void AddLimit(Guid limitId, LimitsRecord.LimitsFlags flags, double[] values)
        {
            GeometryLimits limits = Limits as GeometryLimits;
            CheckParameter.ForAsFailure(limits);
            limits.AddGeometryLimit(limitId, (uint)flags, values);
        }

        protected void AddLimit(Guid limitId, LimitsRecord.LimitsFlags flags, int[] values)
        {
            GeometryLimits limits = Limits as GeometryLimits;
            CheckParameter.ForAsFailure(limits);
            limits.AddGeometryLimit(limitId, (uint)flags, values);
        }

        /// <summary>
        /// Turns a parameter definition into a limit record with the default, maximum and minimum
        /// values and a derived set of flags.
        /// </summary>
        protected void AddLimit(GeometryParameterDefinition parameter)
        {
            double[] values = {parameter.DefaultValue, parameter.Maximum, parameter.Minimum, 0, 0};
            // The defaults are stored in value order as default, maximum, minimum, then two zeros.
            // `HiErr | LoErr` is always set, and only three of the definition's entry flags are
            // carried over. For example, the inertia definition yields `HiErr | LoErr |
            // EnterMinNoGreater | NaNInvalid`.
            LimitsRecord.LimitsFlags flags = (LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr) | (parameter.LimitsFlags & (LimitsRecord.LimitsFlags.GreaterThan | LimitsRecord.LimitsFlags.EnterMinNoGreater | LimitsRecord.LimitsFlags.EnterMaxNoGreater));
            // Only bounded definitions get NaNInvalid: the backoff distance, with a maximum of
            // 0.15, gets it, while the stress constant, with a maximum of double.MaxValue, does
            // not.
            if (!DoubleRange.AreValuesEqual(parameter.Maximum, double.MaxValue))
            {
                flags = flags | LimitsRecord.LimitsFlags.NaNInvalid;
            }

            AddLimit(parameter.ScalarId, flags, values);
        }

        protected void AddLimits(GeometryParameterDefinition[] parameters)
        {
            foreach (GeometryParameterDefinition parameter in parameters)
            {
                AddLimit(parameter);
            }
        }

        /// <summary>
        /// Overrides the low or high error bound of a registered limit. ValidateDimensionWithLimits
        /// then checks against the new bound instead of the definition's.
        /// </summary>
        protected void SetLimitMin(GeometryParameterDefinition parameter, double minValue)
        {
            Limits.SetLimit(parameter.ScalarId, LimitCheck.LoError, minValue);
        }

        protected void SetLimitMax(GeometryParameterDefinition parameter, double maxValue)
        {
            Limits.SetLimit(parameter.ScalarId, LimitCheck.HiError, maxValue);
        }

        /// <summary>
        /// Builds a new, free-standing dimensions bucket filled with each definition's default; the
        /// caller owns it and typically passes it to SetDimensions.
        /// </summary>
        protected ScalarBucket CreateDefaultDimensions(GeometryParameterDefinition[] dimensionsToCreate)
        {
            CheckParameter.ForNull(dimensionsToCreate);

            ScalarBucket dimensions = new ScalarBucket(ScalarBucketIdsInstrument.GeometryDimensions);
            foreach (GeometryParameterDefinition parameter in dimensionsToCreate)
            {
                dimensions[parameter.ScalarId].SetValue(parameter.DefaultValue);
            }

            return dimensions;
        }

        /// <summary>
        /// Base geometries accept every dimension set as a whole; overrides add cross-dimension
        /// rules such as a bob that must be smaller than its cup.
        /// </summary>
        public virtual bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)
        {
            lock (key)
            {
                errorMessage = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Finds the definition whose scalar id matches and checks the value against its limits.
        /// </summary>
        public virtual bool ValidateDimension(Guid scalarId, double newValue, out string errorMessage)
        {
            lock (key)
            {
                bool isValid = true;
                bool foundDimension = false;

                ReadOnlyCollection<GeometryParameterDefinition> dimensions = GetDimensionDefinitions();
                errorMessage = string.Empty;

                foreach (GeometryParameterDefinition parameter in dimensions)
                {
                    if (scalarId == parameter.ScalarId)
                    {
                        isValid = this.ValidateDimensionWithLimits(newValue, parameter, out errorMessage);
                        foundDimension = true;

                        break;
                    }//if (scalarId == parameter.ScalarId)
                }//foreach (GeometryParameterDefinition parameter in dimensions)

                // An id with no matching definition still returns true, but with the
                // unknown-dimension message set, so callers that check only the result accept it.
                if (!foundDimension)
                {
                    errorMessage = Resources.RheologyGeometry_ValidateDimension_Unknown_dimension;
                }

                return isValid;
            }
        }

        /// <summary>
        /// Validates every incoming value and then the whole set, throwing ArgumentException with
        /// the message before anything is changed, so a rejected bucket leaves the existing
        /// dimensions intact.
        /// </summary>
        public virtual void SetDimensions(ScalarBucket dimensions)
        {
            lock (key)
            {
                CheckParameter.ForNull(dimensions);

                // Validate all dimensions
                string message;
                foreach (Scalar dimension in dimensions)
                {
                    if (!ValidateDimension(dimension.Id, dimension.GetDouble(), out message))
                    {
                        throw new ArgumentException(message);
                    }
                }

                // Verify dimensions as a whole are OK
                if (!ValidateDimensions(dimensions, out message))
                {
                    throw new ArgumentException(message);
                }

                // Set values and calculate factors
                DimensionsBucket.Clear();
                // The cache must be refreshed before the factors are calculated, so later what-if
                // calculations start from the new dimensions.
                DimensionsBucket.CopyFrom(dimensions);
                CacheDimensions();
                CalculateAndStoreFactors();
            }//lock (key)
        }

        /// <summary>
        /// Checks the value alone, then checks a cloned dimension set with the new value in place.
        /// The clone is disposed by the using block.
        /// </summary>
        public void SetDimension(Guid dimensionId, double newValue)
        {
            lock (key)
            {
                bool IsValid = true;
                string message;

                //Check if the dimension is within limits or not
                if (false == ValidateDimension(dimensionId, newValue, out message))
                {
                    IsValid = false;
                }

                //Get all the Dimensions
                if (true == IsValid)
                {
                    using (ScalarBucket dimensions = this.GetDimensions())
                    {
                        // Validate dimensions as a whole with the new value in them
                        dimensions[dimensionId].SetValue(newValue);
                        if (!ValidateDimensions(dimensions, out message))
                        {
                            IsValid = false;
                        }
                    } // using dimensions alloc
                }


                //Set the value
                DimensionsBucket[dimensionId].SetValue(newValue);

                //Calculate the factors.
                if (true == IsValid)
                {
                    // The value is written above whether or not it passed validation; only this
                    // explicit recalculation is limited to valid input.
                    this.CalculateAndStoreFactors();
                }
            }//lock (key)
        }

        /// <summary>
        /// Checks the whole pool, not just the dimensions bucket, for the id, so legacy geometries
        /// can update a stored dimension that their definitions no longer list.
        /// </summary>
        public void SetDimensionIfAlreadyPresent(Guid dimensionId, double newValue)
        {
            lock (key)
            {
                // For Legacy geometries - if there is a dimension saved but not coded for then make use of it
                if (this._scalars.ContainsScalar(dimensionId))
                {
                    this.SetDimension(dimensionId, newValue);
                }
            }//lock (key)
        }

        /// <summary>
        /// Checks each value in the live dimensions bucket against its limits, then checks a clone
        /// of the set as a whole; the first failure returns false.
        /// </summary>
        public virtual bool AreDimensionsValid()
        {
            using (var dimensions = this.GetDimensions())
            {
                // Validate all dimensions
                string message;
                foreach (Scalar dimension in this.DimensionsBucket)
                {
                    if (!ValidateDimension(dimension.Id, dimension.GetDouble(), out message))
                    {
                        return false;
                    }
                }

                // Verify dimensions as a whole are OK
                if (!ValidateDimensions(dimensions, out message))
                {
                    return false;
                }
            }
            

            return true;
        }

        /// <summary>
        /// Returns a clone that the caller owns and must dispose, as SetDimension and
        /// IsValueInRange do with using.
        /// </summary>
        public ScalarBucket GetDimensions()
        {
            lock (key)
            {
                return this.DimensionsBucket.Clone() as ScalarBucket;
            }
        }

        public double GetDimension(Guid dimensionId)
        {
            lock (key)
            {
                return DimensionsBucket[dimensionId].GetDouble();
            }
        }

        /// <summary>
        /// Both overloads do a linear search by scalar id; with no definitions the result is false.
        /// </summary>
        protected bool IsDimension(Guid id, GeometryParameterDefinition[] dimensions)
        {
            bool isDimension = false;
            foreach (GeometryParameterDefinition parameter in dimensions)
            {
                if (parameter.ScalarId == id)
                {
                    isDimension = true;
                    break;
                }
            }

            return isDimension;
        }

        protected bool IsDimension(Guid id, ReadOnlyCollection<GeometryParameterDefinition> dimensions)
        {
            bool isDimension = false;
            foreach (GeometryParameterDefinition parameter in dimensions)
            {
                if (parameter.ScalarId == id)
                {
                    isDimension = true;
                    break;
                }
            }

            return isDimension;
        }
        #endregion


        #region Scalar Events
        /// <summary>
        /// Handles scalar changed events from the upper level scalars - only pass events onto the listeners
        /// this assumes that the scalar changes that allow this event from firing are not in turned on.
        /// if they are turned on, then this may cause problems in that we pass from bottom to top
        /// the dimensions to changed since those are intermediate bow to land events and not top level events
        /// and all top level event handlers assume that stuff is done.  so fire the face event when done
        /// </summary>
        /// <param name="sender"></param> unused
        /// <param name="e"></param> event args
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            //pass on event args to our listeners
            if (Events.OnChanged != null) 
            { 
                // Forwards the pool's events unchanged, with the original sender, only when at
                // least one listener is attached.
                Events.OnChanged(sender, e); 
            }
        }

        /// <summary>
        /// Wraps the handling in a transaction so the events raised by the recalculation inside
        /// OnDimensionChanged are grouped.
        /// </summary>
        private void DimensionChanged(object sender, MultipleEventArgs e)
        {
            using (Transaction tx = Transaction.On(this))
            {
                this.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Scans every event argument and recalculates once if any of them is a scalar-changed
        /// kind. Other event kinds in the batch do not trigger recalculation.
        /// </summary>
        protected virtual void OnDimensionChanged(MultipleEventArgs e)
        {
            
            bool hasScalarChangedEvent = false;
            foreach (var evt in e)
            {
                if ((evt is ScalarChangedEventArgs) || (evt is ScalarChangedInBucketEventArgs))
                {
                    hasScalarChangedEvent = true;
                }
            }

            if (hasScalarChangedEvent)
            {
                using (Transaction tx = Transaction.On(this))
                {
                    this.CacheDimensions();
                    this.CalculateAndStoreFactors();
                }
            }
        }

        private void MiscellaneousChanged(object sender, MultipleEventArgs e)
        {
            this.OnMiscellaneousChanged(e);
        }

        /// <summary>
        /// Extracts the scalar id from each event in the batch and passes on each non-empty id
        /// separately, so a batch of three changes calls the per-id overload three times.
        /// </summary>
        protected virtual void OnMiscellaneousChanged(MultipleEventArgs e)
        {
            foreach (var evt in e)
            {
                Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(evt);
                if (id != Guid.Empty)
                {
                    this.OnMiscellaneousChanged(id);
                }
            }
        }

        /// <summary>
        /// Refreshes EnvironmentalSystemName only when the geometry defines an environmental system
        /// scalar and that scalar is the one that changed.
        /// </summary>
        protected virtual void OnMiscellaneousChanged(Guid scalarId)
        {
            // Update Environmental System Name
            var def = GeometryEnvironmentalSystemDefinition;
            if (def.ScalarId != Guid.Empty)
            {
                if (scalarId == def.ScalarId)
                {
                    UpdateEnvironmentalSystemName();
                }
            }
        }

        /// <summary>
        /// Refreshes the private copy of the dimensions that the what-if factor calculations
        /// change, so each calculation starts from the current values.
        /// </summary>
        private void CacheDimensions()
        {
            this._localDimensions.CopyFrom(this.DimensionsBucket);
        }

        /// <summary>
        /// Performs the calculations set forth in GetFactorsOverride and handles
        /// events and dimension duplication to eliminate extra calculations
        /// </summary>
        protected virtual void CalculateAndStoreFactors()
        {
            // Calculation, merge and the sample volume write all happen inside one transaction. A
            // derived CalculateFactors must return a bucket, because MergeFactors checks its
            // argument for null.
            using (Transaction tx = Transaction.On(this))
            {
                ScalarBucket factors = this.CalculateFactors(this.DimensionsBucket);
                
                this.MergeFactors(factors);

                // Sample Volume is no longer a factor, so it is calculated and stored here
                this.SampleVolume = this.CalculateSampleVolume();
            }
        }
        #endregion

        /// <summary>
        /// This is the method that subclasses should override to calculate their factors.
        /// Example: Bob and Cup's calculate their stress and strain constants here
        /// </summary>
        /// <param name="dimensions">Hash of dimensions to use in the factor calculations</param>
        /// <returns>Hash of factors calculated from the dimensions</returns>
        protected virtual ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // Base geometries calculate nothing; every concrete geometry whose factors are stored
            // must override this, because CalculateAndStoreFactors passes the result to
            // MergeFactors.
            return null;
        }

        /// <summary>
        /// Normally if overridden will perform a CalculateFactors() call for the appropriate parameters and then retrieve the
        /// sample volume out of that hash and return it as a double. Does not store the calculated sample volume
        /// </summary>
        /// <returns></returns>
        protected virtual double CalculateSampleVolume()
        {
            // Returns 0 in the base class, so a geometry without an override stores a sample
            // volume of 0 after every recalculation.
            return 0;
        }

        /// <summary>
        /// Serves the overrides forms of GetFactors and GetFactor. The stored factors are left
        /// alone, and the caller receives whatever bucket CalculateFactors returns.
        /// </summary>
        private ScalarBucket CalculateFactorsWithOverrides(ScalarBucket dimensionOverrides)
        {
            this.CacheDimensions();

            // Override dimensions that are specified in dimensionOverrides
            foreach (Scalar scalar in dimensionOverrides)
            {
                // The overrides are written into the cached dimension copy, not a temporary one.
                // The copy is refreshed from the current dimensions first, so earlier overrides
                // do not carry over.
                _localDimensions.Set(scalar);
            }

            //CalculateFactors : Return a separate copy of the factors
            return CalculateFactors(_localDimensions);
        }

        /// <summary>
        /// Serves the single-override forms of GetFactor and GetFactors. Guid.Empty as the id means
        /// no override, which gives the factors for the current dimensions.
        /// </summary>
        private ScalarBucket CalculateFactorsWithOverride(Guid dimensionId, double newValue)
        {
            this.CacheDimensions();

            // Apply changes
            if (dimensionId != Guid.Empty)
            {
                _localDimensions[dimensionId].SetValue(newValue);
            }

            //CalculateFactors : Return a separate copy of the factors for App like DE
            return CalculateFactors(_localDimensions);
        }

        #region Factor methods
        /// <summary>
        /// SetFactors copies the given bucket over the stored factors, whereas MergeFactors, which
        /// CalculateAndStoreFactors uses, calls Merge.
        /// </summary>
        protected virtual void SetFactors(ScalarBucket factors)
        {
            CheckParameter.ForNull(factors);
            FactorsBucket.CopyFrom(factors);
        }

        protected virtual void MergeFactors(ScalarBucket factors)
        {
            CheckParameter.ForNull(factors);
            FactorsBucket.Merge(factors);
        }

        /// <summary>
        /// Explicitly sets a factor value. Normally factors are calculated from dimensions and should not be changed alone.
        /// </summary>
        /// <param name="factorId">Factor Id to change</param>
        /// <param name="newValue">New value to assign to the factor</param>
        public virtual void  SetFactor(Guid factorId, double newValue)
        {
            lock (key)
            {
                FactorsBucket[factorId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Returns all factors for the geometry
        /// </summary>
        /// <returns>Clone of factors available in the geometry</returns>
        public ScalarBucket GetFactors()
        {
            lock (key)
            {
                return FactorsBucket.Clone() as ScalarBucket;
            }
        }

        /// <summary>
        /// The result is calculated under the shared lock and is not stored. For example, passing a
        /// bucket with a new gap gives the stress and strain constants that gap would produce.
        /// </summary>
        public ScalarBucket GetFactors(ScalarBucket dimensionOverrides)
        {
            lock (key)
            {
                CheckParameter.ForNull(dimensionOverrides);
                ScalarBucket factorOverrides = CalculateFactorsWithOverrides(dimensionOverrides);
                return factorOverrides;
            }
        }

        public ScalarBucket GetFactors(Guid dimensionId, double newValue)
        {
            lock (key)
            {
                ScalarBucket factorOverrides = CalculateFactorsWithOverride(dimensionId, newValue);
                return factorOverrides;
            }
        }

        /// <summary>
        /// Returns the value of the specified factor
        /// </summary>
        /// <param name="factorId">Factor Id to query</param>
        /// <returns>Value of the specified factor</returns>
        public virtual double GetFactor(Guid factorId)
        {
            lock (key)
            {
                return FactorsBucket[factorId].GetDouble();
            }
        }

        public virtual double GetFactor(Guid factorId, ScalarBucket dimensionOverrides)
        {
            lock (key)
            {
                CheckParameter.ForNull(dimensionOverrides);
                ScalarBucket factorOverrides = CalculateFactorsWithOverrides(dimensionOverrides);
                double factorOverride = factorOverrides[factorId].GetDouble();
                return factorOverride;
            }
        }

        public virtual double GetFactor(Guid factorId, Guid dimensionId, double newValue)
        {
            lock (key)
            {
                ScalarBucket factorOverrides = CalculateFactorsWithOverride(dimensionId, newValue);
                double factorOverride = factorOverrides[factorId].GetDouble();
                return factorOverride;
            }
        }


        /// <summary>
        /// Both factors come from the same calculation with one overridden dimension, so a caller
        /// gets a consistent pair, for example stress and strain, for the same trial value.
        /// </summary>
        public virtual double GetFactor(Guid factorId, Guid dimensionId, double newValue, Guid secondaryFactorId, out double secondaryFactor)
        {
            lock (key)
            {
                ScalarBucket factorOverrides = CalculateFactorsWithOverride(dimensionId, newValue);

                secondaryFactor = factorOverrides[secondaryFactorId].GetDouble();
                double factorOverride = factorOverrides[factorId].GetDouble();
                return factorOverride;
            }
        }

        /// <summary>
        /// Returns true if and only if factor scalar stores a zero
        /// </summary>
        /// <param name="factorId">Factor Id to query</param>
        /// <returns>True if factor is zero false otherwise</returns>
        public virtual bool GetFactorIsZero(Guid factorId)
        {
            // Reads without the shared lock and uses the 1e-35 tolerance of ValueZero, so a NaN
            // factor counts as nonzero.
            return ValueZero(FactorsBucket[factorId].GetDouble());
        }

        public ScalarPool ScalarPool
        {
            get
            {
                lock (key)
                {
                    return _scalars;
                }
            }
        }
        #endregion


        /// <summary>
        /// Unlike GetFactors, which clones the bucket, this builds a new factors bucket and copies
        /// the current values into it.
        /// </summary>
        protected ScalarBucket GetFactorsCopy()
        {
            ScalarBucket factorsCopy = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            factorsCopy.CopyFrom(FactorsBucket);

            return factorsCopy;
        }

        #region Miscellaneous methods 
        /// <summary>
        /// This calls the scalars set method which in turn performs a deep copy
        /// </summary>
        /// <param name="miscellaneous">ScalarBucket containing the scalars that you wish to set</param>
        /// <exception cref="ArgumentNullException">Miscellaneous (passed) is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Miscellaneous (passed) does not contain the same number of variables
        /// as the miscellaneous that the geometry contains</exception>
        public virtual void SetMiscellaneous(ScalarBucket miscellaneous)
        {
            lock (key)
            {

                CheckParameter.ForNull(miscellaneous);
                // Replaces the miscellaneous values in bulk; the incoming bucket must hold as many
                // scalars as the geometry's miscellaneous bucket.
                CheckParameter.ForMismatchedSize(miscellaneous.Count, NumberOfMiscellaneous);

                this.MiscellaneousBucket.CopyFrom(miscellaneous);
            }
        }
        /// <summary>
        /// Takes a single scalar to replace one it contains 
        /// </summary>
        /// <param name="miscellaneous">Scalar you wish to replace a contained scalar</param>
        public virtual void SetMiscellaneous(Scalar miscellaneous)
        {
            lock (key)
            {

                CheckParameter.ForNull(miscellaneous);

                this.MiscellaneousBucket.Set(miscellaneous);
            }
        }

        /// <summary>
        /// Sets a singular miscellaneous parameter's value with the value passed in.
        /// </summary>
        /// <param name="miscellaneousId">id of the miscellaneous scalar that you want to find</param>
        /// <param name="newValue">value of the scalar you are finding</param>
        public void SetMiscellaneous(Guid miscellaneousId, double newValue)
        {
            // Writes through the bucket indexer, the same way CreateDefaultDimensions writes to a
            // fresh bucket.
            lock (key)
            {
                MiscellaneousBucket[miscellaneousId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Sets the value of a miscellaneous scalar
        /// </summary>
        /// <param name="miscellaneousId">Miscellaneous id to set</param>
        /// <param name="newValue">New value of the miscellaneous</param>
        public virtual void SetMiscellaneous(Guid miscellaneousId, bool newValue)
        {
            lock (key)
            {
                MiscellaneousBucket[miscellaneousId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Collection of miscellaneous scalars the geometry contains
        /// </summary>
        /// <returns>ScalarBucket containing all of the miscellaneous scalars the geometry contains</returns>
        public virtual ScalarBucket GetMiscellaneous()
        {
            lock (key)
            {
                return this.MiscellaneousBucket.Clone() as ScalarBucket;
            }

        }

        /// <summary>
        /// Takes the id of the miscellaneous you wish to retrieve and returns that scalar
        /// </summary>
        /// <param name="miscellaneousId">value of the scalar you wish to retrieve</param>
        /// <returns>returns value of miscellaneous scalar you wish to retrieve</returns>
        public virtual double GetMiscellaneous(Guid miscellaneousId)
        {
            lock (key)
            {
                return MiscellaneousBucket[miscellaneousId].GetDouble();
            }
        }

        /// <summary>
        /// Gets a boolean value for whether the double at a miscellaneous scalarId is 0 or not.
        /// </summary>
        /// <param name="miscellaneousId">Miscellaneous id to set</param>
        public bool GetMiscellaneousIsZero(Guid miscellaneousId)
        {
            return ValueZero(GetMiscellaneous(miscellaneousId));
        }
        #endregion

        #region Wizard methods
        // Override to initialize new geometry wizard
        public virtual void OnStartNewGeometryWizard() { }
        // Override to clean up after a new geometry wizard
        public virtual void OnFinishNewGeometryWizard() { }
        // Override to perform page specific initialization when a wizard is about to transition to a new page
        public virtual void OnNextPage(IGeometryPage page) { }
        // Override to perform page specific initialization when a wizard is about to transition back to a previous page
        public virtual void OnPreviousPage(IGeometryPage page) { }
        // Override to update a geometries cached name scalars
        public virtual void UpdateCachedNames() { }
        #endregion

        #region Constructor

        /// <summary>
        /// Runs inside the base constructor, before any derived constructor body, so every setter
        /// here, and the recalculation in PoissonsRatio, runs against an object whose derived
        /// fields are not yet initialized.
        /// </summary>
        private void SetDefaults()
        {
            // Initialize miscellaneous values
            this.SampleVolume = 0;

            // Initialize factors
            this.StressConstant = double.NaN;
            // NaN marks the constants as not yet calculated, so IsValid reports a new geometry as
            // invalid until CalculateFactors supplies real values.
            this.StrainConstant = double.NaN;
            this.LinearStressConstant = double.NaN;
            this.LinearStrainConstant = double.NaN;

            this.NormalForceFactor = double.NaN;
            this.FluidDensityFactor = double.NaN;
            this.Inertia = 0;
            this.Mass = 0;
            this.Compliance = 0;
            this.LowerCompliance = 0;
            this.GapTemperatureCompensation = 0;
            this.GapTemperatureCompensationEnabled = false;
            this.GeometryThermalCompMode = 0;
            // Setting the ratio calls CalculateAndStoreFactors, so the derived CalculateFactors
            // override runs here during base construction.
            this.PoissonsRatio = PoissonsRatioDefinition.DefaultValue;

            this.BackoffDistance = DefaultBackoffDistance;
            this.Disposable = false;
            this.SerialNumber = 0;
            this.Notes = string.Empty;

            this.SetShowDefaults();
        }

        /// <summary>
        /// Sets the base visibility defaults for the constants and other values; FastReadContent
        /// applies them again after every read through UpdateShowDefaults.
        /// </summary>
        private void SetShowDefaults()
        {
            this.ShowCompliance = true;
            this.ShowInertia = true;
            this.ShowMass = false;
            this.ShowGapTemperatureCompensation = true;
            this.ShowDisposable = false;

            this.ShowLinearConstants = false;
            this.ShowRotationalConstants = true;
            this.ShowWindowType = false;
            this.ShowNormalForceFactor = false;
            this.ShowGeometryThermalCompMode = false;
            this.ShowDielectricConstant = false;
            this.ShowFluidDensityConstant = false;
            this.ShowEnvironmentalSystem = false;
            this.ShowStressConstantFactor = false;
            this.EnableStressConstantFactor = false;

            this.ShowSampleDensity = true;
            this.ShowPoissonsRatio = false;
            this.ShowTribologyConstants = false;
        }

        /// <summary>
        /// The base version resets every display flag to its constructor default, so display flags
        /// read from a file are replaced unless a derived class overrides this.
        /// </summary>
        protected virtual void UpdateShowDefaults()
        {
            this.SetShowDefaults();
        }

        /// <summary>
        /// Receives the stored format version so that derived classes can fill in defaults for
        /// values older records lack; the base does nothing.
        /// </summary>
        protected virtual void UpdateDefaults(int version)
        { 
        }

        /// <summary>
        /// The order matters: Events must exist before the transaction manager setter reads it, the
        /// three buckets must be in the pool before ConnectBucketEvents resolves them, and defaults
        /// are written only after events are connected.
        /// </summary>
        protected RheologyGeometry()
        {
            // Post-increment: this object gets the counter's current value, and the next geometry
            // gets one more.
            this.ThisObjectCount = _objectCount++;
            this.Events = new TransactedEventsManager(this);

            // Assigning the manager also replaces key with the manager's lock object and passes
            // the manager on to the pool.
            this.TransactionManager = new TransactionManager();
            _scalars.AddBucket(ScalarBucketIdsInstrument.GeometryFactors);
            _scalars.AddBucket(ScalarBucketIdsInstrument.GeometryDimensions);
            _scalars.AddBucket(ScalarBucketIdsInstrument.GeometryMiscellaneous);
            ConnectBucketEvents();
            this.CacheDimensions();

            //set defaults
            SetDefaults();

            // Set created version
            CreatedVersion = Version;// must be last!!!
        }

        #endregion

        #region Page Wizard Factories

        /// <summary>
        /// Each page definition pairs a page with its localized title and description for the
        /// new-geometry wizard; the constants page itself comes from the derived class.
        /// </summary>
        protected GeometryPageDefinition GetNameAndNotesPage()
        {
            return new GeometryPageDefinition(new GeometryTextPage(), Resources.WizardNameAndNotesTitle, Resources.WizardNameAndNotesDescription);
        }

        protected GeometryPageDefinition GetConstantsPageDefinition()
        {
            return new GeometryPageDefinition(GetConstantsPage(), Resources.WizardConstantsTitle, Resources.WizardConstantsDescription);
        }

        protected abstract IGeometryPage GetConstantsPage();

        #endregion

        /// <summary>
        /// Because the Limits includes all of the dimensions, you need to compare the value
        /// for a give dimension separately.
        /// </summary>
        /// <param name="value">The value for Guid id</param>
        /// <param name="parameter">The Dimension Parameter Free</param>
        /// <param name="errorMessage">If the validation fails, this message is the reason</param>
        /// <returns>True if the value is in range, false otherwise</returns>
        protected bool ValidateDimensionWithLimits(double value, GeometryParameterDefinition parameter, out string errorMessage)
        {
            double minimum;
            double maximum;
            minimum = 0;
            maximum = 0;

            // A registered limit record takes precedence over the definition's own bounds. If
            // HasLimit is true but no record comes back, both bounds stay 0.
            if (Limits.HasLimit(parameter.ScalarId))
            {
                LimitsRecord record = Limits.GetLimits(parameter.ScalarId);
                if (record != null)
                {
                    record.GetLimit(LimitCheck.LoError, out minimum);
                    record.GetLimit(LimitCheck.HiError, out maximum);
                }
            }
            else
            {
                minimum = parameter.Minimum;
                maximum = parameter.Maximum;
            }

            return ValidateDimension(value, minimum, maximum, parameter.LimitsFlags, out errorMessage);
        }

        // Performs a generic comparison of a value versus a min and max value.  Displays the min and max range in error message
        public virtual string MakeOutOfRangeErrorString(string formatMessage, GeometryParameterDefinition dimension, GeometryPageSettings pageSettings, IVariableDisplay variable)
        {
            //Display the end points exactly as the variable would (convert them to the display range)
            double minimum = 0.0;
            double maximum = 0.0;
            if (Limits.HasLimit(dimension.ScalarId))
            {
                LimitsRecord record = Limits.GetLimits(dimension.ScalarId);
                if (record != null)
                {
                    record.GetLimit(LimitCheck.LoError, out minimum);
                    record.GetLimit(LimitCheck.HiError, out maximum);
                }
            }
            else
            {
                minimum = dimension.Minimum;
                maximum = dimension.Maximum;
            }
            // The placeholders are {0} for the minimum, {1} for the maximum and {2} for the units,
            // all formatted by the variable under the page's preferences. The bounds come from the
            // same place ValidateDimensionWithLimits takes them.
            string displayMinimum = variable.Format(minimum, pageSettings.Preferences, null, true, 0, false);
            string displayMaximum = variable.Format(maximum, pageSettings.Preferences, null, true, 0, false);
            string displayUnits = variable.GetCurrentUnits(pageSettings.Preferences);

            return string.Format(formatMessage, displayMinimum, displayMaximum, displayUnits);
        }

        /// <summary>
        /// Formats the integer material code through the definition's variable and stores the text
        /// in MaterialName; a definition without a variable id leaves the name unchanged.
        /// </summary>
        public void UpdateMaterialName(GeometryParameterDefinition parameterDefinition, int material)
        {
            CheckParameter.ForNull(parameterDefinition);
            if (parameterDefinition.VariableId != Guid.Empty)
            {
                IVariablesHandler handler = VariablesHandler;
                IVariableDisplay variable = handler.GetVariable(parameterDefinition.VariableId);
                CheckParameter.ForNull(variable);
                this.MaterialName = variable.Format((double)material, handler.VariablePreferences, null, false, 0, false);
            }
        }

        // Update Environmental System Name
        public void UpdateEnvironmentalSystemName()
        {
            // Formats the current environmental system code with the definition's variable;
            // OnMiscellaneousChanged calls this when the code changes.
            if (GeometryEnvironmentalSystemDefinition.ScalarId != Guid.Empty)
            {
                IVariablesHandler handler = VariablesHandler;
                IVariableDisplay variable = handler.GetVariable(GeometryEnvironmentalSystemDefinition.VariableId);
                CheckParameter.ForNull(variable);
                this.EnvironmentalSystemName = variable.Format((double)this.GeometryEnvironmentalSystem, handler.VariablePreferences, null, false, 0, false);
            }
        }

        /// <summary>
        /// Manages the object that controls transactions on the scalars
        /// It will set itself and all of its sub objects that are sub object friendly to manage scalars
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get
            {
                lock (key)
                {
                    return _transactionManager;
                }
            }

            set
            {
                lock (key)
                {
                    // Passing the same manager again skips re-hooking the events, but the
                    // sub-objects below are updated in every case.
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        // unhook events
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        // A null value is replaced by a new manager, so the field never becomes
                        // null through this setter.
                        _transactionManager = value ?? new TransactionManager();
                        // Shares the manager's lock object from here on, so locks taken by the
                        // manager and by this geometry exclude each other.
                        this.key = this._transactionManager.Key;

                        // Brings the event manager's transaction state into line with the new
                        // manager's: a manager already in a transaction starts one here, and an
                        // idle manager ends an open one.
                        if (_transactionManager.TransactionActive && !Events.TransactionActive)
                        {
                            this.Events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && Events.TransactionActive)
                        {
                            this.Events.EndTransaction();
                        }
                        // hook up events
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // people may be calling in after the manager has been removed so always set the sub objects
                    SetTransactionManagerSubObjects(_transactionManager);
                }//lock (key)
            }
        }

        /// <summary>
        /// Passes the manager on to the scalar pool; overrides can include any other transactional
        /// objects a derived geometry owns.
        /// </summary>
        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            if (_scalars != null)
            {
                _scalars.TransactionManager = manager;
            }
        }

        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

        /// <summary>
        /// Copies the contents of the passed in geometry to itself
        /// </summary>
        /// <param name="sourceObject">Geometry to copy from</param>
        public virtual void CopyFrom(object sourceObject)
        {
            // Copies every scalar of the source pool into this pool, so dimensions, factors and
            // settings all come across without being recalculated.
            lock (key)
            {
                CheckParameter.ForNull(sourceObject);
                RheologyGeometry source = sourceObject as RheologyGeometry;
                CheckParameter.ForNull(source);

                if (source != null)
                {
                    try
                    {
                        // Cloning is set for the duration of the copy so GeometryChanged ignores
                        // the events the copy raises; the finally clears it even when the copy
                        // throws.
                        Cloning = true;

                        source.ScalarPool.CopyScalarsTo(this.ScalarPool);
                    }
                    finally
                    {
                        Cloning = false;
                    }
                }

                // Refreshes the what-if copy from the copied dimensions.
                CacheDimensions();
            }//lock (key)
        }
        
        /// <summary>
        /// Rebuilds state after the pool has read its scalars. The cached bucket references are
        /// dropped first so the getters resolve the new buckets, and events are connected only
        /// after recalculation, so the SampleVolume write does not reach MiscellaneousChanged.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Read scalars
            _scalars.FastRead(reader, log, o);

            // Scalars already read
            _dimensionsBucket = null;
            _factorsBucket = null;
            // Make sure defaults are up to date
            UpdateDefaults(thisVersion);

            // Cache dimensions
            CacheDimensions();

            // Make sure any calculations are current
            this.CalculateAndStoreFactors();
            
            // In case bucket objects where destroyed then recreated
            ConnectBucketEvents();

            // Updates any showing defaults that may have been impacted by new 
            // defaults from upper class updates
            UpdateShowDefaults();

            // Update version if necessary
            if (thisVersion < Version)
            {
                // A record older than the current format keeps its stored version; for example, a
                // version 2 record gives CreatedVersion 2, while a version 3 record keeps the
                // value read from its scalars.
                CreatedVersion = thisVersion;
            }
        }

        /// <summary>
        /// Writes the pool as its own entity and records that entity's id under the ScalarPool
        /// field of this geometry's entity.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Write out Scalars
            EntityId? scalarPoolEntityId = _scalars.Write(writer, context);
            writer.WriteField(entityId, Fields.ScalarPool, scalarPoolEntityId);
        }

        // Object type id used when serializing geometries
        private short ObjectTypeId { get { return 10497; } }

        /// <summary>
        /// Version
        /// </summary>
        public byte Version { get { return 3; } }

        /// <summary>
        /// Discards the current pool and creates an empty one tied to the current transaction
        /// manager before reading. Content is read only when the helper's PreRead succeeds, and
        /// that status is returned.
        /// </summary>
        public virtual bool Read (BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                DisposeScalarPool();

                // The new pool takes the current manager, so transactions carry on across a read.
                _scalars = new ScalarPool(ScalarBucketIdsInstrument.Geometry) { TransactionManager = TransactionManager };

                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int length;
                bool status = helper.PreRead(out thisVersion, out length);
                if (status)
                {
                    FastReadContent(reader, log, thisVersion, o);
                    helper.PostRead();
                }
                return status;
            }//lock (key)
        }
        /// <summary>
        /// Write 
        /// </summary>
        /// <param name="writer">the writer to use</param>
        /// <param name="context">context for this write - usually a Data Set</param>
        /// <param name="entityIdToUse">if not passed or passed null, tthe entity Id is generated</param>
        /// <param name="elementKeyword">The Id of the object when writing to a EAV dataobject - valid only of the context is for an EAV database</param>
        /// <returns>the entity Id for this data</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Read and Write both use the same ObjectTypeId and Version, so changing either
                // affects how stored geometries are identified when they are read back.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }//lock (key)
        }


              
        /// <summary>
        /// Return a (read/write) copy of the geometry using the clone method of IGeometry
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();

        #region Interface Methods
        /// <summary>
        /// Returns a list of definitions for the various user interface wizard pages
        /// Text, alignment, identity, dimensions, limits, etc.
        /// </summary>
        public abstract ReadOnlyCollection<GeometryPageDefinition> GetWizardPages();

        /// <summary>
        /// Access to the dimension definitions for this geometry
        /// </summary>
        public abstract ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions();

        public abstract string GetDefaultName(CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler, CalroVex.CommonComponents.Variables.IVariablePreferences preferences);

        public virtual string GetDefaultNotes(CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler, CalroVex.CommonComponents.Variables.IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This function gets the Type Image based on new geometry types.
        /// </summary>
        public abstract System.Drawing.Icon TypeImage { get; }
        
        /// <summary>
        /// This method returns the Active Type Image based on geometry type
        /// </summary>
        public virtual System.Drawing.Icon TypeImageActive
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// This method returns the Calibrating Type Image based on geometry type
        /// </summary>
        public virtual System.Drawing.Icon TypeImageCalibrating
        {
            get
            {
                return null;
            }
        }

        public abstract string XAMLFileNameExperiment { get; }
        public abstract string XAMLFileNameGeometry { get; }

        /// <summary>
        /// Is the value editable in this view type?
        /// </summary>
        /// <param name="guid">Id of the parameter to check</param>
        /// <param name="viewType">View type of the tests checking this</param>
        /// <returns></returns>
        public virtual bool ValueEditableInView(Guid guid, int viewType)
        {
            // View types 1 and 2 allow any value IsValueEditable accepts, and view type 3 allows
            // only values editable after a run. Every other view type, including 0, returns false
            // in this base implementation.
            lock (key)
            {
                if (IsValueEditable(guid))
                {
                    // Wizard/Edit can be edited while no run
                    if (viewType == 2)
                    {
                        return true;
                    }
                    // Broken Geometry?? We could have an instrument error that would put software 
                    // in a state where one could edit after run..
                    if (viewType == 3)
                    {
                        return this.IsValueEditableAfterRun(guid);
                    }
                    // Geometry tab and simple-step geometry wizard (view type 1) - every editable value
                    if (viewType == 1)
                    {
                        return true;
                    }
                }
                return false;
            }//lock (key)
        }

        /// <summary>
        /// Dimensions and a fixed set of extra values are editable. The listed ids include inertia,
        /// compliance, gap temperature compensation, backoff distance and notes; calculated
        /// constants such as the stress constant are not.
        /// </summary>
        public virtual bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                // Check Dimensions
                ReadOnlyCollection<GeometryParameterDefinition> dimensions = this.GetDimensionDefinitions();
                if (this.IsDimension(guid, dimensions))
                {
                    return true;
                }

                // Check extra non-dimensional values
                if (guid == RheologyGeometry.BackoffDistanceDefinition.ScalarId ||
                    guid == LocalGapTemperatureCompensationDefinition.ScalarId ||
                    guid == GapTemperatureCompensationEnabledDefinition.ScalarId ||
                    guid == GeometryThermalCompModeDefinition.ScalarId ||
                    guid == LocalInertiaDefinition.ScalarId ||
                    guid == LocalComplianceDefinition.ScalarId ||
                    guid == LocalLowerComplianceDefinition.ScalarId || 
                    guid == RheologyGeometry.StressConstantFactorDefinition.ScalarId ||
                    guid == ScalarIds.Notes)
                {
                    return true;
                }

                return false;
            }
        }

        public virtual bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        public virtual bool IsValueEditableAfterRun(Guid guid)
        {
            return false;
        }

        public virtual void UpdateDefaultConstants()
        {
            // Derive from geometry if default constants a change supported
        }

        /// <summary>
        /// For each after-run-editable scalar that changed, appends a line with its display name,
        /// its value in the backup geometry and the units to the notes. Notes are written only
        /// once, at the end.
        /// </summary>
        public void GeometryChanged(MultipleEventArgs e, IGeometry backupGeometry)
        {
            string notes = this.Notes;
            bool isAddingToNotes = false;
            foreach (var evt in e)
            {
                Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(evt);

                // Events raised while CopyFrom sets Cloning are skipped, so copying a geometry
                // adds nothing to its notes.
                if ((id != Guid.Empty) && !Cloning)
                {
                    if (this.IsValueEditableAfterRun(id))
                    {
                        ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(id);
                        IVariableDisplay variable = VariablesManager.Instance.FindVariable(definition.VariableId);
                        if ((variable != null) && (backupGeometry != null))
                        {
                            IVariablePreferences preferences = VariablePreferences;
                            string originalValueString = string.Format(Resources.OriginalGeometryValue, variable.GetCurrentName(preferences));
                            // We still get lots of back trace events where we've already added the string and it's just updating the value.
                            if (!notes.Contains(originalValueString))
                            {
                                RheologyGeometry backupRheologyGeometry = backupGeometry as RheologyGeometry;
                                CheckParameter.ForNull(backupRheologyGeometry);
                                if (backupRheologyGeometry != null)
                                {
                                    string valueString = variable.Format(backupRheologyGeometry.ScalarPool[id].GetDouble(), preferences, null, false, 0, false);
                                    string unitsString = variable.GetCurrentUnits(preferences);

                                    // only add this if we've added changes and it's not the first value
                                    if (notes.Length > 0)
                                    {
                                        // Separates entries: notes "abc" gain "\r\n" and then the
                                        // label and value, while empty notes start directly with
                                        // the label.
                                        notes += "\r\n";
                                    }

                                    notes += originalValueString + valueString;
                                    if (!string.IsNullOrEmpty(unitsString))
                                    {
                                        notes += " " + unitsString;
                                    }
                                }
                                // Set even if the backup could not be cast, in which case the
                                // final assignment writes the notes back unchanged.
                                isAddingToNotes = true;
                            }
                        }
                    }
                }
            }

            if (isAddingToNotes)
            {
                this.Notes = notes;
            }
        }

        #endregion

        #region ITransactable and ITransactioManager Members

        /// <summary>
        /// These calls go straight to the current manager, which the constructor always assigns.
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        #endregion

        #region IScalarsPrint Members

        public override string ToString()
        {
            return ToString(FileExportDetails.Headings.ToString(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A format starting with the None name gives an empty string. The separator is a comma
        /// when the format contains the Comma name, and a tab otherwise. Notes are included only
        /// for a format starting with HeadingsAndNotes.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Check for empty format
            if (format.StartsWith(FileExportDetails.None.ToString()))
            {
                return string.Empty;
            }
            
            // For example, a format holding both HeadingsAndNotes and the Comma name gives "name
            // label,name\r\nnotes label,notes\r\n".
            char separator = (format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t');

            StringBuilder stringBuilder = new StringBuilder();

            // List geometry name
            stringBuilder.Append(Resources.GeometryName);
            stringBuilder.Append(separator);
            stringBuilder.Append(Name);
            // List geometry notes
            if (format.StartsWith(FileExportDetails.HeadingsAndNotes.ToString()))
            {
                stringBuilder.Append("\r\n");
                stringBuilder.Append(Resources.GeometryNotes);
                stringBuilder.Append(separator);
                stringBuilder.Append(Notes);
            }

            // The output always ends with a line break, so several geometries can be appended one
            // after another.
            stringBuilder.Append("\r\n");

            return stringBuilder.ToString();
        }

        //List of scalars that should be printed in addition to the default list
        public virtual List<Guid> ScalarsMustPrint { get { return new List<Guid>(); } }

        public virtual List<Guid> ScalarsMustNotPrint { get { return new List<Guid>(); } }

        public virtual List<Utils.ScalarNameReplacement> ScalarNameReplacements { get { return new List<Utils.ScalarNameReplacement>(); } }
        #endregion IScalarsPrint Members        
        /// <summary>
        /// Converts a radian measurement of angle to arc seconds
        /// </summary>
        /// <param name="radians">Radians angle measurement to use</param>
        /// <returns>Angle in arc seconds</returns>
        public static double RadiansToSeconds(double radians)
        {
            // One radian is 648000/π, about 206264.8 arc seconds; SecondsToRadians divides by the
            // same constant, so 206264.8 seconds gives about 1 radian.
            return radians * SecondsPerRadian;
        }

        /// <summary>
        /// Converts an arc seconds measurement of angle to radians
        /// </summary>
        /// <param name="seconds">Arc seconds angle measurement to use</param>
        /// <returns>Angle in radians</returns>
        public static double SecondsToRadians(double seconds)
        {
            return seconds / SecondsPerRadian;
        }

        /// <summary>
        /// Sets the bucket with the parameter's default value
        /// </summary>
        /// <param name="bucket">Scalar bucket to modify.</param>
        /// <param name="parameter">Parameter containing default value and ScalarId to set.</param>
        protected void SetDefaultValue(ScalarBucket bucket, GeometryParameterDefinition parameter)
        {
            bucket[parameter.ScalarId].SetValue(parameter.DefaultValue);
        }

        /// <summary>
        /// The 1e-35 tolerance treats only values this close to 0 as zero, so 1e-30 counts as
        /// nonzero. NaN also counts as nonzero, because the comparison with NaN is false.
        /// </summary>
        public static bool ValueZero(double value)
        {
            return Math.Abs(value) < 1e-35;
        }

        /// <summary>
        /// Reports a failure only when CheckValue finds a problem and one of the branches below
        /// confirms it; a flagged value that no branch rejects is accepted with an empty message.
        /// </summary>
        protected bool ValidateDimension(double value, double min, double max, LimitsRecord.LimitsFlags flags, out string errorMessage)
        {
            LimitCheck result = LimitsRecord.CheckValue(value, min, max, (uint)flags);

            if (result != LimitCheck.None)
            {
                // When min and max are equal, the limit names an exact value. With LimitRequired
                // set, any other value fails; otherwise only a value below the limit fails, and
                // one above it is accepted.
                if (ValuesEqual(min, max))
                {
                    // Not in range, exact value: Enter {0}
                    if (!(value - min).IsZeroish() && ((flags & LimitsRecord.LimitsFlags.LimitRequired) != 0))
                    {
                        errorMessage = Resources.EnterNumberRange;
                        return false;
                    }

                    // The message reads "greater than" when the GreaterThan flag is set and
                    // "greater than or equal" when it is not.
                    if (value < min)
                    {
                        // Not in range, below min: Enter a number greater than {0}
                        errorMessage = ((flags & LimitsRecord.LimitsFlags.GreaterThan) != 0 ? Resources.EnterNumberGreaterThanValue : Resources.EnterNumberGreaterThanOrEqualRange);
                        return false;
                    }
                }
                else
                {
                    // Not in range, min and max out: Enter a number greater than {0}
                    // Not in range, min and max out: Enter a number from {0} to {1}
                    if (!(((flags & LimitsRecord.LimitsFlags.GreaterThan) != 0) ? (value > min) : (value >= min)) || (value > max))
                    {
                        // With GreaterThan the minimum itself fails: min 0, max 0.15 and value 0
                        // give EnterNumberRangeWithGreaterThan. Without the flag, 0.2 fails only
                        // because it exceeds 0.15. A NaN always fails, because the lower-bound
                        // test is false.
                        errorMessage = ((flags & LimitsRecord.LimitsFlags.GreaterThan) != 0 ? Resources.EnterNumberRangeWithGreaterThan : Resources.EnterNumberRange);
                        return false;
                    }
                }

            } // result != LimitCheck.None

            errorMessage = string.Empty;
            return true;
        }



        /// <summary>
        /// These three comparisons use the same 1e-35 margin as ValueZero; for example,
        /// ValueGreaterThan(1e-36, 0) is false.
        /// </summary>
        public static bool ValuesEqual(double value1, double value2)
        {
            return Math.Abs(value1 - value2) < 1e-35;
        }

        public static bool ValueGreaterThan(double value1, double value2)
        {
            return value1 - value2 > 1e-35;
        }

        public static bool ValueLessThan(double value1, double value2)
        {
            return value1 - value2 < -1e-35;
        }

        #region ISage Geometry Compatibility Methods

        // Copies the value, if that scalarID is specified to only edit stuff after a run that is the wrong instrument mode for what is being edited.
        public void CopyValueIfNotChangeable(IGeometry geometry, Guid guid)
        {
            // Asks with view type 0. In the base ValueEditableInView that type matches no branch,
            // so unless it is overridden the scalar is always taken from the other geometry.
            lock (key)
            {
                if (!this.ValueEditableInView(guid, 0))
                {
                    RheologyGeometry rheologyGeometry = geometry as RheologyGeometry;
                    CheckParameter.ForNull(rheologyGeometry);
                    if (rheologyGeometry != null)
                    {
                        // Assigns the pool entry for that id from the other geometry's pool.
                        _scalars[guid] = rheologyGeometry._scalars[guid];
                    }
                }
            }//lock (key)
        }

        public bool InEngineeringMode
        {
            get
            {
                return MainApp.App.UserLevel == UserLevels.Engineering;
            }
        }

        public bool IsScalarEditable(Guid id, int viewType)
        {
            lock (key)
            {
                return this.ValueEditableInView(id, viewType);
            }
        }

        /// <summary>
        /// Puts the value into a disposable clone of the dimensions and checks only the whole set;
        /// this check does not apply per-value limits.
        /// </summary>
        public bool IsValueInRange(Guid id, double value, out string errorMessage)
        {
            lock (key)
            {
                using (ScalarBucket dimensions = this.GetDimensions())
                {
                    dimensions[id].SetValue(value);

                    return ValidateDimensions(dimensions, out errorMessage);
                }
            }
        }

        public void SetValue(Guid scalarId, double value)
        {
            ScalarPool[scalarId].SetValue(value);
        }

        public void SetValue(Guid scalarId, string value)
        {
            ScalarPool[scalarId].SetValue((string)value);
        }

        public bool HasLimit(Guid scalarId)
        {
            return Limits.HasLimit(scalarId);
        }

        public LimitsRecord GetLimits(Guid scalarId)
        {
            return Limits.GetLimits(scalarId);
        }

        /// <summary>
        /// Only a change to the sample's Poisson's ratio is taken over, and it goes through the
        /// PoissonsRatio setter, which also recalculates the factors.
        /// </summary>
        public void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalarPool)
        {
            if (scalarId == ScalarIds.SamplePoissonsRatio)
            {
                this.PoissonsRatio = scalarPool[scalarId].GetDouble();
            }
        }

        /// <summary>
        /// Compares scalar pools; a geometry of any other type never matches.
        /// </summary>
        public bool Matches(IGeometry geometry)
        {
            RheologyGeometry rheologyGeometry = geometry as RheologyGeometry;
            if (rheologyGeometry != null)
            {
                return this.ScalarsMatch(this._scalars, rheologyGeometry._scalars);
            }
            return false;
        }

        /// <summary>
        /// Compares the main buckets and then the child buckets pairwise by list position, so both
        /// pools must list their child buckets in the same order. A null pool on either side means
        /// no match.
        /// </summary>
        private bool ScalarsMatch(ScalarPool scalarPool1, ScalarPool scalarPool2)
        {
            bool scalarsMatch = true;

            if ((scalarPool1 != null) && (scalarPool2 != null))
            {
                if (this.ScalarsMatch(scalarPool1.MainBucket, scalarPool2.MainBucket))
                {
                    List<ScalarBucket> childBuckets = scalarPool1.GetChildBuckets(scalarPool1.MainBucket);
                    List<ScalarBucket> storedChildBuckets = scalarPool2.GetChildBuckets(scalarPool2.MainBucket);

                    // Ensure lists are same size
                    if (childBuckets.Count == storedChildBuckets.Count)
                    {
                        for (int bucketIndex = 0; bucketIndex < childBuckets.Count; bucketIndex++)
                        {
                            if (!this.ScalarsMatch(childBuckets[bucketIndex], storedChildBuckets[bucketIndex]))
                            {
                                scalarsMatch = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        scalarsMatch = false;
                    }
                }
                else
                {
                    scalarsMatch = false;
                }
            }
            else
            {
                scalarsMatch = false;
            }

            return scalarsMatch;
        }

        /// <summary>
        /// Walks only the second bucket's scalars: strings are compared exactly and everything else
        /// with DoubleRange.AreValuesEqual. A null second bucket matches.
        /// </summary>
        private bool ScalarsMatch(ScalarBucket scalarBucket1, ScalarBucket scalarBucket2)
        {
            bool foundDifference = false;
            if (scalarBucket2 != null)
            {
                foreach (Scalar scalar2 in scalarBucket2)
                {
                    if (scalarBucket1.Contains(scalar2.Id))
                    {
                        Scalar scalar = scalarBucket1[scalar2.Id];

                        if (scalar.StorageType == ValueStorageType.String)
                        {
                            if (scalar.GetString() != scalar2.GetString())
                            {
                                foundDifference = true;
                                break;
                            }
                        }
                        else
                        {
                            if (!DoubleRange.AreValuesEqual(scalar.GetDouble(), scalar2.GetDouble()))
                            {
                                foundDifference = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // The walk stops at the first id missing from the first bucket, and that
                        // alone does not count as a difference.
                        break;
                    }
                }
            }
            return !foundDifference;
        }
        #endregion

        #region IDisposableGeometry

        ITransactionManager IGeometryTransaction.TransactionManager
        {
            get { return _transactionManager; }
            // Has the same logic as the public TransactionManager setter, except that this getter
            // takes no lock; a change to one needs the same change in the other.
            set
            {
                lock (key)
                {
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        // unhook events
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        _transactionManager = value ?? new TransactionManager();
                        this.key = this._transactionManager.Key;

                        if (_transactionManager.TransactionActive && !Events.TransactionActive)
                        {
                            this.Events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && Events.TransactionActive)
                        {
                            this.Events.EndTransaction();
                        }
                        // hook up events
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // people may be calling in after the manager has been removed so always set the sub objects
                    SetTransactionManagerSubObjects(_transactionManager);
                }//lock (key)
            }
        }

        TransactedEventsManager IGeometryTransaction.Events { get { return Events; } }
        #endregion

        #region IGeometryParameters
        public virtual string GeometryTypeLabel { get { return "Unknown"; } }

        public virtual CalroVex.Common.RenmeDor.IParameterInformationList GetGeometryParameters(IGeometryParametersHelperBase geometryHelper, CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            // Hands the pool, the geometry type and the derived classes' dimension, optional
            // parameter and constant lists to RheologyFileGeometryParameters to build the
            // parameter list.
            return new RheologyFileGeometryParameters().GetGeometryParameters(ScalarPool, Type, DimensionScalars, AdditionalOptionalParameters, AdditionalConstants, geometryHelper, exportModes, dataExportFieldByScalarIdByBucketIdContainer);
        }

        public virtual CalroVex.Common.RenmeDor.IParameterInformationList GetNumericGeometryDimensionParameters(CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // Only dimension scalars that also have a definition are exported; for example, a
            // DimensionScalars entry with no matching definition is dropped.
            IReadOnlyCollection<Guid> idsToInclude = GetDimensionDefinitions().Select(d => d.ScalarId).ToList();

            return new RheologyFileGeometryParameters().GetNumericGeometryDimensionParameters(ScalarPool, new List<GeometryDimensionInformation>(DimensionScalars.Where(d => idsToInclude.Contains(d.ScalarId))), exportModes);
        }

        protected virtual List<GeometryDimensionInformation> DimensionScalars { get { return new List<GeometryDimensionInformation>(); } }

        protected virtual List<OptionalParameter> AdditionalOptionalParameters { get { return new List<OptionalParameter>(); } }

        /// <summary>
        /// Lists dimension ids first and then optional parameter ids, keeping duplicates; the base
        /// lists are empty, so the result is empty unless a derived class overrides them.
        /// </summary>
        public List<Guid> GetAllGeometryParamScalarIds()
        {
            List<Guid> allParams = new List<Guid>();
            allParams.AddRange(DimensionScalars.Select(ds => ds.ScalarId));
            allParams.AddRange(AdditionalOptionalParameters.Select(param => param.ParameterId));
            
            return allParams;
        }

        protected virtual List<GeometryDimensionInformation> AdditionalConstants { get { return new List<GeometryDimensionInformation>(); } }
        #endregion

        #region IDisposable

        /// <summary>
        /// Do not make this method virtual!
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived classes shouldn't and *can't* override this this method.
        /// their code should be within the if(disposing) block
        /// </summary>
        public void Dispose(bool disposing)
        {
            // With disposing true, releases the pool and its buckets, the two local buckets and
            // the limits, and detaches from the transaction manager so it no longer calls back
            // into this object.
            if (disposing)
            {
                DisposeScalarPool();
                if (_localDimensions != null)
                    _localDimensions.Dispose();

                if (LocalFactors != null)
                    LocalFactors.Dispose();

                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }

                if (_limits != null)
                {
                    _limits.Dispose();
                    _limits = null;
                }
            }
        }



        /// <summary>
        /// Detaches events first, while the buckets are still reachable, then disposes each child
        /// bucket and then the pool. Setting the pool to null makes the bucket getters return null
        /// afterwards.
        /// </summary>
        private void DisposeScalarPool()
        {
            DisconnectBucketEvents();

            if (DimensionsBucket != null)
            {
                DimensionsBucket.Dispose();
            }

            if (FactorsBucket != null)
            {
                FactorsBucket.Dispose();
            }

            if (MiscellaneousBucket != null) 
            {
                MiscellaneousBucket.Dispose();
            }

            if (_scalars != null)
                _scalars.Dispose();

            _scalars = null;
        }

        /// <summary>
        /// Hooks the pool, the dimensions bucket and the miscellaneous bucket; the constructor
        /// calls it once, and FastReadContent calls it again because a read replaces the pool.
        /// </summary>
        private void ConnectBucketEvents()
        {
            // Connect buckets to events
            this._scalars.Events.OnChanged += new EventHandler<MultipleEventArgs>(ScalarChanged);
            this.DimensionsBucket.Events.OnChanged += new EventHandler<MultipleEventArgs>(DimensionChanged);
            this.MiscellaneousBucket.Events.OnChanged += MiscellaneousChanged;
        }

        /// <summary>
        /// Each unsubscription checks for null first, so this is harmless after the pool has
        /// already been released.
        /// </summary>
        private void DisconnectBucketEvents()
        {
            if (this._scalars != null)
            {
                if (this._scalars.Events != null)
                {
                    // Disconnect buckets from events
                    this._scalars.Events.OnChanged -= new EventHandler<MultipleEventArgs>(ScalarChanged);
                }
                if ((this.DimensionsBucket != null) && (this.DimensionsBucket.Events != null))
                    this.DimensionsBucket.Events.OnChanged -= new EventHandler<MultipleEventArgs>(DimensionChanged);

                if ((this.MiscellaneousBucket != null) && (this.MiscellaneousBucket.Events != null))
                    this.MiscellaneousBucket.Events.OnChanged -= MiscellaneousChanged;
            }
        }

        #endregion

        #region IGeometryScalarsExtended

        public virtual GeometryCalcType CalcType
        {
            get 
            {
                switch (this.Type)
                {

                    // Every geometry type listed here is treated as a linear (force) geometry. All other
                    // types, including those added later, fall to `Shear`.
                    case GeometryType.ForceLinearBendingBeam :
                    case GeometryType.ForceLinearCantilever  :
                    case GeometryType.ForceLinearCantilever3Point  :
                    case GeometryType.ForceLinearCantilever3PointSx  :
                    case GeometryType.ForceLinearCompressionClamps:
                    case GeometryType.ForceLinearCompressionPlatenHeldInPlace  :
                    case GeometryType.ForceLinearCompressionPlatenSphericalJoint  :
                    case GeometryType.ForceLinearExtensionPlatenSphericalJoint:
                    case GeometryType.ForceLinearMultipleCantilevers:
                    case GeometryType.ForceLinearSingleCantileverWithFixture:
                    case GeometryType.ForceLinearTensionClamps  :
                    case GeometryType.ForceLinearTensionConstSsrOriginal:
                    case GeometryType.ForceLinearTensionConstSsrVaryingCrossSection  :
                    case GeometryType.ForceLinearTensionInitSsrOriginal:
                    case GeometryType.ForceLinearTensionInitSsrVaryingCrossSection:
                        return GeometryCalcType.Linear; 

                    default: return GeometryCalcType.Shear;
                }
            }
        }

        /// <summary>
        /// Not virtual, so a derived override of CalcType does not change this result; the two
        /// lists differ as the comment inside the switch describes.
        /// </summary>
        public GeometryCalcType CalcTypeStrict
        {
            get 
            {
                // SEE ALSO - USE INTERFACE POINT ID CHECK - IsBendingBeam() instead of using this.  It is better!
                switch (this.Type)
                {
                    // This list is narrower than the one in `CalcType`. Bending beam, three-point
                    // and multiple-cantilever types count as `Shear` here.
                    case GeometryType.ForceLinearCantilever :
                    case GeometryType.ForceLinearCompressionClamps:
                    case GeometryType.ForceLinearCompressionPlatenHeldInPlace:
                    case GeometryType.ForceLinearCompressionPlatenSphericalJoint:
                    case GeometryType.ForceLinearExtensionPlatenSphericalJoint:
                    case GeometryType.ForceLinearSingleCantileverWithFixture:
                    case GeometryType.ForceLinearTensionClamps:
                    case GeometryType.ForceLinearTensionConstSsrOriginal:
                    case GeometryType.ForceLinearTensionConstSsrVaryingCrossSection:
                    case GeometryType.ForceLinearTensionInitSsrOriginal:
                    case GeometryType.ForceLinearTensionInitSsrVaryingCrossSection :
                            return GeometryCalcType.Linear; 

                    default: return GeometryCalcType.Shear;
                }
            }
        }

        /// <summary>
        /// These seven ids are the ones derived from dimensions in the base class; inertia, mass,
        /// compliance and the other user-entered constants are not counted as calculated.
        /// </summary>
        public virtual bool IsCalculated(Guid scalarId)
        {
            //override these in child classes
            return (scalarId == RheologyScalarIds.StressConstant ||
                scalarId == RheologyScalarIds.StrainConstant ||
                scalarId == RheologyScalarIds.NormalForceFactor ||
                scalarId == RheologyScalarIds.FluidDensityFactor ||
                scalarId == RheologyScalarIds.LinearStressConstant ||
                scalarId == RheologyScalarIds.LinearStrainConstant ||
                scalarId == RheologyScalarIds.SampleVolume);
        }

        #endregion IGeometryScalarsExtended

        /// <summary>
        /// Raises a change event with no scalar id through Events, for derived classes whose change
        /// is not a single scalar edit.
        /// </summary>
        protected void OnGeometryChanged()
        {
            Events.Changed(new GeometryChangedEventArgs());
        }

        /// <summary>
        /// Returns NaN when the area is within 1e-35 of zero or the gap is not above zero by more
        /// than 1e-35, so a zero gap never reaches the division.
        /// </summary>
        protected static double CalculateDielectricConstant(double area, double gap)
        {
            if (ValueZero(area) || !ValueGreaterThan(gap, 0.0))
            {
                return double.NaN;
            }

            // For example, a gap of 1e-3 over an area of 3.14e-4 gives about 3.18.
            return gap / area;
        }
    }
}
