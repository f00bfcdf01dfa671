/*
 * Failure reasons for setting a temperature: cancelled, timed out or failed.
 */
namespace Trios.Bqr.Instrument.Temperature.ErrorCodes
{
  public enum SetTemperatureErrorCodes
  {
    Cancelled,
    Timeout,
    Failed,
  }
}
