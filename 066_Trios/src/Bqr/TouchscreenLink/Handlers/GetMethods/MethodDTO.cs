using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Represents a method DTO with minimal information needed for touchscreen display.
    /// </summary>
    /// <seealso cref="IEquatable{MethodDTO}" />
    public sealed class MethodDTO : IEquatable<MethodDTO>
    {
        #region Properties

        /// <summary>
        /// Gets the method ID.
        /// </summary>
        public Guid MethodId { get; private set; }

        /// <summary>
        /// Gets the method name.
        /// </summary>
        public string MethodName { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodDTO" /> class.
        /// </summary>
        /// <param name="methodModel">The method model.</param>
        public MethodDTO(BqrMethodModel methodModel)
        {
            // Copies only the id and name, so later changes to the model do not reach this object.
            MethodId = methodModel.Id;
            MethodName = methodModel.Name;
        }

        /// <summary>
        /// Builds an entry without a full method model, for example when a reply is rebuilt from id
        /// and name.
        /// </summary>
        public MethodDTO(Guid id, string name)
        {
            MethodId = id;
            MethodName = name;
        }

        #endregion

        #region IEquatable<MethodDTO> Members

        /// <summary>
        /// Hash codes are compared first as a cheap early exit; only equal hashes go on to the id
        /// and name checks. Two null names count as equal.
        /// </summary>
        public bool Equals(MethodDTO other)
        {
            return other != null && GetHashCode().Equals(other.GetHashCode()) && MethodId.Equals(other.MethodId)
                   && (MethodName == null && other.MethodName == null || MethodName != null && MethodName.Equals(other.MethodName));
        }

        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
        {
            return(obj is MethodDTO) && Equals((MethodDTO)obj);
        }

        /// <summary>
        /// The hash is cached on first use. This works because both properties have private setters
        /// and are set only in a constructor.
        /// </summary>
        private int? _hashCode = null;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            // The first call computes and stores the hash; later calls return the stored value.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(MethodId, MethodName)).Value;
        }

        /// <summary>
        /// Two null references are equal. A null left side is never equal to a non-null right side,
        /// so Equals is never called on null.
        /// </summary>
        public static bool operator ==(MethodDTO leftSide, MethodDTO rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(MethodDTO leftSide, MethodDTO rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
