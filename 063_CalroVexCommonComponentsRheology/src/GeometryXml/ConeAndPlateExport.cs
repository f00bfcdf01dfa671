/*
 * Property classes describe rheometer geometries for XML export, one class per geometry kind, with
 * dimensions held as length or gap values. Most kinds share a base shape: cylindrical ones carry a
 * radius and length, and rectangular ones a thickness, width and length. The many empty subclasses
 * differ only by their type. EvfExport derives from nothing, so it lacks the shared material and
 * compliance fields.
 */
using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

public class ConeAndPlateExport : GeometryExport
{
	public GeometryLengthValue Radius { get; set; }
	public ConePlateConeAngle Angle { get; set; }
	public GeometryGapValue TruncationGap { get; set; }
}

public class CylindricalGeometryExport : GeometryExport
{
	public GeometryLengthValue Radius { get; set; }
	public GeometryGapValue Length { get; set; }
}

public class ShearSandwichCylindricalExport : CylindricalGeometryExport {}

public class TensionCylindricalExport : CylindricalGeometryExport {}

public class CompressionCylindricalExport : CylindricalGeometryExport {}

public class RectangularGeometryExport : GeometryExport
{
	public GeometryLengthValue Thickness { get; set; }
	public GeometryLengthValue Width { get; set; }
	public GeometryGapValue Length { get; set; }
}

public class ShearSandwichRectangularExport : RectangularGeometryExport {}

public class SingleCantileverExport : RectangularGeometryExport {}

public class DualCantileverExport : RectangularGeometryExport {}

public class TensionRectangularExport : RectangularGeometryExport {}

public class CompressionRectangularExport : RectangularGeometryExport {}

public class SinglePointBendingExport : RectangularGeometryExport {}

public class DualPointBendingExport : RectangularGeometryExport {}

public class ThreePointBendingExport : RectangularGeometryExport {}

public class EvfExport
{
	public GeometryLengthValue Thickness { get; set; }
	public GeometryLengthValue Width { get; set; }

	public string Note { get; set; }
}

/// <summary>
/// Adds one gap value to the shared base fields; parallel plates build on this class.
/// </summary>
public class GeometryExportWithGap : GeometryExport
{
	public GeometryGapValue Gap { get; set; }
}

public class TorsionRectangularExport : RectangularGeometryExport {}

public class TorsionCylindricalExport : CylindricalGeometryExport {}

/// <summary>
/// Type is free text, stored beside the bob and cup radii and a bob height kept as a gap value.
/// </summary>
public class CouetteExport : GeometryExport
{
	public string Type { get; set; }
	public GeometryLengthValue RadiusBob { get; set; }
	public GeometryLengthValue RadiusCup { get; set; }
	public GeometryGapValue HeightBob { get; set; }
}
