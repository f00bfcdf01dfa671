using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// A calibration that is read from and written to the instrument in its binary form.
    /// </summary>
    public interface IMercuryCalibrationBinaryReadableWritable : IMercuryCalibration, IInstrumentItemBinaryWritable, IMercuryBinaryReadable
    {
    }
}
