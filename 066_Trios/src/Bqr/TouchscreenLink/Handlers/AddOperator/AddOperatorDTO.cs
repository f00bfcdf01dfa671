using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.AddOperator
{
    /// <summary>
    /// Data transfer object containing the result of an add operator action.
    /// </summary>
    public sealed class AddOperatorDTO : IEquatable<AddOperatorDTO>
    {
        /// <summary>
        /// The hash is cached because IsOperatorAdded is fixed after construction.
        /// </summary>
        private int? _hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOperatorDTO"/> class.
        /// </summary>
        public AddOperatorDTO(bool isOperatorAdded)
        {
            IsOperatorAdded = isOperatorAdded;
        }

        /// <summary>
        /// Gets a value indicating whether the operator was added.
        /// </summary>
        public bool IsOperatorAdded { get; private set; }

        public bool Equals(AddOperatorDTO other)
        {
            return other != null && GetHashCode().Equals(other.GetHashCode()) && IsOperatorAdded.Equals(other.IsOperatorAdded);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AddOperatorDTO);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(IsOperatorAdded)).Value;
        }

        public static bool operator ==(AddOperatorDTO leftSide, AddOperatorDTO rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(AddOperatorDTO leftSide, AddOperatorDTO rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
