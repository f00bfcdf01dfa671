/*
 * Reports the result of a zero gap command. The parameterless constructor leaves no error set, and
 * the other constructor wraps a ZeroGapErrorCodes value and an optional message in a
 * DetailedError.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.ZeroGap
{
    /// <summary>
    /// Represents the response from a zero gap command.
    /// </summary>
    public sealed class ZeroGapResponse : ErrorResponse<DetailedError<ZeroGapErrorCodes, string>>, IEquatable<ZeroGapResponse>
    {
        public ZeroGapResponse()
        {
        }

        public ZeroGapResponse(ZeroGapErrorCodes errorCode, string errorMessage = null) : base(new DetailedError<ZeroGapErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(ZeroGapResponse other)
        {
            // Equality is left wholly to the ErrorResponse base.
            return base.Equals(other);
        }
    }
}
