/*
 * Extends a material-bearing geometry with a surface-finish setting and its visibility flag, both
 * kept as miscellaneous scalars of the base geometry and accessed under lock on key. The two list
 * properties extend the lists from the base class, so each level of the hierarchy appends its own
 * entries to the export dimensions and optional parameters. IsARGeometry classifies the instrument
 * type for callers.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
  using System.Collections.Generic;
  using CalroVex.Common.DataExportSchema;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

  public abstract class GeometryWithMaterialFinish : GeometryWithMaterial
  {
    /// <summary>
    /// Stored as a double scalar. The getter casts back to int, which truncates a fractional stored
    /// value, so 2.7 reads as 2. The scalar id comes from the virtual SurfaceFinishDefinition, so
    /// an override changes where the value is stored.
    /// </summary>
    public virtual int SurfaceFinish
    {
      get
      {
        lock (this.key)
        {
          return (int)GetMiscellaneous(SurfaceFinishDefinition.ScalarId);
        }
      }

      set
      {
        lock (this.key)
        {
          SetMiscellaneous(SurfaceFinishDefinition.ScalarId, (double)value);
        }
      }
    }

    /// <summary>
    /// By De Morgan, this is true when InstrumentType is DHR_ArCE, Fire or
    /// DHR_ArCE_with_BinsModuleNotRTSS, or has the raw value 1049, 1050 or 1051. Any other type
    /// gives false.
    /// </summary>
    public bool IsARGeometry =>
      !(InstrumentType != InstrumentType.DHR_ArCE &&
        InstrumentType != InstrumentType.Fire &&
        InstrumentType != InstrumentType.DHR_ArCE_with_BinsModuleNotRTSS &&
        (int)InstrumentType != 1049 &&
        (int)InstrumentType != 1050) ||
      (int)InstrumentType == 1051;

    /// <summary>
    /// Any nonzero stored value reads as true. The setter is protected, so only subclasses decide
    /// whether the finish is shown.
    /// </summary>
    public bool ShowSurfaceFinish
    {
      get
      {
        lock (this.key)
        {
          return !ValueZero(this.GetMiscellaneous(RheologyScalarIds.ShowSurfaceFinish));
        }
      }

      protected set
      {
        lock (this.key)
        {
          SetMiscellaneous(RheologyScalarIds.ShowSurfaceFinish, value);
        }
      }
    }

    public virtual GeometryParameterDefinition SurfaceFinishDefinition => _surfaceFinishDefinition;

    protected override List<GeometryDimensionInformation> DimensionScalars
    {
      get
      {
        // Base entries come first and the surface finish is appended after them, so export order
        // runs from base class to derived class.
        var result = base.DimensionScalars;
        result.Add(GeometryDimensionInformation.CreateString(SurfaceFinishDefinition.ScalarId, Geometry.SurfaceFinish));
        return result;
      }
    }

    protected override List<OptionalParameter> AdditionalOptionalParameters
    {
      get
      {
        var result = base.AdditionalOptionalParameters;

        // Pairs the finish value's id with the id of its show flag.
        result.Add(new OptionalParameter()
                   {
                     ParameterId      = SurfaceFinishDefinition.ScalarId,
                     ShowParameterId = RheologyScalarIds.ShowSurfaceFinish
                   });

        return result;
      }
    }

    private readonly GeometryParameterDefinition _surfaceFinishDefinition =
      new GeometryParameterDefinition(RheologyScalarIds.SurfaceFinish,
                                      0.0,
                                      4.0,
                                      0.0);
  }
}
