/*
 * Deep-copies objects by serializing them to a memory stream and reading them back, then gives the
 * copy fresh GUID ids through a reflection walk. It also converts objects to and from byte arrays
 * with BinaryFormatter, and packs int and float arrays into raw little-endian bytes and back. It
 * compares two objects or two int or string arrays and builds a text list of the indexes that
 * differ. Failures are reported through BrivoTo.NotifyNoDialog with a numeric code. The XML clone
 * rethrows after reporting; the binary conversions return null or an empty array instead.
 */
namespace CalroVex.XmlRpc.BaseInterface {
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using CalroVex.XmlRpc.Notify;
    using System.Diagnostics;
    using System.Reflection;
    using System.Xml.Serialization;
    using CalroVex.XmlRpc.Properties;
    using System.Runtime.Serialization.Formatters.Binary;
    using CalroVex.XmlRpc;

    /// <summary>
    /// Holds only static methods and keeps no state, so calls do not depend on each other or on
    /// their order.
    /// </summary>
    public class Helpers {
        /// <summary>
        /// Clone a serializable object
        /// </summary>
        /// <param name="source">The object will be copied.</param>
        /// <returns></returns>
        public static object CloneObject(object source) {
            // A null source returns null without reporting anything.
            if (source == null) {
                return null;
            }
            object result;
            using (MemoryStream ms = new MemoryStream()) {
                try {
                    Type sourceType = source.GetType();
                    // XmlSerializer copies only public fields and settable public properties, so
                    // private state of the source is not carried into the copy.
                    XmlSerializer ser = new XmlSerializer(sourceType);
                    XmlTextWriter tw = new XmlTextWriter(ms, Encoding.UTF8);
                    ser.Serialize(tw, source);
                    // Rewinds to the start of the stream; without this the reader would begin
                    // after the written XML and deserialization would fail.
                    ms.Position = 0;
                    XmlTextReader tr = new XmlTextReader(ms);
                    result = ser.Deserialize(tr);
                    tr.Close();
                    tw.Close();
                    // Gives the copy new ids so it does not share identity values with the source.
                    SetNewGuidsForObject(result);
                }
                catch (Exception ex) {
                    // Reports code 4509 and then rethrows, so callers see the failure, unlike
                    // CloneObjectBin, which returns null.
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4509, "CloneObject method failed with exception: " + ex.Message, ex);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Clone a serializable object using binary formatter
        /// </summary>
        /// <param name="source">The object will be copied.</param>
        /// <returns></returns>
        public static object CloneObjectBin(object source) {
            if (source == null) {
                return null;
            }
            object clonedObject = null;
            using (MemoryStream stream = new MemoryStream()) {
                // BinaryFormatter needs the object graph marked serializable, but unlike the XML
                // path it copies private fields as well.
                BinaryFormatter dotNetFormater = new BinaryFormatter();
                try {
                    dotNetFormater.Serialize(stream, source);
                    stream.Position = 0;
                    clonedObject = dotNetFormater.Deserialize(stream);
                    // If serializing, deserializing or re-id'ing fails, the error is reported as
                    // 4508 and null is returned, which looks the same as passing a null source.
                    SetNewGuidsForObject(clonedObject);
                }
                catch (Exception ex) {
                    // Do not popup dialog here!
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4508, "Exception occured in CloneObjectBin method. " + ex.Message, ex);
                }
                finally {
                    stream.Close();
                }
            }
            return clonedObject;
        }
        
