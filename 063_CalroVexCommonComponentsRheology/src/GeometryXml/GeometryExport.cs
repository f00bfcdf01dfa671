/*
 * Base export record for most geometry classes, carrying material, gap temperature compensation,
 * compliances, inertia, masses and a note, with each numeric value paired with its units.
 */
using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

public class GeometryExport
{
	public string Material { get; set; }
	public XmlExportValueWithUnits GapTempComp { get; set; }
	public XmlExportValueWithUnits UpperCompliance { get; set; }
	public XmlExportValueWithUnits LowerCompliance { get; set; }
	public XmlExportValueWithUnits GeometryInertia { get; set; }
	public string Note { get; set; }
	public XmlExportValueWithUnits UpperGeomMass { get; set; }
	public XmlExportValueWithUnits LowerGeomMass { get; set; }
}
