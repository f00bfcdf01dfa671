/*
 * Carries the outcome of a workflow screen request, which is either a success holding an
 * IRequestActionModel or a failure holding an IRequestActionError. The public constructor that is
 * called decides which. Both funnel into one private constructor, so a success always has a null
 * Error and a failure always has null Data. Equality compares Ok, Data and Error after a quick
 * check of cached hash codes. Equality also accepts any IRequestActionResponse, but such a value
 * matches only when it is this same type.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// Sample's action response.
    /// </summary>
    public sealed class GetWorkflowScreenActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<GetWorkflowScreenActionResponse>
    {
        /// <summary>
        /// Hash cached on first use. The setters are private and only the constructor assigns them,
        /// so the cached value stays in step with Ok, Data and Error.
        /// </summary>
        int? _hashCode;

        /// <summary>
        /// Create OK action response.
        /// </summary>
        public GetWorkflowScreenActionResponse(IRequestActionModel data) : this(true, data, null) { }

        /// <summary>
        /// Create fail action response.
        /// </summary>
        public GetWorkflowScreenActionResponse(IRequestActionError error) : this(false, null, error) { }

        /// <summary>
        /// Single place where all three properties are set; for example, new
        /// GetWorkflowScreenActionResponse(model) arrives here as (true, model, null).
        /// </summary>
        private GetWorkflowScreenActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        /// <inheritdoc/>
        public bool Ok { get; private set; }

        /// <inheritdoc/>
        public IRequestActionModel Data { get; private set; }

        /// <inheritdoc/>
        public IRequestActionError Error { get; private set; }

        /// <inheritdoc/>
        public bool Equals(GetWorkflowScreenActionResponse other)
        {
            // A null other is never equal, which also covers a failed cast in the object and
            // interface overloads.
            if (other is null)
                return false;

            // Early exit, because differing hashes mean differing responses.
            if (!this.GetHashCode().Equals(other.GetHashCode()))
                return false;

            // All three parts must match. For Data and for Error, both null counts as equal, while
            // a null on only one side gives false.
            return this.Ok.Equals(other.Ok) &&
                ((this.Data == null && other.Data == null) || (this.Data?.Equals(other.Data) ?? false)) &&
                ((this.Error == null && other.Error == null) || (this.Error?.Equals(other.Error) ?? false));
        }

        /// <inheritdoc/>
        public bool Equals(IRequestActionResponse obj)
        {
            // Any other IRequestActionResponse implementation casts to null here and so compares
            // unequal.
            return Equals(obj as GetWorkflowScreenActionResponse);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj) => Equals(obj as GetWorkflowScreenActionResponse);

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Includes Ok alongside Data and Error, so a success and a failure never share a hash
            // merely because both nullable parts happen to hash alike.
            this._hashCode ??= CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.HashCodeHelper.Combine(this.Ok, this.Data, this.Error);
            return this._hashCode.Value;
        }

        /// <inheritdoc/>
        public static bool operator ==(GetWorkflowScreenActionResponse leftSide, GetWorkflowScreenActionResponse rightSide)
        {
            // Null on the left equals only null on the right.
            if (leftSide is null)
                return rightSide is null;
            return leftSide.Equals(rightSide);
        }

        /// <inheritdoc/>
        public static bool operator !=(GetWorkflowScreenActionResponse leftSide, GetWorkflowScreenActionResponse rightSide) => !(leftSide == rightSide);
    }
}
