/*
 * Outcome of registering a request handler, built on ErrorResponse so it carries only an optional
 * error and no data.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class CommandProtocolRegisterRequestHandlerResponse :
		ErrorResponse<DetailedError<CommandProtocolRegisterRequestHandlerErrorCodes, string>>,
		IEquatable<CommandProtocolRegisterRequestHandlerResponse>
	{
		/// <summary>
		/// Builds the instance without a DetailedError.
		/// </summary>
		public CommandProtocolRegisterRequestHandlerResponse()
		{ }

		/// <summary>
		/// Wraps the error code and the message, null by default, in a DetailedError for the base
		/// class.
		/// </summary>
		public CommandProtocolRegisterRequestHandlerResponse(CommandProtocolRegisterRequestHandlerErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<CommandProtocolRegisterRequestHandlerErrorCodes, string>(errorCode, errorMessage))
		{
		}

		public bool Equals(CommandProtocolRegisterRequestHandlerResponse other) => base.Equals(other);
	}
}
