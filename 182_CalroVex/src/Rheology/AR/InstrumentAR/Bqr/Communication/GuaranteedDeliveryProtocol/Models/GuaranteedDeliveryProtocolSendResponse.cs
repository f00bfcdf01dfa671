using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models
{
	public sealed class GuaranteedDeliveryProtocolSendResponse : DataResponse<IImmutableList<byte>, DetailedError<GuaranteedDeliverySendErrorCodes, string>>, IEquatable<GuaranteedDeliveryProtocolSendResponse>
	{
		public GuaranteedDeliveryProtocolSendResponse(IImmutableList<byte> data) : base(data)
		{
		}

		public GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes errorCode, string errorMessage = null)
			: base(new DetailedError<GuaranteedDeliverySendErrorCodes, string>(errorCode, errorMessage))
		{
		}

		public bool Equals(GuaranteedDeliveryProtocolSendResponse other) => base.Equals(other);

		public override string ToString()
		{
			return $"{{ 'Ok': {this.Ok}, 'Data': {Data?.Count ?? -1} bytes, Error': {{ 'Code': '{this.Error?.Code.ToString() ?? "n/a"}', 'Detail': '{this.Error?.Detail ?? "n/a"}' }} }}";
		}
	}
}
