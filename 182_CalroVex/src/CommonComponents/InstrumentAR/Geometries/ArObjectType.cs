namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// The object type ids the AR geometries are saved under (each geometry's ObjectTypeId), by which the
    /// geometry factory finds the geometry a stored file holds.
    /// </summary>
    public enum ArObjectType
    {
        ConeAndPlate = 10768,
        ParallelPlate = 10769,
        ElectroRheologyParallelPlate = 10903,
        SolidSampleRectangular = 10773,
        SubmersionClamps = 10774,
        SolidSampleCylindrical = 10783,
        ConcentricCylinder = 10770,
        ElectroRheologyConcentricCylinder = 10902,
        DoubleConcentricCylinder = 10777,
        OspDoubleConcentricCylinder = 10809,
        PressureCell = 10778,
        HighSensitivityPressureCell = 10808,
        StarchCell = 10780,
        ExtensionalFixture = 10785,
        ManualGeometry = 10781,
        InterfaceGeometry = 10786,
        TribologyFixture = 10799,
        AnnularRingAndPlate = 10807,
        ShearCellPowder = 10810,
        FlowCellPowder = 10811,
        WallFrictionPowder = 10812,
        CompressibilityPowder = 10813,
        RheoImpedanceParallelPlate = 10814,
        LinearThreePointBending = 10800,
        LinearMixedClampBending = 10802,
        LinearClampedBending = 10801,
        LinearTensionFixture = 10803,
        LinearCompressionFixture = 10806,
        LinearManualGeometry = 10901,
    }
}
