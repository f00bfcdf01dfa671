/*
 * Holds the one argument of a get-method-details command, the method's Guid, and turns it to and
 * from UTF-8 JSON bytes. Serialize writes the whole object and the static Deserialize reads the
 * same shape back, so a round trip gives an equal instance. Equality and hashing use only
 * MethodId, and the hash is cached after first use.
 */
using System;
using System.Linq;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails
{
    public sealed class GetMethodDetailsArguments : ICommandArguments, IEquatable<GetMethodDetailsArguments>
    {
        private int? _hashCode;

        public GetMethodDetailsArguments(Guid methodId)
        {
            MethodId = methodId;
        }

        public Guid MethodId { get; private set; }

        #region IEquatable
        public bool Equals(GetMethodDetailsArguments other)
        {
            return other is object && GetHashCode().Equals(other.GetHashCode())
                   && MethodId.Equals(other.MethodId);
        }

        public override bool Equals(object obj)
        {
            return obj is GetMethodDetailsArguments objAsGetMethodDetailsArguments
                && Equals(objAsGetMethodDetailsArguments);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(MethodId)).Value;
        }

        public static bool operator ==(GetMethodDetailsArguments leftSide, GetMethodDetailsArguments rightSide)
        {
           return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodDetailsArguments leftSide, GetMethodDetailsArguments rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion

        #region Serialization
        public static GetMethodDetailsArguments Deserialize(IImmutableList<byte> bytes)
        {
            // The inverse of Serialize: the bytes are copied to an array and decoded as UTF-8
            // before the JSON is parsed.
            var payload = System.Text.Encoding.UTF8.GetString(bytes.ToArray());
            // With no parameterless constructor, Json.NET builds the object through the Guid
            // constructor, matching its methodId parameter to the MethodId property in the JSON.
            return JsonConvert.DeserializeObject<GetMethodDetailsArguments>(payload);
        }
        #endregion

        #region IRequestArguments
        public IImmutableList<byte> Serialize()
        {
            // The JSON holds a single MethodId property, and the private _hashCode field is left
            // out because Json.NET writes only public members by default.
            return ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }
        #endregion
    }
}
