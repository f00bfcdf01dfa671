/*
 * Wraps a WorkflowScreenDTO as the result data of a workflow screen request. Two models are equal
 * when their DTOs are equal, checked first by comparing cached hash codes and then by the DTO's
 * own Equals. Serialize turns only the DTO into UTF-8 JSON bytes with Newtonsoft.Json.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Text;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// The model of the workflow screen action.
    /// </summary>
    public sealed class GetWorkflowScreenActionModel : IRequestActionModel, IEquatable<GetWorkflowScreenActionModel>
    {
        /// <summary>
        /// Filled on the first GetHashCode call and reused afterwards. Data is get-only, so the
        /// reference being hashed never changes.
        /// </summary>
        int? _hashCode;

        /// <summary>
        /// Creates a instance of <see cref="GetWorkflowScreenActionModel"/>
        /// </summary>
        public GetWorkflowScreenActionModel(WorkflowScreenDTO data)
        {
            Data = data;
        }

        /// <summary>
        /// Gets the workflow screen data.
        /// </summary>
        public WorkflowScreenDTO Data { get; }

        /// <inheritdoc/>
        public bool Equals(GetWorkflowScreenActionModel other)
        {
            if (other is null)
                return false;

            // Cheap early exit, since unequal hashes mean unequal models, while equal hashes still
            // need the full check below.
            if (!this.GetHashCode().Equals(other.GetHashCode()))
                return false;

            // Two null DTOs count as equal, and a null on only one side gives false through the ??
            // fallback or the DTO's Equals.
            return ((this.Data == null && other.Data == null) || (this.Data?.Equals(other.Data) ?? false));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj) => Equals(obj as GetWorkflowScreenActionModel);

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            this._hashCode ??= HashCodeHelper.Combine(this.Data);
            return this._hashCode.Value;
        }

        /// <inheritdoc/>
        public static bool operator ==(GetWorkflowScreenActionModel leftSide, GetWorkflowScreenActionModel rightSide)
        {
            // Null on the left equals only null on the right; otherwise Equals handles a null
            // right side.
            if (leftSide is null)
                return rightSide is null;
            return leftSide.Equals(rightSide);
        }

        /// <inheritdoc/>
        public static bool operator !=(GetWorkflowScreenActionModel leftSide, GetWorkflowScreenActionModel rightSide) => !(leftSide == rightSide);

        /// <inheritdoc/>
        public IImmutableList<byte> Serialize()
        {
            // A null Data serializes to the JSON text null rather than failing.
            return Immutable2.ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this.Data)));
        }
    }
}
