using System;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Flags stating what types of errors an analysis step can return
    /// </summary>
    public enum AnalysisErrorType
    {
        // no errors
        None = 0,

        // input errors (can not quite start)
        InsufficientPointsInCurveToRun = 4,

        /// <summary>
        /// The values are not contiguous, so treat them as stored codes and never as ordinal
        /// positions or bit flags.
        /// </summary>
        StepError = 7,

        // library model counterpart to MissingInputCurves
        InsufficientPointsInCurveToRunLibraryModel = 8,

        ///calculation step error same as the StepError then need to distinguish. 
        StepCalculationError = 9,

        // what it says, for now
        FailedToParseUserModel = 10,
        OutOfPointsToExportRange = 11,
        EmptyExportRange = 12,
        NoDataAvailable = 13,
    }

    /// <summary>
    /// Option keys passed to IsOptionEnabled; the values are the kinetics option keys that
    /// ThermalCommonVariablesLoader checks with IsOptionKeysEnabled.
    /// </summary>
    public enum KeyedOption : long
    {
        KineticsConv = 8L,
        KineticsFull = 65536L,
    }

    /// <summary>
    /// Defines input data type
    /// </summary>
    public enum AnalysisInputDataType
    {
        /// <summary>
        /// Input data is read from external matrix.
        /// </summary>
        ResultsMatrix = 0
    }

    /// <summary>
    /// ListView columns
    /// </summary>
    public enum AnalysisListViewColumns
    {
        /// <summary>
        /// Column indexes; they must match the column order in the list view.
        /// </summary>
        Name = 0,
        Value = 1,
        InputValue = 2,
        OutputValue = 3,
        Minimum = 4,
        Maximum = 5,
        Blank = 6
    }

    /// <summary>
    /// Analysis threading types
    /// </summary>

    public enum AnalysisModelThreading
    {
        Current = 0,
        Worker = 1,
        InternalThread = 2,
        Synchronous = 3,
        // Members the main program's callers use.
        Foreground = Current,
        MainThread = Current,
        RunSynchronously = Synchronous,
        SameThread = Current,
        UsesUIThread = Current,
        UsesWorkerThread = Worker,
        SingleThreaded = 4,
    }

    /// <summary>
    /// Range of analysis run thread types
    /// </summary>
    internal enum AnalysisModelThreadingRange
    {
        /// <summary>
        /// Bounds of AnalysisModelThreading; update Last when a threading value is added.
        /// </summary>
        First = 0,
        Last = 1,
    }

    /// <summary>
    /// Analysis objecte notify ids
    /// </summary>
    public enum AnalysisNotifyId
    {
        /// <summary>
        /// Unknow error id.
        /// </summary>
       Unknown = 400,

        /// <summary>
        /// Not implmented.
        /// </summary>
        NotImplemented = 401,

        /// <summary>
        /// Not allowed (locked).
        /// </summary>
        Forbidden = 402,

        /// <summary>
        /// Failed to instantiate model with specified runner
        /// </summary>
        ModelCreate = 403,

        /// <summary>
        /// Model was not found
        /// </summary>
        ModelMissing = 404,

        /// <summary>
        /// Model data mismatch (mismatch between model and both analysis steps and input parameters)
        /// </summary>
        ModelDataMismatch = 405,

        /// <summary>
        /// Model data is missing
        /// </summary>
        ModelDataMissing = 406,
    }

    /// <summary>
    /// Analysis object type ids
    /// </summary>
    /// <remarks>
    /// Numbers are hardcoded because analysis objects know how to dump themselves to document, which
    /// means that these ids will get saved to disk, so we need to keep them consistant.
    /// </remarks>
    public enum AnalysisObjectTypeId : short
    {
        /// <summary>
        /// These numbers are written into saved documents, so never renumber or reuse one; only add
        /// new values.
        /// </summary>
        None = 0,
        AnalysisViewSettings = 12032,
        AnalysisDataSettings = 12033,
        AnalysisLimits = 12034,
        ResultsDocAnalysisModels = 12035,
        AnalysisModel = 12036,
        AnalysisModelDefinition = 12037,
        AnalysisStepDefinition = 12038,
        AnalysisCalculatedParameterDefinition = 12039,
        AnalysisParameterDefinition = 12040,
        AnalysisMatrixInputDefinition = 12041,
        AnalysisStep = 12042,
        AnalysisCalculatedParameters = 12043,
        AnalysisCalculatedParameter = 12044,
        AnalysisParameters = 12045,
        AnalysisParameter = 12046,
        AnalysisMatrix = 12047,
        TAMatrix = 12048,
        AnalysisVariables = 12049,
        AnalysisAxesLogs = 12050,
        AnalysisAxesFactors = 12051,
        AnalysisMatrixInputData = 12052,
        AnalysisErrors = 12053,
        AnalysisInputData = 12054,
        AnalysisInputDefinition = 12055,
        TTSOptions = 12056,
        GraphLayoutDefinition = 12057,
        GraphLayoutAxisDefinition = 12058,
        TTSGenerateMasterCurveOptions = 12059,
        SpectrumModelInputParameters = 12060,
        SpectrumModelInputParametersWrapper = 12061,
        CreepToContinuousSpectrumStep = 12062,
        StressRelaxationToContinuousSpectrumStep = 12063,
        OscillationToContinuousSpectrumStep = 12064,
        SpectrumStep = 12065,
        AnalysisPointCalculations = 12066,
        AnalysisAxesLogBase = 12067,
        AnalysisAxesAbsolute = 12068,
        MWDStep = 12069,
        AnalysisStepAppearance = 12070,
        /// <summary>
        /// Keep this id so older documents that hold it still load.
        /// </summary>
        DeprecatedAnalysisColorBank = 12071,        // not used but only because we can not remove the implementation
        AnalysisAxesNeedGraphValues = 12072,
        AnalysisOptions = 12073,
        AnalysisResultsFile = 12074,
        AnalysisThermalResultsFile = 12075,
        AnalysisVariableUnits = 12076,
        AnalysisLibraryModel = 12077,
        AnalysisAdditionalData = 12078,
        /// <summary>
        /// An alias that shares 12078 with AnalysisAdditionalData, so the two names cannot be told
        /// apart when read back.
        /// </summary>
        AnalysisAdditionalScalar = AnalysisAdditionalData,
        AnalysisStepLabelVisibility = 12079,
        AnalysisSendToScalarDetails = 12080,
        AnalysisTGAAutoOptions = 12081,
        AnalysisTGAAutoStep = 12082,
        AnalysisPassFailDefinition = 12083,
        AnalysisPassFailDefinitions = 12084,
        AnalysisDSCAutoOptions = 12085,
        AnalysisDSCAutoStep = 12086,
        AnalysisRheologyTemperatureTransitionsAutoOptions = 12087,
        AnalysisRheologyTemperatureTransitionsAutoStep = 12088,
        AnalysisMonotonicAutoOptions = 12089,
        AnalysisMonotonicAutoStep = 12090,
        AnalysisMonotonicLinearAutoFindOptions = 12091,
        AnalysisMonotonicToeCompensationOptions = 12092,
        AnalysisMonotonicModulusOptions = 12093,
        AnalysisMonotonicYieldOptions = 12094,
        AnalysisMonotonicBreakOptions = 12095,
        AnalysisMonotonicOtherOptions = 12096,
        AnalysisMonotonicStandardAutoOptions = 12097,
        /// <summary>
        /// An alias that shares 12089 with AnalysisMonotonicAutoOptions, so a stored 12089 maps to
        /// both names.
        /// </summary>
        AnalysisPassFailResult = AnalysisMonotonicAutoOptions,
    }

    /// <summary>
    /// Types of analysis parameters
    /// </summary>
    public enum AnalysisParameterType
    {
        /// <summary>
        /// Allows user to change (input) value
        /// </summary>
        InputValue = 0,

        /// <summary>
        /// Calculated parameters, needed as handle into input/output data available also to user
        /// </summary>
        CalculatedValueInput = 1,  // local (graph) units
        /// <summary>
        /// Input values are in graph units and output values in calculation units, so convert
        /// between them.
        /// </summary>
        CalculatedValueOutput = 2, // calculations units

        /// <summary>
        /// Result (calculated) values
        /// </summary>
        OutputValue = 3,

        /// <summary>
        /// Specifies value that will limit output zone. Limit type should not have units
        /// </summary>
        LimitValue = 4,

        /// <summary>
        /// Specifies value on X axis that will limit output zone.
        /// </summary>
        LimitValueX = 5,

        /// <summary>
        /// Specifies value on Y axis that will limit output zone.
        /// </summary>
        LimitValueY = 6,

        // Names the main program's callers use. Cursor positions are limit values (the X cursors,
        // then their Y values, then the secondary and tertiary X cursors); ranges are input values.
        Geometry = LimitValue,
        XCursors = LimitValue,
        XPosition = LimitValue,
        YPosition = LimitValue,
        GraphRange = InputValue,
        GraphCursorXPosition = InputValue,
        Limit = LimitValue,
    }

    /// <summary>
    /// Selects which axis variable an analysis parameter links to, and whether Y is normalised or
    /// converted.
    /// </summary>
    public enum AnalysisParameterVariableIdSource
    {
        None = 0,
        X = 1,
        Y = 2,
        YUnnormalized = 3,
        YNormalized = 4,
        NoneWithXYUnitString = 5,                       // means that a variable assoc with "None" will have XYUnitString
        NoneWithYUnitStringNoLog = 6,  // for a new for tfa and peaks - allows the unitsstring and units to not be log
        YNoConvert = 7, // don't do any conversion just link directly to the Y variable like X does
        NoneWithYOverXUnitString = 8, // to allow variable based on y over x
        
    }

    /// <summary>
    /// Pass/fail column contents.
    /// </summary>
    public enum AnalysisPassFailFormColumnType
    {
        /// <summary>
        /// Parameter name.
        /// </summary>
        Parameter = 0,

        /// <summary>
        /// Pass/fail type (dropdown).
        /// </summary>
        PassFailType = 1,

        /// <summary>
        /// Min or target value.
        /// </summary>
        MinOrTargetValue = 2,

        /// <summary>
        /// Max or tolerance value.
        /// </summary>
        MaxOrTolerance = 3
    }

    /// <summary>
    /// Pass/Fail types.
    /// </summary>
    public enum AnalysisPassFailType
    {
        /// <summary>
        /// No explicit values, so reordering changes the number of any stored or compared member.
        /// </summary>
        MinMax,
        TargetAndPercentTolerance,
        TargetAndValueTolerance
    }

    /// <summary>
    /// Analysis curve predefined types to know which variables to link the step inputs and outputs too.
    /// This is not a complete enumeration. All types are subject to time, temperature and frequency unit restrictions.
    /// We only need to define unique variables per analysis curve where the variable values are dependant upon one another (such that they would create cross dependencies if not included in this list).
    /// So if we create another custom analysis curve type that, for example, does not care about frequency then it does not need to have its own enumeration because the unit dependencies are handled in a different way
    /// (if necessary). We only put the analysis curve type in here because we can not determine the needed analysis curve type by the midpoint unit.
    /// Another analysis curve with a different type could have the same midpoint unit but we need to create different links for the analysis inputs and outputs (like for J and E since there would be a common link for them both on
    /// </summary>
    public enum AnalysisRampType
    {
        /// <summary>
        /// Explicit values keep each type number fixed; add new types at the end instead of
        /// renumbering.
        /// </summary>
        Undefined = 0,
        Polynomial = 1,
        StraightLine = 2,
        Exponential = 3,
        Onset = 4,
        NewtonianFlow = 5,
        Bingham = 6,
        HerschelBulkley = 7,
        PowerLawFlow = 8,
        Casson = 9,
        Sisko = 10,
        Williamson = 11,
        Cross = 12,
        Ellis = 13,
        Carreau = 14,
        ArrheniusFlow = 15,
        NewtonianOscillation = 16,
        PowerLawOscillation = 17,
        GCrossover = 18,
        WilliamsonOscillation = 19,
        ArrheniusTTS = 20,
        WLFTTS = 21,
        DriftSubtraction = 22,
        CreepToDiscreteRetardationSpectrum = 23,
        CreepRecoveryToDiscreteRetardationSpectrum = 24,
        StressRelaxationToDiscreteRelaxationSpectrum = 25,
        OscToDiscreteRelaxationSpectrum = 26,
        CreepToContinuousRetardationSpectrum = 27,
        CreepRecoveryToContinuousRetardationSpectrum = 28,
        StressRelaxationToContinuousRelaxationSpectrum = 29,
        OscToContinuousRelaxationSpectrum = 30,
        Smoothing = 31,
        PeaksAndValleys = 32,
        Derivative = 33,
        Integral = 34,
        MWD = 35,
        PeakIntegration = 36,
        GlassTransition = 37,
        StepTransition = 38,
        Onset2 = 39,
        Endset2 = 40,
        SignalMax = 41,
        SignalMin = 42,
        PeakMax = 43,
        SignalChange = 44,
        OxidationTemperature = 45,
        OxidationTime = 46,
        Conversion = 47,
        Purity = 48,
        IsoKinetics = 49,
        ASTMKinetics = 50,
        CurveYAtX = 51,
        GeneralPeakIntegration = 52,
        BestFitFlowStressVsRate = 53,
        BestFitFlowViscosityVsRate = 54,
        CarreauYasuda = 55,
        Thixotropy = 56,
        AreaUnderCurve = 57,
        HeatCap3Runs = 58,
        CreepRingingJeffreysOverdamped = 59,
        CreepRingingJeffreysUnderdamped = 60,
        CreepRingingKelvinOverdamped = 61,
        CreepRingingKelvinUnderdamped = 62,
        CreepRingingKelvinRecoilOverdamped = 63,
        CreepRingingKelvinRecoilUnderdamped = 64,
        CreepRingingMaxwellOverdamped = 65,
        CreepRingingMaxwellUnderdamped = 66,
        CurveYAtXaxisTma = 67,
        AvramiKinetics = 68,
        BDKinetics = 69,
        FlynnWallKinetics = 70,
        IsoArrhenius = 71,
        KamalKinetics = 72,
        KineticsConversion = 73,
        KineticsConversionTGA = 74,
        KineticsCrystallization = 75,
        MalkinKinetics = 76,
        BaselineMultiVerification = 77,
        BaselineVerification = 78,
        DSCHeatFlowPhase = 79,
        Spriggs = 80,
        PowerLaw = 81,
        RunningIntegral = 82,
        SignalChangeConditionTma = 83,
        SignalChangeOverMagnitude = 84,
        Statistics = 85,
        TGAReset = 86,
        TGAResidue = 87,
        TGASignalChange = 88,
        TGAWeight = 89,
        TGAWeightLoss = 90,
        WaxContentHeavy = 91,
        WaxContentLight = 92,
        TMAAlphaFitX1ToX2 = 93,
        TMAAlphaX1 = 94,
        TMAAlphaX1ToX2 = 95,
        TMACTESignal = 96,
        DSCAuto = 97,
        TGAAuto = 98,
        SAWeightChangeGain = 99,
        PowderShearSummary = 100,
        PowderPreshearSummary = 101,
        PowderFlowEnergySummary = 102,
        PowderWallFrictionSummary = 103,
        PowderCompressibilitySummary = 104,

        /// <summary>
        /// Separated from the powder types but still sequential at 105, so the next type is 106.
        /// </summary>
        RheoDeFrequencySweepTransformation = 105,
        Compressibility = PowderCompressibilitySummary,
        FlowEnergy = PowderFlowEnergySummary,
        PermeabilityShearStrain = 108,
        RheologyARPowderAnalysisCompressibility = PowderCompressibilitySummary,
        RheologyARPowderAnalysisFlowability = PowderFlowEnergySummary,
        RheologyARPowderAnalysisShear = PowderShearSummary,
        RheologyARPowderAnalysisYielding = 112,
        RheologyArPowderAnalysisWallYielding = PowderWallFrictionSummary,
        ShearCellAnalysis = PowderShearSummary,
        WallFriction = PowderWallFrictionSummary,
        YieldLocus = 116,
        // SDT calibration zones (values chosen).
        HeatFlowCalibrationRamp = 1026,
        DualWeightCalibration = 1027,
        DualDeltaTCalibration = 1028,
        DirectCalibrationRamp = 1029,
    }

    /// <summary>
    /// Defines actions taken by user after analysis step is run.
    /// </summary>
    public enum AnalysisRunAction
    {
        None = 0,
        Accepted = 1,
        Aborted = 2,
    }

    /// <summary>
    /// Range of analysis run actions
    /// </summary>
    internal enum AnalysisRunActionRange
    {
        /// <summary>
        /// Bounds of AnalysisRunAction; Last must match the highest value, which is Aborted = 2.
        /// </summary>
        First = 0,
        Last = 2,
    }

    /// <summary>
    /// Scope of local symbol names, ie what range does each local name affects.
    /// </summary>
    public enum AnalysisScope
    {
        Model,
        Step,
    }

    public enum AnalysisStandardErrorType
    {
        Standard = 0,
        Log = 1
    }

    /// <summary>
    /// Value 1 is not defined, so a stored 1 does not match any named member.
    /// </summary>
    public enum AnalysisStepColor
    {
        Manual = 0,
        MatchCurve = 2,
    }

    /// <summary>
    /// Defines states simple analysis step can be in
    /// </summary>
    public enum AnalysisStepState
    {
        /// <summary>
        /// Selecting data for input matrix (from currently visible data)
        /// </summary>
        SelectingData = 0,

        /// <summary>
        /// Selecting input / limit parameters from available input parameters
        /// </summary>
        SelectingInputParameters = 1,

        /// <summary>
        /// Step is running.
        /// </summary>
        Running = 2,

        /// <summary>
        /// Finished (successful) execution of analysis step.
        /// </summary>
        Finished = 3,

        /// <summary>
        /// Finished analysis and allowing user to change input parameters (adjust)
        /// </summary>
        FinishedAndAdjusting = 4,

        /// <summary>
        /// Secondary and tertiary adjusting follow FinishedAndAdjusting; code that checks for
        /// "finished" must cover values 3 to 6.
        /// </summary>
        FinishedAndSecondaryAdjusting = 5,

        FinishedAndTertiaryAdjusting = 6,
        // Members the main program's callers use.
        Adjusting = FinishedAndAdjusting,
        Calculating = Running,
        Closed = 1002,
        Closing = 1003,
        CompleteBack = 1005,
        DisplayingRange = 1006,
        ExecutionCancelled = 1007,
        Failed = 1008,
        FailedPostStore = 1009,
        NewStepPendingCompletion = 1010,
        NotOnStep = 1011,
        OnStepStarted = 1012,
        PeakCalibration = 1014,
        Playback = Finished,
        PreviewingEnqueuedForRemoval = 1016,
        ResultsLost = 1017,
        RunningEditingXSecondaryCursors = FinishedAndSecondaryAdjusting,
        RunningEditingXTertiaryCursors = FinishedAndTertiaryAdjusting,
        RunningEditingYCursors = 1020,
        SecondaryAdjusting = FinishedAndSecondaryAdjusting,
        TertiaryAdjusting = FinishedAndTertiaryAdjusting,
        UpdatingPreAnalysis = 1023,
        WizardStepEnqueuedForRemoval = 1024,
        WizardStepIsActive = 1025,
    }

    /// <summary>
    /// Reason why analysis step terminated
    /// </summary>
    public enum AnalysisStepTerminationReason
    {
        /// <summary>
        /// Step terminated becase end condition was reached
        /// </summary>
        FinishedNormally,

        /// <summary>
        /// User clicked accept before end condition was reached
        /// </summary>
        AcceptedByUser,

        /// <summary>
        /// User clicked abort before end condition was reached
        /// </summary>
        AbortedByUser,

        /// <summary>
        /// Step hit the maximum number of iterations before reaching end condition
        /// </summary>
        MaxIterationsExceeded,

        /// <summary>
        /// Step failed.
        /// </summary>
        FatalError,

        Failure = FatalError,
        BadInput = FatalError,
        Error = FatalError,
        PythonScriptFailed,
        ConditionNotMet,
        Deleted,
    }

    /// <summary>
    /// Allowed variable units types
    /// </summary>
    public enum AnalysisVariableUnitsType
    {
       /// <summary>
       /// Default units passed by results document. This usually means that values passed are
       /// in graph/window settings, which means that frequency and temperature will be in Hz and Degrees Celsius.
       /// </summary>
       Default = 0,

       /// <summary>
       /// Internal units (Seconds, Pascals, Kelvin)
       /// </summary>
       Internal = 1,

       /// <summary>
       /// Local units as speciefied by graph settings: (x|y|z)AxisType, Angular|TimeBasedFrequency, FrequencyUnits, Time|Angular|LinearTemperature
       /// </summary>
       Graph = 2,
    }

    /// <summary>
    /// How output zone should be generated.
    /// </summary>
    public enum AnalysisZoneOutputType
    {
        /// <summary>
        /// No output zone offered to user
        /// </summary>
        None = 0,

        /// <summary>
        /// Output zone would contain only analysed parameters
        /// </summary>
        AnalysedVariablesOnly = 1,

        /// <summary>
        /// Output zone would contain all input parameters
        /// </summary>
        AllVariables = 2,

        /// <summary>
        /// Output zone would contain only analysed parameters - X input variables units consistent with original input zone 
        /// </summary>
        AnalysedVariablesOnlyOriginalX = 3,

        /// <summary>
        /// Output zone would contain all input parameters - X input variables units consistent with original input zone 
        /// </summary>
        AllVariablesOriginalX = 4,
    }

    /// <summary>
    /// Evaluation Method
    /// </summary>
    public enum EvaluationMethod
    {
        /// <summary>
        /// Use nonlinear minimization method.
        /// </summary>
        NonLinearMinimization = 0,

        /// <summary>
        /// Use linear least square method.
        /// </summary>
        LinearLeastSquares = 1,

        /// <summary>
        /// Assume default.
        /// </summary>
        Detect = 2,
    }
}
