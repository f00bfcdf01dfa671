/*
 * Holds the operator name sent with an add-operator request and converts it to and from UTF-8 JSON
 * bytes for the command protocol. The request handler's DeserializeArguments calls Deserialize on
 * the received buffer, and ActionAsync then reads OperatorName from the result. Equality compares
 * the cached hash and then the name.
 */
using System;
using System.Linq;
using System.Text;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.AddOperator
{
    /// <summary>
    /// Command arguments for adding an operator to the system.
    /// </summary>
    public sealed class AddOperatorArguments : ICommandArguments, IEquatable<AddOperatorArguments>
    {
        private int? _hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOperatorArguments"/> class with the specified operator name.
        /// </summary>
        public AddOperatorArguments(string operatorName)
        {
            OperatorName = operatorName;
        }

        public string OperatorName { get; private set; }

        public bool Equals(AddOperatorArguments other)
        {
            // The string comparison is ordinal, so names that differ only in letter case are
            // unequal.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && (OperatorName == null && other.OperatorName == null || OperatorName.Equals(other.OperatorName));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AddOperatorArguments);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(OperatorName)).Value;
        }

        public static bool operator ==(AddOperatorArguments leftSide, AddOperatorArguments rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(AddOperatorArguments leftSide, AddOperatorArguments rightSide)
        {
            return !(leftSide == rightSide);
        }

        public static AddOperatorArguments Deserialize(IImmutableList<byte> bytes)
        {
            string converted = Encoding.UTF8.GetString(bytes.ToArray());

            // Newtonsoft.Json builds the object through the constructor, matching its operatorName
            // parameter to the OperatorName key by name.
            return JsonConvert.DeserializeObject<AddOperatorArguments>(converted);
        }

        public IImmutableList<byte> Serialize()
        {
            // Serializes this object to JSON such as {"OperatorName":"Lab1"}, the form that
            // Deserialize reads back.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }
    }
}
