using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;
using Renci.SshNet;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public enum TartExceptionType { Unknown = 0, DataPoint = 1, DataZone = 2, TimeOut = 3, TypeMismatch = 4 }
    // for transmit status 
    public enum TartTxStatus { Invalid = -1, Idle = 0, XMitWait = 1, AckWait = 2 }

    // TartDBResult used for the function return code for major Tart DB functions - this is int based an not athritmetic - same as the c++ API lib
    public enum TartDBResult
    {
        Ok = 0,  BadParam = -1, BadID = -2, BadIx = -3, BadStruct = -4, MissingStructId = -5,
        TimeOut = -6, ReQueue = -10, BadConvert = -100,
        TartDB_Err_TransmissionFailed = -7
    }

    // TartCast defines the s/w variable type  -  values are as apparent in same-named elements in the C++ API - this is int based an not athritmetic - same as the c++ API lib
    // TartCast is used extensively in the methods of TartWrap.cs to determin the Get/Set type combination
    public enum TartCast { NONE, INT8, UINT8, INT16, UINT16, INT32, UINT32, INT64, UINT64, FLOAT, DOUBLE, POINTER, STRUCT, FILE, MEMORY, STRING, Real,
        // Names the G3 TartUI phase calibration tabs compare an object's type with: the spline arrays
        // report the float type (Cast9 is the ninth cast, FLOAT).
        Cast9 = FLOAT, ftDouble = FLOAT }

    public enum SFtpRtnCode { None, FileNotFound }

    /// <summary>Log state read from LogStat; DataLog (7) is the state while data is being logged.</summary>
    public enum TartLogStat { DataLog = 7 }

}
