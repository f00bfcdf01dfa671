namespace CalroVex.ThermalCommon
{
    /// <summary>Unique Ids for types of Objects in a Results File or Zone</summary>
    public enum ObjectTypeIds : short
    {
        /// <summary>Results DMA</summary>
        ResultsFileNGDMA = 0x3000,
        /// <summary>Results DSC</summary>
        ResultsFileNGDSC                = 0x3001,
        /// <summary>Results SDT</summary>
        ResultsFileNGSDT                = 0x3002,
        /// <summary>Results TGA</summary>
        ResultsFileNGTGA                = 0x3003,
        /// <summary>Results SA</summary>
        ResultsFileNGSA                 = 0x3004,
        /// <summary>Results TMA</summary>
        ResultsFileNGTMA                = 0x3005,

        /// <summary>Thermal Table View Settings</summary>
        SyteRobleViewSettings        = 0x3020,

        /// <summary>Experiment Details View Settings</summary>
        ExperimentDetailsViewSettings   = 0x2400,

        /// <summary>Sample Thermal</summary>
        SampleThermal                   = 0x3050,

        /// <summary>Temperature calibration item</summary>
        TemperatureCalibrationItem      = 0x3051,

        /// <summary>X3 Sample Thermal</summary>
        X3Sample                        = 0x3053,
        /// <summary>
        /// results file of the new TORQUE QS
        /// </summary>
        ResultsFileThermalQS            = 0x3100,
        /// <summary>TA DSC Seiko</summary>
        DSCSeiko                        = 0x3108,

        /// <summary>
        /// DSC T Zero Calibration Setting Window
        /// </summary>
        TZeroCalibrationViewSettings    = 0x3101,

        /// <summary>
        /// DSC Heat Capacity Calibration Setting Window
        /// </summary>
        HeatCapCalViewSettings          = 0x3102,

        /// <summary>
        /// TempCal settings dialog
        /// </summary>
        TempCalSetViewSettings          = 0x3103,

        /// <summary>
        /// ResultsFile of the new Seiko DSC
        /// </summary>
        ResultsFileNGDSCDataImport     = 0x3109,

        /// <summary>
        /// PunchForceResults
        /// </summary>
        TGAPunchForceResults            = 0x3104,

        /// <summary>
        /// timperature calibration ids as set by the properties saved in the att
        /// </summary>
        TempCalSetViewSettingsTGA      = 0x3105,

        /// <summary>
        /// mass spec results
        /// </summary>
        TGAMassSpecResults              = 0x3106,

        /// <summary>
        /// FTIR Results
        /// </summary>
        TGAFTIRResults                  = 0x3107,

        /// <summary>
        /// ResultsFile of the new Seiko TGA
        /// </summary>
        ResultsFileNGTGADataImport     = 0x310A,

        /// <summary>
        /// T1 Calibration View settings (DSC)
        /// </summary>
        T1CalibrationViewSettings       = 0x310B,

        /// <summary>
        ///     ResultsFile (used by Mercury DSC)
        /// </summary>
        ResultsFileMercuryDSC           = 0x3500,

        /// <summary>
        ///     ExperimentViewSettings.
        /// </summary>
        ExperimentsViewSettings  = 0x3501,
        /// <summary>
        ///     Mercury Calibration tab view settings.
        /// </summary>
        MercuryCalibrationViewSettings = 0x3502,
        /// <summary>
        /// ResultsFile of the new DSC
        /// </summary>
        ResultsFileMercuryDSCDataImport = 0x3503,
        /// <summary>
        ///     History meta-data stored in AnalysisProperties (used by Mercury DSC)
        /// </summary>
        HistoryFileMercuryDSC           = 0x3504,
        /// <summary>
        ///     History meta-data stored in AnalysisProperties (used by Mercury DSC)
        /// </summary>
        CalibrationFileMercuryDSC       = 0x3505,
        /// <summary>
        ///     Meta-data stored in AnalysisProperties (used by Mercury calibrations)
        /// </summary>
        MercuryCalibrationSummary      = 0x3506,
        /// <summary>
        ///     Meta-data stored in AnalysisProperties (used by Mercury calibrations)
        /// </summary>
        CalibrationFileMercury          = 0x3507,
        /// <summary>
        /// DSC Cal Data
        /// </summary>
        DSCCalibrationData              = 0x3508,
        /// <summary>
        /// DSC Cal Data Cp
        /// </summary>
        DSCCalibrationDataCp        = 0x3509,
        /// <summary>
        /// DSC Cal Data Kcell
        /// </summary>
        MercuryCalibrationDataKcell        = 0x350A,
        /// <summary>
        /// X3 Cal Data Curie
        /// </summary>
        RuboCalibrationDataCurie        = 0x3515,
        /// <summary>
        /// DSC Cal Data Kcell
        /// </summary>
        DSCCalibrationDataKcell         = 0x350B,
        /// <summary>
        /// DSC Cal Data Temp
        /// </summary>
        DSCCalibrationDataTemp         = 0x350C,
        /// <summary>
        /// SDT Cal Data
        /// </summary>
        SDTCalibrationData             = 0x350D,
        /// <summary>
        /// SDT Cal Data Kcell
        /// </summary>
        SDTCalibrationDataKcell         = 0x350E,
        /// <summary>
        /// SDT Cal Data Temp
        /// </summary>
        SDTCalibrationDataTemp      = 0x350F,
        /// <summary>
        /// TGA Cal Data
        /// </summary>
        TGACalibrationData          = 0x3510,
        /// <summary>
        /// TGA Cal Data
        /// Added to account for the two stage TGA temperature calibration
        /// </summary>
        TGACalibrationDataTemp          = 0x3511,
        /// <summary>
        /// TMA Cal Data Temp
        /// </summary>
        TMACalibrationDataTemp          = 0x35FC,
        /// <summary>
        /// TMA Cal Data CTE
        /// </summary>
        TMACalibrationDataCTE          = 0x35FD,
        /// <summary>
        /// tga Cal Data
        /// </summary>
        TGACalibrationDataMagnet     = 0x3512,
        /// <summary>
        /// SDT Cal Data Kcp
        /// </summary>
        SDTCalibrationDataKcp        = 0x3513,
        /// <summary>
        /// tma Cal Data
        /// </summary>
        TMACalibrationData          = 0x35FB,
        /// <summary>
        /// SDT Cal Data HeatFlow
        /// </summary>
        SDTCalibrationDataHeatFlow      = 0x3514,
        // To handle reload of CalibrationAnalysis properly
        /// <summary>
        ///     ResultsFile (used for Mercury calibration analysis)
        /// </summary>
        ResultsFileMercuryCalAnalysis   = 0x3530,
        /// <summary>
        ///     ResultsFile (used for Mercury DSC calibration analysis)
        /// </summary>
        ResultsFileMercuryDscCalAnalysis        = 0x3531,
        /// <summary>
        ///     ResultsFile (used for Mercury SDT calibration analysis)
        /// </summary>
        ResultsFileMercurySdtCalAnalysis        = 0x3532,
        /// <summary>
        ///     ResultsFile (used for Mercury TGA calibration analysis)
        /// </summary>
        ResultsFileMercuryTgaCalAnalysis        = 0x3533,
        /// <summary>
        ///     ResultsFile (used for Mercury DSC Multi calibration analysis)
        /// </summary>
        ResultsFileMercuryDscMultiSampleCalAnalysis        = 0x3534,
        /// <summary>
        ///     ResultsFile (used for Rubo TGA calibration analysis)
        /// </summary>
        ResultsFileRuboTgaCalAnalysis        = 0x3535,
        /// <summary>
        ///     ResultsFile (used for Mercury DSC Coin Cell calibration analysis)
        /// </summary>
        ResultsFileMercuryDscCoinCellCalAnalysis        = 0x3536,
        /// <summary>
        ///     SDT Cal weight.
        /// </summary>
        SdtWeightCalibrationViewSettings        = 0x3540,
        /// <summary>
        ///     SDT Cal baseline.
        /// </summary>
        SdtBaselineCalibrationViewSettings      = 0x3541,
        /// <summary>
        ///     SDT Cal viewsettings.
        /// </summary>
        SdtHeatFlowCalibrationViewSettings      = 0x3542,
        /// <summary>
        ///     DSC TZero Cal viewsettings
        /// </summary>
        DscTzeroCalibrationViewSettings         = 0x3543,
        /// <summary>
        ///     DSC Heat Capacity Cal viewsettings
        /// </summary>
        DscHeatCapacityViewSettings             = 0x3544,
        /// <summary>
        ///     DSC T1 Cal viewsettings
        /// </summary> 
        DscT1CalibrationViewSettings            = 0x3545,
        /// <summary>
        ///     DSC Temp and Kcell Cal viewsettings
        /// </summary>
        DscTempKcellCalibrationViewSettings     = 0x3546,
        /// <summary>
        ///     SDT Temp and Kcell Cal viewsettings
        /// </summary>
        SdtTempKcellCalibrationViewSettings     = 0x3547,
        /// <summary>
        ///     TGA Curie Temperature Calibration Viewsettings.
        /// </summary>
        TgaCurieCalibrationViewSettings         = 0x3548,
        /// <summary>
        ///     TMA Temperature Calibration Viewsettings
        /// </summary>
        TmaTempCalibrationViewSettings          = 0x35FA,
        /// <summary>
        ///     DSC Cal temp and kcell view settings (Multi)
        /// </summary>
        MultiDscTempKcellCalibrationViewSettings = 0x3554,
        /// <summary>
        ///     DSC Cal isothermal kcell view settings (Multi)
        /// </summary>
        DscIsothermalKCellCalibrationViewSettings = 0x3555,
        /// <summary>
        ///     DSC Cal data isothermal kcell file
        /// </summary>
        DSCCalibrationDataIsothermalKcell        = 0x3556,
        /// <summary>
        ///     DSC Cal data isothermal kcell analysis file
        /// </summary>
        DSCCalibrationDataIsothermalKcellInputAnalysis  = 0x3557,
        /// <summary>
        ///     DSC, SDT TGA Pan Info.
        /// </summary>
        ThermalPan                              = 0x3549,
        /// <summary>
        /// SDT HeatCapacity View Setttings.
        /// </summary>
        SdtHeatCapacityViewSettings             = 0x354B,
        /// <summary>
        /// TGA pan viewsettings
        /// </summary>
        TareablePan                             = 0x3550,
        /// <summary>
        /// TGA Magnet cal viewsettings
        /// </summary>
        TgaMagnetCalibrationViewSettings        = 0x3551,
        /// <summary>
        /// Parameter View Settings.
        /// </summary>
        ParameterViewSettings                   = 0x3552,
        /// <summary>
        /// TGA DTA cal viewsettings
        /// </summary>
        TgaDtaCalibrationViewSettings           = 0x3553,
        /// <summary>
        /// DSC Pan Information
        /// </summary>
        DscPan                                  = 0x354A,
        /// <summary>
        ///     ResultsFile (the new format does not have any DSC/SDT/TGA variations)
        /// </summary>
        ResultsFileMercury                      = 0x35A0,
        /// <summary>
        ///     ResultsFile (the new format does not have any DSC/SDT/TGA variations)
        /// </summary>
        ResultsFileMercurySDT                   = 0x35F0,
        /// <summary>
        ///     ResultsFile (the new format does not have any DSC/SDT/TGA variations)
        /// </summary>
        ResultsFileMercuryTGA                   = 0x35F1,
        /// <summary>
        ///     Results file format for multi sample DSC
        /// </summary>
        ResultsFileMercuryDSCMultiSample        = 0x35F2,
        /// <summary>
        ///     results file of the new SDT
        /// </summary>
        ResultsFileMercurySDTDataImport         = 0x35F3,
        /// <summary>
        ///     results file of the new TGA
        /// </summary>
        ResultsFileMercuryTGADataImport         = 0x35F4,
        /// <summary>
        ///     results file generated using Rubo
        /// </summary>
        ResultsFileRuboTGA                      = 0x35F5,
        /// <summary>
        /// Results file generated from Rubo's results files
        /// </summary>
        ResultsFileRuboTGALegacy     = 0x35F6,
        /// <summary>
        ///     X3 Cal Data
        /// </summary>
        RuboCalibrationDataTemp                 = 0x35F7,
        /// <summary>
        ///     results file of the new TMA
        /// </summary>
        ResultsFileMercuryTMA                   = 0x35F8,
        /// <summary>
        ///     Results file generated from a cal run.
        /// </summary>
        ResultsFileTmaCalAnalysis               = 0x35F9,
        /// <summary>
        ///     results file generated from a coenectro cell calibration run
        /// </summary>
        ResultsFileMercuryDscCoinCell           = 0x35FE,
        /// <summary>
        ///     calibration analysis file generated by a tma temp cal
        /// </summary>
        TmaCalibrationTempAnalysis              = 0x3519,
        /// <summary>
        ///     TMA Cal Data
        ///     Added to account for teh new three stage TMA cte calibration
        /// </summary>
        TmaCalibrationCteAnalysis               = 0x3520,
        /// <summary>
        ///  TMA cte Cal Viewsettings.
        /// </summary>
        TmaCteCalibrationViewSettings           = 0x35FF,
        /// <summary>
        ///     X3 Cal Data
        /// </summary>
        TmaCalibrationDataMTMACte               = 0x3516,
        /// <summary>
        ///  TMA CTE Cal Viewsettings.
        /// </summary>
        TmaMTMACteCalibrationViewSettings       = 0x3517,
        /// <summary>
        ///     calibration analysis file generated by a tma mtma cte cal
        /// </summary>
        TmaCalibrationMTMACteAnalysis           = 0x3521,
        /// <summary>
        ///     Results file of DMA instrument with analysis metadata.
        /// </summary>
        ResultsFileMercurySA                    = 0x3522,
        /// <summary>
        ///      DMA results file imported from original DMA
        /// </summary>
        ResultsFileMercurySADataImport          = 0x3523,
        /// <summary>
        ///      DMA Calibration Analysis History file
        /// </summary>
        ResultsFileMercurySACalAnalysis         = 0x3524,
        /// <summary>
        /// TMA RH results file
        /// </summary>
        ResultsFileMercuryTMARH                 = 0x3525,
        /// <summary>
        /// TMA Rh cal analysis file
        /// </summary>
        ResultsFileTmaRHCalAnalysis             = 0x3526,
        /// <summary>
        /// SA Calibration Data
        /// </summary>
        SaCalibrationData                       = 0x3527,
        /// <summary>
        ///  SA Humidity Verification Analysis for Calibration
        /// </summary>
        SaCalibrationHumidityVerifyAnalysis     = 0x3528,
        /// <summary>
        ///  SA Humidity Verification data for Calibration
        /// </summary>
        SaCalibrationDataHumidityVer            = 0x3529,
        /// <summary>
        /// SA Humidity Verification ViewSettings
        /// </summary>
        SaHumidityVerificationViewSettings      = 0x3530,
        /// <summary>
        ///     results file of the new TMA rh
        /// </summary>
        ResultsFileMercuryTMADataImport         = 0x35A1,
    }

    /// <summary>
    /// Probe type enumeration
    /// </summary>
    public enum ProbeType
    {
        /// <summary>None</summary>
        None,
        /// <summary>Expansion</summary>
        Expansion,
        /// <summary>Penetration</summary>
        Penetration,
        /// <summary>Soda Lime Disk Anchored Base</summary>
        Macroexpansion,
        /// <summary>Silica Dilatomter Non Linear Expansion</summary>
        Hemispherical,
        /// <summary>Dilatomter SS Flexural</summary>
        Flexural,
        /// <summary>Dilatometer</summary>
        Dilatometer,
        /// <summary>Parallel Plate Rheometer</summary>
        ParallelPlateRheometer,
        /// <summary>Soda Lime Flex</summary>
        FilmORFiber,
        // Probe names the TMA results calculators return; values of our own choosing, numbered on from 9.
        Undefined = 9,
        Compression = 10,
        ExpansionVIIFixture = 11,
        ExpansionVIIMovable = 12,
        PenetrationLWT = 13,
        PenetrationMedium = 14,
        PenetrationShort = 15,
        Punch = 16,
        kNoProbe = 17,
        kNone = 18,
        kUnknown = 19,
        kReserved = 20,
        kTension = 21,
        kCompression0125Rigid = 22,
        kCompression10mmFixture = 23,
        kCompression6mmFixture = 24,
        kCompressionLiquid = 25,
        kExpansionCompression0250 = 26,
    }

    /// <summary>
    /// Thermal Shape enumeration.  The following Sample shapes can be used.
    /// </summary>
    public enum SampleShape
    {
        /// <summary>Unknown enum.</summary>
        Unknown = 0,
        /// <summary>RoundDisk enum.</summary>
        RoundDisk = 1,
        /// <summary>SquareDisk enum.</summary>
        SquareDisk = 2,
        /// <summary>Ring enum.</summary>
        Ring = 3,
        /// <summary>Generic enum.</summary>
        Generic = 4,
        /// <summary>RECTANGULAR enum.</summary>
        Rectangular = 5,
        /// <summary>CYLINDRICAL enum.</summary>
        Cylindrical = 6,
        /// <summary>TUBULAR enum.</summary>
        Tubular = 7,
        /// <summary>
        /// geometric sample.
        /// </summary>
        FFGeneric = 8,
        // Shape names the TMA results calculators return; values of our own choosing, numbered on from 9.
        Undefined = 9,
        Beam = 10,
        Cone = 11,
        Custom = 12,
        Cylinder = 13,
        Disk = 14,
        LWT = 15,
        RectangularPrism = 16,
        Spherical = 17,
        Tube = 18,
        kNoSampleShape = 19,
        kUnknown = 20,
        kBeam = 21,
        kCantilever = 22,
        kCompression = 23,
        kCompressionLiquid = 24,
        kSingleCantilever = 25,
        kDualCantilever = 26,
        kThreePointBend = 27,
        kShearFilm = 28,
    }
}
