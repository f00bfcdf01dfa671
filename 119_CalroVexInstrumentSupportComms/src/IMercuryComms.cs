/*
 * Declares the contract a caller uses to reach an instrument: connect to an address, log in at a
 * ConnectAs level, send commands and disconnect. Failures come back through out exceptions, while
 * status, command responses and login results arrive as events. The extended interface adds
 * protocol version numbers and connection lifecycle events.
 */
namespace CalroVex.InstrumentSupportComms
{
  using System.Collections.Generic;
  using System;
  using System.Net;
  using CalroVex.MercuryDeviceSupport;

  using CalroVex.Thermal.Mercury.InstrumentSupport;
  /// <summary>
  /// Interface deinfing the mercury communications
  /// </summary>
  public interface IMercuryComms
  {
    IMercuryInstrumentLogDelegate ApplicationLog { get; set; }
    CommsEventLog Log { get; }

    event Func<uint, List<byte>, ReceivedStatusItem> AsyncStatusReceived;

    event Action<Exception> AsyncException;
    event Func<uint, uint, uint, List<byte>, InstrumentCommand> CommandResponseReceived;
    event Action<ConnectAs> LoginResponseReceived;

    bool ConnectToInstrument(IPAddress ipAddress, out Exception exception);
    bool SendLogin(IPAddress ipAddress, ConnectAs connectAs, string userName, string machineName, out Exception exception);
    bool DisconnectFromInstrument(out Exception exception);

    /// <summary>
    /// In the implementation shown, this returns Timeout without sending until a successful login
    /// has started the response thread.
    /// </summary>
    InstrumentCommandResult SendCommand(InstrumentCommand command, uint subCommandId);
  }

  /// <summary>
  /// EXTENDED interface deinfing the mercury communications
  /// </summary>
  public interface IMercuryCommsEx : IMercuryComms
  {
    /// <summary>
    /// Used when serializing command parameters: common IDD items use CommonIDDVersion, others use
    /// InstrumentProtocolVersion.
    /// </summary>
    int InstrumentProtocolVersion { get; set; }
    int CommonIDDVersion { get; set; }
    event Action Connect;
    event Action Disconnect;
    event Action DisconnectWarning;
    event Action DisconnectError;
  }
}
