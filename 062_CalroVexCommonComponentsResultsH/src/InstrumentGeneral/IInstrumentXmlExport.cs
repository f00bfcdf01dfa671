/*
 * Supplies a results XML exporter and reports whether the IUPAC schema is supported.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public interface IInstrumentXmlExport
	{
	    bool SupportsIUPACSchema { get; }

        IResultsXmlExporter GetResultsExporter();
	}
}
