using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// A calibration response that is also an instrument item written to results files, through an
    /// IWriter as well as in binary, and read back from binary.
    /// </summary>
    public interface IMercuryCalibrationWritable : IMercuryCalibrationBinaryReadableWritable, IInstrumentItemWritableAndBinaryWritable, IInstrumentItemBinaryReadable
    {
    }
}
