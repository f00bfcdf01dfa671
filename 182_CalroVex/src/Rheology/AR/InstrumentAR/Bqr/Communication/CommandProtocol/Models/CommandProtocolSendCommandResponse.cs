/*
 * Result of sending a command: either a raw byte list as data or a DetailedError holding a
 * send-command error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class CommandProtocolSendCommandResponse :
		DataResponse<Immutable2.IImmutableList<byte>, DetailedError<CommandProtocolSendCommandErrorCodes, string>>,
		IEquatable<CommandProtocolSendCommandResponse>
	{
		/// <summary>
		/// The byte list is handed to the base unchanged; no parsing happens here.
		/// </summary>
		public CommandProtocolSendCommandResponse(Immutable2.IImmutableList<byte> data) : base(data)
		{}

		public CommandProtocolSendCommandResponse(CommandProtocolSendCommandErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<CommandProtocolSendCommandErrorCodes, string>(errorCode, errorMessage))
		{ }

		/// <summary>
		/// Equality is the base comparison.
		/// </summary>
		public bool Equals(CommandProtocolSendCommandResponse other) => base.Equals(other);
	}
}
