/*
 * Export fields for a double-wall Couette geometry: a free-text type, four radii and a bob height,
 * added to the shared base fields.
 */
using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

public class DoubleWallCouetteExport : GeometryExport
{
	public string Type { get; set; }
	public GeometryLengthValue Radius1 { get; set; }
	public GeometryLengthValue Radius2 { get; set; }
	public GeometryLengthValue Radius3 { get; set; }
	public GeometryLengthValue Radius4 { get; set; }
	public GeometryGapValue HeightBob { get; set; }
}
