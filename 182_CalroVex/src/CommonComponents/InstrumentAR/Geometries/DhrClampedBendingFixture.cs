/*
 * Models a clamped bending fixture for the solid rheometer, in either single or dual cantilever
 * mode. Bending type, frame type and clamp type are stored as numeric dimensions and read back
 * through enum properties; frame and clamp types index small size tables. Whenever one of these
 * dimensions or the clamp size changes, OnDimensionChanged keeps clamp type and clamp size
 * consistent, recomputes sample length from the frame and clamp sizes, and updates the geometry
 * Type. The bending mode then selects the multipliers and effective thickness that the base class
 * uses in CalculateFactors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
  public class DhrClampedBendingFixture : DhrBendingFixtureBase, IGeometryFormUpdate
  {
    /// <summary>
    /// Mode, frame, clamp type and clamp size are stored as double scalars in the dimension bucket.
    /// The enum properties below cast them to and from int.
    /// </summary>
    public static GeometryParameterDefinition BendingTypeDimension = new GeometryParameterDefinition(ARScalarIds.ArClampedBendingType, 0.0, 1.0, 0.0);
    public static GeometryParameterDefinition FrameTypeDimension = new GeometryParameterDefinition(ARScalarIds.ArClampedBendingFrame, 0.0, 2.0, 1.0);
    public static GeometryParameterDefinition ClampTypeDimension = new GeometryParameterDefinition(ARScalarIds.ArClampedBendingClamp, 0.0, 0.0, 1.0);
    public static GeometryParameterDefinition ClampSizeDimension = new GeometryParameterDefinition(ARScalarIds.ArClampedBendingClampSize, 0.0, double.MaxValue, 0.0);
    public static GeometryParameterDefinition WidthDimensionClamped = new GeometryParameterDefinition(RheologyScalarIds.Width, 0.0, 0.0125, 0.0125, LimitsRecord.LimitsFlags.Release | LimitsRecord.LimitsFlags.Factory);
    public static GeometryParameterDefinition ThicknessDimensionClamped = new GeometryParameterDefinition(RheologyScalarIds.Thickness, 0.0, 0.007, 0.00125, LimitsRecord.LimitsFlags.Release | LimitsRecord.LimitsFlags.Factory);
    /// <summary>
    /// Registered as limits in the constructor and returned by GetDimensionDefinitions in this
    /// order.
    /// </summary>
    private static readonly GeometryParameterDefinition[] Dimensions = new GeometryParameterDefinition[7]
    {
      SolidSample.LengthDimension,
      WidthDimensionClamped,
      ThicknessDimensionClamped,
      BendingTypeDimension,
      FrameTypeDimension,
      ClampTypeDimension,
      ClampSizeDimension
    };
    /// <summary>
    /// Indexed by frame type in FrameSize and by clamp type in ClampSize.
    /// </summary>
    private static readonly double[] FrameSizes = new double[2]{ 0.0, 0.034 };
    private static readonly double[] ClampSizes = new double[1]{ 0.002 };
    private const double DefaultLength = 0.045;
    private const double DefaultWidth = 0.0125;
    private const double DefaultThickness = 0.0001;

    public static Icon Icon => Resources.ClampedBendingDual;

    public override Icon TypeImage
    {
      get
      {
        // Single cantilever shows its own icon, and every other mode shows the dual icon.
        lock (key)
          return this.BendingType == ClampedBendingType.SingleCantilever ? Resources.ClampedBendingSingle : Resources.ClampedBendingDual;
      }
    }

    public ClampedBendingType BendingType
    {
      get
      {
        // The stored double is truncated toward zero before the enum cast, so a fractional value
        // maps to the lower member.
        lock (key)
          return (ClampedBendingType) (int) this.GetDimension(DhrClampedBendingFixture.BendingTypeDimension.ScalarId);
      }
      set
      {
        lock (key)
          this.SetDimension(DhrClampedBendingFixture.BendingTypeDimension.ScalarId, (double) (int) value);
      }
    }

    public ClampedBendingFrameType FrameType
    {
      get
      {
        lock (key)
          return (ClampedBendingFrameType) (int) this.GetDimension(DhrClampedBendingFixture.FrameTypeDimension.ScalarId);
      }
      set
      {
        lock (key)
          this.SetDimension(DhrClampedBendingFixture.FrameTypeDimension.ScalarId, (double) (int) value);
      }
    }

    public ClampedBendingClampType ClampType
    {
      get
      {
        lock (key)
          return (ClampedBendingClampType) (int) this.GetDimension(DhrClampedBendingFixture.ClampTypeDimension.ScalarId);
      }
      set
      {
        lock (key)
          this.SetDimension(DhrClampedBendingFixture.ClampTypeDimension.ScalarId, (double) (int) value);
      }
    }

    public double FrameSize
    {
      get
      {
        double frameSize = 0.0;
        // Only frame types above Other that fall inside the table give a size. Anything else
        // yields 0, which UpdateEffectiveLength and IsValueEditable treat as a user-sized frame.
        if (this.FrameType > ClampedBendingFrameType.Other && this.FrameType < (ClampedBendingFrameType) DhrClampedBendingFixture.FrameSizes.Length)
          frameSize = DhrClampedBendingFixture.FrameSizes[(int) this.FrameType];
        return frameSize;
      }
    }

    public double ClampSize
    {
      get
      {
        double clampSize = 0.0;
        // A clamp type outside the one-entry table yields 0, so the length formula then subtracts
        // nothing.
        if ((int) this.ClampType >= 0 && this.ClampType < (ClampedBendingClampType) DhrClampedBendingFixture.ClampSizes.Length)
          clampSize = DhrClampedBendingFixture.ClampSizes[(int) this.ClampType];
        return clampSize;
      }
    }

    protected override short ObjectTypeId => 10801;

    public override string XAMLFileNameExperiment
    {
      get
      {
        lock (key)
          return "DhrGeometry-ClampedBending";
      }
    }

    public override string XAMLFileNameGeometry
    {
      get
      {
        lock (key)
          return "DhrGeometry-ClampedBending";
      }
    }

    /// <summary>
    /// Defaults to single cantilever. Clone also starts from this constructor before copying the
    /// source.
    /// </summary>
    public DhrClampedBendingFixture()
      : this(ClampedBendingType.SingleCantilever)
    {
    }

    /// <summary>
    /// The base constructors have already run by this point. The mode is set first because SetType,
    /// and SetDefaults through UpdateEffectiveLength, both read BendingType.
    /// </summary>
    public DhrClampedBendingFixture(ClampedBendingType bendingType)
    {
      this.InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.SolidRheometer;
      this.BendingType = bendingType;
      this.SetType();
      this.AddLimits(DhrClampedBendingFixture.Dimensions);
      this.SetDefaults();
    }

    public static IGeometry Create(
      CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType type)
    {
      // ARClampedBendingTypeSingle maps to enum value 0, and every other geometry type maps to 1.
      return (IGeometry) new DhrClampedBendingFixture((ClampedBendingType) (type != CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType.ARClampedBendingTypeSingle ? 1 : 0));
    }

    /// <summary>
    /// Same form as the base correction, but with factor 12/5 = 2.4 and the dual-mode doubling of
    /// thickness written inline. Example: single mode, ν = 0.5, t = 0.0001 and L = 0.016 give 1 +
    /// 18 × 3.9e-5 / 5 ≈ 1.00014.
    /// </summary>
    protected override double CalculateShearFactor(double thickness, double length) => 1.0 + 12.0 * (1.0 + this.PoissonsRatio) * (this.BendingType == ClampedBendingType.SingleCantilever ? thickness : 2.0 * thickness) * (this.BendingType == ClampedBendingType.SingleCantilever ? thickness : 2.0 * thickness) / (length * length * 5.0);

    /// <summary>
    /// Dual mode uses 12 for strain and 0.75 for stress, against 3 and 3 in single mode.
    /// </summary>
    protected override double GetStrainConstantMultiplier() => this.BendingType == ClampedBendingType.SingleCantilever ? 3.0 : 12.0;

    protected override double GetStressConstantMultiplier() => this.BendingType == ClampedBendingType.SingleCantilever ? 3.0 : 0.75;

    /// <summary>
    /// This is private and separate from the base SetDefaults, so both run. The base one adds
    /// scalars; this one sets the name, sizes and types. Its final step derives length from frame
    /// and clamp sizes, which overwrites the 0.045 just set whenever the frame has a table size.
    /// </summary>
    private void SetDefaults()
    {
      this.Name = Resources.ClampedBendingFixtureType;
      this.Length = 0.045;
      this.Width = 0.0125;
      this.Thickness = 0.0001;
      this.FrameType = ClampedBendingFrameType.Size34;
      this.ClampType = ClampedBendingClampType.Size2;
      this.UpdateEffectiveLength();
    }

    protected override void UpdateShowDefaults()
    {
      base.UpdateShowDefaults();
      this.SetShowDefaults();
    }

    public override string TypeString
    {
      get
      {
        lock (key)
          return Resources.ClampedBendingFixtureType;
      }
    }

    protected override void OnDimensionChanged(MultipleEventArgs e)
    {
      // Every write made while handling the batch, including those from UpdateClampType and
      // UpdateEffectiveLength, happens inside one transaction.
      using (Transaction.On((ITransactionable) this))
      {
        foreach (SingleEventArgs singleEventArgs in (MultipleEventArgs) e)
        {
          if (singleEventArgs is ScalarChangedInBucketEventArgs changedInBucketEventArgs)
          {
            // Only the four fixture-type scalars trigger the follow-up updates. Width, thickness
            // and length changes pass straight to the base handler.
            if (changedInBucketEventArgs.Id == DhrClampedBendingFixture.FrameTypeDimension.ScalarId || changedInBucketEventArgs.Id == DhrClampedBendingFixture.ClampTypeDimension.ScalarId || changedInBucketEventArgs.Id == DhrClampedBendingFixture.BendingTypeDimension.ScalarId || changedInBucketEventArgs.Id == DhrClampedBendingFixture.ClampSizeDimension.ScalarId)
            {
              // A new clamp size snaps to the nearest table size and sets the matching clamp type,
              // while a new clamp type sets the size from the table. Either way the pair is
              // consistent before length is recomputed.
              if (changedInBucketEventArgs.Id == DhrClampedBendingFixture.ClampSizeDimension.ScalarId)
                this.ClampType = (ClampedBendingClampType) this.UpdateClampType(DhrClampedBendingFixture.ClampSizeDimension, DhrClampedBendingFixture.ClampSizes);
              else if (changedInBucketEventArgs.Id == DhrClampedBendingFixture.ClampTypeDimension.ScalarId)
                this.UpdateClampSize((int) this.ClampType, DhrClampedBendingFixture.ClampSizeDimension, DhrClampedBendingFixture.ClampSizes);
              // Runs for every fixture-type change because frame size, clamp size and mode all
              // enter the length formula.
              this.UpdateEffectiveLength();
              if (changedInBucketEventArgs.Id == DhrClampedBendingFixture.BendingTypeDimension.ScalarId)
                this.SetType();
            }
          }
        }
        // Called after the fixture updates, still inside the transaction.
        base.OnDimensionChanged(e);
      }
    }

    private void UpdateEffectiveLength()
    {
      // The "Other" frame (0), or any frame without a table size, keeps whatever length the user
      // entered. Only a standard frame overwrites it.
      if (this.FrameSize <= 0.0)
        return;
      // Single cantilever spans half of the free frame length and dual spans all of it. Example:
      // frame 0.034 and clamp 0.002 give 0.016 for single and 0.032 for dual.
      this.Length = this.BendingType == ClampedBendingType.SingleCantilever ? (this.FrameSize - this.ClampSize) / 2.0 : this.FrameSize - this.ClampSize;
    }

    /// <summary>
    /// Any mode other than single cantilever is recorded as the dual geometry type.
    /// </summary>
    private void SetType() => this.Type = this.BendingType != ClampedBendingType.SingleCantilever ? GeometryType.ARClampedBendingTypeDual : GeometryType.ARClampedBendingTypeSingle;

    public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
    {
      // Wraps the shared static array, so callers cannot change it through the returned
      // collection.
      lock (key)
        return new ReadOnlyCollection<GeometryParameterDefinition>((IList<GeometryParameterDefinition>) DhrClampedBendingFixture.Dimensions);
    }

    public override object Clone()
    {
      lock (key)
      {
        DhrClampedBendingFixture clampedBendingFixture = new DhrClampedBendingFixture();
        // The new fixture starts in single-cantilever mode, and CopyFrom then overwrites it from
        // this instance.
        clampedBendingFixture.CopyFrom((object) this);
        return clampedBendingFixture;
      }
    }

    public override void CopyFrom(object o)
    {
      lock (key)
      {
        // Rejects null and any object that is not a DhrClampedBendingFixture, then copies the base
        // data followed by the DHR-specific data.
        CheckParameter.ForNull(o);
        DhrClampedBendingFixture clampedBendingFixture = o as DhrClampedBendingFixture;
        CheckParameter.ForAsFailure(clampedBendingFixture);
        base.CopyFrom((object) clampedBendingFixture);
        GeometryArHelper.CopyDhrDataFrom((IDhrGeometry) clampedBendingFixture, (IDhrGeometry) this);
      }
    }

    public override string GetDefaultName(
      IVariablesHandler variablesHandler,
      IVariablePreferences preferences)
    {
      lock (key)
        return this.BendingType == ClampedBendingType.SingleCantilever ? Resources.ClampedBendingNameFullSingle : Resources.ClampedBendingNameFullDual;
    }

    public override bool IsValueEditableUserModeExperiment(Guid guid) => false;

    public override bool IsValueEditable(Guid guid)
    {
      lock (key)
      {
        // When the base refuses a value, GeometryArHelper gets a second chance to allow it. When
        // the base allows it, only length can be restricted further.
        bool flag = base.IsValueEditable(guid);
        if (flag)
        {
          // Length can be edited only when the frame has no fixed size. Otherwise
          // UpdateEffectiveLength sets it.
          if (guid == SolidSample.LengthDimension.ScalarId)
            flag = this.FrameSize <= 0.0;
        }
        else
          flag = GeometryArHelper.IsValueEditable(guid);
        return flag;
      }
    }

    /// <summary>
    /// After a run, only width and thickness stay editable.
    /// </summary>
    public override bool IsValueEditableAfterRun(Guid guid) => SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid;

    /// <summary>
    /// Adds the clamp-size scalar to the bucket if it is absent, so the clamp type can be derived
    /// from it.
    /// </summary>
    protected override void UpdateScalars()
    {
      Trace.WriteLine(nameof (DhrClampedBendingFixture) + ".UpdateScalars type " + this.Type.ToString() + " bend " + this.BendingType.ToString());
      if (!this.DimensionsBucket.Contains(ClampSizeDimension.ScalarId))
        this.DimensionsBucket.Add(ClampSizeDimension.ScalarId);
      // Clamp type must be set before the length update, because ClampSize, which
      // UpdateEffectiveLength reads, depends on it.
      this.ClampType = (ClampedBendingClampType) this.UpdateClampType(DhrClampedBendingFixture.ClampSizeDimension, DhrClampedBendingFixture.ClampSizes);
      this.UpdateEffectiveLength();
    }

    /// <summary>
    /// Dual mode doubles thickness, matching the inline expression in CalculateShearFactor.
    /// </summary>
    protected override double GetEffectiveThickness(double thickness) => this.BendingType == ClampedBendingType.SingleCantilever ? thickness : 2.0 * thickness;

    /// <summary>
    /// Frame or clamp type changes can alter the length and whether it is editable, so only those
    /// ask the form to refresh.
    /// </summary>
    public bool RequiresFormUpdate(Guid scalarId) => scalarId == DhrClampedBendingFixture.FrameTypeDimension.ScalarId || scalarId == DhrClampedBendingFixture.ClampTypeDimension.ScalarId;

    /// <summary>
    /// The export list holds the three fixture types as strings, then the sizes, loading gap and
    /// environmental system.
    /// </summary>
    protected override List<GeometryDimensionInformation> DimensionScalars => new List<GeometryDimensionInformation>()
    {
      GeometryDimensionInformation.CreateString(ARScalarIds.ArClampedBendingType, Geometry.ClampedBendingType),
      GeometryDimensionInformation.CreateString(ARScalarIds.ArClampedBendingFrame, Geometry.ClampedBendingFrame),
      GeometryDimensionInformation.CreateString(ARScalarIds.ArClampedBendingClamp, Geometry.ClampedBendingClamp),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Geometry.Length),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Geometry.Width),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Geometry.Thickness),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
      GeometryDimensionInformation.CreateString(ARScalarIds.ARSolidSampleEnvironmentalSystem, Resources.EnvironmentalSystem, Geometry.SolidSampleEnvironmentalSystem)
    };
  }
}
