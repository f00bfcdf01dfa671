/*
 * Result of parsing received bytes: it holds either a ParseBytesReceivedModel with the header and
 * parameter bytes or a DetailedError carrying a ParseBytesReceivedErrorCodes value and an optional
 * message that defaults to null.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class CommandProtocolParseBytesReceivedResponse :
		DataResponse<ParseBytesReceivedModel, DetailedError<ParseBytesReceivedErrorCodes, string>>,
		IEquatable<CommandProtocolParseBytesReceivedResponse>
	{
		public CommandProtocolParseBytesReceivedResponse(ParseBytesReceivedModel data) : base(data)
		{ }

		public CommandProtocolParseBytesReceivedResponse(ParseBytesReceivedErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<ParseBytesReceivedErrorCodes, string>(errorCode, errorMessage))
		{ }

		/// <summary>
		/// Typed equality defers to the base class comparison.
		/// </summary>
		public bool Equals(CommandProtocolParseBytesReceivedResponse other) => base.Equals(other);
	}
}
