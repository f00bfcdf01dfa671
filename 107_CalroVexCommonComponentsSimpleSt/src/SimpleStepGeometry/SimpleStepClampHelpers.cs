/*
 * Feature rules for each clamp type: preload applies to every type except Cantilever,
 * SingleCantilever and ShearSandwich, and clamp compliance applies to every type except
 * ShearSandwich.
 */
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	public static class SimpleStepClampHelpers
	{
		public static bool HasPreload(SimpleStepGeomType clampType)
		{
			return !(clampType == SimpleStepGeomType.Cantilever
					 || clampType == SimpleStepGeomType.SingleCantilever
					 || clampType == SimpleStepGeomType.ShearSandwich);
		}

	    public static bool HasClampCompliance(SimpleStepGeomType clampType)
	    {
	        return clampType != SimpleStepGeomType.ShearSandwich;
	    }
    }
}
