/*
 * Abstract base for cup-and-bob geometries. It keeps cup diameter, bob diameter, bob length and
 * gap as dimension scalars behind properties that lock `key`. It turns those dimensions into
 * strain, stress, fluid-density and normal-force factors, and it estimates a sample volume by
 * picking one of three formulas from the bob kind the subclass reports. Subclasses supply the bob
 * type, its name, the dimensions wizard page and the three bob-kind tests. A dimension change that
 * carries the bob-type scalar resets the stress constant factor and the show flags, and a change
 * to the stress constant factor recalculates and stores the factors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Resources = CalroVex.CommonComponents.RheologyGeneral.Properties.Resources;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public abstract class ConcentricCylinders : GeometryWithMaterialFinish
    {
        protected const double ShaftRadius = 0.004;
        /// <summary>
        /// Taking the third value as the default, the default bob diameter (0.028) is smaller than
        /// the default cup diameter (0.030), as ValidateDimensions and the factor calculation
        /// require.
        /// </summary>
        protected static GeometryParameterDefinition BaseCupDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryCupDiameter, 0.002, 0.200, 0.030);
        protected static GeometryParameterDefinition BaseBobDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryBobDiameter, 0.002, 0.200, 0.028);
        protected static GeometryParameterDefinition BaseBobLengthDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryBobLength, 0.001, 0.100, 0.042);
        /// <summary>
        /// Unlike the other definitions, the gap takes an extra identifier, and its range reaches
        /// below zero (-0.020).
        /// </summary>
        protected static GeometryParameterDefinition BaseGapDimension = new GeometryParameterDefinition(RheologyScalarIds.Gap,
            RheologyVariableConstants.ConeTruncation, -0.020, 0.050, 0.000);

        public abstract GeometryParameterDefinition BobTypeDimension { get; }

        /// <summary>
        /// The implicit numbering already gives Searle the value 5, so the explicit value only pins
        /// it. BobTypeForExport writes these member names out, so renaming a member changes
        /// exported text.
        /// </summary>
        protected enum CommonBobType
        {
            DIN,
            Recessed,
            Vane,
            Other,
            RecessedEnd,
            Searle = 5,
        };
        protected abstract CommonBobType BobType { get; }
        protected abstract string BobTypeName { get; }

        protected abstract IGeometryPage GetDimensionsPage();
        protected abstract bool IsDINBob(ScalarBucket dimensions);
        protected abstract bool IsRecessedEndBob(ScalarBucket dimensions);
        protected abstract bool IsVaneBob(ScalarBucket dimensions);

        /// <summary>
        /// Every dimension property reads or writes its scalar inside `lock (this.key)`, so a read
        /// never overlaps a write made through another property.
        /// </summary>
        public override double Gap
        {
            get
            {
                lock (this.key)
                {
                    return (GetDimension(GapDimension.ScalarId));
                }
            }
            set
            {
                lock (this.key)
                {
                    SetDimension(GapDimension.ScalarId, value);
                }
            }
        }
        public double BobDiameter
        {
            get
            {
                lock (this.key)
                {
                    return (GetDimension(BobDiameterDimension.ScalarId));
                }
            }
            set
            {
                lock (this.key)
                {
                    SetDimension(BobDiameterDimension.ScalarId, value);
                }
            }
        }
        /// <summary>
        /// The getter calls BobDiameter, which takes the same lock again. Monitor locks are
        /// re-entrant on the owning thread, so this nesting does not deadlock.
        /// </summary>
        public double BobRadius
        {
            get
            {
                lock (this.key)
                {
                    return (BobDiameter / 2);
                }
            }
        }
        public double CupDiameter
        {
            get
            {
                lock (this.key)
                {
                    return (GetDimension(CupDiameterDimension.ScalarId));
                }
            }
            set
            {
                lock (this.key)
                {
                    SetDimension(CupDiameterDimension.ScalarId, value);
                }
            }
        }
        public double CupRadius
        {
            get
            {
                lock (this.key)
                {
                    return (CupDiameter / 2);
                }
            }
        }
        public double BobLength
        {
            get
            {
                lock (this.key)
                {
                    return (GetDimension(BobLengthDimension.ScalarId));
                }
            }
            set
            {
                lock (this.key)
                {
                    SetDimension(BobLengthDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// The flag is stored as a miscellaneous scalar, and any value that ValueZero does not
        /// treat as zero reads back as true.
        /// </summary>
        public bool ShowGap
        {
            get { return !RheologyGeometry.ValueZero(this.GetMiscellaneous(RheologyScalarIds.ShowGap)); }
            set { this.SetMiscellaneous(RheologyScalarIds.ShowGap, value); }
        }

        public bool EnableGap
        {
            get { return !RheologyGeometry.ValueZero(this.GetMiscellaneous(RheologyScalarIds.EnableGap)); }
            set { this.SetMiscellaneous(RheologyScalarIds.EnableGap, value); }
        }

        public override Guid GapDimensionId
        {
            get { return (GapDimension.ScalarId); }
        }

        /// <summary>
        /// `new` hides an inherited static member of the same name. Code that names the base type's
        /// member still gets the base definition, not this one.
        /// </summary>
        public new static GeometryParameterDefinition CupDiameterDimension
        {
            get { return (BaseCupDiameterDimension); }
        }

        public new static GeometryParameterDefinition BobDiameterDimension
        {
            get { return (BaseBobDiameterDimension); }
        }

        public new static GeometryParameterDefinition BobLengthDimension
        {
            get { return (BaseBobLengthDimension); }
        }

        public new static GeometryParameterDefinition GapDimension
        {
            get { return (BaseGapDimension); }
        }

        /// <summary>
        /// Formats SampleVolume with the current variable preferences and inserts the number and
        /// its units into the MinimumSampleVolume resource text.
        /// </summary>
        public override string SampleVolumeDisplayText
        {
            get
            {
                // Create the sample volume message
                IVariableDisplay display = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                string value = display.Format(this.SampleVolume, RheologyGeometry.VariablePreferences, null, false, 0, false);
                string units = display.GetCurrentUnits(RheologyGeometry.VariablePreferences, null);
                string message = string.Format(CultureInfo.CurrentCulture, Resources.MinimumSampleVolume, value, units);
                return message;
            }
        }

        public static Icon Icon
        {
            get { return (Resources.concentricCylinder); }
        }

        /// <summary>
        /// Only Recessed and Vane bobs get their own icon. Every other bob type, RecessedEnd
        /// included, falls through to the general concentric cylinder icon.
        /// </summary>
        public override Icon TypeImage
        {
            get
            {
                lock (this.key)
                {
                    switch (this.BobType)
                    {
                        case CommonBobType.Recessed:
                            return (Resources.recessedEndCylinder);
                        case CommonBobType.Vane:
                            return (Resources.vanedRotor);
                        default:
                            return (Icon);
                    }
                }
            }
        }

        public virtual string BobTypeForExport
        {
            get { return (this.BobType.ToString()); }
        }

        /// <summary>
        /// Concentric Cylinder constructor.
        /// </summary>
        protected ConcentricCylinders()
        {
            // SetDefaults reads the abstract BobType during base construction. The subclass
            // override therefore runs before the subclass constructor body, so it must not depend
            // on fields that body sets.
            this.SetDefaults();
        }

        /// <summary>
        /// The wizard shows pages in this order: dimensions, then constants, then name and notes.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (this.key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();
                pages.Add(new GeometryPageDefinition(GetDimensionsPage(),
                    Resources.WizardDimensionsTitle, Resources.WizardDimensionsDescription));
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        private void SetDefaults()
        {
            this.Notes = string.Empty;
            this.SetShowDefaults();
        }
        private void SetShowDefaults()
        {
            this.ShowGap = false;
            // Only a DIN bob gets the gap disabled; every other bob type enables it.
            this.EnableGap = !(this.BobType == CommonBobType.DIN);
            this.ShowStressConstantFactor = true;
            this.ShowCompliance = false;
            this.ShowGapTemperatureCompensation = false;
            this.ShowGeometryThermalCompMode = false;
            this.ShowSurfaceFinish = false;
            this.ShowDisposable = false;
        }

        /// <summary>
        /// The base defaults are applied first so that the concentric cylinder flags set afterwards
        /// override any flag both set.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            this.SetShowDefaults();
        }

        /// <summary>
        /// Dimensions are read from the supplied bucket, not from the current properties, so a
        /// candidate set of dimensions can be turned into factors. Diameters are halved to radii
        /// before the shared calculation.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // Calculate the geometry factors
            double cupRadius = ((SuperValue)dimensions[CupDiameterDimension.ScalarId]).GetDouble() / 2;
            double bobRadius = ((SuperValue)dimensions[BobDiameterDimension.ScalarId]).GetDouble() / 2;
            double bobLength = ((SuperValue)dimensions[BobLengthDimension.ScalarId]).GetDouble();
            ScalarBucket scalars = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            this.CalculateConcentricCylinderFactors(bobRadius, cupRadius, bobLength, scalars);
            return (scalars);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins: bob radius zero, then bob length
        /// zero, and only if both pass, cup radius zero, then bob not smaller than cup. A reason of
        /// 0 means valid; on any failure the three calculated factors become NaN.
        /// </summary>
        protected void CalculateConcentricCylinderFactors(double bobRadius, double cupRadius, double bobLength,
            ScalarBucket factors)
        {
            CheckParameter.ForNull(factors, null);
            int invalidGeometryReason = 0;
            if (RheologyGeometry.ValueZero(bobRadius))
            {
                invalidGeometryReason = InvalidGeometryBobDiameterIsZero;
            }
            else if (RheologyGeometry.ValueZero(bobLength))
            {
                invalidGeometryReason = InvalidGeometryBobLengthIsZero;
            }
            if (invalidGeometryReason == 0)
            {
                if (RheologyGeometry.ValueZero(cupRadius))
                {
                    invalidGeometryReason = InvalidGeometryCupDiameterIsZero;
                }
                else if ((RheologyGeometry.ValuesEqual(cupRadius, bobRadius)) || (bobRadius > cupRadius))
                {
                    invalidGeometryReason = InvalidGeometryBobBiggerThanCup;
                }
            }
            if (invalidGeometryReason == 0)
            {
                // Worked example with the defaults: cup radius 0.015, bob radius 0.014, length
                // 0.042. Radius difference is 0.000029 and radius sum 0.000421, so the strain
                // constant is about 14.52. The rotational part is about 2.33e-8, so the stress
                // constant is about 18088, or about 16444 after dividing by a DIN factor of 1.1.
                double radiusDifference = ((cupRadius * cupRadius) - (bobRadius * bobRadius));
                double radiusSum = ((cupRadius * cupRadius) + (bobRadius * bobRadius));
                double rotationalPart = (4.0 * Math.PI * bobLength * cupRadius * cupRadius * bobRadius * bobRadius);
                ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue((radiusSum / radiusDifference));
                ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(((radiusSum / rotationalPart) / this.StressConstantFactor));
                // Because the bob radius is below the cup radius, this logarithm is negative,
                // which makes extraPart negative.
                double logFraction = Math.Log(bobRadius / cupRadius);
                {
                    double mainPart =
                        ((3.0 * cupRadius * cupRadius) - (bobRadius * bobRadius)) /
                        (4.0 * cupRadius * cupRadius);
                    double extraPart = ((cupRadius * cupRadius) * logFraction) / radiusDifference;
                    // The final density factor equals densityFactor × rotationalPart /
                    // radiusDifference; rotationalPart is non-zero because the checks above
                    // rejected a zero bob radius or length.
                    double densityFactor = ((mainPart + extraPart) * (-bobRadius * bobRadius)) / 2.0;
                    ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor])
                        .SetValue(densityFactor / ((radiusDifference) / rotationalPart));
                }
            }
            else
            {
                ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
                ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
                ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(double.NaN);
            }
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(1d);
            // NormalForceFactor is set to 1 on both the valid and the invalid path, and the reason
            // is stored even when it is 0.
            this.InvalidGeometryReason = invalidGeometryReason;
        }

        /// <summary>
        /// Bob kinds are tested in the order DIN, recessed end, vane, so the first matching test
        /// picks the formula. The result stays NaN when none matches.
        /// </summary>
        protected override double CalculateSampleVolume()
        {
            lock (this.key)
            {
                double volume = double.NaN;
                if (this.IsDINBob(this.DimensionsBucket))
                {
                    volume = this.CalculateDinSampleVolume();
                }
                else if (this.IsRecessedEndBob(this.DimensionsBucket))
                {
                    volume = this.CalculateRecessedEndSampleVolume();
                }
                else if (this.IsVaneBob(this.DimensionsBucket))
                {
                    volume = this.CalculateVaneSampleVolume();
                }
                return (volume);
            }
        }

        /// <summary>
        /// Radii and lengths are scaled by the bob radius. When the ratios come out near 3
        /// (length), 1 (gap plus extra) and 1.0847 (cup), the result is the fixed 8.17 × r³.
        /// Otherwise the in-cup annulus, the gap cylinder and the shaft term are added and the bob
        /// end term is subtracted, all scaled by r³.
        /// </summary>
        protected double CalculateDinSampleVolume()
        {
            double cupRadiusMM = CupRadius;
            double bobRadiusMM = BobRadius;
            double bobLengthMM = BobLength;
            double extraMM = bobRadiusMM / Math.Tan(1.0471975);
            double gapDistanceMM = Gap + extraMM;
            double Z_RR = bobLengthMM / bobRadiusMM;
            double Z_HR = gapDistanceMM / bobRadiusMM; // Volume Gap / radius
            double Z_UR = cupRadiusMM / bobRadiusMM;
            double cube = bobRadiusMM * bobRadiusMM * bobRadiusMM;
            if (Z_RR.EqualishTo(3.0) && Z_HR.EqualishTo(1.0) && Z_UR.EqualishTo(1.0847)) // Constants
            {
                return (8.17 * cube);
            }
            double inCupPartVolume = cube * Z_RR * Math.PI * (Z_UR * Z_UR - 1);
            double inGapPartVolume = cube * Z_HR * Math.PI * Z_UR * Z_UR;
            double bobNegativeVolume = cube * Math.PI / (3 * Math.Tan(1.0471975));
            double shaftVolume = cube * Math.PI * (Z_UR * Z_UR - .09);
            double sampleVolumeMM3 = inCupPartVolume + inGapPartVolume + shaftVolume - bobNegativeVolume;
            return (sampleVolumeMM3);
        }

        /// <summary>
        /// The volume is a cup-radius cylinder over bob length plus gap, minus the bob cylinder.
        /// With the defaults and a zero gap this gives π × 0.042 × 0.000029 ≈ 3.83e-6 in cubed
        /// dimension units.
        /// </summary>
        protected double CalculateRecessedEndSampleVolume()
        {
            double cupRadiusMM = CupRadius;
            double bobRadiusMM = BobRadius;
            double bobLengthMM = BobLength;
            double gapDistanceMM = Gap;
            double bobVolumeMM3 = Math.PI * bobRadiusMM * bobRadiusMM * (bobLengthMM);
            double totalVolumeMM3 = Math.PI * (cupRadiusMM * cupRadiusMM * (bobLengthMM + gapDistanceMM));
            double sampleVolumeMM3 = totalVolumeMM3 - bobVolumeMM3;
            return (sampleVolumeMM3);
        }

        /// <summary>
        /// The volume is the full cup-radius cylinder over bob length plus gap, with no bob volume
        /// removed. Subclasses may override this.
        /// </summary>
        protected virtual double CalculateVaneSampleVolume()
        {
            double cupRadiusMM = CupRadius;
            double bobLengthMM = BobLength;
            double gapDistanceMM = Gap;
            double sampleVolumeMM3 = Math.PI * (cupRadiusMM * cupRadiusMM * (bobLengthMM + gapDistanceMM));
            return (sampleVolumeMM3);
        }

        /// <summary>
        /// Equal diameters also fail, because the test is `&gt;=`. When IgnoreValidateDimension is
        /// set, the method returns true with an empty message without reading the bucket.
        /// </summary>
        public override bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)
        {
            lock (this.key)
            {
                CheckParameter.ForNull(dimensions, null);
                // Return false if the cup radius is smaller or equal to bob radius
                bool valid = true;
                errorMessage = string.Empty;
                if (!this.IgnoreValidateDimension)
                {
                    double cupDiameter = ((SuperValue)dimensions[CupDiameterDimension.ScalarId]).GetDouble();
                    double bobDiameter = ((SuperValue)dimensions[BobDiameterDimension.ScalarId]).GetDouble();
                    if (bobDiameter >= cupDiameter)
                    {
                        valid = false;
                        errorMessage = Resources.CupDiameterWrong;
                    }
                }
                return valid;
            }
        }

        /// <summary>
        /// The format receives, in order, the bob type name, the environmental system name, the
        /// material name and the serial number text as placeholders 0 to 3.
        /// </summary>
        public string GetDefaultName(string format)
        {
            lock (this.key)
            {
                string name = string.Format(CultureInfo.CurrentCulture, format, this.BobTypeName, this.EnvironmentalSystemName,
                    this.MaterialName, this.SerialNumberText);
                return (name);
            }
        }

        /// <summary>
        /// While Cloning is set nothing is reset, so a copy keeps the stress constant factor and
        /// show flags it was given.
        /// </summary>
        protected virtual void OnBobTypeChanged()
        {
            if (!this.Cloning)
            {
                this.SetStressConstantFactor();
                this.UpdateShowDefaults();
            }
        }

        /// <summary>
        /// Because the stress constant is divided by this factor, a DIN bob's stress constant comes
        /// out about 9% lower than for any other bob with the same dimensions.
        /// </summary>
        protected virtual void SetStressConstantFactor()
        {
            this.StressConstantFactor = this.IsDINBob(this.DimensionsBucket) ? 1.1 : 1.0;
        }

        /// <summary>
        /// The base handling runs first. Only the stress constant factor scalar triggers a
        /// recalculation, since it is the one miscellaneous value
        /// CalculateConcentricCylinderFactors uses.
        /// </summary>
        protected override void OnMiscellaneousChanged(Guid scalarId)
        {
            base.OnMiscellaneousChanged(scalarId);
            if (scalarId == RheologyGeometry.StressConstantFactorDefinition.ScalarId)
            {
                this.CalculateAndStoreFactors();
            }
        }

        /// <summary>
        /// All per-scalar handling and the base handler run inside one transaction on this
        /// geometry. Event entries that yield an empty GUID are skipped.
        /// </summary>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs oneArgs in e)
                {
                    Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(oneArgs);
                    if (scalarId != Guid.Empty)
                    {
                        OnDimensionChanged(scalarId);
                    }
                }
                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// This is a per-scalar hook for subclasses; here it reacts only to the bob-type dimension.
        /// </summary>
        protected virtual void OnDimensionChanged(Guid scalarId)
        {
            if (scalarId == this.BobTypeDimension.ScalarId)
            {
                this.OnBobTypeChanged();
            }
        }

        /// <summary>
        /// The list is built fresh on each read, in the order bob diameter, bob length, cup
        /// diameter, gap, backoff distance. The gap and backoff entries are created without a
        /// display name resource.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                return new List<GeometryDimensionInformation>
                       {
                           GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobDiameter,
                               Resources.BobDiameter, Geometry.BobDiameter),
                           GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobLength,
                               Resources.BobLength, Geometry.BobLength),
                           GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryCupDiameter,
                               Resources.CupDiameter, Geometry.CupDiameter),
                           GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap,
                               Geometry.Gap),
                           GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance,
                               Geometry.LoadingGap),
                       };
            }
        }
    }
}
