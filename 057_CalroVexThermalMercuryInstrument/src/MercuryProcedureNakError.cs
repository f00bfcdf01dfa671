/*
 * Procedure rejection codes, numbered from 257 upward without gaps through 279. The procedure
 * table errors continue the same run from 268, so one range check from 257 to 279 covers every
 * member.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryProcedureNakError
    {
        MsProcNakNotIdle = 257,
        MsProcNakIdle = 258,
        MsProcNakNoProcedureSet = 259,
        MsProcNakClearDataFailed = 260,
        MsProcNakStartPretestFailed = 261,
        MsProcNakInitTestDataFailed = 262,
        MsProcNakStartTestFailed = 263,
        MsProcNakOutOfMemory = 264,
        MsProcInvalidSignalList = 265,
        MsProcInvalidSegmentList = 266,
        MsProcNotItTest = 267,
        // The procedure table errors that ErrorCodeToString names keep counting up by one.
        ProcedureTable = 268,
        ProcedureOverflow = 269,
        ProcedureNoHeader = 270,
        ProcedureMoreInfo = 271,
        ProcedureFileFormat = 272,
        ProcedureFileOpen = 273,
        ProcedureTemperature = 274,
        ProcedureMassProduct = 275,
        ProcedureTga = 276,
        ProcedureIndexOutOfRange = 277,
        ProcedureInvalidParameter = 278,
        ProcedureUnsupported = 279
    }
}
