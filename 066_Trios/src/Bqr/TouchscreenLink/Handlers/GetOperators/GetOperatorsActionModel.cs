/*
 * Wraps the list of operator strings that a get-operators request returns, so the list can be
 * compared and sent back as bytes. Equality goes through the cached hash code, and Serialize turns
 * the list into UTF-8 JSON.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetOperators
{
    using System;
    using Immutable2;
    using Newtonsoft.Json;
    using System.Text;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    public sealed class GetOperatorsActionModel : IRequestActionModel, IEquatable<GetOperatorsActionModel>
    {
        /// <summary>
        /// Filled on the first GetHashCode call and reused afterwards; Data has only a private
        /// setter, so nothing in this class changes it after construction.
        /// </summary>
        private int? _hashCode;

        #region Interface

        public GetOperatorsActionModel(IImmutableList<string> data)
        {
            this.Data = data;
        }

        #endregion

        public IImmutableList<string> Data { get; private set; }

        #region Equality

        public bool Equals(GetOperatorsActionModel other)
        {
            // Unequal hashes reject early; equal hashes still need the Data comparison, because
            // different lists can share a hash.
            return other != null
                   && this.GetHashCode().Equals(other.GetHashCode())
                   && this.Data.Equals(other.Data);
        }

        public override bool Equals(object obj)
        {
            var item = obj as GetOperatorsActionModel;
            return item != null && this.Equals(item);
        }

        public override int GetHashCode()
        {
            return this._hashCode ??
                   (int)(this._hashCode = HashCodeHelper.Combine(this.Data)); 
        }

        public static bool operator ==(GetOperatorsActionModel leftSide, GetOperatorsActionModel rightSide)
        {
            if (ReferenceEquals(leftSide, null))
            {
                return ReferenceEquals(rightSide, null);
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetOperatorsActionModel leftSide, GetOperatorsActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion

        public IImmutableList<byte> Serialize()
        {
            // A list holding "a" and "b" becomes the JSON text ["a","b"], and its UTF-8 bytes form
            // the returned list.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this.Data)));
        }
    }
}
