using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.PyThunk
{
    /// <summary>
    /// List of PyThunk notification codes
    /// </summary>
    public enum PyNotifyId
    {
        // ---------  GLOBAL PYTHUNK  ---------------------

        /// <summary>
        /// Unknown pythunk
        /// </summary>
        Unknown = 0,        // Unknown error
        /// <summary>
        /// Not impelemented
        /// </summary>
        NotImplemented = 1,      // Feature not implemented
        /// <summary>
        /// Forbidden by usage limitation
        /// </summary>
        Forbidden = 2,        // Not allowed in current usage (i.e. edit only)
        /// <summary>
        /// File missing
        /// </summary>
        FileMissing = 3,        // Expected File missing
        /// <summary>
        /// Invalid info
        /// </summary>
        Invalid = 4,        // Invalid generic information
        /// <summary>
        /// Failed
        /// </summary>
        Failed = 5,        // Generic failure
        /// <summary>
        /// Exception
        /// </summary>
        Exception = 6,        // Unexpected Exception

        /// <summary>
        /// Script notify
        /// </summary>
        ScriptNotify = 7,        // A user script has signaled, notice Error (total is 9) is used elsewhere

        /// <summary>
        /// Script exit
        /// </summary>
        ScriptExit = 8,          // User script exit requested

        // Over 50 - TO BE DEPRICATED

        /// <summary>
        /// Variable unintialized
        /// </summary>
        UnInitVariable = 50,

        // ---------  RESULTS FILEIO RELATED ---------------------

        /// <summary>
        /// File load failed
        /// </summary>
        FileLoadFailed = 100,  // Load experiment failed (comon base)
        /// <summary>
        /// File save failed
        /// </summary>
        FileSaveFailed = 101,  // Save experiment failed (comon base)

        /// <summary>
        /// No active document
        /// </summary>
        NoActiveDoc = 102,  // no active document
        /// <summary>
        /// No active zone
        /// </summary>
        NoActiveZone = 103,  // no active zone
        /// <summary>
        /// Invalid zone (It eixsts but can't be used, probably already in use and multiple use has been disallowed)
        /// </summary>
        InvalidZone = 104,  // invalid zone (exist but can't use it, may already be used and multiple use isn't valid
        /// <summary>
        /// Invalid parameter
        /// </summary>
        InvalidParam = 105,  // invalid parameter
        /// <summary>
        /// Parameter update failed (out of bounds etc.)
        /// </summary>
        ParamUpdate = 106,   // parameter update failed

        /// <summary>
        /// Wrong view type (like if you call security aand id not active)
        /// </summary>
        WrongViewType = 107, // Wrong view type (like if you call security aand id not active)
        /// <summary>
        /// invlaid directory
        /// </summary>
        InvalidDir = 108, // Invalid directory
        /// <summary>
        /// Invalid variable name (most likely GetVariablesGuid
        /// </summary>
        InvalidVarName = 109, // Invalid variable name (most likely GetVariablesGuid)
        /// <summary>
        /// File not found at specified location
        /// </summary>
        FileNotFound = 110, // File not found at specified location
        /// <summary>
        /// uservar failed to parse
        /// </summary>
        UserVarParse = 111, // uservar failed to parse
        /// <summary>
        /// Invalid file name
        /// </summary>
        InvalidFileName = 112,
        /// <summary>
        /// Select point or range failed or point out of range along selected axis
        /// </summary>
        SelectFailed = 120, // Select point,range failed or point out of range along selected axis
        /// <summary>
        /// No valid selection
        /// </summary>
        NoSelection = 121, // No valid selection
        /// <summary>
        /// Point defined by invalid screen co-ordinate
        /// </summary>
        InvalidCoordinates = 122, // Point defined by invalid screen co-ordinate
        /// <summary>
        /// Invalid color specified
        /// </summary>
        InvalidColor = 123, // Invalid color specified

        // ---------- RESULTS ANALYSIS RELATED ---------------------

        /// <summary>
        /// Generic analysis failure
        /// </summary>
        AnalysisFailed = 150, // Generic failure running analysis
        /// <summary>
        /// Missing Analysis Variable
        /// </summary>
        AnalysisMissing = 151, // Mission analysis variablt to analyze
        /// <summary>
        /// Analysis time out
        /// </summary>
        AnalysisTimeOut = 152, // Generic time out failure running analysis
        /// <summary>
        /// Invalid analysis geometry specified
        /// </summary>
        InvalidGeometry = 200, // Invalid geometry specified
        /// <summary>
        /// Invalid procedure specified
        /// </summary>
        InvalidProcedure = 201, // Invalid procedure specified
        /// <summary>
        /// Failed to start instrument
        /// </summary>
        StartFailed = 202, // Fail to start instrument
        /// <summary>
        /// Invalid instrument specified
        /// </summary>
        InvalidInstrument = 300, // Invalid instrument
        /// <summary>
        /// Instrument not online
        /// </summary>
        InstrumentOffline = 301, // Instrument not online
        /// <summary>
        /// Generic instrument error
        /// </summary>
        InstrumentError = 302, // Generic instrument error
        /// <summary>
        /// Limit/boundry error
        /// </summary>
        IntrumentLimitError = 303, // Limit/boundry error
        /// <summary>
        /// Instrumrent calibration error
        /// </summary>
        InstrumentCalError = 304, // Instrument calibration error
        /// <summary>
        /// Instrument command timed out
        /// </summary>
        InstrumentTimeOut = 305, // Instrument generic command time out

        /// <summary>
        /// Generic issue with analysis request
        /// </summary>
        AnalysisUnknown = 400, // Generic issue with analysis request
        /// <summary>
        /// Unimplemented analysis
        /// </summary>
        AnalysisNotImplemented = 401, // Unimplemented analysis
        /// <summary>
        /// Forbidden analysis
        /// </summary>
        AnalysisForbidden = 402, // Forbidden analysis

        /// <summary>
        /// Model create fialed for specific instrumenta/nalysis combination
        /// </summary>
        ModelCreate = 403, // Model create fialed for specific instrumenta/nalysis combination
        /// <summary>
        /// Mdel not available for specified instrument/analysis
        /// </summary>
        ModelMissing = 404, // Mdel not available for specified instrument/analysis
        /// <summary>
        /// Model and input data don't match
        /// </summary>
        ModelDataMismatch = 405, // Model and input data don't match
        /// <summary>
        /// Model is missing required data
        /// </summary>
        ModelDataMissing = 406, // Model is missing required data
        CommandFailure = Failed, // Command not supported on this instrument
        FormatError = InvalidProcedure, // Procedure file could not be read for its format
        NID_INVALID_OPERATION = 407,
        ChoiceType_UsePopup = 408,
        }

}
