/*
 * Supplies the AR-specific details that the rheology XML exporter writes: serial number, firmware
 * version, temperature controller and the AR geometry factory.
 */
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;

namespace CalroVex.CommonComponents.InstrumentAR.XmlExport
{
    public class ArXmlExporter : RheologyXmlExporter
    {
        protected override string GetSerialNumber()
        {
            // Returns null when the results file reports no serial number. Results must implement
            // IResultsFileEx, or the cast throws.
            return ((IResultsFileEx)Results).HasInstrumentSerialNumber ? ((IResultsFileEx)Results).InstrumentSerialNumber : null;
        }

        protected override string GetSoftwareVersion()
        {
            // Both scalar lookups return null when no options are attached. Otherwise they format
            // the pool's scalar using the matching variable.
            if (Options != null)
            {
                return FormatScalarValue(Options.ScalarPool, ARScalarIds.ARFirmwareVersion, ARVariableConstants.ARFirmwareVersion);
            }

            return null;
        }

        protected override string GetEnvironmentalController()
        {
            if (Options != null)
            {
                return FormatScalarValue(
                    Options.ScalarPool,
                    ARScalarIds.TemperatureControl,
                    ARVariableConstants.ARTemperatureSystemControl);
            }

            return null;
        }

        protected override GeometryFactory GetGeometryFactory()
        {
            // A new factory is built on each call.
            return new GeometryArFactory(false);
        }
    }
}
