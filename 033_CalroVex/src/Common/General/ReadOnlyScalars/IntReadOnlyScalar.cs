using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General.ReadOnlyScalars
{
    /// <summary>
    /// Represents a read-only scalar int value.
    /// </summary>
    internal sealed class IntReadOnlyScalar : IReadOnlyScalar
    {
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="id">The ID of this scalar. Not generally equal to the variable ID, as multiple constructs can be
        /// based on a single variable.</param>
        /// <param name="variableId">The ID of the variable on which this scalar is based. Not generally equal to the ID, as
        /// multiple constructs can be based on a single variable.</param>
        /// <param name="value">The value of this scalar.</param>
        public IntReadOnlyScalar(
            Guid id,
            Guid variableId,
            Int32 value
        )
        {
            // Immutable after construction; the ids and the value never change.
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
            get { return ValueStorageType.Int; }
        }

        /// <inheritdoc />
        public Boolean IsNumeric
        {
            get { return true; }
        }

        /// <inheritdoc />
        public Boolean GetBool()
        {
            // Any nonzero value reads as true.
            return m_value != 0;
        }

        /// <inheritdoc />
        public DateTime GetDateTime()
        {
            // An int has no date meaning, so this always throws rather than guessing a unit.
            throw new InvalidCastException("Cannot convert int to DateTime");
        }

        /// <inheritdoc />
        public Double GetDouble()
        {
            return (Double)m_value;
        }

        /// <inheritdoc />
        public Single GetFloat()
        {
            return (Single)m_value;
        }

        /// <inheritdoc />
        public Int64 GetLong()
        {
            return (Int64)m_value;
        }

        /// <inheritdoc />
        public UInt64 GetULong()
        {
            // Unchecked cast: a negative value wraps, e.g. -1 becomes 18446744073709551615.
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
            // Negative values wrap, e.g. -1 becomes 4294967295.
            return (UInt32)m_value;
        }

        /// <inheritdoc />
        public Int16 GetShort()
        {
            // Keeps only the low 16 bits, e.g. 65537 becomes 1 and 40000 becomes -25536.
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
            // Throws instead of formatting, so callers that want text must check StorageType or
            // IsNumeric first.
            throw new InvalidCastException("Cannot convert int to string");
        }

        /// <summary>
        /// Store fields...
        /// </summary>
        private readonly Guid m_id;
        private readonly Guid m_variableId;
        private readonly Int32 m_value;
    }
}
