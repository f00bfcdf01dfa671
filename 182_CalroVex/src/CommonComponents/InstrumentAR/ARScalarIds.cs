namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;

    /// <summary>
    /// Scalar ids for Physical instrument (as opposed to abstract) instruments.
    /// </summary>
    /// <seealso cref="StandardControlBusinessLogic.PublicInterfaces.ScalarIds" />
    public class ARScalarIds
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ARScalarIds"/> class.
        /// </summary>
        protected ARScalarIds()
        {
        }

        #endregion

        #region Instrument reads
        /// <summary>
        /// Instrument Software Version
        /// </summary>
        public static readonly Guid ARInstrumentVersionString = new Guid(" 40CB1EED-F737-43f1-9A83-D804E0790BF0");

        /// <summary>
        /// Instrument Error State
        /// </summary>
        public static readonly Guid ARInstrumentErrorStateString = new Guid(" B24DAD66-FD6E-44b0-B58D-38E3C4CABB3F");

        /// <summary>
        /// Allows temperature to be set or disabled as required for performing a test.
        /// </summary>
        public static readonly Guid ARTemperatureStateString = new Guid(" 8A504169-3475-48b9-9E40-22CB3B3B3D5A");

        /// <summary>
        /// Calibration value for Starch Cell
        /// </summary>
        public static readonly Guid ARGeometryStarchCellCalibrationFactor = new Guid(" B17E6B23-D1E6-4a7b-9E4D-76173726B1E1");

        /// <summary>
        /// Enables or disables break protection
        /// </summary>
        public static readonly Guid ARBreakProtectionEnabled = new Guid(" 1B7C485C-9CBD-4bb9-B6F0-D64B1BC8610E");

        /// <summary>
        /// Temperature
        /// </summary>
        public static readonly Guid ARTemperature = new Guid(" D86C3771-41C7-482d-AEB2-4E2AEC520040");

        /// <summary>
        /// Temperature Setpoint
        /// </summary>
        public static readonly Guid ARTemperatureSetPoint = new Guid(" 67FB2C5E-9D8D-498f-915A-328B371321B0");

        /// <summary>
        /// Temperature that user set, for restore in Advanced Settings
        /// </summary>
        public static readonly Guid ARTemperatureUserSetPoint = new Guid(" EED9ADFF-C142-494b-8884-52B9EB692F33");

        /// <summary>
        /// Sets Temperature Setpoint
        /// </summary>
        public static readonly Guid ARTemperatureSetPointToSend = new Guid(" 5591B74E-A236-4ed8-8346-EE9B8D06C2CF");

        /// <summary>
        /// Sets Mechanism/TSB state (on or off)
        /// </summary>
        public static readonly Guid ARTemperatureSystemRead = new Guid(" 2D4488A7-4A85-4156-A878-732C7FAF3C61");

        /// <summary>
        /// Sets Mechanism/TSB state (on or off)
        /// </summary>
        public static readonly Guid ARTemperatureSystemControl = new Guid(" 075EA16A-8EB6-48fc-972F-32E8CDAC5EAB");

        /// <summary>
        /// Torque
        /// </summary>
        [Obsolete("DEPRECATED, instead of a target value the type of instrument data passed determines if stress was applied or control mode is used")]
        public static readonly Guid ARTorque = new Guid(" 54FEADD6-CDF1-4837-82FD-1FD98AA79178");

        /// <summary>
        /// Torque Setpoint
        /// </summary>
        [Obsolete("DEPRECATED, instead of a target value the type of instrument data passed determines if stress was applied or control mode is used")]
        public static readonly Guid ARTorqueSetPoint = new Guid(" 120865FA-F191-4ef6-835F-4119574324F4");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated Torque
        /// </summary>
        public static readonly Guid ARTorqueEntered = new Guid(" F9EB1320-761E-4f83-91E7-1D9D9162D637");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated Torque or stress
        /// </summary>
        public static readonly Guid ARTorqueOrStressEntered = new Guid(" {E1696D98-F8B5-4d30-8E86-A505847EC857}");

        /// <summary>
        /// Holds the stress data reported by the instrument
        /// </summary>
        /// <remarks>required for control of stress according to shear rate in flow</remarks>
        public static readonly Guid ARStress = new Guid(" {EFCF0AF3-6CF4-438c-8FAE-B95ADAD02BDF}");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated stress
        /// </summary>
        public static readonly Guid ARStressEntered = new Guid(" {8C24EF94-4565-4a18-B5BB-017E85875446}");

        /// <summary>
        /// Velocity
        /// </summary>
        public static readonly Guid ARVelocity = new Guid(" 82B8A50D-5F7E-4992-A5E7-7D70EDFF5594");

        /// <summary>
        /// Velocity Setpoint
        /// </summary>
        [Obsolete("DEPRECATED, instead of a target value the type of instrument data passed determines if shear rate was applied or control mode is used")]
        public static readonly Guid ARVelocitySetPoint = new Guid(" 17933370-279A-4aa1-AD42-523FD900EF2D");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated velocity
        /// </summary>
        public static readonly Guid ARVelocityEntered = new Guid(" C42F3092-FF2D-4046-82D6-4B420F10490B");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated velocity or shear rate
        /// </summary>
        public static readonly Guid ARVelocityOrShearRateEntered = new Guid(" {FFC1EF8F-570A-4252-A3A8-5EB1D257CBBB}");

        /// <summary>
        /// Holds the shear rate data reported by the instrument
        /// </summary>
        /// <remarks>required for control of shear rate according to stress in flow</remarks>
        public static readonly Guid ARShearRate = new Guid(" {E666CF08-4304-4503-9EF9-FED5AAF67651}");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated shear rate
        /// </summary>
        public static readonly Guid ARShearRateEntered = new Guid(" {A401A69A-6728-4d28-B9DD-0B676D1FADEF}");

        /// <summary>
        /// Displacement
        /// </summary>
        public static readonly Guid ARDisplacement = new Guid(" 97B454D6-1923-46c1-BD98-5D514AC5D8D7");

        /// <summary>
        /// Displacement Setpoint
        /// </summary>
        [Obsolete("DEPRECATED, instead of a target value the type of instrument data passed determines if displacement is used or control mode is used... for this reason there is no displacement target because displacement should always be 0")]
        public static readonly Guid ARDisplacementSetPoint = new Guid(" {E54DAC3F-EDAC-45ba-887E-BF3F315F5F2A}");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated displacement
        /// </summary>
        public static readonly Guid ARDisplacementEntered = new Guid(" 080017A9-BBDA-45dd-B6BC-FEE3F3E8CC6E");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated displacement or strain
        /// </summary>
        public static readonly Guid ARDisplacementOrStrainEntered = new Guid(" {EEEA9EE7-92DE-41a4-A3DD-F9A16551B43D}");

        /// <summary>
        /// Holds the strain data reported by the instrument
        /// </summary>
        /// <remarks>required for control of strain according to shear rate in flow</remarks>
        public static readonly Guid ARStrain = new Guid(" {85833165-54F8-4db9-B529-9E6FA70F32F2}");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated strain
        /// </summary>
        public static readonly Guid ARStrainEntered = new Guid(" {DC1D7AE5-6C7C-4c41-8E3C-A7EB1686955E}");

        /// <summary>
        /// Holds the strain percentage data reported by the instrument
        /// </summary>
        /// <remarks>required for control of shear rate according to shear rate in flow</remarks>
        public static readonly Guid ARStrainPercent = new Guid(" {3BDDB9AB-B333-44f6-BCBF-F7DB3EC3818A}");

        /// <summary>
        /// Event which communicates to the instrument job server that the mechanism is being commanded by the calculated strain percent
        /// </summary>
        public static readonly Guid ARStrainPercentEntered = new Guid(" {6207D2F9-8C9D-4535-B984-C0C5672FD6D1}");

        /// <summary>
        /// Holds the viscosity data reported by the instrument
        /// </summary>
        /// <remarks>required for control of viscosity according to shear rate in flow</remarks>
        public static readonly Guid ARViscosity = new Guid(" {ADF0263E-4A82-4e10-97F8-3BCBB22175C9}");

        /// <summary>
        /// Transducer cell pressure
        /// </summary>
        public static readonly Guid ArHspcCellPressure = new Guid(" 71d1c74a-1b8e-4f82-842a-62db7232ea48");

        /// <summary>
        /// Oscillation type
        /// </summary>
        public static readonly Guid ARProcedureOscillationControlledVariable = new Guid(" FB7FA85B-7B74-45d3-906E-9DD1410EDD4C");

        /// <summary>
        /// Oscillation type for several varibales including strain rate
        /// </summary>
        public static readonly Guid ARProcedureOscillationControlledVariableWithStrainRate = new Guid(" {9F89D48C-1780-44F3-9803-C2B4A12D9F20}");

        /// <summary>
        /// Oscillation type for several axial variables
        /// </summary>
        public static readonly Guid ARProcedureOscillationAxialControlledVariable = new Guid(" {E712860B-F4CD-4184-8334-E08B9C1AC1E9}");

        /// <summary>
        /// Oscillator manual mode control type
        /// </summary>
        public static readonly Guid ARProcedureManualOscillationControlledVariable = new Guid(" {9E4A05A7-DD02-4073-8786-7DECE6AA3781}");

        /// <summary>
        /// Sampling cycles
        /// </summary>
        public static readonly Guid ARProcedureSamplingCycles = new Guid(" b8ae0930-37fc-445c-b705-e5242a754ded");

        /// <summary>
        /// Sampling time
        /// </summary>
        public static readonly Guid ARProcedureSamplingTime = new Guid(" b4d523a0-4f77-4f66-9063-e1f9524e11ea");

        /// <summary>
        /// conditioning cycles
        /// </summary>
        public static readonly Guid ARProcedureConditioningCycles = new Guid(" 7100cf50-b2b4-4efd-9210-dbb32ff8d7eb");

        /// <summary>
        /// Conditioning time
        /// </summary>
        public static readonly Guid ARProcedureConditioningTime = new Guid(" 139183bb-808a-4d4b-ab3b-5ecffd85a488");

        /// <summary>
        /// Oscillation conditioning data (cycles or time)
        /// </summary>
        public static readonly Guid ARProcedureOscillationConditioningType = new Guid(" 53AA7F3F-9029-42dd-A7D1-C732F9677894");

        /// <summary>
        /// Oscillation sampling data (cycles or time)
        /// </summary>
        public static readonly Guid ARProcedureOscillationSamplingType = new Guid(" 3BED655C-84F8-4637-9300-7C36F9C1A455");

        /// <summary>
        /// Waveform number of points
        /// </summary>
        public static readonly Guid ARProcedureWaveformNumberOfPoints = new Guid(" 58B9699C-65C9-400b-995E-01ECFD2043AA");

        /// <summary>
        /// Oscillation type to be used in flow or for the flow part of oscillation in flow
        /// </summary>
        public static readonly Guid ARProcedureOscillationControlledFlowVariable = new Guid(" 25921733-5370-4773-BCE9-83818680EEB9");
        
        /// <summary>
        /// The sort of stress to apply when controlled stress is used
        /// </summary>
        public static readonly Guid ARProcedureControlledStressType = new Guid(" C2AE5472-5389-4a47-AD50-45A85892CAAF");

        /// <summary>
        /// The sort of strain to apply when controlled strain is used
        /// </summary>
        public static readonly Guid ARProcedureControlledStrainType = new Guid(" B9A55577-DF74-4b84-983F-C63DBDC801E5");

        /// <summary>
        /// Oscillator manual mode strain type
        /// </summary>
        public static readonly Guid ARManualOscillationControlledStrainType = new Guid(" {02E025D7-2E93-4923-B66D-E7E020F0E446}");

        /// <summary>
        /// if true the step will generate motor positions continuously instead of reaching one position and moving onto the next
        /// </summary>
        public static readonly Guid ARProcedureIsContinuous = new Guid(" {BFA4A060-1650-4a2c-A3B2-9286087A9EF5}");

        /// <summary>
        /// Can be changed to stop, activate the brake, so that the motor holds position (on its own)
        /// </summary>
        public static readonly Guid ARProcedureMotorMode = new Guid(" 114157D9-B4F4-4fb0-B6A7-AF8C84A36732");

        /// <summary>
        /// the type of initial stress to apply at the start of a step when the mode is torque (stress vs shear rate)
        /// </summary>
        /// <remarks>required for initial stress for flow in torque mode</remarks>
        public static readonly Guid ARProcedureInitialStressType = new Guid(" 6B11A54C-8C08-4df9-9E8E-4F771A5A5AC7");

        /// <summary>
        /// the magnitude of the initial torque to apply at the start of a step when the mode is torque (oscillation)
        /// </summary>
        /// <remarks>required for initial stress for oscillation in torque mode</remarks>
        public static readonly Guid ARProcedureInitialOscillatoryTorque = new Guid(" E511D29D-566F-401f-8667-E63238FBAF33");

        /// <summary>
        /// the magnitude of the initial torque to apply at the start of a step when the mode is torque (stress vs shear rate)
        /// </summary>
        /// <remarks>required for initial stress for flow in torque mode</remarks>
        public static readonly Guid ARProcedureInitialOscillatoryStress = new Guid(" 1BDFB9BF-26D4-4418-80E6-B37328A947B5");

        /// <summary>
        /// changes the mode of strain or displacement control mode so that the starting value is calculated base don the end
        /// result of the strain or displacement
        /// </summary>
        public static readonly Guid ARProcedureStartingGuessFromPreviousStep = new Guid(" 4B1AA5FE-A7AF-4692-ACB0-8C6344F17FCE");

        /// <summary>
        /// provides the lower limit of torque
        /// </summary>
        /// <remarks>required for control of strain</remarks>
        public static readonly Guid ARProcedureLowerTorqueLimit = new Guid(" 2B779AB8-A144-4be0-9641-AD7B2ADC2E82");

        /// <summary>
        /// the number of tries the instrument will make when control strain is in use
        /// </summary>
        /// <remarks>required for control of strain</remarks>
        public static readonly Guid ARProcedureControlledStrainNumberOfTries = new Guid(" 9DE3019F-D983-4615-82BE-8416B95D9FAB");

        /// <summary>
        /// the strain tolerance level for the instrument job server
        /// </summary>
        /// <remarks>required for control of strain</remarks>
        public static readonly Guid ARProcedureControlledStrainTolerance = new Guid(" 83206F51-CDB7-4db8-A23E-A0FD0CBEA6CD");

        /// <summary>
        /// the flag for if all tries are to be stored when the instrument job server is used
        /// </summary>
        public static readonly Guid ARProcedureStoreAllTriesAsPoints = new Guid(" 4359653F-BF58-4d8f-B7DB-481342F663F8");

        /// <summary>
        /// the flag for if extra data is to be stored when the instrument job server is used
        /// </summary>
        public static readonly Guid ARProcedureStoreTryInformation = new Guid(" C81BE069-D9ED-45e5-BC96-427DF4D716C2");

        /// <summary>
        /// the flag for the material currently used in the parallel plate geometry
        /// </summary>
        [Obsolete("CHANGE GeometryMaterial")]
        public static readonly Guid ARParallelPlateMaterial = new Guid(" 9D98A58E-8122-433a-AE03-42F4252351D4");

        /// <summary>
        /// the flag for the material currently used in the cone and plate geometries
        /// </summary>
        [Obsolete("CHANGE GeometryMaterial")]
        public static readonly Guid ARConePlateMaterial = new Guid(" 1182C311-DB9B-4706-9FAF-D8C1D42F10FD");

        /// <summary>
        /// the flag for the material currently used in the concentric cylinder geometries
        /// </summary>
        [Obsolete("CHANGE GeometryMaterial")]
        public static readonly Guid ARConcentricCylindersMaterial = new Guid(" 12DF5625-D791-4e39-8237-28591B99F35A");

        /// <summary>
        /// Currently used bob for Pressure Cell and Low friction bob
        /// </summary>
        public static readonly Guid ArHspcConcentricCylindersMaterial = new Guid(" f53a87e5-0db9-4e4a-82fd-a9b692483375");
        
        /// <summary>
        /// Describes the temperature sysstem currently in use
        /// </summary>
        public static readonly Guid ARGeometryTemperatureSystem = new Guid(" AF7D46E4-7AFC-4d0a-B14E-A45EC4C56D23");

        /// <summary>
        /// For Temperature Ramp Steps; what the user has selected in the text box
        /// </summary>
        public static readonly Guid ARProcedureTemperatureRampTimeType = new Guid(" EAD6F071-96E1-475f-B7BC-A91EA5AF4553");

        /// <summary>
        /// For Temperatures steps; what the user has selected for number of points
        /// </summary>
        public static readonly Guid ARProcedureNumberOfTemperatures = new Guid(" D9C66F39-ED8D-4f3b-91D9-80A87FDF165F");

        /// <summary>
        /// For Temperatures steps; what the user has selected for Interpolation Type
        /// </summary>
        public static readonly Guid ARProcedureTemperatureIncrementType = new Guid(" 878F3FC6-8AFA-447f-A2B9-AE6EEE276078");

        /// <summary>
        /// For Flow Steps; to decide if to do ANALYSIS
        /// </summary>
        public static readonly Guid ARProcedureHarmonicAnalysis = new Guid(" 23D94A62-3581-439d-ACF5-E5F37224A305");

        /// <summary>
        /// For Flow Steps; the HRm value entered by the user
        /// </summary>
        public static readonly Guid ARProcedureHarmonicRatio = new Guid(" 5B1A6E35-0CF2-4226-A4B6-399F8FD963FF");

        /// <summary>
        /// For Flow Steps; if to do just the ratio or the full analysis
        /// </summary>
        public static readonly Guid ARProcedureHarmonicRatioOrAnalysis = new Guid(" C1A7BD5B-22FD-403f-8DC4-C494A66D3343");

        /// <summary>
        /// For Flow Steps; if to put each zone in a separate result set
        /// </summary>
        public static readonly Guid ARProcedureStoreHarmonicsSeparateZones = new Guid(" CEAB776A-302C-43dd-9110-2518D1046CC5");

        /// <summary>
        /// Normal Force
        /// </summary>
        public static readonly Guid NormalForce = new Guid(" 0AB22736-5FDD-412b-AAF5-6EF67B4D4058");

        /// <summary>
        /// A value which holds the shear stress data reported by the instrument
        /// </summary>
        public static readonly Guid NormalStress = new Guid(" {8EABFC6C-DA47-48dd-B4AE-1E58205ADA24}");

        /// <summary>
        /// What to do when NF is outside range
        /// </summary>
        public static readonly Guid ControlNormalForceActionOutsideRange = new Guid(" 729c4e08-ba5a-47ec-a374-5a9059791a21");

        /// <summary>
        /// For Flow Steps; is the desired NF a tension or compression
        /// </summary>
        public static readonly Guid ControlNormalForceTensionOrCompression = new Guid(" 84d49d8b-f37e-421c-94bb-a1191a3222ba");

        /// <summary>
        /// For Flow Steps; if to do just the ratio or the full analysis
        /// </summary>
        public static readonly Guid ControlNormalForceActive = new Guid(" c2cd96ca-e9cc-4ddf-8639-4b42bf54fdfd");

        /// <summary>
        /// For Flow Steps; percentage tolerance for desired NF
        /// </summary>
        public static readonly Guid ControlNormalForceTolerance = new Guid(" 3FCFDA4D-2F4C-4d07-B2F3-3B1B9FDC4AF7");

        /// <summary>
        /// For Flow Steps; the desired NF the user has entered
        /// </summary>
        public static readonly Guid ControlNormalForce = new Guid(" 6EF032B9-3655-4dc6-9F28-12A88E2FF40F");

        /// <summary>
        /// For Flow Steps; the max gap change the user is prepared to accept before triggering a low current fault
        /// </summary>
        public static readonly Guid ControlNormalForceGapChangeLimitUp = new Guid(" A3A0C62E-E8F8-4d74-9AD7-99D93992C04D");

        /// <summary>
        /// For Flow Steps; the max gap change the user is prepared to accept before triggering a high current fault
        /// </summary>
        public static readonly Guid ControlNormalForceGapChangeLimitDown = new Guid(" B7FB482F-FEF4-4332-90B2-0CD131675E28");

        /// <summary>
        /// For Flow Steps; if the user wants to start the test with a specific NF
        /// </summary>
        public static readonly Guid ControlNormalForceSetInitial = new Guid(" 3A75D90A-C10F-4e73-9C7C-0288419D0C9A");

        /// <summary>
        /// Gap monitor mode is monitoring sample compression as a function of time
        /// </summary>
        public static readonly Guid GapMonitorMode = new Guid(" 97adc247-26a6-46d7-953f-46d5f203e5b1");

        /// <summary>
        /// Sample Compression Mode is monitoring sample compression against distance, velocity, or normal force
        /// </summary>
        public static readonly Guid SampleCompressionMode = new Guid(" 0870e6be-8942-4e85-945c-2a2c42389543");

        /// <summary>
        /// For Gap Steps
        /// </summary>
        public static readonly Guid ControlSetGap = new Guid(" 5E082233-4D10-4321-B486-610508E0C36B");

        /// <summary>
        /// Oscillatory Mapping Type (frequency, strain or stress)
        /// </summary>
        public static readonly Guid OscMapType = new Guid(" 2BE66E1B-23B9-4585-A44F-B869A0B08B70");

        /// <summary>
        /// Oscillatory Mapping running flag
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid OscMapPerforming = new Guid(" 24A3F794-1260-4d61-A3B5-F4E8F59EFCA3");

        /// <summary>
        /// Oscillatory Mapping Frequency Type (Frequency or Angular frequency)
        /// </summary>
        public static readonly Guid OscMapFrequencyType = new Guid(" FDB2EEDA-6AC1-4d91-84ED-1E23BD6BCBD0");

        /// <summary>
        /// Oscillatory Mapping Frequency (Hz)
        /// </summary>
        public static readonly Guid OscMapFrequency = new Guid(" 1A328B04-A33F-4c14-8DD4-E7B13305A35B");

        /// <summary>
        /// Oscillatory Mapping Start Frequency (Hz)
        /// </summary>
        public static readonly Guid OscMapStartFrequency = new Guid(" 1B2B9330-71EF-4618-BE05-EEAC6C9425F7");

        /// <summary>
        /// Oscillatory Mapping End Frequency (Hz)
        /// </summary>
        public static readonly Guid OscMapEndFrequency = new Guid(" 613D7245-3D61-4b85-8299-B6DEE153CA2E");

        /// <summary>
        /// Oscillatory Mapping Angular Frequency (rad/sec)
        /// </summary>
        public static readonly Guid OscMapAngularFrequency = new Guid(" 1BC2EF50-F407-45ce-BB38-D01AE235A3BB");

        /// <summary>
        /// Oscillatory Mapping End Angular Frequency (rad/sec)
        /// </summary>
        public static readonly Guid OscMapEndAngularFrequency = new Guid(" {1843DE97-BC5A-4fbc-AAE4-F39659222074}");

        /// <summary>
        /// Oscillatory Mapping Controlled Variable (stress or strain)
        /// </summary>
        public static readonly Guid OscMapControlledVariable = new Guid(" A93B3F24-8BF1-4c18-937C-CE8E60D5238D");

        /// <summary>
        /// Oscillatory Mapping Amplitude (µm)
        /// </summary>
        public static readonly Guid OscMapDisplacement = new Guid(" 09C8B7EA-0715-4459-932B-473C70E4D7D7");

        /// <summary>
        /// Oscillatory Mapping Start Amplitude (µm)
        /// </summary>
        public static readonly Guid OscMapStartDisplacement = new Guid(" 8D4D19B9-7A90-4e14-AF88-1D96B5EF6E4F");

        /// <summary>
        /// Oscillatory Mapping End Amplitude (µm)
        /// </summary>
        public static readonly Guid OscMapEndDisplacement = new Guid(" EAA36555-2C1C-4f99-8BA0-177568C3C5F6");

        /// <summary>
        /// Oscillatory Mapping Strain Amplitude (µm)
        /// </summary>
        public static readonly Guid OscMapStrain = new Guid(" 65316AF3-7445-401d-8ABD-7375800164EE");

        /// <summary>
        /// Oscillatory Mapping End Strain Amplitude (µm)
        /// </summary>
        public static readonly Guid OscMapEndStrain = new Guid(" 9DD9DB3C-39E5-473b-9CFB-CF46C4BB60F7");

        /// <summary>
        /// Oscillatory Mapping Strain Amplitude (%)
        /// </summary>
        public static readonly Guid OscMapStrainPercent = new Guid(" A3260A89-A180-4c12-A495-3EBEE83CF601");

        /// <summary>
        /// Oscillatory Mapping End Strain Amplitude (%)
        /// </summary>
        public static readonly Guid OscMapEndStrainPercent = new Guid(" 7682792E-6787-4d37-AC09-25C3EBBDE27F");

        /// <summary>
        /// Oscillatory Mapping Number Of Points
        /// </summary>
        public static readonly Guid OscMapNumberOfPoints = new Guid(" AD42C415-7078-49e8-8C53-17738A3700D6");

        /// <summary>
        /// Oscillatory Mapping Point Number
        /// </summary>
        public static readonly Guid OscMapPointNumber = new Guid(" {094074DB-197C-4806-B6E6-7763DA43C11D}");

        /// <summary>
        /// Oscillatory Mapping Percent Of High Value
        /// </summary>
        public static readonly Guid OscMapPercentTolerance = new Guid(" 665EB105-A6B7-4663-A673-64175F7590E3");

        /// <summary>
        /// Oscillatory Mapping Max Number Of Tries
        /// </summary>
        public static readonly Guid OscMapMaxNumberOfTries = new Guid(" 58B328F8-72A9-4c8c-90DE-0A67F4022DB2");

        /// <summary>
        /// For Oscillatory Mapping (get and set on TestManager)
        /// </summary>
        public static readonly Guid OscMapSlotNumber = new Guid(" 32757C2D-DE73-47d9-93F1-44561240F153");

        /// <summary>
        /// Multiplatlife property
        /// </summary>
        public static readonly Guid ARProcedureTotalMultiplier = new Guid(" 445B2B69-29C1-4140-844F-25A9F7E138A4");

        /// <summary>
        /// Oversampling mode
        /// </summary>
        public static readonly Guid ARProcedureOversampling = new Guid(" 6AD05CF3-9D2E-4b76-BAB3-B467A080825C");

        #endregion

        #region Set Gap Procedures

        /// <summary>
        /// Gap Zeroing Method
        /// </summary> 
        public static readonly Guid GapZeroSettingMode = new Guid(" 838504f9-9c8d-4daf-a9cc-007afbf3a366");

        /// <summary>
        /// When seting gap you can choose to zero at a particular zero force.
        /// </summary>
        public static readonly Guid GapZeroNormalForce = new Guid(" 6349d60c-348a-4ec7-af8e-5f15bc1dfb72");

        /// <summary>
        /// When seting gap you can choose to execute alys the compression tower and then apply a compression to a sample
        /// </summary> 
        public static readonly Guid CompressionNormalForce = new Guid(" {E75C18DD-0C5F-41e5-9138-89126CA8492F}");

        /// <summary>
        /// Amount of displacement
        /// </summary>
        public static readonly Guid CompressionDistance = new Guid(" 55898f2e-df43-4ea0-9e42-a914b1dcb646");

        /// <summary>
        /// Actual value of velocity at which the gap setting is done
        /// </summary>
        public static readonly Guid CompressionVelocity = new Guid(" 8967D5CB-705A-4dd8-8317-A705E00D6C24");

        /// <summary>
        /// Actual value of velocity to move from zero onwards.
        /// </summary>
        public static readonly Guid GapSetFarVelocity = new Guid(" 4AE7C179-CC64-491d-ADA7-0ADF035F0893");

        /// <summary>
        /// Actual value of near velocity at which the gap setting is done
        /// </summary>
        public static readonly Guid GapSetNearVelocity = new Guid(" 8EE7A458-5B7B-4433-9505-DB436FB96599");

        /// <summary>
        /// Velocity to move to gap setting spot.
        /// </summary>
        public static readonly Guid GeneralGotoGapSetVelocity = new Guid(" D3FA06FF-7968-48bf-B03F-F49D55E27E10");

        #endregion

        #region Advanced control

        /// <summary>
        /// Describes if the temperature control system can report an error
        /// </summary>
        public static readonly Guid TemperatureControlEnabled = new Guid(" D89733E0-2411-4ddb-810A-F5D26622B012");

        /// <summary>
        /// Sets Mechanism/TSB state (on or off)
        /// </summary>
        public static readonly Guid TemperatureControl = new Guid(" D0E166B4-4FD2-4bd0-A4AF-5689F68EAA3B");

        /// <summary>
        /// Enables or disables internal/external temperature reading on the temperature system MPU
        /// </summary> 
        public static readonly Guid TemperatureReadingSource = new Guid(" 32EB14FA-D6A8-4420-B156-B996929996DD");

        /// <summary>
        /// Describes if we are working in runsix legacy mode, so chiller is no longer controlled.
        /// </summary>
        public static readonly Guid ETCLiquidNitrogenControl = new Guid(" 49624E6A-FBBE-4244-90FA-000FCF9C6941");

        /// <summary>
        /// Asphalt Bath Stop
        /// </summary> 
        public static readonly Guid AsphaltBathStop = new Guid(" 5CCBC253-6CA9-45c3-B5A3-3F063712AFC0");

        /// <summary>
        /// Cooling Water or UHP real Temperature
        /// </summary>
        public static readonly Guid CoolingWaterOrUHPTemperature = new Guid(" 6E72301A-CF05-4eb9-88EE-5148694C0373");

        /// <summary>
        /// Cooling Water or UHP target range
        /// </summary>
        public static readonly Guid CoolingWaterOrUHPRange = new Guid(" 5ACF17CF-E0F2-4618-B5C1-137724C6C968");

        /// <summary>
        /// For UHP thermal mass documentation results
        /// </summary>
        public static readonly Guid UHPThermalMass = new Guid(" 6413D383-CE93-4267-B8DE-1F6DF6150FFE");

        /// <summary>
        /// For thermal gradient calibration apply.
        /// </summary>
        public static readonly Guid UHPGradientCalibrationOffset = new Guid(" 96AD1CD2-9AEA-4c73-92C7-81D260FC847E");

        /// <summary>
        /// For thermal gradient calibration save.
        /// </summary>
        public static readonly Guid UHPGradientCalibrationSpan = new Guid(" 2F818CB5-BE0C-4a48-87DA-F0BA27922308");

        /// <summary>
        /// Is modelling turned on.
        /// </summary>
        public static readonly Guid UHPModellingEnabled = new Guid(" C5FEC3F6-56DC-4bd9-8A73-C85DD0CFE3D1");

        /// <summary>
        /// Current temperature system Span calibration data
        /// </summary>
        public static readonly Guid CurrentTemperatureSystemSpan = new Guid(" F68D74E1-0820-4f5e-ACD2-E2167D370BD7");

        /// <summary>
        /// Current temperature system Offset calibration data
        /// </summary>
        public static readonly Guid CurrentTemperatureSystemOffset = new Guid(" 21425B36-4999-43a8-A1C4-037C7AD9FA7C");

        /// <summary>
        /// Current temperature system Compensation calibration data
        /// </summary>
        public static readonly Guid CurrentTemperatureSystemCompensation = new Guid(" E70B1CC3-D3FF-4792-9074-7A00D35B325B");

        /// <summary>
        /// Peltier Span calibration data
        /// </summary>
        public static readonly Guid PeltierSpan = new Guid(" 378B4E8F-94A3-4e87-8ED2-50802EBADEB5");

        /// <summary>
        /// Peltier Offset calibration data
        /// </summary>
        public static readonly Guid PeltierOffset = new Guid(" 4EF5E0CD-6185-4f6e-AB21-60EF34F067E8");

        /// <summary>
        /// Peltier Compensation calibration data
        /// </summary>
        public static readonly Guid PeltierCompensation = new Guid(" F9253B4A-EA84-47be-B9D8-244F76D0DA18");

        /// <summary>
        /// Julabo Span calibration data
        /// </summary>
        public static readonly Guid JulaboSpan = new Guid(" EC534C32-F119-4fcc-B9CD-3F75D857DDE3");

        /// <summary>
        /// Julabo Offset calibration data
        /// </summary>
        public static readonly Guid JulaboOffset = new Guid(" 6C04EC11-A469-486c-BC0F-C85BF28E9AEC");

        /// <summary>
        /// Julabo Compensation calibration data
        /// </summary>
        public static readonly Guid JulaboCompensation = new Guid(" 39A43C1F-D6F5-4665-B514-4054B6979EA5");

        /// <summary>
        /// Oven Span calibration data
        /// </summary>
        public static readonly Guid OvenPlateModeSpan = new Guid(" 1267CB94-2C8C-42fb-BB4D-3F2646AFA019");

        /// <summary>
        /// Oven Offset calibration data
        /// </summary>
        public static readonly Guid OvenPlateModeOffset = new Guid(" 52E8FC4B-3F66-4fb2-80AB-4BF291F0A684");

        /// <summary>
        /// Oven Compensation calibration data
        /// </summary>
        public static readonly Guid OvenPlateModeCompensation = new Guid(" 6B086D62-27FF-4fb3-9A75-A4D4AD00569F");

        /// <summary>
        /// DMA Span calibration data
        /// </summary>
        public static readonly Guid OvenSolidSampleModeSpan = new Guid(" 2C14556B-6AB6-4802-9F36-2D8724A34513");

        /// <summary>
        /// DMA Offset calibration data
        /// </summary>
        public static readonly Guid OvenSolidSampleModeOffset = new Guid(" 4620C72B-ED0B-4586-8859-C38B2CD00DAA");

        /// <summary>
        /// DMA Compensation calibration data
        /// </summary>
        public static readonly Guid OvenSolidSampleModeCompensation = new Guid(" E205D2B4-9B61-45ce-8BEB-AC7209620850");

        /// <summary>
        /// Peltier concentric cylinders Span calibration data
        /// </summary>
        public static readonly Guid PeltierConcentricCylindersSpan = new Guid(" D0EEE5D7-2383-445e-9995-58ECBC7D2BAF");

        /// <summary>
        /// Peltier concentric cylinders Offset calibration data
        /// </summary>
        public static readonly Guid PeltierConcentricCylindersOffset = new Guid(" 4DB534DA-EBC4-4c90-A8FA-BD20D3F21449");

        /// <summary>
        /// Peltier concentric cylinders Compensation calibration data
        /// </summary>
        public static readonly Guid PeltierConcentricCylindersCompensation = new Guid(" 40327BF2-84EB-470d-B09A-7D9F0DC8C0C4");

        /// <summary>
        /// UHP Span calibration data
        /// </summary>
        public static readonly Guid UHPSpan = new Guid(" E6285EE5-0458-4c67-9807-38A68626ED29");

        /// <summary>
        /// UHP Offset calibration data
        /// </summary>
        public static readonly Guid UHPOffset = new Guid(" EC252384-7BB2-46a0-AF9A-50F878090F99");

        /// <summary>
        /// UHP Compensation calibration data
        /// </summary>
        public static readonly Guid UHPCompensation = new Guid(" 15C6B1B5-3AFE-42bb-8FEE-ED951BA2CA95");

        /// <summary>
        /// EHP Span calibration data
        /// </summary>
        public static readonly Guid EHPSpan = new Guid(" A999D883-8510-4349-81EC-98376A613680");

        /// <summary>
        /// EHP Offset calibration data
        /// </summary>
        public static readonly Guid EHPOffset = new Guid(" 1D5CD531-B929-41a0-86BC-0991B6A5B9E4");

        /// <summary>
        /// EHP Compensation calibration data
        /// </summary>
        public static readonly Guid EHPCompensation = new Guid(" F8153086-F804-4d64-B69C-F3C508C57064");

        /// <summary>
        /// Starch Cell Span calibration data
        /// </summary>
        public static readonly Guid StarchCellSpan = new Guid(" 4FD0FB34-38CB-4739-BB92-8A51B881BF0B");

        /// <summary>
        /// Starch Cell Offset calibration data
        /// </summary>
        public static readonly Guid StarchCellOffset = new Guid(" 019E6DFB-9CDE-4369-B85A-39805D5DD919");

        /// <summary>
        /// Starch Cell Compensation calibration data
        /// </summary>
        public static readonly Guid StarchCellCompensation = new Guid(" F65DE041-5958-4d2c-A2F1-3C40D5091857");

        /// <summary>
        /// absorbed torque
        /// </summary>
        public static readonly Guid BearingFrictionCorrection = new Guid(" 64EFD00B-01F9-4dff-B708-D7DA32FC2F4F");


        /// <summary>
        /// rotaional mapping maximum error
        /// </summary>
        public static readonly Guid BearingMappingType = new Guid(" F528DBC1-8CC8-47ce-A3A7-A7B928D4FC71");

        /// <summary>
        /// high & low friction bearings
        /// </summary>
        public static readonly Guid BearingMode = new Guid(" 9A347034-7457-4530-8BD0-1BF11E5E9024");

        /// <summary>
        /// high & low friction bearing
        /// </summary>
        public static readonly Guid BearingModeEntered = new Guid(" {1D4F23BB-9BC9-442d-BEAC-42781F5AD262}");

        /// <summary>
        /// high & low friction bearings
        /// </summary>
        public static readonly Guid BearingOffset = new Guid(" 33A69754-2B27-4ee1-ADAC-84D73565AEBC");

        /// <summary>
        /// high & low friction bearings
        /// </summary>
        public static readonly Guid BearingFriction = new Guid(" F3195D5D-155A-431f-8148-F810BB0AFB75");

        /// <summary>
        /// Currently installed software version (for use with different type instruments) [int]
        /// </summary>
        public static readonly Guid FirmwareConfigurationVersion = new Guid(" 5C5335CF-F066-4995-9C38-3F95B5469967");

        /// <summary>
        /// Currently installed software version (applicable for all instruments) [int]
        /// </summary>
        public static readonly Guid FirmwareParameterVersion = new Guid(" 4C5C63F1-0065-49a2-9E94-59964C0C7E49");

        /// <summary>
        /// Currently installed hardware version. (Check on boot, store result in value) [int]
        /// </summary>
        public static readonly Guid FirmwarePCBNumber = new Guid(" 93474DCC-7850-40bb-9BE2-B70DEF449DC6");

        /// <summary>
        /// Does ETC has a camera [bool(verify, verify, STORAGE)]
        /// </summary>
        public static readonly Guid ETCCameraAvailable = new Guid(" 39703657-7101-43b3-AAB7-377B10B8240B");

        /// <summary>
        /// When the start button is pressed.
        /// </summary>
        public static readonly Guid ARStartButtonTime = new Guid(" 1C85B7C8-5C4B-4645-B96D-61F4A7E490F7");

        /// <summary>
        /// For Best Practice Tests (full file name template)
        /// </summary>
        public static readonly Guid StepTermination = new Guid(" 35801923-bf3b-45e4-828b-eb9794929c80");
        #endregion

        #region Yield values

        /// <summary>
        /// Describes what is to be used for the review of strains (shear, tensile, compressional)
        /// </summary>
        public static readonly Guid ARProcedureControlledStrainVariable = new Guid(" 6589324E-C659-432f-9BDC-0CB033FCB4B7");

        /// <summary>
        /// Describes what is to be used for the review of stresses (shear, tensile, compressional)
        /// </summary>
        public static readonly Guid ARProcedureControlledStressVariable = new Guid(" EFE2C19F-76FC-48ea-9ABE-936008BDFC13");

        /// <summary>
        /// Describes what is to be used for the review of stresses (shear, tensile, compressional)
        /// </summary>
        public static readonly Guid ARProcedureControlledRateVariable = new Guid(" {B012C75A-96BA-45bf-900C-E778FAF4F06A}");

        /// <summary>
        /// Describes the number of strain related data is there to be a tolerance with
        /// </summary>
        public static readonly Guid ARProcedureConsecutiveWithinTolerance = new Guid(" 66908426-1564-4c50-9350-43CE5309971D");

        /// <summary>
        /// For flow steps only, sets a desired sampling ratio in comparison to sampled data.
        /// </summary>
        public static readonly Guid ARProcedureFastSampling = new Guid(" A7364B73-7A7D-44d2-A380-DA5DA36F4FEA");

        /// <summary>
        /// For flow steps only, sets the desired sampling rate in Hz.
        /// </summary>
        public static readonly Guid ARProcedureRateFastSampling = new Guid(" E4EB8FA7-3D83-4170-BF2D-378D56931DFC");

        /// <summary>
        /// Contains the value for the time between point reviews in ms.
        /// </summary>
        public static readonly Guid ARProcedureInitialTimeBetweenSamples = new Guid(" 5A4A6896-5800-40a4-8CDD-908BABDE8FDD");

        /// <summary>
        /// Whether to adjust the time between point reviews of strain based step.
        /// </summary>
        public static readonly Guid ARProcedureAdjustSampleTime = new Guid(" A54D1460-365D-4152-80C2-7B4689F1C389");

        /// <summary>
        /// For control strain step only, number of points before change state.
        /// </summary>
        public static readonly Guid ARProcedureNumberOfPointsBeforeChange = new Guid(" 084BEB7A-D9DB-4b43-AC08-28F8F690F86E");

        /// <summary>
        /// For control strain step only, sets the strain/time ratio to reach the desired value.
        /// </summary>
        public static readonly Guid ARProcedureStrainRiseTime = new Guid(" 0A8DE385-AE15-4803-A43B-C6F4216BA729");

        /// <summary>
        /// For flow,  torque calibration values multiplication is on or off
        /// </summary>
        public static readonly Guid ARProcedureValueMultiplication = new Guid(" D3C19168-AE6B-4eff-A454-CDC15F0001D7");

        /// <summary>
        /// For flow,  torque calibration value multiplier
        /// </summary>
        public static readonly Guid ARProcedureValueMultiplier = new Guid(" 746855C3-753E-4be0-BDDF-913EFE863345");

        /// <summary>
        /// For torsional mode flow, step modulus multiplication is on or off
        /// </summary>
        public static readonly Guid ARProcedureMultiplyNumberOfRepeats = new Guid(" 533BD34C-85FE-4021-A93E-212947A7ECE8");

        /// <summary>
        /// Property value for the time of step.
        /// </summary>
        public static readonly Guid ARProcedureCreepTime = new Guid(" 78F3A863-1B38-45ed-9D1A-9341D8B99587");

        /// <summary>
        /// Property value to indicate how much time is to be used to recover.
        /// </summary>
        public static readonly Guid ARProcedureRecoveryTime = new Guid(" 2CFD83D7-C419-417d-9A2C-6529A6C50079");

        /// <summary>
        /// Property value to indicate how much time is to be used to recover.
        /// </summary>
        public static readonly Guid ARProcedureSingleRecoveryTime = new Guid(" 43f0e640-159e-4a91-9c01-468ca224f12f");

        /// <summary>
        /// Property value to indicate how many times a step is to repeat.
        /// </summary>
        public static readonly Guid ARProcedureNumberOfRepeats = new Guid(" 20C5D40C-4701-4073-A414-FE818D896F88");

        /// <summary>
        /// Property value to indicate that the displacement is to be zeroed after each step.
        /// </summary>
        public static readonly Guid ARProcedureZeroDisplacementAfterRepeat = new Guid(" 175748E3-20E5-4ac4-99E1-BBBC91923917");

        /// <summary>
        /// Property value to indicate that the displacement is to be zeroed before each step.
        /// </summary>
        public static readonly Guid ARProcedureZeroDisplacementAtStart = new Guid(" {DE56DB41-40AA-42E0-B309-2E2C477955F1}");

        /// <summary>
        /// Property value to indicate that the creep should go to 0 degree or 180 degree when stress is very small.
        /// </summary>
        public static readonly Guid ARProcedureCreepBraking = new Guid(" 646116C7-83DA-4bf7-BEA8-4744D98C2D06");

        /// <summary>
        /// Property value to indicate that the stress/sress-rate is 0, so the Recovery can be done.
        /// </summary>
        public static readonly Guid ARProcedureIsRecovery = new Guid(" F6465563-330A-40ad-8D93-B139ED6D5E97");

        #endregion

        #region EUR Scalars

        /// <summary>
        /// For all steps, indicates if the step is to be Purge Gas Only.
        /// </summary>
        public static readonly Guid ARPurgeGasOnly = new Guid(" 7FEA3D8D-BB65-4627-A6F7-EE7B66A5259D");
        
        /// <summary>
        /// If the temperature control subsystem is enabled.
        /// </summary>
        public static readonly Guid ARTemperatureControlEnabled = new Guid(" 99FF2EC8-8AA5-44e4-9F6B-F9387708DC43");

        /// <summary>
        /// Set if the Upper temperature system is fitted
        /// </summary>
        public static readonly Guid ARUpperTemperatureSystemFitted = new Guid(" {23B222CB-2368-4682-883F-FF8423ED5EC7}");

        /// <summary>
        /// The span value for the temperature geometry
        /// </summary>
        public static readonly Guid ARTemperatureSpan = new Guid(" 84E624BB-EE94-40ff-B2AE-2BCB7E6EDEDF");
        /// <summary>
        /// The offset value for the temperature geometry
        /// </summary>
        public static readonly Guid ARTemperatureOffset = new Guid(" D4B945D8-0DCA-4606-87F2-3775C75F238F");

        /// <summary>
        /// The compensation value for the temperature geometry
        /// </summary>
        public static readonly Guid ARTemperatureCompensation = new Guid(" 34764577-7448-4a80-AD24-3595E6CAC9B9");

        /// <summary>
        /// Does Temperature Steps need to do a normal step test and then a step that goes to the needed temperature, or just to go to the needed temperature.
        /// </summary>
        public static readonly Guid ARProcedureDoSetTemperature = new Guid(" 07AB0EF2-527B-4e5c-9574-CE1C425D658B");

        /// <summary>
        /// At the end of temperature step, if true, set temperature system to Idle
        /// </summary>
        public static readonly Guid ARProcedureSetTemperatureSystemIdle = new Guid(" A6441150-A482-49cf-9787-0B09D0850505");

        #endregion
        
        #region Savvy 3 scalars

        /// <summary>
        /// Identifies the calibration time value. Ids in this class are used to exchange and store
        /// values, so changing one would orphan values already stored under the old id. The Guid
        /// string constructor trims the leading space, and it accepts the id with or without
        /// braces.
        /// </summary>
        public static readonly Guid ARCalibrationTime = new Guid(" 79531DC6-B4C6-4b83-8254-268C35AAB50B");

        /// <summary>
        /// Bearing friction value at the time of rotational mapping
        /// </summary>
        public static readonly Guid ARBearingFrictionPreviousValue = new Guid(" D9129A48-2FEB-4dde-988D-C713ADB83693");

        /// <summary>
        /// user entered controlled preshear (stress, strain, speed)
        /// </summary>
        public static readonly Guid ARProcedurePreshearVariable = new Guid(" 4F2311F7-371F-4374-B86A-2FC65C4D34E3");

        /// <summary>
        /// Whether to wait until the measured NF value between N1 and N2.
        /// </summary>
        public static readonly Guid ARProcedureWaitForNormalForceEnabled = new Guid(" EDE40BE1-7040-4af5-8AE9-B8E47F7836A0");

        /// <summary>
        /// the instrument is controlling at this moment
        /// </summary>
        public static readonly Guid ARProcedureNormalForceVariable = new Guid(" 7214B26D-B104-4d22-9EDD-49759CB424B5");

        /// <summary>
        /// the value in newtons of the normal force of a step
        /// </summary>
        /// <remarks>required for control of normal force</remarks>
        public static readonly Guid ARProcedureNormalForce = new Guid(" 63EB8CAE-3911-4197-A2A1-4410737F52C3");

        /// <summary>
        /// the value in pascals of the normal stress of a step
        /// </summary>
        /// <remarks>required for control of normal stress</remarks>
        public static readonly Guid ARProcedureNormalStress = new Guid(" 22EC9655-4466-4144-A6EC-A630AB24CCD6");

        /// <summary>
        /// true if waiting to measure normal force
        /// </summary>
        public static readonly Guid ARProcedureEquilibrationEnabled = new Guid(" E875144B-23E0-4ddb-92B5-2E1CC5441ED5");

        /// <summary>
        /// time to observe the normal force in ms
        /// </summary>
        public static readonly Guid ARProcedureEquilibrationTime = new Guid(" EDC25DBE-0F98-4e9b-8B00-CD611396AD26");

        /// <summary>
        /// Different modes for the normal force auto tension feature
        /// </summary>
        public static readonly Guid ARProcedureAutoTensionMode = new Guid(" 13CE7AD1-DA14-4995-B6AA-E20A03997CF5");

        /// <summary>
        /// the stress to be applied when the autotension mode is active
        /// </summary>
        public static readonly Guid ARProcedureAutoTensionCommandedForce = new Guid(" ABAFEFA3-727F-4136-89E3-162B018F589B");

        /// <summary>
        /// the limit on the upwards travel of the instrument head when controlling normal force
        /// </summary>
        /// <remarks>required for normal force when controlling normal force</remarks>
        public static readonly Guid ARProcedureGapChangeLimitUp = new Guid(" 1063A859-C0C1-421e-927F-B2A3014B2C67");

        /// <summary>
        /// the limit on the downwards travel of the instrument head when controlling normal force
        /// </summary>
        /// <remarks>required for normal force when controlling normal force</remarks>
        public static readonly Guid ARProcedureGapChangeLimitDown = new Guid(" C64F0750-BA7E-4282-86F5-A2365D1F02FD");

        /// <summary>
        /// Describes if the gas is to be purged at the start of a step
        /// </summary>
        public static readonly Guid ARProcedurePurgeGasOnly = new Guid(" 84F6557D-15DE-42fc-B9B2-EDF0C20B9706");

        /// <summary>
        /// states which kind of variable is to be used in a flow step
        /// </summary>
        public static readonly Guid ARProcedureFlowControlledVariable = new Guid(" C196BDEC-AC7E-45dc-9547-4033AE116BE8");

        #endregion

        #region Instrument Calibrations - inertia and compliance
        /// <summary>
        /// contains the previous value of measuring inertia
        /// </summary>
        public static readonly Guid ARInertiaPreviousValue = new Guid(" E67C5A77-7F3D-4bcf-8550-C7CA7EE3A21A");

        /// <summary>
        /// contains the current value of measuring inertia
        /// </summary>
        public static readonly Guid ARInertiaNewValue = new Guid(" 18D61B48-6E39-4278-9AAD-89B90DD589E5");

        /// <summary>
        /// contains the previous value of compliance
        /// </summary>
        public static readonly Guid ARCompliancePreviousValue = new Guid(" {83BA0A15-9880-4b14-9DAD-EE7B9C18A2D2}");

        /// <summary>
        /// contains the current value of compliance
        /// </summary>
        public static readonly Guid ARComplianceNewValue = new Guid(" {7A9935BF-6D1E-42c2-BCBA-DB6A51F77EC9}");

        /// <summary>
        /// stores the last calibration date
        /// </summary>
        public static readonly Guid ARLastCalibrationDate = new Guid(" EC6107C8-7A7C-4e76-BCB9-A81AA177BA48");

        /// <summary>
        /// stores the id of the geometry from the last inertia calibration
        /// </summary>
        public static readonly Guid ARLastCalibrationGeometry = new Guid(" 38251411-5A66-47d4-9BEB-851E5A2F8D66");
        #endregion

        #region Instrument Calibrations - rotational mapping
        /// <summary>
        /// contains the number of iterations of the rotational mapping procedure
        /// </summary>
        public static readonly Guid ARRotationalMappingNumberOfIterations = new Guid(" 57C200C5-E54A-4e32-8514-86CA38A9A333");

        /// <summary>
        /// stores the last rotational mapping date
        /// </summary>
        public static readonly Guid ARRotationalMappingLastDate = new Guid(" B4C4DB1E-5A0F-4205-955D-57C22E1DF475");

        /// <summary>
        /// stores the id of the geometry from the last inertia mapping
        /// </summary>
        public static readonly Guid ARRotationalMappingLastGeometry = new Guid(" 82B0760C-89D0-4cf7-B849-8B9C7DF6445B");

        /// <summary>
        /// whether the rotational mapping has been done
        /// </summary>
        public static readonly Guid ARRotationalMappingDone = new Guid(" {A5BB2C1C-7F9A-4eb4-B34D-EE858127B1DA}");
        #endregion

        #region Instrument Calibrations - generic sub procedure result
        /// <summary>
        /// Describes the progress of instrument calibration
        /// </summary>
        public static readonly Guid ARProgress = new Guid(" B4AC9584-F099-476c-85E8-E6FD1B03BE24");
        #endregion

        /// <summary>
        /// the correction factor applied to the data if the user clamped the spacer shims
        /// </summary>
        public static readonly Guid ClampingCorrection = new Guid(" 96EDC09A-3FA1-403e-AA53-C891D074A8DD");

        /// <summary>
        /// The position of the instrument after two surfaces have touched (at approx. 200 uN).
        /// </summary>
        public static readonly Guid ArGapOffset = new Guid(" 66E9194D-1E56-417a-9C08-9665F083E80F");

        /// <summary>
        /// Flag set depending on if reporting the gap offset at the end of a compression procedure is desired, or if textual backsplashing is desired.
        /// </summary>
        public static readonly Guid ArShowGapOffset = new Guid(" 23EAE4C0-25FB-494c-BD67-C14BC4900084");

        /// <summary>
        /// contains the last smart swap serial number
        /// </summary>
        public static readonly Guid SmartSwapSerialNumber = new Guid(" 3A927313-3DEC-40af-8DA1-81F8311B1189");

        /// <summary>
        /// contains the last smart swap serial number factory selected value
        /// </summary>
        public static readonly Guid ARPlateEnvironmentalSystem = new Guid(" BDBEC7F4-A95D-4c17-AB86-29F82AD493AC");

        /// <summary>
        /// the type of the surface finish on the plate
        /// </summary>
        /// <remarks>required</remarks>
        public static readonly Guid ARGeometrySurfaceFinish = new Guid(" 011A3816-38F6-40E9-8956-F81F25FA3A1F");
        
        /// <summary>
        /// contains the last DIN concentric cylinders configuration factory selected value
        /// </summary>
        public static readonly Guid ARDINConcentricCylindersEnvironmentalSystem = new Guid(" 20B9DDC2-8EBF-4889-A08C-31002EFD90E3");

        /// <summary>
        /// stores the last extensional configuration selected value
        /// </summary>
        public static readonly Guid ARExtensionalEnvironmentalSystem = new Guid(" 481BF9E4-AAB5-485d-9BE1-3450DC35B6D5");

        /// <summary>
        /// stores the factory value for OSP DWCC environmental system
        /// </summary>
        public static readonly Guid AROspDWCCEnvironmentalSystem = new Guid(" 5687e317-8d1f-44ae-ab6e-5ac047f6e3e9");

        /// <summary>
        /// stores the last concentric cylinders configuration selected value
        /// </summary> 
        public static readonly Guid ARConcentricCylindersEnvironmentalSystem = new Guid(" {4FA7F3D0-ED61-44aa-87EF-534FA8C1E342}");

        /// <summary>
        /// stores the last starch cell configuration selected value
        /// </summary> 
        public static readonly Guid ARStarchCellEnvironmentalSystem = new Guid(" {B4B58E7B-5C78-45a2-AAA6-97E2AED30D15}");

        /// <summary>
        /// contains the last factory selected value for solid sample
        /// </summary>
        public static readonly Guid ARSolidSampleEnvironmentalSystem = new Guid(" {1F48FEA7-4D2F-41fb-8504-5CE2592210C3}");

        /// <summary>
        /// contains the last factory selected value
        /// </summary>
        public static readonly Guid ARCompressionFixtureEnvironmentalSystem = new Guid(" {642c1926-1e0a-4dd2-8ce3-d97ee76b6376}");

        /// <summary>
        /// contains the last factory selected value for solid sample
        /// </summary>
        public static readonly Guid ArTensionFixtureEnvironmentalSystem = new Guid(" {DD971C4E-DA2D-4F81-A242-387572CF12F0}");

        /// <summary>
        /// contains the last selected value in factory mode for interfacial
        /// </summary>
        public static readonly Guid ARInterfacialEnvironmentalSystem = new Guid(" {4C2755C6-7C74-43dc-A23A-CCFF8568964D}");

        /// <summary>
        /// stores the last selected value for Annular Ring & Plate
        /// </summary>
        public static readonly Guid ARAnnularRingAndPlateEnvironmentalSystem = new Guid(" {30B5D999-0661-4F5A-B161-6A590B09AD05}");

        /// <summary>
        /// stores the last selected value for HSPC
        /// </summary>
        public static readonly Guid ArHspcEnvironmentalSystem = new Guid(" 2bd5c8e0-f1bd-467d-bcbd-ec99419d4720");


        /// <summary>
        /// Contains the value of the SmartSwap state. 1 = Set, 2 = Stored, 3 = Changing, 4 = More Info
        /// </summary> 
        public static readonly Guid ARSmartSwapState = new Guid(" 6FE32A4A-C95D-4e2d-8770-5232865C7C3E");

        /// <summary>
        /// Used in the UHP to standard temperature system and between UHP settings.
        /// </summary>
        public static readonly Guid ARProcedureRampMode = new Guid("450D1720-61BF-4957-983E-F61744727AA5");

        /// <summary>
        /// Used in Thermal Ramp and Temperature steps when user chooses to wait until temperature reached.
        /// </summary>
        public static readonly Guid ARTemperatureWaitTolerance = new Guid(" {04205691-AD07-4674-9B67-B8A6A7773B01}");

        /// <summary>
        /// Used in Thermal Ramp and Temperature steps when user chooses to wait until temperature reached.
        /// </summary>
        public static readonly Guid ARTemperatureWaitDuration = new Guid(" {67F1D6BA-05C5-4b0f-BBAD-61E33603C607}");

        /// <summary>
        /// Used in Thermal Ramp and Temperature steps when user chooses to wait until gap reached.
        /// </summary>
        public static readonly Guid ARGapWaitTolerance = new Guid(" {89FB1129-53A8-456e-9895-BC052F78DD3E}");

        /// <summary>
        /// Used in Thermal Ramp and Temperature steps when user chooses to wait until temperature reached.
        /// </summary>
        public static readonly Guid ARGapWaitDuration = new Guid(" {C862208D-22DD-4bbf-B3B4-B09DB87772EB}");

        /// <summary>
        /// Used in Thermal Ramp and Temperature steps when user chooses to wait until gap reached.
        /// </summary>
        public static readonly Guid AROverrideWaitForGap = new Guid(" {61AFADE4-7D81-479a-B889-F29D9BF3E60E}");

        /// <summary>
        /// Used in flow steps when user chooses to wait until velocity reached.
        /// </summary>
        public static readonly Guid ARVelocityWaitTolerance = new Guid(" {31181B34-4B86-4b6f-A771-4598DA0A101B}");

        /// <summary>
        /// Used in oscillation steps when user chooses to wait until velocity reached.
        /// </summary>
        public static readonly Guid ARVelocityWaitTolerance2 = new Guid(" {31181B34-4B86-4b6f-A771-4598DA0A1012}");

        /// <summary>
        /// Used in flow steps when user chooses when to go to 0 velocity after preshear.
        /// </summary>
        public static readonly Guid ARZeroSpeedAfterPreshear = new Guid(" {FBD66F05-B25E-47bc-BE1F-AC4CD3348DF5}");

        /// <summary>
        /// Used in oscillation steps when user chooses when to go to 0 velocity after preshear.
        /// </summary>
        public static readonly Guid ARZeroSpeedAfterPreshear2 = new Guid(" {FBD66F05-B25E-47bc-BE1F-AC4CD3348DF2}");

        /// <summary>
        /// Used in flow steps when user chooses when to zero NF at the start of the step.
        /// </summary>
        public static readonly Guid ARZeroNormalForceBeforeRun = new Guid(" {04356C65-288A-404b-9382-242066276B4F}");

        /// <summary>
        /// Used in creep steps when user chooses when to zero displacement.
        /// </summary>
        public static readonly Guid ARCreepZeroDisplacement = new Guid(" {3B2436C5-0092-4cbd-97B5-DC43B968A416}");

        /// <summary>
        /// Used in stress relaxation steps when user chooses when to zero displacement.
        /// </summary>
        public static readonly Guid ARStressRelaxationZeroDisplacement = new Guid(" {46CB08E1-AACC-41d8-8864-2814CB4C363B}");

        /// <summary>
        /// Used in extensional steps when user chooses when to zero displacement.
        /// </summary>
        public static readonly Guid ARExtensionalZeroDisplacement = new Guid(" {AD189AFF-60FC-464b-905E-AF8D288A4C29}");

        /// <summary>
        /// Used in flow steps when user chooses at which point to truncate data after a change in shear rate as correction for inertia.
        /// </summary>
        public static readonly Guid ARFlowMinimumVelocity = new Guid(" 50DC337A-E950-4385-A267-06E5318943FE");

        /// <summary>
        /// Used in flow steps when user chooses to collect points at negative shear rate to truncate at some minimum velocity after a change in shear rate.
        /// </summary>
        public static readonly Guid ARFlowCollectNegativeShearRateData = new Guid(" 47C77368-70A5-4c50-9FDC-3ADF6BBD1963");

        /// <summary>
        /// If enabled, the step will generate motor positions continuously instead of reaching one position and continuing onto the next.
        /// Used to cope with not reaching setpoints (e.g. because of transducer saturation)
        /// </summary>
        public static readonly Guid ARFlowCollectAllPoints = new Guid(" B4E14FD0-22D9-49a1-805A-FFF13C3B5249");

        /// <summary>
        /// Used in flow steps to ensure that strain at start of step is zeroed (automatically adjusted if non-0 after run).
        /// </summary>
        public static readonly Guid ARFlowZeroStrainAtStartOfStep = new Guid(" 98BC0016-4C25-46a3-981A-417E204C5F09");

        /// <summary>
        /// Used in flow steps to determine whether inertia correction should be applied.
        /// </summary>
        public static readonly Guid ARFlowInertiaCorrection = new Guid(" F54CE229-9F67-4efa-900C-DEF4561B485C");

        /// <summary>
        /// Contains the value of the tolerance
        /// </summary> 
        public static readonly Guid ARFlowVelocityTolerance = new Guid(" {385217EF-BAFC-4a68-98A2-04B562459EB1}");

        /// <summary>
        /// Contains the value of the tolerance
        /// </summary> 
        public static readonly Guid AROscillationTorqueTolerance = new Guid(" {DAE68E5D-5BDC-47bb-9C70-755249B8C7FB}");

        /// <summary>
        /// Contains the value of the tolerance
        /// </summary> 
        public static readonly Guid AROscillationDisplacementTolerance = new Guid(" {C4976C1B-EB4A-40eb-90E5-3F71DF77152D}");

        /// <summary>
        /// Contains the value of the tolerance
        /// </summary> 
        public static readonly Guid AROscillationVelocityTolerance = new Guid(" {07897DF2-91E0-42f6-85BD-C212633FDD4B}");

        /// <summary>
        /// contains the temperature difference (at which controlled value) event is thrown
        /// </summary>
        public static readonly Guid ARExperimentValueTemperatureTolerance = new Guid(" {D576F323-85E6-4a63-A1B0-37B971394340}");

        /// <summary>
        /// contains the limit applied to the torque
        /// </summary>
        public static readonly Guid ARFlowTorqueLimit = new Guid(" {1222EAE6-4816-4bd5-A42A-4748E91C0D71}");

        /// <summary>
        /// contains the limit applied to the velocity
        /// </summary>
        public static readonly Guid ARFlowVelocityLimit = new Guid(" {DC1601FD-EAA9-4f23-B438-42CC1E9B5F7E}");

        /// <summary>
        /// contains the current limit applied to the torque
        /// </summary>
        public static readonly Guid AROscillationTorqueLimit = new Guid(" {8CC25717-1CEB-4aa8-88D7-A3FAC68C5396}");

        /// <summary>
        /// contains the current limit applied to the displacement
        /// </summary>
        public static readonly Guid AROscillationDisplacementLimit = new Guid(" {5DE64625-4DB3-4a64-8CFC-98C5D5007178}");

        /// <summary>
        /// contains the current limit applied to the phase
        /// </summary>
        public static readonly Guid AROscillationRawPhaseLimit = new Guid(" {A7F20CFF-ABA8-49dd-9A7A-FEC08325AA0B}");

        /// <summary>
        /// Property set to the lowest measurable normal force on the current geometry
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARExperimentNormalForceLimitMin = new Guid(" C6E8993A-1764-48bc-989C-7A9ADED71CDA");

        /// <summary>
        /// Property set to the largest measurable normal force on the current geometry
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARExperimentNormalForceLimitMax = new Guid(" EFA4666E-CC4D-44e0-8BD8-43ABC8002DE0");

        /// <summary>
        /// Zeroes the encodder after a motion has been completed
        /// </summary>
        public static readonly Guid ARExperimentZeroEncoderOnStart = new Guid(" {1D16D4E2-48DE-4CEB-9A29-9C178AFDA189}");

        /// <summary>
        /// contains the maximum time allowed for the measurement of a point (overrides sample time and minimum time taken)
        /// </summary>
        public static readonly Guid ARProcedureMaxPointTime = new Guid(" {E37C57D9-BAB6-4cce-8F3D-C59FA00646D2}");

        /// <summary>
        /// Turns on or off the integer rotation removal algorithm
        /// </summary>
        public static readonly Guid ARProcedureIntegerRotationAveraging = new Guid(" {F4ED5B9A-AD7A-4340-B65C-11BBA7E9C90A}");

        /// <summary>
        /// Delay between the last motor action and the measurement start 
        /// </summary>
        public static readonly Guid ARProcedureDelayBeforeMeasure = new Guid(" {2B7DFD84-4825-47f9-9F0C-8A4A84A7BE3A}");

        /// <summary>
        /// stores the torque delived to the instrument during a step
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARAppliedTorque = new Guid(" {CFAE4B1E-A94D-467f-9F58-6F21E8AAD033}");

        /// <summary>
        /// stores the shear stress delived to the instrument during a step
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARAppliedShearStress = new Guid(" {216B9C28-B2A9-45f4-8A4C-931385D95A04}");

        /// <summary>
        /// stores the angular velocity delived to the instrument during a step
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARAppliedAngularVelocity = new Guid(" {B003C5A0-FFE9-4d1f-81B7-93F9FDE23D92}");

        /// <summary>
        /// stores the shear rate delived to the instrument during a step
        /// </summary>
        [Obsolete("THIS SCALAR DOES NOTHING")]
        public static readonly Guid ARAppliedShearRate = new Guid(" {614E78F7-85C3-43b6-B51A-C1B50D4711D4}");

        /// <summary>
        /// reports the progress of a step when it reaches sampling stage, in time in ms
        /// </summary>
        public static readonly Guid ARSampleTimeLeft = new Guid(" {59C754E6-0379-4de5-85BE-D4D329972B31}");

        /// <summary>
        /// reports the progress of the average shear rate measurement
        /// </summary>
        public static readonly Guid ARMeanShearRate = new Guid(" {BDC32ED5-01FA-4e9a-953F-E4A6689778F8}");

        /// <summary>
        /// reports the progress of the average shear rate measurement from a previous try
        /// </summary>
        public static readonly Guid ARLastMeanShearRate = new Guid(" {3064E464-D24B-4b4e-841B-7BA0BCF464FD}");

        /// <summary>
        /// reports the progress of the average shear stress measurement
        /// </summary>
        public static readonly Guid ARMeanShearStress = new Guid(" {D9FFCA00-0D80-4461-A142-8B50B98DCF52}");

        /// <summary>
        /// reports the progress of the average shear stress measurement from a previous try
        /// </summary>
        public static readonly Guid ARLastMeanShearStress = new Guid(" {C180F0DF-C3D6-4af3-A7DA-EFD2D253A091}");

        /// <summary>
        /// reports the progress of the measurement in percent change
        /// </summary>
        public static readonly Guid ARPercentChange = new Guid(" {3CF833BF-3AED-4f32-9F83-14C6CCB574CB}");

        /// <summary>
        /// stores steady state strain
        /// </summary>
        public static readonly Guid ARSteadyStateStrain = new Guid(" {C54D92F6-23A8-457c-80EB-5AFF250459BC}");

        /// <summary>
        /// reports the time taken to collect the latest data point
        /// </summary>
        public static readonly Guid ARPointTimeTaken = new Guid(" {BAD52690-DA2B-4020-A22F-0AC51C62CC48}");

        /// <summary>
        /// Gap speed that varies based on gap position
        /// </summary>
        public static readonly Guid ARProcedureGapSpeed = new Guid(" {572A6A9E-6630-4276-99EE-1D1CF5699ACA}");

        /// <summary>
        /// Whether the step will stop if displacement exceedds a specific value in Duration Or Distance drop-down list
        /// </summary>
        public static readonly Guid ARProcedureDurationOrDistance = new Guid(" {9EA6DDE5-B16D-47e5-9074-923826B3268D}");

        /// <summary>
        /// Displacement value if displacement is used to terminate the step
        /// </summary>
        public static readonly Guid ARProcedureDistance = new Guid(" {96038CD4-EFD3-4537-8CE7-AC7C895E2E1E}");

        /// <summary>
        /// Turns the gas event on and off
        /// </summary>
        public static readonly Guid ARProcedureEventEnabled = new Guid(" {7BCBBECC-28B7-4b7c-BBE1-71C747C418C1}");

        /// <summary>
        /// Stores the event number
        /// </summary>
        public static readonly Guid ARProcedureEventNumber = new Guid(" {A8ED0826-693C-4cc5-B7ED-2A6FE59E986E}");

        /// <summary>
        /// Stores the synchronize option for light event
        /// </summary> 
        public static readonly Guid ARProcedureEventSynchronize = new Guid(" {96CB668A-9B31-42c6-BE01-45191172FD62}");

        /// <summary>
        /// Additional scalar for showing/hide page controls
        /// </summary> 
        public static readonly Guid ARProcedureEventShowUVSettings = new Guid(" {4ACBCFDF-20C3-4438-AB98-C4F8FFA7ECB3}");

        /// <summary>
        /// Scalar for switching UV Calibration type (Power Level/ Irradiation)
        /// </summary> 
        public static readonly Guid ARProcedureEventUVCalibrationType = new Guid(" {584858D9-ABAE-4640-9339-BADF6A89642A}");

        /// <summary>
        /// The time that sample is to be exposed to the light before other actions will take place.
        /// </summary>
        public static readonly Guid ARProcedureEventDelayTime = new Guid(" {C200C7F9-675B-4856-BBED-403C684A7A5B}");

        /// <summary>
        /// The time that sample is to be exposed to the light, before returning to the following step.
        /// </summary>
        public static readonly Guid ARProcedureEventDuration = new Guid(" {BD90805F-5394-45a9-B19D-ED2DFE57CC68}");

        /// <summary>
        /// Last known value of the gap temperature compensation
        /// </summary>
        public static readonly Guid ARGapTemperatureCompensationPreviousValue = new Guid(" {B99D3030-26EF-42d0-9901-1F3F6F052104}");
        /// <summary>
        /// New holding place for the value of the gap temperature compensation
        /// </summary>
        public static readonly Guid ARGapTemperatureCompensationNewValue = new Guid(" {4E051600-3A84-4699-973B-9D2644D423AD}");

        /// <summary>
        /// Contains the last known regression fit value
        /// </summary>
        public static readonly Guid ARRegressionPreviousValue = new Guid(" {E4C5BF5A-8446-4b37-8F63-054672BAB8E7}");

        /// <summary>
        /// Contains the newest measured regression fit from latest rotational mapping.
        /// </summary>
        public static readonly Guid ARRegressionNewValue = new Guid(" {75464E62-EA0A-4287-9ACA-5283CC343BFA}");

        /// <summary>
        /// Contains the string value of the bob that is fitted for the concentric cylinders product.
        /// </summary>
        public static readonly Guid ARConcentricCylindersBobType = new Guid(" {1B6D8F94-F87B-4238-A0F0-BDCB2B407FEE}");

        /// <summary>
        /// Contains the string value of the bob that is fitted for the Pressure Cell product.
        /// </summary>
        public static readonly Guid ARPressureCellBobType = new Guid(" {9D6146B2-808C-4266-9F84-8BA417EECF22}");

        /// <summary>
        /// Contains the string value for the type of Pressure Cell bob fitted.
        /// </summary>
        public static readonly Guid ARHighSensitivityPressureCellBobType = new Guid(" {70ae0e59-b288-4057-8a17-c19eb458fdf7}");

        /// <summary>
        /// Contains the string value that describes the state of the UHP, either ON or OFF
        /// </summary>
        public static readonly Guid AROvenState = new Guid(" {36735953-d6e0-4d2c-8715-f12cf669126f}");

        /// <summary>
        /// Contains the string value of the bob that is fitted for the UV system
        /// </summary>
        public static readonly Guid ARUVType = new Guid(" {D6E569B1-D03C-42e0-9204-A23D7797F704}");

        /// <summary>
        /// Contains the string value of the firmware version.
        /// </summary>
        public static readonly Guid ARFirmwareVersion = new Guid(" {A76E71B2-CBB3-4163-B1D0-14DC0858DB64}");
        /// <summary>
        /// Touchscreen version of the instrument.
        /// </summary>
        public static readonly Guid ARTouchscreenVersion = new Guid(" 23c35c0e-ecd9-4bc5-b4d4-5e4df81ebc48");
        
        /// <summary>
        /// Contains the string value of the firmware instrument type. This is tied to the firmware version.
        /// </summary>
        public static readonly Guid ARFirmwareInstrumentType = new Guid(" {F1CDBB86-23E5-4e93-BC2F-3009FDF94F4C}");

        /// <summary>
        /// the type of strain variable to be used when measuring extensional values
        /// </summary>
        public static readonly Guid ARProcedureExtensionalVariable = new Guid(" {9C96120F-4AB5-42b8-A820-9B3183B3125A}");

        /// <summary>
        /// property to set oscillation sampling to set time per sample or seconds per sample
        /// </summary>
        public static readonly Guid ARProcedureSamplingRateType = new Guid(" {0AE12DB7-0701-4fcf-90EC-FCBE481162FE}");

        /// <summary>
        /// property to set oscillation sampling to set time per sample or seconds per sample
        /// </summary>
        public static readonly Guid ARProcedureOscillationSamplingRateType = new Guid(" {C9786A16-C4B9-4d5e-B07F-3E7D4A0B7E6E}");

        /// <summary>
        /// the number of seconds which are between the gathering of each sample
        /// </summary>
        /// <remarks>required for control of time per sample</remarks>
        public static readonly Guid ARProcedureSecondsPerSample = new Guid(" {45BC1186-4CFE-4785-8F54-D3AE185B2531}");

        /// <summary>
        /// stores the state of geometry calibration
        /// </summary>
        public static readonly Guid ARGeometryCalibrationState = new Guid(" {4743D08C-429C-447e-B73A-B606AB543C6D}");

        /// <summary>
        /// whether the instrument inertia was calibrated
        /// </summary>
        public static readonly Guid ARInstrumentInertiaCalibrated = new Guid(" {B616002F-6F6E-43af-A4ED-9C45419D7A60}");

        /// <summary>
        /// the last instrument inertia calibration date
        /// </summary>
        public static readonly Guid ARInstrumentInertiaCalibrationDate = new Guid(" {D0402A5A-D5C3-471c-AAE2-EBFB061924E0}");

        /// <summary>
        /// the last instrument inertia calibration date
        /// </summary>
        public static readonly Guid ARGeometryInertiaCalibrationDate = new Guid(" {7D17C3EE-9402-4f57-9F19-7C33AC47FEA2}");

        /// <summary>
        /// the last instrument bearing calibration date
        /// </summary>
        public static readonly Guid ARGeometryBearingFrictionCalibrationDate = new Guid(" {EF145AA9-AEAA-49e7-953D-EF984C6ACD6D}");

        /// <summary>
        /// the last compliance calibration date
        /// </summary>
        public static readonly Guid ARGeometryComplianceCalibrationDate = new Guid(" {102AC2FD-BB9E-4bf2-AA48-3E2E9D13B952}");

        /// <summary>
        /// the last gap temperature compensation calibration date
        /// </summary>
        public static readonly Guid ARGeometryGapTemperatureCompensationCalibrationDate = new Guid(" {50CEC5C5-911A-4b2e-9DF3-AB6F7999F2C5}");

        /// <summary>
        /// the motor mode
        /// </summary>
        public static readonly Guid ARMotorMode = new Guid(" {7057EB16-FA99-4158-ADD8-C59BDC9F3196}");

        /// <summary>
        /// the entered motor mode
        /// </summary>
        public static readonly Guid ARMotorModeEntered = new Guid(" {5FC807FA-41A9-4be9-93CF-5872EF94D0B3}");

        /// <summary>
        /// bearing lock function
        /// </summary>
        public static readonly Guid ARBearingLock = new Guid(" {3C1CA6CB-B981-434c-872D-1833029AB50D}");

        /// <summary>
        /// prompt the user to perform a rotational mapping
        /// </summary>
        public static readonly Guid ARDoPromptRotationalMapping = new Guid(" {24452AC6-9D95-404f-948D-AAC03084F3C7}");

        /// <summary>
        /// UHP Thermal Gradient Calibration
        /// </summary>
        public static readonly Guid ARUHPStartTemperature = new Guid(" {F12CF356-2417-435d-BD75-A8049BEC134F}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPEndTemperature = new Guid(" {1ACA44CD-1762-4e97-AC89-5EB6C8DD2310}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPNumberOfPoints = new Guid(" {8F052220-A20A-4f13-9D8E-067B76906A7C}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPInitialEquilibrationTime = new Guid(" {49D9A6FD-D5EF-4a88-9991-0C6C10A6EFDC}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPAdjustEquilibrationTime = new Guid(" {531F26AC-747B-4734-8CEB-B503A80B432F}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPAverageTime = new Guid(" {D210A1C5-360C-4c23-ADB7-12CD368A996B}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPAverageStableTolerance = new Guid(" {E740E560-B06C-4727-8C92-FD68F3ABC636}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPGradientZeroTolerance = new Guid(" {F30E3234-24E9-402c-BD95-5C5D9D9441E9}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPGradientScaleFactor = new Guid(" {DC35CBFB-F6FD-46cc-BBC1-9E5098C44E0F}");

        /// <summary>
        /// UHP Thermal Gradient Calibration.
        /// </summary>
        public static readonly Guid ARUHPAverageError = new Guid(" {9A349FBD-8B93-4cc7-A273-D978B9AB2170}");

        /// <summary>
        /// UHP Thermal Gradient Calibration
        /// </summary>
        public static readonly Guid ARUHPPeakError = new Guid(" {FA775224-304D-4531-B4A6-48D066D6D336}");

        /// <summary>
        /// Hot Stage Thermal Gradient Calibration
        /// </summary>
        public static readonly Guid ARAverageError = new Guid(" {6D5EA34F-234E-44a0-868A-EFA77C35E5DD}");

        /// <summary>
        /// Hot Stage Thermal Gradient Calibration
        /// </summary>
        public static readonly Guid ARPeakError = new Guid(" {C0E14C29-C5A4-4775-A532-EFD2E50BD3AD}");

        /// <summary>
        /// UV Calibration
        /// </summary>
        public static readonly Guid ARUVCalibrationPowerLevel = new Guid(" {8FD7F73F-DF16-47f3-9F3D-D8CA42B7C1FD}");

        /// <summary>
        /// UV Calibration
        /// </summary>
        public static readonly Guid ARUVCalibrationIrradiation = new Guid(" {4EC2417E-B59F-4746-906A-EA7657FC73A3}");

        /// <summary>
        /// UV Calibration
        /// </summary>
        public static readonly Guid ARUVCalibration = new Guid(" {06F43703-1250-4089-A6F1-670333009105}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltStartTemperature = new Guid(" {B50E1135-8BC4-4d67-99C3-DCA608F2F629}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltTemperatureStep = new Guid(" {E74057DD-0184-40a2-9AA0-6836D5B6BF79}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltNumberOfPoints = new Guid(" {5D26EB09-F35E-4b2c-8EED-BC93747F9FE8}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltThermistorA0 = new Guid(" {1B5FDA78-791A-4802-9A8F-B9D3172B0FC6}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltThermistorA1 = new Guid(" {D251A75E-41A5-45fd-8B51-B8C3C671F5BA}");

        /// <summary>
        /// Auto Asphalt
        /// </summary>
        public static readonly Guid ARAutoAsphaltThermistorA2 = new Guid(" {236F547E-B4D1-419a-B25D-F10E1723E23A}");

        /// <summary>
        /// Light control
        /// </summary>
        public static readonly Guid ARPeripheralLight = new Guid(" {DCD20037-67A5-431c-A5F7-09157C8B508F}");

        /// <summary>
        /// Light control
        /// </summary>
        public static readonly Guid ARPeripheralLightCmd = new Guid(" {EA13C844-2178-49c0-82CD-6BFDE7285863}");

        /// <summary>
        /// Used to send the calibration progress
        /// </summary>
        public static readonly Guid ARCalibrationProgress = new Guid(" {8BCB7B63-9841-43fc-BF75-2BB5404EA1E5}");

        /// <summary>
        /// the MAC of the Ethernet chip in the instrument
        /// </summary>
        public static readonly Guid ARMACAddress = new Guid(" {1F0B8BE7-3E19-4819-9F39-2C6B73F1864D}");

        /// <summary>
        /// Whether to get the Ethernet addresses dynamically or statically
        /// </summary>
        public static readonly Guid ARNetworkAddressType = new Guid(" {2DEF1D65-3D48-4218-B76A-AE261898DBC5}");

        /// <summary>
        /// Instrument IP address
        /// </summary>
        public static readonly Guid ARIPAddress = new Guid(" {BF8917F7-9CB0-4358-A5EC-0B9DC20B52AE}");

        /// <summary>
        /// Instrument subnet mask
        /// </summary>
        public static readonly Guid ARSubnetMask = new Guid(" {2A6AAC53-6FE7-452b-9494-86CE891B7C6A}");

        /// <summary>
        /// Instrument DNS IP address
        /// </summary>
        public static readonly Guid ARDNSAddress = new Guid(" {177B6D70-0862-4ac9-B62B-35C76F76EC53}");

        /// <summary>
        /// Instrument IP address
        /// </summary>
        public static readonly Guid ARGatewayAddress = new Guid(" {F3500F0D-AB56-42a8-BE02-B773007AD37F}");

        /// <summary>
        /// IP address of the instrument (determined dynamically)
        /// </summary>
        public static readonly Guid ARCurrentIPAddress = new Guid(" {F2A35AF1-91D2-4b6c-816A-3F67AD7B9D73}");

        /// <summary>
        /// Instrument subnet mask
        /// </summary>
        public static readonly Guid ARCurrentSubnetMask = new Guid(" {8D1D88A6-9A7A-41bc-A344-EC12B5BA2E31}");

        /// <summary>
        /// Instrument DNS Address (determined dynamically)
        /// </summary>
        public static readonly Guid ARCurrentDNSAddress = new Guid(" {D3ACCF8A-FA1D-4906-A355-1C7719F84D07}");

        /// <summary>
        /// Instrument gateway
        /// </summary>
        public static readonly Guid ARCurrentGatewayAddress = new Guid(" {8AA2E0BA-4245-47e3-A4C5-DEBC783B3B95}");

        /// <summary>
        /// contains the temperature system lower temperature limit
        /// </summary>
        public static readonly Guid ARMinTemperature = new Guid(" {F4A6B49E-3798-4408-B33F-B6F1CFC2F993}");

        /// <summary>
        /// contains the temperature system upper temperature limit
        /// </summary>
        public static readonly Guid ARMaxTemperature = new Guid(" {C6396316-7907-45d1-A4B2-3AD0DBD81A67}");

        /// <summary>
        /// provides an information string about the temperature range
        /// </summary>
        public static readonly Guid ARTemperatureRangeInfo = new Guid(" {8DAB2480-5D12-47c9-8CDA-D0C8204A2DAD}");

        /// <summary>
        /// describes the behaviour of the instrument when the gap is to low
        /// </summary>
        public static readonly Guid ARGapHandling = new Guid(" {298EF8FC-95B8-4d2c-9D78-836ED1DFA157}");

        /// <summary>
        /// modifies the settings depending on whether the geometry can control normal force or not
        /// </summary>
        public static readonly Guid ARProcedureSupportsNormalForce = new Guid(" {4D76C44D-6399-46f4-BD50-2C1C7696B207}");

        /// <summary>
        /// stores the list of the selected variables for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOscTerminationVariables = new Guid(" {51F3F04D-2607-41cc-930A-6FAD12BA64F0}");

        /// <summary>
        /// contains a single variable for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOscTerminationVariable = new Guid(" {0AA5B2B2-2CF3-4ffb-8541-AD319D7B8163}");

        /// <summary>
        /// stores the list of the selected variables for the oscillation equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOscEquilibriumVariables = new Guid(" {A67E46F6-5256-4bd7-82A0-9A0E1C07277E}");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureOscEquilibriumVariable = new Guid(" {26735622-CA85-4e4a-90D6-C04C7ECF9B7F}");

        /// <summary>
        /// A collection of repeat scalars for the oscillation step
        /// </summary> 
        public static readonly Guid ARProcedureOscRepeatScalars = new Guid(" {C8766DDA-B79E-45C6-B082-16B0238143BE}");

        /// <summary>
        /// A collection of repeat scalars for the oscillation step
        /// </summary> 
        public static readonly Guid ARProcedureOscRepeatScalarsNoTemperature = new Guid(" {4A883979-4193-46EB-A2CC-E8D32136F13F}");

        /// <summary>
        /// Collection of repeat scalars for an oscillation amplitude sweep. It sits alongside the
        /// other oscillation repeat-scalar sets.
        /// </summary>
        public static readonly Guid ARProcedureOscRepeatScalarsAmplitudeSweep = new Guid(" {AE8B5FC4-31BA-4955-9B73-598C9C6E3718}");

        /// <summary>
        /// Collection of repeat scalars for an oscillation step, without the frequency entry.
        /// </summary>
        public static readonly Guid ARProcedureOscRepeatScalarsNoFrequency = new Guid(" {C293FA42-57F5-4CB7-923A-42B8DC61B06A}");

        /// <summary>
        /// Id of a single repeat scalar, used within the repeat-scalar collections.
        /// </summary>
        public static readonly Guid ARProcedureRepeatScalarId = new Guid(" {14D4BBED-B857-4841-89A3-1DD9AB839119}");

        /// <summary>
        /// stores the list of the selected variables for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSP2DTerminationVariables = new Guid("8e378758-6677-451a-9018-7fd1f9fb867e");

        /// <summary>
        /// contains a single variable for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSP2DTerminationVariable = new Guid("22db1992-0c76-4163-8d22-3c1b53435894");

        /// <summary>
        /// stores the list of the selected variables for the oscillation equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSP2DEquilibriumVariables = new Guid("542aa4ba-d30d-46fa-a3e1-f182f5f4d64f");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureOSP2DEquilibriumVariable = new Guid("4e7b3a9c-d222-43c3-9d26-0b9195295716");

        /// <summary>
        /// stores the list of the selected variables for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSPFlowTerminationVariables = new Guid("afd5a6fa-5c45-4c0c-b94f-0edc50dea3eb");

        /// <summary>
        /// contains a single variable for the oscillation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSPFlowTerminationVariable = new Guid("936b24aa-584b-4a1a-93bc-548c9e3c083d");

        /// <summary>
        /// stores the list of the selected variables for the oscillation equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureOSPFlowEquilibriumVariables = new Guid("bb14dae0-a8c1-4384-ac09-951b9b1ff859");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureOSPFlowEquilibriumVariable = new Guid("68a2c409-0c7e-4d1f-aa92-c0fbd1192c95");

        /// <summary>
        /// stores the list of the selected variables for the flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureFlowTerminationVariables = new Guid(" {DC9156FC-5A9C-4383-83B5-F9C54E8AD097}");

        /// <summary>
        /// contains a single variable for the Flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureFlowTerminationVariable = new Guid(" {DBDB913D-DD41-45e7-BB0E-4A67580B91B6}");

        /// <summary>
        /// stores the list of the selected variables for the Flow equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureFlowEquilibriumVariables = new Guid(" {B619BC5E-C305-4d35-A04E-085B0813F60C}");

        /// <summary>
        /// contains a single variable for the Flow equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureFlowEquilibriumVariable = new Guid(" {5E5E6C95-CB8F-4031-92B4-DD6935091FDD}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureFlowRepeatScalars = new Guid(" {BCCF76AB-8D75-4303-8349-43522BD6815C}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureFlowRepeatScalarsNoTemperature = new Guid(" {AADC98CF-AB6F-47A6-813C-1CC872ABE184}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureFlowRepeatScalarsAmplitude = new Guid(" {5E9E8F73-D6E5-4846-8B1D-1E1770658524}");

        /// <summary>
        /// stores the list of the selected variables for the Step termination tester
        /// </summary>
        public static readonly Guid ARProcedureStepTerminationVariables = new Guid(" {E23A314C-6723-4d53-9490-C18F15B1BF55}");

        /// <summary>
        /// contains a single variable for the Step termination tester
        /// </summary>
        public static readonly Guid ARProcedureStepTerminationVariable = new Guid(" {5DB0E46C-E156-4961-BF80-B3F19CEA30BF}");

        /// <summary>
        /// stores the list of the selected variables for the Step equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureStepEquilibriumVariables = new Guid(" {3FEC6979-8364-488b-9A5E-6874CD5D003F}");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureStepEquilibriumVariable = new Guid(" {BAFFB839-4ABC-4f0c-AF61-3BB40F213D19}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureCreepRepeatScalars = new Guid("F8E793DD-017F-4DB3-AE66-AE8C0FB2242A");
       
        /// <summary>
        /// Collection of repeat scalars for the stress relaxation step.
        /// </summary>
        public static readonly Guid ARProcedureStressRelaxationRepeatScalars = new Guid("17138A86-5720-45A8-A1AA-41D7D813A4C7");

        /// <summary>
        /// Collection of repeat scalars for the stress growth step.
        /// </summary>
        public static readonly Guid ARProcedureStressGrowthRepeatScalars = new Guid("36AE4123-FF55-4D3B-BBDD-457F6270E737");

        /// <summary>
        /// stores the list of the selected variables for the flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureAxialTerminationVariables = new Guid(" {948B135F-8FD9-42fe-B3AB-D587F763FED2}");

        /// <summary>
        /// contains a single variable for the Flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureAxialTerminationVariable = new Guid(" {CD69539E-7A88-4b25-AD08-13838109F3B1}");

        /// <summary>
        /// stores the list of the selected variables for the Flow equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureAxialEquilibriumVariables = new Guid(" {0AC28807-A05F-4564-B517-06D9BEB6A099}");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureAxialEquilibriumVariable = new Guid(" {0B51764C-CC4F-4f9f-A41A-DBCF24BAAA4F}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureAxialRepeatScalars = new Guid("40979321-E9F2-4C7A-9E2A-770C3CC3F283");

        /// <summary>
        /// stores the list of the selected variables for the flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureExtensionalTerminationVariables = new Guid(" {4ABEBB8B-FF6B-46a8-A4B5-32EED1AC9C51}");

        /// <summary>
        /// contains a single variable for the Flow termination tester
        /// </summary>
        public static readonly Guid ARProcedureExtensionalTerminationVariable = new Guid(" {CB86A2F1-F672-4c43-AEB8-53BC3C6B5F86}");

        /// <summary>
        /// stores the list of the selected variables for the Flow equilibriation termination tester
        /// </summary>
        public static readonly Guid ARProcedureExtensionalEquilibriumVariables = new Guid(" {278861C1-5083-4356-8F2B-D4EC6B5C6FCF}");

        /// <summary>
        /// contains a single variable for the equilibriation tester
        /// </summary>
        public static readonly Guid ARProcedureExtensionalEquilibriumVariable = new Guid(" {C3E85773-2615-4c57-B803-11A2A918D9EC}");

        /// <summary>
        /// A collection of repeat scalars for the Flow step
        /// </summary> 
        public static readonly Guid ARProcedureExtensionalRepeatScalars = new Guid(" {3E8CB847-E899-4945-8FE9-1C45C2C20E27}");

        /// <summary>
        /// If true the temperature from the previous step will be used.
        /// </summary>
        public static readonly Guid ARProcedureInheritTemperature = new Guid(" {AA14A3A7-A2CC-4DAF-BD7D-0519824DAD5D}");

        /// <summary>
        /// Whether to show bearing friction metrics in the bearing friction docoumentation
        /// </summary>
        public static readonly Guid ARShowBearingFriction = new Guid(" {E5B137DF-D5FD-4B76-8CEE-78B211B8B49A}");

        /// <summary>
        /// Whether to show spacer metrics in the geometry documentation.
        /// </summary>
        public static readonly Guid ARShowGeometrySpacer = new Guid(" {771C4595-D03A-4020-AD62-8A375B0C9AEF}");

        /// <summary>
        /// Axial oscillation parallel plate clamp faces
        /// </summary> 
        public static readonly Guid ARGeometryClampFace = new Guid(" {057C1BF0-0395-4EA2-9538-674503638A5D}");

        /// <summary>
        /// Axial oscillation parallel plate spacer
        /// </summary>
        public static readonly Guid ARGeometrySpacer = new Guid(" {79ECA02D-963C-44AA-B619-3A53AEFDEA3B}");

        /// <summary>
        /// Whether the geometry supports only Bicone vane. If true other vanes will be greyed out.
        /// </summary>
        public static readonly Guid SupportsOnlyBicone = new Guid(" {E3E1DEF7-E12A-4121-A959-382377888B1C}");

        /// <summary>
        /// Whether the geometry supports only DIN vane. If true other vanes will be greyed out.
        /// </summary>
        public static readonly Guid SupportsOnlyDin = new Guid(" {9744E5B0-E552-4C3A-B973-12F087A6D5EC}");

        #region Torque calibration
        /// <summary>
        /// The Inertia of the torque calibration certified weight
        /// </summary>
        public static readonly Guid ARTorqueCalibrationCertifiedInertia = new Guid(" {44326A56-9AB1-47FE-A6B2-A7B5931EFDC1}");

        /// <summary>
        /// The inertia of the instrument
        /// </summary>
        public static readonly Guid ARTorqueCalibrationInstrumentInertia = new Guid(" {21A9C717-E558-45F9-ACA6-597B1802EEB3}");

        /// <summary>
        /// The inertia of the perpendicular fixture
        /// </summary>
        public static readonly Guid ARTorqueCalibrationFixtureInertia = new Guid(" {8CDDE428-DB71-4A37-BBFF-BDB4ED9D829A}");

        /// <summary>
        /// The resulting calibration value
        /// </summary>
        public static readonly Guid ARTorqueCalibrationValue = new Guid(" {639E2095-C06E-4494-BA2E-9A347FB938E9}");

        /// <summary>
        /// The resulting calibration error
        /// </summary>
        public static readonly Guid ARTorqueCalibrationErrorValue = new Guid(" {0B0499DE-F458-4B88-B7A1-B2C7E3A6187C}");
        #endregion

        #region Bearing friction test
        /// <summary>
        /// Whether only a speed sweep is required to perform the test
        /// </summary>
        public static readonly Guid ARBearingTestResidualsRequired = new Guid(" {FB575C41-1879-4C79-8204-6C35CBB2F4FF}");

        /// <summary>
        /// Whether the bearing friction correction is enabled - used inside the input mask
        /// </summary>
        public static readonly Guid ARBearingTestFrictionCorrectionEnabled = new Guid(" {ABDE0BEB-7468-4903-808A-1E06CB3EC99D}");
        #endregion

        #region UI elements state mamagament
        /// <summary>
        /// Stores the enabled or disabled state of the temperature panel
        /// </summary>
        public static readonly Guid ARTemperaturePanelStatus = new Guid(" {1B4C3D19-A6D8-4085-AB32-7BFCC76A5F1E}");

        /// <summary>
        /// The display friendly name for the currently connected shliding plate system
        /// </summary>
        public static readonly Guid ARTemperatureSystemDisplayName = new Guid(" {e2cef9ca-9a16-48c0-b182-163df267635b}");
        #endregion

        #region DEA

        /// <summary>
        /// stores the list of the selected variables for the dielectric termination tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricTerminationVariables = new Guid("63B356DC-C55A-4139-A599-567F645BE0FE");

        /// <summary>
        /// contains a single variable for the dielectric termination tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricTerminationVariable = new Guid(" {974864E6-F44D-4EE5-97F8-5870C23CDDFC}");

        /// <summary>
        /// stores the list of the selected variables for the dielectric equilibration tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricEquilibriumVariables = new Guid(" {E4EB0571-4010-46F3-BDBD-A9883DBDA013}");

        /// <summary>
        /// contains a single variable for the dielectric equilibration tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricEquilibriumVariable = new Guid(" {7083A8C9-02F0-49CA-9FD9-93AD5A67125C}");

        /// <summary>
        /// A collection of repeat scalars for the flow dielectric step
        /// </summary>
        public static readonly Guid ARProcedureDielectricRepeatScalars = new Guid("{8C2279B7-60F2-4936-B551-0341D837532E}");

        /// <summary>
        /// stores the list of the selected variables for the dma dielectric termination tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricDmaTerminationVariables = new Guid("{0ED0EC35-9934-4AAF-A71F-85CC3E89BC5F}");

        /// <summary>
        /// contains a single variable for the dielectric termination tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricDmaTerminationVariable = new Guid(" {E61AFA2F-8CE9-48E8-B97E-71491962FB5D}");

        /// <summary>
        /// stores the list of the selected variables for the dma dielectric equilibration tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricDmaEquilibriumVariables = new Guid(" {433EDCF1-FC04-41D3-8637-14A640F3F05B}");

        /// <summary>
        /// contains a single variable for the dielectric equilibration tester
        /// </summary>
        public static readonly Guid ARProcedureDielectricDmaEquilibriumVariable = new Guid(" {9C8A141F-B696-4FF5-8405-47B95A188AAD}");

        /// <summary>
        /// A collection of repeat scalars for the dma dielectric step
        /// </summary>
        public static readonly Guid ARProcedureDielectricDmaRepeatScalars = new Guid("{F979C415-1FD5-4340-826D-C95D87969761}");

        /// <summary>
        /// Type of the connected dielectric device.
        /// </summary>
        public static readonly Guid ARDielectricDeviceType = new Guid("{17D10F2E-ECEE-42BA-BEF5-21760B664A11}");

        /// <summary>
        /// Serial number of the connected dielectric device.
        /// </summary>
        public static readonly Guid ARDielectricDeviceSerialNumber = new Guid("{74581813-5D94-4739-BEC0-C4F0F140F84A}");
        #endregion

        #region EHC

        /// <summary>
        /// Last selected electro rheology connection type from the user
        /// </summary>
        public static readonly Guid ArElectroRheologyConnectionType = new Guid(" {295A7691-ECC7-49E6-8A8E-5F147AE4B5D3}");

        /// <summary>
        /// Friendly name of the connected electro rheology accessory
        /// </summary>
        public static readonly Guid ArElectroRheologyConnectionTypeDisplay = new Guid(" {6AA5631C-AC83-4771-A1CE-85949EABD6BA}");

        /// <summary>
        /// Status of the connected electro rheology accessory, alongside its connection type and
        /// display name.
        /// </summary>
        public static readonly Guid ArElectroRheologyStatus = new Guid(" {6BBCFDCE-54A2-4CC5-9378-ABE7D8CD572F}");

        #endregion

        #region Flow
        /// <summary>
        /// Where to terminate the step
        /// </summary>
        public static readonly Guid ArProcedureFlowEndOfStep = new Guid(" {9C2E4BBB-A8B6-4CE4-9D91-BC628E4D68EF}");
        #endregion

        #region UHP calibration results

        /// <summary>
        /// Date of the last UHP zero heat flow calibration.
        /// </summary>
        public static readonly Guid ArUhpZeroHeatFlowCalibrationDate = new Guid(" {156E5F37-7F72-4A3E-BBEB-A0690A3D95D3}");

        #endregion

        #region Auto Asphalt calibration results

        /// <summary>
        /// Date of the last Auto Asphalt calibration.
        /// </summary>
        public static readonly Guid ArAutoAsphaltCalibrationDate = new Guid(" {8C3E83B8-8391-4E07-AE69-DF4B294307E0}");

        #endregion

        /// <summary>
        /// Auto Asphalt text shown before the ramp.
        /// </summary>
        public static readonly Guid ArAutoAsphaltPreRampText2 = new Guid(" {8F59E9D9-C5EF-40DC-97C3-F52E58FC66C8}");

        /// <summary>
        /// Boolean that will determine whether to display a warning when a certain calibration comparison fails.
        /// </summary> 
        public static readonly Guid ArCalibrationWarning = new Guid(" {066CB139-D87A-4DB8-BBBD-366E435AB582}");

        #region ARES-G2 clamps

        /// <summary>
        /// Bending type for the mixed clamp.
        /// </summary>
        public static readonly Guid ArMixedClampBendingType = new Guid(" {710D9D30-09E6-4047-BF29-669937F531E6}");

        /// <summary>
        /// Frame used for free bending.
        /// </summary>
        public static readonly Guid ArFreeBendingFrame = new Guid(" {152974EE-95C9-4CE1-A269-1BF745D30269}");

        /// <summary>
        /// Clamp used for free bending.
        /// </summary>
        public static readonly Guid ArFreeBendingClamp = new Guid(" {170ADDF2-AF70-4971-9E25-6F1BC92490FF}");

        /// <summary>
        /// Bending type for clamped bending.
        /// </summary>
        public static readonly Guid ArClampedBendingType = new Guid(" {4048A182-E7E8-440E-971B-25D754C04B17}");

        /// <summary>
        /// Frame used for clamped bending.
        /// </summary>
        public static readonly Guid ArClampedBendingFrame = new Guid(" {76CD8000-27DC-457A-B190-00914C942D88}");

        /// <summary>
        /// Clamp used for clamped bending.
        /// </summary>
        public static readonly Guid ArClampedBendingClamp = new Guid(" {73827FC5-6569-49BD-BB44-238C3419DBC8}");

        /// <summary>
        /// Clamp size for clamped bending.
        /// </summary>
        public static readonly Guid ArClampedBendingClampSize = new Guid(" {D145B1E1-006D-462F-B479-5FFD5790F3DA}");

        /// <summary>
        /// Clamp size for free bending.
        /// </summary>
        public static readonly Guid ArFreeBendingClampSize = new Guid(" {766F0029-C006-4376-81CF-5B53FA012A91}");

        #endregion

        #region EXP scalars

        /// <summary>
        /// Oscillatory axial displacement of a step.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialDisplacement = new Guid(" {28EC2B7E-7DB8-46F5-A67A-DAA13E9D34B9}");

        /// <summary>
        /// End oscillatory axial displacement, paired with the start value for a sweep.
        /// </summary>
        public static readonly Guid ArProcedureEndOscillatoryAxialDisplacement = new Guid(" {8F3B311D-7D5E-44DD-9678-0A69D0C7F278}");

        /// <summary>
        /// Discrete list of oscillatory axial displacements.
        /// </summary>
        public static readonly Guid ArProcedureDiscreteOscillatoryAxialDisplacements = new Guid(" {FADFE082-A711-46C7-B97F-B86C3C4BB51A}");

        /// <summary>
        /// Increment between oscillatory axial displacements.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialDisplacementIncrement = new Guid(" {67081ECA-253E-4E10-8ED0-B98DA6095179}");

        /// <summary>
        /// Oscillatory axial strain of a step.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialStrain = new Guid(" {8E200D92-C948-4004-B2F1-F973FC7F0175}");

        /// <summary>
        /// Oscillatory axial strain as a percentage.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialStrainPercent = new Guid(" {4F630597-7A82-47E3-B283-2CF2D2A0BEE4}");

        /// <summary>
        /// End oscillatory axial strain.
        /// </summary>
        public static readonly Guid ArProcedureEndOscillatoryAxialStrain = new Guid(" {6CF44FC4-E38B-4122-A014-B1E33A887999}");

        /// <summary>
        /// End oscillatory axial strain as a percentage.
        /// </summary>
        public static readonly Guid ArProcedureEndOscillatoryAxialStrainPercent = new Guid(" {B679F26D-3F7E-49B5-BA40-CD6D25178E3B}");

        /// <summary>
        /// Discrete list of oscillatory axial strains.
        /// </summary>
        public static readonly Guid ArProcedureDiscreteOscillatoryAxialStrains = new Guid(" {F7E1DA60-CBD8-4A93-A4F1-56BF0C125E94}");

        /// <summary>
        /// Discrete list of oscillatory axial strains as percentages.
        /// </summary>
        public static readonly Guid ArProcedureDiscreteOscillatoryAxialStrainPercents = new Guid(" {7C0345D2-B0E6-448F-B31C-E678E1737158}");

        /// <summary>
        /// Increment between oscillatory axial strains.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialStrainIncrement = new Guid(" {9B12BC4F-11FB-4B7B-8CF8-E04898B6879D}");

        /// <summary>
        /// Increment between oscillatory axial strain percentages.
        /// </summary>
        public static readonly Guid ArProcedureOscillatoryAxialStrainPercentIncrement = new Guid(" {52E93E6D-9013-48D2-98EC-F222DE2E2F7E}");

        /// <summary>
        /// Date of the last axial mapping, the axial counterpart of ARRotationalMappingLastDate.
        /// </summary>
        public static readonly Guid ARAxialMappingLastDate = new Guid(" {CB62A108-2715-4767-A5A8-0CE3D3F6C4D9}");

        /// <summary>
        /// Geometry used in the last axial mapping.
        /// </summary>
        public static readonly Guid ARAxialMappingLastGeometry = new Guid(" {4D46BB2B-1154-4294-8427-56FFF4AB4B43}");

        /// <summary>
        /// Whether the axial mapping has been done.
        /// </summary>
        public static readonly Guid ARAxialMappingDone = new Guid(" {834219D1-2495-4ACD-987C-64E570329116}");

        /// <summary>
        /// Auto strain mode of a step.
        /// </summary>
        public static readonly Guid ArProcedureAutoStrainMode = new Guid(" {42CF12C7-85FB-4654-8581-D04AC1E7DA75}");

        /// <summary>
        /// Lower stress bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMinStress = new Guid(" {BD01DF30-87E6-4371-B9FC-0AE461A61CBE}");

        /// <summary>
        /// Upper stress bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMaxStress = new Guid(" {AAB9B477-1CD9-40ED-9FA1-5DDF79CA766A}");

        /// <summary>
        /// Lower displacement bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMinDisplacement = new Guid(" {DAAE03C2-2A19-47E3-8663-5022A3369476}");

        /// <summary>
        /// Upper displacement bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMaxDisplacement = new Guid(" {0ABFAE1B-83BE-45DD-9C02-C25AD491A5BB}");

        /// <summary>
        /// Auto strain adjustment of a step.
        /// </summary>
        public static readonly Guid ArProcedureAutoStrainAdjust = new Guid(" {150D27F4-4F19-4933-9C58-1B2CF72CA3F5}");

        /// <summary>
        /// Lower strain bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMinStrain = new Guid(" {1246DD9B-DC20-4558-B40C-2F03FF444475}");

        /// <summary>
        /// Upper strain bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMaxStrain = new Guid(" {8739CEE4-58E2-4212-BBCE-65D065EE4573}");

        /// <summary>
        /// Lower strain percentage bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMinStrainPercent = new Guid(" {6BDA0B15-B277-422C-A70D-CE7ED1940976}");

        /// <summary>
        /// Upper strain percentage bound for auto strain.
        /// </summary>
        public static readonly Guid ArProcedureMaxStrainPercent = new Guid(" {BE44EC64-F0B2-41DA-B9F4-79C4EF4184A1}");

        #endregion

        #region EMR

        /// <summary>
        /// Last selected magneto rheology connection type, mirroring
        /// ArElectroRheologyConnectionType.
        /// </summary>
        public static readonly Guid ArMagnetoRheologyConnectionType = new Guid(" {EC08F0FC-AE06-4E4B-897B-44029FF4E6F8}");

        /// <summary>
        /// Friendly name of the connected magneto rheology accessory.
        /// </summary>
        public static readonly Guid ArMagnetoRheologyConnectionTypeDisplay = new Guid(" {22612765-EB51-4DC1-8393-A8A7182C0CDA}");

        /// <summary>
        /// Status of the connected magneto rheology accessory.
        /// </summary>
        public static readonly Guid ArMagnetoRheologyStatus = new Guid(" {0F75544E-5005-4F70-8CE9-33B710DF4074}");

        /// <summary>
        /// Magneto rheology test type of a step.
        /// </summary>
        public static readonly Guid ArProcedureMRTestType = new Guid(" {92B898E3-0DD7-4696-B96D-7989179C04FC}");

        /// <summary>
        /// Magneto rheology field of a step.
        /// </summary>
        public static readonly Guid ArProcedureMRField = new Guid(" {5494B2BC-DC7A-426C-AEAE-BB1641E71C13}");

        /// <summary>
        /// End magneto rheology field, paired with ArProcedureMRField.
        /// </summary>
        public static readonly Guid ArProcedureMREndField = new Guid(" {8C65D076-C006-44AF-B359-DA8ED668546D}");

        /// <summary>
        /// Magneto rheology AC field of a step.
        /// </summary>
        public static readonly Guid ArProcedureMRACField = new Guid(" {8E63ACCD-A636-4552-AC10-8F2798BD64BA}");

        /// <summary>
        /// End magneto rheology AC field.
        /// </summary>
        public static readonly Guid ArProcedureMREndACField = new Guid(" {0C377568-6FBB-443F-AE01-AD64CD280070}");

        /// <summary>
        /// End field for a magneto rheology burst.
        /// </summary>
        public static readonly Guid ArProcedureMRBurstEndField = new Guid(" {EF2A5C66-39FC-4257-AFA5-A479E1AC9AEC}");

        /// <summary>
        /// Magneto rheology frequency of a step.
        /// </summary>
        public static readonly Guid ArProcedureMRFrequency = new Guid(" {E312F450-1985-42E1-A95F-5DDE9E2B9B4D}");

        /// <summary>
        /// End magneto rheology frequency.
        /// </summary>
        public static readonly Guid ArProcedureMREndFrequency = new Guid(" {0AFEBC14-3CDF-41EB-BDEA-2606ED3DB507}");

        /// <summary>
        /// Certified mass used in axial force calibration.
        /// </summary>
        public static readonly Guid ArAxialForceCalibrationCertifiedMass = new Guid(" {E4C12CDE-C6DA-45DE-82E4-470D540F0E37}");

        /// <summary>
        /// First normal force reading of the axial force calibration.
        /// </summary>
        public static readonly Guid ArAxialForceCalibrationNormalForce1 = new Guid(" {96C186D2-C7A7-4092-B47F-C053FA37F409}");

        /// <summary>
        /// Second normal force reading of the axial force calibration.
        /// </summary>
        public static readonly Guid ArAxialForceCalibrationNormalForce2 = new Guid(" {54220543-F97C-4835-8D82-CD8FF5BA9C76}");

        /// <summary>
        /// Resulting axial force calibration value.
        /// </summary>
        public static readonly Guid ArAxialForceCalibrationValue = new Guid(" {32AB5F1A-3405-4623-B534-EBF581419D3A}");

        /// <summary>
        /// Magneto rheology demagnetization setting of a step.
        /// </summary>
        public static readonly Guid ArProcedureMRDemagnetization = new Guid(" {ACD75D31-9518-42E2-87C0-8CA31EAECD7E}");

        /// <summary>
        /// Whether the step unlocks the bearing.
        /// </summary>
        public static readonly Guid ArProcedureUnlockBearing = new Guid(" {E2035702-735C-429B-BE5F-043BDEDA7B84}");

        #endregion

        #region Microscopy

        /// <summary>
        /// Microscope configuration. The microscope ids have no leading space or braces, and the
        /// Guid parser accepts both forms equally.
        /// </summary>
        public static readonly Guid ArMicroscopeConfiguration = new Guid("45AD2F03-09B9-402C-B059-842BA240C628");

        /// <summary>
        /// Whether microscope illumination is available.
        /// </summary>
        public static readonly Guid ArMicroscopeIlluminationAvailable = new Guid("CBD87612-023F-45CD-8E2E-5B976C6854FD");

        /// <summary>
        /// Whether microscope piezo positioning is available.
        /// </summary>
        public static readonly Guid ArMicroscopePiezoPositionAvailable = new Guid("7717475E-BF25-4026-9738-21A6EF6FDF0D");

        /// <summary>
        /// Whether microscope counter rotation is available.
        /// </summary>
        public static readonly Guid ArMicroscopeCounterRotationAvailable = new Guid("6647B078-F190-4950-9868-4DE26D84E2B0");

        /// <summary>
        /// Whether a microscope camera is available.
        /// </summary>
        public static readonly Guid ArMicroscopeCameraAvailable = new Guid("A7C04C00-A98E-4BA8-B9CA-E738C017C9EF");

        /// <summary>
        /// Microscope illumination.
        /// </summary>
        public static readonly Guid ArMicroscopeIllumination = new Guid("BFD10568-4867-4D3A-A8C2-A41F50805A40");

        /// <summary>
        /// Whether microscope illumination is on.
        /// </summary>
        public static readonly Guid ArMicroscopeIlluminationOn = new Guid("3EAB9C3A-ED5C-4A90-ABE8-225CFC76EC8A");

        /// <summary>
        /// Microscope piezo position.
        /// </summary>
        public static readonly Guid ArMicroscopePiezoPosition = new Guid("E3FD7DFC-39E0-47F2-B371-7395ACA5850E");

        /// <summary>
        /// List of microscope piezo positions.
        /// </summary>
        public static readonly Guid ArMicroscopePiezoPositions = new Guid("D7F2F10A-C2BB-4548-9F5E-5636F640DA50");

        /// <summary>
        /// Microscope frame counts.
        /// </summary>
        public static readonly Guid ArMicroscopeFrameCounts = new Guid("132C1983-EF06-4BB3-AFAB-E05407473D6D");

        /// <summary>
        /// Counts of microscope stack positions.
        /// </summary>
        public static readonly Guid ArMicroscopeStackPositionsCounts = new Guid("87C2B54C-2D70-449E-9FA5-1D99FB5A7FDD");

        /// <summary>
        /// Measured microscope piezo position, alongside the commanded and entered values.
        /// </summary>
        public static readonly Guid ArMicroscopePiezoPositionActual = new Guid("CB3FAEEA-E668-4B01-B360-DD9721C6D4EC");

        /// <summary>
        /// Entered microscope illumination, following the "Entered" pattern used elsewhere in this
        /// class.
        /// </summary>
        public static readonly Guid ArMicroscopeIlluminationEntered = new Guid("40F02096-76DB-4146-B9CC-E0CDCA7D958D");

        /// <summary>
        /// Entered microscope piezo position.
        /// </summary>
        public static readonly Guid ArMicroscopePiezoPositionEntered = new Guid("26C38CFB-0126-478E-9F95-637334817E6C");

        /// <summary>
        /// Microscope counter rotate speed.
        /// </summary>
        public static readonly Guid ArMicroscopeCounterRotateSpeed = new Guid("19FF71D7-F182-4ADB-B0E7-42D85415CD8C");

        /// <summary>
        /// Microscope speed for Dhr.
        /// </summary>
        public static readonly Guid ArMicroscopeDhrSpeed = new Guid("F822B079-F960-41FD-A1DD-598D5ECBCF61");

        /// <summary>
        /// Microscope value 7.
        /// </summary>
        public static readonly Guid ArMicroscopeValue7 = new Guid("94AA5CFD-9423-409E-95C7-B25A079B1DDD");

        /// <summary>
        /// Microscope value 8.
        /// </summary>
        public static readonly Guid ArMicroscopeValue8 = new Guid("CDBDA1ED-67BC-4DCB-942E-9FB94E88B25C");

        /// <summary>
        /// Microscope value 9.
        /// </summary>
        public static readonly Guid ArMicroscopeValue9 = new Guid("46727FD1-A9FA-47FA-831E-106A80F4334E");

        /// <summary>
        /// Microscope counter rotation ratio.
        /// </summary>
        public static readonly Guid ArMicroscopeCounterRotationRatio = new Guid("4708940A-DEF9-4C02-BF63-141D103D47CA");

        /// <summary>
        /// Entered microscope counter rotation ratio.
        /// </summary>
        public static readonly Guid ArMicroscopeCounterRotationRatioEntered = new Guid("AFD4124E-5834-4FE5-A961-9702D6C9761B");

        /// <summary>
        /// Microscope status.
        /// </summary>
        public static readonly Guid ArMicroscopeStatus = new Guid("79679FF3-1F94-494C-860A-124B6AA1A032");

        /// <summary>
        /// Microscope frame rate.
        /// </summary>
        public static readonly Guid ArMicroscopeFrameRate = new Guid("6F41F349-C826-47E0-B5E3-CCAF00F059E7");

        /// <summary>
        /// Entered microscope frame rate.
        /// </summary>
        public static readonly Guid ArMicroscopeFrameRateEntered = new Guid("021F8647-D7F8-4580-BDEC-A90B98004660");

        /// <summary>
        /// Microscope frame rate of a step, kept apart from the instrument value.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeFrameRate = new Guid("34318931-CAB2-4EFB-A3C8-1C1833DAABFC");

        /// <summary>
        /// Microscope exposure time.
        /// </summary>
        public static readonly Guid ArMicroscopeExposureTime = new Guid("F56BF6FF-DF6F-42C7-92D1-2C32194DA99F");

        /// <summary>
        /// Entered microscope exposure time.
        /// </summary>
        public static readonly Guid ArMicroscopeExposureTimeEntered = new Guid("C0BF5D7C-67CA-464A-82AE-F5C418A24607");

        /// <summary>
        /// Microscope exposure time of a step.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeExposureTime = new Guid("4BD591DF-5C6D-4824-869A-F40B8269E9D7");

        /// <summary>
        /// Microscope gain.
        /// </summary>
        public static readonly Guid ArMicroscopeGain = new Guid("AB84BC66-5313-4C18-AAFC-F90F60611A34");

        /// <summary>
        /// Entered microscope gain.
        /// </summary>
        public static readonly Guid ArMicroscopeGainEntered = new Guid("465DA4EC-9ED5-42E7-94ED-3AD3FEF64B81");

        /// <summary>
        /// Whether microscope gain is automatic.
        /// </summary>
        public static readonly Guid ArMicroscopeGainAuto = new Guid("ACD04D71-5E68-484C-8C20-1281768CFB87");

        /// <summary>
        /// Entered setting for automatic microscope gain.
        /// </summary>
        public static readonly Guid ArMicroscopeGainAutoEntered = new Guid("736CB127-C350-4D34-9B24-EF8903F3B45D");

        /// <summary>
        /// Microscope objective name.
        /// </summary>
        public static readonly Guid ArMicroscopeObjectiveName = new Guid("E7EBA54F-EB48-4941-A990-775B0371A4D4");

        /// <summary>
        /// Microscope objective name of a step.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeObjectiveName = new Guid("4C8F6B08-E57B-4B86-B23C-6E32F73FC0B5");

        /// <summary>
        /// Radial position of the microscope objective.
        /// </summary>
        public static readonly Guid ArMicroscopeObjectiveRadialPosition = new Guid("9F5D4B55-FC60-4595-819F-540A092C06F2");

        /// <summary>
        /// Microscope objective calibration.
        /// </summary>
        public static readonly Guid ArMicroscopeObjectiveCalibration = new Guid("2F6C6F86-7282-4DD2-84FF-10388466EDCE");

        /// <summary>
        /// Microscope focus correction factor.
        /// </summary>
        public static readonly Guid ArMicroscopeFocusCorrectionFactor = new Guid("99FB7B6A-B861-450F-B4C2-000487B53A05");

        /// <summary>
        /// Microscope image format.
        /// </summary>
        public static readonly Guid ArMicroscopeImageFormat = new Guid("FA30CFF9-1EB0-4AA7-9601-9A333D7CB529");

        /// <summary>
        /// Microscope camera name.
        /// </summary>
        public static readonly Guid ArMicroscopeCameraName = new Guid("69F55245-DAD6-4C39-A28E-6FCA1DF8F5A9");

        /// <summary>
        /// Whether the step uses the existing microscope settings.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeUseExisting = new Guid("4F0DE166-D490-4D37-8F1A-2A0E373F7588");

        /// <summary>
        /// Microscope piezo position of a step.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopePiezoPosition = new Guid("72FEA73A-C3B2-429D-8BB2-A58966A7F6C9");

        /// <summary>
        /// Microscope counter rotation ratio of a step.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeCounterRotationRatio = new Guid("1A0D3509-75E1-44CA-B801-C85C9454EF1D");

        /// <summary>
        /// Microscope recording type.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingType = new Guid("5BDBEB57-D9F8-47BC-9CE8-A3582EA4F0A9");

        /// <summary>
        /// Microscope recording type while running.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingTypeRunning = new Guid("B4988726-296D-41C8-8E5C-C49D8CDA8FD3");

        /// <summary>
        /// Microscope recording length.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingLength = new Guid("9F35218B-B80A-466D-800A-5257D0EF5979");

        /// <summary>
        /// Microscope recording delay time.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingDelayTime = new Guid("E623B399-01D5-4EF0-97EF-2671AE15FFD7");

        /// <summary>
        /// Whether microscope recording is enabled for a step.
        /// </summary>
        public static readonly Guid ArProcedureMicroscopeRecordingEnabled = new Guid("9C988A68-5E99-41E5-80CD-22F1E2A70DFF");

        /// <summary>
        /// Microscope record time before the motor starts.
        /// </summary>
        public static readonly Guid ArMicroscopePreMotorRecordTime = new Guid("B96FABA0-AD3E-4E57-9426-09805C24F6C9");

        /// <summary>
        /// Microscope video recording status.
        /// </summary>
        public static readonly Guid ArMicroscopeVideoRecordingStatus = new Guid("ED99D45E-9335-4A07-9615-3F1BBBC309BC");

        /// <summary>
        /// Microscope recording time left.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingTimeLeft = new Guid("71DB5DA6-4428-4CFF-8729-E35A2016F32C");

        /// <summary>
        /// Microscope time lapse recording.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingTimeLapse = new Guid("AA846AA8-7801-410B-B6F7-C76A545E4575");

        /// <summary>
        /// Whether a microscope time lapse records an image or a video.
        /// </summary>
        public static readonly Guid ArMicroscopeRecordingTimeLapseImageOrVideo = new Guid("E7F398AB-FEBC-4580-BC20-BC882636A3FD");

        /// <summary>
        /// Microscope video format.
        /// </summary>
        public static readonly Guid ArMicroscopeVideoFormat= new Guid("A474BB92-1041-409E-A212-3C97FE101D75");

        /// <summary>
        /// Microscope filter.
        /// </summary>
        public static readonly Guid ArMicroscopeFilter = new Guid("B0EFBDA0-1425-4F23-B9A4-85E6BDBFE742");

        /// <summary>
        /// Microscope frame count.
        /// </summary>
        public static readonly Guid ArMicroscopeFrameCount = new Guid("E8370E01-DC4A-4D1F-B1AF-F1603A7D77B2");

        /// <summary>
        /// Estimated microscope frame count.
        /// </summary>
        public static readonly Guid ArMicroscopeEstimatedFrameCount = new Guid("73F2999D-442D-4013-B150-BB64CF238F5B");

        /// <summary>
        /// Whether the microscope waits for the motor.
        /// </summary>
        public static readonly Guid ArMicroscopeDoWaitMotor = new Guid("2FB9C4DA-9A28-401F-A10D-FAB49248E6E0");

        /// <summary>
        /// Whether microscope video is compressed.
        /// </summary>
        public static readonly Guid ArMicroscopeVideoCompressed = new Guid("0A7B87B1-6117-4295-AFB0-F163B58ADE0D");       

        /// <summary>
        /// Microscope strobe lighting.
        /// </summary>
        public static readonly Guid ArMicroscopeStrobeLighting = new Guid("B2050FF6-D536-469D-B27E-4912D530C0CC");

        /// <summary>
        /// Whether microscope polarization is on.
        /// </summary>
        public static readonly Guid ArMicroscopePolarizationOn = new Guid("4DA49539-0E81-4561-BF82-6671CBE400DC");

        /// <summary>
        /// Count of microscope 3D stacks.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackCount = new Guid("D4F71C78-04A5-4B5B-B3EE-F734B4AE34D1");

        /// <summary>
        /// Number of the current microscope 3D stack.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackNumber = new Guid("44781AE7-08C7-46FD-A606-34543137274F");

        /// <summary>
        /// Time between microscope 3D stacks.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackTimeBetween = new Guid("DC02A14A-24E6-4D43-ACD8-900DB98676EE");

        /// <summary>
        /// Initial location of a microscope 3D stack.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackInitialLocation = new Guid("55BC0DCE-B219-431D-8262-00A8404F65C0");

        /// <summary>
        /// Offset from the microscope initial location.
        /// </summary>
        public static readonly Guid ArMicroscopeInitialLocationOffset = new Guid("E10987DA-1DCD-4C2E-8F02-172DC987DF58");

        /// <summary>
        /// Final location of a microscope 3D stack.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackFinalLocation = new Guid("D0FE0456-C076-44C9-851A-DEDEDF5B538D");

        /// <summary>
        /// Step size of a microscope 3D stack.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackStepSize = new Guid("72DD7D50-0056-4C68-A363-20F4722D33C2");

        /// <summary>
        /// Recording length of each step in a microscope 3D stack.
        /// </summary>
        public static readonly Guid ArMicroscope3dStackStepRecordingLength = new Guid("A7CAF42D-66E6-4A74-8BD7-58375A30D898");

        /// <summary>
        /// Microscope piezo delay per step.
        /// </summary>
        public static readonly Guid ArMicroscopeStepPiezoDelay = new Guid("CB52AF02-2CF4-4758-BF9A-BF68859C6A7F");

        /// <summary>
        /// Initial microscope piezo delay.
        /// </summary>
        public static readonly Guid ArMicroscopeInitialPiezoDelay = new Guid("C8C3DF03-2324-41D2-9326-885215F80CF8");

        /// <summary>
        /// Microscope lighting delay.
        /// </summary>
        public static readonly Guid ArMicroscopeLightingDelay = new Guid("9C9D31D5-7343-4ADA-B54C-F4733DF4E664");

        /// <summary>
        /// Maximum number of microscope frames.
        /// </summary>
        public static readonly Guid ArMicroscopeMaxFrames = new Guid("84F2F1CB-2666-4D95-B199-72A3CCFE32BC");

        /// <summary>
        /// Whether microscope video is stored with the results.
        /// </summary>
        public static readonly Guid ArMicroscopeStoreVideoWithResults = new Guid("C921574C-EA4A-4FB4-B470-9728A2006C62");

        #endregion

        #region Magnetorheology

        /// <summary>
        /// Magneto rheology point number.
        /// </summary>
        public static readonly Guid ArMagnetoPointNumber = new Guid(" {066E374A-285F-4BE7-B472-26AD35DA62CD}");

        /// <summary>
        /// Magneto rheology current percentage.
        /// </summary>
        public static readonly Guid ArMagnetoCurrentPercent = new Guid(" {260AE1DB-81CA-48D6-BD32-F619E3FA3F8C}");

        /// <summary>
        /// Magneto rheology flux density.
        /// </summary>
        public static readonly Guid MagnetoRheologyFluxDensity = new Guid(" {F722D5BB-2714-4221-B67E-8A0E8AD1884F}");

        /// <summary>
        /// Magneto result coefficient A0.
        /// </summary>
        public static readonly Guid ArMagnetoResultA0 = new Guid(" {7C16C9CD-7639-476B-9C19-B00D1DDCAB74}");

        /// <summary>
        /// Magneto result coefficient A1.
        /// </summary>
        public static readonly Guid ArMagnetoResultA1 = new Guid(" {7D510CF8-1C97-4FF5-99AF-7B49716534CC}");

        /// <summary>
        /// Magneto result coefficient A2.
        /// </summary>
        public static readonly Guid ArMagnetoResultA2 = new Guid(" {CD8A5D45-53DC-42FF-86B1-DB006CF92091}");

        /// <summary>
        /// Magneto result coefficient A3.
        /// </summary>
        public static readonly Guid ArMagnetoResultA3 = new Guid(" {498C8839-E5A5-4BF4-B75B-5E594B2A17E4}");

        /// <summary>
        /// Magneto calibration name.
        /// </summary>
        public static readonly Guid ArMagnetoCalibrationName = new Guid(" {38B2D163-4DFB-4600-A163-0C5940E4BF9F}");

        /// <summary>
        /// Magneto span calibration data, following the span, offset and compensation pattern used
        /// for the temperature systems.
        /// </summary>
        public static readonly Guid ArMagnetoSpan = new Guid(" {55364050-BB22-43D5-BDE5-6B2722F6970E}");

        /// <summary>
        /// Magneto offset calibration data.
        /// </summary>
        public static readonly Guid ArMagnetoOffset = new Guid(" {6C4D824B-8514-4A2A-BA6E-6FF21F20A045}");

        /// <summary>
        /// Magneto compensation calibration data.
        /// </summary>
        public static readonly Guid ArMagnetoCompensation = new Guid(" {1A8833A4-D2B4-4566-BFB5-F7956F841D9E}");

        /// <summary>
        /// Magneto calibration.
        /// </summary>
        public static readonly Guid ArMagnetoCalibration = new Guid(" {621A9901-7E1F-42DD-AF6C-F54F11E6E0BE}");

        /// <summary>
        /// Current magneto calibration.
        /// </summary>
        public static readonly Guid ArMagnetoCurrentCalibration = new Guid(" {1CF31809-4518-4D53-9B2F-7C0EDA7D3C24}");

        /// <summary>
        /// Default magneto calibration.
        /// </summary>
        public static readonly Guid ArMagnetoDefaultCalibration = new Guid(" {C5DB2659-00DB-44E6-8798-CDD950228E6A}");

        /// <summary>
        /// Axial displacement of a step.
        /// </summary>
        public static readonly Guid ArProcedureAxialDisplacement = new Guid(" {0725ECA9-6A21-41AB-A926-7D3C319D2E1D}");

        #endregion

        /// <summary>
        /// Strain controlled variable of a step.
        /// </summary>
        public static readonly Guid ArProcedureStrainControlledVariable = new Guid(" {3F68ECDE-ACBC-40A4-B19F-ECB5350BAF68}");

        #region TempRampIsoStrain Scalars

        /// <summary>
        /// Stores the list of selected variables for the TempRampIsoStrain termination tester.
        /// </summary>
        public static readonly Guid ARProcedureTempRampIsoStrainTerminationVariables = new Guid("{B4EE9C95-D0E3-4966-8C34-F7075AB8E306}");

        /// <summary>
        /// Contains a single variable for the TempRampIsoStrain termination tester.
        /// </summary>
        public static readonly Guid ARProcedureTempRampIsoStrainTerminationVariable = new Guid("{9F55BE97-1E5F-4456-85A8-B72CA7192545}");

        /// <summary>
        /// Stores the list of selected variables for the TempRampIsoStrain equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureTempRampIsoStrainEquilibriumVariables = new Guid("{4C0B5C5A-03E7-42A7-9190-033B51E894A7}");

        /// <summary>
        /// Contains a single variable for the TempRampIsoStrain equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureTempRampIsoStrainEquilibriumVariable = new Guid("{44855FB9-0CBA-4B3A-B5F4-AE8D4846BBA5}");

        /// <summary>
        /// A collection of repeat scalars for the TempRampIsoStrain step.
        /// </summary>
        public static readonly Guid ARProcedureTempRampIsoStrainRepeatScalars = new Guid("{03348A2D-42D0-40E1-9ACD-B0DFBB3A3558}");

        #endregion

        #region Arbitrary Waveform Scalars

        /// <summary>
        /// Stores the list of selected variables for the arbitrary waveform termination tester.
        /// </summary>
        public static readonly Guid ARProcedureArbyWaveTerminationVariables = new Guid("{55FDCF93-0CAB-4E9E-AFF7-4B3B616FD81F}");

        /// <summary>
        /// Contains a single variable for the arbitrary waveform termination tester.
        /// </summary>
        public static readonly Guid ARProcedureArbyWaveTerminationVariable = new Guid("{6EAE7BFD-CF0C-4EC8-97BA-9FBFD9CC15E6}");

        /// <summary>
        /// Stores the list of selected variables for the arbitrary waveform equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureArbyWaveEquilibriumVariables = new Guid("{2331787D-EB07-4D09-BCD2-0733323C3EA1}");

        /// <summary>
        /// Contains a single variable for the arbitrary waveform equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureArbyWaveEquilibriumVariable = new Guid("{D0695AA6-3A37-41C0-8EE8-CCFE1FABAAC6}");

        /// <summary>
        /// A collection of repeat scalars for the arbitrary waveform step.
        /// </summary>
        public static readonly Guid ARProcedureArbyWaveRepeatScalars = new Guid("{CAD1BCDF-02F7-4A7A-829A-D71778E5F771}");

        /// <summary>
        /// Peak torque of a step.
        /// </summary>
        public static readonly Guid ArProcedurePeakTorque = new Guid(" {5FE57AEF-5E4B-4209-A057-4062E7AA1178}");

        /// <summary>
        /// Peak stress of a step.
        /// </summary>
        public static readonly Guid ArProcedurePeakStress = new Guid(" {024E62DA-030F-4721-8E21-22FA1B091E13}");

        /// <summary>
        /// Peak displacement of a step.
        /// </summary>
        public static readonly Guid ArProcedurePeakDisplacement = new Guid(" {20F2C256-9FF1-47ED-B1F6-58B8FDA0E887}");

        /// <summary>
        /// Peak strain of a step.
        /// </summary>
        public static readonly Guid ArProcedurePeakStrain = new Guid(" {F06EB0A3-4988-456C-A45D-499583D1CBEF}");

        /// <summary>
        /// Peak strain as a percentage.
        /// </summary>
        public static readonly Guid ArProcedurePeakPercentStrain = new Guid(" {CC01CAC6-3C45-43CA-B2DB-BE094602E36C}");

        /// <summary>
        /// Rate divider for the arbitrary waveform.
        /// </summary>
        public static readonly Guid ArProcedureArbyWaveRateDivider = new Guid("{936BF620-3CC5-426E-B23A-518E1115F154}");

        /// <summary>
        /// Number of points in the arbitrary waveform.
        /// </summary>
        public static readonly Guid ArProcedureArbyWaveformNumberOfPoints = new Guid("{E510040C-A413-4290-A3DF-56F00BC324A9}");
        #endregion

        #region Humidity Control Scalars
        /// <summary>
        /// Whether the step waits for humidity.
        /// </summary>
        public static readonly Guid ArProcedureWaitForHumidity = new Guid("{DE97F08F-4B12-42E5-82CD-37FC68D15D2D}");

        /// <summary>
        /// Humidity equilibration time of a step.
        /// </summary>
        public static readonly Guid ArProcedureHumidityEquilibrationTime = new Guid("{0D951A4B-E5C4-4BEF-9691-3D57B401E3C1}");

        /// <summary>
        /// Humidity control type of a step.
        /// </summary>
        public static readonly Guid ArProcedureHumidityControlType = new Guid("{1EA96016-C82B-40A3-8BBF-246517585CE8}");

        /// <summary>
        /// Humidity step.
        /// </summary>
        public static readonly Guid ArProcedureHumidityStep = new Guid("{0BFBFF87-73C4-46D3-92B1-983C00AE4827}");

        /// <summary>
        /// Time of the humidity step.
        /// </summary>
        public static readonly Guid ArProcedureHumidityStepTime = new Guid("{5B06F078-2B1E-4C00-B238-8234BE92A254}");

        /// <summary>
        /// Whether humidity control begins when the motor starts.
        /// </summary>
        public static readonly Guid ArProcedureHumidityBeginAtMotorStart = new Guid("{CA612232-4DC7-434D-8FCB-EF861D7CDA35}");

        /// <summary>
        /// Humidity status.
        /// </summary>
        public static readonly Guid ArHumidityStatus = new Guid("{40F6DAFE-0BF3-4890-B4F8-571DAB30D809}");

        /// <summary>
        /// Humidity set point entered by the user, mirroring ARTemperatureUserSetPoint.
        /// </summary>
        public static readonly Guid ArHumidityUserSetPoint = new Guid("{1A18F1CA-E4BB-4B64-B744-6B5720A8A5BE}");

        /// <summary>
        /// Humidity set point.
        /// </summary>
        public static readonly Guid ArHumiditySetPoint = new Guid("{50C82B8F-17D3-40F9-AAF8-394F0F169BAB}");

        /// <summary>
        /// Humidity in the chamber.
        /// </summary>
        public static readonly Guid ChamberHumidity = new Guid("{C59E17FB-0061-42FF-ACE7-DC15E49908BC}");

        /// <summary>
        /// Humidity at the probe.
        /// </summary>
        public static readonly Guid ProbeHumidity = new Guid("{82D74485-DF31-4914-9751-521E7781B59B}");

        /// <summary>
        /// Temperature of the humidity probe.
        /// </summary>
        public static readonly Guid HumidityProbeTemperature = new Guid("{1532E422-64EB-4921-916E-85A103FD0AAA}");
        #endregion

        #region Step has been run/errored
        /// <summary>
        /// Whether the step has been run.
        /// </summary>
        public static readonly Guid ArStepHasBeenRun = new Guid("{13AC59E2-2050-446B-85DD-B82DFDEF6393}");
        #endregion

        #region Test Intent Scalars
        /// <summary>
        /// Test Intent Step Termination scalar
        /// </summary>
        public static readonly Guid ArStepTerminationAsRun = new Guid("{0790142A-F05C-4467-8B2E-2A92847A01C1}");

        /// <summary>
        /// Test Intent Step Equilibrium scalar
        /// </summary>
        public static readonly Guid ArStepEquilibriumAsRun = new Guid("{88C2B45C-DC43-4866-8F7E-746A0FA49274}");
        #endregion

        #region EHC Calibration settings scalars
        /// <summary>
        /// Span setting for the electrorheology accessory
        /// </summary>
        public static readonly Guid ArEhcSpan = new Guid("{D3247AFB-855E-4676-9B8F-D263C56E934E}");

        /// <summary>
        /// Offset setting for the electrorheology accessory
        /// </summary>
        public static readonly Guid ArEhcOffset = new Guid("{7A6BD47F-467A-430C-962B-433F63CB0D5C}");

        /// <summary>
        /// Compensation setting for electrorheology accessory
        /// </summary>
        public static readonly Guid ArEhcCompensation = new Guid("{654D3D9F-47C3-4851-9CDE-ED9A849486D0}");
        #endregion

        #region Humidity Controller calibration settings scalars

        /// <summary>
        /// Span setting for humidity controller.
        /// </summary>
        public static readonly Guid ArHumiditySpan = new Guid("{7C24E25F-0D7F-4680-A4E3-9528A17A25A5}");

        /// <summary>
        /// Offset setting for humidity controller.
        /// </summary>
        public static readonly Guid ArHumidityOffset = new Guid("{57F37287-389B-4328-B02A-91A365826CEB}");

        /// <summary>
        /// Compensation setting for humidity controller. Each humidity accessory will have unique setting for calibration.
        /// </summary>
        public static readonly Guid ArHumidityCompensation = new Guid("{B8B656A6-43AA-495B-8424-C0F4BA6D0760}");

        #endregion

        #region Color palette for all the Mbt users and chart color identification in Scalars

        /// <summary>
        /// Color palette used for chart color identification.
        /// </summary>
        public static readonly Guid ARColorPalletes = new Guid("{CC926E76-FD8E-4CF1-BA7C-59444C87F7F0}");

        #endregion

        #region Transient scalars

        /// <summary>
        /// Whether a transient step collects force and gap.
        /// </summary>
        public static readonly Guid ArProcedureTransientCollectForceAndGap = new Guid("{12115AE6-4436-4DB8-A0A2-0204B6D390DE}");

        /// <summary>
        /// Transient rate divider.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider = new Guid("{27592552-1C40-437F-9CE3-F6F63BD87FAB}");

        /// <summary>
        /// Transient rate divider 0. Dividers 0 to 10 each have their own id.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider0 = new Guid("{6890307D-D712-4EA7-9EB9-09F5ADE917F8}");

        /// <summary>
        /// Transient rate divider 1.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider1 = new Guid("{EFBE1B85-4CC2-4686-8714-22A17947D139}");

        /// <summary>
        /// Transient rate divider 2.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider2 = new Guid("{F25AB314-E0DC-4CEA-A41C-F8CB2B89E3DD}");

        /// <summary>
        /// Transient rate divider 3.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider3 = new Guid("{9E9CFD05-1900-420A-84A6-9BE833FFEE09}");

        /// <summary>
        /// Transient rate divider 4.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider4 = new Guid("{18C3DBFC-4499-4C19-8C8B-AB341FDD5395}");

        /// <summary>
        /// Transient rate divider 5.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider5 = new Guid("{B87EA17B-4251-4409-8047-428285BD3C88}");

        /// <summary>
        /// Transient rate divider 6.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider6 = new Guid("{B70A9BBB-A6D6-4D7E-8DB8-D4E92F2A2C0E}");

        /// <summary>
        /// Transient rate divider 7.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider7 = new Guid("{936106FE-E6A7-475C-92BB-3FDBDC04B84E}");

        /// <summary>
        /// Transient rate divider 8.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider8 = new Guid("{E170153D-B6F1-4BA1-8440-57D1397CBBFA}");

        /// <summary>
        /// Transient rate divider 9.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider9 = new Guid("{0777098F-3905-4380-A33F-D44CD107FDF4}");

        /// <summary>
        /// Transient rate divider 10.
        /// </summary>
        public static readonly Guid ArProcedureTransientRateDivider10 = new Guid("{A2A4A30F-5029-42E1-BF96-3EA29154D951}");

        #endregion

        #region Normal force scalars

        /// <summary>
        /// Gap force command of a step.
        /// </summary>
        public static readonly Guid ArProcedureGapForceCmd = new Guid("{193BAF26-22F4-4826-923D-74BF3273BA4F}");

        /// <summary>
        /// Sample compression mode of a step.
        /// </summary>
        public static readonly Guid ArProcedureSampleCompressionMode = new Guid("{9A30B25B-6E4A-48B8-ADC0-2D257FEA9F8C}");

        /// <summary>
        /// Sample compression distance of a step.
        /// </summary>
        public static readonly Guid ArProcedureSampleCompressionDistance = new Guid("{F46A3985-46D9-4D3E-9E5F-44131D62B9B5}");

        /// <summary>
        /// Gap rate of a step.
        /// </summary>
        public static readonly Guid ArProcedureGapRate = new Guid("{C27FA536-0E62-4C87-9244-9FC6899AF731}");

        /// <summary>
        /// Gap Hencky rate of a step.
        /// </summary>
        public static readonly Guid ArProcedureGapHenckyRate = new Guid("{E3B30391-ABD8-474D-9A99-30BC8B387E59}");

        /// <summary>
        /// Axial controlled variable of a step.
        /// </summary>
        public static readonly Guid ArProcedureAxialControlledVariable = new Guid("{32FCF9BE-E074-4C38-9E41-EF1105996C75}");

        /// <summary>
        /// Axial preset variable of a step.
        /// </summary>
        public static readonly Guid ArProcedureAxialPresetVariable = new Guid("{4F78852F-65A2-4270-8A20-CBF260132560}");

        /// <summary>
        /// Strain rate of a step.
        /// </summary>
        public static readonly Guid ArProcedureStrainRate = new Guid("{E4BD34D7-385C-48D3-AA53-447DF98CD780}");

        /// <summary>
        /// Pump flow rate of a step.
        /// </summary>
        public static readonly Guid ArProcedurePumpFlowRate = new Guid("{41235B3C-FF3C-4B41-99B4-9ABAF0A1B9D8}");

        #endregion

        #region Solvent Trap Scalars

        /// <summary>
        /// Pump flow rate.
        /// </summary>
        public static readonly Guid ArPumpFlowRate = new Guid("{25D87B97-1F4E-4DC2-97DE-AFFC24C4993A}");

        /// <summary>
        /// Number of pump syringes.
        /// </summary>
        public static readonly Guid ArPumpSyringeCount = new Guid("{645474A5-F43B-4633-A058-C0A999ADD3D2}");

        /// <summary>
        /// Pump syringe diameter.
        /// </summary>
        public static readonly Guid ArPumpSyringeDiameter = new Guid("{D27605B0-F4D1-48EE-8A65-A7F1865AC6A2}");

        /// <summary>
        /// COM port of the pump.
        /// </summary>
        public static readonly Guid ArPumpComPort = new Guid("{F6BCF1A4-26B8-4E93-AAC6-6C86951FF9B2}");

        /// <summary>
        /// Baud rate of the pump.
        /// </summary>
        public static readonly Guid ArPumpBaudRate = new Guid("{C2CAF03D-0BD2-4B6C-BDD7-36106D090630}");

        /// <summary>
        /// Whether the pump runs by duration or by volume.
        /// </summary>
        public static readonly Guid ArPumpDurationOrVolume = new Guid("{AA465802-0B9B-48A5-B263-D62A4D4931A2}");

        /// <summary>
        /// Pump duration.
        /// </summary>
        public static readonly Guid ArPumpDuration = new Guid("{CDD0506C-8F35-46EE-9334-470C84F3C297}");

        /// <summary>
        /// Pump target volume.
        /// </summary>
        public static readonly Guid ArPumpTargetVolume = new Guid("{CA9A4361-7F99-4D2D-BEFF-3337626528D9}");

        /// <summary>
        /// Pump flow direction.
        /// </summary>
        public static readonly Guid ArPumpFlowDirection = new Guid("{3375F0EB-F295-4724-AA27-89F89A08BC81}");

        /// <summary>
        /// Pump connection status.
        /// </summary>
        public static readonly Guid ArPumpConnectionStatus = new Guid("{6C224F5A-3647-4183-BE54-0183308D65EF}");

        /// <summary>
        /// Pump flow direction of a step.
        /// </summary>
        public static readonly Guid ArProcedurePumpFlowDirection = new Guid("{A13541BA-1F58-4ADB-9A83-EB070B3725A3}");

        /// <summary>
        /// Whether the pump runs by duration or by volume in a step.
        /// </summary>
        public static readonly Guid ArProcedurePumpDurationOrVolume = new Guid("{C59C9116-AFDD-493C-AC79-3BEC8BA1BC17}");

        /// <summary>
        /// Pump target volume of a step.
        /// </summary>
        public static readonly Guid ArProcedurePumpTargetVolume = new Guid("{18851DF0-5663-4D71-B6C7-E257749A1025}");

        /// <summary>
        /// Whether a cycle completes before the next command.
        /// </summary>
        public static readonly Guid ArProcedureCompleteCycleBeforeCommand = new Guid("{B1C5773B-4156-447A-A11C-E6A219024AED}");

        #endregion

        #region Raman scalars
        /// <summary>
        /// Raman accessory connection type.
        /// </summary>
        public static readonly Guid ArRamanAccessoryConnectionType = new Guid("{FCD8B35A-DE2A-4F53-92E3-7BDD7A7FBC16}");
        
        /// <summary>
        /// Friendly name of the Raman accessory connection type.
        /// </summary>
        public static readonly Guid ArRamanAccessoryConnectionTypeDisplay = new Guid("{14A1B2AC-0BD3-4878-A6D4-0C438D504F8C}");

        /// <summary>
        /// Smart left id.
        /// </summary>
        public static readonly Guid SmartLeftId = new Guid("{288ED89D-B906-470C-950E-499E66E1152E}");

        /// <summary>
        /// Smart left sub id.
        /// </summary>
        public static readonly Guid SmartLeftSubId = new Guid("{2895870E-5A66-47F4-89CD-3510B3FFB2A0}");

        /// <summary>
        /// Smart right id.
        /// </summary>
        public static readonly Guid SmartRightId = new Guid("{82843894-F6A8-4972-A221-44823A991316}");

        /// <summary>
        /// Smart right sub id.
        /// </summary>
        public static readonly Guid SmartRightSubId = new Guid("{2693C597-C18D-4C17-9297-39DC7DE2C4C3}");

        /// <summary>
        /// Smart front id.
        /// </summary>
        public static readonly Guid SmartFrontId = new Guid("{79D36D91-64E0-48C7-BCDA-FE331674E69F}");

        /// <summary>
        /// Smart front sub id.
        /// </summary>
        public static readonly Guid SmartFrontSubId = new Guid("{24E365F8-6D12-4B55-A19D-817D978F8AAD}");

        /// <summary>
        /// Smart split.
        /// </summary>
        public static readonly Guid SmartSplit = new Guid("{CB001F8C-0277-4F7E-904D-9AEBE42EFC40}");

        /// <summary>
        /// Smart other.
        /// </summary>
        public static readonly Guid SmartOther = new Guid("{F5701BC8-4299-4042-9814-B789D8BF3618}");

        /// <summary>
        /// Raman step synchronize option.
        /// </summary>
        public static readonly Guid ARRamanStepSynchronize = new Guid("{97C2B584-3368-418B-8DE3-38A4FF917C3A}");
        #endregion

        #region UHP Accessories Circulator Name and Overheat 
        /// <summary>
        /// UHP circulation fluid.
        /// </summary>
        public static readonly Guid UHPCirculationFluid = new Guid(" 245cd066-6c7b-4cd4-8b85-b435d95a4ab1");
        /// <summary>
        /// Boiling point of the UHP circulation fluid.
        /// </summary>
        public static readonly Guid UHPCirculationFluidBoilingPoint = new Guid(" aeec3aaa-c31f-4c2f-8617-05e87c3aab9a");
        /// <summary>
        /// Maximum temperature for UHP fluid flow.
        /// </summary>
        public static readonly Guid UHPMaxTemperatureForFluidFlow = new Guid(" f76ae469-2aa0-42dc-883f-24e0d329f13a");
        #endregion

        #region Control Normal Force scalars

        /// <summary>
        /// Desired normal force, the ControlSet counterpart of ControlNormalForce.
        /// </summary>
        public static readonly Guid ControlSetNormalForce = new Guid(" 171B3D5E-EFA4-4307-941C-B1594F72F9A3");

        /// <summary>
        /// Tolerance for the desired normal force.
        /// </summary>
        public static readonly Guid ControlSetNormalForceTolerance = new Guid(" 2BD3A3EF-D74D-4E8B-82B6-0F93F7F56BAA");

        /// <summary>
        /// Whether to start with a specific normal force.
        /// </summary>
        public static readonly Guid ControlSetNormalForceSetInitial = new Guid(" D7829AE6-3B81-4413-8E07-0DCACB9D64D6");

        /// <summary>
        /// Maximum upward gap change when setting normal force.
        /// </summary>
        public static readonly Guid ControlSetNormalForceGapChangeLimitUp = new Guid(" AEB8F418-36F7-42DB-BE3B-A807296DA3E1");

        /// <summary>
        /// Maximum downward gap change when setting normal force.
        /// </summary>
        public static readonly Guid ControlSetNormalForceGapChangeLimitDown = new Guid(" 145D2D7A-58CA-4928-AA59-07F9AE20A40D");

        /// <summary>
        /// Whether the normal force is a tension or a compression.
        /// </summary>
        public static readonly Guid ControlSetNormalForceTensionOrCompression = new Guid(" ca71f07e-3033-44a0-9755-1e83ecbb903d");

        /// <summary>
        /// Normal force control option.
        /// </summary>
        public static readonly Guid ControlNormalForceOption = new Guid(" 73577d82-59a6-4b6c-be5d-11f82a430add");

        /// <summary>
        /// What to do when the normal force is outside its range.
        /// </summary>
        public static readonly Guid ControlSetNormalForceActionOutsideRange = new Guid(" e67f6a97-8d24-4921-b747-22a271d4e772");

        #endregion
        
        /// <summary>
        /// Temperature increment per step repeat.
        /// </summary>
        public static readonly Guid ArStepRepeatTemperatureIncrement = new Guid("b6deee24-6aec-4a87-be8d-6359aff8e5f9");

        /// <summary>
        /// Surface finish of the extensional geometry.
        /// </summary>
        public static readonly Guid ArExtensionalGeometrySurfaceFinish = new Guid(" D0DCD039-8789-46D3-9001-BC35797190F1");

        /// <summary>
        /// Modulus.
        /// </summary>
        public static readonly Guid ARModulus = new Guid(" C5DE70B3-F2A3-4EEE-B099-98DA141345BB");

        /// <summary>
        /// Compliance.
        /// </summary>
        public static readonly Guid ARCompliance = new Guid(" 81C0E018-7B4D-4A18-802C-AC94C84BB870");

        /// <summary>
        /// Step time.
        /// </summary>
        public static readonly Guid ARStepTime = new Guid(" DB5380F6-ACE6-4BB0-9381-21070FAB0C0C");

        /// <summary>
        /// Axial change in length.
        /// </summary>
        public static readonly Guid ARAxialDeltaLength = new Guid(" 2227BC27-1F0E-4C22-87C2-B3F525F13C73");

        /// <summary>
        /// Oscillation angular frequency.
        /// </summary>
        public static readonly Guid AROscAngularFrequency = new Guid(" 09A8D7FA-AEAA-40A2-B4C8-F46B7BB1823A");

        /// <summary>
        /// Oscillation frequency.
        /// </summary>
        public static readonly Guid AROscFrequency = new Guid(" 09C1E8D3-371B-4C70-8825-251E611E9174");

        /// <summary>
        /// Oscillation strain.
        /// </summary>
        public static readonly Guid AROscStrain = new Guid(" 4F121BC2-8E4B-4494-BB98-00B8A4489DEC");

        /// <summary>
        /// Oscillation stress.
        /// </summary>
        public static readonly Guid AROscStress = new Guid(" 1949FD20-2F9D-420F-91A5-95BCE7FA7B37");

        /// <summary>
        /// Oscillation storage modulus.
        /// </summary>
        public static readonly Guid AROscStorageModulus = new Guid(" 9396CDF3-4C63-4329-BAD5-F898F2897D5D");

        /// <summary>
        /// Oscillation loss modulus.
        /// </summary>
        public static readonly Guid AROscLossModulus = new Guid(" BCA917AF-05F3-468E-8FEE-7F62856D5CCA");

        /// <summary>
        /// Oscillation tan delta.
        /// </summary>
        public static readonly Guid AROscTanDelta = new Guid(" 7E44762E-CF03-4A97-8B51-46799B1431D2");

        /// <summary>
        /// Oscillation complex viscosity.
        /// </summary>
        public static readonly Guid AROscComplexViscosity = new Guid(" 869BF3EC-1571-47DF-87CE-4E791280B22E");

        /// <summary>
        /// Oscillation phase angle.
        /// </summary>
        public static readonly Guid AROscPhaseAngle = new Guid(" 0082147B-AE55-447A-BFF6-A7B7545A557D");

        /// <summary>
        /// Oscillation torque.
        /// </summary>
        public static readonly Guid AROscTorque = new Guid(" B61DF5E8-42E1-4056-B4B4-24B85820D08D");

        /// <summary>
        /// Recoverable compliance.
        /// </summary>
        public static readonly Guid ARRecoverableCompliance = new Guid(" 2185E8A4-213A-4842-B089-241C8449629A");

        /// <summary>
        /// Whether the step can control axial stress.
        /// </summary>
        public static readonly Guid ARProcedureCanControlAxialStress = new Guid(" 69035740-9496-4550-BAC2-BB84B28F145F");

        /// <summary>
        /// Operating mode of the UPP fluid circulator.
        /// </summary>
        public static readonly Guid UPPFluidCirculatorOperatingMode = new Guid(" 6cf99015-004e-49f8-9ead-63c73e5af65e");

        /// <summary>
        /// UPP cooling fluid.
        /// </summary>
        public static readonly Guid UPPCoolingFluid = new Guid(" ce6fa5d3-9372-4163-8a79-20b3a56927f4");

        /// <summary>
        /// Whether UPP cooling is by air.
        /// </summary>
        public static readonly Guid UPPCoolingFluidAirCooled = new Guid(" 469833be-27fa-4426-bbc6-3f0b9722d028");

        /// <summary>
        /// UPP circulator set temperature.
        /// </summary>
        public static readonly Guid UPPCirculatorSetTemperature = new Guid(" fa6fe12f-e7b2-4ef0-9f11-3c7240ae645a");

        /// <summary>
        /// UPP span calibration data.
        /// </summary>
        public static readonly Guid UPPSpan = new Guid(" f61128cd-3f87-43fb-9c71-4cae371014b5");

        /// <summary>
        /// UPP offset calibration data.
        /// </summary>
        public static readonly Guid UPPOffset = new Guid(" 73747bcc-677f-48c4-907c-4583ee1d04f9");

        /// <summary>
        /// UPP compensation calibration data.
        /// </summary>
        public static readonly Guid UPPCompensation = new Guid(" f36d9e61-077e-44d2-8319-924de873e272");

        /// <summary>
        /// UPP heat sink temperature.
        /// </summary>
        public static readonly Guid UppHeatSinkTemperature = new Guid(" 055d9ef1-dafa-4802-815a-c4a692643a3f");

        /// <summary>
        /// LPP heat sink temperature.
        /// </summary>
        public static readonly Guid LppHeatSinkTemperature = new Guid(" f03e0b40-472e-4a57-b4b9-298503c9ced3");

        /// <summary>
        /// Diagnostic signals.
        /// </summary>
        public static readonly Guid ARDiagnosticSignals = new Guid(" 5b1cf2e7-11ee-4268-b381-93f2cc7ed5fb");

        /// <summary>
        /// OSP amplitude mode of a step.
        /// </summary>
        public static readonly Guid ARProcedureOSPAmplMode = new Guid(" 7152a5d5-6871-4ac8-924a-120fed1ade17");

        /// <summary>
        /// RS232 accessory.
        /// </summary>
        public static readonly Guid ARRS232Accessory = new Guid(" {19694DD0-E4DF-4AAB-8688-D59015DB97B2}");

        /// <summary>
        /// Geometry linear compliance.
        /// </summary>
        public static readonly Guid GeometryLinearCompliance = new Guid(" {3c19309a-e9e3-429e-a9dd-5dce43dec906}");

        /// <summary>
        /// Whether geometry linear compliance is shown.
        /// </summary>
        public static readonly Guid ShowGeometryLinearCompliance = new Guid(" 626ea07d-07c0-4e50-ac8a-fa7cbd479249");

        /// <summary>
        /// Date of the last geometry linear compliance calibration.
        /// </summary>
        public static readonly Guid ARGeometryLinearComplianceCalibrationDate = new Guid(" {21e4af18-1d8a-43e8-b6bd-6f2a3084c843}");

        /// <summary>
        /// Previous value of linear compliance, paired with ARLinearComplianceNewValue like the
        /// other previous and new calibration pairs.
        /// </summary>
        public static readonly Guid ARLinearCompliancePreviousValue = new Guid(" {dc013ca8-cd25-4bc5-84a6-8109d9da645e}");

        /// <summary>
        /// New value of linear compliance.
        /// </summary>
        public static readonly Guid ARLinearComplianceNewValue = new Guid(" {0042f69c-92b6-4e9d-86b0-dadb95b45848}");

        /// <summary>
        /// The output from  OSP extension test. Strain or height as read from instrument Hardware Settings.
        /// </summary>
        public static readonly Guid AROspStrain = new Guid(" 0CB734E2-C2AE-4E8F-9A03-9341534F904E");

        /// <summary>
        /// The output from  OSP extension test. Stress or Normal Force as read from instrument Hardware Settings.
        /// </summary>
        public static readonly Guid AROspStress = new Guid(" 90196E9F-DD1E-47CC-892E-F725448D8533");

        /// <summary>
        /// OSP displacement.
        /// </summary>
        public static readonly Guid AROspDisplacement = new Guid(" c6b251e0-bf50-4921-9756-2cf97cfab676");

        /// <summary>
        /// OSP force.
        /// </summary>
        public static readonly Guid AROspForce = new Guid(" 632267c2-6b6b-408f-912f-f499c9b92571");

        /// <summary>
        /// OSP phase angle.
        /// </summary>
        public static readonly Guid AROspPhaseAngle = new Guid(" c33357ef-aee2-415b-8035-d943fb8f209e");

        /// <summary>
        /// OSP storage modulus.
        /// </summary>
        public static readonly Guid AROspStorageModulus = new Guid(" B4B4BF89-F2DB-488B-BA2C-ED6ED0FCDDCC");

        /// <summary>
        /// OSP loss modulus.
        /// </summary>
        public static readonly Guid AROspLossModulus = new Guid(" 0e3925d7-5235-4b3f-ae82-d7f46eb40848");

        /// <summary>
        /// OSP complex modulus.
        /// </summary>
        public static readonly Guid AROspComplexModulus = new Guid(" 54c9da69-7d21-4612-84d4-886586a6045b");

        /// <summary>
        /// OSP tan delta.
        /// </summary>
        public static readonly Guid AROspTanDelta = new Guid(" 3451945A-185F-4139-9678-870ED04EB977");

        /// <summary>
        /// OSP complex viscosity.
        /// </summary>
        public static readonly Guid AROspComplexViscosity = new Guid(" 0296c3c7-0f14-4985-90d7-50b34c8e30e5");

        /// <summary>
        /// OSP 2D strain.
        /// </summary>
        public static readonly Guid AROspStrain2D = new Guid(" D869EA04-168B-4591-BD71-7A984432B0DD");

        /// <summary>
        /// OSP 2D stress.
        /// </summary>
        public static readonly Guid AROspStress2D = new Guid(" 4DB40E64-8D1B-4103-9C01-CC4F1B90CF87");

        /// <summary>
        /// OSP 2D tan delta.
        /// </summary>
        public static readonly Guid AROspTanDelta2D = new Guid(" 116CAE68-4C98-4382-9233-FA35A235A2BD");

        /// <summary>
        /// OSP 2D complex viscosity.
        /// </summary>
        public static readonly Guid AROspComplexViscosity2D = new Guid(" 35625EAA-BEB2-466C-8A0C-77E03EB42F73");

        /// <summary>
        /// OSP 2D loss modulus.
        /// </summary>
        public static readonly Guid AROspLossModulus2D = new Guid(" F441762F-19B6-4331-98B8-F276A1FD85AD");

        /// <summary>
        /// OSP 2D storage modulus.
        /// </summary>
        public static readonly Guid AROspStorageModulus2D = new Guid(" 2F4ADA0A-5516-492A-9FB4-ADDBC89480F0");

        /// <summary>
        /// OSP extensional strain.
        /// </summary>
        public static readonly Guid AROspExtensionalStrain = new Guid(" 29b4c125-c662-4c32-ab93-16911e44f22d");

        /// <summary>
        /// OSP extensional stress.
        /// </summary>
        public static readonly Guid AROspExtensionalStress = new Guid(" e775c9db-79ca-422b-97e7-06b781b84d21");

        /// <summary>
        /// OSP extensional storage modulus.
        /// </summary>
        public static readonly Guid AROspExtensionalStorageModulus = new Guid(" 7655552e-d38d-4834-b4a1-2a293b468242");

        /// <summary>
        /// OSP extensional loss modulus.
        /// </summary>
        public static readonly Guid AROspExtensionalLossModulus = new Guid(" e7979eb2-6b6f-466e-b96d-f6b1b41302a6");

        /// <summary>
        /// OSP extensional complex viscosity.
        /// </summary>
        public static readonly Guid AROspExtensionalComplexViscosity = new Guid(" 20c88b8c-79d2-4d50-a3b6-720d3ee1ebb1");

        /// <summary>
        /// Motor state.
        /// </summary>
        public static readonly Guid ARMotorState = new Guid(" b4303eeb-b7dd-48fc-900a-c1367aabd205");

        /// <summary>
        /// OSP accessory status.
        /// </summary>
        public static readonly Guid OspAccessoryStatus = new Guid(" {fdc389be-0e34-4353-af8b-0ee5d0bfd7cd}");

        /// <summary>
        /// Surface of the wall friction powder geometry.
        /// </summary>
        public static Guid WallFrictionPowderGeometrySurface = new Guid(" 94DA7E8F-73CD-42A7-9D80-B50E57E9BF4B");

        /// <summary>
        /// Whether the powder geometry surface is shown.
        /// </summary>
        public static Guid PowderGeometryShowSurface = new Guid(" 74BAF67A-FD3C-496F-AD97-B3901C4F2B4D");

        /// <summary>
        /// Whether strain constants are shown.
        /// </summary>
        public static Guid ShowStrainConstants = new Guid(" B97CDE97-D432-4C41-AFCF-B48EB0D1BD03");

        #region Powder Procedure Scalars

        /// <summary>
        /// Powder test gap.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestGap = new Guid(" {4A6DD3F9-CB93-4287-A3F2-FFCEF9F75295}");

        /// <summary>
        /// Powder test end gap.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestEndGap = new Guid(" {3BC95943-0DBC-4B17-BB62-E307278CF48E}");

        /// <summary>
        /// Powder test tip speed during conditioning.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestTipSpeedConditioning = new Guid(" {DE469FC4-5023-4A72-8AFC-48F17980C200}");

        /// <summary>
        /// Powder test tip speed going up.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestTipSpeedUp = new Guid(" {AA6BE262-91AA-4340-B745-BC7B9CB7FEEB}");

        /// <summary>
        /// Powder test tip speed going down.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestTipSpeedDown = new Guid(" {9D50716F-9A99-460D-AD15-E3E9835D0246}");

        /// <summary>
        /// Powder test helix angle during conditioning.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestHelixAngleConditioning = new Guid(" {4F9BB109-1104-4DD3-872E-4372F26FC4C8}");

        /// <summary>
        /// Powder test helix angle going up.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestHelixAngleUp = new Guid(" {C416FC4D-9834-4139-A8E9-B491A0494B18}");

        /// <summary>
        /// Powder test helix angle going down.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestHelixAngleDown = new Guid(" {04CD1F86-F60A-4D2A-A328-D9B36AF1A723}");

        /// <summary>
        /// Powder test axial speed going up.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestAxialSpeedUp = new Guid(" {D8B35E00-8632-4ABA-A764-D9A4CD7FDDAB}");

        /// <summary>
        /// Powder test axial speed going down.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestAxialSpeedDown = new Guid(" {E62897DD-CABA-408B-8F19-ABB7BCD4D2DB}");

        /// <summary>
        /// Powder test angular velocity going up.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestAngularVelocityUp = new Guid(" {F70F0DFB-9BE7-49DB-B8C6-9CEEDF42C9C3}");

        /// <summary>
        /// Powder test angular velocity going down.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestAngularVelocityDown = new Guid(" {F0CE1015-79E2-4287-ADD4-D413861CEC70}");

        /// <summary>
        /// Whether powder unconfined flow is enabled.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestUnconfinedFlowEnabled = new Guid(" {EB33D749-1213-4658-AFD2-D32FC2A9A368}");

        /// <summary>
        /// Whether powder confined flow is enabled.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestConfinedFlowEnabled = new Guid(" {E19F61E9-EA06-479C-9342-2E3854ED7CF2}");

        /// <summary>
        /// Powder control option for conditioning.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestControlOptionConditioning = new Guid(" {B3646D17-BAD9-4F40-A088-9CDCA63E375E}");

        /// <summary>
        /// Powder control option for unconfined flow.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestControlOptionUnconfined = new Guid(" {1F0FEB2C-B4B2-4BE7-88B3-68C16D2AB55D}");

        /// <summary>
        /// Powder control option for confined flow.
        /// </summary>
        public static readonly Guid ARProcedurePowderTestControlOptionConfined = new Guid(" {D438704B-40FE-4145-A9CE-77CCEAFF65A3}");

        /// <summary>
        /// Repeat count of the flowability step.
        /// </summary>
        public static readonly Guid ArProcedureFlowabilityStepRepeatCnt = new Guid(" {5436BB93-D835-44F3-823F-BFD55FE9601A}");

        /// <summary>
        /// Whether the powder preshear repeats.
        /// </summary>
        public static readonly Guid ArProcedurePowderPreShearRepeatOn = new Guid(" {73B26EE2-C389-4D17-A278-F1956854755F}");

        /// <summary>
        /// Whether powder shear peak detection is on.
        /// </summary>
        public static readonly Guid ArProcedurePowderShearPeakDetectionOn = new Guid(" {8329E22C-331B-434F-96EF-5344C2326154}");

        /// <summary>
        /// Steady state stress of the powder preshear.
        /// </summary>
        public static readonly Guid PowderPreshearSteadyStateStress = new Guid(" {A6F3535E-36CD-42DF-B7FA-2BB3383664D2}");

        /// <summary>
        /// Powder consolidating stress mode.
        /// </summary>
        public static readonly Guid ArProcedurePowderConsolidatingStressMode = new Guid(" {628C076B-98B1-4690-A924-A796A5943736}");

        /// <summary>
        /// List of preset powder consolidating stresses.
        /// </summary>
        public static readonly Guid ArProcedurePowderPresetConsolidatingStressList = new Guid(" {6034EF6E-045A-4A4C-B149-ABAD825618AA}");

        /// <summary>
        /// Powder shear test mode.
        /// </summary>
        public static readonly Guid ArProcedurePowderShearTestMode = new Guid(" {20BD8788-997F-40E9-8CCF-097F120A376B}");

        /// <summary>
        /// List of powder shear normal stresses.
        /// </summary>
        public static readonly Guid ArProcedurePowderShearNormalStressList = new Guid(" {A6DAC79D-72BF-4237-A1CA-8CBBDCDFE73E}");

        /// <summary>
        /// List of powder shear angular velocities.
        /// </summary>
        public static readonly Guid ArProcedurePowderShearAngularVelocityList = new Guid(" {CCFF6415-3B43-4D41-B1F2-5C781EEE08C7}");

        /// <summary>
        /// List of powder shear durations.
        /// </summary>
        public static readonly Guid ArProcedurePowderShearDurationList = new Guid(" {1BC5BA4E-2CBE-4415-8468-5E6761BE2E16}");

        /// <summary>
        /// Powder preshear stress.
        /// </summary>
        public static readonly Guid ArProcedurePowderPreShearStress = new Guid(" {029D1421-82A1-47FC-9D16-B9B568860CF7}");

        /// <summary>
        /// Powder preshear angular velocity.
        /// </summary>
        public static readonly Guid ArProcedurePowderPreShearAngularVelocity = new Guid(" {B424982F-F007-4BFA-9B3A-21D7FA9ADD39}");

        /// <summary>
        /// Angular velocity of the first powder preshear.
        /// </summary>
        public static readonly Guid ArProcedurePowderFirstPreShearAngularVelocity = new Guid(" {2FAC5DFA-2108-412F-B9B2-189B77287D82}");

        /// <summary>
        /// Powder preshear duration.
        /// </summary>
        public static readonly Guid ArProcedurePowderPreShearDuration = new Guid(" {B3BE42FC-EE21-4A8C-90CB-8407115412E3}");

        /// <summary>
        /// Duration of the first powder preshear.
        /// </summary>
        public static readonly Guid ArProcedurePowderFirstPreShearDuration = new Guid(" {E058D838-BD51-456A-BA98-29733049D283}");

        /// <summary>
        /// Displacement lag for powder peak detection in the first preshear.
        /// </summary>
        public static readonly Guid ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear = new Guid(" 977e8069-22a2-4144-b37d-7883a27127d1");

        /// <summary>
        /// Displacement lag for powder peak detection.
        /// </summary>
        public static readonly Guid ARProcedurePowderPeakDetectionDisplacementLag = new Guid(" A187272F-679A-4EB6-9421-302E5D087F73");

        /// <summary>
        /// Whether the powder step is a preshear sub step.
        /// </summary>
        public static readonly Guid ARProcedurePowderIsPreshearSubStep = new Guid(" 5c4e9fca-911d-4d4b-a08f-6b611158f325");
        
        /// <summary>
        /// Powder consolidation stress.
        /// </summary>
        public static readonly Guid ARProcedurePowderConsolidationStress = new Guid(" e02a04e5-b7a8-4080-b62c-8d467477fcf7");

        /// <summary>
        /// Normal stress increment for powder compressibility.
        /// </summary>
        public static Guid ARProcedurePowderCompressibilityNormalStressIncrement = new Guid(" {E7A491B8-84AD-4569-B21E-C7935986FC57}");
        /// <summary>
        /// Maximum normal stress for powder compressibility.
        /// </summary>
        public static Guid ARProcedurePowderCompressibilityMaxNormalStress = new Guid(" {578488C8-CC41-4F32-BA9A-E1E4FC1C47FF}");
        /// <summary>
        /// Equilibration time for powder compressibility.
        /// </summary>
        public static Guid ARProcedurePowderCompressibilityEquilibrationTime = new Guid(" {6363FF00-8BAD-4D7E-8F02-CCDF18C27C0B}");
        /// <summary>
        /// Whether powder compressibility inherits the normal stress.
        /// </summary>
        public static Guid ARProcedurePowderCompressibilityInheritNornalStress = new Guid(" {25785D6C-E0A2-49A7-97BA-279E754E93FF}");

        /// <summary>
        /// Whether a transient step saves all data.
        /// </summary>
        public static Guid ArProcedureTransientSaveAllData = new Guid(" {67AEA5E4-1FE1-499F-92B0-611B895B0154}");

        #endregion

        #region Best Practice Tests Scalars

        /// <summary>
        /// Whether the best practice method is enabled.
        /// </summary>
        public static readonly Guid BqrMethodEnabled = new Guid("{DB43BF34-30CF-429C-8DA9-50FD917E54AF}");

        /// <summary>
        /// Name of the best practice method.
        /// </summary>
        public static readonly Guid BqrMethodName = new Guid("{69EE1AAC-3FB6-4A53-892A-A4D261DF4F45}");

        /// <summary>
        /// Full file name template for best practice results.
        /// </summary>
        public static readonly Guid BqrMethodResultsFullFileNameTemplate = new Guid("{260A1020-7F44-4BF8-B4B7-2A1898A25A62}");

        /// <summary>
        /// Whether geometry validation requires a disposable geometry.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationRequireDisposable = new Guid("{9485280B-A13E-48AD-9F7A-0265D4FF8E78}");

        /// <summary>
        /// Whether geometry validation requires a solvent trap.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationRequireSolventTrap = new Guid("{EA043CDE-3E5A-481F-BEDD-2F8075F3C2BE}");

        /// <summary>
        /// Geometry type for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationGeometryType = new Guid("{1F49DE1B-5A43-44BD-B6AA-3B5BB7765590}");

        /// <summary>
        /// Material for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationMaterial = new Guid("{3142A84F-4A74-4A2F-9817-FB55E516FA9B}");

        /// <summary>
        /// Surface finish for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationSurfaceFinish = new Guid("{80819112-D420-4ED4-8864-5FE30A6F8E06}");

        /// <summary>
        /// Plate diameter for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationPlateDiameter = new Guid("{E0D9F627-6F25-4365-9F66-4C0315D6A53A}");

        /// <summary>
        /// Cone diameter for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationConeDiameter = new Guid("{D5C0B7E3-0F0C-4DED-B897-086A2B8A7407}");

        /// <summary>
        /// Cone angle for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationConeAngle = new Guid("{AB59D49F-A220-4AE9-A12A-127AC3A87AE5}");

        /// <summary>
        /// Cylinder type for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationCylinderType = new Guid("{91E1C4EB-1DD5-4B4D-81AF-DAA3DD06F31E}");

        /// <summary>
        /// Cylinder bob diameter for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationCylinderBobDiameter = new Guid("{6A15AF44-0A6A-473B-B2EE-688C5CCCE38B}");

        /// <summary>
        /// Double wall outside bob diameter for geometry validation.
        /// </summary>
        public static readonly Guid BqrMethodGeometryValidationDoubleWallOutsideBobDiameter = new Guid("{F561D9C5-3B1E-4835-B765-ED294ED9EB55}");

        /// <summary>
        /// Gap of the loading screen. Each screen has the same five ids: gap, title, instructions,
        /// image name and action.
        /// </summary>
        public static readonly Guid BqrMethodLoadingScreenGap = new Guid("{23ac2530-072f-445f-9e9d-806c9bf0f93b}");

        /// <summary>
        /// Title of the loading screen.
        /// </summary>
        public static readonly Guid BqrMethodLoadingScreenTitle = new Guid("{4e57f174-88ab-463b-bd0f-863b6aa7a915}");

        /// <summary>
        /// Instructions on the loading screen.
        /// </summary>
        public static readonly Guid BqrMethodLoadingScreenInstructions = new Guid("{98a8880f-6d7b-4bcf-9d1c-b6ced7e65406}");

        /// <summary>
        /// Image name for the loading screen.
        /// </summary>
        public static readonly Guid BqrMethodLoadingScreenImageName = new Guid("{a56ce8c5-0096-4fe4-8389-fd243732ab38}");

        /// <summary>
        /// Action of the loading screen.
        /// </summary>
        public static readonly Guid BqrMethodLoadingScreenAction = new Guid("{669c539d-600f-4761-92b3-268cf0d35d54}");

        /// <summary>
        /// Gap of the trim screen.
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenGap = new Guid("{18112ff0-0096-4166-849e-a80defa158e8}");

        /// <summary>
        /// Title of the trim screen.
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenTitle = new Guid("{bd41cb81-d4e1-4019-a9e9-dad950294aee}");

        /// <summary>
        /// Instructions on the trim screen.
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenInstructions = new Guid("{75cf637b-5bbc-498c-8e22-07f469134ccf}");

        /// <summary>
        /// Image name for the trim screen.
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenImageName = new Guid("{ef415fc7-de11-48e9-bec9-56283dba29e0}");

        /// <summary>
        /// Action of the trim screen.
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenAction = new Guid("{14a6b80d-0604-469d-ad10-20a9ce4f15ee}");

        /// <summary>
        /// Should the trim screen be displayed
        /// </summary>
        public static readonly Guid BqrMethodTrimScreenSkip = new Guid("{ec10d8e2-565c-4110-aa3d-772d0b6c4778}");

        /// <summary>
        /// Gap of the verify loading screen.
        /// </summary>
        public static readonly Guid BqrMethodVerifyLoadingScreenGap = new Guid("{3a4c1976-8a78-49ee-b4d1-76041867d0ce}");

        /// <summary>
        /// Title of the verify loading screen.
        /// </summary>
        public static readonly Guid BqrMethodVerifyLoadingScreenTitle = new Guid("{fe06b1a5-5eef-4923-a494-57d2247fea94}");

        /// <summary>
        /// Instructions on the verify loading screen.
        /// </summary>
        public static readonly Guid BqrMethodVerifyLoadingScreenInstructions = new Guid("{68354dca-37a3-4c6e-809d-8e8cfd65ea03}");

        /// <summary>
        /// Image name for the verify loading screen.
        /// </summary>
        public static readonly Guid BqrMethodVerifyLoadingScreenImageName = new Guid("{cb2b5277-9d1e-48ab-a408-baadb5a34302}");

        /// <summary>
        /// Action of the verify loading screen.
        /// </summary>
        public static readonly Guid BqrMethodVerifyLoadingScreenAction = new Guid("{f9d2f2c3-a7bf-4087-9199-1723d2ebd81e}");

        /// <summary>
        /// Gap of the first clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean1ScreenGap = new Guid("{46487ddc-256c-462d-b620-38c586dbc272}");

        /// <summary>
        /// Title of the first clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean1ScreenTitle = new Guid("{94fefcc4-ea5a-4bfb-b722-ee1766f16a07}");

        /// <summary>
        /// Instructions on the first clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean1ScreenInstructions = new Guid("{af999628-3bc5-466a-a25a-2946c0fe3e7f}");

        /// <summary>
        /// Image name for the first clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean1ScreenImageName = new Guid("{8cd30e50-cdf7-42b7-acb1-12bf6072d015}");

        /// <summary>
        /// Action of the first clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean1ScreenAction = new Guid("{1d4b3f40-38fc-4ecb-98c4-07129a20cc34}");

        /// <summary>
        /// Gap of the second clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean2ScreenGap = new Guid("{ee90f860-7af6-4859-98aa-de645dfe1e3b}");

        /// <summary>
        /// Title of the second clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean2ScreenTitle = new Guid("{a1b0f2fa-459a-435a-8d77-02ed98e08028}");

        /// <summary>
        /// Instructions on the second clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean2ScreenInstructions = new Guid("{229d789e-c8b5-423a-a4d8-a0f34a3edbb0}");

        /// <summary>
        /// Image name for the second clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean2ScreenImageName = new Guid("{90afa6d5-73e4-431e-b131-bc7ffb82c2af}");

        /// <summary>
        /// Action of the second clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean2ScreenAction = new Guid("{2de69f27-1a6a-4022-8c7c-b752e760a4ca}");

        /// <summary>
        /// Gap of the third clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean3ScreenGap = new Guid("{649d2791-4d24-4692-bb34-a480ce8f9319}");

        /// <summary>
        /// Title of the third clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean3ScreenTitle = new Guid("{7ca96110-ef07-425b-8b76-54c96cf9aa40}");

        /// <summary>
        /// Instructions on the third clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean3ScreenInstructions = new Guid("{0962d012-1cb8-4a90-aa24-9e91172c5cf1}");

        /// <summary>
        /// Image name for the third clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean3ScreenImageName = new Guid("{e1e7f199-2ef5-44cc-9f69-e0a76a9ead33}");

        /// <summary>
        /// Action of the third clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean3ScreenAction = new Guid("{f185b6dc-f24a-42f2-97b4-d03dc42dba81}");

        /// <summary>
        /// Gap of the fourth clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean4ScreenGap = new Guid("{77a61d04-cb44-4c93-82cc-08cb1b44294a}");

        /// <summary>
        /// Title of the fourth clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean4ScreenTitle = new Guid("{a03da098-3acf-466a-adef-ddd4354ab91a}");

        /// <summary>
        /// Instructions on the fourth clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean4ScreenInstructions = new Guid("{8dfb4dfc-3524-40d0-a474-8294e24667e0}");

        /// <summary>
        /// Image name for the fourth clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean4ScreenImageName = new Guid("{3f207cec-5fcd-4675-aa76-5f20c807cabc}");

        /// <summary>
        /// Action of the fourth clean screen.
        /// </summary>
        public static readonly Guid BqrMethodClean4ScreenAction = new Guid("{3f5f89ff-204a-485b-a7f4-24686c17e512}");

        /// <summary>
        /// Gap of the reinstall screen.
        /// </summary>
        public static readonly Guid BqrMethodReinstallScreenGap = new Guid("{EBF6E691-20C6-494E-A735-402167320E44}");

        /// <summary>
        /// Title of the reinstall screen.
        /// </summary>
        public static readonly Guid BqrMethodReinstallScreenTitle = new Guid("{802921FC-0F04-4D54-B046-5BF432CE51E8}");

        /// <summary>
        /// Instructions on the reinstall screen.
        /// </summary>
        public static readonly Guid BqrMethodReinstallScreenInstructions = new Guid("{641CC870-A8CD-4187-BA36-78286D2AADD6}");

        /// <summary>
        /// Image name for the reinstall screen.
        /// </summary>
        public static readonly Guid BqrMethodReinstallScreenImageName = new Guid("{138D3E13-C9D0-4C9B-9BC5-3C48456BCADE}");

        /// <summary>
        /// Action of the reinstall screen.
        /// </summary>
        public static readonly Guid BqrMethodReinstallScreenAction = new Guid("{7A0C4BFE-456B-4000-BCDF-5E0056DDD724}");

        #endregion
        #region Flow DEA Scalars

        /// <summary>
        /// Stores the list of selected variables for the flow dielectric equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureDielectricFlowEquilibriumVariables = new Guid("{5E94525B-ACA5-4A55-945D-37DD9214907C}");

        /// <summary>
        /// Contains a single variable for the flow dielectric termination tester.
        /// </summary>
        public static readonly Guid ARProcedureDielectricFlowTerminationVariable = new Guid("{07F84EC5-323B-4DA1-84B9-D89783293013}");

        /// <summary>
        /// Stores the list of selected variables for the flow dielectric termination tester.
        /// </summary>
        public static readonly Guid ARProcedureDielectricFlowTerminationVariables = new Guid("{DC2324F5-5A67-4A1C-88EB-7E22909DB2C7}");

        /// <summary>
        /// Contains a single variable for the flow dielectric equilibrium tester.
        /// </summary>
        public static readonly Guid ARProcedureDielectricFlowEquilibriumVariable = new Guid("{8EE95CF5-7D6F-4105-A1FF-4FE539B625AF}");

        #endregion

        #region Stress Relaxation

        /// <summary>
        /// Motor stiffness for the stress relaxation step.
        /// </summary>
        public static Guid ARProcedureMotorStiffness = new Guid("{3BAA711B-557E-49FB-A211-8B1995F8A449}");

        #endregion

        #region Shear Relaxation

        // Shear Relaxation Step scalars
        public static readonly Guid ARProcedureShearRelaxationWaitUntilTimeout = new Guid("{5FA798EE-4EE1-4E2B-9AFE-B74AFA2DFB32}");
        /// <summary>
        /// Shear relaxation time.
        /// </summary>
        public static readonly Guid ARProcedureShearRelaxationTime = new Guid("F1A2B3C4-D5E6-4f78-9A1B-2C3D4E5F6A7B");
        /// <summary>
        /// Motor mode of the shear relaxation step.
        /// </summary>
        public static readonly Guid ARProcedureShearRelaxationMotorMode = new Guid("1A2B3C4D-5E6F-4789-A1B2-C3D4E5F6A7B8");
        /// <summary>
        /// Shear relaxation type.
        /// </summary>
        public static readonly Guid ARProcedureShearRelaxationType = new Guid("{8A8D6728-5E84-426E-9D17-47424209D733}");
        /// <summary>
        /// Torque tolerance for shear relaxation.
        /// </summary>
        public static readonly Guid ARProcedureShearRelaxationTorqueTolerance = new Guid("2B3C4D5E-6F78-49A1-B2C3-D4E5F6A7B8C9");
        /// <summary>
        /// Angular velocity tolerance for shear relaxation.
        /// </summary>
        public static readonly Guid ARProcedureShearRelaxationAngularVelocityTolerance = new Guid("3C4D5E6F-789A-41B2-C3D4-E5F6A7B8C9D0");

        #endregion

        #region Maintain Axial Force

        /// <summary>
        /// Whether the step maintains axial force.
        /// </summary>
        public static Guid ARProcedureMaintainAxialForce = new Guid("{02E9AECB-07B5-4CE9-8079-68A40F1FE08F}");

        #endregion

        #region OWCH

        /// <summary>
        /// Whether Fourier transform windowing is applied in OWCH.
        /// </summary>
        public static readonly Guid ARProcedureOwchApplyFTWindowing = new Guid("{5422DBE4-FAD0-48D3-BCC2-4799546C441A}");

        /// <summary>
        /// Tukey window factor for the OWCH Fourier transform.
        /// </summary>
        public static readonly Guid ARProcedureOwchFTTukeyWindowFactor = new Guid("{486B73D1-106F-49E8-A098-32A977615B63}");

        #endregion

        #region Delay Temperature Ramp GUID

        /// <summary>
        /// Whether the temperature ramp is delayed.
        /// </summary>
        public static readonly Guid ARProcedureDelayTemperatureRamp = new Guid("{51410B22-BD47-4742-AD3E-5EFD0B449B5C}");

        #endregion

        #region Oscillation Reset Auto Strain

        /// <summary>
        /// Whether auto strain is reset at the start of an oscillation step.
        /// </summary>
        public static Guid AROscillationResetAutoStrainAtStartOfStep = new Guid("{CDAFD864-7095-4CF0-8EE6-18B3078E5B33}");

        #endregion
    }
}
