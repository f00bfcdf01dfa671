using System;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General.ReadOnlyScalars
{
    /// <summary>
    /// A read-only scalar value that is not numeric. Therefore, it maintains its exact type.
    /// </summary>
    internal sealed class NonNumericReadOnlyScalar<TValue> : IReadOnlyScalar
    {
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="id">The ID of this scalar. Not generally equal to the variable ID, as multiple constructs can be
        /// based on a single variable.</param>
        /// <param name="variableId">The ID of the variable on which this scalar is based. Not generally equal to the ID, as
        /// multiple constructs can be based on a single variable.</param>
        /// <param name="value">Value of the scalar.</param>
        public NonNumericReadOnlyScalar(
            Guid id,
            Guid variableId,
            ValueStorageType valueStorageType,
            TValue value)
        {
            m_id = id;
            m_variableId = variableId;
            m_valueStorageType = valueStorageType;
            m_value = value;
        }

        /// <inheritdoc />
        public Guid Id
        {
            get { return m_id; }
        }

        /// <inheritdoc />
        public Guid VariableId
        {
            get { return m_variableId; }
        }

        /// <inheritdoc />
        public ValueStorageType StorageType
        {
            get { return m_valueStorageType;  }
        }
        
        /// <inheritdoc />
        public Boolean IsNumeric
        {
            // Reports false so callers fall back to GetBool, GetDateTime or GetString; every
            // numeric getter throws.
            get { return false; }
        }

        /// <inheritdoc />
        public Boolean GetBool()
        {
            // Succeeds only if TValue is exactly bool; a string "true" is not parsed.
            return TryConvertValue<Boolean>();
        }

        /// <inheritdoc />
        public DateTime GetDateTime()
        {
            return TryConvertValue<DateTime>();
        }

        /// <inheritdoc />
        public Double GetDouble()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(Double).FullName);
        }

        /// <inheritdoc />
        public Single GetFloat()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(Single).FullName);
        }

        /// <inheritdoc />
        public Int64 GetLong()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(Int64).FullName);
        }

        /// <inheritdoc />
        public UInt64 GetULong()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(UInt64).FullName);
        }

        /// <inheritdoc />
        public Int32 GetInt()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(Int32).FullName);
        }

        /// <inheritdoc />
        public UInt32 GetUInt()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(UInt32).FullName);
        }

        /// <inheritdoc />
        public Int16 GetShort()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(Int16).FullName);
        }

        /// <inheritdoc />
        public UInt16 GetUShort()
        {
            throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(UInt16).FullName);
        }

        /// <inheritdoc />
        public String GetString()
        {
            return TryConvertValue<String>();
        }

        /// <summary>
        /// Helper to perform the cast.
        /// </summary>
        private TOther TryConvertValue<TOther>()
        {
            if(typeof(TValue) == typeof(TOther))
            {
                TValue v = m_value;
                // The type check above makes this reinterpretation an identity, so no boxing is
                // needed for value types.
                return Unsafe.As<TValue,TOther>(ref v);
            }
            else
            {
                throw new InvalidCastException("Cannot cast " + typeof(TValue).FullName + " to " + typeof(TOther).FullName);
            }
        }

        /// <summary>
        /// Store fields
        /// </summary>
        private readonly Guid m_id;
        private readonly Guid m_variableId;
        private readonly ValueStorageType m_valueStorageType;
        private readonly TValue m_value;
    }
}
