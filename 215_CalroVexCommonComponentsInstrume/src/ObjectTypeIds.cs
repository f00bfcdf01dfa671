/*
 * Numbers object types with short ids in three blocks starting at 11008, 11025 and 11040; only the
 * first member of each block is pinned, and the rest count up by one.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated persisted object type ids
    /// </summary>
    public enum ObjectTypeIds : short
    {

        /// <summary>
        /// Implicit numbering gives 11008 to 11012 here; a member inserted mid-block shifts every
        /// later value in that block, so new entries go at a block's end.
        /// </summary>
        ResultsFileAresG2 = 11008,
        SampleAresG2,
        ProcedureAresG2,
        OptionsAresG2,
        AresG2ProcedureTartWrapper,

        // geometries

        GeometryAresG2ConeAndPlate = 11025,
        GeometryAresG2ParallelPlate,
        GeometryAresG2Couette,
        GeometryAresG2ConicalConcentricCylinders,
        GeometryAresG2DoubleWallCouette,
        GeometryAresG2TorsionFixture,
        GeometryAresG2RoundFiberTension,
        GeometryAresG2ThinFilmTension,
        GeometryAresG2ExtensionalFixture,
        GeometryAresG2SinglePointBending,
        GeometryAresG2Manual,
        GeometryAresG2VanedRotor,
        GeometryAresG2HelicbrivoTo,
        /// <summary>
        /// The tension fixture lands on 11038, which leaves 11039 unused before the next block.
        /// </summary>
        GeometryAresG2TensionFixture,

        GeometryAresG2FilmFiberFixture = 11040,
        GeometryAresG2LinearReserved,
        GeometryAresG2LinearRectangular,
        GeometryAresG2Linear3ptBending,
        GeometryAresG2ShearSandwich,
        GeometryAresG2CompressionFixture,
        GeometryAresG2ClampedBendingFixture,
        GeometryRSAG2Manual,
        GeometryAresG2MixedClampBending,
        ExperimentDetails,
        AresG2Parameters,
        InstrumentCalibration,
        PhaseCalDocTab,
        FilterCalDocTab,
        OrcheTestSetup,
        ADGainCalDocTab,
        GeometryAresG2InterfacialGeometry,
        GeometryAresG2DoubleWallCouetteOSP,
        GeometryAresG2Tribology,
        SplinePhaseCalDocTab,
        OspPhaseCalDocTab,
        OspForcePosCalDocTab,
        DMAForcePosCalDocTab,
        GeometryDMAClamp,
        DMAForcePosAnalysisDocTab,
        DMAInertiaPhaseAnalysisDocTab,
        ResultsFileAresRangeDataImport,
        DMAInertiaMassCalDocTab,
        DMAEncoderCorrCalibration,
        /// <summary>
        /// Counting up from 11040 puts this last member at 11069, well inside the short underlying
        /// type.
        /// </summary>
        ResultsFileDMAQS

    }

}
