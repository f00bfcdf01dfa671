/*
 * Default geometry helper: it defines no type-specific constants and a fixed set of optional
 * parameters. In each one the visibility of a geometry scalar depends on a show flag scalar.
 * Subclasses override either member to supply geometry-specific data.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using ScalarIds = CalroVex.CommonComponents.General.ScalarIds;

namespace CalroVex.CommonComponents.RheologyGeneral
{
  public class GeometryParametersHelperBase : IGeometryParametersHelperBase
  {
    /// <summary>
    /// The base class has no constants for any geometry type, so the extended section gets only the
    /// caller's additional constants.
    /// </summary>
    public virtual List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
    {
      return new List<GeometryDimensionInformation>();
    }

    public virtual List<OptionalParameter> OptionalParameters
    {
      get
      {
        // A new list is built on every get, so callers may change it freely. Each entry sets only
        // ShowParameterId, so its visibility is a plain boolean check with no invert, values or
        // mask. The two linear constants share one show flag, as do the two rotational constants.
        return new List<OptionalParameter>
               {
                 new OptionalParameter { ParameterId = RheologyScalarIds.Compliance, ShowParameterId = RheologyScalarIds.ShowCompliance },
                 new OptionalParameter { ParameterId = RheologyScalarIds.Inertia, ShowParameterId = RheologyScalarIds.ShowInertia },
                 new OptionalParameter { ParameterId = RheologyScalarIds.Compliance, ShowParameterId = RheologyScalarIds.ShowCompliance },
                 new OptionalParameter { ParameterId = RheologyScalarIds.LinearStressConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants },
                 new OptionalParameter { ParameterId = RheologyScalarIds.LinearStrainConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants },
                 new OptionalParameter { ParameterId = RheologyScalarIds.StressConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants },
                 new OptionalParameter { ParameterId = RheologyScalarIds.StrainConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants },
                 new OptionalParameter { ParameterId = RheologyScalarIds.GapTemperatureCompensation, ShowParameterId = RheologyScalarIds.ShowGapTemperatureCompensation },
                 new OptionalParameter { ParameterId = RheologyScalarIds.NormalForceFactor, ShowParameterId = RheologyScalarIds.ShowNormalForceFactor },
                 new OptionalParameter { ParameterId = RheologyScalarIds.Disposable, ShowParameterId = RheologyScalarIds.ShowDisposable },
                 new OptionalParameter { ParameterId = RheologyScalarIds.SerialNumber, ShowParameterId = RheologyScalarIds.ShowSerialNumber }
               };
      }
    }
  }
}
