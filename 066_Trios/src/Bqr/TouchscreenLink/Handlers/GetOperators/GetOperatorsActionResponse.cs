/*
 * Holds the outcome of a get-operators request: either a success carrying an action model or a
 * failure carrying an error. The two public constructors choose the case by routing through the
 * private one, so Ok is true when the response is built from a model and false when it is built
 * from an error. Equality checks the cached hash first, then each field, with nulls handled on
 * both sides.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetOperators
{
    using System;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    public sealed class GetOperatorsActionResponse : IRequestActionResponse, IEquatable<GetOperatorsActionResponse>
    {
        /// <summary>
        /// Computed lazily from Ok, Data and Error on the first GetHashCode call and then reused;
        /// all three have private setters, so the cached value stays in step with them.
        /// </summary>
        private int? _hashCode;

        public GetOperatorsActionResponse(IRequestActionModel data)
            : this(true, data, null)
        {
        }

        public GetOperatorsActionResponse(IRequestActionError error)
            : this(false, null, error)
        {
        }

        private GetOperatorsActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            this.Ok = ok;
            this.Data = data;
            this.Error = error;
        }

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        #region Equality

        public bool Equals(GetOperatorsActionResponse other)
        {
            // A null Data (or Error) on both sides counts as equal for that field; when this
            // side's value is null and the other's is not, the check yields false.
            return other != null
                   && this.GetHashCode().Equals(other.GetHashCode())
                   && this.Ok.Equals(other.Ok)
                   && (this.Data == null && other.Data == null || (this.Data?.Equals(other.Data) ?? false))
                   && (this.Error == null && other.Error == null || this.Error != null && this.Error.Equals(other.Error));
        }

        public override bool Equals(object obj)
        {
            var item = obj as GetOperatorsActionResponse;
            return item != null && this.Equals(item);
        }

        /// <summary>
        /// Lets callers that hold only the interface type compare responses; any other
        /// implementation of the interface gives false.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            var item = obj as GetOperatorsActionResponse;
            return item != null && this.Equals(item);
        }

        public override int GetHashCode()
        {
            return this._hashCode ??
                   (int)(this._hashCode = HashCodeHelper.Combine(this.Ok, this.Data, this.Error));
        }

        public static bool operator ==(GetOperatorsActionResponse leftSide, GetOperatorsActionResponse rightSide)
        {
            if (ReferenceEquals(leftSide, null))
            {
                return ReferenceEquals(rightSide, null);
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetOperatorsActionResponse leftSide, GetOperatorsActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
