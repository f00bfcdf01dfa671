/*
 * Combines the pump commands with serial connection handling, and adds port, baud rate, scalar
 * storage and status flags, with SaveSettings to store them.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    using CalroVex.CommonComponents.General;

    public interface ISyringePumpAccessory : ISyringePump, ISerialPortConnect
    {
        ScalarBucket Bucket { get; }
        ScalarPool ScalarPool { get; }
        int PortNumber { get; set; }
        int BaudRate { get; set; }
        InterfacialPumpFlags PumpStatusFlags { get; }

        void SaveSettings();
    }
}
