namespace CalroVex.ThermalCommon.Calibration
{
	/// <summary>
	/// Used to inform file auto calibration (FAC) the steps it must take,
	/// thus for example, if the AutoCalMode is of where it only needs to commit
	/// then it doesn't have to apply the calibration (like current design does)
	/// </summary>
	public enum AutoCalAction
	{
		/// <summary>
		/// No action
		/// </summary>
		None,
		/// <summary>
		/// Commit only
		/// </summary>
		Commit,
		/// <summary>
		/// Current implementation of "Start Calibration" button uses this action
		/// </summary>
		CommitApply,
		/// <summary>
		/// Verify only
		/// </summary>
		Verify,
		Skip,
		AutoWithoutAsk
	}

    /// <summary>
    /// SubActions to perform in ProcessListFileAutoCal.  Used to see if any adjustment
    /// needs to made to the AutoCalValidator.
    /// </summary>
    public enum AutoCalMode
    {
        /// <summary>None/UnknownMode</summary>
        Auto,
        /// <summary>Get TZero Calibration</summary>
        TZeroCal,
        /// <summary>Get TZero Calibration</summary>
        TZeroCheck,
        /// <summary>Get TempKCell Calibration</summary>
        TempKCellCal,
        /// <summary>Get TempKCell Calibration</summary>
        TempCheck,
        /// <summary>Get Cp Calibration</summary>
        StdHeatCap,
        /// <summary>Get Cp Calibration</summary>
        ModHeatCap,
        /// <summary>Get Cp Calibration</summary>
        HeatCapChk,
        /// <summary>Get Temp Calibration and KCell Calibration</summary>
        TGATempCal,
        /// <summary>Get Only Temp Calibration (assume kcell is latest one)</summary>
        TempOnlyCal,
        /// <summary>Get Temp Calibration and KCell Calibration for all pans</summary>
        TempKCellAllCal,
        Verify,
        DiscoDSCTzero,
        DiscoDSCTemperature,
        DiscoDSCKCell,
        DiscoDSCHeatCapacity,
        DiscoMDSCHeatCapacity,
        DiscoDSCVerification,
        DiscoTGACurieCalibration,
        StdHeatCapCal = StdHeatCap,
        ModHeatCapCal = ModHeatCap,
        ModHeatCapCalCheck = HeatCapChk,
        None = Auto
    };

    /// <summary>
    /// Used to return the overall result of a ProcessListFileAutoCal procedure.
    /// This enum is used along ProcessListFileAutoCalEventArgs for errors originating
    /// in FeatureFileAutoCal's transition of states.
    /// Currently used by HOC and ITC only.
    /// </summary>
    public enum AutoCalResult
    {
        /// <summary>
        ///     An unspecified failure.
        /// </summary>
        UnknownFailure,

        /// <summary>
        ///     Calibration was performed successfully
        /// </summary>
        Success,

        /// <summary>
        ///     Failed verification after calibration.
        /// </summary>
        VerifyFail,

        /// <summary>
        ///     Bad instrument (missing models/support files)
        /// </summary>
        BadInstrument,

        /// <summary>
        ///     Bad process list file (incomplete or corrupted)
        /// </summary>
        BadProcList,

        /// <summary>
        ///     Bad calibration file (incomplete or corrupted)
        /// </summary>
        BadCal,

        /// <summary>
        ///     An exception occurred
        /// </summary>
        Exception,

        /// <summary>
        ///     The calibration file is missing
        /// </summary>
        MissingFile,

        /// <summary>
        ///     The procedure file has a template name
        /// </summary>
        TemplateName,

        /// <summary>
        ///     The file is still open in another app
        /// </summary>
        NotClosed,

        /// <summary>
        ///     The file is corrupt (7z won't open or unsupported)
        /// </summary>
        InvalidFile,

        /// <summary>
        ///     The file does not have the same test procedure ID
        ///     (e.g. A sample run for DSC).
        /// </summary>
        MethodMismatch,

        /// <summary>
        ///     The file is missing info required to be valid
        /// </summary>
        MissingInfo,

        /// <summary>
        ///     The file was run on a different instrument
        /// </summary>
        InstrumentMismatch,

        /// <summary>
        ///     Sample type is not a standard
        /// </summary>
        MissingStd,

        /// <summary>
        ///     The file is missing data
        /// </summary>
        MissingData,

        /// <summary>
        ///     The file has a different instrument serial number
        /// </summary>
        SerialNumMismatch,

