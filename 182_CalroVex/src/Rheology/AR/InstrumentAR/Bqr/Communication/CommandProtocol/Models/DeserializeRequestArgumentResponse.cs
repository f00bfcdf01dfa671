/*
 * Holds the outcome of deserializing a request argument: either Ok with the arguments or not Ok
 * with an error message. Both public constructors funnel into one private constructor, so every
 * instance has one of those two shapes. Equality compares the cached hash codes first as a quick
 * reject, then compares Ok, Arguments and ErrorMessage. The == and != operators route through the
 * same Equals.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public class DeserializeRequestArgumentResponse : IDeserializeRequestArgumentResponse,
		IEquatable<IDeserializeRequestArgumentResponse>, IEquatable<DeserializeRequestArgumentResponse>
	{
		/// <summary>
		/// Success shape: Ok is true and ErrorMessage stays null.
		/// </summary>
		public DeserializeRequestArgumentResponse(ICommandArguments arguments) : this(true, arguments, null)
		{}

		/// <summary>
		/// Failure shape: Ok is false and Arguments stays null.
		/// </summary>
		public DeserializeRequestArgumentResponse(string errorMessage) : this(false, null, errorMessage)
		{ }

		private DeserializeRequestArgumentResponse(bool ok, ICommandArguments arguments, string errorMessage)
		{
			Ok = ok;
			Arguments = arguments;
			ErrorMessage = errorMessage;
		}

		public bool Ok { get; private set; }
		public ICommandArguments Arguments { get; private set; }
		public string ErrorMessage { get; private set; }

		#region IEquatable<DeserializeRequestArgumentResponse>

		/// <summary>
		/// Filled by the first GetHashCode call and reused afterwards; the properties are only
		/// assigned in the constructor.
		/// </summary>
		private int? _hashCode;

		/// <summary>
		/// Two null fields count as equal, while a null on only one side fails the check.
		/// </summary>
		public bool Equals(DeserializeRequestArgumentResponse other) => !(other is null) &&
		                                                                GetHashCode().Equals(other.GetHashCode()) &&
		                                                                Ok.Equals(other.Ok) &&
		                                                                (Arguments == null && other.Arguments == null || Arguments?.Equals(other.Arguments) == true) &&
		                                                                (ErrorMessage == null && other.ErrorMessage == null || ErrorMessage?.Equals(other.ErrorMessage) == true);

		public override bool Equals(object obj)
			=> obj is DeserializeRequestArgumentResponse deserializeRequestArgumentResponse &&
			   Equals(deserializeRequestArgumentResponse);

		/// <summary>
		/// Only a DeserializeRequestArgumentResponse can match here; any other implementation of
		/// the interface yields false.
		/// </summary>
		public bool Equals(IDeserializeRequestArgumentResponse obj)
			=> obj is DeserializeRequestArgumentResponse deserializeRequestArgumentResponse &&
			   Equals(deserializeRequestArgumentResponse);

		public override int GetHashCode()
			=> _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Arguments, ErrorMessage)).Value;

		public static bool operator ==(DeserializeRequestArgumentResponse leftSide,
			DeserializeRequestArgumentResponse rightSide) =>
			leftSide is null ? rightSide is null : leftSide.Equals(rightSide);

		public static bool operator !=(DeserializeRequestArgumentResponse leftSide,
			DeserializeRequestArgumentResponse rightSide) => !(leftSide == rightSide);

		#endregion
	}
}
