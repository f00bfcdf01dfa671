/*
 * Outcome of validating a command protocol header; like the other ErrorResponse types it carries
 * no data, only an optional DetailedError.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class
		CommandProtocolValidateHeaderResponse : ErrorResponse<DetailedError<CommandProtocolValidateCommandProtocolHeaderErrorCodes, string>>,
		IEquatable<CommandProtocolValidateHeaderResponse>
	{
		/// <summary>
		/// Creates the instance with no DetailedError attached.
		/// </summary>
		public CommandProtocolValidateHeaderResponse()
		{}

		/// <summary>
		/// The error code is mandatory here, while the message may be left null.
		/// </summary>
		public CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<CommandProtocolValidateCommandProtocolHeaderErrorCodes, string>(errorCode, errorMessage))
		{}

		public bool Equals(CommandProtocolValidateHeaderResponse other) => base.Equals(other);
	}
}
