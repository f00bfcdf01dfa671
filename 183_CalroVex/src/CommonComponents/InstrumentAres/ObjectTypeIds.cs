/*
 * Assigns a fixed short id to each serialized type of the instrument's object model: results
 * files, sample, procedure, options, geometries, and calibration or analysis tabs. The later
 * members add more names for the same numbers, so several names can map to one stored value and
 * any of them reads back the same object type. All values lie between 11008 and 11070, well inside
 * the short range.
 */
namespace CalroVex.CommonComponents.InstrumentAres {
	/// <summary>
	/// ObjectTypeIds enumerate numerical representations of the classes used to
	/// identify serialized versions of objects.
	/// </summary>
    public enum ObjectTypeIds : short {
        /// <summary>
        /// Stored objects are identified by these numbers, so changing a value would make data
        /// already written resolve to a different or unknown type.
        /// </summary>
        ResultsFileAresG2 = 11008,
        SampleAresG2 = 11009,
        ProcedureAresG2 = 11010,
        OptionsAresG2 = 11011,
        AresG2ProcedureTartWrapper = 11012,
     
        /// <summary>
        /// The geometry ids form their own run starting at 11025; the values between 11012 and
        /// 11025 are not used here.
        /// </summary>
        GeometryAresG2ConeAndPlate = 11025,
        GeometryAresG2ParallelPlate = 11026,
        GeometryAresG2Couette = 11027,
        GeometryAresG2ConicalConcentricCylinders = 11028,
        GeometryAresG2DoubleWallCouette = 11029,
        GeometryAresG2TorsionFixture = 11030,
        GeometryAresG2RoundFiberTension = 11031,
        GeometryAresG2ThinFilmTension = 11032,
        GeometryAresG2ExtensionalFixture = 11033,
        GeometryAresG2SinglePointBending = 11034,
        GeometryAresG2Manual = 11035,
        GeometryAresG2VanedRotor = 11036,
        GeometryAresG2HelicbrivoTo = 11037,
        GeometryAresG2TensionFixture = 11038,
        /// <summary>
        /// 11039 is skipped, so the run has a gap between the tension fixture and the film fiber
        /// fixture.
        /// </summary>
        GeometryAresG2FilmFiberFixture = 11040,
        GeometryAresG2LinearReserved = 11041,
        GeometryAresG2LinearRectangular = 11042,
        GeometryAresG2Linear3ptBending = 11043,
        GeometryAresG2ShearSandwich = 11044,
        GeometryAresG2CompressionFixture = 11045,
        GeometryAresG2ClampedBendingFixture = 11046,
        GeometryRSAG2Manual = 11047,
        GeometryAresG2MixedClampBending = 11048,
        /// <summary>
        /// From here the run mixes non-geometry types, such as experiment details, parameters and
        /// calibration tabs, with further geometries, each still a unique value.
        /// </summary>
        ExperimentDetails = 11049,
        AresG2Parameters = 11050,
        InstrumentCalibration = 11051,
        PhaseCalDocTab = 11052,
        FilterCalDocTab = 11053,
        OrcheTestSetup = 11054,
        ADGainCalDocTab = 11055,
        GeometryAresG2InterfacialGeometry = 11056,
        GeometryAresG2DoubleWallCouetteOSP = 11057,
        GeometryAresG2Tribology = 11058,
        SplinePhaseCalDocTab = 11059,
        OspPhaseCalDocTab = 11060,
        OspForcePosCalDocTab = 11061,
        DMAForcePosCalDocTab = 11062,
        GeometryDMAClamp = 11063,
        DMAForcePosAnalysisDocTab = 11064,
        DMAInertiaPhaseAnalysisDocTab = 11065,
        ResultsFileAresRangeDataImport = 11066,
        DMAInertiaMassCalDocTab = 11067,
        DMAEncoderCorrCalibration = 11068,
        ResultsFileDMAQS = 11069,