        /// <summary>
        ///     The file is of a different sample type
        /// </summary>
        InvalidType,

        /// <summary>
        /// Multiple files (that must be called process list file) are being used.
        /// </summary>
        TooManyFiles,

        /// <summary>
        /// The type of pan specified doesn't match the one needed by the standard.
        /// </summary>
        PanTypeMismatch,

        /// <summary>
        /// The cooling accessoroy specified doesn't match the current instrument's cooler.
        /// </summary>
        CoolerMismatch,

        /// <summary>
        /// The TZero id of Results file doesn't match what is available.
        /// </summary>
        TZeroIdMismatch,

        /// <summary>
        /// The ramp slopes between different sample conditions tests are not equal
        /// </summary>
        TestTypeMismatch,

        /// <summary>
        /// Signals required for file analysis are missing in the file.
        /// </summary>
        MissingSignals,

        /// <summary>
        /// Results file having two DSC sample conditions must have exact same heat flow as the calibration file.
        /// </summary>
        HeatFlowMismatch,

        /// <summary>
        /// Problem with getting the Energy Calibration from the Multi sample DSC
        /// </summary>
        MissingHeatFlowCalibration,

        /// <summary>
        /// The t1 id of the results file (associated to one or more zones) doesn't match what is available.
        /// </summary>
        T1IdMismatch,

        /// <summary>
        /// The loaded file has invalid data. This is a specialized error, meant to occur only if there
        /// is a error in processing that had nothing to do with CAL and specifically when something
        /// should exist (e.g. specific results type from 7z does not contain data)
        /// </summary>
        InvalidData,

        /// <summary>
        /// Analysis performed on sample file failed (Used primarily by DSC (µDSC) Coin-Cell Specific Calibration.
        /// </summary>
        FailedAnalysis,

