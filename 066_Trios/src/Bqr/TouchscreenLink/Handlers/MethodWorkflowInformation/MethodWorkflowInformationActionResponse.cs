/*
 * Carries the outcome of a method workflow information request. It is either a success holding the
 * request action model or a failure holding the error. Both public constructors feed the private
 * one, which fixes Ok and leaves the unused side null. Equality checks the cached hash, then Ok,
 * then Data and Error with null-aware comparisons. The operators and both Equals overloads all
 * funnel into the typed Equals.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation
{
	/// <summary>
	/// Responses are either RequestActionModel or RequestActionError.
	/// </summary>
	public sealed class MethodWorkflowInformationActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<MethodWorkflowInformationActionResponse>
	{
		/// <summary>
		/// Computed once on the first GetHashCode call from Ok, Data and Error, then returned
		/// unchanged.
		/// </summary>
		private int? _hashCode;

		/// <summary>
		/// OK
		/// </summary>
		public MethodWorkflowInformationActionResponse(IRequestActionModel data)
			: this(ok: true, data: data, error: null)
		{
		}

		/// <summary>
		/// ERROR
		/// </summary>
		public MethodWorkflowInformationActionResponse(IRequestActionError error)
			: this(ok: false, data: null, error: error)
		{
		}

		/// <summary>
		/// The success path passes ok true with a null error, and the error path passes ok false
		/// with null data, so exactly one side is set unless a caller passes null.
		/// </summary>
		private MethodWorkflowInformationActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
		{
			Ok = ok;
			Data = data;
			Error = error;
		}

		public bool Ok { get; private set; }
		public IRequestActionModel Data { get; private set; }
		public IRequestActionError Error { get; private set; }

		public bool Equals(MethodWorkflowInformationActionResponse other)
		{
			// Null-aware checks let two error responses match even though both have null Data, and
			// the same holds for Error on two successes.
			return other != null &&
				   GetHashCode().Equals(other.GetHashCode()) &&
				   Ok.Equals(other.Ok) &&
				   ((Data == null && other.Data == null) || (Data?.Equals(other.Data) == true)) &&
				   ((Error == null && other.Error == null) || (Error?.Equals(other.Error) == true));
		}

		public override bool Equals(object obj)
		{
			return obj is MethodWorkflowInformationActionResponse other && Equals(other);
		}

		/// <summary>
		/// Any other IRequestActionResponse implementation compares unequal here, even if its Ok,
		/// Data and Error match.
		/// </summary>
		public bool Equals(IRequestActionResponse obj)
		{
			return obj is MethodWorkflowInformationActionResponse other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Combining Ok as well as Data and Error keeps an OK response and an error response
			// from sharing the same inputs to the hash.
			_hashCode ??= HashCodeHelper.Combine(Ok, Data, Error);
			return _hashCode.Value;
		}

		public static bool operator ==(
			MethodWorkflowInformationActionResponse leftSide,
			MethodWorkflowInformationActionResponse rightSide)
		{
			return ReferenceEquals(leftSide, null) ? ReferenceEquals(rightSide, null) : leftSide.Equals(rightSide);
		}

		public static bool operator !=(
			MethodWorkflowInformationActionResponse leftSide,
			MethodWorkflowInformationActionResponse rightSide)
		{
			return !(leftSide == rightSide);
		}
	}
}
