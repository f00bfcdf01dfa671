/*
 * Carries the outcome of an add-operator request as either a success holding a request action
 * model or a failure holding an error. Both public constructors funnel into one private
 * constructor that fixes Ok, Data and Error, and value equality plus a cached hash compare all
 * three.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.AddOperator
{
    /// <summary>
    /// Represents the response indicating whether the requested action was successful and provides associated data or
    /// error information.
    /// </summary>
    /// <remarks>The response is either a success containing data or a failure containing error
    /// information.<br/> Check the Ok property to determine the result before accessing Data or Error.</remarks>
    public sealed class AddOperatorActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<AddOperatorActionResponse>
    {
        private int? _hashCode;

        /// <summary>
        /// Success case: Ok is true and Error is left null, so callers check Ok before reading
        /// Data.
        /// </summary>
        public AddOperatorActionResponse(IRequestActionModel data) : this(true, data, null)
        {

        }

        public AddOperatorActionResponse(IRequestActionError error) : this(false, null, error)
        {

        }

        private AddOperatorActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        /// <summary>
        /// Hashes are compared first. Then Data and Error each count as equal when both sides are
        /// null or when Equals on this side returns true, so a null on only one side makes the
        /// responses unequal.
        /// </summary>
        public bool Equals(AddOperatorActionResponse other)
        {
            return other != null && GetHashCode().Equals(other.GetHashCode()) && Ok.Equals(other.Ok)
                && ((Data == null && other.Data == null) || (Data?.Equals(other.Data) == true))
                && (Error == null && other.Error == null || (Error?.Equals(other.Error) == true));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AddOperatorActionResponse);
        }

        /// <summary>
        /// Any other IRequestActionResponse implementation casts to null and so compares unequal,
        /// even when it holds the same Ok, Data and Error.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            return Equals(obj as AddOperatorActionResponse);
        }

        public override int GetHashCode()
        {
            // Cached on first use, which stays valid because Ok, Data and Error never change after
            // construction.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).Value;
        }

        public static bool operator ==(AddOperatorActionResponse leftSide, AddOperatorActionResponse rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(AddOperatorActionResponse leftSide, AddOperatorActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
