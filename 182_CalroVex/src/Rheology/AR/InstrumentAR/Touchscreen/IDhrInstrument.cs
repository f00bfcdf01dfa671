using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    /// <summary>
    /// Connection to the instrument and the command channel to it.
    /// </summary>
    public interface IDhrInstrument
    {
        /// <summary>
        /// True while a connection is held.
        /// </summary>
        bool IsConnected { get; }

        // Spec:
        // Leaves Mercury Dependency but changing param to string, prevent from throwing(fail silently) 
        void Disconnect();

        // Throws on failure
        InstrumentConnectResult Connect(string ipAddress);

        /// <summary>
        /// The completion delegate is optional. When it is null, the caller uses the returned
        /// command.
        /// </summary>
        InstrumentCommand SendCommand(IInstrumentItemBinaryWritable parameters, System.Action<InstrumentCommand> onCompletionDelegate = null);
    }
}
