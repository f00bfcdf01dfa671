/*
 * Groups an instrument's geometry and temperature interfaces behind two properties.
 */
using Trios.Bqr.Instrument.Geometry;
using Trios.Bqr.Instrument.Temperature;

namespace Trios.Bqr.Instrument
{
    public interface IBqrInstrument
    {
      IBqrGeometry Geometry { get; }
      IBqrTemperature Temperature { get; }
    }

 
}
