/*
 * Holds the single input of a workflow screen request, a method identifier Guid, and converts it
 * to and from UTF-8 JSON with Newtonsoft.Json. WorkflowScreenRequestHandler.DeserializeArguments
 * calls Deserialize on each incoming buffer, and Serialize writes the matching bytes. Equality
 * depends on MethodId alone, with cached hash codes compared first.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// Arguments provided from the client for the get workflow screen request.
    /// </summary>
    public sealed class GetWorkflowScreenArguments : ICommandArguments, IEquatable<GetWorkflowScreenArguments>
    {
        /// <summary>
        /// Hash cached on first use. MethodId has a private setter and is assigned only in the
        /// constructor, so the cached value stays valid.
        /// </summary>
        int? _hashCode;

        /// <summary>
        /// An instance of <see cref="GetWorkflowScreenArguments"/>
        /// </summary>
        public GetWorkflowScreenArguments(Guid methodId)
        {
            this.MethodId = methodId;
        }

        /// <summary>
        /// The unique identifier for a <see cref="CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.BqrMethodWrapper"/>
        /// used for the request arguments.
        /// </summary>
        public Guid MethodId { get; private set; }

        /// <inheritdoc/>
        public bool Equals(GetWorkflowScreenArguments other)
        {
            if (other is null)
                return false;

            // Early exit, because differing hashes mean differing method identifiers.
            if (!this.GetHashCode().Equals(other.GetHashCode()))
                return false;

            // Final comparison uses only the Guid, so two instances built from the same identifier
            // are equal.
            return this.MethodId.Equals(other.MethodId);
        }


        /// <inheritdoc/>
        public override bool Equals(object obj)
            => this.Equals(obj as GetWorkflowScreenArguments);

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            this._hashCode ??= HashCodeHelper.Combine(this.MethodId);
            return this._hashCode.Value;
        }

        /// <inheritdoc/>
        public static bool operator ==(GetWorkflowScreenArguments leftSide, GetWorkflowScreenArguments rightSide)
        {
            // Null on the left equals only null on the right, and a non-null left defers to
            // Equals.
            if (leftSide is null)
                return rightSide is null;
            return leftSide.Equals(rightSide);
        }

        /// <inheritdoc/>
        public static bool operator !=(GetWorkflowScreenArguments leftSide, GetWorkflowScreenArguments rightSide)
            => !(leftSide == rightSide);

        /// <summary>
        /// From bytes to <see cref="GetWorkflowScreenArguments"/>.
        /// </summary>
        public static GetWorkflowScreenArguments Deserialize(IImmutableList<byte> bytes)
        {
            // Copies the immutable list into an array because Encoding.GetString takes an array.
            string json = Encoding.UTF8.GetString(bytes.ToArray());
            // With no parameterless constructor, Newtonsoft passes the JSON MethodId value to the
            // methodId constructor parameter. A buffer holding the JSON text null yields a null
            // result.
            return JsonConvert.DeserializeObject<GetWorkflowScreenArguments>(json);
        }

        /// <inheritdoc/>
        public IImmutableList<byte> Serialize()
        {
            // Writes only the public MethodId property; the private hash cache field is not
            // serialized, so the output round-trips through Deserialize.
            var json = JsonConvert.SerializeObject(this);
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(json));
        }
    }
}
