/*
 * Serves as the common base for free bending fixtures. It adds a frame-type dimension whose value
 * indexes a table of frame sizes, sets the default sample size and frame, and lists the dimensions
 * to export. Its constructor runs after the DhrBendingFixtureBase one, so scalars and show
 * defaults exist before these defaults are written.
 */
using System.Collections.Generic;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
  public abstract class DhrFreeBendingFixtureBase : DhrBendingFixtureBase
  {
    /// <summary>
    /// Frame type is stored as a double dimension, and FrameType casts it to and from int.
    /// </summary>
    public static GeometryParameterDefinition FrameTypeDimension = new GeometryParameterDefinition(ARScalarIds.ArFreeBendingFrame, 0.0, 3.0, 1.0);
    public static GeometryParameterDefinition ClampTypeDimension = new GeometryParameterDefinition(ARScalarIds.ArFreeBendingClamp, 0.0, 0.0, 0.0);
    public static GeometryParameterDefinition ClampSizeDimension = new GeometryParameterDefinition(ARScalarIds.ArFreeBendingClampSize, 0.0, double.MaxValue, 0.0);
    /// <summary>
    /// Indexed by FreeBendingFrameType in FrameSize.
    /// </summary>
    private static readonly double[] FrameSizes = new double[4]
    {
      0.0,
      0.01,
      0.025,
      0.04
    };
    private const double DefaultLength = 0.045;
    private const double DefaultWidth = 0.0125;
    private const double DefaultThickness = 0.0001;

    public FreeBendingFrameType FrameType
    {
      get
      {
        lock (key)
          return (FreeBendingFrameType) (int) this.GetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId);
      }
      set
      {
        lock (key)
          this.SetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId, (double) (int) value);
      }
    }

    public double FrameSize
    {
      get
      {
        double num = 0.0;
        // Only frame types above Other that fall inside the four-entry table give a size; every
        // other value yields 0.
        if (this.FrameType > FreeBendingFrameType.Other && this.FrameType < (FreeBendingFrameType) DhrFreeBendingFixtureBase.FrameSizes.Length)
          num = DhrFreeBendingFixtureBase.FrameSizes[(int) this.FrameType];
        return num;
      }
    }

    protected DhrFreeBendingFixtureBase()
    {
      this.InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.SolidRheometer;
      this.SetDefaults();
    }

    /// <summary>
    /// Private and separate from the base SetDefaults, which has already run by now. It sets the
    /// default sample size and makes Size25 the default frame.
    /// </summary>
    private void SetDefaults()
    {
      this.Length = 0.045;
      this.Width = 0.0125;
      this.Thickness = 0.0001;
      this.FrameType = FreeBendingFrameType.Size25;
    }

    /// <summary>
    /// Exports sizes, loading gap and environmental system, with no fixture-type entries.
    /// </summary>
    protected override List<GeometryDimensionInformation> DimensionScalars => new List<GeometryDimensionInformation>()
    {
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Geometry.Length),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Geometry.Width),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Geometry.Thickness),
      GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
      GeometryDimensionInformation.CreateString(ARScalarIds.ARSolidSampleEnvironmentalSystem, Resources.EnvironmentalSystem, Geometry.SolidSampleEnvironmentalSystem)
    };
  }
}
