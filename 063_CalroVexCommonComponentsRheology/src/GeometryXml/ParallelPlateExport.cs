/*
 * Parallel plates export a radius plus the gap inherited from their base.
 */
using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

public class ParallelPlateExport : GeometryExportWithGap
{
	public GeometryLengthValue Radius { get; set; }
}
