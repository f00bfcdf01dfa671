using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;


namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
    /// <summary>
    /// Guaranteed delivery error response.
    /// </summary>
    public sealed class GuaranteedDeliveryErrorResponse : ErrorResponse<DetailedError<GuaranteedDeliveryStatusCodes, string>>
    {
        /// <summary>
        /// Response for when a successful header is decoded.
        /// </summary>
        public static readonly GuaranteedDeliveryErrorResponse SUCCESS = new GuaranteedDeliveryErrorResponse();


        /// <summary>
        /// Instantiate the object.
        /// </summary>
        public GuaranteedDeliveryErrorResponse()
        {
            // Intentionally empty.
        }

        
        /// <summary>
        /// Instantiate the object.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        public GuaranteedDeliveryErrorResponse
        (
            GuaranteedDeliveryStatusCodes errorCode,
            string errorMessage
        ) : base(new DetailedError<GuaranteedDeliveryStatusCodes, string>(errorCode, errorMessage))
        {
            // Intentionally empty.
        }


        /// <summary>
        /// Check for equality.
        /// </summary>
        /// <param name="other">The other object to check equality against.</param>
        /// <returns>A value indicating equality.</returns>
        public bool Equals(GuaranteedDeliveryErrorResponse other) => base.Equals(other);
    }
}
