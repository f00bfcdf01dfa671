/*
 * Computes the constants shared by the DHR bending fixtures. From a sample's thickness, width and
 * length it derives linear strain and stress constants, a fluid density factor and a dielectric
 * constant, and it records a reason code when a needed dimension is zero. Subclasses supply the
 * bending-mode multipliers and the effective thickness, which CalculateFactors and
 * CalculateShearFactor combine. IsValid later reads the stored linear constants and rejects NaN or
 * non-positive values. The clamp helpers either snap a clamp-size dimension to the nearest table
 * entry or set it from a table index, so subclasses can keep the type and size dimensions in step.
 */
using System;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
  public abstract class DhrBendingFixtureBase : ArSolidSample
  {
    /// <summary>
    /// Returns the thickness used in the shear correction. The clamped fixture doubles it in dual
    /// mode.
    /// </summary>
    protected abstract double GetEffectiveThickness(double thickness);

    /// <summary>
    /// Numerator factor of the strain constant in CalculateFactors, chosen by the subclass for its
    /// bending mode.
    /// </summary>
    protected abstract double GetStrainConstantMultiplier();

    /// <summary>
    /// Numerator factor of the stress constant in CalculateFactors.
    /// </summary>
    protected abstract double GetStressConstantMultiplier();

    public override bool FactorsVary
    {
      get
      {
        lock (key)
          return false;
      }
    }

    public override Guid GapDimensionId => Guid.Empty;

    public override bool AllowCalibrateBearingFriction => false;

    public override bool AllowCalibrateCompliance => false;

    public override bool AllowCalibrateInertia => false;

    public override bool AllowRotationalMapping => false;

    /// <summary>
    /// Runs before any subclass constructor, so the AR scalars and linear show defaults exist
    /// before subclasses write their dimensions.
    /// </summary>
    protected DhrBendingFixtureBase()
    {
      this.InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.SolidRheometer;
      this.SetDefaults();
    }

    public override bool IsValid
    {
      get
      {
        // The stress constant is checked first, so when both constants are invalid only the stress
        // reason is reported.
        if (double.IsNaN(this.LinearStressConstant) || this.LinearStressConstant <= 0.0)
        {
          this.InvalidGeometryReason = 7947;
          return false;
        }
        if (!double.IsNaN(this.LinearStrainConstant) && this.LinearStrainConstant > 0.0)
          return true;
        this.InvalidGeometryReason = 7948;
        return false;
      }
    }

    /// <summary>
    /// Each constant needs its own divisors to be nonzero. A zero divisor yields NaN instead of a
    /// division, and the first failing check sets the reason. For example, zero length and zero
    /// width give 7941 from the strain branch, and the stress branch keeps it.
    /// </summary>
    protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
    {
      double thickness = dimensions[SolidSample.ThicknessDimension.ScalarId].GetDouble();
      double width = dimensions[SolidSample.WidthDimension.ScalarId].GetDouble();
      double lengthFromDimensions = this.GetLengthFromDimensions(dimensions);
      double area = thickness * width;
      int reason = 0;
      ScalarBucket scalarBucket = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
      double strainConstant;
      if (!RheologyGeometry.ValueZero(lengthFromDimensions) && !RheologyGeometry.ValueZero(thickness))
      {
        double shearFactor = this.CalculateShearFactor(thickness, lengthFromDimensions);
        // Example with the clamped single-cantilever override, L = 0.016, t = 0.0001 and ν = 0.5:
        // the shear factor is about 1.00014, so 3 × 0.0001 / (1.00014 × 0.000256) ≈ 1.172.
        strainConstant = this.GetStrainConstantMultiplier() * thickness / (shearFactor * lengthFromDimensions * lengthFromDimensions);
      }
      else
      {
        reason = RheologyGeometry.ValueZero(lengthFromDimensions) ? 7941 : 7943;
        strainConstant = double.NaN;
      }
      double stressConstant;
      if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
      {
        // Length appears only in the numerator, so a zero length with nonzero width and thickness
        // gives 0 here, which IsValid then rejects. Example: 3 × 0.016 / (0.0125 × 1e-8) = 3.84e8.
        stressConstant = this.GetStressConstantMultiplier() * lengthFromDimensions / (width * thickness * thickness);
      }
      else
      {
        if (reason == 0)
          reason = RheologyGeometry.ValueZero(width) ? 7942 : 7943;
        stressConstant = double.NaN;
      }
      scalarBucket[RheologyScalarIds.LinearStrainConstant].SetValue(strainConstant);
      scalarBucket[RheologyScalarIds.LinearStressConstant].SetValue(stressConstant);
      // The rotational constants and the normal force factor are stored as NaN; only the linear
      // pair carries values.
      scalarBucket[RheologyScalarIds.StressConstant].SetValue(double.NaN);
      scalarBucket[RheologyScalarIds.StrainConstant].SetValue(double.NaN);
      scalarBucket[RheologyScalarIds.NormalForceFactor].SetValue(double.NaN);
      scalarBucket[RheologyScalarIds.FluidDensityFactor].SetValue(this.CalculateFluidDensityFactor(width, thickness, lengthFromDimensions));
      scalarBucket[RheologyScalarIds.DielectricConstant].SetValue(RheologyGeometry.CalculateDielectricConstant(area, lengthFromDimensions));
      // Written even when it is zero, so a successful calculation clears a reason left by an
      // earlier one.
      this.InvalidGeometryReason = reason;
      return scalarBucket;
    }

    /// <summary>
    /// The sample volume t·w·L multiplied by (t² + w²), then divided by 24.
    /// </summary>
    protected double CalculateFluidDensityFactor(double width, double thickness, double length) => thickness * width * length * (thickness * thickness + width * width) / 24.0;

    protected virtual double CalculateShearFactor(double thickness, double length)
    {
      double effectiveThickness = this.GetEffectiveThickness(thickness);
      // The correction grows with the square of effective thickness over length. For thin, long
      // samples it stays close to 1.
      return 1.0 + 0.6 * (1.0 + this.PoissonsRatio) * effectiveThickness * effectiveThickness / (length * length);
    }

    private void SetDefaults()
    {
      GeometryArHelper.AddArGeometryScalars((RheologyGeometry) this);
      this.SetShowDefaults();
    }

    protected void SetShowDefaults() => GeometryArHelper.SetShowDefaultsLinearGeometry((RheologyGeometry) this, true, true);

    protected override void UpdateShowDefaults()
    {
      base.UpdateShowDefaults();
      this.SetShowDefaults();
    }

    protected override IGeometryPage GetConstantsPage() => GeometryArHelper.GetConstantsPage();

    /// <summary>
    /// DielectricConstant is derived in CalculateFactors, so it counts as calculated in addition to
    /// whatever the base reports.
    /// </summary>
    public override bool IsCalculated(Guid scalarId) => base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;

    /// <summary>
    /// Finds the table entry nearest the current clamp-size dimension, writes that entry back to
    /// the dimension and returns its index. Ties keep the lower index because the comparison is
    /// strict. Example: 0.003 against {0.002} snaps to 0.002 and returns 0.
    /// </summary>
    protected int UpdateClampType(
      GeometryParameterDefinition clampSizeDimension,
      double[] clampSizes)
    {
      double dimension = this.GetDimension(clampSizeDimension.ScalarId);
      int index = -1;
      double bestDifference = -1.0;
      for (int i = 0; i < clampSizes.Length; ++i)
      {
        double difference = Math.Abs(dimension - clampSizes[i]);
        if (index < 0 || difference < bestDifference)
        {
          index = i;
          bestDifference = difference;
        }
      }
      if (index < 0)
        index = 0;
      this.SetDimension(clampSizeDimension.ScalarId, clampSizes[index]);
      return index;
    }

    protected void UpdateClampSize(
      int clampType,
      GeometryParameterDefinition clampSizeDimension,
      double[] clampSizes)
    {
      // An index outside the table leaves the dimension unchanged.
      if (clampType < 0 || clampType >= clampSizes.Length)
        return;
      this.SetDimension(clampSizeDimension.ScalarId, clampSizes[clampType]);
    }
  }
}
