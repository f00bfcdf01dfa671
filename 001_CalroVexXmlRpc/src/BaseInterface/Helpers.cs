/*
 * Static utilities for deep-copying objects, turning objects and numeric arrays into raw bytes and
 * back, and comparing values. The two clone methods round-trip an object through an in-memory XML
 * or binary serializer. They then walk the copy with SetNewGuidsForObject, so each Id property
 * reached gets a fresh GUID. Whole objects go through BinaryFormatter, while float and int arrays
 * go through BinaryWriter and BinaryReader, row by row with four bytes per element. Serialization
 * failures are reported through BrivoTo.NotifyNoDialog; every serialization helper except
 * ConvertSerializedBinaryObjectArray then rethrows.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.XmlRpc;

namespace CalroVex.XmlRpc.BaseInterface
{
    public class Helpers
    {
        public delegate void AccessorChanged(object sender, EventArgs e);

        #region Serialization

        /// <summary>
        /// Deep copy by XML serialization, so only what XmlSerializer writes survives, and the
        /// copy's Id values are replaced rather than kept.
        /// </summary>
        public static object CloneObject(object source)
        {
            if (source == null)
                return null;

            object returnDataClass;

            using (MemoryStream stream = new MemoryStream())
            {
                Type objectType = source.GetType();
                XmlSerializer formatter = new XmlSerializer(objectType);
                try
                {
                    XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                    formatter.Serialize(writer, source);

                    stream.Position = 0;
                    XmlTextReader reader = new XmlTextReader(stream);
                    returnDataClass = formatter.Deserialize(reader);
                    reader.Close();
                    writer.Close();
                    // New IDs are assigned only after the copy is fully read back, so the source
                    // object keeps its own IDs.
                    SetNewGuidsForObject(returnDataClass);
                }
                catch (Exception exc)
                {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4509, Properties.Resources.Helpers_CloneObject_CloneObject_method_failed_with_exception__ + exc.Message, exc, false);
                    throw;
                }
            }
            return returnDataClass;
        }

        /// <summary>
        /// Deep copy by BinaryFormatter, which needs every type in the graph to be serializable; as
        /// with CloneObject, the copy gets new Id values.
        /// </summary>
        public static object CloneObjectBin(object source)
        {
            if (source == null)
                return null;
            object returnDataClass = null;

            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    formatter.Serialize(stream, source);
                    stream.Position = 0;
                    returnDataClass = formatter.Deserialize(stream);
                    SetNewGuidsForObject(returnDataClass);
                }
                catch (Exception exc)
                {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4508, Properties.Resources.Helpers_CloneObjectBin_Exception_occured_in_CloneObjectBin_method__ + exc.Message, exc, false);
                    throw;
                }
                finally
                {
                    stream.Close();
                }
                return returnDataClass;
            }
        }


        /// <summary>
        /// Recurses through TAList items and public instance fields, setting each string Id
        /// property to a new GUID; null ends a branch, and string fields and TAList&lt;string&gt;
        /// are not walked.
        /// </summary>
        private static void SetNewGuidsForObject(object inObj)
        {
            if (inObj == null)
                return;
            Type objType = inObj.GetType();
            // TAList is walked through its indexer and Count by reflection, since its element type
            // is only known at runtime.
            if (objType.Name.StartsWith("TAList`1"))
            {
                if (objType.FullName != null && objType.FullName.StartsWith("CalroVex.XmlRpc.BaseInterface.TAList`1[[System.String"))
                    return;
                MethodInfo miGetItem = inObj.GetType().GetMethod("get_Item");
                if (miGetItem == null)
                    throw new ArgumentException(String.Format(Properties.Resources.Helpers_SetNewGuidsForObject_The_object__0__is_not_a__NET_collection_class_, inObj.GetType().Name), "inObj");
                MethodInfo miGetCount = objType.GetMethod("get_Count");
                if (miGetCount == null)
                    throw new ArgumentException(String.Format(Properties.Resources.Helpers_SetNewGuidsForObject_The_object__0__is_not_a__NET_collection_class_, objType.Name), "inObj");
                int count = (int)miGetCount.Invoke(inObj, new object[0]);
                for (int i = 0; i < count; i++)
                {
                    object subObj = miGetItem.Invoke(inObj, new object[] { i });
                    SetNewGuidsForObject(subObj);
                }
            }
            else
            {
                PropertyInfo pi = inObj.GetType().GetProperty("Id");
                if (pi != null)
                {
                    // SetValue with a string needs Id to be a writable property of a type that
                    // accepts a string.
                    pi.SetValue(inObj, Guid.NewGuid().ToString(), null);
                }
                // Only public instance fields are followed; objects reached only through
                // properties keep their Id values.
                FieldInfo[] fieldInfos = inObj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
                foreach (FieldInfo fieldInfo in fieldInfos)
                {
                    object fieldVal = fieldInfo.GetValue(inObj);
                    if (!(fieldVal is string))
                        SetNewGuidsForObject(fieldVal);
                }
            }
        }

        /// <summary>
        /// Serializes source with BinaryFormatter and returns the bytes; null input gives null.
        /// </summary>
        public static byte[] ConvertObjectToByteArray(object source)
        {
            if (source == null)
                return null;
            byte[] serializedObject = new byte[0];

            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    formatter.Serialize(stream, source);
                    stream.Position = 0;
                    serializedObject = stream.ToArray();
                }
                catch (Exception exc)
                {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4510, String.Format(Properties.Resources.FailedConvertBetweenObjectAndByteArray, "ConvertObjectToByteArray", exc.Message), exc, false);
                    throw;
                }
                finally
                {
                    stream.Close();
                }
                return serializedObject;
            }
        }


        /// <summary>
        /// Inverse of ConvertObjectToByteArray; unlike the other helpers it returns null after
        /// reporting a failure instead of rethrowing.
        /// </summary>
        public static object ConvertSerializedBinaryObjectArray(byte[] serializedObjArray)
        {
            if (serializedObjArray == null)
                return null;
            object returnBinData = null;

            using (MemoryStream stream = new MemoryStream(serializedObjArray))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    stream.Position = 0;
                    returnBinData = formatter.Deserialize(stream);
                }
                catch (Exception exc)
                {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4510, String.Format(Properties.Resources.FailedConvertBetweenObjectAndByteArray, "ConvertSerializedBinaryObjectArray", exc.Message), exc, false);
                }
                finally
                {
                    stream.Close();
                }
                return returnBinData;
            }
        }
        #endregion
        #region Data Converters
        /// <summary>
        /// Each float becomes four little-endian bytes, so an array of n floats gives 4n bytes.
        /// </summary>
        public static byte[] FloatArrayToByteArray(float[] fArray)
        {
            MemoryStream mStream = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(mStream);
            foreach (float v in fArray)
                binWriter.Write(v);
            return mStream.ToArray();
        }
        /// <summary>
        /// Writes row by row, last index fastest; e.g. a 2x3 array gives 24 bytes in the order
        /// [0,0],[0,1],[0,2],[1,0] and so on.
        /// </summary>
        public static byte[] FloatArray2ToByteArray(float[,] fArray)
        {
            MemoryStream mStream = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(mStream);
            for (int i = 0; i < fArray.GetLength(0); i++)
            {
                for (int j = 0; j < fArray.GetLength(1); j++)
                {
                    binWriter.Write(fArray[i, j]);
                }
            }
            return mStream.ToArray();
        }
        /// <summary>
        /// Same row-major layout in three dimensions, with k varying fastest.
        /// </summary>
        public static byte[] FloatArray3ToByteArray(float[,,] fArray)
        {
            MemoryStream mStream = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(mStream);
            for (int i = 0; i < fArray.GetLength(0); i++)
            {
                for (int j = 0; j < fArray.GetLength(1); j++)
                {
                    for (int k = 0; k < fArray.GetLength(2); k++)
                    {
                        binWriter.Write(fArray[i, j, k]);
                    }
                }
            }
            return mStream.ToArray();
        }
        /// <summary>
        /// Same row-major layout as FloatArray2ToByteArray, with four bytes per int.
        /// </summary>
        public static byte[] IntArray2ToByteArray(int[,] inArray)
        {
            MemoryStream mStream = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(mStream);
            for (int i = 0; i < inArray.GetLength(0); i++)
            {
                for (int j = 0; j < inArray.GetLength(1); j++)
                {
                    binWriter.Write(inArray[i, j]);
                }
            }
            return mStream.ToArray();
        }
        public static float[] ByteArrayToFloatArray(byte[] bArray)
        {
            // Length is truncated to whole floats, so 10 bytes give 2 values and the last 2 bytes
            // are ignored.
            float[] fArray = new float[bArray.Length / 4];
            MemoryStream mStream = new MemoryStream(bArray);
            BinaryReader binReader = new BinaryReader(mStream);
            for (int i = 0; i < fArray.Length; i++)
                fArray[i] = binReader.ReadSingle();
            return fArray;
        }
        public static float[,] ByteArrayToFloatArray2(byte[] bArray, int numOfColumns)
        {
            // Rows are derived from the byte count; e.g. 24 bytes and 3 columns give a 2x3 array.
            // Zero columns throws DivideByZeroException.
            float[,] fArray = new float[bArray.Length / 4 / numOfColumns, numOfColumns];
            MemoryStream mStream = new MemoryStream(bArray);
            BinaryReader binReader = new BinaryReader(mStream);
            for (int i = 0; i < fArray.GetLength(0); i++)
                for (int j = 0; j < fArray.GetLength(1); j++)
                    fArray[i, j] = binReader.ReadSingle();
            return fArray;
        }
        public static float[,,] ByteArrayToFloatArray2(byte[] bArray, int numOfFirstDim, int numOfThrdDim)
        {
            // The middle dimension is derived; e.g. 48 bytes with first dimension 2 and third 3
            // give 12 floats, so a 2x2x3 array.
            float[,,] fArray = new float[numOfFirstDim, bArray.Length / 4 / numOfFirstDim / numOfThrdDim, numOfThrdDim];
            MemoryStream mStream = new MemoryStream(bArray);
            BinaryReader binReader = new BinaryReader(mStream);
            for (int i = 0; i < fArray.GetLength(0); i++)
                for (int j = 0; j < fArray.GetLength(1); j++)
                    for (int k = 0; k < fArray.GetLength(2); k++)
                        fArray[i, j, k] = binReader.ReadSingle();
            return fArray;
        }
        public static int[,] ByteArrayToIntArray2(byte[] bArray, int numOfColumns)
        {
            // Rows come from the byte count as in ByteArrayToFloatArray2, read as four-byte ints.
            int[,] intArray = new int[bArray.Length / 4 / numOfColumns, numOfColumns];
            MemoryStream mStream = new MemoryStream(bArray);
            BinaryReader binReader = new BinaryReader(mStream);
            for (int i = 0; i < intArray.GetLength(0); i++)
                for (int j = 0; j < intArray.GetLength(1); j++)
                    intArray[i, j] = binReader.ReadInt32();
            return intArray;
        }

        #endregion
        #region Other Helpers

        /// <summary>
        /// Returns false if either value is null and true if Equals holds; otherwise only int and
        /// string arrays are compared element by element, with each differing index described in
        /// diffString.
        /// </summary>
        public static bool IfObjectValueEqual(object variable1, object variable2, out string diffString)
        {
            diffString = String.Empty;
            if (variable1 == null || variable2 == null)
                return false;
            bool equal = false;
            if (variable1.Equals(variable2))
                return true;
            // A value that is not an array and not equal by Equals returns false with an empty
            // diffString.
            if (variable1 is Array)
            {
                if (variable1.GetType().GetElementType() == typeof(int))
                {
                    int[] a1 = variable1 as int[];
                    int[] a2 = variable2 as int[];
                    // A length mismatch, or variable2 not being an int array, returns false before
                    // any element is compared.
                    if (a1 != null && (a2 == null || a1.Length != a2.Length))
                        return false;
                    string elementDiff;
                    for (int i = 0; a1 != null && i < a1.Length; i++)
                    {
                        // Each element comparison hits the Equals check above, so the element's
                        // own diff text is not needed.
                        if (a2 != null && !IfObjectValueEqual(a1[i], a2[i], out elementDiff))
                        {
                            diffString += String.Format(Properties.Resources.StringHelpers_IfObjectValueEqual_, i, a1[i], a2[i]);
                        }
                    }
                    // Equal only when no element added a line; e.g. {1,2} against {1,3} adds one
                    // line for index 1 and returns false.
                    if (diffString == String.Empty)
                    {
                        equal = true;
                    }
                }
                else if (variable1.GetType().GetElementType() == typeof(string))
                {
                    string[] a1 = variable1 as string[];
                    string[] a2 = variable2 as string[];
                    if (a1 != null && (a2 == null || a1.Length != a2.Length))
                        return false;
                    string elementDiff;
                    for (int i = 0; a1 != null && i < a1.Length; i++)
                    {
                        if (a2 != null && !IfObjectValueEqual(a1[i], a2[i], out elementDiff))
                        {
                            diffString += String.Format(Properties.Resources.StringHelpers_IfObjectValueEqual_, i, a1[i], a2[i]);
                        }
                    }
                    if (diffString == String.Empty)
                    {
                        equal = true;
                    }
                }
                else
                    throw new NotImplementedException( Properties.Resources.Helpers_IfObjectValueEqual_The_compared_element_type_has_not_been_implemented_ );
            }
            return equal;
        }
        #endregion
    }
}
