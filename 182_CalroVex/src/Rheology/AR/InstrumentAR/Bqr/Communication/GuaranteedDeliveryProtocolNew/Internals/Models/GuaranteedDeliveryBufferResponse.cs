/*
 * Result of a guaranteed delivery buffer operation: either the buffer bytes or a DetailedError
 * with a GuaranteedDeliveryStatusCodes value and a message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	public sealed class GuaranteedDeliveryBufferResponse : DataResponse<Immutable2.IImmutableList<byte>, DetailedError<GuaranteedDeliveryStatusCodes, string>>, IEquatable<GuaranteedDeliveryBufferResponse>
	{
		public GuaranteedDeliveryBufferResponse(Immutable2.IImmutableList<byte> buffer) : base(buffer)
		{}

		/// <summary>
		/// Unlike the command protocol responses, the error message has no default and must be
		/// passed.
		/// </summary>
		public GuaranteedDeliveryBufferResponse(GuaranteedDeliveryStatusCodes errorCode, string errorMessage) : base(
			new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage))
		{}

		public bool Equals(GuaranteedDeliveryBufferResponse other) => base.Equals(other);
	}
}
