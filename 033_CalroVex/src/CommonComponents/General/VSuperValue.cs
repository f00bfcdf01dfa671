using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Valuesupervisor exception
    /// </summary>
    public class VSuperValueException : Exception
    {
        /// <summary>
        /// what kind of exception
        /// </summary>
        public enum ExceptionType
        {
            /// <summary>
            /// don't know
            /// </summary>
            Null,
            /// <summary>
            /// type conversion error
            /// </summary>
            Conversion,
            /// <summary>
            /// text string did not parse successfully
            /// </summary>
            Parse
        }
        private ExceptionType exType;
        /// <summary>
        /// exception type
        /// </summary>
        public ExceptionType ExType => exType;

        /// <summary>
        /// init to null type
        /// </summary>
        public VSuperValueException() : base()
        {
            exType = ExceptionType.Null;
        }
        /// <summary>
        /// init
        /// </summary>
        /// <param name="t">specify the exception type between Valuesupervisor and string, etc.</param>
        public VSuperValueException(ExceptionType t) : base()
        {
            exType = t;
        }
    }
    /// <summary>
    /// Convert things to VSuperValue
    /// </summary>
    public class VSuperValueFactory
    {
        private const string objErrString = "SuperValueFactory: unsupported TypeCode.Object";

        /// <summary>
        /// convert generic object to SuperValue
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static VSuperValue fromObj(object obj)
        {
            VSuperValue newVal;
            // A null obj throws here.
            var t = obj.GetType();
            if (t.IsArray)
            {
                var o = obj as Array;
                System.Diagnostics.Trace.Assert(o != null);
                var elementType = t.GetElementType();
                var len = o.GetLength(0);
                // An empty array becomes an empty default value, still marked valid below.
                if (len == 0) return new VSuperValue(); // empty array to empty SuperValue
                if (elementType == typeof(object) && o.GetValue(0) != null)
                {
                    // An object[] takes its type from element 0; later elements of another type
                    // fail in the casts below. A null first element is rejected as an object.
                    elementType = o.GetValue(0).GetType();      //this assumes all items are the same type
                }
                var elementTypeCode = Type.GetTypeCode(elementType);
                switch (elementTypeCode)
                {
                    case TypeCode.Double:
                        newVal = new VSuperValue(ValueStorageType.Double, SuperValueType.List);
                        for (var i = 0; i < len; i++)
                            newVal.Add((double)o.GetValue(i));
                        break;
                    case TypeCode.Single:
                        newVal = new VSuperValue(ValueStorageType.Float, SuperValueType.List);
                        for (var i = 0; i < len; i++)
                            newVal.Add((float)o.GetValue(i));
                        break;
                    case TypeCode.Int16:
                    // Int16, Int32 and Int64 elements are all widened to a long list.
                    case TypeCode.Int32:
                    case TypeCode.Int64:
                        newVal = new VSuperValue(ValueStorageType.Long, SuperValueType.List);
                        for (var i = 0; i < len; i++)
                            newVal.Add(Convert.ToInt64(o.GetValue(i)));
                        break;
                    case TypeCode.String:
                        newVal = new VSuperValue(ValueStorageType.String, SuperValueType.List);
                        for (var i = 0; i < len; i++)
                            newVal.Add((string)o.GetValue(i));
                        break;
                    case TypeCode.Object:
                        throw new ApplicationException(objErrString);
                    default:
                        // Other element types give an empty list with no items copied.
                        newVal = new VSuperValue(SuperValueType.List);
                        break;
                }
            }
            else
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Double:
                        newVal = new VSuperValue(ValueStorageType.Double, SuperValueType.Value);
                        newVal.SetValue((double)obj);
                        break;
                    case TypeCode.Single:
                        newVal = new VSuperValue(ValueStorageType.Float, SuperValueType.Value);
                        newVal.SetValue((float)obj);
                        break;
                    // Scalars of unsigned types are not listed here, so they fall to the default
                    // empty value.
                    case TypeCode.Int32:
                        var val2 = (int)obj;
                        newVal = new VSuperValue(ValueStorageType.Long, SuperValueType.Value);
                        newVal.SetValue((long)val2);
                        break;
                    case TypeCode.Int16:
                    case TypeCode.Int64:
                        newVal = new VSuperValue(ValueStorageType.Long, SuperValueType.Value);
                        newVal.SetValue(Convert.ToInt64(obj));
                        break;
                    case TypeCode.String:
                        newVal = new VSuperValue(ValueStorageType.String, SuperValueType.Value);
                        newVal.SetValue((string)obj);
                        break;
                    case TypeCode.Object:
                        throw new ApplicationException(objErrString);
                    default:
                        newVal = new VSuperValue();
                        break;
                }
            }
            // Every returned value is marked valid, including the empty defaults.
            newVal.Valid = true;
            return newVal;
        }
    }
}
