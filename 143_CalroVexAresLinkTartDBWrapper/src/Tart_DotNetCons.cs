using System;

using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// A exception capable of holding a DBResult
    /// </summary>
    public class TartDBExeception : Exception
    {
        /// <summary>
        /// Set only in the constructors, so the result code stays the same for the life of the
        /// exception.
        /// </summary>
        private readonly TartDBResult dbr;
        
        /// <summary>
        /// The result code from this exception.
        /// </summary>
        public TartDBResult DBResult
        {
            get { return this.dbr; }
        }
        /// <summary>
        /// Throw an exception for this result
        /// </summary>
        /// <param name="dbr">Result code</param>
        public TartDBExeception(TartDBResult dbr)
            : base()
        {
            // Without a message, Exception falls back to its default text, so DBResult is the only
            // detail this instance carries.
            this.dbr = dbr;
        }

        /// <summary>
        /// Create a TartDBException exception with a text string to help explain the 
        /// result.
        /// </summary>
        /// <param name="dbr">Result code</param>
        /// <param name="s">String explaining the exception in more detail.</param>
        public TartDBExeception(TartDBResult dbr, String s)
            : base(s)
        {
            this.dbr = dbr;
        }
    }

    /// <summary>
    /// Description of TartException.
    /// </summary>
    public enum TartExceptionType
    {
        /// <summary>
        /// Uknown  error
        /// </summary>
        Unknown,
        /// <summary>
        /// Tart DLL Initializing, stabilizing the static members.
        /// </summary>
        Initializing,
        /// <summary>
        /// Tart Dictionary is currently being updated, do not access!
        /// </summary>
        ConductingDictionaryUpdate,
         /// <summary>
        /// Server is not in Super Mode so we can not perform dictionary update, 
        /// thus raise and exception.
        /// </summary>
       ServerNotInSuperMode,
        DataPoint,
        DataZone,
        TimeOut,
        TypeMismatch
    }

    /// <summary>
    /// Description of TartUpdateException.
    /// </summary>
    public class TartException : Exception
    {
        /// <summary>
        /// Set once in a constructor; the parameterless form uses Unknown.
        /// </summary>
        private readonly TartExceptionType tt;

        /// <summary>
        /// Returns the Tart Type of this exception.
        /// </summary>
        public TartExceptionType TEx
        {
            get { return this.tt; }
        }
        /// <summary>
        /// Throw a exception with a generic unknown type.
        /// </summary>
        /// <remarks>the goal is to avoid this.</remarks>
        public TartException()
            : base()
        {
            this.tt = TartExceptionType.Unknown;
        }

        /// <summary>
        /// Create a TartUpdateException for the specified type.
        /// </summary>
        /// <param name="tt">Exception type.</param>
        public TartException(TartExceptionType tt)
            : base()
        {
            this.tt = tt;
        }

        /// <summary>
        /// Create a TartUpdateException exception with a text string to help explain the 
        /// result.
        /// </summary>
        /// <param name="tt">Exception type.</param>
        /// <param name="s">String explaining the exception in more detail.</param>
        public TartException(TartExceptionType tt, String s)
            : base(s)
        {
            this.tt = tt;
        }
    }

    /// <summary>
    /// Notification message numbers specific to the Tart layer.
    /// </summary>
    public class TartDBNotificationNumber
    {
        /// <summary>
        /// Notification when Tart Database update failed.
        /// </summary>
        public const UInt16 TartDicUpdateException = 29500;
    }
    public class TartDBInfo
    {
        /// <summary>
        /// Maps a stored value type to a .NET TypeCode. Types without a matching scalar, and values
        /// not listed, map to Object.
        /// </summary>
        static public System.TypeCode TCFromTartCast(TartCast tartCast)
        {
            switch (tartCast)
            {
                // NONE, POINTER, STRUCT, FILE and MEMORY all map to Object, so once converted the
                // original kind cannot be told apart.
                case TartCast.NONE: return System.TypeCode.Object;
                case TartCast.INT8: return System.TypeCode.SByte;
                case TartCast.UINT8: return System.TypeCode.Byte;
                case TartCast.INT16: return System.TypeCode.Int16;
                case TartCast.UINT16: return System.TypeCode.UInt16;
                case TartCast.INT32: return System.TypeCode.Int32;
                case TartCast.UINT32: return System.TypeCode.UInt32;
                case TartCast.INT64: return System.TypeCode.Int64;
                case TartCast.UINT64: return System.TypeCode.UInt64;
                case TartCast.FLOAT: return System.TypeCode.Single;
                case TartCast.DOUBLE: return System.TypeCode.Double;
                case TartCast.STRING: return System.TypeCode.String;
                case TartCast.POINTER: return System.TypeCode.Object;
                case TartCast.STRUCT: return System.TypeCode.Object;
                case TartCast.FILE: return System.TypeCode.Object;
                case TartCast.MEMORY: return System.TypeCode.Object;
                default: return System.TypeCode.Object;
            }
        }
        /// <summary>
        /// The integer is cast to TartCast without a range check; a value with no matching case
        /// goes to the default branch and gives Object, with no exception.
        /// </summary>
        static public TypeCode TCFromTartCast(Int32 iTartCast)
        {
            return TCFromTartCast((TartCast)iTartCast);
        }
        /// <summary>
        /// Takes a .NET TypeCode enumeration and returns the matching TartCast.
        /// </summary>
        /// <param name="tc">.NET TypeCode enumeration value.</param>
        /// <returns>The TartCast copy of the TypeCode value.</returns>
        static public TartCast TartCastFromTC(TypeCode tc)
        {
            // Only round trips for the scalar types and STRING. Object comes back as STRUCT, not
            // NONE, so TCFromTartCast followed by TartCastFromTC turns NONE, POINTER, FILE and
            // MEMORY into STRUCT.
            switch (tc)
            {
                case TypeCode.Object: return TartCast.STRUCT; 
                case TypeCode.SByte: return TartCast.INT8;
                case TypeCode.Byte: return TartCast.UINT8;
                case TypeCode.Int16: return TartCast.INT16;
                case TypeCode.UInt16: return TartCast.UINT16;
                case TypeCode.Int32: return TartCast.INT32;
                case TypeCode.UInt32: return TartCast.UINT32;
                case TypeCode.Int64: return TartCast.INT64;
                case TypeCode.UInt64: return TartCast.UINT64;
                case TypeCode.Single: return TartCast.FLOAT;
                case TypeCode.Double: return TartCast.DOUBLE;
                case TypeCode.String: return TartCast.STRING;
                // Boolean, Char, Decimal, DateTime, DBNull and Empty have no stored type and
                // become STRUCT instead of raising an error.
                default: return TartCast.STRUCT;
            }
        }

    }

}
