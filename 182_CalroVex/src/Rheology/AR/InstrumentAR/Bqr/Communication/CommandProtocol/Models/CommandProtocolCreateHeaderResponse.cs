/*
 * Result of creating a command protocol header: it holds either the created CommandProtocolHeader
 * or a DetailedError built from a create-header error code and an optional message, which defaults
 * to null.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class CommandProtocolCreateHeaderResponse :
		DataResponse<CommandProtocolHeader, DetailedError<CommandProtocolCreateHeaderErrorCodes, string>>,
		IEquatable<CommandProtocolCreateHeaderResponse>
	{
		public CommandProtocolCreateHeaderResponse(CommandProtocolHeader data) : base(data)
		{}

		public CommandProtocolCreateHeaderResponse(CommandProtocolCreateHeaderErrorCodes errorCode,
			string errorMessage = null)
			: base(new DetailedError<CommandProtocolCreateHeaderErrorCodes, string>(errorCode, errorMessage))
		{ }

		/// <summary>
		/// Typed equality delegates to the base class comparison.
		/// </summary>
		public bool Equals(CommandProtocolCreateHeaderResponse other) => base.Equals(other);
	}
}
