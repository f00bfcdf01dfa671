/*
 * Holds an instrument's geometry and temperature parts as one object; the constructor passes each
 * argument through ThrowIfNull and stores what comes back in a property that only this class can
 * set.
 */
using System.Diagnostics.CodeAnalysis;
using Trios.Bqr.Instrument.Geometry;
using Trios.Bqr.Instrument.Temperature;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.Instrument
{
    internal class BqrInstrument : IBqrInstrument
    {
        public BqrInstrument(
            IBqrGeometry geometry,
            IBqrTemperature temperature)
        {
            Geometry = geometry.ThrowIfNull(nameof(geometry));
            Temperature = temperature.ThrowIfNull(nameof(temperature));
        }

        public IBqrGeometry Geometry { get; private set; }

        public IBqrTemperature Temperature { get; private set; }
    }
}