        /// <summary>
        /// It's not allowed to do calibration on an old calibration samples (used
        /// by newer generation software, when cals have been superceded by newer
        /// cals or if the software is running after a particular date where old cal
        /// samples are disabled). 
        /// </summary>
        CalibrationRestricted,
        None = 30,
        Passed = 31,
        ValidationFailed = 32,
        CalafterNoSegment = 33,
        CalGenericFail = 34,
        OutOfValidationWindow = 35,
        CalFileTypeMismatch = 36,
        Failed_Calibration_File_Does_Not_Contain_Valid_Data = 37,
        Failed_Not_A_Valid_Calibration_File = 38,
        FileLacksRamps = 39,
        IncorrectScalars = 40,
        InputFileProceduresNotAcceptable = 41,
        Pass = 42,
        SampleReferenceMassMismatch = 43,
        TransformErrorCalSetWrongTestType = 44,
        UserDataMissingRequired = 45,
        CalafterNoCanTransformOptions = 46,
        CalibrationSuccessful = 47,
        FailedReadingTestObject = 48,
        InstrumentTypeMismatch = 49,
        InvalidInputFile = 50,
        MessageCantPreCal = 51,
        MessageInvalidBaseFile = 52,
        MultipleRampsFound = 53,
        NoError = 54,
        NoRefKCellFound = 55,
        NoThermocoupleType = 56,
        NoValidResult = 57,
        NotEnoughData = 58,
        NotSupportedForInstrument = 59,
        PassResult = 60,
        SampleThermocoupleTypeMismatch = 61,
        SelectedFilesMissingCalibration = 62,
        SerialNumberMismatch = 63,
        TempKCellCalPass = 64,
        Unknown = 65,
        UnknownError = 66,
        ZeroFile2 = 67,
        ZeroPptAndRang = 68,
        fail_DONotHaveRawData = 69,
        fail_InvalidTemperatureRange = 70,
        ALL_FILES_NOT_DSC = 71,
        AnalysisError = 72,
        AnalysisExtractionFailed = 73,
        AnalysisFailed = 74,
        AutoCal_CellIsNotCellCal = 75,
        AutoCal_HasNoCalData = 76,
        AutoCal_InstrumentMismatch = 77,
        AutoCal_NotSupported = 78,
        AutoCal_NotUserPermission = 79,
        AutoCal_SidiusTSAScanSize = 80,
        BadFile = 81,
        BadInstrumentInput = 82,
        BadProcedureType = 83,
        CalFileInstrumentSerialsDifferent = 84,
        CalFileIsRunning = 85,
        CalInstrumentMismatch = 86,
        CalMathFileGenerationError = 87,
        CalMissingData = 88,
        CalNotAuthorized = 89,
        CalibrationFailed = 90,
        CalibrationNoFiles = 91,
        Cancelled = 92,
        Completed = 93,
        DataHasMultipleFiles = 94,
        DataPointCountTooLow = 95,
        DifferentS = 96,
        FILES_COOLER_TYPE_ERROR = 97,
        FILES_PAN_TYPE_ERROR = 98,
        Fail = 99,
        Failed = 100,
        FailedCalculations = 101,
        Failed_Calibration_File_Does_Not_Contain_Expected_Variables = 102,
        Failed_No_Upper_Right_TZero_Detected = 103,
        Failed_Procedure_Type_Invalid = 104,
        Failed_Selected_Files_Not_Run_On_Same_HeatFlow_Type = 105,
        Failed_Selected_Files_Not_Run_On_Same_TZero = 106,
        FileCorrupted = 107,
        FileMissingTempCalAnalysisData = 108,
        ImportFilesResultCombineFailed = 109,
        IncorrectSignalMissing = 110,
        IncorrectStepCount = 111,
        IncorrectTestType = 112,
        InputFileSignalsNotPresent = 113,
        InputFileTypeNotAcceptable = 114,
        InputFileWrongNumberofPoints = 115,
        InstrumentTypeMisMatch = InstrumentTypeMismatch,
        InvalidCalAnalysisFile = 116,
        InvalidCalObject = 117,
        InvalidCalibration = 118,
        InvalidFiles = 119,
        InvalidInput = 120,
        InvalidResults = 121,
        InvalidResultsFile = 122,
        LessThanRequiredFilesAreSelected = 123,
        MaximumFilesRequired = 124,
        MessageCalPhysicsMissing = 125,
        MessageTempKCellCalFailed = 126,
        MissingAnalysisVariables = 127,
        MissingInputFile = 128,
        MissingSignal = 129,
        MissingZoneData = 130,
        MoreThanOneFileSelected = 131,
        MoreThanRequiredFilesAreSelected = 132,
        MultFilesSelected = 133,
        NO_RAMP_SEGMENT = 134,
        NoAutoCalExecutedThisSession = 135,
        NoFilesToAnalyze = 136,
        NoResultsFiles = 137,
        NoResultsFound = 138,
        NotARamp = 139,
        NotApplicable = 140,
        NotConnected = 141,
        NotEnoughFiles = 142,
        NotStarted = 143,
        ObsoleteCalibration = 144,
        OperationFailed = 145,
        PassReasonable = 146,
        PreviousCalibrationTestType = 147,
        ResultsFileEmptyCount = 148,
        ResultsFileIsNull = 149,
        RunIncomplete = 150,
        RuntimeError = 151,
        SampleInformationNotFound = 152,
        SampleSizeNotZero = 153,
        SelectedFilesNotSameCalibration = 154,
        SelectedFilesNotSameHeatflowType = 155,
        SelectedFilesNotSameT1Calibration = 156,
        SignalNaN = 157,
        TAFileInvalidForCalibration = 158,
        TZeroIdNotValid = 159,
        TZeroMissingCalData = 160,
        TestObjectMissing = 161,
        ThermocoupleMissMatch = 162,
        TransformException = 163,
        TransformHandleNanTempMeasure = 164,
        TransformMissingRampOrLessThan200 = 165,
        UserSelectedIncorrectInstrumentForTest = 166,
        UserSelectedIncorrectTestTypeForTest = 167,
        WrongTestType = 168,
        ZeroFile = 169,
        ZeroFile1 = 170,
        ZeroFile3 = 171,
        ZeroFile4 = 172,
        ZeroFileCount = 173,
        fail_NoTestInfo = 174,
        fail_NotDirectCCpTest = 175,
        fail_NotRamp = 176,
        fail_WrongNumberOfFiles = 177,
        fail_directCpAnalysis = 178,
        Failure = 179,
        WRONG_FILE_TYPE = 180,
        AUTO_CAL_SUCCEED = 181,
        CAL_VARIABLE_MISSING = 182,
        HEAT_FLOW_ISOTHERM_NOT_FOUND = 183,
        HEAT_FLOW_SAPPHIRE_DELTAT_TOO_HIGH = 184,
        HEAT_RATE_NOT_CONSTANT = 185,
        NoStandards = 186,
        ValidationResultNotFound = 187,
        WRONG_NUMBER_FILES = 188,
    };

}
