/*
 * Result type for guaranteed delivery operations that yield a header and buffer pair. Besides the
 * plain data form and the plain error form, two constructors keep a
 * GuaranteedDeliveryHeaderBufferModel alongside the error. This lets a failure still expose the
 * header and, optionally, the buffer.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	public sealed class GuaranteedDeliveryHeaderBufferResponse : DataResponse<GuaranteedDeliveryHeaderBufferModel, DetailedError<GuaranteedDeliveryStatusCodes, string>>, IEquatable<GuaranteedDeliveryHeaderBufferResponse>
	{
		public GuaranteedDeliveryHeaderBufferResponse(GuaranteedDeliveryHeaderBufferModel headerBuffer)
			: base(headerBuffer)
		{}

		public GuaranteedDeliveryHeaderBufferResponse(GuaranteedDeliveryStatusCodes errorCode, string errorMessage)
			: base(new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage))
		{}

		/// <summary>
		/// Supplies the empty list instead of null for the buffer, which keeps the model's Equals
		/// from dereferencing a null Buffer.
		/// </summary>
		public GuaranteedDeliveryHeaderBufferResponse(
			GuaranteedDeliveryHeader header,
			GuaranteedDeliveryStatusCodes errorCode,
			string errorMessage)
			: base(false, new GuaranteedDeliveryHeaderBufferModel(header, Immutable2.ImmutableList<byte>.Empty),
				new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage), true)
		{}

		public GuaranteedDeliveryHeaderBufferResponse(
			GuaranteedDeliveryHeader header,
			Immutable2.IImmutableList<byte> buffer,
			GuaranteedDeliveryStatusCodes errorCode,
			string errorMessage)
			: base(false, new GuaranteedDeliveryHeaderBufferModel(header, buffer),
				new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage), true)
		{}

		/// <summary>
		/// Equality defers to the base class.
		/// </summary>
		public bool Equals(GuaranteedDeliveryHeaderBufferResponse other) => base.Equals(other);
	}
}
