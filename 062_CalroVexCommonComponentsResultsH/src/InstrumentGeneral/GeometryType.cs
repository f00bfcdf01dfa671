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
        ElectroForceClamp = ElectroForceClampBase,
        ElectroForceClampGeometry = ElectroForceClampBase,
        NoGeometry = Unknown,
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
        CylindricalCompression = 500,
        CylindricalTensionFixture = 501,
        DualPointBending = 502,
        RectangularCompression = 503,
        RectangularTensionFixture = 504,
        DoubleWallCouetteOSP = 505,
        ManualRsaG2 = 506,
        CylindricalExtensionFixture = 507,
        GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE = 508,
        ImmersionOSPRectangle = 509,
        Manual = 510,
        OSPImmersionCylinder = 511,
        AresG2_Interfacial_Narrow = 512,
        ConcentricCylinder = 513,
        DMAClamp = 514,
        FilmTension = 515,
        ImmersionCylinder = 516,
        ImmersionRectangle = 517,
        OnePointFreeRotation = 518,
        RectangularExtensionFixture = 519,
        SolidClampShear_17_5mm = 520,
        TensionOSPSolidSample = 521,
        TorsionOSPSolidSample = 522,
        AresG2_DoubleWall = 523,
        AresG2_Interfacial_Wide = 524,
        CCPressureCell = 525,
        Cup = 526,
        CylindricalTorsion = 527,
        CylindricalTorsionFixture = 528,
        DPCCouette = 529,
        FiberTension = 530,
        FilmClampShear_10mm = 531,
        FilmClampShear_5mm = 532,
        FilmClampShear_5mmSub = 533,
        FilmClampTens_10mm = 534,
        FilmClampTens_15_5mm = 535,
        FilmClampTensionRectangular = 536,
        FilmClampTor_10mm = 537,
        FilmClampTor_10mmSub = 538,
        GEOM_ARES_G2_SHEAR_SANDWICH_CYLINDRICAL = 539,
        Generic = 540,
        ImmersionGapRectangle = 541,
        InterfacialBicone = 542,
        InterfacialDoubleWallRing = 543,
        InterfacialDuNouyRing = 544,
        RheologyAresG2CylinderCompressionFixture = 545,
        RheologyAresG2SingleCantileverBendingFixture = 546,
        SER2 = 547,
        SolidClampBend_35mm = 548,
        SolidClampParallelPlateSM_50mm = 549,
        SolidClampParallelPlateSM_50mmSub = 550,
        SolidClampTor_32mm = 551,
        Torsion = 552,
        TwoPointFreeRotation = 553,
        AresG2DMAClampTGAA = 554,
        Cone4deg2cm = 555,
        DMAFiberTension = 556,
        DMAFilmTension = 557,
        DMASingleCantilever = 558,
        DmaClampSubmerged = 559,
        DoubleConcentricCylinder = 560,
        EVF = 561,
        FilmClampTension = 562,
        Force = 563,
        HighTemperatureShear = 564,
        HighTemperatureTension = 565,
        HighTemperatureTensionB = 566,
        HighTemperatureTorsional = 567,
        HighTemperatureTorsionalGeneral = 568,
        ImmersionIL = 569,
        LowTemperatureShear = 570,
        LowTemperatureTension = 571,
        LowTemperatureTensionB = 572,
        LowTemperatureTorsional = 573,
        LowTemperatureTorsionalGeneral = 574,
        ManualAresG2 = 575,
        RheologyAresG2RectangleCompressionFixture = 576,
        RheologyAresG2TwoPointsBendingFixture = 577,
        THREE_POINT_BENDING_FIXTURE = 578,
        ArElectroRheologyConcentricCylinders = 579,
        ArInterfacial = 580,
        ArRheologyConcentricCylinders = 581,
        BendingDoubleCantilever = 582,
        CompressionRheologyCylindricalRod = 583,
        CompressionRheologyCylindricalRodDisposable = 584,
        DhrClampedBending = 585,
        DhrClampedBendingFixture = 586,
        DhrCompactTensionFixture = 587,
        DhrMixedClampBendingFixture = 588,
        DhrThreePointBendingFixture = 589,
        Forced_12mm = 590,
        Forced_20mm = 591,
        Forced_8mm = 592,
        SPP25 = 593,
        StandardFixtureAxialMapping = 594,
        StandardFixtureNeckerCone = 595,
        StandardFixtureSquareBar = 596,
        SurfaceDilationForceMeasurement = 597,
        TorsionRectangular = 598,
        OrthogonalParallelPlate = 599,
        SurfaceZero = 600,
        OvenSolidPlate = 601,
        Polymelt = 602,
        Cylinder = 603,
        Peltier = 604,
        PeltierPartitionedCell = 605,
        CustomCylinderBob = 606,
        CustomCylinderBobRevolutionMeasurement = 607,
        TestGeometry = 608,
    }

}
