/*
 * Closes DataResponse over a parsed GuaranteedDeliveryHeader and a DetailedError pairing a
 * GuaranteedDeliveryStatusCodes value with a string, matching the sibling buffer responses.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	/// <summary>
	/// Response carrying either a parsed header or a status code with a message.
	/// </summary>
	public sealed class GuaranteedDeliveryHeaderResponse : DataResponse<GuaranteedDeliveryHeader, DetailedError<GuaranteedDeliveryStatusCodes, string>>
	{
		public GuaranteedDeliveryHeaderResponse(GuaranteedDeliveryHeader header)
			: base(header)
		{}

		public GuaranteedDeliveryHeaderResponse(GuaranteedDeliveryStatusCodes errorCode, string errorMessage)
			: base(new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage))
		{}

		/// <summary>
		/// This class does not declare IEquatable, so this is a plain overload that defers to the
		/// base class Equals.
		/// </summary>
		public bool Equals(GuaranteedDeliveryHeaderResponse other) => base.Equals(other);
	}
}
