/*
 * Fixes the error type to the guaranteed-delivery DetailedError but leaves the value type open, so
 * one class serves every single-value result.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	/// <summary>
	/// Generic response for any single value or a guaranteed-delivery error.
	/// </summary>
	public sealed class GuaranteedDeliveryValueResponse<T> : DataResponse<T, DetailedError<GuaranteedDeliveryStatusCodes, string>>
	{
		public GuaranteedDeliveryValueResponse(T value)
			: base(value)
		{}

		public GuaranteedDeliveryValueResponse(GuaranteedDeliveryStatusCodes errorCode, string errorMessage)
			: base(new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage))
		{}

		/// <summary>
		/// Defers to the base class; with no IEquatable declared, this overload is chosen only when
		/// the argument is statically typed as this class.
		/// </summary>
		public bool Equals(GuaranteedDeliveryValueResponse<T> other) => base.Equals(other);
	}
}