        /// <summary>
        /// Walks an object recursively. A TAList`1 collection is walked item by item through its
        /// indexer and Count getters. Any other object gets its Id property set to a new GUID
        /// string, and each public instance field that is not a string is visited in turn. Public
        /// properties other than Id are not walked. Any exception thrown here ends up in the catch
        /// block of whichever clone method called it.
        /// </summary>
        private static void SetNewGuidsForObject(object inObj) {
            if (inObj == null) {
                return;
            }

            Type tObj = inObj.GetType();
            // If the object is a nested .Net collection class, process each of its items.
            if (tObj.Name.StartsWith("TAList`1")) {
                // A TAList whose element type is String has nothing to re-id, so it is skipped.
                // The check matches the start of the generic argument in FullName.
                if (tObj.FullName != null && tObj.FullName.StartsWith("CalroVex.XmlRpc.BaseInterface.TAList`1[[System.String")) {
                    return;
                }
                // get_Item is the getter behind the indexer, called with an int index below.
                MethodInfo getPropItem = inObj.GetType().GetMethod("get_Item");
                if (getPropItem == null) {
                    throw new ArgumentException(
                                string.Format("The object {0} is not a .NET collection class.", inObj.GetType().Name),
                                "inObj");
                }
                MethodInfo getPropNumOfItem = tObj.GetMethod("get_Count");
                if (getPropNumOfItem == null) {
                    throw new ArgumentException(
                                string.Format("The object {0} is not a .NET collection class.", tObj.Name),
                                "inObj");
                }
                // The count is read once before the loop, and each item is fetched by index from 0
                // to count minus 1.
                int numOfItem = (int)getPropNumOfItem.Invoke(inObj, new object[] { });
                for (int i = 0; i < numOfItem; i++) {
                    object nextItemObj = getPropItem.Invoke(inObj, new object[] { i });
                    SetNewGuidsForObject(nextItemObj);
                }
            }
            // If the object is a general defined object/structure
            else {
                PropertyInfo InnerId = inObj.GetType().GetProperty("Id");
                
                if (InnerId != null) {
                    // SetValue throws if Id has no setter or does not accept a string, which
                    // aborts the clone.
                    InnerId.SetValue(inObj, Guid.NewGuid().ToString(), null);
                }
                FieldInfo[] finfos = inObj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
                foreach (FieldInfo fInfo in finfos) {
                    object fieldObj = fInfo.GetValue(inObj);
                    // Strings are skipped because their fields are not worth walking. Boxed
                    // numbers are still visited but have no Id property and no public instance
                    // fields.
                    if (!(fieldObj is string)) {
                        SetNewGuidsForObject(fieldObj);
                    }
                }
            }
        }

        /// <summary>
        /// To deep copy an object to a byte array which can be handled by XML/RPC and serialized binary objects.
        /// </summary>
        /// <param name="source">Input serializable object which will be copied</param>
        /// <returns>If the input object is serializable, returns the results. Otherwise, returns empty byte array</returns>
        public static byte[] ConvertObjectToByteArray(object source) {
            if (source == null) {
                return null;
            }
            // Starting with an empty array means a serialization failure returns a zero-length
            // array, while a null source returns null.
            byte[] bArray = new byte[0];
            using (MemoryStream ms = new MemoryStream()) {
                // We cannot use XmlSerializer since the object to be serilized cannot be serialized into XML.
                BinaryFormatter serializer = new BinaryFormatter();
                try {
                    serializer.Serialize(ms, source);
                    ms.Position = 0;
                    // ToArray copies the whole stream content whatever the Position is.
                    bArray = ms.ToArray();
                }
                catch (Exception ex) {
                    // Code 4510 is shared with ConvertSerializedBinaryObjectArray; the resource
                    // format string is filled with the method name and the exception message.
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4510, string.Format(Resources.FailedConvertBetweenObjectAndByteArray, "ConvertObjectToByteArray", ex.Message), ex);
                }
                finally {
                    ms.Close();
                }
            }
            return bArray;
        }

        /// <summary>
        /// To convert a byte array back to the serialized/copied object.
        /// </summary>
        /// <param name="serializedObjArray">An input byte array which has been serialized through the method of ConvertObjectToByteArray</param>
        /// <returns>If the input byte array is a serialized binary object array, returns object array. Otherwise, returns null.</returns>
        public static object ConvertSerializedBinaryObjectArray(byte[] serializedObjArray) {
            if (serializedObjArray == null) {
                return null;
            }
            object newObj = null;
            // The stream reads directly over the given array, which is expected to come from
            // ConvertObjectToByteArray.
            using (MemoryStream ms = new MemoryStream(serializedObjArray)) {
                BinaryFormatter deserializer = new BinaryFormatter();
                try {
                    ms.Position = 0;
                    // Bytes that are not a BinaryFormatter payload cause an exception here, which
                    // is reported and leaves null as the result.
                    newObj = deserializer.Deserialize(ms);
                }
                catch (Exception ex) {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4510, string.Format(Resources.FailedConvertBetweenObjectAndByteArray, "ConvertSerializedBinaryObjectArray", ex.Message), ex);
                }
                finally {
                    ms.Close();
                }
            }

