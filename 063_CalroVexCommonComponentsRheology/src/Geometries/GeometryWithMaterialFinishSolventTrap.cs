/*
 * Adds a solvent-trap on/off setting and its visibility flag on top of the surface-finish
 * geometry, again as miscellaneous scalars. The on/off value is stored as 1.0 or 0.0 and is
 * described by a static definition shared by all instances. The overridden list properties append
 * the solvent trap after the entries added by GeometryWithMaterialFinish and its base classes.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
  using System.Collections.Generic;
  using CalroVex.Common.DataExportSchema;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.CommonComponents.RheologyGeneral.Properties;

  public abstract class GeometryWithMaterialFinishSolventTrap : GeometryWithMaterialFinish
  {
    public bool SolventTrap
    {
      // Any nonzero stored value counts as true; writing stores exactly 1.0 or 0.0.
      get { return !this.GetMiscellaneousIsZero(SolventTrapDefinition.ScalarId); }
      set { this.SetMiscellaneous(SolventTrapDefinition.ScalarId, value ? 1.0 : 0.0); }
    }

    public bool ShowSolventTrap
    {
      get
      {
        lock (this.key)
        {
          return !ValueZero(this.GetMiscellaneous(RheologyScalarIds.ShowSolventTrap));
        }
      }

      protected set
      {
        lock (this.key)
        {
          SetMiscellaneous(RheologyScalarIds.ShowSolventTrap, value);
        }
      }
    }

    /// <summary>
    /// Empty string when the trap is off, otherwise the localized resource text, so callers can
    /// concatenate it without a check.
    /// </summary>
    public string SolventTrapText => SolventTrap ? Resources.SolventTrapText : "";

    protected override List<GeometryDimensionInformation> DimensionScalars
    {
      get
      {
        var result = base.DimensionScalars;
        // Uses the same scalar id as SolventTrapDefinition and is appended after the base and
        // surface-finish entries.
        result.Add(GeometryDimensionInformation.CreateBoolean(RheologyScalarIds.SolventTrap, Geometry.SolventTrap));
        return result;
      }
    }

    protected override List<OptionalParameter> AdditionalOptionalParameters
    {
      get
      {
        var result = base.AdditionalOptionalParameters;

        result.Add(new OptionalParameter()
                   {
                     ParameterId      = RheologyScalarIds.SolventTrap,
                     ShowParameterId  = RheologyScalarIds.ShowSolventTrap
                   });

        return result;
      }
    }

    /// <summary>
    /// Static, unlike the surface-finish definition, so subclasses cannot override it and all
    /// instances share it.
    /// </summary>
    public static readonly GeometryParameterDefinition SolventTrapDefinition =
      new GeometryParameterDefinition(RheologyScalarIds.SolventTrap,
                                      0.0,
                                      1.0,
                                      0.0);
  }
}
