using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General.ReadOnlyScalars
{
    /// <summary>
    /// Represents a read-only scalar double value.
    /// </summary>
    internal sealed class DoubleReadOnlyScalar : IReadOnlyScalar
    {
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="id">The ID of this scalar. Not generally equal to the variable ID, as multiple constructs can be
        /// based on a single variable.</param>
        /// <param name="variableId">The ID of the variable on which this scalar is based. Not generally equal to the ID, as
        /// multiple constructs can be based on a single variable.</param>
        /// <param name="value">The value of this scalar.</param>
        public DoubleReadOnlyScalar(
            Guid id,
            Guid variableId,
            Double value
        )
        {
            m_id = id;
            m_variableId = variableId;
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
            get { return ValueStorageType.Double; }
        }

        /// <inheritdoc />
        public Boolean IsNumeric
        {
            get { return true; }
        }

        /// <inheritdoc />
        public Boolean GetBool()
        {
            // NaN compares unequal to 0.0, so NaN reads as true; -0.0 reads as false.
            return m_value != 0.0;
        }

        /// <inheritdoc />
        public DateTime GetDateTime()
        {
            throw new InvalidCastException("Cannot convert double to DateTime");
        }

        /// <inheritdoc />
        public Double GetDouble()
        {
            return (Double)m_value;
        }

        /// <inheritdoc />
        public Single GetFloat()
        {
            // Values beyond the float range become infinity, and precision is rounded to about 7
            // digits.
            return (Single)m_value;
        }

        /// <inheritdoc />
        public Int64 GetLong()
        {
            // Truncates toward zero, e.g. -2.7 becomes -2. NaN and out-of-range values give an
            // unspecified result in an unchecked context rather than an exception.
            return (Int64)m_value;
        }

        /// <inheritdoc />
        public UInt64 GetULong()
        {
            return (UInt64)m_value;
        }

        /// <inheritdoc />
        public Int32 GetInt()
        {
            return (Int32)m_value;
        }

        /// <inheritdoc />
        public UInt32 GetUInt()
        {
            return (UInt32)m_value;
        }

        /// <inheritdoc />
        public Int16 GetShort()
        {
            // Truncation to a short is unspecified when the value lies outside the short range, so
            // callers should range-check first.
            return (Int16)m_value;
        }

        /// <inheritdoc />
        public UInt16 GetUShort()
        {
            return (UInt16)m_value;
        }

        /// <inheritdoc />
        public String GetString()
        {
            // Throws instead of formatting, so the culture never affects the result.
            throw new InvalidCastException("Cannot convert double to string");
        }

        /// <summary>
        /// Store fields...
        /// </summary>
        private readonly Guid m_id;
        private readonly Guid m_variableId;
        private readonly Double m_value;
    }
}
