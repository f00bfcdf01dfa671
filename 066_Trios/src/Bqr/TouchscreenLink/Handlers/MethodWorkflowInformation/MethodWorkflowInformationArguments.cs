/*
 * Holds the method Guid sent as command arguments and converts it to and from UTF-8 JSON.
 * Serialize writes the whole object, and Deserialize reads that JSON back through the constructor,
 * so a round trip yields an equal instance. Equality and hashing depend only on MethodId, with the
 * hash computed once and cached.
 */
using System;
using System.Linq;
using System.Text;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;


namespace Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation
{
	/// <summary>
	/// MethodWorkFlowInformation Arguments
	/// </summary>
	public sealed class MethodWorkflowInformationArguments : ICommandArguments, IEquatable<MethodWorkflowInformationArguments>
	{
		private int? _hashCode;

		/// <summary>
		/// The parameter name methodId is what lets JSON deserialization bind the MethodId property
		/// back through this constructor.
		/// </summary>
		public MethodWorkflowInformationArguments(Guid methodId)
		{
			MethodId = methodId;
		}

		public Guid MethodId { get; private set; }

		public bool Equals(MethodWorkflowInformationArguments other)
		{
			// The hashes compare first as a quick reject, and then the Guids are compared directly
			// in case two different ids share a hash.
			return other != null &&
				GetHashCode().Equals(other.GetHashCode()) &&
				MethodId.Equals(other.MethodId);
		}

		public override bool Equals(object obj)
		{
			return obj is MethodWorkflowInformationArguments other && Equals(other);
		}

		public override int GetHashCode()
		{
			// MethodId is only set in the constructor, so the cached value stays consistent with
			// it.
			_hashCode ??= HashCodeHelper.Combine(MethodId);
			return _hashCode.Value;
		}

		public static bool operator ==(
			MethodWorkflowInformationArguments leftSide,
			MethodWorkflowInformationArguments rightSide)
		{
			return ReferenceEquals(leftSide, null) ?
				ReferenceEquals(rightSide, null) :
				leftSide.Equals(rightSide);
		}

		public static bool operator !=(
			MethodWorkflowInformationArguments leftSide,
			MethodWorkflowInformationArguments rightSide)
		{
			return !(leftSide == rightSide);
		}

		public static MethodWorkflowInformationArguments Deserialize(IImmutableList<byte> bytes)
		{
			// The whole byte list is copied into an array and decoded as UTF-8 before parsing.
			string json = Encoding.UTF8.GetString(bytes.ToArray());
			// Newtonsoft uses the single public constructor and matches its methodId parameter to
			// the MethodId JSON property by name, ignoring case.
			return JsonConvert.DeserializeObject<MethodWorkflowInformationArguments>(json);
		}

		public IImmutableList<byte> Serialize()
		{
			// Serializing this emits the public MethodId property. The private cached hash field
			// is not written, because Newtonsoft includes only public members by default.
			return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
		}
	}
}
