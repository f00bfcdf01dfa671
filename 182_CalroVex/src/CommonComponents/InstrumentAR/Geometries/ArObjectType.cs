namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// ArObjectType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArObjectType
    {
        ConeAndPlate = 0,
        ParallelPlate = 1,
        ElectroRheologyParallelPlate = 2,
        SolidSampleRectangular = 3,
        SubmersionClamps = 4,
        SolidSampleCylindrical = 5,
        ConcentricCylinder = 6,
        ElectroRheologyConcentricCylinder = 7,
        DoubleConcentricCylinder = 8,
        OspDoubleConcentricCylinder = 9,
        PressureCell = 10,
        HighSensitivityPressureCell = 11,
        StarchCell = 12,
        ExtensionalFixture = 13,
        ManualGeometry = 14,
        InterfaceGeometry = 15,
        TribologyFixture = 16,
        AnnularRingAndPlate = 17,
        ShearCellPowder = 18,
        FlowCellPowder = 19,
        WallFrictionPowder = 20,
        CompressibilityPowder = 21,
        RheoImpedanceParallelPlate = 22,
        LinearThreePointBending = 23,
        LinearMixedClampBending = 24,
        LinearClampedBending = 25,
        LinearTensionFixture = 26,
        LinearCompressionFixture = 27,
        LinearManualGeometry = 28,
    }
}
