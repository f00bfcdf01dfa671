/*
 * Extends SuperValue with a validity flag and a hex-display flag, and routes boxed values, arrays
 * and text into the base class's typed storage. SetValue(object) and Add(object) dispatch on the
 * runtime TypeCode to typed base setters, unrolling arrays element by element. String input is
 * parsed by SetValue(int, string) according to StorageType, which also records whether the text
 * used a 0x prefix. GetString reads a stored value back as text, in uppercase hex when IsHex is
 * set, and ToString wraps it with the storage type. Serialization writes and reads the Valid flag
 * ahead of the base content, through helpers that share a type id and version.
 */
using System;
using System.Text;
using System.ComponentModel;

using Immutable2;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class VSuperValue : SuperValue
    {
        /// <summary>
        /// Set to true by the object-based SetValue and Add once a value is stored; the default and
        /// SuperValueType constructors clear it, and ToString reports an empty value while it is
        /// false.
        /// </summary>
        private bool bValid;
        /// <summary>
        /// Passed by ref to toLong and toULong from SetValue(int, string), so every integer parse
        /// overwrites it: it becomes true only when the text started with 0x or 0X, and GetString
        /// then prints in hex.
        /// </summary>
        private bool isHex = false;

        /// <summary>
        /// Format version handed to both the write and the read helper.
        /// </summary>
        private const byte version = 1;

        // the standard constructor / uninitialized state - it has no vst specified
        public VSuperValue(SuperValueType svt)
            : base(svt)
        {
            Valid = false;
            IsHex = false;
        }

        // used to create subclasses of VSuperValue (VSV_Int, VSV_Float, etc.)
        public VSuperValue(ValueStorageType vst) :
            base(vst)
        {
        }

        public VSuperValue(ValueStorageType vst, SuperValueType svt) : 
            base(vst, svt)
        {
            Valid = false;
            IsHex = false;
        }

        public VSuperValue() 
        {
            Valid = false;
            IsHex = false;
        }

        // copy-constructor
        public VSuperValue(VSuperValue source) : base(source)
        {
            // The base constructor runs first; these lines carry over the two flags, which are
            // private to this class and so not copied by the base.
            Valid = source.Valid;
            IsHex = source.IsHex;
        }
        public bool Valid
        {
            get { return bValid; }
            set { bValid = value; }
        }

        public bool IsHex
        {
            set { isHex = value; }
            get { return isHex; }
        }

        [Localizable(false)]
        public override string ToString()
        {
            // For a valid list of three Int entries the text looks like "VSuperValue[Cnt: 3 Int] =
            // 5"; only element 0 appears because GetString() reads index 0.
            if (Valid == true)
            {
                if (IsList == true)
                    return String.Format("VSuperValue["
                        + "Cnt: {0} {1}] = {2}", Count, StorageType, GetString());
                else
                    return String.Format("VSuperValue[{0}] = {1}", StorageType,
                        GetString());
            }
            else
                return "VSuperValue[] Empty";
        }
        private byte Version
        {
            get { return version; }
        }
        // SetValue is used to set the stored value. 
        // Scalars are indexed at 0, lists use a numerical index
        public virtual void SetValue(object objVal )
        {
            // For an array argument the index is ignored anyway, as the overload below shows.
            SetValue(0, objVal);
        }

        public virtual void SetValue(int ind, object objVal)
        {
            // An array is unrolled: its elements are written at indexes 0 to Length-1 whatever ind
            // was, and entries past Length keep their old values.
            if (objVal is Array)
            {
                Array vals = objVal as Array;
                // Add(0) pads the list with zero entries so each target index exists first.
                // Example: Count 1 and a three-element array give two Add(0) calls, then SetValue
                // at 0, 1 and 2.
                if (Count < vals.Length) 
                {
                    for (int i = Count; i < vals.Length; i++)
                        Add(0);
                }


                for (int i = 0; i < vals.Length; i++)
                {
                    object newObj = vals.GetValue(i);
                    // Each element comes back through this method, so strings and other supported
                    // types inside the array are dispatched one by one.
                    SetValue(i, newObj);
                }
                Valid = true;
                return;
            }

            // Each supported type is unboxed to its exact type so the matching typed base overload
            // is picked; objVal must not be null since GetType is called on it.
            TypeCode com = System.Type.GetTypeCode(objVal.GetType());
            switch (com)
            {
                case TypeCode.Boolean:
                    base.SetValue(ind, (bool)objVal);
                    break;
                case TypeCode.Double:
                    base.SetValue(ind, (double)objVal);
                    break;
                case TypeCode.Single:
                    base.SetValue(ind, (float)objVal);
                    break;
                case TypeCode.Int16:
                    base.SetValue(ind, (Int16)objVal);
                    break;
                case TypeCode.Int32:
                    base.SetValue(ind, (Int32)objVal);
                    break;
                case TypeCode.Int64:
                    base.SetValue(ind, (Int64)objVal);
                    break;
                case TypeCode.UInt16:
                    base.SetValue(ind, (UInt16)objVal);
                    break;
                case TypeCode.UInt32:
                    base.SetValue(ind, (UInt32)objVal);
                    break;
                case TypeCode.UInt64:
                    base.SetValue(ind, (UInt64)objVal);
                    break;
                case TypeCode.String:
                    // Strings are not stored as given but parsed by SetValue(int, string) for the
                    // current StorageType; for example "0x10" into Int storage stores 16 and sets
                    // IsHex.
                    SetValue(ind, (string)objVal);
                    break;
                case TypeCode.SByte:
                    // SByte has no typed case of its own; it is widened to int and sent through
                    // again, landing in the Int32 branch.
                    SetValue(ind, (object)(int)(SByte)objVal);
                    break;
                case TypeCode.Byte:
                    base.SetValue(ind, (Byte)objVal);
                    break;
                case TypeCode.Object:
                    break;
                default:
                    // Char, Decimal, DateTime and DBNull type codes end here.
                    throw (new NotImplementedException("VSuperValue.SetValue(object)"));
            }
            // Valid is set only after a store returns; an exception from the string parse leaves
            // it unchanged.
            Valid = true;
        }

        public void Add(object objVal)
        {
            // Appends each array element in order, recursing so nested arrays are flattened into
            // one list.
            if (objVal is Array)
            {
                Array vals = objVal as Array;
                for (int i = 0; i < vals.Length; i++)
                {
                    object newObj = vals.GetValue(i);
                    Add(newObj);
                }
                Valid = true;
                return;
            }

            // Unlike SetValue(object), strings are appended as text without parsing, and SByte has
            // no case, so it ends in the exception naming the type code.
            TypeCode com = System.Type.GetTypeCode(objVal.GetType());
            switch (com)
            {
                case TypeCode.Boolean:
                    base.Add((bool)objVal);
                    break;
                case TypeCode.Double:
                    base.Add((double)objVal);
                    break;
                case TypeCode.Single:
                    base.Add((float)objVal);
                    break;
                case TypeCode.Int16:
                    base.Add((Int16)objVal);
                    break;
                case TypeCode.Int32:
                    base.Add((Int32)objVal);
                    break;
                case TypeCode.Int64:
                    base.Add((Int64)objVal);
                    break;
                case TypeCode.UInt16:
                    base.Add((UInt16)objVal);
                    break;
                case TypeCode.UInt32:
                    base.Add((UInt32)objVal);
                    break;
                case TypeCode.UInt64:
                    base.Add((UInt64)objVal);
                    break;
                case TypeCode.String:
                    base.Add((string)objVal);
                    break;
                default:
                    throw (new NotImplementedException(
                        "VSuperValue.Add() " +
                        "TypeCode: " + com.ToString() ));
            }
            Valid = true;
        }

        public void SetValue(VSuperValue vsv)
        {
        }

        private static bool toDouble(string s, ref double d)
        {
            // double.TryParse without a culture argument uses the current culture, so that
            // culture's decimal separator applies.
            d = 0;
            return double.TryParse(s, out d);
        }

        private static bool isHexString(string s)
        {
            // Only the 0x or 0X prefix is checked; the digits are validated later by the hex
            // TryParse, so "0x" alone passes here and fails there.
            if (s.Length < 2)
                return false; // must have minimum of 2 chars

            if (s[0] == '0')
                if (s[1] == 'x' || s[1] == 'X')
                    return true;
            return false;
        }

        private static bool toInt(string s, ref int intVal, ref bool hex)
        {
            bool bRet = false;
            intVal = 0;
            hex = false;
            if (!int.TryParse(s, out intVal))
            {
                string newStr = null;
                if (isHexString(s))
                {
                    hex = true;
                    newStr = s.Substring(2);
                    return int.TryParse(newStr, System.Globalization.NumberStyles.HexNumber, null, out intVal);
                }
                double d = 0;
                if (double.TryParse(s, out d))
                {
                    intVal = (int)d;
                    bRet = true;
                }
            }
            else
                bRet = true;
            return bRet;
        }

        /// <summary>
        /// Tries plain decimal first, then a 0x prefix parsed as hex, then a double truncated
        /// toward zero. Examples: "42" gives 42, "0x1F" gives 31 with hex true, "12.9" gives 12 and
        /// "-3.5" gives -3; anything else returns false with longVal 0.
        /// </summary>
        private static bool toLong(string s, ref long longVal, ref bool hex)
        {
            bool bRet = false;
            longVal = 0;
            // hex is reset on each call, so a decimal parse clears a flag left by an earlier hex
            // parse.
            hex = false;
            if (!long.TryParse(s, out longVal))
            {
                string newStr = null;
                if (isHexString(s))
                {
                    hex = true;
                    newStr = s.Substring(2);
                    // HexNumber accepts hex digits with no sign or prefix, which is why the 0x is
                    // cut off first.
                    return long.TryParse(newStr, System.Globalization.NumberStyles.HexNumber, null, out longVal);
                }
                double d = 0;
                if (double.TryParse(s, out d))
                {
                    longVal = (long)d;
                    bRet = true;
                }
            }
            else
                bRet = true;
            return bRet;
        }

        /// <summary>
        /// Same order of attempts as toLong, with the unsigned parse in place of the signed one.
        /// </summary>
        private static bool toULong(string s, ref ulong ulongVal, ref bool hex)
        {
            bool bRet = false;
            ulongVal = 0;
            hex = false;
            if (!ulong.TryParse(s, out ulongVal))
            {
                string newStr = null;
                if (isHexString(s))
                {
                    hex = true;
                    newStr = s.Substring(2);
                    return ulong.TryParse(newStr, System.Globalization.NumberStyles.HexNumber, null, out ulongVal);
                }
                double d = 0;
                if (double.TryParse(s, out d))
                {
                    // A fallback double must be non-negative: "-5" fails the ulong parse, has no
                    // prefix, and -5.0 is rejected here, so the method returns false.
                    if (d >= 0)
                    {
                        ulongVal = (ulong)d;
                        bRet = true;
                    }
                }
            }
            else
                bRet = true;
            return bRet;
        }

        public void SetValue(string newValue)
        {
            SetValue(0, newValue);
        }

        /// <summary>
        /// Parses text by the current StorageType and stores it at ind through the typed base
        /// setter. The store happens before the result is checked, so a failed parse writes 0 at
        /// ind and then throws a Parse VSuperValueException; a storage type with no case here
        /// throws the same way.
        /// </summary>
        public void SetValue(int ind, string newValue)
        {
            bool bRet = false;
            switch (StorageType)
            {
                case ValueStorageType.Float:
                case ValueStorageType.Double:
                    {
                        Double d = 0;
                        bRet = toDouble(newValue, ref d);
                        // Float storage is parsed as double and then narrowed to float.
                        if (StorageType == ValueStorageType.Double)
                            base.SetValue(ind, d);
                        else
                            base.SetValue(ind, (float)d);
                    }
                    break;
                case ValueStorageType.Long:
                case ValueStorageType.Int:
                case ValueStorageType.Short:
                    {
                        long l = 0;
                        // All signed widths are parsed as long, which also updates isHex, and then
                        // cast down to the storage width.
                        bRet = toLong(newValue, ref l, ref isHex);
                        if (StorageType == ValueStorageType.Long)
                            base.SetValue(ind, l);
                        else if (StorageType == ValueStorageType.Int)
                        {
                            base.SetValue(ind, (Int32)l);
                        }
                        else
                        {
                            base.SetValue(ind, (Int16)l);
                        }
                    }
                    break;
                case ValueStorageType.UShort:
                case ValueStorageType.UInt:
                case ValueStorageType.ULong:
                    {
                        ulong ul = 0;
                        // Unsigned widths share toULong, so negative text fails for all of them.
                        bRet = toULong(newValue, ref ul, ref isHex);
                        if (StorageType == ValueStorageType.ULong)
                            base.SetValue(ind, (UInt64)ul);
                        else if (StorageType == ValueStorageType.UInt)
                        {
                            base.SetValue(ind, (UInt32)ul);
                        }
                        else
                        {
                            base.SetValue(ind, (UInt16)ul);
                        }
                    }
                    break;
                case ValueStorageType.String:
                    base.SetValue(ind, newValue);
                    bRet = true;
                    break;
                default:
                    bRet = false;
                    break;
            }

            if (bRet == false)
                throw (new VSuperValueException(VSuperValueException.ExceptionType.Parse));
        }

        public string GetString()
        {
            return GetString(0);
        }
        public virtual string GetString(int i)
        {
            // An index at or past Count returns the literal text OutOfRange instead of throwing.
            if (i >= Count)
                return "OutOfRange";
            try
            {
                // Hex display overrides StorageType: the value is read with GetLong and printed in
                // uppercase hex, so 255 becomes 0xFF.
                if (IsHex)
                    return String.Format(
                        "0x{0}", GetLong(i).ToString("X"));
                switch (StorageType)
                {
                    case ValueStorageType.Double:
                        return GetDouble(i).ToString();
                    case ValueStorageType.Long:
                        return GetLong(i).ToString();
                    case ValueStorageType.Int:
                        return GetInt(i).ToString();
                    case ValueStorageType.Short:
                        return GetShort(i).ToString();
                    case ValueStorageType.Float:
                        return GetFloat(i).ToString();
                    case ValueStorageType.UShort:
                        return GetUShort(i).ToString();
                    case ValueStorageType.UInt:
                        return GetUInt(i).ToString();
                    case ValueStorageType.ULong:
                        return GetULong(i).ToString();
                    default:
                        // String and any other storage type not listed use the base formatting.
                        return base.GetString(i);
                }
            }
            catch (NotImplementedException)
            {
                // A typed getter that throws NotImplementedException gives a localized message
                // naming the StorageType instead.
                return string.Format(Properties.Resources.VSuperValue_GetString_Not_Implemented___0_, StorageType);
            }
        }


        /// <summary>
        /// Appends like Add but does not set Valid itself; SByte is accepted by widening to int,
        /// and a string is handed to this class's Add(object), which appends it as text and sets
        /// Valid.
        /// </summary>
        public void AddValue(object objVal)
        {
            if (objVal is Array)
            {
                Array vals = objVal as Array;
                for (int i = 0; i < vals.Length; i++)
                {
                    object newObj = vals.GetValue(i);
                    AddValue(newObj);
                }
                return;
            }

            TypeCode com = System.Type.GetTypeCode(objVal.GetType());
            switch (com)
            {
                case TypeCode.Boolean:
                    base.Add((bool)objVal);
                    break;
                case TypeCode.Double:
                    base.Add((double)objVal);
                    break;
                case TypeCode.Single:
                    base.Add((float)objVal);
                    break;
                case TypeCode.Int16:
                    base.Add((Int16)objVal);
                    break;
                case TypeCode.Int32:
                    base.Add((Int32)objVal);
                    break;
                case TypeCode.Int64:
                    base.Add((Int64)objVal);
                    break;
                case TypeCode.UInt16:
                    base.Add((UInt16)objVal);
                    break;
                case TypeCode.UInt32:
                    base.Add((UInt32)objVal);
                    break;
                case TypeCode.UInt64:
                    base.Add((UInt64)objVal);
                    break;
                case TypeCode.String:
                    Add((string)objVal);
                    break;
                case TypeCode.SByte:
                    base.Add((int)(SByte)objVal);
                    break;
                default:
                    throw (new NotImplementedException("VSuperValue.SetValue(object)"));
            }
        }

        #region SERIALIZATION
        /// <summary>
        /// The same fixed id is given to the write and the read helper, together with Version.
        /// </summary>
        private Int16 ObjectTypeId
        {
            get { return 8210; }
        }

        /// <summary>
        /// Content order is Valid first, then the base content; FastReadContent reads in the same
        /// order, so the two must change together.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            writer.WriteField(entityId, Fields.Valid, Valid, TargetFormatFlags.FrnTri | TargetFormatFlags.Mnt);
            base.Write(writer, o, entityId, null);
        }

        private bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            Valid = r.ReadBoolean();
            return base.FastRead(r, log, o);
        }

        /// <summary>
        /// Takes the next entity id from the writer, passing entityIdToUse, then lets the helper
        /// write the type id and version with FastWriteContent supplying the body; the id is
        /// returned to the caller.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        public override bool FastRead(BinaryReader r, IFastSerializationLog log, object o)
        {
            // The helper is built with the same type id and version as Write and calls
            // FastReadContent on this instance; its result is returned.
            FastSerializationReadHelper helper = new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
            return helper.Read(r, log, this);
        }
        #endregion
    }
}
