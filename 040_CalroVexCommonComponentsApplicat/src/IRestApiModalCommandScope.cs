#nullable enable
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Models the rejection and warning status of a modal dialog command
	/// </summary>
	public interface IRestApiModalCommandScope : IDisposable
	{
		/// <summary>
		/// True when the last command required a rejection and the app used this scope
		/// </summary>
		bool WasRejected { get; }

		/// <summary>
		/// The code to return to the REST API caller (from <see cref="RestApiActionRejectionCodes"/> or a <see cref="Exception"/>'s name)
		/// </summary>
		string? RejectionCode { get; }

		/// <summary>
		/// The user-interface message that logically explains why the command was rejected (if Known)
		/// </summary>
		string? RejectionMessage { get; }

		/// <summary>
		/// True when the command may be "forced" (retried), false when it may not
		/// </summary>
		bool RejectionCanForce { get; }

		/// <summary>
		/// The warnings collected during the last invocation of command.
		/// </summary>
		IReadOnlyList<RestApiDialogWarning> Warnings { get; }
	}
}
