    /*
     * Lists the procedure types as 69 public Keyword fields, each filled by one call to
     * Keyword.Intern with the shared Namespace string and the field's own name as a literal. The
     * fields are static readonly, so each is set once, in source order, during the class's static
     * initialization, and none can be reassigned. Nothing here links the fields to each other or
     * to other code, and only the name strings tell them apart.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        /// <summary>
        /// Namespace is a const, so the C# compiler copies its text into any code that references
        /// it directly. If the string is edited, such code keeps the old text until it is rebuilt,
        /// while the Keyword fields here pick up the new text.
        /// </summary>
        public static class ProcedureType {
            /// <summary>
            /// Every keyword below is built from this exact string, the doubled "CalroVex" prefix
            /// included. Editing it changes every value in this class at once.
            /// </summary>
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ProcedureType";
            /// <summary>
            /// Undefined and None sit side by side as separate entries built from different name
            /// strings, so nothing here makes them the same value.
            /// </summary>
            public static readonly Keyword Undefined = Keyword.Intern(Namespace, "Undefined");
            public static readonly Keyword None = Keyword.Intern(Namespace, "None");
            public static readonly Keyword Oscillation = Keyword.Intern(Namespace, "Oscillation");
            public static readonly Keyword Flow = Keyword.Intern(Namespace, "Flow");
            public static readonly Keyword Step = Keyword.Intern(Namespace, "Step");
            public static readonly Keyword Other = Keyword.Intern(Namespace, "Other");
            public static readonly Keyword Conditioning = Keyword.Intern(Namespace, "Conditioning");
            public static readonly Keyword Script = Keyword.Intern(Namespace, "Script");
            /// <summary>
            /// Short upper-case names such as TTS, LRM and MWD go to Intern exactly as written. The
            /// keyword is built from the name string, not from the field name, so renaming the
            /// field alone leaves the value unchanged.
            /// </summary>
            public static readonly Keyword TTS = Keyword.Intern(Namespace, "TTS");
            public static readonly Keyword RelaxationSpectrum = Keyword.Intern(Namespace, "RelaxationSpectrum");
            public static readonly Keyword ContinuousRelaxationSpectrum = Keyword.Intern(Namespace, "ContinuousRelaxationSpectrum");
            public static readonly Keyword LRM = Keyword.Intern(Namespace, "LRM");
            public static readonly Keyword MemoryFunction = Keyword.Intern(Namespace, "MemoryFunction");
            public static readonly Keyword MWD = Keyword.Intern(Namespace, "MWD");
            public static readonly Keyword RetardationSpectrum = Keyword.Intern(Namespace, "RetardationSpectrum");
            public static readonly Keyword Analysis = Keyword.Intern(Namespace, "Analysis");
            public static readonly Keyword ContinuousRetardationSpectrum = Keyword.Intern(Namespace, "ContinuousRetardationSpectrum");
            /// <summary>
            /// The NG entries differ only in their last letters, and nothing in this class checks
            /// the name strings against each other or against the field names.
            /// </summary>
            public static readonly Keyword NGDMA = Keyword.Intern(Namespace, "NGDMA");
            public static readonly Keyword NGDSC = Keyword.Intern(Namespace, "NGDSC");
            public static readonly Keyword NGSDT = Keyword.Intern(Namespace, "NGSDT");
            public static readonly Keyword NGTGA = Keyword.Intern(Namespace, "NGTGA");
            public static readonly Keyword NGTMA = Keyword.Intern(Namespace, "NGTMA");
            public static readonly Keyword Orche = Keyword.Intern(Namespace, "Orche");
            public static readonly Keyword FrequencySpectrum = Keyword.Intern(Namespace, "FrequencySpectrum");
            public static readonly Keyword OscillationHarmonicSummary = Keyword.Intern(Namespace, "OscillationHarmonicSummary");
            /// <summary>
            /// The DSC, TGA and SDT groups each repeat Standard, Calibration, Modulated,
            /// Diagnostics and Kinetics, yet every entry is a standalone Keyword. No grouping or
            /// prefix relation exists in this code, so code that wants a whole group has to list
            /// its fields itself.
            /// </summary>
            public static readonly Keyword DSCStandard = Keyword.Intern(Namespace, "DSCStandard");
            public static readonly Keyword DSCCalibration = Keyword.Intern(Namespace, "DSCCalibration");
            public static readonly Keyword DSCModulated = Keyword.Intern(Namespace, "DSCModulated");
            public static readonly Keyword DSCDiagnostics = Keyword.Intern(Namespace, "DSCDiagnostics");
            public static readonly Keyword DSCKinetics = Keyword.Intern(Namespace, "DSCKinetics");
            public static readonly Keyword TGAStandard = Keyword.Intern(Namespace, "TGAStandard");
            public static readonly Keyword TGACalibration = Keyword.Intern(Namespace, "TGACalibration");
            public static readonly Keyword TGAModulated = Keyword.Intern(Namespace, "TGAModulated");
            public static readonly Keyword TGADiagnostics = Keyword.Intern(Namespace, "TGADiagnostics");
            public static readonly Keyword TGAKinetics = Keyword.Intern(Namespace, "TGAKinetics");
            public static readonly Keyword AresCalibration = Keyword.Intern(Namespace, "AresCalibration");
            public static readonly Keyword TGAPunchForce = Keyword.Intern(Namespace, "TGAPunchForce");
            /// <summary>
            /// SAPunchForce uses an upper-case SA while SaStandard below uses Sa. These are
            /// distinct literal names, and unifying their casing would change the keywords.
            /// </summary>
            public static readonly Keyword SAPunchForce = Keyword.Intern(Namespace, "SAPunchForce");
            public static readonly Keyword NGSA = Keyword.Intern(Namespace, "NGSA");
            public static readonly Keyword SACalibration = Keyword.Intern(Namespace, "SACalibration");
            public static readonly Keyword AnalysisThermal = Keyword.Intern(Namespace, "AnalysisThermal");
            public static readonly Keyword SDTStandard = Keyword.Intern(Namespace, "SDTStandard");
            public static readonly Keyword SDTCalibration = Keyword.Intern(Namespace, "SDTCalibration");
            public static readonly Keyword SDTModulated = Keyword.Intern(Namespace, "SDTModulated");
            public static readonly Keyword SDTDiagnostics = Keyword.Intern(Namespace, "SDTDiagnostics");
            public static readonly Keyword SDTKinetics = Keyword.Intern(Namespace, "SDTKinetics");
            public static readonly Keyword NanoDSC = Keyword.Intern(Namespace, "NanoDSC");
            public static readonly Keyword TGAMassSpec = Keyword.Intern(Namespace, "TGAMassSpec");
            public static readonly Keyword TGAFTIR = Keyword.Intern(Namespace, "TGAFTIR");
            public static readonly Keyword OrthogonalOsc = Keyword.Intern(Namespace, "OrthogonalOsc");
            public static readonly Keyword DSCSeiko = Keyword.Intern(Namespace, "DSCSeiko");
            public static readonly Keyword SDTHiRes = Keyword.Intern(Namespace, "SDTHiRes");
            public static readonly Keyword DMATransDispl = Keyword.Intern(Namespace, "DMATransDispl");
            public static readonly Keyword DMATransForce = Keyword.Intern(Namespace, "DMATransForce");
            public static readonly Keyword DMATransRate = Keyword.Intern(Namespace, "DMATransRate");
            public static readonly Keyword RuboTGACalibration = Keyword.Intern(Namespace, "RuboTGACalibration");
            public static readonly Keyword RuboTGAStandard = Keyword.Intern(Namespace, "RuboTGAStandard");
            /// <summary>
            /// TmaStandard and TmaCalibration use Tma where NGTMA uses TMA, and both spellings must
            /// stay as written to keep their values.
            /// </summary>
            public static readonly Keyword TmaStandard = Keyword.Intern(Namespace, "TmaStandard");
            public static readonly Keyword TmaCalibration = Keyword.Intern(Namespace, "TmaCalibration");
            public static readonly Keyword EndOfTest = Keyword.Intern(Namespace, "EndOfTest");
            public static readonly Keyword SaStandard = Keyword.Intern(Namespace, "SaStandard");
            public static readonly Keyword SaSorptionIsotherm = Keyword.Intern(Namespace, "SaSorptionIsotherm");
            public static readonly Keyword EsgWinTest = Keyword.Intern(Namespace, "EsgWinTest");
            public static readonly Keyword TmaRHSorptionIsotherm = Keyword.Intern(Namespace, "TmaRHSorptionIsotherm");
            public static readonly Keyword Powder = Keyword.Intern(Namespace, "Powder");
            /// <summary>
            /// Digits inside names, as in SorptionIsothermGas4 and the Ls1 entries below, are part
            /// of the literal string and not a separate parameter.
            /// </summary>
            public static readonly Keyword SorptionIsothermGas4 = Keyword.Intern(Namespace, "SorptionIsothermGas4");
            public static readonly Keyword Dielectric = Keyword.Intern(Namespace, "Dielectric");
            public static readonly Keyword Ls1Monotonic = Keyword.Intern(Namespace, "Ls1Monotonic");
            /// <summary>
            /// A new type needs one more line with a name string not already used in this class,
            /// because reusing a name would build two fields from identical arguments.
            /// </summary>
            public static readonly Keyword Ls1Cyclic = Keyword.Intern(Namespace, "Ls1Cyclic");
        }
    }
