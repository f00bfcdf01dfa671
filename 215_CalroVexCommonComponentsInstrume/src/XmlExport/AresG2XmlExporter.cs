/*
 * Supplies the instrument-specific values for the rheology XML export: the serial number only when
 * the results carry one, no software version or environmental controller, and a geometry factory
 * built from the current instrument.
 */
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;

namespace CalroVex.CommonComponents.InstrumentAresG2.XmlExport
{
	public class AresG2XmlExporter : RheologyXmlExporter
	{
		protected override string GetSerialNumber()
		{
			return Results.HasInstrumentSerialNumber ? Results.InstrumentSerialNumber : null;
		}

		protected override string GetSoftwareVersion()
		{
			return null;
		}

		protected override string GetEnvironmentalController()
		{
			return null;
		}

		protected override GeometryFactory GetGeometryFactory()
		{
			return new GeometryAresG2Factory(Instrument as ITartInstrument);
		}
	}
}
