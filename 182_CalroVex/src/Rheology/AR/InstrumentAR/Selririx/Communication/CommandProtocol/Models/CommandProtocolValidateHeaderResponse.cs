using System;
using CalroVex.Rheology.AR.InstrumentAR.Selririx.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Selririx.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Selririx.Communication.CommandProtocol.Models
{
	/// <summary>
	/// Validation result with no payload; the parameterless constructor means the header passed.
	/// </summary>
	public sealed class
		CommandProtocolValidateHeaderResponse : ErrorResponse<DetailedError<CommandProtocolValidateCommandProtocolHeaderErrorCodes, string>>,
		IEquatable<CommandProtocolValidateHeaderResponse>
	{
		public CommandProtocolValidateHeaderResponse()
		{}

		/// <summary>
		/// Failure form; the message defaults to null.
		/// </summary>
		public CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<CommandProtocolValidateCommandProtocolHeaderErrorCodes, string>(errorCode, errorMessage))
		{}

		public bool Equals(CommandProtocolValidateHeaderResponse other) => base.Equals(other);
	}
}
