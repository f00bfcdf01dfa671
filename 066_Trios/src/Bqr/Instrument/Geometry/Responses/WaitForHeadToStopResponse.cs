/*
 * Result of WaitForHeadToStop: the parameterless constructor is what the success path returns; the
 * other wraps an error code and optional detail text in a DetailedError. Equals defers to the base
 * class's equality.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Trios.Bqr.Instrument.Geometry.ErrorCodes;

namespace Trios.Bqr.Instrument.Geometry.Responses
{
    public sealed class WaitForHeadToStopResponse : ErrorResponse<DetailedError<WaitForHeadToStopErrorCodes , string>> , IEquatable<WaitForHeadToStopResponse>
    {
        public WaitForHeadToStopResponse() : base() { }
        public WaitForHeadToStopResponse(WaitForHeadToStopErrorCodes errorCode, string errorMessage = null) : base(new DetailedError<WaitForHeadToStopErrorCodes, string>( errorCode , errorMessage))
        {
        }
        public bool Equals(WaitForHeadToStopResponse other) => base.Equals(other);
    }
    
}
