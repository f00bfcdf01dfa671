namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20 {
    using System;
    using System.Reflection;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    using Agilent.CommandExpert.Scpi;
    
    
    /// <summary>
    /// Instrument class.
    /// </summary>
    public class AgE4980 : IDisposable {
        
        private ISource _rh;
        
        private CommandType _sendMethod;
        
        private QueryType _sendReceiveMethod;
        
        private SCPI.SCPIClass _SCPIField;
        
        private Transport.TransportClass _TransportField;
        
        /// <summary>
        /// VISA address constructor
        /// </summary>
        /// <param name="location">VISA address</param>
        public AgE4980(string location) : 
                this(location, -1) {
        }
        
        /// <summary>
        /// VISA address constructor
        /// </summary>
        /// <param name="location">VISA address</param>
        /// <param name="timeout">IO timeout</param>
        public AgE4980(string location, int timeout) {
            // Tries the bundled instrument definition first; a null result means it could not be
            // built from the executing assembly, so the named configuration is loaded instead.
            ISource rh = ScpiExecution.CreateSource(Assembly.GetExecutingAssembly(), location, "E4980 Precision LCR Meter.idf", RHFlags.Reduced, timeout);
            if ((rh == null)) {
                // Fallback path; if this also yields null, Initialize still runs and every node
                // class later fails on first use.
                rh = ConfigurationManager.LoadConfiguration("E4980 Precision LCR Meters", "SCPI", "fd55006e-b5cf-4bbb-b51e-7bb88539e53b", location, RHFlags.Reduced);
            }
            // Must run after the source is final, because every subsystem object captures this
            // same source in its constructor.
            this.Initialize(rh);
        }
        
        /// <summary>
        /// Custom delegate constructor
        /// </summary>
        /// <param name="sendMethod">A function that performs a synchronous command</param>
        /// <param name="sendReceiveMethod">A function that performs a synchronous query</param>
        public AgE4980(CommandType sendMethod, QueryType sendReceiveMethod) {
            // The callback marker stands in for a VISA address, so no physical connection is
            // opened here; all traffic goes through the delegates below.
            ISource rh = ScpiExecution.CreateSource(Assembly.GetExecutingAssembly(), "[CALLBACK]", "E4980 Precision LCR Meter.idf", RHFlags.Reduced);
            // The cast assumes a callback source is always a SCPI source; anything else throws
            // InvalidCastException here.
            IScpiSource scpiSource = ((IScpiSource)(rh));
            ICallbackScpiConnection connection = scpiSource.CallbackConnection;
            // Delegates are stored before the callbacks are registered, so Command and Query never
            // run with unset fields.
            this._sendMethod = sendMethod;
            this._sendReceiveMethod = sendReceiveMethod;
            // Registers instance wrappers rather than the caller's delegates, so the library's
            // message delegate types are bridged to the public CommandType and QueryType.
            connection.SetCallbacks(new SendMessageType(this.Command), new SendAndReceiveMessageType(this.Query));
            this.Initialize(rh);
        }
        
        /// <summary>
        /// SCPI subsystem.
        /// </summary>
        public virtual SCPI.SCPIClass SCPI {
            get {
                return this._SCPIField;
            }
        }
        
        /// <summary>
        /// Transport subsystem.
        /// </summary>
        public virtual Transport.TransportClass Transport {
            get {
                return this._TransportField;
            }
        }
        
        /// <summary>
        /// Builds the whole command tree once; every node shares this single source, so disposing
        /// it invalidates all of them.
        /// </summary>
        private void Initialize(ISource rh) {
            this._rh = rh;
            this._SCPIField = new SCPI.SCPIClass(rh);
            this._TransportField = new Transport.TransportClass(rh);
        }
        
        /// <summary>
        /// Forwards unchanged; a null send delegate passed to the constructor surfaces here as a
        /// NullReferenceException on the first command.
        /// </summary>
        private void Command(int timeout, byte[] buffer, long length) {
            this._sendMethod(timeout, buffer, length);
        }
        
        /// <summary>
        /// Forwards unchanged; the caller's delegate is responsible for setting both out values.
        /// </summary>
        private void Query(int timeout, byte[] sendBuffer, long sendLength, out byte[] readBuffer, out int readLength) {
            this._sendReceiveMethod(timeout, sendBuffer, sendLength, out readBuffer, out readLength);
        }
        
        /// <summary>
        /// Explicit implementation, so Dispose is reachable only through an IDisposable reference
        /// or a using block.
        /// </summary>
        void IDisposable.Dispose() {
            ((IDisposable)(this._rh)).Dispose();
        }
        
        /// <summary>
        /// Instrument custom send method
        /// </summary>
        /// <param name="timeout">IO Timeout</param>
        /// <param name="buffer">Send data</param>
        /// <param name="length">Size of send data</param>
        public delegate void CommandType(int timeout, byte[] buffer, long length);
        
        /// <summary>
        /// Instrument custom send and receive method
        /// </summary>
        /// <param name="timeout">IO Timeout</param>
        /// <param name="sendBuffer">Data to send</param>
        /// <param name="sendLength">Size of send data</param>
        /// <param name="readBuffer">Data received</param>
        /// <param name="readLength">Amount of data received</param>
        public delegate void QueryType(
                    int timeout, 
                    byte[] sendBuffer, 
                    long sendLength, 
                    out byte[] readBuffer, 
                    out int readLength);
    }
}
