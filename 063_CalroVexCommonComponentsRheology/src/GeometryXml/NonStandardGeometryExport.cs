/*
 * Stress, strain and normal-stress constants for a geometry given only by its constants, stored as
 * plain doubles without units, plus a note.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

public class NonStandardGeometryExport
{
	public double StressConstant { get; set; }
	public double StrainConstant { get; set; }
	public double StressConstant_Linear { get; set; }
	public double StrainConstant_Linear { get; set; }
	public double NormalStressConstant { get; set; }
	public string Note { get; set; }
}