        /// <summary>
        /// The G3 results file takes the next value after ResultsFileDMAQS.
        /// </summary>
        ResultsFileAresG3 = 11070,
        // Names the ARES TartUI view settings use for the ids above.
        ADGain = ADGainCalDocTab,
        /// <summary>
        /// These members declare no new values: each equals an id above, so for example ADGain,
        /// ADGainCalViewSettings and ADGainCalDocTab all hold 11055, and Enum.ToString on such a
        /// value may return any of its names.
        /// </summary>
        AresExperimentDetailsViewSettings = ExperimentDetails,
        AresParameterViewSettings = AresG2Parameters,
        CalFilterCutoff = FilterCalDocTab,
        CalScreenCoarseFt = SplinePhaseCalDocTab,
        DMAEncoderCorrSpaceData = DMAEncoderCorrCalibration,
        DMAInertiaMassCalAnalysisData = DMAInertiaMassCalDocTab,
        DMAPositionForceAnalysis = DMAForcePosAnalysisDocTab,
        DMAPositionForceCalibration = DMAForcePosCalDocTab,
        DMAPositionForceInertiaPhase = DMAInertiaPhaseAnalysisDocTab,
        OspPhaseCal = OspPhaseCalDocTab,
        PHASE_CALVIEW = PhaseCalDocTab,
        // Names the TartUI results file factory uses.
        ARES = ResultsFileAresG2,
        /// <summary>
        /// Tart shares 11069 with ResultsFileDMAQS, and ARES shares 11008 with ResultsFileAresG2.
        /// </summary>
        Tart = ResultsFileDMAQS,
        IMPORT = ResultsFileAresRangeDataImport,
        // Names the ARES G3 geometry factory uses; the G3 geometries persist under the same ids
        // (their classes return these numbers, e.g. 11030 for the torsion fixture).
        GeomConeAndPlate = GeometryAresG2ConeAndPlate,
        GeomParallelPlate = GeometryAresG2ParallelPlate,
        GeomAres_Torsion = GeometryAresG2TorsionFixture,
        GeomAres_Couette = GeometryAresG2Couette,
        GeomAresG3_DblWallCouette = GeometryAresG2DoubleWallCouette,
        GeomAresG3_DblWallCouette_OSP = GeometryAresG2DoubleWallCouetteOSP,
        GeomAresG3_Extensional = GeometryAresG2ExtensionalFixture,
        GeomAresG3_TensionFix_RectangularSample = GeometryAresG2TensionFixture,
        GeomAresG3_CompressionPlates = GeometryAresG2CompressionFixture,
        GeomAres_Manual = GeometryAresG2Manual,
        GeomTribology = GeometryAresG2Tribology,
        GeomAresG3_ThreePointBending = GeometryAresG2Linear3ptBending,
        GeomAresG3_MixedClamp = GeometryAresG2MixedClampBending,
        GeomAresG3_ClampedBending = GeometryAresG2ClampedBendingFixture,
        GeomAresG3_Interfacial = GeometryAresG2InterfacialGeometry,
        /// <summary>
        /// GeomAresG3_LinearManual maps to GeometryRSAG2Manual at 11047, not to
        /// GeometryAresG2Manual at 11035, which is GeomAres_Manual.
        /// </summary>
        GeomAresG3_LinearManual = GeometryRSAG2Manual,
        // Names the ARES G3 TartUI calibration tab view settings use for the ids above.
        ADGainCalViewSettings = ADGainCalDocTab,
        TartOspForcePosCalVw = OspForcePosCalDocTab,
        SplinePhaseCalibrationData = SplinePhaseCalDocTab,
        /// <summary>
        /// OspPhaseCalDocTab at 11060 thus has three names, OspPhaseCal, IntwEasyCalDynRun and
        /// itself; SplinePhaseCalDocTab likewise also answers to CalScreenCoarseFt and
        /// SplinePhaseCalibrationData.
        /// </summary>
        IntwEasyCalDynRun = OspPhaseCalDocTab,
    }
}
