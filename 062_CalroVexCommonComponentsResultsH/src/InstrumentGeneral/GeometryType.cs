namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GeometryType
    {
        /// <summary>
        /// Unknown is -1, so the default value 0 is ConeAndPlate and not Unknown. Set Unknown
        /// explicitly when the type is not known.
        /// </summary>
        Unknown = -1,
        ConeAndPlate = 0,                                      // Simple geometry available in Discovery
        ParallelPlate = 1,                                     // Simple geometry available in Discovery
        SolidSampleRectangular = 2,                            // Simple geometry available in Discovery
        Couette = 3,                                           // Simple geometry available in Discovery
        ConicalConcentricCylinders = 4,                        // Simple geometry available in Discovery
        RoundFiberTension = 5,                                 // Simple geometry available in Discovery
        ThinFilmTension = 6,                                   // Simple geometry available in Discovery
        DualCantileverSpring = 7,                              // Simple geometry available in Discovery
        SinglePointBending = 8,                                // Simple geometry available in Discovery
        SolidSampleCylindrical = 9,                            // Simple geometry available in Discovery
        TensionCylindrical = 10,                               // Simple geometry available in Discovery (hook points)
        TensionRectangular = 11,                               // Simple geometry available in Discovery (film fiber)
        Linear3ptBending = 12,                                 // Simple geometry available in Discovery
        ShearSandwichRectangular = 13,                         // Simple geometry available in Discovery
        ShearManual = 14,                                      // Simple Manual Geometry
        DoubleWallCouette = 15,                                // Simple geometry available in Discovery
        CouetteRotatingBob = 16,                               // Simple geometry available in discovery
        ConiCylinderRotatingBob = 17,                          // Simple geometry available in discovery
        DynamicPressureCellCouette = 18,                       // Simple geometry available in discovery

        /// <summary>
        /// Values 19 to 24 are unused. Numbers are explicit, so the gaps carry no members.
        /// </summary>
        ExtensionalFixture = 25,

        // 26 SER Extensional
        SERExtensional = 26,

        /// <summary>
        /// Values 27 to 30 are unused between SERExtensional and this group.
        /// </summary>
        InterfacialAresBicone = 31,
        InterfacialAresDWR = 32,
        InterfacialAresDuNouy = 33,
        SolidSampleRectEnhanced = 34,
        DoubleWallOSP = 35,                                    // Engineering editable file - off system platen for Newtonian Fluids
        TensionCylindricalOSP = 36,                            // Engineering editable file - off system platen for Solid Samples
        TensionRectangularOSP = 37,                            // Engineering editable file - off system platen for Solid Films

        // 38-39 reserved for OSP geometries
        CompressionCylindrical = 40,
        CompressionRectangular = 41,
        LinearManual = 42,                                     // Simple Manual Geometry
        ShearSandwichCylindrical = 43,
        DualCantilever = 44,
        SingleCantilever = 45,
        Linear1ptBending = 46,
        Linear2ptBending = 47,
        AnnularRingAndPlate = 48,

        /// <summary>
        /// DMA geometries occupy a block starting at 60. Values 49 to 59 are unused.
        /// </summary>
        DualCantileverDMA = 60,
        SingleCantileverDMA = 61,
        Linear3ptBendingDMA = 62,
        FilmDMA = 63,
        FluidFilmDMA = 64,
        FiberDMA = 65,
        CompressionDMA = 66,
        FluidCompressionDMA = 67,
        ShearSandDMA = 68,
        PenetrationDMA = 69,
        FluidLinear3ptBendingDMA = 70,
        NoClampDMA = 71,
        /// <summary>
        /// Tribology is 80. Values 72 to 79 are unused.
        /// </summary>
        Tribology = 80,

        /// <summary>
        /// Powder geometries occupy 90 to 93. The values are explicit, so keep each number fixed
        /// when adding members.
        /// </summary>
        ShearCellPowder = 90,
        FlowCellPowder = 91,
        WallFrictionPowder = 92,
        CompressibilityPowder = 93,
        /// <summary>
        /// From 101 on, the values are spread out with gaps. Check that a number is free before
        /// adding a member.
        /// </summary>
        MooneyEwart = 101,
        SolidSampleSubmersionClamps = 107,                     // Simple geometry available in Discovery (submersion)
        StarchCell = 108,
        PressureCell = 109,
        Interfacial = 110,
        ElectroRheologyParallelPlate = 111,
        ElectroRheologyConcentricCylinders = 112,
        HighSensitivityPressureCell = 113,
        RheoImpedanceParallelPlate = 114,
        HelicbrivoTo = 120,
        CompressionSphere_Geometry = 121,

        InterfacialDWR = 200,

        /// <summary>
        /// DMAClampBase (300) and ElectroForceClampBase (400) sit at round values above every other
        /// member.
        /// </summary>
        DMAClampBase = 300,
        ElectroForceClampBase = 400,
        ForceLinearBendingBeam = ElectroForceClampBase + 1,
        ForceLinearCantilever = ElectroForceClampBase + 2,
        ForceLinearCantilever3Point = ElectroForceClampBase + 3,
        ForceLinearCantilever3PointSx = ElectroForceClampBase + 4,
        ForceLinearCompressionClamps = ElectroForceClampBase + 5,
        ForceLinearCompressionPlatenHeldInPlace = ElectroForceClampBase + 6,
        ForceLinearCompressionPlatenSphericalJoint = ElectroForceClampBase + 7,
        ForceLinearExtensionPlatenSphericalJoint = ElectroForceClampBase + 8,
        ForceLinearMultipleCantilevers = ElectroForceClampBase + 9,
        ForceLinearSingleCantileverWithFixture = ElectroForceClampBase + 10,
        ForceLinearTensionClamps = ElectroForceClampBase + 11,
        ForceLinearTensionConstSsrOriginal = ElectroForceClampBase + 12,
        ForceLinearTensionConstSsrVaryingCrossSection = ElectroForceClampBase + 13,
        ForceLinearTensionInitSsrOriginal = ElectroForceClampBase + 14,
        ForceLinearTensionInitSsrVaryingCrossSection = ElectroForceClampBase + 15,
    }

}
