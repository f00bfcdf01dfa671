namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The "finder" numbers for Rheology dynamic objects, stored in XODs and csdfiles
    /// </summary>
    /// <remarks>
    /// 5085-A007.  TAIDs include, as the lowest byte, the instrument number and they start at 4 - base class
    /// 
    /// These numbers are reserved, and must match in old and new files
    /// </remarks>
    public enum ObjectTypeIds : short
    {
        /// <summary>
        /// Values are stored in XODs and csdfiles, so existing numbers must never change or be
        /// reused; new ids take an unused value such as 0x2A3F. 0x2A02, 0x2A13, 0x2A14 and 0x2A23
        /// are not used here.
        /// </summary>
        None = 0,

        /// <summary>
        /// AR Results Files. 
        /// </summary>
        ResultsFileAr = 0x2A00,
        
        /// <summary>
        /// Sample for AR; used for editing and viewing archive only.
        /// </summary>
        SampleAr = 0x2A01,

        /// <summary>
        /// AR Options 
        /// </summary>
        OptionsAr = 0x2A03,

        /// <summary>
        /// AR Cone and Plate Geometry
        /// </summary>
        GeometryArConeAndPlate = 0x2A10,
        
        /// <summary>
        /// AR Parallel Plate Geometry
        /// </summary>
        GeometryArParallelPlate = 0x2A11,

        /// <summary>
        /// AR Concentric Cylinders Geometry
        /// </summary>
        GeometryArConcentricCylinders = 0x2A12,

        /// <summary>
        /// AR Rectangular Solid Sample Geometry
        /// </summary>
        GeometryArRectangularSolidSample = 0x2A15,
        
        /// <summary>
        /// AR Submersion Clamps Geometry
        /// </summary>
        GeometryArSubmersionClamps = 0x2A16,

        /// <summary>
        /// AR Recessed End Concentric Cylinders
        /// </summary>
        GeometryArRecessedEndConcentricCylinders = 0x2A17,

        /// <summary>
        /// AR DIN Concentric Cylinders Geometry
        /// </summary>
        GeometryArdinConcentricCylinders = 0x2A18,

        /// <summary>
        /// AR Double Concentric Cylinders Geometry
        /// </summary>
        GeometryArDoubleConcentricCylinders = 0x2A19,
        
        /// <summary>
        /// AR Pressure Cell Geometry
        /// </summary>
        GeometryArPressureCell = 0x2A1A,

        /// <summary>
        /// AR Vaned Rotor Geometry
        /// </summary>
        GeometryArVanedRotor = 0x2A1B,

        /// <summary>
        /// AR Starch Cell Geometry
        /// </summary>
        GeometryArStarchCell = 0x2A1C,

        /// <summary>
        /// AR Manual Geometry
        /// </summary>
        GeometryArManualGeometry = 0x2A1D,

        /// <summary>
        /// AR Mooney Ewart Geometry
        /// </summary>
        GeometryArMooneyEwart = 0x2A1E,

        /// <summary>
        /// AR Cylindrical solid sample Geometry
        /// </summary>
        GeometryArCylindricalSolidSample = 0x2A1F,

        /// <summary>
        /// Oscillatory Map
        /// </summary>
        OscillatoryMap = 0x2A20,

        /// <summary>
        /// Extensional
        /// </summary>
        GeometryArExtensionalFixture = 0x2A21,

        /// <summary>
        /// AR Interfacial Geometry
        /// </summary>
        GeometryArInterfacialGeometry = 0x2A22,

        /// <summary>
        /// AR Instrument Settings
        /// </summary>
        ArInstrumentSettings = 0x2A24,

        /// <summary>
        /// The instrument calibration view settings
        /// </summary>
        InstrumentCalibrationViewSettings = 0x2A25,

        /// <summary>
        /// The temperature system calibration view settings
        /// </summary>
        TemperatureSystemCalibrationViewSettings = 0x2A26,

        /// <summary>
        /// The accessory calibration view settings
        /// </summary>
        AccessoryCalibrationViewSettings = 0x2A27,

        /// <summary>
        /// The service view settings
        /// </summary>
        ServiceViewSettings = 0x2A28,

        /// <summary>
        /// DHR Geometry data
        /// </summary>
        DhrGeometryData = 0x2A29,

        /// <summary>
        /// DHR Geometry section
        /// </summary>
        DhrGeometrySection = 0x2A2A,

        /// <summary>
        /// Experiment Details
        /// </summary>
        ExperimentDetails = 0x2A2B,

        /// <summary>
        /// Experiment Details view settings
        /// </summary>
        ExperimentDetailsViewSettings = 0x2A2C,

        /// <summary>
        /// The geometry information for the Electro Rheology Parallel Plate Geometry
        /// </summary>
        GeometryElectroRheologyParallelPlate = 0x2A2D,

        /// <summary>
        /// The geometry information for the Electro Rheology Concentric Cylinders Geometry
        /// </summary>
        GeometryElectroRheologyConcentricCylinders = 0x2A2E,

        /// <summary>
        /// The geometry information for the Tribology Geometry
        /// </summary>
        GeometryArTribology = 0x2A2F,

        /// <summary>
        /// The geometry information for the DHR Linear 3Pt Bending Geometry
        /// </summary>
        GeometryDhrLinear3PtBending = 0x2A30,

        /// <summary>
        /// The geometry information for the DHR Clamped bending Geometry
        /// </summary>
        GeometryDhrClampedBending = 0x2A31,

        /// <summary>
        /// The geometry information for the DHR Mixed Clamped bending Geometry
        /// </summary>
        GeometryDhrMixedClampedBending = 0x2A32,

        /// <summary>
        /// The geometry information for the DHR tension Geometry
        /// </summary>
        GeometryDhrTensionFixture = 0x2A33,

        /// <summary>
        /// The geometry information for the DHR Linear Manual Geometry
        /// </summary>
        GeometryDhrLinearManualGeometry = 0x2A34,

        /// <summary>
        /// The AR results file that uses has speed constant over orf rather than orf over speed
        /// </summary>
        ResultsFileARRangeDataImport = 0x2A35,

        /// <summary>
        /// The geometry information for the DHR Compression Geometry
        /// </summary>
        GeometryDhrCompressionFixture = 0x2A36,

        /// <summary>
        /// The geometry information for the AR Annular Ring and Plate Geometry
        /// </summary>
        GeometryArAnnularRingAndPlateGeometry = 0x2A37,

        /// <summary>
        /// The geometry information for the DHR High Sensitivity Pressure Cell Geometry
        /// </summary>
        GeometryDhrHighSensitivityPressureCellGeometry = 0x2A38,

        /// <summary>
        /// AR OneStep Peel Double Concentric Cylinders Geometry
        /// </summary>
        GeometryArOspDoubleConcentricCylinders = 0x2A39,

        /// <summary>
        /// Shear cell powder geometry
        /// </summary>
        ShearCellPowder = 0x2A3A,

        /// <summary>
        /// Flow cell powder geometry
        /// </summary>
        FlowCellPowder = 0x2A3B,

        /// <summary>
        /// Wall friction powder geometry
        /// </summary>
        WallFrictionPowder = 0x2A3C,

        /// <summary>
        /// Compressibility powder geometry
        /// </summary>
        CompressibilityPowder = 0x2A3D,

        /// <summary>
        /// RheoImpedance Parallel Plate geometry
        /// </summary>
        RheoImpedanceParallelPlate = 0x2A3E
    }
}
