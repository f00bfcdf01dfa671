/*
 * Describes the AR pressure-cell geometry as a concentric-cylinder variant whose behaviour depends
 * on a bob type: Conical, Vane or Starch. The bob type is held as a numeric dimension. The
 * type-specific members read it back to decide which dimensions are editable, how geometry factors
 * are produced, the fixed sample volume, the icon and which settings are shown. The constructor
 * must apply the defaults, which set the bob type to Conical, before the show defaults, because
 * the show defaults read that bob type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

using CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;

using CalroVex.CommonComponents.InstrumentAR.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries {
    public class ArPressureCell : ArConcentricCylinders {
        public enum ArPressureCellBobType {
            Conical,
            Vane,
            Starch
        }
        // ------========######## Class Memeber Variables ########========-------
        #region --------======== Class Member Variables ========-------

        private static readonly ResultsHandler.InstrumentGeneral.GeometryParameterDefinition PressureCellBobTypeDimension = new GeometryParameterDefinition(
           ARScalarIds.ARPressureCellBobType, ARVariableConstants.ARPressureCellBobType,
           0d, 2d,
           0d);

        /// <summary>
        /// The stress constant, strain constant and fluid density factor are user-entered
        /// dimensions here; for a Vane bob they are copied straight into the geometry factors
        /// instead of being computed.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalStressConstantDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.StressConstantDimension, 0d, Double.MaxValue, 20878.1);
        private static readonly GeometryParameterDefinition LocalStrainConstantDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.StrainConstantDimension, 0d, Double.MaxValue, 13.5185);
        private static readonly GeometryParameterDefinition LocalFluidDensityFactorDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.FluidDensityFactorDimension, 1e-18, 1e+18, 0.00000000019315);

        /// <summary>
        /// Lists every dimension the pressure cell stores, whatever the bob type; IsValueEditable
        /// and AdditionalOptionalParameters decide which of them apply to the current bob.
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions = new [] {
            ConcentricCylinders.CupDiameterDimension,
            ConcentricCylinders.BobDiameterDimension,
            ConcentricCylinders.BobLengthDimension,
            ConcentricCylinders.GapDimension,
            PressureCellBobTypeDimension,
            LocalStressConstantDimensionDefinition,
            LocalStrainConstantDimensionDefinition,
            LocalFluidDensityFactorDimensionDefinition,
            StarchCellHelper.CalibrationFactorDimension
        };

        /// <summary>
        /// The default backoff distance and the default gap share the same value, 0.0035.
        /// </summary>
        protected const double DefaultPressureCellBackoffDistance = 0.0035;
        protected const double DefaultPressureCellInertia = 0.000067;
        private const double DefaultCupDiameter = 0.028;
        private const double DefaultBobDiameter = 0.026;
        private const double DefaultBobLength = 0.044;
        private const double DefaultGap = 0.0035;

        #endregion --------======== Class Member Variables ========-------
        // ------========######## Properties ########========-------
        #region --------======== Properties ========-------
        protected override short ObjectTypeId => (short)ObjectTypeIds.GeometryArPressureCell;

        public static Icon Icon => Properties.Resources.PressureCell;

        public override Icon TypeImage
        {
            get
            {
                // Conical falls through to the default pressure-cell icon, so only Starch and Vane
                // get their own images.
                lock (key)
                {
                    return PressureCellBobType switch
                    {
                        ArPressureCellBobType.Starch => Properties.Resources.PressureCellStarch,
                        ArPressureCellBobType.Vane => Properties.Resources.PressureCellVaned,
                        _ => Icon
                    };
                }
            }
        }

        public override String TypeString
        {
            get
            {
                lock (key)
                {
                    return Properties.Resources.PressureCellType;
                }
            }
        }

        public override String XAMLFileNameExperiment => "ARGeometry-PressureCell";

        public override String XAMLFileNameGeometry => "ARGeometry-PressureCell";

        public override GeometryParameterDefinition BobTypeDimension => PressureCellBobTypeDimension;

        protected override CommonBobType BobType => CommonBobType.Searle; // AR IS CONSIDERED "SEARLE"

        /// <summary>
        /// Stops the base class deriving the gap from the cup and bob diameters, so the gap stays
        /// as set, for example the default 0.0035.
        /// </summary>
        protected override bool AllowSetGapFromDimensions => false;

        protected ArPressureCellBobType PressureCellBobType
        {
            get
            {
                // Casts the stored double back to the enum, so a stored 1.0 reads as Vane.
                return (ArPressureCellBobType)GetDimension(PressureCellBobTypeDimension.ScalarId);
            }
            set
            {
                lock (key)
                {
                    // The stored dimension is updated before OnBobTypeChanged runs, so handlers
                    // that read PressureCellBobType see the new value.
                    SetDimension(PressureCellBobTypeDimension.ScalarId, (double)value);
                    OnBobTypeChanged();
                }
            }
        }

        #endregion --------======== Properties ========-------
        // ------========######## Constructors ########========-------
        #region --------======== Constructors ========-------

        public ArPressureCell() {
            InstrumentType = ResultsHandler.InstrumentGeneral.InstrumentType.AR;
            Type = GeometryType.PressureCell;
            // SetDefaults assigns the bob type (Conical), which SetPressureCellShowDefaults then
            // reads to choose the visible settings.
            SetDefaults();
            SetPressureCellShowDefaults();
        }

        #endregion --------======== Constructors ========-------
        // ------========######## Factory Methods ########========-------
        #region --------======== Factory Methods ========-------

        public static IGeometry CreatePressureCell(GeometryType type) {
            // The type argument is ignored; every call returns a fresh default pressure cell.
            return new ArPressureCell();
        }
        #endregion --------======== Factory Methods ========-------
        // ------========######## Public Methods ########========-------
        #region --------======== Public Methods ========-------

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions() {
            lock (key) {
                // Wraps the shared static array in a new read-only view, so callers cannot change
                // the class-wide dimension list.
                return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
            }
        }

        /// <summary>
        /// The gap and the bob type are always editable among the local dimensions; the rest depend
        /// on the bob. Starch allows only the calibration factor, Vane only the three constants,
        /// and Conical only the cup diameter, bob diameter and bob length. Identifiers that are not
        /// local dimensions are left to the base class.
        /// </summary>
        public override Boolean IsValueEditable(Guid guid) {
            if (IsDimension(guid, GetDimensionDefinitions())) {
                if (guid == GapDimension.ScalarId || guid == PressureCellBobTypeDimension.ScalarId) {
                    return true;
                }
                switch (PressureCellBobType) {
                    case ArPressureCellBobType.Starch:
                        return guid == StarchCellHelper.CalibrationFactorDimension.ScalarId;
                    case ArPressureCellBobType.Vane:
                        return guid == LocalStressConstantDimensionDefinition.ScalarId ||
                               guid == LocalStrainConstantDimensionDefinition.ScalarId ||
                               guid == LocalFluidDensityFactorDimensionDefinition.ScalarId;
                    default:
                        return guid == CupDiameterDimension.ScalarId ||
                               guid == BobDiameterDimension.ScalarId ||
                               guid == BobLengthDimension.ScalarId;
                }
            }
            return base.IsValueEditable(guid);
        }


        #endregion --------======== Public Methods ========-------
        // ------========######## Protected Methods ########========-------
        #region --------======== Protected Methods ========-------

        protected override ScalarBucket CalculateFactors(ScalarBucket localDimensions) {
            // Starch factors come from StarchCellHelper, Vane factors are copied from the entered
            // constants, and Conical uses the base concentric-cylinder calculation from the
            // physical dimensions.
            return PressureCellBobType switch
            {
                ArPressureCellBobType.Starch => StarchCellHelper.CalculateFactors(localDimensions),
                ArPressureCellBobType.Vane => CopyVaneFactors(localDimensions),
                _ =>base.CalculateFactors(localDimensions)
            };
        }


        /// <summary>
        /// Builds a fresh GeometryFactors bucket and moves each entered constant to its factor
        /// slot. With the defaults, the stress constant dimension 20878.1 becomes StressConstant
        /// 20878.1, and the strain constant 13.5185 becomes StrainConstant.
        /// </summary>
        private ScalarBucket CopyVaneFactors(ScalarBucket dimensionsToUse) {
            ScalarBucket factorsToTmp = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            factorsToTmp[RheologyScalarIds.StrainConstant].SetValue(dimensionsToUse[LocalStrainConstantDimensionDefinition.ScalarId].GetDouble());
            factorsToTmp[RheologyScalarIds.StressConstant].SetValue(dimensionsToUse[LocalStressConstantDimensionDefinition.ScalarId].GetDouble());
            factorsToTmp[RheologyScalarIds.FluidDensityFactor].SetValue(dimensionsToUse[LocalFluidDensityFactorDimensionDefinition.ScalarId].GetDouble());
            return factorsToTmp;
        }

        protected override double CalculateSampleVolume() {
            // The volume is a fixed value per bob type rather than being computed from the
            // dimensions; Conical and any other value use 9.5e-06.
            return PressureCellBobType switch
            {
                ArPressureCellBobType.Starch => 2.6e-05,
                ArPressureCellBobType.Vane => 2.4e-05,
                _ => 9.5e-06
            };
        }

        protected override void UpdateShowDefaults() {
            // Reapplies the pressure-cell visibility after the base defaults, so the bob-type
            // settings take precedence over them.
            base.UpdateShowDefaults();
            SetPressureCellShowDefaults();
        }

        protected override void OnBobTypeChanged() {
            base.OnBobTypeChanged();
        }

        private void SetPressureCellShowDefaults() {
            // Chooses the visibility set for the current bob type; Conical uses the general
            // SetShowDefaults.
            switch (PressureCellBobType) {
                case ArPressureCellBobType.Starch:
                    SetShowDefaultsStarchRotor();
                    break;
                case ArPressureCellBobType.Vane:
                    SetShowDefaultsVaneRotor();
                    break;
                default:
                    SetShowDefaults();
                    break;
            }
            // Applied after the per-type methods, so the stress constant factor is shown only for
            // a Conical bob, whatever those methods set.
            ShowStressConstantFactor = PressureCellBobType == ArPressureCellBobType.Conical;
            // Bearing friction is shown for every bob type.
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
        }

        private void SetShowDefaultsStarchRotor() {
            // The Starch visibility flags all come from StarchCellHelper, so the starch rotor
            // shares one set of choices with other starch-cell geometries.
            ShowFluidDensityConstant = StarchCellHelper.DoShowFluidDensityConstant;
            ShowEnvironmentalSystem = StarchCellHelper.DoShowEnvironmentalSystem;
            ShowGapTemperatureCompensation = StarchCellHelper.DoShowGapTemperatureCompensation;
            ShowGeometryThermalCompMode = StarchCellHelper.DoShowGeometryThermalCompMode;
            ShowCompliance = StarchCellHelper.DoShowCompliance;
        }

        private void SetShowDefaultsVaneRotor() {
            ShowFluidDensityConstant = true;
            ShowGap = true;
            ShowEnvironmentalSystem = true;
            // Also set afterwards by SetPressureCellShowDefaults, which gives the same false
            // result for a Vane bob.
            ShowStressConstantFactor = false;
        }

        private void SetDefaults() {
            Name = Properties.Resources.PressureCellType; // This is used as a template, other wise if blank, IsConfigured = false.
            // Loads the default value of each listed dimension, including bob type 0 and the vane
            // constants. The temporary bucket is disposed once its values have been applied.
            ScalarBucket LocalDefaultDimensions = CreateDefaultDimensions(LocalDimensions);
            SetDimensions(LocalDefaultDimensions);
            LocalDefaultDimensions.Dispose();

            // The explicit cylinder sizes replace the generic defaults with the pressure-cell
            // values: cup 0.028, bob 0.026, length 0.044 and gap 0.0035.
            BobDiameter = DefaultBobDiameter;
            CupDiameter = DefaultCupDiameter;
            BobLength = DefaultBobLength;
            Gap = DefaultGap;
            // Assigning through the property also raises OnBobTypeChanged.
            PressureCellBobType = ArPressureCellBobType.Conical;

            // The AR geometry scalars are added before the backoff distance and inertia are
            // assigned, so these two pressure-cell values are the ones left in place.
            GeometryArHelper.AddArGeometryScalars(this);
            BackoffDistance = DefaultPressureCellBackoffDistance;
            Inertia = DefaultPressureCellInertia;
        }

        public override String GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences) {
            lock (key) {
                // The default name combines the formatted bob type, environmental system, material
                // and serial number text, using the current culture.
                return String.Format(CultureInfo.CurrentCulture, Properties.Resources.PressureCellNameFull, BobTypeName, EnvironmentalSystemName, MaterialName, SerialNumberText);
            }
        }


        /// <summary>
        /// The pressure cell never reports the base shape classes DIN, recessed-end or vane from
        /// its dimensions; its own bob type enum takes their place.
        /// </summary>
        protected override bool IsDINBob(ScalarBucket dimensions) {
            return false;
        }


        protected override bool IsRecessedEndBob(ScalarBucket dimensions) {
            return false;
        }


        protected override bool IsVaneBob(ScalarBucket dimensions) {
            return false;
        }

        protected override string BobTypeName {
            get {
                // Looks up the display definition for the bob type variable and formats the
                // numeric value, so the name shows that variable's display text rather than the
                // enum identifier.
                IVariableDisplay variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(PressureCellBobTypeDimension.VariableId);
                // Guards against a missing variable display before it is used.
                CheckParameter.ForNull(variableDisplay);
                return variableDisplay.Format(
                   (double)PressureCellBobType, ApplicationHelper.VariablePreferences, null,
                   false, 0, false);
            }
        }

        public override Object Clone() {
            // The new instance is first built with the constructor defaults and then overwritten
            // by CopyFrom with this geometry's state.
            ArPressureCell newGeometry = new ArPressureCell();
            newGeometry.CopyFrom(this);
            return newGeometry;
        }

        public override void CopyFrom(Object o) {
            CheckParameter.ForNull(o);
            // Only another ArPressureCell is accepted; any other object fails the cast check
            // before the base copy runs.
            ArPressureCell other = o as ArPressureCell;
            CheckParameter.ForAsFailure(other);
            base.CopyFrom(other);
        }

        #endregion --------======== Protected Methods ========-------
        // ------========######## Public Interface ########========-------
        #region --------======== Public Interface ========-------
        public override Boolean AllowCalibrateGapTemperatureCompensation => false;

        /// <summary>
        /// Normal force control is allowed for this geometry, while gap temperature compensation
        /// calibration and inertia calibration are not.
        /// </summary>
        public override bool AllowControlNormalForce => true;
        
        public override bool AllowCalibrateInertia => false;
        #endregion --------======== Public Interface ========-------
        // ------========######## Optional Parameters ########========-------
        #region --------======== Optional Parameters ========-------

        protected override List<GeometryDimensionInformation> DimensionScalars {
            get {
                // Builds the dimension list for export with every field for every bob type. Note
                // that the backoff distance entry takes its value from LoadingGap.
                List<GeometryDimensionInformation> toReturn = new List<GeometryDimensionInformation>() {
                    GeometryDimensionInformation.CreateString(ARScalarIds.ARPressureCellBobType, Geometry.PressureCellBobType),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobDiameter, Properties.Resources.BobDiameter, Geometry.BobDiameter),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobLength, Properties.Resources.BobLength, Geometry.BobLength),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryCupDiameter, Properties.Resources.CupDiameter, Geometry.CupDiameter),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Geometry.Gap),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
                    GeometryDimensionInformation.CreateDouble(ARScalarIds.ARGeometryStarchCellCalibrationFactor, Geometry.StarchCellCalibrationFactor),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstantDimension, Geometry.StressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstantDimension, Geometry.StrainConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.FluidDensityFactorDimension, Geometry.FluidDensityFactor),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryMaterial, Geometry.Material),
                    GeometryDimensionInformation.CreateString(ARScalarIds.ARConcentricCylindersMaterial, Geometry.ConcentricCylindersMaterial),
                    GeometryDimensionInformation.CreateString(ARScalarIds.ARConcentricCylindersEnvironmentalSystem, Properties.Resources.EnvironmentalSystem, Geometry.EnvironmentalSystem),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.SurfaceFinish, Geometry.SurfaceFinish),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, Geometry.SerialNumber)
                };
                return toReturn;
            }
        }

        /// <summary>
        /// Each entry shows its parameter only while the bob type value is in ValuesToCheck: the
        /// calibration factor for Starch, the three constants for Vane, and the diameters and
        /// length for Conical. This mirrors IsValueEditable.
        /// </summary>
        protected override List<OptionalParameter> AdditionalOptionalParameters =>
            new List<OptionalParameter> {
                new OptionalParameter {
                    ParameterId = ARScalarIds.ARGeometryStarchCellCalibrationFactor,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new[] {(int)ArPressureCellBobType.Starch}
                } ,
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.StressConstantDimension,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new[] {(int)ArPressureCellBobType.Vane}
                } ,
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.StrainConstantDimension,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new[] {(int)ArPressureCellBobType.Vane}
                },
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.FluidDensityFactorDimension,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new[] {(int)ArPressureCellBobType.Vane}
                },
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.GeometryBobDiameter,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new Int32[] {(int)ArPressureCellBobType.Conical}
                } ,
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.GeometryBobLength,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new Int32[] {(int)ArPressureCellBobType.Conical}
                } ,
                new OptionalParameter {
                    ParameterId = RheologyScalarIds.GeometryCupDiameter,
                    ShowParameterId = ARScalarIds.ARPressureCellBobType,
                    IsNumeric = true,
                    ValuesToCheck = new Int32[] {(int)ArPressureCellBobType.Conical}
                }                
            };

        #endregion --------======== Optional Parameters ========-------

    }
}
