/*
 * Carries the result of a get-method-details request, which is either a model on success or an
 * error on failure, with Ok telling which. Both public constructors pick the case and pass through
 * one private constructor, so Ok is true exactly when the response is built from a model. Equality
 * has typed, interface and object overloads that all end in the typed check, which compares the
 * cached hash first and then Ok, Data and Error in turn.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails
{
    public sealed class GetMethodDetailsActionResponse : IRequestActionResponse, IEquatable<GetMethodDetailsActionResponse>
    {
        private int? _hashCode;

        /// <summary>
        /// Success case: Ok becomes true and Error stays null, and data is passed on without a null
        /// check.
        /// </summary>
        public GetMethodDetailsActionResponse(IRequestActionModel data)
            : this(true, data, null)
        {
        }
        /// <summary>
        /// Failure case: Ok becomes false and Data stays null.
        /// </summary>
        public GetMethodDetailsActionResponse(IRequestActionError error) : this(false, null, error)
        {
        }

        private GetMethodDetailsActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        #region IEquatable
        public bool Equals(GetMethodDetailsActionResponse other)
        {
            // A null Data or Error on this side matches only a null on the other side, and a
            // non-null one defers to its own Equals.
            return other is object && GetHashCode().Equals(other.GetHashCode())
                                   && Ok.Equals(other.Ok)
                                   && ((Data != null && Data.Equals(other.Data)) || (Data == null && other.Data == null))
                                   && ((Error != null && Error.Equals(other.Error)) || (Error == null && other.Error == null));
        }

        /// <summary>
        /// Lets a response be compared through its interface, and a response of any other type is
        /// never equal.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            return obj is GetMethodDetailsActionResponse objAsWorkflowScreenFieldSetActionResponse
                   && Equals(objAsWorkflowScreenFieldSetActionResponse);
        }

        public override bool Equals(object obj)
        {
            return obj is GetMethodDetailsActionResponse objAsWorkflowScreenFieldSetActionResponse
                   && Equals(objAsWorkflowScreenFieldSetActionResponse);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).Value;
        }

        public static bool operator ==(GetMethodDetailsActionResponse leftSide, GetMethodDetailsActionResponse rightSide)
        {
           return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodDetailsActionResponse leftSide, GetMethodDetailsActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
