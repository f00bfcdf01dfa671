/*
 * Wraps the AddOperatorDTO result of an add-operator request as a request action model, with value
 * equality and a JSON wire form. The request handler builds it around the DTO and places it in a
 * success AddOperatorActionResponse, and Serialize turns the DTO into UTF-8 JSON bytes.
 */
using System;
using System.Text;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.AddOperator
{
    /// <summary>
    /// Represents a data model for an AddOperator action command.
    /// </summary>
    public sealed class AddOperatorActionModel : IRequestActionModel, IEquatable<AddOperatorActionModel>
    {
        private int? _hashCode;

        public AddOperatorActionModel(AddOperatorDTO data)
        {
            Data = data;
        }

        public AddOperatorDTO Data { get; private set; }

        public bool Equals(AddOperatorActionModel other)
        {
            // Comparing the cached hashes first rejects most unequal models cheaply, and equal
            // hashes still need Data.Equals to confirm the match.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && Data.Equals(other.Data);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AddOperatorActionModel);
        }

        public override int GetHashCode()
        {
            // The hash is computed on the first call and then reused, which holds because Data is
            // only set in the constructor.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        public IImmutableList<byte> Serialize()
        {
            // Only Data is written, so the bytes hold the DTO's JSON, such as
            // {"IsOperatorAdded":true}, rather than the model itself.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
        }

        public static bool operator ==(AddOperatorActionModel leftSide, AddOperatorActionModel rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(AddOperatorActionModel leftSide, AddOperatorActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
