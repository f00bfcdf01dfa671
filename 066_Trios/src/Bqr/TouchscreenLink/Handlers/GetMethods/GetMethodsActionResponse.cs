using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Represents the response for the GetMethods action
    /// </summary>
    /// <seealso cref="CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces.IRequestActionResponse" />
    public sealed class GetMethodsActionResponse : IRequestActionResponse, IEquatable<GetMethodsActionResponse>
    {
        #region Properties

        /// <summary>
        /// True only when the response was built from data. The error constructor always sets it to
        /// false.
        /// </summary>
        public bool Ok { get; private set; }

        /// <summary>
        /// Null whenever Ok is false.
        /// </summary>
        public IRequestActionModel Data { get; private set; }

        /// <summary>
        /// Null whenever Ok is true. Exactly one of Data and Error is set, depending on which
        /// constructor was used.
        /// </summary>
        public IRequestActionError Error { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// A success response. The data itself may still be null if the caller passes null.
        /// </summary>
        public GetMethodsActionResponse(IRequestActionModel data) : this(true, data, null)
        {
        }

        /// <summary>
        /// A failure response; Data is always null.
        /// </summary>
        public GetMethodsActionResponse(IRequestActionError error) : this(false, null, error)
        {
        }

        /// <summary>
        /// Both public constructors go through here, which keeps Ok, Data and Error consistent with
        /// each other.
        /// </summary>
        private GetMethodsActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        #endregion

        #region IEquatable<GetMethodsActionResponse> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GetMethodsActionResponse other)
        {
            // Ok, Data and Error all have to match. Data is compared null-safely: two nulls are
            // equal, and one null is not.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && Ok.Equals(other.Ok) &&
                   ((Data == null && other.Data == null) || (Data?.Equals(other.Data) ?? false)) &&
                   (Error == null && other.Error == null || Error != null && Error.Equals(other.Error));
        }
        #endregion

        #region IEquatable<IRequestActionResponse> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="obj">An object to compare with this object.</param>
        public bool Equals(IRequestActionResponse obj)
        {
            // Any other IRequestActionResponse implementation is never equal to this one, even
            // when it holds the same values.
            return (obj is GetMethodsActionResponse) && Equals((GetMethodsActionResponse)obj);
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return (obj is GetMethodsActionResponse) && Equals((GetMethodsActionResponse)obj);
        }

        /// <summary>
        /// The hash is cached. All three properties are fixed once construction finishes.
        /// </summary>
        private int? _hashCode;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            // Ok is part of the hash, so a success and a failure that both carry null payloads
            // still hash differently in most cases.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).Value;
        }

        public static bool operator ==(GetMethodsActionResponse leftSide, GetMethodsActionResponse rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodsActionResponse leftSide, GetMethodsActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
