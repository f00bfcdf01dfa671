using System;

namespace CalroVex.Common.General
{
    /// <summary>
    /// Indicates an argument has been given but does not have a value set. This differs from a nullable type or reference null in that the former indicate the value is
    /// set to null while this type indicates the value is not set which would be null for the nullable type or reference type null for the argument itself.
    /// </summary>
    /// <typeparam name="T">The value type of the optional argument</typeparam>
    public struct OptionalArgument<T>
    {
        /// <summary>
        /// The default struct value has m_hasValue false, so default(OptionalArgument&lt;T&gt;)
        /// means "no value given".
        /// </summary>
        private readonly bool m_hasValue;

        private readonly T m_value;

        /// <summary>
        /// Conversion from a pure value without an explicit concept of no value implies that value is indeed present.
        /// </summary>
        /// <param name="value">The value that won't be null.</param>
        public static implicit operator OptionalArgument<T>(T value)
        {
            // Passing null for a reference T still counts as having a value, because "has value"
            // and "value is null" are separate states.
            return new OptionalArgument<T>(value);
        }

        /// <summary>
        /// Initialize an optional argument with a value other than no-value.
        /// </summary>
        public OptionalArgument(T value)
        {
            m_hasValue = true;
            m_value = value;
        }

        /// <summary>
        /// Try to get the value of the optional argument.
        /// </summary>
        /// <param name="value">The output value. This will only be set if the method returns true.</param>
        public bool TryGetValue(out T value)
        {
            // Callers cannot tell "no value" from "value is default" except through this return
            // flag.
            if(m_hasValue)
            {
                value = m_value;
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Get the value of the optional argument or the specified default value if the argument has no value.
        /// </summary>
        /// <param name="defaultValue">The default value to use.</param>
        public T GetValueOrDefault(T defaultValue)
        {
            if(m_hasValue)
            {
                return m_value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Get the value of the optional argument or compute a default value using the specified function.
        /// </summary>
        /// <typeparam name="TOther">The type of the other value to potentially use.</typeparam>
        /// <param name="otherValue">The other value to potentially use.</param>
        /// <param name="getDefaultValue">
        /// Called only if no value is available. Passed the <paramref name="otherValue"/> as an argument and returns the value to be used by this method.
        /// </param>
        /// <remarks>
        /// This convenience overload should be used if the default value is expensive to calculate.
        /// </remarks>
        public T GetValueOrDefault<TOther>(TOther otherValue, Func<TOther, T> getDefaultValue)
        {
            if(m_hasValue)
            {
                return m_value;
            }
            else
            {
                // getDefaultValue is invoked only when no value is present. Passing the state
                // through otherValue lets callers avoid a capturing closure.
                return getDefaultValue(otherValue);
            }
        }
    }
}
