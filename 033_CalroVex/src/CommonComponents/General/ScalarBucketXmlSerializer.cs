using System;
using System.Globalization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Reads scalar values held as text (as in XML definition files) into a scalar bucket.
    /// </summary>
    public static class ScalarBucketXmlSerializer
    {
        /// <summary>
        /// Sets the scalar of the bucket from its text form, read with the invariant culture
        /// according to the scalar's storage type. Returns false when the bucket has no such
        /// scalar or the text does not parse.
        /// </summary>
        public static bool SetScalarValueFromString(ScalarBucket bucket, Guid scalarId, string value)
        {
            if ((bucket == null) || (value == null) || !bucket.Contains(scalarId))
            {
                return false;
            }
            Scalar scalar = bucket[scalarId];
            CultureInfo culture = CultureInfo.InvariantCulture;
            switch (scalar.StorageType)
            {
                case ValueStorageType.String:
                case ValueStorageType.Text:
                    return scalar.SetValue(value);
                case ValueStorageType.Bool:
                    bool boolValue;
                    if (bool.TryParse(value, out boolValue))
                    {
                        return scalar.SetValue(boolValue);
                    }
                    long boolNumber;
                    return long.TryParse(value, NumberStyles.Integer, culture, out boolNumber) && scalar.SetValue(boolNumber != 0);
                case ValueStorageType.Guid:
                    Guid guidValue;
                    return Guid.TryParse(value, out guidValue) && scalar.SetValue(guidValue);
                case ValueStorageType.DateTime:
                    DateTime dateValue;
                    return DateTime.TryParse(value, culture, DateTimeStyles.None, out dateValue) && scalar.SetValue(dateValue);
                case ValueStorageType.Long:
                case ValueStorageType.Int:
                case ValueStorageType.Short:
                case ValueStorageType.Byte:
                case ValueStorageType.UShort:
                case ValueStorageType.UInt:
                case ValueStorageType.ULong:
                case ValueStorageType.Enum:
                case ValueStorageType.EnumBits:
                    long longValue;
                    if (long.TryParse(value, NumberStyles.Integer, culture, out longValue))
                    {
                        return scalar.SetValue(longValue);
                    }
                    break;
            }
            double doubleValue;
            return double.TryParse(value, NumberStyles.Float, culture, out doubleValue) && scalar.SetValue(doubleValue);
        }
    }
}
