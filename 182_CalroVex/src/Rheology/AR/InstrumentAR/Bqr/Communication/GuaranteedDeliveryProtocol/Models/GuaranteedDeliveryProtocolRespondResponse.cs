/*
 * Describes the result of a guaranteed-delivery respond call: it is built either with no arguments
 * or from an error code and an optional message, which are wrapped in a DetailedError and handed
 * to the ErrorResponse base.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models
{
	public sealed class GuaranteedDeliveryProtocolRespondResponse : ErrorResponse<DetailedError<GuaranteedDeliveryRespondErrorCodes, string>>, IEquatable<GuaranteedDeliveryProtocolRespondResponse>
	{
		public GuaranteedDeliveryProtocolRespondResponse() { }

		public GuaranteedDeliveryProtocolRespondResponse(GuaranteedDeliveryRespondErrorCodes errorCode, string errorMessage = null)
			: base(new DetailedError<GuaranteedDeliveryRespondErrorCodes, string>(errorCode, errorMessage))
		{
		}

		/// <summary>
		/// Typed equality adds no fields of its own and defers entirely to the base class's Equals.
		/// </summary>
		public bool Equals(GuaranteedDeliveryProtocolRespondResponse other) => base.Equals(other);
	}
}
