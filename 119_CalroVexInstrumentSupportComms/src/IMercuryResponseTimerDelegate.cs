/*
 * Receives send and response timestamps keyed by command sequence number.
 */
namespace CalroVex.InstrumentSupportComms
{
  using System;

  public interface IMercuryResponseTimerDelegate
  {
    void MessageSent(uint sequenceNumber, DateTime sentTime);

    void ResponseReceived(uint sequenceNumber, DateTime receivedTime);
  }
}
