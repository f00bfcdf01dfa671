/*
 * Supplies the ARES G3 specifics for the rheology XML export. It gives the serial number only when
 * the results carry one, null for software version and environmental controller, and an ARES G3
 * geometry factory built from the instrument.
 */
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG3.XmlExport
{
    public class AresG3XmlExporter : RheologyXmlExporter
    {
        protected override string GetSerialNumber()
        {
            // Null when the results have no serial number.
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
            return new GeometryAresG3Factory(Instrument as ITartInstrument);
        }
    }
}
