using System;
using TartLibG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using Newtonsoft.Json;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Two-way mapping between instrument value types and .NET TypeCode.
    /// </summary>
    public class TartDBInfo
    {
        public static TypeCode TCFromTartCast(TartCast tartCast)
        {
            switch (tartCast)
            {
                // Every type without a scalar TypeCode, including unknown values, maps to Object.
                case TartCast.NONE: return TypeCode.Object;
                case TartCast.INT8: return TypeCode.SByte;
                case TartCast.UINT8: return TypeCode.Byte;
                case TartCast.INT16: return TypeCode.Int16;
                case TartCast.UINT16: return TypeCode.UInt16;
                case TartCast.INT32: return TypeCode.Int32;
                case TartCast.UINT32: return TypeCode.UInt32;
                case TartCast.INT64: return TypeCode.Int64;
                case TartCast.UINT64: return TypeCode.UInt64;
                case TartCast.FLOAT: return TypeCode.Single;
                case TartCast.DOUBLE: return TypeCode.Double;
                case TartCast.STRING: return TypeCode.String;
                case TartCast.POINTER: return TypeCode.Object;
                case TartCast.STRUCT: return TypeCode.Object;
                case TartCast.FILE: return TypeCode.Object;
                case TartCast.MEMORY: return TypeCode.Object;
                default: return TypeCode.Object;
            }
        }

        /// <summary>
        /// The integer is cast without a range check, so an undefined value reaches the default
        /// case and gives Object.
        /// </summary>
        public static TypeCode TCFromTartCast(int iTartCast)
        {
            return TCFromTartCast((TartCast)iTartCast);
        }
        /// <summary>
        /// The mapping is not a round trip. Object maps back to STRUCT, so NONE, POINTER, FILE and
        /// MEMORY come back as STRUCT. Any other TypeCode, such as Boolean, DateTime or Char, also
        /// maps to STRUCT.
        /// </summary>
        public static TartCast TartCastFromTC(TypeCode tc)
        {
            switch(tc)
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
                default: return TartCast.STRUCT;
            }
        }


    }

    /// <summary>
    /// Carries the database result code that caused the failure, so callers can branch on the code
    /// and not on the message.
    /// </summary>
    public class TartDBExeception : Exception
    {
        readonly TartDBResult dbr;
        public TartDBResult DBResult
        {
            get { return dbr; }
        }

        public TartDBExeception(TartDBResult dbr) :
            base()
        {
            this.dbr = dbr;
        }
        public TartDBExeception(TartDBResult dbr, string s) :
            base(s) 
        {
            this.dbr = dbr;
        }

    }

    public class TartException : Exception
    {
        readonly TartExceptionType tt;
        public TartExceptionType TEx
        {
            get { return tt; }
        }

        /// <summary>
        /// With no type given, the exception type is Unknown.
        /// </summary>
        public TartException():
            base()
        {
            this.tt = TartExceptionType.Unknown;
        }
        public TartException(TartExceptionType tt)
            : base()
        {
            this.tt = tt;
        }
        public TartException(TartExceptionType tt, string s) :
            base(s)
        {
            this.tt = tt;
        }
    }

    /// <summary>
    /// This class allows for creating a list of event ID numbers that can be then consumed by a function that
    /// will convert the event ID number into a human readable string.
    /// </summary>
    public class TartDBNotificationNumber
    {
        /// <summary>
        ///  29500 - Shown when the TartDictionary fails to retrive a value from tart.
        /// TartDB notificaiton can be used by source code that is not within the instrument library.
        /// </summary>
        public const UInt16 TartDicUpdateException = 29500;

        /// <summary>
        /// 29501 - Shown when the SFTPClient has an exception
        /// </summary>
        public const UInt16 SFTPClientException = 29501;

        /// <summary>
        /// 29502 - When unable to load the json string file.
        /// </summary>
        public const UInt16 StringFileLoadFail = 29502;
    }
}
