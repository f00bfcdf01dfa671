/*
 * Temperature contract: the current and target readings raise change events carrying old and new
 * values, and the at-target flag raises its own event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Trios.Bqr.Instrument.Temperature.Responses;

namespace Trios.Bqr.Instrument.Temperature
{
  public interface IBqrTemperature
  {
    event EventHandler<(double old, double @new)> CurrentTemperatureChanged;
    event EventHandler<(double old, double @new)> TargetTemperatureChanged;
    event EventHandler<bool> AtTargetTemperatureChanged;
    double CurrentTemperature { get; }
    double TargetTemperature { get; }
    bool AtTargetTemperature { get; }
    /// <summary>
    /// The target is given in Celsius, and the wait is bounded by timeoutMs and the token.
    /// </summary>
    Task<SetTemperatureResponse> SetTemperatureAsync(double targetTemperatureC, int timeoutMs, CancellationToken cancellationToken);
    /// <summary>
    /// Write-only switch that turns temperature monitoring on or off.
    /// </summary>
    bool DoMonitorTemperature { set; }
  }
}
