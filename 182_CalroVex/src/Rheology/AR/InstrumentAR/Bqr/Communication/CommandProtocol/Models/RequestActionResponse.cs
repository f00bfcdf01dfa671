/*
 * Wraps the outcome of a requested action as either a success that carries a data model or a
 * failure that carries an error, and gives the wrapper value equality. Each public constructor
 * sets Ok to match which of the two it receives, and both pass through the private constructor.
 * Equality checks the hash first, then Ok, Data and Error, and treats two nulls as equal. The hash
 * is computed once and cached.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
    public sealed class RequestActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<RequestActionResponse>
    {
        /// <summary>
        /// Filled on the first GetHashCode call. This works because Ok, Data and Error have private
        /// setters and are only set in the constructor.
        /// </summary>
        private int? _hashCode;
  
        public RequestActionResponse(IRequestActionModel data)
        : this(true, data, null)
        {
        }

        public RequestActionResponse(IRequestActionError error)
            : this(false, null, error)
        {
        }

        RequestActionResponse(Boolean ok, IRequestActionModel data, IRequestActionError error)
        {
            this.Ok = ok;
            this.Data = data;
            this.Error = error;
        }

        public Boolean Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        public Boolean Equals(RequestActionResponse other)
        {
            // Comparing cached hashes first lets unequal responses fail cheaply. Matching hashes
            // still go through the full field checks.
            return other != null &&
                this.GetHashCode().Equals(other.GetHashCode()) &&
                this.Ok.Equals(other.Ok) &&
                ((this.Data == null && other.Data == null) || (this.Data?.Equals(other.Data) ?? false)) &&
                (((this.Error == null && other.Error == null) || this.Error?.Equals(other.Error) == true));
        }

        public override Boolean Equals(Object? obj)
        {
            return obj is RequestActionResponse other && this.Equals(other);
        }

        public Boolean Equals(IRequestActionResponse? obj)
        {
            return obj is RequestActionResponse other && this.Equals(other);
        }

        public override Int32 GetHashCode()
        {
            this._hashCode ??= HashCodeHelper.Combine(this.Ok, this.Data, this.Error);

            return this._hashCode.Value;
        }

        public static bool operator==(RequestActionResponse? leftSide, RequestActionResponse? rightSide)
          => leftSide is null ? rightSide is null : leftSide.Equals(rightSide);

        public static bool operator!=(RequestActionResponse? leftSide, RequestActionResponse? rightSide)
            => !(leftSide == rightSide);
    }
}