            return newObj;
        }

        public delegate void AccessorChanged(
            object sender,
            EventArgs e);

        /// <summary>
        /// Each float is written as 4 little-endian bytes, so n floats give 4n bytes; for example,
        /// two floats give 8 bytes.
        /// </summary>
        public static byte[] FloatArrayToByteArray(float[] fArray) {
            MemoryStream memStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memStream);
            foreach (float f in fArray) {
                bw.Write(f);
            }
            return memStream.ToArray();
        }

        /// <summary>
        /// Writes in row-major order, so element [i,j] lands at byte offset 4*(i*columns + j); for
        /// example, a 2x3 array gives 24 bytes. The dimensions are not stored, so the reader must
        /// be given the column count.
        /// </summary>
        public static byte[] FloatArray2ToByteArray(float[,] fArray) {
            MemoryStream memStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memStream);
            for (int i = 0; i < fArray.GetLength(0); i++) {
                for (int j = 0; j < fArray.GetLength(1); j++) {
                    bw.Write(fArray[i, j]);
                }
            }
            return memStream.ToArray();
        }
        
        /// <summary>
        /// The last index varies fastest, so [i,j,k] lands at float position (i*d1 + j)*d2 + k.
        /// This is the order the three-dimensional ByteArrayToFloatArray2 overload reads back.
        /// </summary>
        public static byte[] FloatArray3ToByteArray(float[, ,] fArray) {
            MemoryStream memStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memStream);
            for (int i = 0; i < fArray.GetLength(0); i++) {
                for (int j = 0; j < fArray.GetLength(1); j++) {
                    for (int k = 0; k < fArray.GetLength(2); k++) {
                        bw.Write(fArray[i, j, k]);
                    }
                }
            }
            return memStream.ToArray();
        }
        
        /// <summary>
        /// Same row-major layout as FloatArray2ToByteArray, with 4 bytes per Int32.
        /// </summary>
        public static byte[] IntArray2ToByteArray(int[,] inArray) {
            MemoryStream memStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memStream);
            for (int i = 0; i < inArray.GetLength(0); i++) {
                for (int j = 0; j < inArray.GetLength(1); j++) {
                    bw.Write(inArray[i, j]);
                }
            }
            return memStream.ToArray();
        }
        
        public static float[] ByteArrayToFloatArray(byte[] bArray) {
            // Integer division drops 1 to 3 trailing bytes; for example, 10 bytes give 2 floats.
            float[] fArray = new float[bArray.Length / sizeof(float)];
            MemoryStream memStream = new MemoryStream(bArray);
            BinaryReader br = new BinaryReader(memStream);
            for (int i = 0; i < fArray.Length; i++) {
                fArray[i] = br.ReadSingle();
            }
            return fArray;
        }

        public static float[,] ByteArrayToFloatArray2(byte[] bArray, int numOfColumns) {
            // Rows are derived as length/4/columns, truncated; for example, 24 bytes with 3
            // columns give 6 floats, so 2 rows. Leftover floats that do not fill a row are
            // ignored, and zero columns throws DivideByZeroException.
            float[,] fArray = new float[bArray.Length / sizeof(float) / numOfColumns, numOfColumns];
            MemoryStream memStream = new MemoryStream(bArray);
            BinaryReader br = new BinaryReader(memStream);
            for (int i = 0; i < fArray.GetLength(0); i++) {
                for (int j = 0; j < fArray.GetLength(1); j++) {
                    fArray[i, j] = br.ReadSingle();
                }
            }
            return fArray;
        }
                
        /// <summary>
        /// This function is declared for those three dimensional array that we've changed. 
        /// </summary>
        /// <param name="bArray">Input byte array</param>
        /// <param name="numOfFirstDim">The number of the first dimension</param>
        /// <param name="numOfThrdDim">The number of the thrid dimension</param>
        /// <returns>Float array with expected dimensions.</returns>
        public static float[,,] ByteArrayToFloatArray2(byte[] bArray, int numOfFirstDim, int numOfThrdDim) {
            // Only the middle dimension is derived; for example, 48 bytes with first 2 and third 3
            // give 12/2/3 = 2, so the shape is [2,2,3].
            float[,,] fArray = new float[numOfFirstDim, bArray.Length / sizeof(float) / numOfFirstDim / numOfThrdDim, numOfThrdDim];
            MemoryStream memStream = new MemoryStream(bArray);
            BinaryReader br = new BinaryReader(memStream);
            for (int i = 0; i < fArray.GetLength(0); i++) {
                for (int j = 0; j < fArray.GetLength(1); j++) {
                    for (int k = 0; k < fArray.GetLength(2); k++) {
                        fArray[i, j, k] = br.ReadSingle();
                    }
                }
            }
            return fArray;
        }
              
        public static int[,] ByteArrayToIntArray2(byte[] bArray, int numOfColumns) {
            // Same derivation as the float version, with 4-byte ints; for example, 32 bytes with 4
            // columns give 2 rows.
            int[,] iArray = new int[bArray.Length / sizeof(int) / numOfColumns, numOfColumns];
            MemoryStream memStream = new MemoryStream(bArray);
            BinaryReader br = new BinaryReader(memStream);
            for (int i = 0; i < iArray.GetLength(0); i++) {
                for (int j = 0; j < iArray.GetLength(1); j++) {
                    iArray[i, j] = br.ReadInt32();
                }
            }
            return iArray;
        }

        /// <summary>
        /// This function is to see if the values of object variable1 and variable2 are
        /// the same. variable1 and variable2 must be two objects of the same type.
        /// </summary>
        /// <param name="variable1">Object variable1</param>
        /// <param name="variable2">Object variable2</param>
        /// <param name="diffString">If the object are not same, return the string message which will show which values are different</param>
        /// <returns>True or False to indicate if the objects values are same</returns>
        public static bool IfObjectValueEqual(object variable1, object variable2,out string diffString) {
            // The out string always starts empty, so the lines added below are the only
            // differences reported.
            diffString = string.Empty;

            // If either value is null the result is false, even when both are null.
            if (variable1 == null || variable2 == null) {
                return false;
            }
            bool retValue = false;
            // Debug.Assert checks only in debug builds; in release, mismatched types go on to
            // Equals and the array checks.
            Debug.Assert(variable1.GetType() == variable2.GetType());
            // If equal, return true.
            if (variable1.Equals(variable2)) { return true; }
            // If not equal, compare the values of variable1 and variable2
            if (variable1 is Array) {
                Debug.Assert(variable1.GetType().GetElementType() == variable2.GetType().GetElementType());
                string itemDiff;
                if (variable1.GetType().GetElementType() == typeof(int)) {
                    int[] arr1 = variable1 as int[];
                    int[] arr2 = variable2 as int[];
                    // A length mismatch returns false with diffString still empty.
                    if (arr2 != null && arr1 != null && arr1.Length != arr2.Length) { return false; }
                    for (int i = 0; arr1 != null && i < arr1.Length; i++) {
                        // Each element is boxed and compared by recursion, and boxed ints compare
                        // by value. For example, {1,2} against {1,5} adds one line for index 1 and
                        // returns false.
                        if (arr2 != null && !IfObjectValueEqual(arr1[i], arr2[i], out itemDiff)) {
                            diffString += string.Format("Diff Index = {0}, Set = {1}, Get = {2}\r\n", i, arr1[i], arr2[i]);
                        }
                    }
                    // The result is true only when no element added a difference line; any
                    // non-array value that failed Equals leaves retValue false.
                    if (diffString == string.Empty) {
                        retValue = true;
                    }
                }
                else if (variable1.GetType().GetElementType() == typeof(string)) {
                    string[] arr1 = variable1 as string[];
                    string[] arr2 = variable2 as string[];
                    if (arr2 != null && arr1 != null && arr1.Length != arr2.Length) { return false; }
                    for (int i = 0; arr1 != null && i < arr1.Length; i++) {
                        // Because the recursion returns false on null, two null strings at the
                        // same index are listed as a difference.
                        if (arr2 != null && !IfObjectValueEqual(arr1[i], arr2[i], out itemDiff)) {
                            diffString += string.Format("Diff Index = {0}, Set = {1}, Get = {2}\r\n", i, arr1[i], arr2[i]);
                        }
                    }
                    if (diffString == string.Empty) {
                        retValue = true;
                    }
                }
                else {
                    // Any element type other than int or string throws instead of being compared.
                    throw new NotImplementedException("The compared element type has not been implemented!");
                }
            }
            return retValue;
        }
    }
}
