/*
 * Models the AR high sensitivity pressure cell as a concentric-cylinder geometry whose behaviour
 * depends on a stored bob type: Standard, Vane or Starch. The bob type is kept as a numeric
 * dimension rather than a field. Factor calculation, sample volume, stress constant factor,
 * default inertia, the calibration factor's editability and the form fields all branch on it. The
 * constructor fills in dimensions and defaults through SetDefaults and then turns the gap field
 * off. Writes to shared state run under the inherited lock key, and cloning creates a fresh
 * default instance and overwrites it through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using GeometryType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using Immutable2;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public class ArHighSensitivityPressureCell : ArConcentricCylinders
    {
        /// <summary>
        /// Only value 0 is declared here, while SetDefaults assigns Material the number 2 directly
        /// rather than a member of this enum.
        /// </summary>
        private enum ArHspcConcentricCylindersMaterial
        {
            Titanium = 0,
        }

        /// <summary>
        /// Lengths are in metres; SetDefaults assigns these and the gap cannot later be derived
        /// from the dimensions.
        /// </summary>
        private const double _defaultBobDiameterMeters = 0.025;
        private const double _defaultBobLengthMeters = 0.0375;
        private const double _defaultCupDiameterMeters = 0.027;
        private const double _defaultOperatingGapMeters = 0.004;
        private const double _defaultLoadingGapMeters = 0.004;

        /// <summary>
        /// One default inertia per bob type, selected by SetDefaultInertiaByBobType; Standard and
        /// any unrecognised type use the first.
        /// </summary>
        private const double _defaultInertia = 4.1E-06;
        private const double _defaultVaneInertia = 2.8E-6;
        private const double _defaultStarchInertia = 2.3E-06;
        private const double _defaultStarchCalibrationFactor = 22500.0;

        /// <summary>
        /// Fixed sample volumes returned by CalculateSampleVolume per bob type; the tolerance is
        /// shown alongside them in SampleVolumeDisplayText.
        /// </summary>
        private const double _sampleVolumeDin = 1.3E-005;
        private const double _sampleVolumeVane = 30.0E-006;
        private const double _sampleVolumeStarch = 25.0E-006;
        private const double _sampleVolumeTolerance = 5.0E-007;

        /// <summary>
        /// Only the Standard bob gets a non-unity stress constant factor; Vane and Starch use 1.0.
        /// </summary>
        private const double _defaultStressConstantFactorDin = 1.048;
        private const double _defaultStressConstantFactorVane = 1.0;
        private const double _defaultStressConstantFactorStarch = 1.0;

        /// <summary>
        /// The numeric values are stored as the bob-type dimension and are the integers tested by
        /// AdditionalOptionalParameters, so they must not be renumbered.
        /// </summary>
        public enum ArHighSensitivityPressureCellBobType
        {
            Standard = 0,
            Vane     = 1,
            Starch   = 2,
        }

        /// <summary>
        /// SetDefaults must run first, because it creates the dimension bucket that the bob type
        /// and sizes are stored in.
        /// </summary>
        public ArHighSensitivityPressureCell()
        {
            InstrumentType = InstrumentType.eAR;
            Type = GeometryType.HighSensitivityPressureCell;
            SetDefaults();
            SetHighSensitivityPressureCellShowDefaults();
        }

        /// <summary>
        /// Divides the scaled force by a fixed constant, so for example a normal force of 1.0 gives
        /// 1,000,000 / 49.32491, about 20273.7.
        /// </summary>
        public double CalculatePressure(double normalForce)
        {
            return normalForce * Math.Pow(10, 6) / 49.32491;
        }

        /// <summary>
        /// The type argument is ignored; every call returns a new default cell.
        /// </summary>
        public static IGeometry CreateHSPC(GeometryType type)
        {
            return new ArHighSensitivityPressureCell();
        }

        #region Show

        public override string XAMLFileNameExperiment => "ARGeometry-HighSensitivityPressureCell";
        public override string XAMLFileNameGeometry => "ARGeometry-HighSensitivityPressureCell";

        protected override CommonBobType BobType => CommonBobType.Other;


        public override bool AllowControlNormalForce => true;

        /// <summary>
        /// The calibration factor is editable only while the bob type is Starch; every other case,
        /// including the calibration factor for other bob types, is left to the base rule.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            if ((HighSensitivityPressureCellBobType == ArHighSensitivityPressureCellBobType.Starch)
                    && (guid == StarchCellHelper.CalibrationFactorDimension.ScalarId))
            {
                return true;
            }
            return base.IsValueEditable(guid);
        }
        #endregion Show

        #region Heler methods

        /// <summary>
        /// Standard and Vane bobs use the ordinary concentric-cylinder formulas; Starch takes its
        /// factors from StarchCellHelper. Because the bob type is read back from a numeric
        /// dimension, a value outside 0 to 2 can reach the default branch, which throws.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            switch (HighSensitivityPressureCellBobType)
            {
                case ArHighSensitivityPressureCellBobType.Standard:
                    return base.CalculateFactors(dimensions);

                case ArHighSensitivityPressureCellBobType.Vane:
                    return base.CalculateFactors(dimensions);

                case ArHighSensitivityPressureCellBobType.Starch:
                    return StarchCellHelper.CalculateFactors(dimensions);

                default:
                    throw new Exception("Invalid HSPC bob type given for factor calculation: " + HighSensitivityPressureCellBobType.ToString());
            }
        }

        /// <summary>
        /// Builds a factor bucket whose stress constant is the calibration factor dimension, with
        /// the strain and normal force factors at 1.0.
        /// </summary>
        private ScalarBucket CalculateStarchFactors(ScalarBucket dimensions)
        {
            var calibrationFactor = dimensions[StarchCellHelper.CalibrationFactorDimension.ScalarId].GetDouble();
            var factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            factors[RheologyScalarIds.StrainConstant].SetValue(1.0);
            factors[RheologyScalarIds.StressConstant].SetValue(calibrationFactor);
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(1.0E-15);
            factors[RheologyScalarIds.NormalForceFactor].SetValue(1.0);
            return factors;

        }

        private static readonly GeometryParameterDefinition _hspcBobTypeDimension =
            new GeometryParameterDefinition(ARScalarIds.ARHighSensitivityPressureCellBobType, 0, 2, 0);

        private static readonly GeometryParameterDefinition _localMaterialDefinition =
            new GeometryParameterDefinition(ARScalarIds.ArHspcConcentricCylindersMaterial, 0, 0, 0);

        /// <summary>
        /// The dimension set created for this cell: the concentric-cylinder sizes, plus the starch
        /// calibration factor and the bob type.
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions =
        {
            ConcentricCylinders.BobDiameterDimension,
            ConcentricCylinders.BobLengthDimension,
            ConcentricCylinders.CupDiameterDimension,
            ConcentricCylinders.GapDimension,
            StarchCellHelper.CalibrationFactorDimension,
            _hspcBobTypeDimension
        };

        /// <summary>
        /// The bucket built from LocalDimensions is applied and disposed before the individual
        /// sizes are assigned, so the assignments below replace whatever defaults it carried.
        /// </summary>
        private void SetDefaults()
        {
            Name = Properties.Resources.HighSensitivityPressureCellType;

            var bucket = CreateDefaultDimensions(LocalDimensions);
            SetDimensions(bucket);
            bucket.Dispose();

            BobDiameter = _defaultBobDiameterMeters;
            CupDiameter = _defaultCupDiameterMeters;
            BobLength = _defaultBobLengthMeters;

            Gap = _defaultOperatingGapMeters;

            // Goes through the private setter, so OnBobTypeChanged also runs during construction.
            HighSensitivityPressureCellBobType = ArHighSensitivityPressureCellBobType.Standard;

            Material = 2;

            // Adds the AR-specific scalars before the backoff distance and inertia are set below.
            GeometryArHelper.AddArGeometryScalars(this);

            BackoffDistance = _defaultLoadingGapMeters;

            // Inertia and stress constant factor start at the Standard values, to match the
            // Standard bob type set above.
            this.Inertia = _defaultInertia;
            this.StressConstantFactor = _defaultStressConstantFactorDin;
        }

        /// <summary>
        /// Standard and any unrecognised value fall to the default branch, so they get the same
        /// inertia.
        /// </summary>
        public void SetDefaultInertiaByBobType(ArHighSensitivityPressureCellBobType bobType)
        {
            switch (bobType)
            {
                case ArHighSensitivityPressureCellBobType.Vane:
                    this.Inertia = _defaultVaneInertia;
                    break;
                case ArHighSensitivityPressureCellBobType.Starch:
                    this.Inertia = _defaultStarchInertia;
                    break;
                default:
                    this.Inertia = _defaultInertia;
                    break;
            }
        }

        /// <summary>
        /// Writes the calibration factor into the dimensions: 22500 for Starch, otherwise the
        /// definition's own default. SetCalibrationFactorDefaultByBobType applies the same choice
        /// to the factors instead.
        /// </summary>
        public void SetCalibrationFactorDimensionDefaultByBobType(ArHighSensitivityPressureCellBobType bobType)
        {
            if (bobType == ArHighSensitivityPressureCellBobType.Starch)
            {
                SetDimension(StarchCellHelper.CalibrationFactorDimension.ScalarId, _defaultStarchCalibrationFactor);
            }
            else
            {
                SetDimension(StarchCellHelper.CalibrationFactorDimension.ScalarId, StarchCellHelper.CalibrationFactorDimension.DefaultValue);
            }
        }

        public void SetCalibrationFactorDefaultByBobType(ArHighSensitivityPressureCellBobType bobType)
        {
            if (bobType == ArHighSensitivityPressureCellBobType.Starch)
            {
                this.SetFactor(StarchCellHelper.CalibrationFactorDimension.ScalarId, _defaultStarchCalibrationFactor);
            }
            else
            {
                this.SetFactor(StarchCellHelper.CalibrationFactorDimension.ScalarId, StarchCellHelper.CalibrationFactorDimension.DefaultValue);
            }
        }

        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition => GeometryArHelper.ArHspcEnvironmentalSystemDefinition;

        public override GeometryParameterDefinition BobTypeDimension => _hspcBobTypeDimension;

        /// <summary>
        /// Inserts the material name into the localised full-name pattern.
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
            => string.Format(CultureInfo.CurrentCulture, Properties.Resources.ArHspcNameFull, MaterialName);

        /// <summary>
        /// Any value outside the enum falls back to the Standard volume instead of throwing, unlike
        /// CalculateFactors.
        /// </summary>
        protected override double CalculateSampleVolume()
        {
            switch (HighSensitivityPressureCellBobType)
            {
                case ArHighSensitivityPressureCellBobType.Standard:
                    return _sampleVolumeDin;
                case ArHighSensitivityPressureCellBobType.Vane:
                    return _sampleVolumeVane;
                case ArHighSensitivityPressureCellBobType.Starch:
                    return _sampleVolumeStarch;
                default:
                    return _sampleVolumeDin;
            }
        }

        /// <summary>
        /// Together with EnableGap being false, this keeps the gap at the value set in SetDefaults
        /// rather than recalculating it from bob and cup sizes.
        /// </summary>
        protected override bool AllowSetGapFromDimensions => false;

        /// <summary>
        /// Re-reads the current bob type each time it is called, so a bob type change is reflected
        /// only when this override runs.
        /// </summary>
        protected override void SetStressConstantFactor()
        {
            var stressConstantFactor = GetStressConstantFactorByBobType(HighSensitivityPressureCellBobType);
            this.StressConstantFactor = stressConstantFactor;
        }

        private double GetStressConstantFactorByBobType(ArHighSensitivityPressureCellBobType bobType)
        {
            switch (bobType)
            {
                case ArHighSensitivityPressureCellBobType.Vane: return _defaultStressConstantFactorVane;
                case ArHighSensitivityPressureCellBobType.Starch: return _defaultStressConstantFactorStarch;
                default: return _defaultStressConstantFactorDin;
            }
        }

        /// <summary>
        /// Returns three wizard pages in a fixed order: dimensions, calibration constants, then
        /// name and notes.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            var experimentBuilderPage = new GeometryPageDefinition(GetDimensionsPage(), Resources.WizardDimensionsTitle, Resources.ArHspcDimensionsPageDescription);
            var calibrationPage = GetConstantsPageDefinition();
            var notesPage = GetNameAndNotesPage();

            var pages = new List<GeometryPageDefinition>
            {
                experimentBuilderPage,
                calibrationPage,
                notesPage
            };

            return new ReadOnlyCollection<GeometryPageDefinition>(pages);
        }

        /// <summary>
        /// Formats the current sample volume and the fixed tolerance with the same variable and
        /// preferences, so both appear in the user's current volume units.
        /// </summary>
        public override string SampleVolumeDisplayText
        {
            get
            {
                var sampleVolumeVariable = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                var variablePreferences = RheologyGeometry.VariablePreferences;
                var roundedSampleVolume = sampleVolumeVariable.Format(SampleVolume, variablePreferences);
                var roundedTolerance = sampleVolumeVariable.Format(_sampleVolumeTolerance, variablePreferences);
                var volumeUnits = sampleVolumeVariable.GetCurrentUnits(RheologyGeometry.VariablePreferences);
                var volumeFormat = Resources.ArHspcVolumeRange;

                return string.Format(CultureInfo.CurrentCulture, volumeFormat, roundedSampleVolume, roundedTolerance, volumeUnits);
            }
        }

        protected override string BobTypeName
        {
            get
            {
                // Formats the integer value of LocalBobType through the bob-type variable after
                // checking that the variable exists.
                var bobTypeInfo = ApplicationHelper.VariablesHandler.GetVariable(_hspcBobTypeDimension.VariableId);
                CheckParameter.ForNull(bobTypeInfo, null);
                return bobTypeInfo.Format((Int32)LocalBobType, ApplicationHelper.VariablePreferences);
            }
        }

        /// <summary>
        /// The stored value is the HSPC-specific environmental system; both accessors translate to
        /// and from the instrument's integer code under the lock.
        /// </summary>
        public override int InstrumentEnvironmentalSystem
        {
            get { lock (key) { return (int)GeometryArHelper.ConvertArHspcGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem); } }
            set { lock (key) { GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToArHspcGeometryEnvironmentalSystem(value); } }
        }

        /// <summary>
        /// Identifies this class in serialized data and differs from the one used by
        /// ArTribologyGeometry.
        /// </summary>
        protected override short ObjectTypeId => 0x2A38;

        #endregion Heler methods

        #region ICloneable implementation
        /// <summary>
        ///  Clones this instance.
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                // The new instance runs its own defaults first, and CopyFrom then overwrites them
                // with this cell's values.
                var result = new ArHighSensitivityPressureCell();
                result.CopyFrom(this);
                return result;
            }

        }


        /// <summary>
        /// Sets the contents of this object to be equal to the
        /// given object.
        /// </summary>
        /// <param name="o">The object to copy.</param>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // Rejects null and any object that is not an HSPC; the class adds no fields, so
                // the base copy carries the bob type too, since it is stored as a dimension.
                CheckParameter.ForNull(o, null);
                var hspc = o as ArHighSensitivityPressureCell;
                CheckParameter.ForAsFailure(hspc, null);
                base.CopyFrom(hspc);
            }
        }
        #endregion ICloneable implementation

        /// <summary>
        /// Hides the gap from editing, because the gap is fixed for this cell.
        /// </summary>
        private void SetHighSensitivityPressureCellShowDefaults()
        {
            EnableGap = false;
        }

        public ArHighSensitivityPressureCellBobType HighSensitivityPressureCellBobType
        {
            // The enum is recovered by casting the stored dimension value, so nothing here checks
            // that it is 0, 1 or 2. The setter is private, so outside callers cannot change the
            // bob type through this property.
            get => (ArHighSensitivityPressureCellBobType)GetDimension(_hspcBobTypeDimension.ScalarId);
            private set
            {
                lock (key)
                {
                    // The dimension is written before OnBobTypeChanged runs, so handlers already
                    // read the new type.
                    SetDimension(_hspcBobTypeDimension.ScalarId, (double)value);
                    OnBobTypeChanged();
                }
            }
        }

        /// <summary>
        /// Dimension Scalars for this HSPC 
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Adds the starch calibration factor directly after the backoff distance and drops
                // the disposable entry. If backoff is missing, FindIndex gives -1 and the factor
                // is inserted at the start. If the disposable entry is missing, RemoveAt(-1)
                // throws.
                var dimensions = base.DimensionScalars;

                var backoffIndex = dimensions.FindIndex(x => x.ScalarId == RheologyScalarIds.BackoffDistance);

                dimensions.Insert(backoffIndex + 1,
                    GeometryDimensionInformation.CreateDouble(ARScalarIds.ARGeometryStarchCellCalibrationFactor, Geometry.StarchCellCalibrationFactor));

                var disposableIndex = dimensions.FindIndex(x => x.ScalarId == RheologyGeometry.DisposableDefinition.ScalarId);
                dimensions.RemoveAt(disposableIndex);

                return dimensions;
            }
        }

        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                // A new list is built on every read, so callers may change it without affecting
                // later reads.
                var addlParameters = new List<OptionalParameter>();

                // Add bob diameter dimension from the general form if BobType is set to Standard or Vane (0 or 1)
                addlParameters.Add(new OptionalParameter
                {
                    ParameterId = RheologyScalarIds.GeometryBobDiameter,
                    ShowParameterId = _hspcBobTypeDimension.ScalarId,
                    IsNumeric = true,
                    ValuesToCheck = new[] { (int)ArHighSensitivityPressureCellBobType.Standard, (int)ArHighSensitivityPressureCellBobType.Vane },
                });

                // Add bob length dimension from the general form if BobType is set to Standard or Vane (0 or 1)
                addlParameters.Add(new OptionalParameter
                {
                    ParameterId = RheologyScalarIds.GeometryBobLength,
                    ShowParameterId = _hspcBobTypeDimension.ScalarId,
                    IsNumeric = true,
                    ValuesToCheck = new[] { (int)ArHighSensitivityPressureCellBobType.Standard, (int)ArHighSensitivityPressureCellBobType.Vane },
                });

                // Add cup diameter dimension from the general form if BobType is set to Standard or Vane (0 or 1)
                addlParameters.Add(new OptionalParameter
                {
                    ParameterId = RheologyScalarIds.GeometryCupDiameter,
                    ShowParameterId = _hspcBobTypeDimension.ScalarId,
                    IsNumeric = true,
                    ValuesToCheck = new[] { (int)ArHighSensitivityPressureCellBobType.Standard, (int)ArHighSensitivityPressureCellBobType.Vane },
                });

                // Add starch calibration factor dimension from the general form if BobType is set to Starch (2)
                addlParameters.Add(new OptionalParameter
                {
                    ParameterId = ARScalarIds.ARGeometryStarchCellCalibrationFactor,
                    ShowParameterId = _hspcBobTypeDimension.ScalarId,
                    IsNumeric = true,
                    ValuesToCheck = new[] { (int)ArHighSensitivityPressureCellBobType.Starch },
                });

                return addlParameters;
            }
        }
    }
}
