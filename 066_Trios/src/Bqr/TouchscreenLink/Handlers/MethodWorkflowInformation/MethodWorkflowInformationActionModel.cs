/*
 * Holds a non-null MethodWorkflowInformationDTO payload and turns it into UTF-8 JSON bytes for
 * sending. Equality is by value. Two models match when their cached hash codes agree and their
 * Data objects are equal. The == and != operators route through the same typed Equals.
 */
using System;

using Immutable2;

using Newtonsoft.Json;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

using Text = System.Text;

namespace Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation
{
	/// <summary>
	/// Request data sent by TriOS
	/// </summary>
	public sealed class MethodWorkflowInformationActionModel : IRequestActionModel, IEquatable<MethodWorkflowInformationActionModel>
	{
		/// <summary>
		/// Filled on the first GetHashCode call and reused afterwards, so the hash reflects Data as
		/// it was at that moment.
		/// </summary>
		private int? _hashCode;

		public MethodWorkflowInformationActionModel(MethodWorkflowInformationDTO data)
		{
			// A null payload is rejected here, so a constructed model never starts with a null
			// Data.
			Data = data ?? throw new ArgumentNullException(nameof(data));
		}

		public MethodWorkflowInformationDTO Data { get; private set; }

		public bool Equals(MethodWorkflowInformationActionModel other)
		{
			// The hash comparison is a cheap early reject before the full Data comparison runs.
			return other != null &&
				   GetHashCode().Equals(other.GetHashCode()) &&
				   (ReferenceEquals(Data, null) && ReferenceEquals(other.Data, null) || Data?.Equals(other.Data) == true);
		}

		public override bool Equals(object obj)
		{
			return obj is MethodWorkflowInformationActionModel other && Equals(other);
		}

		public override int GetHashCode()
		{
			_hashCode ??= HashCodeHelper.Combine(Data);
			return _hashCode.Value;
		}

		public static bool operator ==(
			MethodWorkflowInformationActionModel leftSide,
			MethodWorkflowInformationActionModel rightSide)
		{
			return ReferenceEquals(leftSide, null) ?
				ReferenceEquals(rightSide, null) :
				leftSide.Equals(rightSide);
		}

		public static bool operator !=(
			MethodWorkflowInformationActionModel leftSide,
			MethodWorkflowInformationActionModel rightSide)
		{
			return !(leftSide == rightSide);
		}

		public IImmutableList<byte> Serialize()
		{
			// Only Data is written, not this wrapper: the DTO becomes its own JSON object, and
			// those characters are encoded as UTF-8 into an immutable byte list.
			return ImmutableList<byte>.Create(Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
		}
	}
}
