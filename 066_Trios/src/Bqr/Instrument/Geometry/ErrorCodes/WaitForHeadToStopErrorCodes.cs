/*
 * Failure reasons when waiting for the head: timeout, cancellation or exception.
 */
using System;

namespace Trios.Bqr.Instrument.Geometry.ErrorCodes
{
  public enum WaitForHeadToStopErrorCodes
  {
    Timeout,
    Cancelled,
    Exception
  }
}
