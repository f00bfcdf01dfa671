/*
 * Turns a boxed .NET value or one-dimensional array into a VSuperValue. The element or value
 * TypeCode picks the storage type: Double, Float, Long (widened from Int16/32/64) or String.
 * Arrays become List values and non-arrays become single Value entries.
 */
using System;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Summary description for VSuperValueFactory.
	/// </summary>
	public class VSuperValueFactory
	{
		const string objErrString = "SuperValueFactory: unsupported TypeCode.Object";

		public static VSuperValue fromObj(Object obj)
		{
			VSuperValue value;
			// obj must be non-null, since GetType is called on it directly.
			Type t1 = obj.GetType();

			if (t1.IsArray)	// handle arrays
			{
				// check values arrays
				Array a = obj as Array;
				System.Diagnostics.Trace.Assert(a != null);

				Type t2 = t1.GetElementType();
				int len = a.GetLength(0);
				// An empty array returns a fresh VSuperValue right away, so it skips the Valid
				// flag set at the end.
				if (len == 0) return new VSuperValue();	// array length=0

				// dereference first element from Object type
				if (t2 == typeof(Object) && a.GetValue(0) != null)
					t2 = a.GetValue(0).GetType();

				// For object[], the first element's runtime type decides the case, and later
				// elements must unbox to that same type. If the first element is null, the type
				// stays Object and the method throws.
				switch (Type.GetTypeCode(t2))
				{
					case TypeCode.Double:
						value = new VSuperValue(ValueStorageType.Double, SuperValueType.List);
						for (int i=0; i<len; i++)
							value.Add((double)a.GetValue(i));
						break;
					case TypeCode.Single:
						value = new VSuperValue(ValueStorageType.Float, SuperValueType.List);
						for (int i=0; i<len; i++)
							value.Add((float)a.GetValue(i));
						break;
					case TypeCode.Int16:
					case TypeCode.Int32:
					// Convert.ToInt64 widens each element, so short, int and long arrays all store
					// as Long.
					case TypeCode.Int64:
						value = new VSuperValue(ValueStorageType.Long, SuperValueType.List);
						for (int i=0; i<len; i++)
							value.Add(Convert.ToInt64(a.GetValue(i)));
						break;
					case TypeCode.String:
						value = new VSuperValue(ValueStorageType.String, SuperValueType.List);
						for (int i=0; i<len; i++)
							value.Add((string)a.GetValue(i));
						break;

					case TypeCode.Object:
						throw new ApplicationException(objErrString);
					default:
						// Other element types, such as bool[], give an empty List with no elements
						// copied.
						value = new VSuperValue(SuperValueType.List);
						break;
				}
			}
			else	
			{
				// scalar values
				switch (Type.GetTypeCode(t1))
				{
					case TypeCode.Double:
						value = new VSuperValue(ValueStorageType.Double, SuperValueType.Value);
						value.SetValue((double)obj);
						break;
					case TypeCode.Single:
						value = new VSuperValue(ValueStorageType.Float, SuperValueType.Value);
						value.SetValue((float)obj);
						break;
					case TypeCode.Int32:
						// Unboxing needs the exact type, so the int is unboxed first and then
						// widened to long.
						int temp = (int)obj;
						value = new VSuperValue(ValueStorageType.Long, SuperValueType.Value);
						value.SetValue((long)temp);
						break;
					case TypeCode.Int16:
					case TypeCode.Int64:
						value = new VSuperValue(ValueStorageType.Long, SuperValueType.Value);
						value.SetValue(Convert.ToInt64(obj));
						break;
					case TypeCode.String:
						value = new VSuperValue(ValueStorageType.String, SuperValueType.Value);
						value.SetValue((string)obj);
						break;

					case TypeCode.Object:
						throw new ApplicationException(objErrString);
					default:
						// Unlisted scalar types, such as Boolean or Byte, give a blank value that
						// is still marked Valid.
						value = new VSuperValue();
						break;
				}
			}
			// Every path that reaches here is marked Valid, including the blank default cases.
			value.Valid = true;
			return value;
		}
	}
}
