/*
 * Chooses the concrete read-only scalar class from the type of the value: double and int get their
 * own numeric classes, while string and DateTime share one generic non-numeric class tagged with a
 * ValueStorageType.
 */
using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General
{
    public static class ReadOnlyScalar
    {
        public static IReadOnlyScalar Create(Guid id, Guid variableId, double value)
        {
            return new ReadOnlyScalars.DoubleReadOnlyScalar(id, variableId, value);
        }

        /// <summary>
        /// Overload resolution picks this for integer arguments: Create(id, v, 5) gives an
        /// IntReadOnlyScalar, while 5.0 gives a DoubleReadOnlyScalar.
        /// </summary>
        public static IReadOnlyScalar Create(Guid id, Guid variableId, int value)
        {
            return new ReadOnlyScalars.IntReadOnlyScalar(id, variableId, value);
        }

        public static IReadOnlyScalar Create(Guid id, Guid variableId, string value)
        {
            return new ReadOnlyScalars.NonNumericReadOnlyScalar<string>(id, variableId, ValueStorageType.String, value);
        }

        public static IReadOnlyScalar Create(Guid id, Guid variableId, DateTime value)
        {
            return new ReadOnlyScalars.NonNumericReadOnlyScalar<DateTime>(id, variableId, ValueStorageType.DateTime, value);
        }
    }
}
