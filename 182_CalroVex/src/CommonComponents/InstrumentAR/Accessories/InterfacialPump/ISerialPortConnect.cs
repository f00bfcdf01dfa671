/*
 * Serial connection contract: Connect takes a port number and a baud rate and returns a bool,
 * while ConnectionError and IsConnected report the state afterwards.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    using CalroVex.InstrumentARComms;

    public interface ISerialPortConnect
    {
        ActualCommsError ConnectionError { get; }
        bool IsConnected { get; }

        bool Connect(int portNumber, int baudRate);
        void Disconnect(bool closeDown);
        string ShortVersionInformation { get; }
        string VersionInformation { get; }
    }
}
