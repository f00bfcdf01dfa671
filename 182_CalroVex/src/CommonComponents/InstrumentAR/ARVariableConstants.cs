namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;

    /// <summary>
    /// Guids identifying the instrument variables
    /// </summary>
    public class ARVariableConstants
    {
        /// <summary>
        /// The constructor is protected so the class cannot be created directly from outside but
        /// can still be derived from. All members are static, so no instance is needed to read
        /// them.
        /// </summary>
        protected ARVariableConstants() { }

        /// <summary>
        /// Guid for instrument version string
        /// Note that this string is used as a key to entry 'ARInstrumentVersion' - the revision string e.g. “1.00.012 dev0”
        /// in the file ConnectedInstrument.ini
        /// </summary>
        public static Guid ARInstrumentVersionString = new Guid(" 40cb1eed-f737-43f1-9a83-d804e0790bf0");
        /// <summary>
        /// Key for the instrument error state string. The leading space in the literal does not
        /// matter because Guid parsing trims surrounding whitespace. Every key in this class must
        /// stay unique, because a repeated value would make two variables share one lookup entry.
        /// </summary>
        public static Guid ARInstrumentErrorStateString = new Guid(" b24dad66-fd6e-44b0-b58d-38e3c4cabb3f");
        /// <summary>
        /// Key for the temperature state string. Like the other entries here, the value must not
        /// change once data has been stored under it, or older saved lookups will stop matching.
        /// </summary>
        public static Guid ARTemperatureStateString = new Guid(" 8a504169-3475-48b9-9e40-22cb3b3b3d5a");

        /// <summary>
        /// Starch Cell Factor
        /// </summary>
        public static Guid ARGeometryStarchCellCalibrationFactor = new Guid(" b17e6b23-d1e6-4a7b-9e4d-76173726b1e1");

        /// <summary>
        /// Over Torque Protection
        /// </summary>
        public static Guid ARBreakProtectionEnabled = new Guid(" 1b7c485c-9cbd-4bb9-b6f0-d64b1bc8610e");

        /// <summary>
        /// Current sample temperature
        /// </summary>
        public static Guid ARTemperature = new Guid(" d86c3771-41c7-482d-aeb2-4e2aec520040");

        /// <summary>
        /// Current set point for temperature
        /// </summary>
        public static Guid ARTemperatureSetPoint = new Guid(" 67fb2c5e-9d8d-498f-915a-328b371321b0");

        /// <summary>
        /// A temperature to use for user setpoints
        /// </summary>
        public static Guid ARTemperatureUserSetPoint = new Guid(" eed9adff-c142-494b-8884-52b9eb692f33");

        /// <summary>
        /// The temperature setpoint to use when sending commands
        /// </summary>
        public static Guid ARTemperatureSetPointToSend = new Guid(" 5591b74e-a236-4ed8-8346-ee9b8d06c2cf");

        /// <summary>
        /// Current temperature system to read from the instrument to get the current temperature
        /// </summary>
        public static Guid ARTemperatureSystemRead = new Guid(" 2d4488a7-4a85-4156-a878-732c7faf3c61");

        /// <summary>
        /// The temperature system to control
        /// </summary>
        public static Guid ARTemperatureSystemControl = new Guid(" 075ea16a-8eb6-48fc-972f-32e8cdac5eab");

        /// <summary>
        /// The temperature system to use while collecting data to get the instrument status
        /// </summary>
        public static Guid ARTemperatureSystemForStatus = new Guid(" cd3416bd-a3fd-4af6-85a5-77ca77743486");

        /// <summary>
        /// The temperature system provided by the current geometry
        /// </summary>
        public static Guid ARGeometryTemperatureSystem = new Guid(" af7d46e4-7afc-4d0a-b14e-a45ec4c56d23");

        /// <summary>
        /// Current torque
        /// </summary>
        public static Guid ARTorque = new Guid(" 54feadd6-cdf1-4837-82fd-1fd98aa79178");

        /// <summary>
        /// Torque setpoint
        /// </summary>
        public static Guid ARTorqueSetPoint = new Guid(" 120865fa-f191-4ef6-835f-4119574324f4");

        /// <summary>
        /// The torque, taking the working torque from the gui.
        /// </summary>
        public static Guid ARTorqueEntered = new Guid(" f9eb1320-761e-4f83-91e7-1d9d9162d637");

        /// <summary>
        /// Current stress
        /// </summary>
        public static Guid ARStress = new Guid(" efcf0af3-6cf4-438c-8fae-b95adad02bdf");

        /// <summary>
        /// The stress, taking the working stress from the gui.
        /// </summary>
        public static Guid ARStressEntered = new Guid(" 8c24ef94-4565-4a18-b5bb-017e85875446");

        /// <summary>
        /// Current angular velocity
        /// </summary>
        public static Guid ARVelocity = new Guid(" 82b8a50d-5f7e-4992-a5e7-7d70edff5594");

        /// <summary>
        /// Angular Velocity set point
        /// </summary>
        public static Guid ARVelocitySetPoint = new Guid(" 17933370-279a-4aa1-ad42-523fd900ef2d");

        /// <summary>
        /// The angular velocity, taking the working velocity from the gui.
        /// </summary>
        public static Guid ARVelocityEntered = new Guid(" c42f3092-ff2d-4046-82d6-4b420f10490b");

        /// <summary>
        /// Current shear rate
        /// </summary>
        public static Guid ARShearRate = new Guid(" e666cf08-4304-4503-9ef9-fed5aaf67651");

        /// <summary>
        /// Shear Rate
        /// </summary>
        public static Guid ARShearRateEntered = new Guid(" a401a69a-6728-4d28-b9dd-0b676d1fadef");

        /// <summary>
        /// Current displacement
        /// </summary>
        public static Guid ARDisplacement = new Guid(" 97b454d6-1923-46c1-bd98-5d514ac5d8d7");

        /// <summary>
        /// Displacement setpoint
        /// </summary>
        public static Guid ARDisplacementSetPoint = new Guid(" e54dac3f-edac-45ba-887e-bf3f315f5f2a");

        /// <summary>
        /// The displacement, taking the working displacement from the gui.
        /// </summary>
        public static Guid ARDisplacementEntered = new Guid(" 080017a9-bbda-45dd-b6bc-fee3f3e8cc6e");

        /// <summary>
        /// Current strain
        /// </summary>
        public static Guid ARStrain = new Guid(" 85833165-54f8-4db9-b529-9e6fa70f32f2");

        /// <summary>
        /// Strain
        /// </summary>
        public static Guid ARStrainEntered = new Guid(" dc1d7ae5-6c7c-4c41-8e3c-a7eb1686955e");

        /// <summary>
        /// Current strain in %
        /// </summary>
        public static Guid ARStrainPercent = new Guid(" 3bddb9ab-b333-44f6-bcbf-f7db3ec3818a");

        /// <summary>
        /// Strain in %
        /// </summary>
        public static Guid ARStrainPercentEntered = new Guid(" 6207d2f9-8c9d-4535-b984-c0c5672fd6d1");

        /// <summary>
        /// Current viscosity
        /// </summary>
        public static Guid ARViscosity = new Guid(" adf0263e-4a82-4e10-97f8-3bcbb22175c9");

        /// <summary>
        /// Current pressure
        /// </summary>
        public static Guid ArHspcCellPressure = new Guid(" 71d1c74a-1b8e-4f82-842a-62db7232ea48");

        /// <summary>
        /// Controlled variable for Oscillatory procedures
        /// </summary>
        public static Guid ARProcedureOscillationControlledVariable = new Guid(" fb7fa85b-7b74-45d3-906e-9dd1410edd4c");

        /// <summary>
        /// Controlled variable for Oscillatory procedures
        /// </summary>
        public static Guid ARProcedureOscillationControlledVariableWithStrainRate = new Guid(" {9F89D48C-1780-44F3-9803-C2B4A12D9F20}");

        /// <summary>
        /// Controlled variable for Axial Oscillatory procedures
        /// </summary>
        public static Guid ARProcedureOscillationAxialControlledVariable = new Guid(" {E712860B-F4CD-4184-8334-E08B9C1AC1E9}");

        /// <summary>
        /// Controlled variable for Manual Oscillation procedures
        /// </summary>
        public static Guid ARProcedureManualOscillationControlledVariable = new Guid(" 9e4a05a7-dd02-4073-8786-7dece6aa3781");

        /// <summary>
        /// Number of sampling cycles for an oscillation step
        /// </summary>
        public static Guid ARProcedureSamplingCycles = new Guid(" b8ae0930-37fc-445c-b705-e5242a754ded");

        /// <summary>
        /// Time for sampling for an oscillation step
        /// </summary>
        public static Guid ARProcedureSamplingTime = new Guid(" b4d523a0-4f77-4f66-9063-e1f9524e11ea");

        /// <summary>
        /// Number of cycles during conditioning
        /// </summary>
        public static Guid ARProcedureConditioningCycles = new Guid(" 7100cf50-b2b4-4efd-9210-dbb32ff8d7eb");

        /// <summary>
        /// Time of conditioning period
        /// </summary>
        public static Guid ARProcedureConditioningTime = new Guid(" 139183bb-808a-4d4b-ab3b-5ecffd85a488");

        /// <summary>
        /// Conditioning type for an oscillation step
        /// </summary>
        public static Guid ARProcedureOscillationConditioningType = new Guid(" 53aa7f3f-9029-42dd-a7d1-c732f9677894");

        /// <summary>
        /// Sampling type for an oscillation step
        /// </summary>
        public static Guid ARProcedureOscillationSamplingType = new Guid(" 3bed655c-84f8-4637-9300-7c36f9c1a455");

        /// <summary>
        /// Number of points for waveform controlled strain
        /// </summary>
        public static Guid ARProcedureWaveformNumberOfPoints = new Guid(" 58b9699c-65c9-400b-995e-01ecfd2043aa");

        /// <summary>
        /// Controlled flow variable for Oscillatory procedures
        /// </summary>
        public static Guid ARProcedureOscillationControlledFlowVariable = new Guid(" 25921733-5370-4773-bce9-83818680eeb9");

        /// <summary>
        /// The controlled stress type being used, constant or ramp
        /// </summary>
        public static Guid ARProcedureControlledStressType = new Guid(" c2ae5472-5389-4a47-ad50-45a85892caaf");

        /// <summary>
        /// The controlled strain type being used, constant or ramp
        /// </summary>
        public static Guid ARProcedureControlledStrainType = new Guid(" b9a55577-df74-4b84-983f-c63dbdc801e5");

        /// <summary>
        /// The manual oscillation controlled strain type being used, constant or ramp
        /// </summary>
        public static Guid ARManualOscillationControlledStrainType = new Guid(" 02e025d7-2e93-4923-b66d-e7e020f0e446");

        /// <summary>
        /// Is a continuous step?
        /// </summary>
        public static Guid ARProcedureIsContinuous = new Guid(" bfa4a060-1650-4a2c-a3b2-9286087a9ef5");

        /// <summary>
        /// Motor Mode being used
        /// </summary>
        public static Guid ARProcedureMotorMode = new Guid(" 114157d9-b4f4-4fb0-b6a7-af8c84a36732");

        /// <summary>
        /// The initial stress for controlled strain
        /// </summary>
        public static Guid ARProcedureInitialOscillatoryStress = new Guid(" 1bdfb9bf-26d4-4418-80e6-b37328a947b5");

        /// <summary>
        /// The initial torque for controlled strain
        /// </summary>
        public static Guid ARProcedureInitialOscillatoryTorque = new Guid(" e511d29d-566f-401f-8667-e63238fbaf33");

        /// <summary>
        /// The starting torque/stress guess is from the previous step as distinct from from the last controlled strain value
        /// </summary>
        public static Guid ARProcedureStartingGuessFromPreviousStep = new Guid(" 4b1aa5fe-a7af-4692-acb0-8c6344f17fce");

        /// <summary>
        /// The lower torque/stress limit for controlled strain
        /// </summary>
        public static Guid ARProcedureLowerTorqueLimit = new Guid(" 2b779ab8-a144-4be0-9641-ad7b2adc2e82");

        /// <summary>
        /// The number of tries to use for controlled strain
        /// </summary>
        public static Guid ARProcedureControlledStrainNumberOfTries = new Guid(" 9de3019f-d983-4615-82be-8416b95d9fab");

        /// <summary>
        /// The tolerance to use for controlled strain in percent
        /// </summary>
        public static Guid ARProcedureControlledStrainTolerance = new Guid(" 83206f51-cdb7-4db8-a23e-a0fd0cbea6cd");

        /// <summary>
        /// Whether to only accept the final point of a controlled strain measurement
        /// </summary>
        public static Guid ARProcedureStoreAllTriesAsPoints = new Guid(" 4359653f-bf58-4d8f-b7db-481342f663f8");

        /// <summary>
        /// Get information about what points were recorded
        /// </summary>
        public static Guid ARProcedureStoreTryInformation = new Guid(" c81be069-d9ed-45e5-bc96-427df4d716c2");

        /// <summary>
        /// The initial stress type
        /// </summary>
        public static Guid ARProcedureInitialStressType = new Guid(" 6b11a54c-8c08-4df9-9e8e-4f771a5a5ac7");

        /// <summary>
        /// Type of Parallel Plate
        /// </summary>
        public static Guid ARParallelPlateMaterial = new Guid(" 9d98a58e-8122-433a-ae03-42f4252351d4");

        /// <summary>
        /// Type of Cone Plate
        /// </summary>
        public static Guid ARConePlateMaterial = new Guid(" 1182c311-db9b-4706-9faf-d8c1d42f10fd");

        /// <summary>
        /// Type of Concentric Cylinders
        /// </summary>
        public static Guid ARConcentricCylindersMaterial = new Guid(" 12df5625-d791-4e39-8237-28591b99f35a");

        /// <summary>
        /// Type of High Pressure Concentric Cylinders
        /// </summary>
        public static Guid ArHspcConcentricCylindersMaterial = new Guid(" f53a87e5-0db9-4e4a-82fd-a9b692483375");

        /// <summary>
        /// Temperature Ramp Hold Time/Ramp Rate
        /// </summary>
        public static Guid ARProcedureTemperatureRampTimeType = new Guid(" ead6f071-96e1-475f-b7bc-a91ea5af4553");

        /// <summary>
        /// Number of Temperature
        /// </summary>
        public static Guid ARProcedureNumberOfTemperatures = new Guid(" d9c66f39-ed8d-4f3b-91d9-80a87fdf165f");

        /// <summary>
        /// Increment Type
        /// </summary>
        public static Guid ARProcedureTemperatureIncrementType = new Guid(" 878f3fc6-8afa-447f-a2b9-ae6eee276078");

        /// <summary>
        /// Harmonic Analysis
        /// </summary>
        public static Guid ARProcedureHarmonicAnalysis = new Guid(" 23d94a62-3581-439d-acf5-e5f37224a305");

        /// <summary>
        /// Harmonic ratio
        /// </summary>
        public static Guid ARProcedureHarmonicRatio = new Guid(" 5b1a6e35-0cf2-4226-a4b6-399f8fd963ff");

        /// <summary>
        /// Whether to do a harmonic analysis or ratio
        /// </summary>
        public static Guid ARProcedureHarmonicRatioOrAnalysis = new Guid(" c1a7bd5b-22fd-403f-8dc4-c494a66d3343");

        /// <summary>
        /// Store harmonics in separate zones
        /// </summary>
        public static Guid ARProcedureStoreHarmonicsSeparateZones = new Guid(" ceab776a-302c-43dd-9110-2518d1046cc5");

        /// <summary>
        /// The norml force range limit time
        /// </summary>
        public static Guid ControlNormalForceActionOutsideRange = new Guid(" 729c4e08-ba5a-47ec-a374-5a9059791a21");

        /// <summary>
        /// Tension or compression for normal force control
        /// </summary>
        public static Guid ControlNormalForceTensionOrCompression = new Guid(" 84d49d8b-f37e-421c-94bb-a1191a3222ba");

        /// <summary>
        /// Controlled normal force
        /// </summary>
        public static Guid ControlNormalForceActive = new Guid(" c2cd96ca-e9cc-4ddf-8639-4b42bf54fdfd");

        /// <summary>
        /// Tolerance for control normal force
        /// </summary>
        public static Guid ControlNormalForceTolerance = new Guid(" 3fcfda4d-2f4c-4d07-b2f3-3b1b9fdc4af7");

        /// <summary>
        /// Set Initial setting for Normal force
        /// </summary>
        public static Guid ControlNormalForceSetInitial = new Guid(" 3a75d90a-c10f-4e73-9c7c-0288419d0c9a");

        /// <summary>
        /// Force Up limit for gap change - when outside the range
        /// </summary>
        public static Guid ControlNormalForceGapChangeLimitUp = new Guid(" a3a0c62e-e8f8-4d74-9ad7-99d93992c04d");

        /// <summary>
        /// Force Down limit for gap change - when outside the range
        /// </summary>
        public static Guid ControlNormalForceGapChangeLimitDown = new Guid(" b7fb482f-fef4-4332-90b2-0cd131675e28");

        /// <summary>
        /// Control Normal Force Value
        /// </summary>
        public static Guid ControlNormalForce = new Guid(" 6ef032b9-3655-4dc6-9f28-12a88e2ff40f");

        /// <summary>
        /// Gap Monitor Mode (For Dynamic Tension Monitoring)
        /// </summary>
        public static Guid GapMonitorMode = new Guid(" 97adc247-26a6-46d7-953f-46d5f203e5b1");

        /// <summary>
        /// Waveform Torque
        /// </summary>
        public static Guid ARWaveformTorque = new Guid(" 1b1f0a1d-a0ee-4711-8b79-8268835814e5");

        /// <summary>
        /// Waveform Displacement
        /// </summary>
        public static Guid ARWaveformDisplacement = new Guid(" 8fca8fda-f114-4142-b0af-e9c1b0e03366");

        /// <summary>
        /// Sample Compression Mode
        /// </summary>
        public static Guid SampleCompressionMode = new Guid(" 0870e6be-8942-4e85-945c-2a2c42389543");

        /// <summary>
        /// Oscillatory Map Type
        /// 0 - "Map", or
        /// 1 - "Custom."
        /// </summary>
        public static Guid OscMapType = new Guid(" 2be66e1b-23b9-4585-a44f-b869a0b08b70");

        /// <summary>
        /// Number of iterations when mapping the oscillatory curve
        /// </summary>
        public static Guid OscMapMaxNumberOfTries = new Guid(" 58b328f8-72a9-4c8c-90de-0a67f4022db2");

        /// <summary>
        /// Number of points for custom mapping mode
        /// </summary>
        public static Guid OscMapNumberOfPoints = new Guid(" ad42c415-7078-49e8-8c53-17738a3700d6");

        /// <summary>
        /// Slot Number for Mapping
        /// </summary>
        public static Guid OscMapSlotNumber = new Guid(" 32757c2d-de73-47d9-93f1-44561240f153");

        /// <summary>
        /// In oscillatory mapping procedure
        /// </summary>
        public static Guid OscMapPerforming = new Guid(" 24a3f794-1260-4d61-a3b5-f4e8f59efca3");

        /// <summary>
        /// Map frequency
        /// </summary>
        public static Guid OscMapFrequency = new Guid(" 1a328b04-a33f-4c14-8dd4-e7b13305a35b");

        /// <summary>
        /// Map start frequency
        /// </summary>
        public static Guid OscMapStartFrequency = new Guid(" 1b2b9330-71ef-4618-be05-eeac6c9425f7");

        /// <summary>
        /// Map end frequency
        /// </summary>
        public static Guid OscMapEndFrequency = new Guid(" 613d7245-3d61-4b85-8299-b6dee153ca2e");

        /// <summary>
        /// Map displacement
        /// </summary>
        public static Guid OscMapDisplacement = new Guid(" 09c8b7ea-0715-4459-932b-473c70e4d7d7");

        /// <summary>
        /// Map start displacement
        /// </summary>
        public static Guid OscMapStartDisplacement = new Guid(" 8d4d19b9-7a90-4e14-af88-1d96b5ef6e4f");

        /// <summary>
        /// Map end displacement
        /// </summary>
        public static Guid OscMapEndDisplacement = new Guid(" eaa36555-2c1c-4f99-8ba0-177568c3c5f6");

        /// <summary>
        /// Total multiplier
        /// </summary>
        public static Guid ARProcedureTotalMultiplier = new Guid(" 445b2b69-29c1-4140-844f-25a9f7e138a4");

        /// <summary>
        /// Which mode to use when setting zero at gap
        /// </summary>
        public static Guid GapZeroSettingMode = new Guid(" 838504f9-9c8d-4daf-a9cc-007afbf3a366");

        /// <summary>
        /// Which normal force to use when setting zero at gap. 
        /// </summary>
        public static Guid GapZeroNormalForce = new Guid(" 6349d60c-348a-4ec7-af8e-5f15bc1dfb72");

        /// <summary>
        /// Retrieve the normal force going into compression at the time of setting zero gap
        /// </summary>
        public static Guid CompressionNormalForce = new Guid(" e75c18dd-0c5f-41e5-9138-89126ca8492f");

        /// <summary>
        /// Retrieve the sample deformation (gap distance) at the time of setting zero gap. 
        /// </summary>
        public static Guid CompressionDistance = new Guid(" 55898f2e-df43-4ea0-9e42-a914b1dcb646");

        /// <summary>
        /// Gap velocity
        /// </summary>
        public static Guid GapVelocity = new Guid(" 8967d5cb-705a-4dd8-8317-a705e00d6c24");

        /// <summary>
        /// Gap set near velocity
        /// </summary>
        public static Guid GapSetNearVelocity = new Guid(" 8ee7a458-5b7b-4433-9505-db436fb96599");

        /// <summary>
        /// Gap set far velocity
        /// </summary>
        public static Guid GapSetFarVelocity = new Guid(" 4ae7c179-cc64-491d-ada7-0adf035f0893");

        /// <summary>
        /// Velocity for going to the gap set command
        /// </summary>
        public static Guid GeneralGotoGapSetVelocity = new Guid(" d3fa06ff-7968-48bf-b03f-f49d55e27e10");

        /// <summary>
        /// Liquid Nitrogen control mode. Other EvoLab control options are Disabled and Watercooling
        /// </summary>
        public static Guid ETCLiquidNitrogenControl = new Guid(" 49624e6a-fbbe-4244-90fa-000fcf9c6941");

        /// <summary>
        /// Use I2C temperature control
        /// </summary>
        public static Guid TemperatureControlEnabled = new Guid(" d89733e0-2411-4ddb-810a-f5d26622b012");

        /// <summary>
        /// Is the electric heated upper plate fitted?
        /// </summary>
        public static Guid ARUpperTemperatureSystemFitted = new Guid(" 23b222cb-2368-4682-883f-ff8423ed5ec7");

        /// <summary>
        /// Last temperature of the cooling water or ultra high performance peltier
        /// </summary>
        public static Guid CoolingWaterOrUHPTemperature = new Guid(" 6e72301a-cf05-4eb9-88ee-5148694c0373");

        /// <summary>
        /// Minimum and maximum of the temperature of cooling water or ultra high performance peltier
        /// </summary>
        public static Guid CoolingWaterOrUHPRange = new Guid(" 5acf17cf-e0f2-4618-b5c1-137724c6c968");

        /// <summary>
        /// UHP thermal mass in J/K
        /// </summary>
        public static Guid UHPThermalMass = new Guid(" 6413d383-ce93-4267-b8de-1f6df6150ffe");

        /// <summary>
        /// ArUhpGradientCalibrationOffset
        /// </summary>
        public static Guid UHPGradientCalibrationOffset = new Guid(" 96ad1cd2-9aea-4c73-92c7-81d260fc847e");

        /// <summary>
        /// ArUhpGradientCalibrationSpan
        /// </summary>
        public static Guid UHPGradientCalibrationSpan = new Guid(" 2f818cb5-be0c-4a48-87da-f0ba27922308");

        /// <summary>
        /// Current Temperature System Offset
        /// </summary>
        public static Guid CurrentTemperatureSystemOffset = new Guid(" 21425b36-4999-43a8-a1c4-037c7ad9fa7c");

        /// <summary>
        /// Current Temperature System Span
        /// </summary>
        public static Guid CurrentTemperatureSystemSpan = new Guid(" f68d74e1-0820-4f5e-acd2-e2167d370bd7");

        /// <summary>
        /// Current Temperature System Compensation
        /// </summary>
        public static Guid CurrentTemperatureSystemCompensation = new Guid(" e70b1cc3-d3ff-4792-9074-7a00d35b325b");

        /// <summary>
        /// Peltier Offset
        /// </summary>
        public static Guid PeltierOffset = new Guid(" 4ef5e0cd-6185-4f6e-ab21-60ef34f067e8");

        /// <summary>
        /// Peltier Span
        /// </summary>
        public static Guid PeltierSpan = new Guid(" 378b4e8f-94a3-4e87-8ed2-50802ebadeb5");

        /// <summary>
        /// Peltier Compensation
        /// </summary>
        public static Guid PeltierCompensation = new Guid(" f9253b4a-ea84-47be-b9d8-244f76d0da18");

        /// <summary>
        /// Julabo Offset
        /// </summary>
        public static Guid JulaboOffset = new Guid(" 6c04ec11-a469-486c-bc0f-c85bf28e9aec");

        /// <summary>
        /// Julabo Span
        /// </summary>
        public static Guid JulaboSpan = new Guid(" ec534c32-f119-4fcc-b9cd-3f75d857dde3");

        /// <summary>
        /// Julabo Compensation
        /// </summary>
        public static Guid JulaboCompensation = new Guid(" 39a43c1f-d6f5-4665-b514-4054b6979ea5");

        /// <summary>
        /// Electrically Heated Oven Plate Mode
        /// </summary>
        public static Guid OvenPlateModeOffset = new Guid(" 52e8fc4b-3f66-4fb2-80ab-4bf291f0a684");

        /// <summary>
        /// Electrically Heated Oven Plate Mode
        /// </summary>
        public static Guid OvenPlateModeSpan = new Guid(" 1267cb94-2c8c-42fb-bb4d-3f2646afa019");

        /// <summary>
        /// Electrically Heated Oven Plate Mode
        /// </summary>
        public static Guid OvenPlateModeCompensation = new Guid(" 6b086d62-27ff-4fb3-9a75-a4d4ad00569f");

        /// <summary>
        /// Electrically Heated Oven Solid Sample Mode
        /// </summary>
        public static Guid OvenSolidSampleModeOffset = new Guid(" 4620c72b-ed0b-4586-8859-c38b2cd00daa");

        /// <summary>
        /// Electrically Heated Oven Solid Sample Mode
        /// </summary>
        public static Guid OvenSolidSampleModeSpan = new Guid(" 2c14556b-6ab6-4802-9f36-2d8724a34513");

        /// <summary>
        /// Electrically Heated Oven Solid Sample Mode
        /// </summary>
        public static Guid OvenSolidSampleModeCompensation = new Guid(" e205d2b4-9b61-45ce-8beb-ac7209620850");

        /// <summary>
        /// Peltier Concentric Cylinders System Offset
        /// </summary>
        public static Guid PeltierConcentricCylindersOffset = new Guid(" 4db534da-ebc4-4c90-a8fa-bd20d3f21449");

        /// <summary>
        /// Peltier Concentric Cylinders System Span
        /// </summary>
        public static Guid PeltierConcentricCylindersSpan = new Guid(" d0eee5d7-2383-445e-9995-58ecbc7d2baf");

        /// <summary>
        /// Peltier Concentric Cylinders System Compensation
        /// </summary>
        public static Guid PeltierConcentricCylindersCompensation = new Guid(" 40327bf2-84eb-470d-b09a-7d9f0dc8c0c4");

        /// <summary>
        /// Upper Heated Plate Offset
        /// </summary>
        public static Guid UpperHeatedPlateOffset = new Guid(" ec252384-7bb2-46a0-af9a-50f878090f99");

        /// <summary>
        /// Upper Heated Plate Span
        /// </summary>
        public static Guid UpperHeatedPlateSpan = new Guid(" e6285ee5-0458-4c67-9807-38a68626ed29");

        /// <summary>
        /// Upper Heated Plate Compensation
        /// </summary>
        public static Guid UpperHeatedPlateCompensation = new Guid(" 15c6b1b5-3afe-42bb-8fee-ed951ba2ca95");

        /// <summary>
        /// EHP Offset
        /// </summary>
        public static Guid EHPOffset = new Guid(" 1d5cd531-b929-41a0-86bc-0991b6a5b9e4");

        /// <summary>
        /// EHP Span
        /// </summary>
        public static Guid EHPSpan = new Guid(" a999d883-8510-4349-81ec-98376a613680");

        /// <summary>
        /// EHP Compensation
        /// </summary>
        public static Guid EHPCompensation = new Guid(" f8153086-f804-4d64-b69c-f3c508c57064");

        /// <summary>
        /// Starch Cell Offset
        /// </summary>
        public static Guid StarchCellOffset = new Guid(" 019e6dfb-9cde-4369-b85a-39805d5dd919");

        /// <summary>
        /// Starch Cell Span
        /// </summary>
        public static Guid StarchCellSpan = new Guid(" 4fd0fb34-38cb-4739-bb92-8a51b881bf0b");

        /// <summary>
        /// Starch Cell Compensation
        /// </summary>
        public static Guid StarchCellCompensation = new Guid(" f65de041-5958-4d2c-a2f1-3c40d5091857");

        /// <summary>
        /// Bearing friction correction
        /// </summary>
        public static Guid BearingFrictionCorrection = new Guid(" 64efd00b-01f9-4dff-b708-d7da32fc2f4f");

        /// <summary>
        /// Bearing mapping type
        /// </summary>
        public static Guid BearingMappingType = new Guid(" f528dbc1-8cc8-47ce-a3a7-a7b928d4fc71");

        /// <summary>
        /// Bearing mode
        /// </summary>
        public static Guid BearingMode = new Guid(" 9a347034-7457-4530-8bd0-1bf11e5e9024");

        /// <summary>
        /// Bearing plot offset
        /// </summary>
        public static Guid BearingOffset = new Guid(" 33a69754-2b27-4ee1-adac-84d73565aebc");

        /// <summary>
        /// Bearing friction
        /// </summary>
        public static Guid BearingFriction = new Guid(" f3195d5d-155a-431f-8148-f810bb0afb75");

        /// <summary>
        /// FirmwareConfigurationVersion
        /// </summary>
        public static Guid FirmwareConfigurationVersion = new Guid(" 5c5335cf-f066-4995-9c38-3f95b5469967");

        /// <summary>
        /// FirmwareParameterVersion
        /// </summary>
        public static Guid FirmwareParameterVersion = new Guid(" 4c5c63f1-0065-49a2-9e94-59964c0c7e49");

        /// <summary>
        /// FirmwarePCBNumber
        /// </summary>
        public static Guid FirmwarePCBNumber = new Guid(" 93474dcc-7850-40bb-9be2-b70def449dc6");

        /// <summary>
        /// ETCCameraAvailable
        /// </summary>
        public static Guid ETCCameraAvailable = new Guid(" 39703657-7101-43b3-aab7-377b10b8240b");

        /// <summary>
        /// Keeps track of the last set of the Start button on the instrument. ArStartButtonTime = 0 means experimentStart button pressed.
        /// </summary>        
        public static Guid ARStartButtonTime = new Guid(" 1c85b7c8-5c4b-4645-b96d-61f4a7e490f7");

        /// <summary>
        /// What to do at the end of a step
        /// </summary>
        public static Guid StepTermination = new Guid(" 35801923-bf3b-45e4-828b-eb9794929c80");

        /// <summary>
        /// Controlled Strain Control Variable
        /// </summary>
        public static Guid ARProcedureControlledStrainVariable = new Guid(" 6589324e-c659-432f-9bdc-0cb033fcb4b7");

        /// <summary>
        /// Controlled Stress Control Variable
        /// </summary>
        public static Guid ARProcedureControlledStressVariable = new Guid(" efe2c19f-76fc-48ea-9abe-936008bdfc13");

        /// <summary>
        /// Controlled Rate Control Variable
        /// </summary>
        public static Guid ARProcedureControlledRateVariable = new Guid(" b012c75a-96ba-45bf-900c-e778faf4f06a");

        /// <summary>
        /// Consecutive values within tolerance
        /// </summary>
        public static Guid ARProcedureConsecutiveWithinTolerance = new Guid(" 66908426-1564-4c50-9350-43ce5309971d");

        /// <summary>
        /// Fast Sampling Enabled
        /// </summary>
        public static Guid ARProcedureFastSampling = new Guid(" a7364b73-7a7d-44d2-a380-da5da36f4fea");

        /// <summary>
        /// The ArProcedureRateFastSampling should not be called directly, use FastSamplingRate instead
        /// </summary>
        public static Guid ARProcedureRateFastSampling = new Guid(" e4eb8fa7-3d83-4170-bf2d-378d56931dfc");

        /// <summary>
        /// Initial Time Between Samples
        /// </summary>
        public static Guid ARProcedureInitialTimeBetweenSamples = new Guid(" 5a4a6896-5800-40a4-8cdd-908babde8fdd");

        /// <summary>
        /// Adjust Sample Time
        /// </summary>
        public static Guid ARProcedureAdjustSampleTime = new Guid(" a54d1460-365d-4152-80c2-7b4689f1c389");

        /// <summary>
        /// Number of Points Before time Change
        /// </summary>
        public static Guid ARProcedureNumberOfPointsBeforeChange = new Guid(" 084beb7a-d9db-4b43-ac08-28f8f690f86e");

        /// <summary>
        /// Rise Time
        /// </summary>
        public static Guid ARProcedureStrainRiseTime = new Guid(" 0a8de385-ae15-4803-a43b-c6f4216ba729");

        /// <summary>
        /// Value Multiplication
        /// </summary>
        public static Guid ARProcedureValueMultiplication = new Guid(" d3c19168-ae6b-4eff-a454-cdc15f0001d7");

        /// <summary>
        /// Value Multiplier
        /// </summary>
        public static Guid ARProcedureValueMultiplier = new Guid(" 746855c3-753e-4be0-bddf-913efe863345");

        /// <summary>
        /// Multiply Number of Repeats
        /// </summary>
        public static Guid ARProcedureMultiplyNumberOfRepeats = new Guid(" 533bd34c-85fe-4021-a93e-212947a7ece8");

        /// <summary>
        /// Creep Time
        /// </summary>
        public static Guid ARProcedureCreepTime = new Guid(" 78f3a863-1b38-45ed-9d1a-9341d8b99587");

        /// <summary>
        /// Recovery Time
        /// </summary>
        public static Guid ARProcedureRecoveryTime = new Guid(" 2cfd83d7-c419-417d-9a2c-6529a6c50079");

        /// <summary>
        /// Recovery Time
        /// </summary>
        public static Guid ARProcedureSingleRecoveryTime = new Guid(" 43f0e640-159e-4a91-9c01-468ca224f12f");

        /// <summary>
        /// Number of Repeats
        /// </summary>
        public static Guid ARProcedureNumberOfRepeats = new Guid(" 20c5d40c-4701-4073-a414-fe818d896f88");

        /// <summary>
        /// Zero Displacement After Repeat
        /// </summary>
        public static Guid ARProcedureZeroDisplacementAfterRepeat = new Guid(" 175748e3-20e5-4ac4-99e1-bbbc91923917");

        /// <summary>
        /// Zero Displacement at Start
        /// </summary>
        public static Guid ARProcedureZeroDisplacementAtStart = new Guid(" de56db41-40aa-42e0-b309-2e2c477955f1");

        /// <summary>
        /// Creep Braking
        /// </summary>
        public static Guid ARProcedureCreepBraking = new Guid(" 646116c7-83da-4bf7-bea8-4744d98c2d06");

        /// <summary>
        /// Is Step a Recovery Period
        /// </summary>
        public static Guid ARProcedureIsRecovery = new Guid(" f6465563-330a-40ad-8d93-b139ed6d5e97");

        /// <summary>
        /// Purge Gas Only
        /// </summary>
        public static Guid ARPurgeGasOnly = new Guid(" 7fea3d8d-bb65-4627-a6f7-ee7b66a5259d");

        /// <summary>
        /// Is temperature control enabled
        /// </summary>
        public static Guid ARTemperatureControlEnabled = new Guid(" 99ff2ec8-8aa5-44e4-9f6b-f9387708dc43");

        /// <summary>
        /// Span
        /// </summary>
        public static Guid ARTemperatureSpan = new Guid(" 84e624bb-ee94-40ff-b2ae-2bcb7e6ededf");

        /// <summary>
        /// Offset
        /// </summary>
        public static Guid ARTemperatureOffset = new Guid(" d4b945d8-0dca-4606-87f2-3775c75f238f");

        /// <summary>
        /// Compensation
        /// </summary>
        public static Guid ARTemperatureCompensation = new Guid(" 34764577-7448-4a80-ad24-3595e6cac9b9");

        /// <summary>
        /// Do Set Temperature
        /// </summary>
        public static Guid ARProcedureDoSetTemperature = new Guid(" 07ab0ef2-527b-4e5c-9574-ce1c425d658b");

        /// <summary>
        /// Set Temperature System Idle
        /// </summary>
        public static Guid ARProcedureSetTemperatureSystemIdle = new Guid(" a6441150-a482-49cf-9787-0b09d0850505");

        /// <summary>
        /// Is temperature calibration enabled (variable is overwritten by calibration). Do not use directly.
        /// </summary>
        public static Guid ARCalibrationTime = new Guid(" 79531dc6-b4c6-4b83-8254-268c35aab50b");

        /// <summary>
        /// Bearing friction previous value
        /// </summary>
        public static Guid ARBearingFrictionPreviousValue = new Guid(" d9129a48-2feb-4dde-988d-c713adb83693");

        /// <summary>
        /// Preshear variable
        /// </summary>
        public static Guid ARProcedurePreshearVariable = new Guid(" 4f2311f7-371f-4374-b86a-2fc65c4d34e3");

        /// <summary>
        /// Wait for normal force?
        /// </summary>
        public static Guid ARProcedureWaitForNormalForceEnabled = new Guid(" ede40be1-7040-4af5-8ae9-b8e47f7836a0");

        /// <summary>
        /// Normal force
        /// </summary>
        public static Guid ARProcedureNormalForceVariable = new Guid(" 7214b26d-b104-4d22-9edd-49759cb424b5");

        /// <summary>
        /// Normal Force
        /// </summary>
        public static Guid ARProcedureNormalForce = new Guid(" 63eb8cae-3911-4197-a2a1-4410737f52c3");

        /// <summary>
        /// Normal Stress
        /// </summary>
        public static Guid ARProcedureNormalStress = new Guid(" 22ec9655-4466-4144-a6ec-a630ab24ccd6");

        /// <summary>
        /// Equilibration time
        /// </summary>
        public static Guid ARProcedureEquilibrationTime = new Guid(" edc25dbe-0f98-4e9b-8b00-cd611396ad26");

        /// <summary>
        /// Is equilibration time enabled?
        /// </summary>
        public static Guid ARProcedureEquilibrationEnabled = new Guid(" e875144b-23e0-4ddb-92b5-2e1cc5441ed5");

        /// <summary>
        /// Auto tension mode
        /// </summary>
        public static Guid ARProcedureAutoTensionMode = new Guid(" 13ce7ad1-da14-4995-b6aa-e20a03997cf5");

        /// <summary>
        /// Upper limit tension control mode
        /// </summary>
        public static Guid ARProcedureGapChangeLimitUp = new Guid(" 1063a859-c0c1-421e-927f-b2a3014b2c67");

        /// <summary>
        /// Lower limit tension control mode
        /// </summary>
        public static Guid ARProcedureGapChangeLimitDown = new Guid(" c64f0750-ba7e-4282-86f5-a2365d1f02fd");

        /// <summary>
        /// Purge gas only
        /// </summary>
        public static Guid ARProcedurePurgeGasOnly = new Guid(" 84f6557d-15de-42fc-b9b2-edf0c20b9706");

        /// <summary>
        /// Force to use for auto tension
        /// </summary>
        public static Guid ARProcedureAutoTensionCommandedForce = new Guid(" abafefa3-727f-4136-89e3-162b018f589b");

        /// <summary>
        /// Adding an extra parameter to systems so that the previous value is also set up as a variable in device interface. This keeps track of the inertia that it is being updated from.
        /// </summary>
        public static Guid ARInertiaPreviousValue = new Guid(" e67c5a77-7f3d-4bcf-8550-c7ca7ee3a21a");

        /// <summary>
        /// Adding an extra parameter to systems so that the new value is also set up as a variable in device interface. This keeps track of the inertia that it is being updated to.
        /// </summary>
        public static Guid ARInertiaNewValue = new Guid(" 18d61b48-6e39-4278-9aad-89b90dd589e5");

        /// <summary>
        /// Compliance previous value
        /// </summary>
        public static Guid ARCompliancePreviousValue = new Guid(" 83ba0a15-9880-4b14-9dad-ee7b9c18a2d2");

        /// <summary>
        /// Compliance clip new value
        /// </summary>
        public static Guid ARComplianceNewValue = new Guid(" 7a9935bf-6d1e-42c2-bcba-db6a51f77ec9");

        /// <summary>
        /// Gets or sets the oven state (used when collecting data to get the instrument state only).
        /// </summary>
        public static Guid AROvenState = new Guid(" 36735953-d6e0-4d2c-8715-f12cf669126f");

        /// <summary>
        /// OvenState for temperature systems
        /// </summary>
        public static Guid AROvenStateForStatus = new Guid(" da1e9023-9c0a-4469-85f2-63b33e942f08");

        /// <summary>
        /// Rotational mapping number of iterations
        /// </summary>
        public static Guid ARRotationalMappingNumberOfIterations = new Guid(" 57c200c5-e54a-4e32-8514-86ca38a9a333");

        /// <summary>
        /// Rotational mapping last done on
        /// </summary>
        public static Guid ARRotationalMappingLastDate = new Guid(" b4c4db1e-5a0f-4205-955d-57c22e1df475");

        /// <summary>
        /// Last calibration date
        /// </summary>
        public static Guid ARLastCalibrationDate = new Guid(" ec6107c8-7a7c-4e76-bcb9-a81aa177ba48");

        /// <summary>
        /// Geometry used for the last rotational mapping
        /// </summary>
        public static Guid ARRotationalMappingLastGeometry = new Guid(" 82b0760c-89d0-4cf7-b849-8b9c7df6445b");

        /// <summary>
        /// Point termination variable
        /// </summary>
        public static Guid PointTermination = new Guid(" 54d3d0d5-30ae-47f7-a767-d6254a4b5b3e");

        /// <summary>
        /// The amount to multiply the expected normal force change across a temperature ramp by to calculate the true sample expansion (calibrated using HDPE)
        /// 1.0 and has a max of 2.0
        /// </summary>
        public static Guid SolidSampleDensityFactor = new Guid(" fbada428-4020-4934-879c-88d3ef97ea63");

        /// <summary>
        /// The automatically changed strain number
        /// </summary>
        public static Guid AutoStrainNumber = new Guid(" 5fdf0f30-6755-4023-baaf-3db678addeb2");

        /// <summary>
        /// During controlled strain - the try number
        /// </summary>
        public static Guid TryNumber = new Guid(" 868a778a-6dfb-4f5a-9651-2e8fc76a62fb");

        /// <summary>
        /// Speed of a gap ramp
        /// </summary>
        public static Guid GapRampSpeed = new Guid(" 782e373b-70f6-4e06-95b3-13a0d01aa04d");

        /// <summary>
        /// Distance of a gap ramp
        /// </summary>
        public static Guid GapRampDistance = new Guid(" abdfeba9-f2fc-4dc8-a5b8-c8906aed9e29");

        /// <summary>
        /// Additional variables 1-10 for use by a script user in an external experiment
        /// </summary>
        public static Guid AdditionalVariable1 = new Guid(" 242c36a4-226e-4708-bb92-8b191a3e80cd");
        /// <summary>
        /// Second of the ten script-user variables introduced above. Each of the ten needs its own
        /// Guid so that external scripts can tell them apart.
        /// </summary>
        public static Guid AdditionalVariable2 = new Guid(" d10ed190-0080-4759-a136-23f9ee685f19");
        /// <summary>
        /// Third script-user variable; it follows the same uniqueness rule as the others in this
        /// set.
        /// </summary>
        public static Guid AdditionalVariable3 = new Guid(" b9b65b98-3952-4c10-98ef-e810e15c757e");
        /// <summary>
        /// Fourth script-user variable.
        /// </summary>
        public static Guid AdditionalVariable4 = new Guid(" bc3577be-ae2d-4a2d-b37e-e55e45368bdd");
        /// <summary>
        /// Fifth script-user variable.
        /// </summary>
        public static Guid AdditionalVariable5 = new Guid(" 232b8f29-5574-48a4-b9fd-3902c9427532");
        /// <summary>
        /// Sixth script-user variable.
        /// </summary>
        public static Guid AdditionalVariable6 = new Guid(" 6dbaab29-accf-44f1-8429-4832ca76c91a");
        /// <summary>
        /// Seventh script-user variable.
        /// </summary>
        public static Guid AdditionalVariable7 = new Guid(" ed34b5fe-77d1-4da7-b096-fb4c9430d46c");
        /// <summary>
        /// Eighth script-user variable.
        /// </summary>
        public static Guid AdditionalVariable8 = new Guid(" 801938c5-a1af-463a-914f-7f0d320ea3ae");
        /// <summary>
        /// Ninth script-user variable.
        /// </summary>
        public static Guid AdditionalVariable9 = new Guid(" c6618796-3511-4e71-9270-97f8e36cb1ce");
        /// <summary>
        /// Tenth and last script-user variable; the summary above describes a fixed set of ten,
        /// numbered 1 to 10.
        /// </summary>
        public static Guid AdditionalVariable10 = new Guid(" 8b327147-bc1d-4c25-861e-8e5ae9fcfb6c");

        /// <summary>
        /// Temporary variable used for testing for the starch cell
        /// </summary>
        public static Guid AdditionalVariableOscillatoryMap = new Guid(" 8cc0c4d8-b849-42c0-af3d-bf31250de379");


        /// <summary>
        /// The starch cell factor
        /// </summary>
        public static Guid StarchCellFactor = new Guid(" 497c884e-6467-466e-9181-5f3d0279deca");

        /// <summary>
        /// The harmonics usage factor is anaysis or ratios
        /// </summary>
        public static Guid HarmonicUsage = new Guid(" af7572ed-bf03-4489-b162-be2e8caf908a");

        /// <summary>
        /// The gap offset
        /// </summary>
        public static Guid ArGapOffset = new Guid(" 66e9194d-1e56-417a-9c08-9665f083e80f");

        /// <summary>
        ///Smart swap temperature control support
        /// </summary>
        public static Guid SmartSwapSerialNumber = new Guid(" 3a927313-3dec-40af-8da1-81f8311b1189");

        /// <summary>
        /// The environmental system the plate geometry supports
        /// </summary>
        public static Guid ARPlateEnvironmentalSystem = new Guid(" bdbec7f4-a95d-4c17-ab86-29f82ad493ac");

        /// <summary>
        /// The surface finish of the plate
        /// </summary>
        public static Guid ARGeometrySurfaceFinish = new Guid(" 011a3816-38f6-40e9-8956-f81f25fa3a1f");

        /// <summary>
        /// The environmental system the DIN concentric cylinders supports
        /// </summary>
        public static Guid ARDINConcentricCylindersEnvironmentalSystem = new Guid(" 20b9ddc2-8ebf-4889-a08c-31002efd90e3");

        /// <summary>
        /// The environmental system the concentric cylinders supports
        /// </summary>
        public static Guid ARConcentricCylindersEnvironmentalSystem = new Guid(" 4fa7f3d0-ed61-44aa-87ef-534fa8c1e342");

        /// <summary>
        /// The environmental system the starch cell supports
        /// </summary>
        public static Guid ARStarchCellEnvironmentalSystem = new Guid(" b4b58e7b-5c78-45a2-aaa6-97e2aed30d15");

        /// <summary>
        /// The environmental system the extensional support supports
        /// </summary>
        public static Guid ARExtensionalEnvironmentalSystem = new Guid(" 481bf9e4-aab5-485d-9be1-3450dc35b6d5");

        /// <summary>
        /// The environmental system the DWCC support supports
        /// </summary>
        public static Guid AROspDWCCEnvironmentalSystem = new Guid(" 5687e317-8d1f-44ae-ab6e-5ac047f6e3e9");

        /// <summary>
        /// The environmental system the solid sample mode supports
        /// </summary>
        public static Guid ARSolidSampleEnvironmentalSystem = new Guid(" 1f48fea7-4d2f-41fb-8504-5ce2592210c3");

        /// <summary>
        /// The environmental system the Interfacial and four bob supports
        /// </summary>
        public static Guid ARCompressionFixtureEnvironmentalSystem = new Guid(" {642c1926-1e0a-4dd2-8ce3-d97ee76b6376}");

        /// <summary>
        /// The environmental system the tension fixture supports
        /// </summary>
        public static Guid ArTensionFixtureEnvironmentalSystem = new Guid(" {DD971C4E-DA2D-4F81-A242-387572CF12F0}");

        /// <summary>
        /// The environmental system the Interfacial supports
        /// </summary>
        public static Guid ARInterfacialEnvironmentalSystem = new Guid(" 4c2755c6-7c74-43dc-a23a-ccff8568964d");

        /// <summary>
        /// The environmental system the Annular Ring and Plate supports
        /// </summary>
        public static Guid ARAnnularRingAndPlateEnvironmentalSystem = new Guid(" {30B5D999-0661-4F5A-B161-6A590B09AD05}");

        /// <summary>
        /// The environmental system the HSPC supports
        /// </summary>
        public static Guid ArHspcEnvironmentalSystem = new Guid(" 2bd5c8e0-f1bd-467d-bcbd-ec99419d4720");

        /// <summary>
        /// The controlled flow variable that is being used
        /// </summary>
        public static Guid ARProcedureFlowControlledVariable = new Guid(" c196bdec-ac7e-45dc-9547-4033ae116be8");

        /// <summary>
        /// State of valve in SmartSwap accessory for when collecting data about instrument state only
        /// </summary>
        public static Guid ARSmartSwapState = new Guid(" 6fe32a4a-c95d-4e2d-8770-5232865c7c3e");

        /// <summary>
        /// Shear Rate Ramp Mode
        /// </summary>
        public static Guid ARProcedureRampMode = new Guid(" 450d1720-61bf-4957-983e-f61744727aa5");

        /// <summary>
        /// Oversampling
        /// </summary>
        public static Guid ARProcedureOversampling = new Guid(" 6ad05cf3-9d2e-4b76-bab3-b467a080825c");

        /// <summary>
        /// Minimum angular velocity
        /// </summary>
        public static Guid ARFlowMinimumVelocity = new Guid(" 50dc337a-e950-4385-a267-06e5318943fe");

        /// <summary>
        /// Whether to collect negative shear rate data
        /// </summary>
        public static Guid ARFlowCollectNegativeShearRateData = new Guid(" 47c77368-70a5-4c50-9fdc-3adf6bbd1963");

        /// <summary>
        /// Whether to collect all data points
        /// </summary>
        public static Guid ARFlowCollectAllPoints = new Guid(" b4e14fd0-22d9-49a1-805a-fff13c3b5249");

        /// <summary>
        /// Whether to zero the strain at the start of that particular step
        /// </summary>
        public static Guid ARFlowZeroStrainAtStartOfStep = new Guid(" 98bc0016-4c25-46a3-981a-417e204c5f09");

        /// <summary>
        /// Whether to apply correction for inertia in a flow step
        /// </summary>
        public static Guid ARFlowInertiaCorrection = new Guid(" f54ce229-9f67-4efa-900c-def4561b485c");

        /// <summary>
        /// The tolerance to use when waiting for the temperature to be reached (done in thermally controlled experiments only)
        /// </summary>
        public static Guid ARTemperatureWaitTolerance = new Guid(" 04205691-ad07-4674-9b67-b8a6a7773b01");

        /// <summary>
        /// Minimum duration to wait for the temperature stability (done in thermally controlled experiments only)
        /// </summary>
        public static Guid ARTemperatureWaitDuration = new Guid(" 67f1d6ba-05c5-4b0f-bbad-61e33603c607");

        /// <summary>
        /// The tolerance to use when waiting for the gap to be reached
        /// </summary>
        public static Guid ARGapWaitTolerance = new Guid(" 89fb1129-53a8-456e-9895-bc052f78dd3e");

        /// <summary>
        /// Minimum duration to wait for the gap stability
        /// </summary>
        public static Guid ARGapWaitDuration = new Guid(" c862208d-22dd-4bbf-b3b4-b09db87772eb");

        /// <summary>
        /// Minimum duration to wait for the gap stability. Used by test and for experiments SDK.
        /// </summary>
        public static Guid AROverrideWaitForGap = new Guid(" 61afade4-7d81-479a-b889-f29d9bf3e60e");

        /// <summary>
        /// The tolerance to use when waiting for the velocity to reach
        /// </summary>
        public static Guid ARVelocityWaitTolerance = new Guid(" 31181b34-4b86-4b6f-a771-4598da0a101b");

        /// <summary>
        /// Whether to set the velocity to zero after preshear
        /// </summary>
        public static Guid ARZeroSpeedAfterPreshear = new Guid(" fbd66f05-b25e-47bc-be1f-ac4cd3348df5");

        /// <summary>
        /// Whether to zero the normal force at the start of an experiment
        /// </summary>
        public static Guid ARZeroNormalForceBeforeRun = new Guid(" 04356c65-288a-404b-9382-242066276b4f");

        /// <summary>
        /// Whether to zero the displacement at the start of a creep step
        /// </summary>
        public static Guid ARCreepZeroDisplacement = new Guid(" 3b2436c5-0092-4cbd-97b5-dc43b968a416");

        /// <summary>
        /// Whether to zero the displacement at the start of a stress relaxation step
        /// </summary>
        public static Guid ARStressRelaxationZeroDisplacement = new Guid(" 46cb08e1-aacc-41d8-8864-2814cb4c363b");

        /// <summary>
        /// Whether to zero the displacement at the start of an extensional steps
        /// </summary>
        public static Guid ARExtensionalZeroDisplacement = new Guid(" ad189aff-60fc-464b-905e-af8d288a4c29");

        /// <summary>
        /// The velocity limit around the setpoint for a flow experiment
        /// </summary>
        public static Guid ARFlowVelocityTolerance = new Guid(" 385217ef-bafc-4a68-98a2-04b562459eb1");

        /// <summary>
        /// The torque limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationTorqueTolerance = new Guid(" dae68e5d-5bdc-47bb-9c70-755249b8c7fb");

        /// <summary>
        /// The displacement limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationDisplacementTolerance = new Guid(" c4976c1b-eb4a-40eb-90e5-3f71df77152d");

        /// <summary>
        /// The angular vleocty limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationVelocityTolerance = new Guid(" 07897df2-91e0-42f6-85bd-c212633fdd4b");

        /// <summary>
        /// The temperature limit to use during a ramping experiment
        /// </summary>
        public static Guid ARExperimentValueTemperatureTolerance = new Guid(" d576f323-85e6-4a63-a1b0-37b971394340");

        /// <summary>
        /// The torque limit to use for a flow experiment
        /// </summary>
        public static Guid ARFlowTorqueLimit = new Guid(" 1222eae6-4816-4bd5-a42a-4748e91c0d71");

        /// <summary>
        /// The angular velocity limit to use for a flow experiment
        /// </summary>
        public static Guid ARFlowVelocityLimit = new Guid(" dc1601fd-eaa9-4f23-b438-42cc1e9b5f7e");

        /// <summary>
        /// The torque limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationTorqueLimit = new Guid(" 8cc25717-1ceb-4aa8-88d7-a3fac68c5396");

        /// <summary>
        /// The displacement limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationDisplacementLimit = new Guid(" 5de64625-4db3-4a64-8cfc-98c5d5007178");

        /// <summary>
        /// The raw phase limit to use for an oscillation step
        /// </summary>
        public static Guid AROscillationRawPhaseLimit = new Guid(" a7f20cff-aba8-49dd-9a7a-fec08325aa0b");

        /// <summary>
        /// The normal force lower limit (in Newtons) during a ramping experiment
        /// </summary>
        public static Guid ARExperimentNormalForceLimitMin = new Guid(" c6e8993a-1764-48bc-989c-7a9aded71cda");

        /// <summary>
        /// The normal force upper limit (in Newtons) during a ramping experiment
        /// </summary>
        public static Guid ARExperimentNormalForceLimitMax = new Guid(" efa4666e-cc4d-44e0-8bd8-43abc8002de0");

        /// <summary>
        /// Whether to zero the encoder at the start of each experiment.
        /// </summary>
        public static Guid ARExperimentZeroEncoderOnStart = new Guid(" 1d16d4e2-48de-4ceb-9a29-9c178afda189");

        /// <summary>
        /// The timeout for collecting points
        /// </summary>
        public static Guid ARProcedureMaxPointTime = new Guid(" e37c57d9-bab6-4cce-8f3d-c59fa00646d2");

        /// <summary>
        /// Whether to perform integer rotation averaging
        /// </summary>
        public static Guid ARProcedureIntegerRotationAveraging = new Guid(" f4ed5b9a-ad7a-4340-b65c-11bba7e9c90a");

        /// <summary>
        /// The applied torque in waveform deformation mode
        /// </summary>
        public static Guid ARAppliedTorque = new Guid(" cfae4b1e-a94d-467f-9f58-6f21e8aad033");

        /// <summary>
        /// The applied stress in waveform deformation mode
        /// </summary>
        public static Guid ARAppliedShearStress = new Guid(" 216b9c28-b2a9-45f4-8a4c-931385d95a04");

        /// <summary>
        /// The applied angular velocity in waveform deformation mode
        /// </summary>
        public static Guid ARAppliedAngularVelocity = new Guid(" b003c5a0-ffe9-4d1f-81b7-93f9fde23d92");

        /// <summary>
        /// The applied shear rate in waveform deformation mode
        /// </summary>
        public static Guid ARAppliedShearRate = new Guid(" 614e78f7-85c3-43b6-b51a-c1b50d4711d4");

        /// <summary>
        /// During a rate sweep - the amount of sample time left (0-100, can equal 100 if all points complete or stopped in sampling early
        /// </summary>
        public static Guid ARSampleTimeLeft = new Guid(" 59c754e6-0379-4de5-85be-d4d329972b31");

        /// <summary>
        /// During a rate sweep - the mean shear rate (used when the user decides to stop earlier than originally planned once the shear rate appears to become constant). Any existing data is then just retained.
        /// </summary>
        public static Guid ARMeanShearRate = new Guid(" bdc32ed5-01fa-4e9a-953f-e4a6689778f8");

        /// <summary>
        /// During a rate sweep - the last mean shear rate (i.e. that of the most recently completed shear rate) (Same purpose as ArMeanShearRate)
        /// </summary>
        public static Guid ARLastMeanShearRate = new Guid(" 3064e464-d24b-4b4e-841b-7ba0bcf464fd");

        /// <summary>
        /// During a rate sweep - the mean shear stress (used when the user decides to stop earlier than originally planned once the shear rate appears to become constant). Any existing data is then just retained.
        /// </summary>
        public static Guid ARMeanShearStress = new Guid(" d9ffca00-0d80-4461-a142-8b50b98dcf52");

        /// <summary>
        /// During a rate sweep - the last mean shear stress also of the most recently completed shear rate (Same purpose as ArMeanShearRate)
        /// </summary>
        public static Guid ARLastMeanShearStress = new Guid(" c180f0df-c3d6-4af3-a7da-efd2d253a091");

        /// <summary>
        /// During a rate sweep - the percentage change between the mean and last mean shear rate (or stress) - Same purpose as ArMeanShearRate
        /// </summary>
        public static Guid ARPercentChange = new Guid(" 3cf833bf-3aed-4f32-9f83-14c6ccb574cb");

        /// <summary>
        /// The point time taken - internally used to test if point time is taking longer than the maximum
        /// </summary>
        public static Guid ARPointTimeTaken = new Guid(" bad52690-da2b-4020-a22f-0ac51c62cc48");

        /// <summary>
        /// Steady state strain - for use with oscillatory motor control mode
        /// </summary>
        public static Guid ARSteadyStateStrain = new Guid(" c54d92f6-23a8-457c-80eb-5aff250459bc");

        /// <summary>
        /// Speed for performing a gap ramp
        /// </summary>
        public static Guid ARProcedureGapSpeed = new Guid(" 572a6a9e-6630-4276-99ee-1d1cf5699aca");

        /// <summary>
        /// Gap change ramp duration or distance
        /// </summary>
        public static Guid ARProcedureDurationOrDistance = new Guid(" 9ea6dde5-b16d-47e5-9074-923826b3268d");

        /// <summary>
        /// Distance to perform a gap ramp (if not by time)
        /// </summary>
        public static Guid ARProcedureDistance = new Guid(" 96038cd4-efd3-4537-8ce7-ac7c895e2e1e");

        /// <summary>
        /// Event enabled in a script timed event
        /// </summary>
        public static Guid ARProcedureEventEnabled = new Guid(" 7bcbbecc-28b7-4b7c-bbe1-71c747c418c1");

        /// <summary>
        /// The event number in a script timed event
        /// </summary>
        public static Guid ARProcedureEventNumber = new Guid(" a8ed0826-693c-4cc5-b7ed-2a6fe59e986e");

        /// <summary>
        /// Hold until the event is complete (enabled with Script inside procedure)
        /// </summary>
        public static Guid ARProcedureEventSynchronize = new Guid(" 96cb668a-9b31-42c6-be01-45191172fd62");

        /// <summary>
        /// Whether the event panel in Script externally has visible UV settings
        /// </summary>
        public static Guid ARProcedureEventShowUVSettings = new Guid(" 4acbcfdf-20c3-4438-ab98-c4f8ffa7ecb3");

        /// <summary>
        /// The options for UV calibration
        /// </summary>
        public static Guid ARProcedureEventUVCalibrationType = new Guid(" 584858d9-abae-4640-9339-badf6a89642a");

        /// <summary>
        /// The delay to start the event on in a script timed event
        /// </summary>
        public static Guid ARProcedureEventDelayTime = new Guid(" c200c7f9-675b-4856-bbed-403c684a7a5b");

        /// <summary>
        /// The duration of the event in a script timed event
        /// </summary>
        public static Guid ARProcedureEventDuration = new Guid(" bd90805f-5394-45a9-b19d-ed2dfe57cc68");

        /// <summary>
        /// The old and new values for the gap temperature compensation - can display in outputs to show what changed
        /// </summary>
        public static Guid ARGapTemperatureCompensationPreviousValue = new Guid(" b99d3030-26ef-42d0-9901-1f3f6f052104");
        /// <summary>
        /// Counterpart to the previous-value key above; the two together record the change of the
        /// gap temperature compensation.
        /// </summary>
        public static Guid ARGapTemperatureCompensationNewValue = new Guid(" 4e051600-3a84-4699-973b-9d2644d423ad");

        /// <summary>
        /// The old and new values for the regression constant - can display in outputs to show what changed
        /// </summary>
        public static Guid ARRegressionPreviousValue = new Guid(" e4c5bf5a-8446-4b37-8f63-054672bab8e7");
        /// <summary>
        /// Counterpart to the previous-value key above; the pair records the old and new regression
        /// constant.
        /// </summary>
        public static Guid ARRegressionNewValue = new Guid(" 75464e62-ea0a-4287-9aca-5283cc343bfa");

        /// <summary>
        /// The bob type for concentric cylinders
        /// </summary>
        public static Guid ARConcentricCylindersBobType = new Guid(" 1b6d8f94-f87b-4238-a0f0-bdcb2b407fee");

        /// <summary>
        /// The bob type for the pressure cell
        /// </summary>
        public static Guid ARPressureCellBobType = new Guid(" 9d6146b2-808c-4266-9f84-8ba417eecf22");

        /// <summary>
        /// The bob type for the high sensitivity pressure cell
        /// </summary>
        public static Guid ARHighSensitivityPressureCellBobType = new Guid(" 70ae0e59-b288-4057-8a17-c19eb458fdf7");

        /// <summary>
        ///The type of UV
        /// </summary>
        public static Guid ARUVType = new Guid(" d6e569b1-d03c-42e0-9204-a23d7797f704");

        /// <summary>
        /// The firmware version
        /// </summary>
        public static Guid ARFirmwareVersion = new Guid(" a76e71b2-cbb3-4163-b1d0-14dc0858db64");

        /// <summary>
        /// The touchscreen version
        /// </summary>
        public static Guid ARTouchscreenVersion = new Guid(" 23c35c0e-ecd9-4bc5-b4d4-5e4df81ebc48");

        /// <summary>
        /// The controlled extensional variable being used
        /// </summary>
        public static Guid ARProcedureExtensionalVariable = new Guid(" 9c96120f-4ab5-42b8-a820-9b3183b3125a");

        /// <summary>
        /// Oversampling
        /// </summary>
        public static Guid ARProcedureSamplingRateType = new Guid(" 0ae12db7-0701-4fcf-90ec-fcbe481162fe");

        /// <summary>
        /// Oversampling
        /// </summary>
        public static Guid ARProcedureOscillationSamplingRateType = new Guid(" c9786a16-c4b9-4d5e-b07f-3e7d4a0b7e6e");

        /// <summary>
        /// Maximizing the number of points only applies to oscillatory procedures (torque, phase, magnitude and other results stored only at the equilibrium strain)
        /// </summary>
        public static Guid ARProcedureOscillationMaximizePoints = new Guid(" 25880a70-defb-43ae-86f5-2674fd98b7fd");

        /// <summary>
        /// ARInstrumentInertiaCalibrationDate stores the date of instrument inertia calibration
        /// </summary>
        public static Guid ARInstrumentInertiaCalibrationDate = new Guid(" d0402a5a-d5c3-471c-aae2-ebfb061924e0");

        /// <summary>
        /// ARGeometryInertiaCalibrationDate stores the date of fixture inertia calibration
        /// </summary>
        public static Guid ARGeometryInertiaCalibrationDate = new Guid(" 7d17c3ee-9402-4f57-9f19-7c33ac47fea2");

        /// <summary>
        /// ARGeometryBearingFrictionCalibrationDate stores the date of bearing friction calibration
        /// </summary>
        public static Guid ARGeometryBearingFrictionCalibrationDate = new Guid(" ef145aa9-aeaa-49e7-953d-ef984c6acd6d");

        /// <summary>
        /// ARGeometryComplianceCalibrationDate stores the date of compliance calibration
        /// </summary>
        public static Guid ARGeometryComplianceCalibrationDate = new Guid(" 102ac2fd-bb9e-4bf2-aa48-3e2e9d13b952");

        /// <summary>
        /// ARGeometryGapTemperatureCompensationCalibrationDate stores the date when gap temperature compensation was done
        /// </summary>
        public static Guid ARGeometryGapTemperatureCompensationCalibrationDate = new Guid(" 50cec5c5-911a-4b2e-9df3-ab6f7999f2c5");

        //*********************************************************************************
        //    THE FOLLOWING ARE SHARED WITH MERCURY
        //*********************************************************************************

        /// <summary>
        /// The torque or stress entered by the user - same as ArTorqueEntered or ArStressEntered
        /// </summary>
        public static Guid ARTorqueOrStressEntered = new Guid(" e1696d98-f8b5-4d30-8e86-a505847ec857");

        /// <summary>
        /// The angular velocity or shear rate entered by the user - same as ArVelocityEntered or ArShearRateEntered
        /// </summary>
        public static Guid ARVelocityOrShearRateEntered = new Guid(" ffc1ef8f-570a-4252-a3a8-5eb1d257cbbb");

        /// <summary>
        /// The displacement or strain entered by the user- same as ArDisplacementEntered or ArStrainEntered
        /// </summary>
        public static Guid ARDisplacementOrStrainEntered = new Guid(" eeea9ee7-92de-41a4-a3dd-f9a16551b43d");

        /// <summary>
        /// The mode for the bearing lock - one of enable, disable or automatic depending on whether the platform supports software, forced or automatic bearing lock.
        /// </summary>
        public static Guid ARBearingLock = new Guid(" 3c1ca6cb-b981-434c-872d-1833029ab50d");

        /// <summary>
        /// A flag indicating whether to prompt the user to perform rotational mapping before an experiment
        /// </summary>
        public static Guid ARDoPromptRotationalMapping = new Guid(" 24452ac6-9d95-404f-948d-aac03084f3c7");

        /// <summary>
        /// UHP average zero heat flow calibration time
        /// </summary>
        public static Guid ARUHPAverageTime = new Guid(" d210a1c5-360c-4c23-adb7-12cd368a996b");

        /// <summary>
        /// UHP average zero heat flow stable tolerance
        /// </summary>
        public static Guid ARUHPAverageStableTolerance = new Guid(" e740e560-b06c-4727-8c92-fd68f3abc636");

        /// <summary>
        /// UHP zero value for thermal gradient (Z)
        /// </summary>
        public static Guid ARUHPGradientZeroTolerance = new Guid(" f30e3234-24e9-402c-bd95-5c5d9d9441e9");

        /// <summary>
        /// UHP scale calibrated value for thermal gradient (K)
        /// </summary>
        public static Guid ARUHPGradientScaleFactor = new Guid(" dc35cbfb-f6fd-46cc-bbc1-9e5098c44e0f");

        /// <summary>
        /// UHP temperature at which to calibrate zero
        /// </summary>
        public static Guid UHPAdjustmentTemperature = new Guid(" d0ab5675-adf1-42be-b7e1-6e2357dcfd89");

        /// <summary>
        /// UHP lines fit value. The value is calculated as sum=a+bx+cx^2 and then the z value of the thermal gradient is sum+1
        /// </summary>
        public static Guid UHPLineFit = new Guid(" aef830c4-ff0d-4be7-a932-34e240548189");

        /// <summary>
        /// UHP average error of line fit in W/m
        /// </summary>
        public static Guid ARUHPAverageError = new Guid(" 9a349fbd-8b93-4cc7-a273-d978b9ab2170");

        /// <summary>
        /// UHP peak error of line fit in W/m
        /// </summary>
        public static Guid ARUHPPeakError = new Guid(" fa775224-304d-4531-b4a6-48d066d6d336");

        /// <summary>
        /// Average error of line fit in W/m
        /// </summary>
        public static Guid ARAverageError = new Guid(" 6d5ea34f-234e-44a0-868a-efa77c35e5dd");

        /// <summary>
        /// Peak error of line fit in W/m
        /// </summary>
        public static Guid ARPeakError = new Guid(" c0e14c29-c5a4-4775-a532-efd2e50bd3ad");

        /// <summary>
        /// UV power setting to use while irradiating
        /// </summary>
        public static Guid ARUVCalibrationPowerLevel = new Guid(" 8fd7f73f-df16-47f3-9f3d-d8ca42b7c1fd");

        /// <summary>
        /// UV constant used to convert irradiance to mW/m^2 after calibration
        /// </summary>
        public static Guid ARUVCalibrationIrradiation = new Guid(" 4ec2417e-b59f-4746-906a-ea7657fc73a3");

        /// <summary>
        /// The variable for doing a UV calibration. Must not be confused with ArUV which is how people turn on UV.
        /// </summary>
        public static Guid ARUVCalibration = new Guid(" 06f43703-1250-4089-a6f1-670333009105");

        /// <summary>
        /// Temperature user calibration factors A0
        /// </summary>
        public static Guid ARAutoAsphaltThermistorA0 = new Guid(" 1b5fda78-791a-4802-9a8f-b9d3172b0fc6");

        /// <summary>
        /// Temperature user calibration factors A1
        /// </summary>
        public static Guid ARAutoAsphaltThermistorA1 = new Guid(" d251a75e-41a5-45fd-8b51-b8c3c671f5ba");

        /// <summary>
        /// Temperature user calibration factors A2
        /// </summary>
        public static Guid ARAutoAsphaltThermistorA2 = new Guid(" 236f547e-b4d1-419a-b25d-f10e1723e23a");

        /// <summary>
        /// Average zero impedance
        /// </summary>
        public static Guid ARAverageImpedance = new Guid(" 99cad344-a26d-4d26-a026-ab8b9ce6d738");

        /// <summary>
        /// Peripheral light status
        /// </summary>
        public static Guid ARPeripheralLight = new Guid(" dcd20037-67a5-431c-a5f7-09157c8b508f");

        /// <summary>
        /// Peripheral light command
        /// </summary>
        public static Guid ARPeripheralLightCmd = new Guid(" ea13c844-2178-49c0-82cd-6bfde7285863");

        /// <summary>
        /// Controls whether the Jade oscillation map uses Torque or Stress 
        /// </summary>
        public static Guid OscMapControlledVariable = new Guid(" a93b3f24-8bf1-4c18-937c-ce8e60d5238d");

        /// <summary>
        /// Torque (or Storage Modulus if C62 selected) calculated by analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataTorque = new Guid(" 43897a6b-f1f0-4673-9612-355a8fbd9b87");

        /// <summary>
        /// Shear Stress (or stress consistent with the moduli storage) calculated by analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataShearStress = new Guid(" 28c0faf7-d0d1-4c1e-a69d-b3af86dede9a");

        /// <summary>
        /// Displacement (or deformation consistent with torque and frequency) calculated by analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataDisplacement = new Guid(" 87a33ef9-98b1-479e-8613-37bfa2613ada");

        /// <summary>
        /// Strain calculated by analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataStrain = new Guid(" c48871f2-0cee-4182-b344-a4a61a545c74");

        /// <summary>
        /// Strain in percent calculated by analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataPercentStrain = new Guid(" c58adea4-bd4f-4a4e-a32c-33e0f9e94f7a");

        /// <summary>
        /// Time of analysis of the point rather than at the equilibrium strain for an oscillatory point
        /// </summary>
        public static Guid ARPointDataTimeSeconds = new Guid(" 118cee13-19f5-4d35-b69a-8f8da0b47581");

        /// <summary>
        /// ArMacAddress
        /// </summary>
        public static Guid ARMACAddress = new Guid("1f0b8be7-3e19-4819-9f39-2c6b73f1864d");

        /// <summary>
        /// ArNetworkAddressType
        /// </summary>
        public static Guid ARNetworkAddressType = new Guid("2def1d65-3d48-4218-b76a-ae261898dbc5");

        /// <summary>
        /// ArIpAddress
        /// </summary>
        public static Guid ARIPAddress = new Guid("bf8917f7-9cb0-4358-a5ec-0b9dc20b52ae");

        /// <summary>
        /// ArSubnetMask
        /// </summary>
        public static Guid ARSubnetMask = new Guid("2a6aac53-6fe7-452b-9494-86ce891b7c6a");

        /// <summary>
        /// ArDnsAddress
        /// </summary>
        public static Guid ARDNSAddress = new Guid("177b6d70-0862-4ac9-b62b-35c76f76ec53");

        /// <summary>
        /// ArGatewayAddress
        /// </summary>
        public static Guid ARGatewayAddress = new Guid("f3500f0d-ab56-42a8-be02-b773007ad37f");

        /// <summary>
        /// ARCurrentIPAddress
        /// </summary>
        public static Guid ARCurrentIPAddress = new Guid("f2a35af1-91d2-4b6c-816a-3f67ad7b9d73");

        /// <summary>
        /// ARCurrentSubnetMask
        /// </summary>
        public static Guid ARCurrentSubnetMask = new Guid("8d1d88a6-9a7a-41bc-a344-ec12b5ba2e31");

        /// <summary>
        /// ARCurrentDNSAddress
        /// </summary>
        public static Guid ARCurrentDNSAddress = new Guid("d3accf8a-fa1d-4906-a355-1c7719f84d07");

        /// <summary>
        /// ARCurrentGatewayAddress
        /// </summary>
        public static Guid ARCurrentGatewayAddress = new Guid("8aa2e0ba-4245-47e3-a4c5-debc783b3b95");

        /// <summary>
        /// The setting determining the behaviour when the gap reaches zero gap
        /// </summary>
        public static Guid ARGapHandling = new Guid(" 298ef8fc-95b8-4d2c-9d78-836ed1dfa157");

        /// <summary>
        /// The experiment type inside the procedure supports normal force control if checked
        /// </summary>
        public static Guid ARProcedureSupportsNormalForce = new Guid(" 4d76c44d-6399-46f4-bd50-2c1c7696b207");

        /// <summary>
        /// The whole collection of Oscillation termination variables, i.e., the list supported by the procedure, "Frequency" for example
        /// </summary>
        public static Guid ARProcedureOscTerminationVariables = new Guid(" 51f3f04d-2607-41cc-930a-6fad12ba64f0");

        /// <summary>
        /// The Oscillation termination variable currently being used, such as "Frequency" (Mercury) or "W" (AC and AR). You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureOscTerminationVariable = new Guid(" 0aa5b2b2-2cf3-4ffb-8541-ad319d7b8163");

        /// <summary>
        /// The whole collection of Oscillation equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureOscEquilibriumVariables = new Guid(" a67e46f6-5256-4bd7-82a0-9a0e1c07277e");

        /// <summary>
        /// The Oscillation equilibrium variable currently being used, such as "Time" (Mercury) or "W" (AC and Ar). You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureOscEquilibriumVariable = new Guid(" 26735622-ca85-4e4a-90d6-c04c7ecf9b7f");

        /// <summary>
        /// The oscillation repeat scalar variable
        /// </summary>
        public static Guid ARProcedureOscRepeatScalars = new Guid(" {C8766DDA-B79E-45C6-B082-16B0238143BE}");

        /// <summary>
        /// The oscillation repeat scalar variable without temperature
        /// </summary>
        public static Guid ARProcedureOscRepeatScalarsNoTemperature = new Guid(" {4A883979-4193-46EB-A2CC-E8D32136F13F}");

        /// <summary>
        /// The oscillation repeat scalar variable without frequency
        /// </summary>
        public static Guid ARProcedureOscRepeatScalarsNoFrequency = new Guid(" {C293FA42-57F5-4CB7-923A-42B8DC61B06A}");

        /// <summary>
        /// The axillary oscillation repeat scalar variable for amplitude sweep
        /// </summary>
        public static Guid ARProcedureOscRepeatScalarsAmplitudeSweep = new Guid(" {AE8B5FC4-31BA-4955-9B73-598C9C6E3718}");

        /// <summary>
        /// The general repeat scalar variable when Osp2d is used
        /// </summary>
        public static Guid ARProcedureRepeatScalar = new Guid(" {14D4BBED-B857-4841-89A3-1DD9AB839119}");

        /// <summary>
        /// The whole collection of Osp2d termination variables, i.e., the list supported by the procedure, "Frequency" for example
        /// </summary>
        public static Guid ARProcedureOSP2DTerminationVariables = new Guid(" 8e378758-6677-451a-9018-7fd1f9fb867e");

        /// <summary>
        /// The Osp2d termination variable currently being used
        /// </summary>
        public static Guid ARProcedureOSP2DTerminationVariable = new Guid(" 22db1992-0c76-4163-8d22-3c1b53435894");

        /// <summary>
        /// The whole collection of Osp2d equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureOSP2DEquilibriumVariables = new Guid(" 542aa4ba-d30d-46fa-a3e1-f182f5f4d64f");

        /// <summary>
        /// The Osp2d equilibrium variable currently being used
        /// </summary>
        public static Guid ARProcedureOSP2DEquilibriumVariable = new Guid(" 4e7b3a9c-d222-43c3-9d26-0b9195295716");

        /// <summary>
        /// The whole collection of Flow (OSPFlow) termination variables, i.e., the list supported by the procedure, "Frequency" for example
        /// </summary>
        public static Guid ARProcedureOSPFlowTerminationVariables = new Guid(" afd5a6fa-5c45-4c0c-b94f-0edc50dea3eb");

        /// <summary>
        /// The Flow (OSPFlow) termination variable currently being used
        /// </summary>
        public static Guid ARProcedureOSPFlowTerminationVariable = new Guid(" 936b24aa-584b-4a1a-93bc-548c9e3c083d");

        /// <summary>
        /// The whole collection of Flow (OSPFlow) equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureOSPFlowEquilibriumVariables = new Guid(" bb14dae0-a8c1-4384-ac09-951b9b1ff859");

        /// <summary>
        /// The Flow (OSPFlow) equilibrium variable currently being used
        /// </summary>
        public static Guid ARProcedureOSPFlowEquilibriumVariable = new Guid(" 68a2c409-0c7e-4d1f-aa92-c0fbd1192c95");

        /// <summary>
        /// The whole collection of Flow termination variables, i.e., the list supported by the procedure, "Gap" for example
        /// </summary>
        public static Guid ARProcedureFlowTerminationVariables = new Guid(" dc9156fc-5a9c-4383-83b5-f9c54e8ad097");

        /// <summary>
        /// The Flow termination variable currently being used, such as "Gap". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureFlowTerminationVariable = new Guid(" dbdb913d-dd41-45e7-bb0e-4a67580b91b6");

        /// <summary>
        /// The whole collection of Flow equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureFlowEquilibriumVariables = new Guid(" b619bc5e-c305-4d35-a04e-085b0813f60c");

        /// <summary>
        /// The Flow equilibrium variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureFlowEquilibriumVariable = new Guid(" 5e5e6c95-cb8f-4031-92b4-dd6935091fdd");

        /// <summary>
        /// The Flow (OSPFLOW) repeat scalar variable
        /// </summary>
        public static Guid ARProcedureFlowRepeatScalars = new Guid(" {BCCF76AB-8D75-4303-8349-43522BD6815C}");

        /// <summary>
        /// The Flow (OSPFLOW) repeat scalar variable without temperature
        /// </summary>
        public static Guid ARProcedureFlowRepeatScalarsNoTemperature = new Guid(" {AADC98CF-AB6F-47A6-813C-1CC872ABE184}");

        /// <summary>
        /// The axillary Flow (OSPFLOW) repeat scalar variable for amplitude
        /// </summary>
        public static Guid ARProcedureFlowRepeatScalarsAmplitude = new Guid(" {5E9E8F73-D6E5-4846-8B1D-1E1770658524}");

        /// <summary>
        /// The whole collection of Step termination variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureStepTerminationVariables = new Guid(" e23a314c-6723-4d53-9490-c18f15b1bf55");

        /// <summary>
        /// The Step termination variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureStepTerminationVariable = new Guid(" 5db0e46c-e156-4961-bf80-b3f19cea30bf");

        /// <summary>
        /// The whole collection of Step equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureStepEquilibriumVariables = new Guid(" 3fec6979-8364-488b-9a5e-6874cd5d003f");

        /// <summary>
        /// The Step equilibrium variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureStepEquilibriumVariable = new Guid(" baffb839-4abc-4f0c-af61-3bb40f213d19");

        /// <summary>
        /// The creep repeat scalar variable
        /// </summary>
        public static Guid ARProcedureCreepRepeatScalars = new Guid(" {F8E793DD-017F-4DB3-AE66-AE8C0FB2242A}");

        /// <summary>
        /// The stress relaxation repeat scalar variable
        /// </summary>
        public static Guid ARProcedureStressRelaxationRepeatScalars = new Guid(" {17138A86-5720-45A8-A1AA-41D7D813A4C7}");

        /// <summary>
        /// The stress growth repeat scalar variable
        /// </summary>
        public static Guid ARProcedureStressGrowthRepeatScalars = new Guid(" {36AE4123-FF55-4D3B-BBDD-457F6270E737}");

        /// <summary>
        /// The whole collection of Axial termination variables, i.e., the list supported by the procedure, "Axial Stress" for example
        /// </summary>
        public static Guid ARProcedureAxialTerminationVariables = new Guid(" 948b135f-8fd9-42fe-b3ab-d587f763fed2");

        /// <summary>
        /// The Axial termination variable currently being used, such as "Axial Stress". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureAxialTerminationVariable = new Guid(" cd69539e-7a88-4b25-ad08-13838109f3b1");

        /// <summary>
        /// The whole collection of Axial equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureAxialEquilibriumVariables = new Guid(" 0ac28807-a05f-4564-b517-06d9beb6a099");

        /// <summary>
        /// The Axial equilibrium variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureAxialEquilibriumVariable = new Guid(" 0b51764c-cc4f-4f9f-a41a-dbcf24baaa4f");

        /// <summary>
        /// The Axial repeat scalar variable
        /// </summary>
        public static Guid ARProcedureAxialRepeatScalars = new Guid(" {40979321-E9F2-4C7A-9E2A-770C3CC3F283}");

        /// <summary>
        /// The whole collection of Extensional termination variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureExtensionalTerminationVariables = new Guid(" 4abebb8b-ff6b-46a8-a4b5-32eed1ac9c51");

        /// <summary>
        /// The Extensional termination variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureExtensionalTerminationVariable = new Guid(" cb86a2f1-f672-4c43-aeb8-53bc3c6b5f86");

        /// <summary>
        /// The whole collection of Extensional equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureExtensionalEquilibriumVariables = new Guid(" 278861c1-5083-4356-8f2b-d4ec6b5c6fcf");

        /// <summary>
        /// The Extensional equilibrium variable currently being used, such as "Time". You need to send the current value from the bar above this in the UI.
        /// </summary>
        public static Guid ARProcedureExtensionalEquilibriumVariable = new Guid(" c3e85773-2615-4c57-b803-11a2a918d9ec");

        /// <summary>
        /// The Extensional repeat scalar variable
        /// </summary>
        public static Guid ARProcedureExtensionalRepeatScalars = new Guid(" {3E8CB847-E899-4945-8FE9-1C45C2C20E27}");

        /// <summary>
        /// Whether a procedure should inherit the expected temperature value.
        /// </summary>
        public static Guid ARProcedureInheritTemperature = new Guid(" aa14a3a7-a2cc-4daf-bd7d-0519824dad5d");

        /// <summary>
        /// Type of Temperature Ramp Iso Strain Geometry, 25mm or 8mm Disposable
        /// </summary>
        public static Guid ARGeometryClampFace = new Guid(" 057c1bf0-0395-4ea2-9538-674503638a5d");

        /// <summary>
        /// Type of Temperature Ramp Iso Strain Spacer, UHP, Standard
        /// </summary>
        public static Guid ARGeometrySpacer = new Guid(" 79eca02d-963c-44aa-b619-3a53aefdea3b");

        /// <summary>
        /// Show Iso Strain Spacer input option
        /// </summary>
        public static Guid ARShowGeometrySpacer = new Guid(" 771c4595-d03a-4020-ad62-8a375b0c9aef");

        /// <summary>
        /// Type of Iso Strain Certified Inertia
        /// </summary>
        public static Guid ARTorqueCalibrationCertifiedInertia = new Guid(" 44326a56-9ab1-47fe-a6b2-a7b5931efdc1");

        /// <summary>
        /// Type of Iso Strain Instrument Inertia
        /// </summary>
        public static Guid ARTorqueCalibrationInstrumentInertia = new Guid(" 21a9c717-e558-45f9-aca6-597b1802eeb3");

        /// <summary>
        /// Type of Iso Strain Fixture Inertia
        /// </summary>
        public static Guid ARTorqueCalibrationFixtureInertia = new Guid(" 8cdde428-db71-4a37-bbff-bdb4ed9d829a");

        /// <summary>
        /// Torque calibration value
        /// </summary>
        public static Guid ARTorqueCalibrationValue = new Guid(" 639e2095-c06e-4494-ba2e-9a347fb938e9");

        /// <summary>
        /// Torque calibration error value
        /// </summary>
        public static Guid ARTorqueCalibrationErrorValue = new Guid(" 0b0499de-f458-4b88-b7a1-b2c7e3a6187c");

        /// <summary>
        /// Supports the torque collection while performing oscillation step
        /// </summary>
        public static Guid OscillatoryTorqueSample = new Guid(" d215635c-84ea-43dd-9a8a-e9c3b5f52999");

        /// <summary>
        /// The state of the accessory or instrument accessory support socket, so when collecting data we can get a record of how the accessory was mounted (not applicable for other accessory types), which can then be saved to the TRI file, query it and/or output it to the audit trail
        /// </summary>
        public static Guid AccessoryState = new Guid(" b1cb6d87-ddb3-495c-acb8-d72d3c1e259c");

        /// <summary>
        /// The whole collection of dielectric termination variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureDielectricTerminationVariables = new Guid(" 63b356dc-c55a-4139-a599-567f645be0fe");

        /// <summary>
        /// The dielectric termination variable currently being used, such as "Time"
        /// </summary>
        public static Guid ARProcedureDielectricTerminationVariable = new Guid(" 974864e6-f44d-4ee5-97f8-5870c23cddfc");

        /// <summary>
        /// The whole collection of dielectric equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureDielectricEquilibriumVariables = new Guid(" e4eb0571-4010-46f3-bdbd-a9883dbda013");

        /// <summary>
        /// The dielectric equilibrium variable currently being used, such as "Time"
        /// </summary>
        public static Guid ARProcedureDielectricEquilibriumVariable = new Guid(" 7083a8c9-02f0-49ca-9fd9-93ad5a67125c");

        /// <summary>
        /// The repeat scalar variable
        /// </summary>
        public static Guid ARProcedureDielectricRepeatScalars = new Guid(" {8C2279B7-60F2-4936-B551-0341D837532E}");

        /// <summary>
        /// The whole collection of dielectric DMA termination variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureDielectricDmaTerminationVariables = new Guid(" 0ed0ec35-9934-4aaf-a71f-85cc3e89bc5f");

        /// <summary>
        /// The dielectric DMA termination variable currently being used, such as "Time"
        /// </summary>
        public static Guid ARProcedureDielectricDmaTerminationVariable = new Guid(" e61afa2f-8ce9-48e8-b97e-71491962fb5d");

        /// <summary>
        /// The whole collection of dielectric DMA equilibrium variables, i.e., the list supported by the procedure, "Time" for example
        /// </summary>
        public static Guid ARProcedureDielectricDmaEquilibriumVariables = new Guid(" 433edcf1-fc04-41d3-8637-14a640f3f05b");

        /// <summary>
        /// The dielectric DMA equilibrium variable currently being used, such as "Time"
        /// </summary>
        public static Guid ARProcedureDielectricDmaEquilibriumVariable = new Guid(" 9c8a141f-b696-4ff5-8405-47b95a188aad");

        /// <summary>
        /// The dielectric DMA repeat scalar variable
        /// </summary>
        public static Guid ARProcedureDielectricDmaRepeatScalars = new Guid(" {F979C415-1FD5-4340-826D-C95D87969761}");

        /// <summary>
        /// The dielectric accessory type connection or null if no dielectric accessory
        /// </summary>
        public static Guid ARDielectricDeviceType = new Guid(" 17d10f2e-ecee-42ba-bef5-21760b664a11");

        /// <summary>
        /// The dielectric accessory device serial number
        /// </summary>
        public static Guid ARDielectricDeviceSerialNumber = new Guid(" 74581813-5d94-4739-bec0-c4f0f140f84a");

        /// <summary>
        /// The ADF accessory type connection or null if no ADF accessory - such as "Applied Dynamic Field - RS232 - COM5"
        /// </summary>
        public static Guid ArElectroRheologyConnectionType = new Guid(" 295a7691-ecc7-49e6-8a8e-5f147ae4b5d3");

        /// <summary>
        /// The ADF accessory type connection or null if no ADF accessory - such as "RS232 - COM5"
        /// </summary>
        public static Guid ArElectroRheologyConnectionTypeDisplay = new Guid(" 6aa5631c-ac83-4771-a1ce-85949eabd6ba");

        /// <summary>
        /// The ADF status or null if no ADF accessory - such as "No Sample Detected"
        /// </summary>
        public static Guid ArElectroRheologyStatus = new Guid(" 6bbcfdce-54a2-4cc5-9378-abe7d8cd572f");

        /// <summary>
        /// Wait for the equilibration to happen at the end of a flow step
        /// </summary>
        public static Guid ArProcedureFlowEndOfStep = new Guid(" 9c2e4bbb-a8b6-4ce4-9d91-bc628e4d68ef");

        /// <summary>
        /// The calibration date for zero heat flow for Ultra High Power
        /// </summary>
        public static Guid ArUhpZeroHeatFlowCalibrationDate = new Guid(" 156e5f37-7f72-4a3e-bbeb-a0690a3d95d3");

        /// <summary>
        /// The calibration date for Auto Asphalt
        /// </summary>
        public static Guid ArAutoAsphaltCalibrationDate = new Guid(" 8c3e83b8-8391-4e07-ae69-df4b294307e0");

        /// <summary>
        /// The last calibration was more than 12 months ago (indicated with an orange warning!)
        /// </summary>
        public static Guid ArCalibrationWarning = new Guid(" 066cb139-d87a-4db8-bbbd-366e435ab582");

        /// <summary>
        /// The dielectric temperature ramp DMA vector type as "Mixed", "CLAMPED_BENDING" or "FREE_BENDING"
        /// </summary>
        public static Guid ArMixedClampBendingType = new Guid(" {710D9D30-09E6-4047-BF29-669937F531E6}");

        /// <summary>
        /// The dielectric temperature ramp DMA vector "FREE_BENDING" type driven frame
        /// </summary>
        public static Guid ArFreeBendingFrame = new Guid(" {152974EE-95C9-4CE1-A269-1BF745D30269}");

        /// <summary>
        /// The dielectric temperature ramp DMA vector "FREE_BENDING" type clamp size, 6.84, 16.25 or 25 mm
        /// </summary>
        public static Guid ArFreeBendingClamp = new Guid(" {170ADDF2-AF70-4971-9E25-6F1BC92490FF}");

        /// <summary>
        /// The dielectric temperature ramp DMA vector "CLAMPED_BENDING" type as single or cantilever
        /// </summary>
        public static Guid ArClampedBendingType = new Guid(" {4048A182-E7E8-440E-971B-25D754C04B17}");

        /// <summary>
        /// The dielectric temperature ramp DMA vector "CLAMPED_BENDING" type driven frame
        /// </summary>
        public static Guid ArClampedBendingFrame = new Guid(" {76CD8000-27DC-457A-B190-00914C942D88}");

        /// <summary>
        /// The dielectric temperature ramp DMA vector "CLAMPED_BENDING" type clamp size, 15.543 or 35.56mm
        /// </summary>
        public static Guid ArClampedBendingClamp = new Guid(" {73827FC5-6569-49BD-BB44-238C3419DBC8}");

        /// <summary>
        /// The axillary dielectric temperature ramp DMA vector "CLAMPED_BENDING" type clamp size (by user), X, Y, Z
        /// </summary>
        public static Guid ArClampedBendingClampSize = new Guid(" {D145B1E1-006D-462F-B479-5FFD5790F3DA}");

        /// <summary>
        /// The axillary dielectric temperature ramp DMA vector "FREE_BENDING" type clamp size (by user), X, Y, Z
        /// </summary>
        public static Guid ArFreeBendingClampSize = new Guid(" {766F0029-C006-4376-81CF-5B53FA012A91}");

        /// <summary>
        /// The repeated axial oscillatory probe step - measure probe position - in [m].
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialStrain = new Guid(" {8E200D92-C948-4004-B2F1-F973FC7F0175}");

        /// <summary>
        /// The repeated axial oscillatory probe step - measure probe position in [%]
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialStrainPercent = new Guid(" {4F630597-7A82-47E3-B283-2CF2D2A0BEE4}");

        /// <summary>
        /// The constant strain rate for Auto Stretch - [valid]/s
        /// </summary>
        public static Guid ArProcedureStrainRate = new Guid(" {E4BD34D7-385C-48D3-AA53-447DF98CD780}");

        /// <summary>
        /// The repeated axial oscillatory probe step - end probe position - in [m].
        /// </summary>
        public static Guid ArProcedureEndOscillatoryAxialStrain = new Guid(" {6CF44FC4-E38B-4122-A014-B1E33A887999}");

        /// <summary>
        /// The repeated axial oscillatory probe step - end probe position in [%]
        /// </summary>
        public static Guid ArProcedureEndOscillatoryAxialStrainPercent = new Guid(" {B679F26D-3F7E-49B5-BA40-CD6D25178E3B}");

        /// <summary>
        /// The repeated axial oscillatory probe step - probe position[s] - a string in [m].
        /// </summary>
        public static Guid ArProcedureDiscreteOscillatoryAxialStrains = new Guid(" {F7E1DA60-CBD8-4A93-A4F1-56BF0C125E94}");

        /// <summary>
        /// The repeated axial oscillatory probe step - probe position[s] - a string in [%]
        /// </summary>
        public static Guid ArProcedureDiscreteOscillatoryAxialStrainPercents = new Guid(" {7C0345D2-B0E6-448F-B31C-E678E1737158}");

        /// <summary>
        /// The repeated axial oscillatory probe step - probe position increment - in [m].
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialStrainIncrement = new Guid(" {9B12BC4F-11FB-4B7B-8CF8-E04898B6879D}");

        /// <summary>
        /// The repeated axial oscillatory probe step - probe position increment - strain in [%]
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialStrainPercentIncrement = new Guid(" {52E93E6D-9013-48D2-98EC-F222DE2E2F7E}");

        /// <summary>
        /// The repeated axial oscillatory probe step - start position - in [m].
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialDisplacement = new Guid(" {28EC2B7E-7DB8-46F5-A67A-DAA13E9D34B9}");

        /// <summary>
        /// The repeated axial oscillatory probe step - end start position - in [m].
        /// </summary>
        public static Guid ArProcedureEndOscillatoryAxialDisplacement = new Guid(" {8F3B311D-7D5E-44DD-9678-0A69D0C7F278}");

        /// <summary>
        /// The repeated axial oscillatory probe step - start position [s] - a string in [m].
        /// </summary>
        public static Guid ArProcedureDiscreteOscillatoryAxialDisplacements = new Guid(" {FADFE082-A711-46C7-B97F-B86C3C4BB51A}");

        /// <summary>
        /// The repeated axial oscillatory probe step - probe position increment - in [m].
        /// </summary>
        public static Guid ArProcedureOscillatoryAxialDisplacementIncrement = new Guid(" {67081ECA-253E-4E10-8ED0-B98DA6095179}");

        /// <summary>
        /// ARAxialMappingLastDate - last axial mapping done on
        /// </summary>
        public static Guid ARAxialMappingLastDate = new Guid(" {CB62A108-2715-4767-A5A8-0CE3D3F6C4D9}");

        /// <summary>
        /// ARAxialMappingLastGeometry - Geometry used for the last axial mapping
        /// </summary>
        public static Guid ARAxialMappingLastGeometry = new Guid(" {4D46BB2B-1154-4294-8427-56FFF4AB4B43}");

        /// <summary>
        /// The repeated axial oscillatory probe step - auto strain mode
        /// </summary>
        public static Guid ArProcedureAutoStrainMode = new Guid(" {42CF12C7-85FB-4654-8581-D04AC1E7DA75}");

        /// <summary>
        /// The axial minimum allowed stress - for auto strain adjust - when switching auto probe strain at minimum stress.
        /// </summary>
        public static Guid ArProcedureMinStress = new Guid(" {BD01DF30-87E6-4371-B9FC-0AE461A61CBE}");

        /// <summary>
        /// The axial maximum allowed stress - for auto strain adjust - when switching auto probe strain at maximum stress.
        /// </summary>
        public static Guid ArProcedureMaxAxialStress = new Guid(" {AAB9B477-1CD9-40ED-9FA1-5DDF79CA766A}");

        /// <summary>
        /// The axial minimum allowed strain - for auto strain adjust - when switching to next probe strain at minimum strain.
        /// </summary>
        public static Guid ArProcedureMinStrain = new Guid(" {1246DD9B-DC20-4558-B40C-2F03FF444475}");

        /// <summary>
        /// The axial maximum allowed strain - for auto strain adjust - when switching to next probe strain at maximum strain.
        /// </summary>
        public static Guid ArProcedureMaxStrain = new Guid(" {8739CEE4-58E2-4212-BBCE-65D065EE4573}");

        /// <summary>
        /// The axial strain adjust in [m] - in the experiment direction.
        /// </summary>
        public static Guid ArProcedureAutoStrainAdjust = new Guid(" {150D27F4-4F19-4933-9C58-1B2CF72CA3F5}");

        /// <summary>
        /// The axial minimum allowed strain in [%] - for auto strain adjust - when switching to next probe strain at minimum strain.
        /// </summary>
        public static Guid ArProcedureMinStrainPercent = new Guid(" {6BDA0B15-B277-422C-A70D-CE7ED1940976}");

        /// <summary>
        /// The axial maximum allowed strain in [%] - for auto strain adjust - when switching to next probe strain at maximum strain.
        /// </summary>
        public static Guid ArProcedureMaxStrainPercent = new Guid(" {BE44EC64-F0B2-41DA-B9F4-79C4EF4184A1}");

        /// <summary>
        /// The axial minimum allowed deformation in [m] - for auto strain adjust.
        /// </summary>
        public static Guid ArProcedureMinDisplacement = new Guid(" {DAAE03C2-2A19-47E3-8663-5022A3369476}");

        /// <summary>
        /// The axial maximum allowed deformation in [m] - for auto strain adjust.
        /// </summary>
        public static Guid ArProcedureMaxDisplacement = new Guid(" {0ABFAE1B-83BE-45DD-9C02-C25AD491A5BB}");

        /// <summary>
        /// The MR Flux Density calibrated from the Gauss Meter (units: mT).
        /// </summary>
        public static Guid MagnetoRheologyFluxDensity = new Guid(" {F722D5BB-2714-4221-B67E-8A0E8AD1884F}");

        /// <summary>
        /// The MR accessory type connection or null if no MR accessory - such as "Magneto Rheology - RS232 - COM5"
        /// </summary>
        public static Guid ArMagnetoRheologyConnectionType = new Guid(" {EC08F0FC-AE06-4E4B-897B-44029FF4E6F8}");

        /// <summary>
        /// The MR accessory type connection or null if no MR accessory - such as "RS232 - COM5"
        /// </summary>
        public static Guid ArMagnetoRheologyConnectionTypeDisplay = new Guid(" {22612765-EB51-4DC1-8393-A8A7182C0CDA}");

        /// <summary>
        /// The MR status or null if no MR accessory - such as "No Sample Detected"
        /// </summary>
        public static Guid ArMagnetoRheologyStatus = new Guid(" {0F75544E-5005-4F70-8CE9-33B710DF4074}");

        /// <summary>
        /// The MR field setting in [uT]. After the power system is set, no direct control on the flux density.
        /// </summary>
        public static Guid ArProcedureMRField = new Guid(" {5494B2BC-DC7A-426C-AEAE-BB1641E71C13}");

        /// <summary>
        /// The MR field end value setting in [uT].
        /// </summary>
        public static Guid ArProcedureMREndField = new Guid(" {8C65D076-C006-44AF-B359-DA8ED668546D}");

        /// <summary>
        /// The MR field setting in [uT] - AC component.If DC component already set, then the AC component is just a value [uT] in terms of flux density.
        /// </summary>
        public static Guid ArProcedureMRACField = new Guid(" {8E63ACCD-A636-4552-AC10-8F2798BD64BA}");

        /// <summary>
        /// The MR field end value setting in [uT] - AC component.If DC component already set, then the AC component is just a value [uT] in terms of flux density.
        /// </summary>
        public static Guid ArProcedureMREndACField = new Guid(" {0C377568-6FBB-443F-AE01-AD64CD280070}");

        /// <summary>
        /// The MR burst end UV irradiation time in [s].
        /// </summary>
        public static Guid ArProcedureMRBurstEndField = new Guid(" {EF2A5C66-39FC-4257-AFA5-A479E1AC9AEC}");

        /// <summary>
        /// The MR power setting in [Hz] - AC component.
        /// </summary>
        public static Guid ArProcedureMRFrequency = new Guid(" {E312F450-1985-42E1-A95F-5DDE9E2B9B4D}");

        /// <summary>
        /// The MR power setting in [Hz] - AC component.
        /// </summary>
        public static Guid ArProcedureMREndFrequency = new Guid(" {0AFEBC14-3CDF-41EB-BDEA-2606ED3DB507}");

        /// <summary>
        /// ARWaveformForce is for the waveform experiment - setting for the normal force.
        /// </summary>
        public static Guid ARWaveformForce = new Guid(" {8AFA0860-8753-438D-9877-22DC128D0CC8}");

        /// <summary>
        /// ARWaveformAxialDisplacement is for the waveform experiment - setting for the axial deformation.
        /// </summary>
        public static Guid ARWaveformAxialDisplacement = new Guid(" {E1066E91-224B-40FC-95CE-2D89369592DA}");

        /// <summary>
        /// ARAxialForceCalibrationCertifiedMass is for AR axial force calibration.
        /// </summary>
        public static Guid ARAxialForceCalibrationCertifiedMass = new Guid(" {E4C12CDE-C6DA-45DE-82E4-470D540F0E37}");

        /// <summary>
        /// ARAxialForceCalibrationValue is for AR axial force calibration. This is the calibration factor.
        /// </summary>
        public static Guid ARAxialForceCalibrationValue = new Guid(" {32AB5F1A-3405-4623-B534-EBF581419D3A}");

        /// <summary>
        /// The MR demagnetization setting - for MR accessory only.Will keep AC field for 20 seconds, and then quickly reduce DC Field to zero.
        /// </summary>
        public static Guid ArProcedureMRDemagnetization = new Guid(" {ACD75D31-9518-42E2-87C0-8CA31EAECD7E}");

        /// <summary>
        /// ArProcedureUnlockBearing is flag - to unlock bearing before step
        /// </summary>
        public static Guid ArProcedureUnlockBearing = new Guid(" {E2035702-735C-429B-BE5F-043BDEDA7B84}");

        /// <summary>
        /// Number showing configuration of Microscope in the rack
        /// </summary>
        public static Guid ArMicroscopeConfiguration = new Guid(" {45AD2F03-09B9-402C-B059-842BA240C628}");

        /// <summary>
        /// Flag indicating whether microscope illumination is available
        /// </summary>
        public static Guid ArMicroscopeIlluminationAvailable = new Guid(" {CBD87612-023F-45CD-8E2E-5B976C6854FD}");

        /// <summary>
        /// Flag indicating whether microscope position control is available
        /// </summary>
        public static Guid ArMicroscopePiezoPositionAvailable = new Guid(" {7717475E-BF25-4026-9738-21A6EF6FDF0D}");

        /// <summary>
        /// Flag indicating whether microscope counter rotation is available
        /// </summary>
        public static Guid ArMicroscopeCounterRotationAvailable = new Guid(" {6647B078-F190-4950-9868-4DE26D84E2B0}");

        /// <summary>
        /// Flag indicating whether microscope is available
        /// </summary>
        public static Guid ArMicroscopeCameraAvailable = new Guid(" {A7C04C00-A98E-4BA8-B9CA-E738C017C9EF}");

        /// <summary>
        /// Microscope camera name
        /// </summary>
        public static Guid ArMicroscopeCameraName = new Guid(" {69F55245-DAD6-4C39-A28E-6FCA1DF8F5A9}");

        /// <summary>
        /// Flag indicating whether microscope illumination is on
        /// </summary>
        public static Guid ArMicroscopeIllumination = new Guid(" {BFD10568-4867-4D3A-A8C2-A41F50805A40}");

        /// <summary>
        /// Flag indicating whether microscope position control is on
        /// </summary>
        public static Guid ArMicroscopePiezoPosition = new Guid(" {E3FD7DFC-39E0-47F2-B371-7395ACA5850E}");

        /// <summary>
        /// Microscope counter rotate speed setting - in RPM
        /// </summary>
        public static Guid ArMicroscopeCounterRotateSpeed = new Guid(" {19FF71D7-F182-4ADB-B0E7-42D85415CD8C}");

        /// <summary>
        /// Microscope DHR speed setting - in RPM
        /// </summary>
        public static Guid ArMicroscopeDhrSpeed = new Guid(" {F822B079-F960-41FD-A1DD-598D5ECBCF61}");

        /// <summary>
        /// not used now.
        /// </summary>
        public static Guid ArMicroscopeValue7 = new Guid(" {94AA5CFD-9423-409E-95C7-B25A079B1DDD}");

        /// <summary>
        /// Microscope counter rotation ration that depends on the microscope objective magnification and DIN or other geometry shaft diameter.
        /// </summary>
        public static Guid ArMicroscopeCounterRotationRatio = new Guid(" {4708940A-DEF9-4C02-BF63-141D103D47CA}");

        /// <summary>
        /// Microscope status
        /// </summary>
        public static Guid ArMicroscopeStatus = new Guid(" {79679FF3-1F94-494C-860A-124B6AA1A032}");

        /// <summary>
        /// Microscope recording status
        /// </summary>
        public static Guid ArMicroscopeRecordingStatus = new Guid(" {ED99D45E-9335-4A07-9615-3F1BBBC309BC}");

        /// <summary>
        /// Microscope recording time left
        /// </summary>
        public static Guid ArMicroscopeRecordingTimeLeft = new Guid(" {71DB5DA6-4428-4CFF-8729-E35A2016F32C}");

        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ArMagnetoCurrentPercent = new Guid(" {260AE1DB-81CA-48D6-BD32-F619E3FA3F8C}");

        /// <summary>
        /// MR device read value.
        /// </summary>
        public static Guid ArMagnetoResult = new Guid(" {8BC96837-1B5F-4117-8673-D04B9393A6DC}");

        /// <summary>
        /// MR offset in MAGNETO accessory calibration adjustments.
        /// </summary>
        public static Guid ArMagnetoOffset = new Guid(" {6C4D824B-8514-4A2A-BA6E-6FF21F20A045}");

        /// <summary>
        /// MR span in MAGNETO accessory calibration adjustments.
        /// </summary>
        public static Guid ArMagnetoSpan = new Guid(" {55364050-BB22-43D5-BDE5-6B2722F6970E}");

        /// <summary>
        /// MR compensation in MAGNETO accessory calibration adjustments
        /// </summary>
        public static Guid ArMagnetoCompensation = new Guid(" {1A8833A4-D2B4-4566-BFB5-F7956F841D9E}");

        /// <summary>
        /// To calibrate MAGNETO accessory
        /// </summary>
        public static Guid ArMagnetoCalibration = new Guid(" {621A9901-7E1F-42DD-AF6C-F54F11E6E0BE}");

        /// <summary>
        /// The microscope camera frame rate - read from serial number - frames per second
        /// </summary>
        public static Guid ArMicroscopeFrameRate = new Guid(" {6F41F349-C826-47E0-B5E3-CCAF00F059E7}");

        /// <summary>
        /// Microscope camera gain in [dB]
        /// </summary>
        public static Guid ArMicroscopeGain = new Guid(" {AB84BC66-5313-4C18-AAFC-F90F60611A34}");

        /// <summary>
        /// Microscope camera gain auto flag
        /// </summary>
        public static Guid ArMicroscopeGainAuto = new Guid(" {ACD04D71-5E68-484C-8C20-1281768CFB87}");

        /// <summary>
        /// Microscope camera exposure time in [ms]
        /// </summary>
        public static Guid ArMicroscopeExposureTime = new Guid(" {F56BF6FF-DF6F-42C7-92D1-2C32194DA99F}");

        /// <summary>
        /// Microscope camera objective name and camera specification PS120, PGR10, PGR50, or PGR150
        /// </summary>
        public static Guid ArMicroscopeObjectiveName = new Guid(" {E7EBA54F-EB48-4941-A990-775B0371A4D4}");

        /// <summary>
        /// Microscope camera objective radial position in [mm]
        /// </summary>
        public static Guid ArMicroscopeObjectiveRadialPosition = new Guid(" {9F5D4B55-FC60-4595-819F-540A092C06F2}");

        /// <summary>
        /// Microscope camera calibration factor in [um/pixels]
        /// </summary>
        public static Guid ArMicroscopeObjectiveCalibration = new Guid(" {2F6C6F86-7282-4DD2-84FF-10388466EDCE}");

        /// <summary>
        /// Microscope position focus correction factor
        /// </summary>
        public static Guid ArMicroscopeFocusCorrectionFactor = new Guid(" {99FB7B6A-B861-450F-B4C2-000487B53A05}");

        /// <summary>
        /// Microscope polarizer flag, used to mark if the microscope is using a polarized polarizer because both polariter and analyzer are on.
        /// </summary>
        public static Guid ArMicroscopePolarizationOn = new Guid(" {4DA49539-0E81-4561-BF82-6671CBE400DC}");

        /// <summary>
        /// Microscope camera frame number to record that is auto selected by Microscope based on frame duration and frame rate
        /// </summary>
        public static Guid ArMicroscopeFrameCount = new Guid(" {E8370E01-DC4A-4D1F-B1AF-F1603A7D77B2}");

        /// <summary>
        /// Flag showing setting to use existing microscope settings
        /// </summary>
        public static Guid ArProcedureMicroscopeUseExisting = new Guid(" {4F0DE166-D490-4D37-8F1A-2A0E373F7588}");

        /// <summary>
        /// Microscope recording type, used by Results Handler to store the recording type ("ImagesByNumber", "ImagesByTime", "Video (AVI)"
        /// </summary>
        public static Guid ArMicroscopeRecordingType = new Guid(" {5BDBEB57-D9F8-47BC-9CE8-A3582EA4F0A9}");

        /// <summary>
        /// Microscope recording type, used by Results Handler to store the recording running flag 
        /// </summary>
        public static Guid ArMicroscopeRecordingTypeRunning = new Guid(" {B4988726-296D-41C8-8E5C-C49D8CDA8FD3}");

        /// <summary>
        /// Microscope image format, used by Results Handler to store the image format
        /// </summary>
        public static Guid ArMicroscopeImageFormat = new Guid(" {FA30CFF9-1EB0-4AA7-9601-9A333D7CB529}");

        /// <summary>
        /// Microscope recording length, used by Results Handler to store the recorded frame number length
        /// </summary>
        public static Guid ArMicroscopeRecordingLength = new Guid(" {9F35218B-B80A-466D-800A-5257D0EF5979}");

        /// <summary>
        /// Microscope recording delay time, stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeRecordingDelayTime = new Guid(" {E623B399-01D5-4EF0-97EF-2671AE15FFD7}");

        /// <summary>
        /// Microscope recording pre motor start time, stored by the results handler
        /// </summary>
        public static Guid ArMicroscopePreMotorRecordTime = new Guid(" {B96FABA0-AD3E-4E57-9426-09805C24F6C9}");

        /// <summary>
        /// Flag to do microscope recording
        /// </summary>
        public static Guid ArProcedureMicroscopeRecordingEnabled = new Guid(" {9C988A68-5E99-41E5-80CD-22F1E2A70DFF}");

        /// <summary>
        /// Microscope recording time lapse length in [s], stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeRecordingTimeLapse = new Guid(" {AA846AA8-7801-410B-B6F7-C76A545E4575}");

        /// <summary>
        /// Flag showing microscope time lapse image or video, stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeRecordingTimeLapseImageOrVideo = new Guid(" {E7F398AB-FEBC-4580-BC20-BC882636A3FD}");

        /// <summary>
        /// Microscope video format, stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeVideoFormat = new Guid(" {A474BB92-1041-409E-A212-3C97FE101D75}");

        /// <summary>
        /// Microscope Live Filter setting, stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeFilter = new Guid(" {B0EFBDA0-1425-4F23-B9A4-85E6BDBFE742}");

        /// <summary>
        /// Microscope 3d stack count, stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackCount = new Guid(" {D4F71C78-04A5-4B5B-B3EE-F734B4AE34D1}");

        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ArMicroscope3dStackNumber = new Guid(" {44781AE7-08C7-46FD-A606-34543137274F}");

        /// <summary>
        /// Microscope 3d mode time in between stacks in seconds, stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackTimeBetween = new Guid(" {DC02A14A-24E6-4D43-ACD8-900DB98676EE}");

        /// <summary>
        /// Microscope 3d mode initial stack location in [mm], stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackInitialLocation = new Guid(" {55BC0DCE-B219-431D-8262-00A8404F65C0}");

        /// <summary>
        /// Microscope 3d mode initial stack location starting offset position in [mm], stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeInitialLocationOffset = new Guid(" {E10987DA-1DCD-4C2E-8F02-172DC987DF58}");

        /// <summary>
        /// Microscope 3d mode final stack location in [mm], stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackFinalLocation = new Guid(" {D0FE0456-C076-44C9-851A-DEDEDF5B538D}");

        /// <summary>
        /// Microscope 3d mode step size between locations in [mm], stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackStepSize = new Guid(" {72DD7D50-0056-4C68-A363-20F4722D33C2}");

        /// <summary>
        /// Microscope 3d mode step recording location in frames, stored by the results handler
        /// </summary>
        public static Guid ArMicroscope3dStackStepRecordingLength = new Guid(" {A7CAF42D-66E6-4A74-8BD7-58375A30D898}");

        /// <summary>
        /// Microscope 3d mode time in-between moving the stage in [s], stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeStepPiezoDelay = new Guid(" {CB52AF02-2CF4-4758-BF9A-BF68859C6A7F}");

        /// <summary>
        /// Microscope 3d mode time in-between moving the stage in [s], stored by the results handler
        /// </summary>
        public static Guid ArMicroscopeInitialPiezoDelay = new Guid(" {C8C3DF03-2324-41D2-9326-885215F80CF8}");

        /// <summary>
        /// Lighting source delay in [s], stored by the results handler.Lighting is turned off/on while microscope camera recording
        /// </summary>
        public static Guid ArMicroscopeLightingDelay = new Guid(" {9C9D31D5-7343-4ADA-B54C-F4733DF4E664}");

        /// <summary>
        /// Max number of camera frames - into the results handler, in SaveRecording 
        /// </summary>
        public static Guid ArMicroscopeMaxFrames = new Guid(" {84F2F1CB-2666-4D95-B199-72A3CCFE32BC}");

        /// <summary>
        /// Flag used in results handler for microscope video recording. It will store video with results unless user changes this check box after running step.
        /// </summary>
        public static Guid ArMicroscopeStoreVideoWithResults = new Guid(" {C921574C-EA4A-4FB4-B470-9728A2006C62}");

        /// <summary>
        /// Enable the UHP modelling
        /// </summary>
        public static Guid UHPModellingEnabled = new Guid(" C5FEC3F6-56DC-4bd9-8A73-C85DD0CFE3D1");

        /// <summary>
        /// The whole collection of temperature ramp iso strain termination variables
        /// </summary>
        public static Guid ARProcedureTempRampIsoStrainTerminationVariables = new Guid(" {B4EE9C95-D0E3-4966-8C34-F7075AB8E306}");

        /// <summary>
        /// The temperature ramp iso strain termination variable currently being used
        /// </summary>
        public static Guid ARProcedureTempRampIsoStrainTerminationVariable = new Guid(" {9F55BE97-1E5F-4456-85A8-B72CA7192545}");

        /// <summary>
        /// The whole collection of temperature ramp iso strain equilibrium variables
        /// </summary>
        public static Guid ARProcedureTempRampIsoStrainEquilibriumVariables = new Guid(" {4C0B5C5A-03E7-42A7-9190-033B51E894A7}");

        /// <summary>
        /// The temperature ramp iso strain equilibrium variable currently being used
        /// </summary>
        public static Guid ARProcedureTempRampIsoStrainEquilibriumVariable = new Guid(" {44855FB9-0CBA-4B3A-B5F4-AE8D4846BBA5}");

        /// <summary>
        /// The temperature ramp iso strain repeat scalar variable
        /// </summary>
        public static Guid ARProcedureTempRampIsoStrainRepeatScalars = new Guid(" {03348A2D-42D0-40E1-9ACD-B0DFBB3A3558}");

        /// <summary>
        /// The main variable for the arby wave form options
        /// </summary>
        public static Guid ARProcedureArbyWaveTerminationVariables = new Guid(" {55FDCF93-0CAB-4E9E-AFF7-4B3B616FD81F}");

        /// <summary>
        /// The arby wave form termination variable currently being used
        /// </summary>
        public static Guid ARProcedureArbyWaveTerminationVariable = new Guid(" {6EAE7BFD-CF0C-4EC8-97BA-9FBFD9CC15E6}");

        /// <summary>
        /// The whole collection of arby wave form equilibrium variables
        /// </summary>
        public static Guid ARProcedureArbyWaveEquilibriumVariables = new Guid(" {2331787D-EB07-4D09-BCD2-0733323C3EA1}");

        /// <summary>
        /// The arby wave form equilibrium variable currently being used
        /// </summary>
        public static Guid ARProcedureArbyWaveEquilibriumVariable = new Guid(" {D0695AA6-3A37-41C0-8EE8-CCFE1FABAAC6}");

        /// <summary>
        /// The arby wave form repeat scalar variable
        /// </summary>
        public static Guid ARProcedureArbyWaveRepeatScalars = new Guid(" {CAD1BCDF-02F7-4A7A-829A-D71778E5F771}");

        /// <summary>
        /// The amount of travel to make each cycle
        /// </summary>
        public static Guid ArOspVelocity = new Guid(" {A8327256-CAC3-492B-BBAC-B6A12C1BD1A8}");

        /// <summary>
        /// The initial peak torque
        /// </summary>
        public static Guid ArProcedurePeakTorque = new Guid(" {5FE57AEF-5E4B-4209-A057-4062E7AA1178}");

        /// <summary>
        /// The initial peak stress
        /// </summary>
        public static Guid ArProcedurePeakStress = new Guid(" {024E62DA-030F-4721-8E21-22FA1B091E13}");

        /// <summary>
        /// The initial peak displacement
        /// </summary>
        public static Guid ArProcedurePeakDisplacement = new Guid(" {20F2C256-9FF1-47ED-B1F6-58B8FDA0E887}");

        /// <summary>
        /// The initial peak strain
        /// </summary>
        public static Guid ArProcedurePeakStrain = new Guid(" {F06EB0A3-4988-456C-A45D-499583D1CBEF}");

        /// <summary>
        /// The initial peak percent strain
        /// </summary>
        public static Guid ArProcedurePeakPercentStrain = new Guid(" {CC01CAC6-3C45-43CA-B2DB-BE094602E36C}");

        /// <summary>
        /// The number of samples to wait before making an adjustment
        /// </summary>
        public static Guid ArProcedureArbyWaveRateDivider = new Guid(" {936BF620-3CC5-426E-B23A-518E1115F154}");

        /// <summary>
        /// The number of points for the arby waveform
        /// </summary>
        public static Guid ArProcedureArbyWaveformNumberOfPoints = new Guid(" {E510040C-A413-4290-A3DF-56F00BC324A9}");

        /// <summary>
        /// Whether to wait for humidity
        /// </summary>
        public static Guid ArProcedureWaitForHumidity = new Guid(" {DE97F08F-4B12-42E5-82CD-37FC68D15D2D}");

        /// <summary>
        /// The equilibration time for humidity control
        /// </summary>
        public static Guid ArProcedureHumidityEquilibrationTime = new Guid(" {0D951A4B-E5C4-4BEF-9691-3D57B401E3C1}");

        /// <summary>
        /// The type of humidity to use for this step
        /// </summary>
        public static Guid ArProcedureHumidityControlType = new Guid(" {1EA96016-C82B-40A3-8BBF-246517585CE8}");

        /// <summary>
        /// The humidity to jump to at the start of this step (if the humidity step is fixed 'Step' and not 'Stepped'
        /// </summary>
        public static Guid ArProcedureHumidityStep = new Guid(" {0BFBFF87-73C4-46D3-92B1-983C00AE4827}");

        /// <summary>
        /// The time to take to ramp to the humidity at the step
        /// </summary>
        public static Guid ArProcedureHumidityStepTime = new Guid(" {5B06F078-2B1E-4C00-B238-8234BE92A254}");

        /// <summary>
        /// Whether to start this humidity segment at the same time as the step starts
        /// </summary>
        public static Guid ArProcedureHumidityBeginAtMotorStart = new Guid(" {CA612232-4DC7-434D-8FCB-EF861D7CDA35}");

        /// <summary>
        /// The humidity of the chamber
        /// </summary>
        public static Guid ChamberHumidity = new Guid(" {C59E17FB-0061-42FF-ACE7-DC15E49908BC}");

        /// <summary>
        /// The humidity of the probe
        /// </summary>
        public static Guid ProbeHumidity = new Guid(" {82D74485-DF31-4914-9751-521E7781B59B}");

        /// <summary>
        /// The temperature of the humidity probe
        /// </summary>
        public static Guid HumidyProbeTemperature = new Guid(" {1532E422-64EB-4921-916E-85A103FD0AAA}");

        /// <summary>
        /// The status of the humidity generator - needed when recording instrument state
        /// </summary>
        public static Guid ArHumidityStatus = new Guid(" {40F6DAFE-0BF3-4890-B4F8-571DAB30D809}");

        /// <summary>
        /// What to do at the end of a step
        /// </summary>
        public static Guid ArStepTerminationAsRun = new Guid(" {0790142A-F05C-4467-8B2E-2A92847A01C1}");

        /// <summary>
        /// What happened on equilibration of each point in the step
        /// </summary>
        public static Guid ArStepEquilibriumAsRun = new Guid(" {88C2B45C-DC43-4866-8F7E-746A0FA49274}");

        /// <summary>
        /// The offset of the EHC
        /// </summary>
        public static Guid ArEhcOffset = new Guid(" {7A6BD47F-467A-430C-962B-433F63CB0D5C}");

        /// <summary>
        /// The span of the EHC
        /// </summary>
        public static Guid ArEhcSpan = new Guid(" {D3247AFB-855E-4676-9B8F-D263C56E934E}");

        /// <summary>
        /// The compensation of the EHC
        /// </summary>
        public static Guid ArEhcCompensation = new Guid(" {654D3D9F-47C3-4851-9CDE-ED9A849486D0}");

        /// <summary>
        /// The Humidity offset
        /// </summary>
        public static Guid ArHumidityOffset = new Guid(" {57F37287-389B-4328-B02A-91A365826CEB}");

        /// <summary>
        /// The Humidity span
        /// </summary>
        public static Guid ArHumiditySpan = new Guid(" {7C24E25F-0D7F-4680-A4E3-9528A17A25A5}");

        /// <summary>
        /// The Humidity compensation
        /// </summary>
        public static Guid ArHumidityCompensation = new Guid(" {B8B656A6-43AA-495B-8424-C0F4BA6D0760}");

        /// <summary>
        /// ArProcedureTransientCollectForceAndGap option - collect force and gap in an Transient experiment
        /// </summary>
        public static Guid ArProcedureTransientCollectForceAndGap = new Guid(" {12115AE6-4436-4DB8-A0A2-0204B6D390DE}");

        /// <summary>
        /// ArProcedureTransientRateDivider - the transient step data sampling frequency
        /// </summary>
        public static Guid ArProcedureTransientRateDivider = new Guid(" {27592552-1C40-437F-9CE3-F6F63BD87FAB}");

        /// <summary>
        /// ArProcedureTransientRateDivider0 - the Transient step data sampling frequency 0
        /// </summary>
        public static Guid ArProcedureTransientRateDivider0 = new Guid(" {6890307D-D712-4EA7-9EB9-09F5ADE917F8}");

        /// <summary>
        /// ArProcedureTransientRateDivider1 - the Transient step data sampling frequency 1
        /// </summary>
        public static Guid ArProcedureTransientRateDivider1 = new Guid(" {EFBE1B85-4CC2-4686-8714-22A17947D139}");

        /// <summary>
        /// ArProcedureTransientRateDivider2 - the Transient step data sampling frequency 2
        /// </summary>
        public static Guid ArProcedureTransientRateDivider2 = new Guid(" {F25AB314-E0DC-4CEA-A41C-F8CB2B89E3DD}");

        /// <summary>
        /// ArProcedureTransientRateDivider3 - the Transient step data sampling frequency 3
        /// </summary>
        public static Guid ArProcedureTransientRateDivider3 = new Guid(" {9E9CFD05-1900-420A-84A6-9BE833FFEE09}");

        /// <summary>
        /// ArProcedureTransientRateDivider4 - the Transient step data sampling frequency 4
        /// </summary>
        public static Guid ArProcedureTransientRateDivider4 = new Guid(" {18C3DBFC-4499-4C19-8C8B-AB341FDD5395}");

        /// <summary>
        /// ArProcedureTransientRateDivider5 - the Transient step data sampling frequency 5
        /// </summary>
        public static Guid ArProcedureTransientRateDivider5 = new Guid(" {B87EA17B-4251-4409-8047-428285BD3C88}");

        /// <summary>
        /// ArProcedureTransientRateDivider6 - the Transient step data sampling frequency 6
        /// </summary>
        public static Guid ArProcedureTransientRateDivider6 = new Guid(" {B70A9BBB-A6D6-4D7E-8DB8-D4E92F2A2C0E}");

        /// <summary>
        /// ArProcedureTransientRateDivider7 - the Transient step data sampling frequency 7
        /// </summary>
        public static Guid ArProcedureTransientRateDivider7 = new Guid(" {936106FE-E6A7-475C-92BB-3FDBDC04B84E}");

        /// <summary>
        /// ArProcedureTransientRateDivider8 - the Transient step data sampling frequency 8
        /// </summary>
        public static Guid ArProcedureTransientRateDivider8 = new Guid(" {E170153D-B6F1-4BA1-8440-57D1397CBBFA}");

        /// <summary>
        /// ArProcedureTransientRateDivider9 - the Transient step data sampling frequency 9
        /// </summary>
        public static Guid ArProcedureTransientRateDivider9 = new Guid(" {0777098F-3905-4380-A33F-D44CD107FDF4}");

        /// <summary>
        /// ArProcedureTransientRateDivider10 - the Transient step data sampling frequency 10
        /// </summary>
        public static Guid ArProcedureTransientRateDivider10 = new Guid(" {A2A4A30F-5029-42E1-BF96-3EA29154D951}");

        /// <summary>
        ///ArProcedureAxialControlledVariable - Axial control mode.
        /// </summary>
        public static Guid ARProcedureAxialControlledVariable = new Guid(" {32FCF9BE-E074-4C38-9E41-EF1105996C75}");

        /// <summary>
        /// Preset variable for Axial experiments
        /// </summary>
        public static Guid ArProcedureAxialPresetVariable = new Guid(" {4F78852F-65A2-4270-8A20-CBF260132560}");

        /// <summary>
        /// The infusion Pump flow rate setting.
        /// </summary>
        public static Guid ArProcedurePumpFlowRate = new Guid(" {41235B3C-FF3C-4B41-99B4-9ABAF0A1B9D8}");

        /// <summary>
        /// The infusion Pump syringe count setting.
        /// </summary>
        public static Guid ArPumpSyringeCount = new Guid(" {645474A5-F43B-4633-A058-C0A999ADD3D2}");

        /// <summary>
        /// The infusion Pump syringe diameter setting.
        /// </summary>
        public static Guid ArPumpSyringeDiameter = new Guid(" {D27605B0-F4D1-48EE-8A65-A7F1865AC6A2}");

        /// <summary>
        /// Infusion Pump connection COM port selection.
        /// </summary>
        public static Guid ArPumpComPort = new Guid(" {F6BCF1A4-26B8-4E93-AAC6-6C86951FF9B2}");

        /// <summary>
        /// Infusion Pump communication baud rate.
        /// </summary>
        public static Guid ArPumpBaudRate = new Guid(" {C2CAF03D-0BD2-4B6C-BDD7-36106D090630}");

        /// <summary>
        /// Set duration or target volume variable for using Infusion Pump
        /// </summary>
        public static Guid ArPumpDurationOrVolume = new Guid(" {AA465802-0B9B-48A5-B263-D62A4D4931A2}");

        /// <summary>
        /// Set run time in seconds for infusion pump procedure.
        /// </summary>
        public static Guid ArPumpDuration = new Guid(" {CDD0506C-8F35-46EE-9334-470C84F3C297}");

        /// <summary>
        /// Flow volume to run for infusion Pump procedure.
        /// </summary>
        public static Guid ArPumpTargetVolume = new Guid(" {CA9A4361-7F99-4D2D-BEFF-3337626528D9}");

        /// <summary>
        /// Set infusion Pump flow direction.
        /// </summary>
        public static Guid ArPumpFlowDirection = new Guid(" {3375F0EB-F295-4724-AA27-89F89A08BC81}");

        /// <summary>
        /// Is infusion pump connected
        /// </summary>
        public static Guid ArPumpConnectionStatus = new Guid(" {6C224F5A-3647-4183-BE54-0183308D65EF}");

        /// <summary>
        /// Perform full cycles while returning to start position.
        /// </summary>
        public static Guid ArProcedureCompleteCycleBeforeCommand = new Guid(" {B1C5773B-4156-447A-A11C-E6A219024AED}");

        /// <summary>
        /// Get the infused volume during procedures.
        /// </summary>
        public static Guid ArPumpInfusedVolume = new Guid(" {0D09E29B-6919-4381-9823-4F4FEB8D64E4}");

        /// <summary>
        /// The type of Raman accessory connected.
        /// </summary>
        public static Guid ArRamanAccessoryConnectionType = new Guid(" {FCD8B35A-DE2A-4F53-92E3-7BDD7A7FBC16}");

        /// <summary>
        /// The string display of Raman accessory connected.
        /// </summary>
        public static Guid ArRamanAccessoryConnectionTypeDisplay = new Guid(" {14A1B2AC-0BD3-4878-A6D4-0C438D504F8C}");

        /// <summary>
        /// The ID list of externally connected devices. Each device has an unique ID that its IDS can send to their related smart splitter.
        /// </summary>
        public static Guid SmartIds = new Guid(" {8C4F4948-1F5C-468A-AC7F-3882CBAA2EB0}");

        /// <summary>
        /// The className of the external splitter used to split ID and trigger signals to it's related accessory. Every smart splitter has a corresponding smart IDs.
        /// </summary>
        public static Guid SmartSplitter = new Guid(" {CB001F8C-0277-4F7E-904D-9AEBE42EFC40}");

        /// <summary>
        /// Disable Raman laser during temperature step - value of 0 disables laser during step.
        /// </summary>
        public static Guid ARRamanStepSynchronize = new Guid(" 97c2b584-3368-418b-8de3-38a4ff917c3a");

        /// <summary>
        /// The UHP circulation fluid
        /// </summary>
        public static Guid UHPCirculationFluid = new Guid(" 245cd066-6c7b-4cd4-8b85-b435d95a4ab1");
        /// <summary>
        /// The UHP circulation fluid boiling point
        /// </summary>
        public static Guid UHPCirculationFluidBoilingPoint = new Guid(" aeec3aaa-c31f-4c2f-8617-05e87c3aab9a");
        /// <summary>
        /// The UHP maximum temperature with the selected fluid
        /// </summary>
        public static Guid UHPMaxTemperatureForFluidFlow = new Guid(" f76ae469-2aa0-42dc-883f-24e0d329f13a");

        /// <summary>
        /// Whether to apply force when reaching temperature
        /// </summary>
        public static Guid ControlSetNormalForce = new Guid(" 171b3d5e-efa4-4307-941c-b1594f72f9a3");
        /// <summary>
        /// Tolerance - when the temperature reaches the requirement
        /// </summary>
        public static Guid ControlSetNormalForceTolerance = new Guid(" 2bd3a3ef-d74d-4e8b-82b6-0f93f7f56baa");
        /// <summary>
        /// Value to apply when reaching the temperature
        /// </summary>
        public static Guid ControlSetNormalForceSetInitial = new Guid(" d7829ae6-3b81-4413-8e07-0dcacb9d64d6");
        /// <summary>
        /// Gap change limit
        /// </summary>
        public static Guid ControlSetNormalForceGapChangeLimitUp = new Guid(" aeb8f418-36f7-42db-be3b-a807296da3e1");
        /// <summary>
        /// Gap change limit
        /// </summary>
        public static Guid ControlSetNormalForceGapChangeLimitDown = new Guid(" 145d2d7a-58ca-4928-aa59-07f9ae20a40d");
        /// <summary>
        /// Tension or compression set normal force value
        /// </summary>
        public static Guid ControlSetNormalForceTensionOrCompression = new Guid(" ca71f07e-3033-44a0-9755-1e83ecbb903d");
        /// <summary>
        /// The UI Control normal force menu item selected
        /// </summary>
        public static Guid ControlNormalForceOption = new Guid(" 73577d82-59a6-4b6c-be5d-11f82a430add");
        /// <summary>
        /// The norml force range limit time
        /// </summary>
        public static Guid ControlSetNormalForceActionOutsideRange = new Guid(" e67f6a97-8d24-4921-b747-22a271d4e772");

        /// <summary>
        /// Step Temperature Increment - contains information about extra temperature increments to add between two steps in the Step Repeat dialog
        /// </summary>
        public static Guid ArStepRepeatTemperatureIncrement = new Guid(" b6deee24-6aec-4a87-be8d-6359aff8e5f9");

        /// <summary>
        /// The surface finish of the plate for extensional experiments
        /// </summary>
        public static Guid ArExtensionalGeometrySurfaceFinish = new Guid(" D0DCD039-8789-46D3-9001-BC35797190F1");

        /// <summary>
        /// The modulus of a clamp if torque compliance is being applied
        /// </summary>
        public static Guid ARModulus = new Guid(" C5DE70B3-F2A3-4EEE-B099-98DA141345BB");

        /// <summary>
        /// The compliance of a clamp if torque compliance is being applied
        /// </summary>
        public static Guid ARCompliance = new Guid(" 81C0E018-7B4D-4A18-802C-AC94C84BB870");

        /// <summary>
        /// The amount the spiral moves while winding up in a shear or extensional step
        /// </summary>
        public static Guid ARAxialDeltaLength = new Guid(" 2227BC27-1F0E-4C22-87C2-B3F525F13C73");

        /// <summary>
        /// Whether we can control axial stress normal force as well
        /// </summary>
        public static Guid ARProcedureCanControlAxialStress = new Guid(" 69035740-9496-4550-BAC2-BB84B28F145F");

        /// <summary>
        /// The pump mode for UPP circulating fluid
        /// </summary>
        public static Guid UPPFluidCirculatorOperatingMode = new Guid(" 6cf99015-004e-49f8-9ead-63c73e5af65e");

        /// <summary>
        /// The circulating fluid type
        /// </summary>
        public static Guid UPPCoolingFluid = new Guid(" ce6fa5d3-9372-4163-8a79-20b3a56927f4");

        /// <summary>
        /// The circulating fluid - air cooled type
        /// </summary>
        public static Guid UPPCoolingFluidAirCooled = new Guid(" 469833be-27fa-4426-bbc6-3f0b9722d028");

        /// <summary>
        /// The temperature to set the warm bath too
        /// </summary>
        public static Guid UPPCirculatorSetTemperature = new Guid(" fa6fe12f-e7b2-4ef0-9f11-3c7240ae645a");
        /// <summary>
        /// The temperature to set the warm bath too
        /// </summary>
        public static Guid CirculatorSetTemperature = new Guid(" 649ee073-e9e3-49ca-81ed-360f31fba05b");

        /// <summary>
        /// The temperature of the warm bath
        /// </summary>
        public static Guid CirculatorTemperature = new Guid(" 98638024-2936-48c6-990e-5f67f0ab66fd");

        /// <summary>
        /// The value of the sample at zero strain used for activation of pid in an OSP experiment good for identifying gross errors
        /// </summary>
        public static Guid RawPhaseOsp = new Guid(" 8bab3076-bff1-46df-933b-ee3f47c7edfc");

        /// <summary>
        /// The UPP circulating fluid peltier span, offset and compensation
        /// </summary>
        public static Guid UPPSpan = new Guid(" f61128cd-3f87-43fb-9c71-4cae371014b5");
        /// <summary>
        /// The UPP circulating fluid peltier span, offset and compensation
        /// </summary>
        public static Guid UPPOffset = new Guid(" 73747bcc-677f-48c4-907c-4583ee1d04f9");
        /// <summary>
        /// The UPP span circulating fluid peltier span, offset and compensation
        /// </summary>
        public static Guid UPPCompensation = new Guid(" f36d9e61-077e-44d2-8319-924de873e272");

        /// <summary>
        /// The LPP and UPP heat sink temperature - the temperature of the actual block, 
        /// rather than the UPP 'internal' temperature. Normally what  produces the error 
        /// elevation is the upper Peltier heat sink not being maintained at constant B.M. temperature
        /// </summary>
        public static Guid UppHeatSinkTemperature = new Guid(" 055d9ef1-dafa-4802-815a-c4a692643a3f");
        /// <summary>
        /// Heat sink temperature of the lower Peltier plate, the lower counterpart of the upper key
        /// documented above.
        /// </summary>
        public static Guid LppHeatSinkTemperature = new Guid(" f03e0b40-472e-4a57-b4b9-298503c9ced3");

        /// <summary>
        /// Describes the mode for OSP Amplitude Shift - a tool to restore the amplitude if the normal force has drifted
        /// </summary>
        public static Guid ARProcedureOSPAmplMode = new Guid(" 7152a5d5-6871-4ac8-924a-120fed1ade17");

        /// <summary>
        /// RS232 accessory available
        /// </summary>
        public static Guid ARRS232Accessory = new Guid("19694DD0-E4DF-4AAB-8688-D59015DB97B2");

        /// <summary>
        /// The equivalent axial compliance of a clamp if force compliance is being applied (m/N)
        /// </summary>
        public static Guid GeometryLinearCompliance = new Guid(" 3c19309a-e9e3-429e-a9dd-5dce43dec906");

        /// <summary>
        /// ARGeometryLienarComplianceCalibrationDate stores the date of compliance calibration
        /// </summary>
        public static Guid ARGeometryLienarComplianceCalibrationDate = new Guid(" 21e4af18-1d8a-43e8-b6bd-6f2a3084c843");

        /// <summary>
        /// The isostrain linear compliance previous value
        /// </summary>
        public static Guid ARLinearCompliancePreviousValue = new Guid(" dc013ca8-cd25-4bc5-84a6-8109d9da645e");

        /// <summary>
        /// The isostrain linear compliance clip new value
        /// </summary>
        public static Guid ARLinearComplianceNewValue = new Guid(" 0042f69c-92b6-4e9d-86b0-dadb95b45848");

        /// <summary>
        /// The Osp accessory status - thermocouple fault, bridge fault etc
        /// </summary>
        public static Guid OspAccessoryStatus = new Guid(" fdc389be-0e34-4353-af8b-0ee5d0bfd7cd");

        /// <summary>
        /// The temperature system display name
        /// </summary>
        public static Guid ARTemperatureSystemDisplayName = new Guid(" e2cef9ca-9a16-48c0-b182-163df267635b");

        /// <summary>
        /// No longer used - should be discounted in instrument
        /// </summary>
        public static Guid WallFrictionPowderGeometrySurface = new Guid(" 94DA7E8F-73CD-42A7-9D80-B50E57E9BF4B");

        /// <summary>
        /// The main variable for the dielectric flow termination variable
        /// </summary>
        public static Guid ARProcedureDielectricFlowTerminationVariables = new Guid(" {DC2324F5-5A67-4A1C-88EB-7E22909DB2C7}");

        /// <summary>
        /// The termination variable for the dielectric flow termination variable
        /// </summary>
        public static Guid ARProcedureDielectricFlowTerminationVariable = new Guid(" {07F84EC5-323B-4DA1-84B9-D89783293013}");

        /// <summary>
        /// The main variable for the dielectric flow equilibrium variable
        /// </summary>
        public static Guid ARProcedureDielectricFlowEquilibriumVariables = new Guid(" {5E94525B-ACA5-4A55-945D-37DD9214907C}");

        /// <summary>
        /// The equilibrium variable for the dielectric flow equilibrium variable
        /// </summary>
        public static Guid ARProcedureDielectricFlowEquilibriumVariable = new Guid(" {8EE95CF5-7D6F-4105-A1FF-4FE539B625AF}");

        /// <summary>
        /// The main  OSP variable for the AR enum
        /// </summary>
        public static Guid AREnum = new Guid(" {B0ECC0A9-0886-41E0-B03A-E0D357094289}");

        /// <summary>
        /// The OSP geometry: table Diameter in Meters from the geometry file
        /// </summary>
        public static Guid ARGeometryTableDiameter = new Guid(" {BE274108-5C53-4F68-ACF3-57F5CA874A01}");

        /// <summary>
        /// The OSP motor stiffness
        /// </summary>
        public static Guid ArProcedureMotorStiffness = new Guid(" {3BAA711B-557E-49FB-A211-8B1995F8A449}");

        /// <summary>
        /// A flag to say whether to wait for the velocity to reach zero at the end of a shear relaxation step
        /// </summary>
        public static Guid ARProcedureShearRelaxationWaitUntilTimeout = new Guid("5FA798EE-4EE1-4E2B-9AFE-B74AFA2DFB32");

        /// <summary>
        /// The amount of time to use when performing a shear relaxation step.
        /// </summary>
        public static Guid ARProcedureShearRelaxationTime = new Guid(@"F1A2B3C4-D5E6-4f78-9A1B-2C3D4E5F6A7B");

        /// <summary>
        /// The motor mode to use when performing a shear relaxation step. You can use hard strop or soft stops.
        /// </summary>
        public static Guid ARProcedureShearRelaxationMotorMode = new Guid(@"1A2B3C4D-5E6F-4789-A1B2-C3D4E5F6A7B8");

        /// <summary>
        /// The type of shear relaxation 'none', 'stress relaxation', 'swirl flow'
        /// </summary>
        public static Guid ARProcedureShearRelaxationType = new Guid(" {8A8D6728-5E84-426E-9D17-47424209D733}");

        /// <summary>
        /// The Torque Droop taken from the full scale torque before checking if over-torque is breached
        /// </summary>
        public static Guid ARProcedureShearRelaxationTorqueTolerance = new Guid(@"2B3C4D5E-6F78-49A1-B2C3-D4E5F6A7B8C9");

        /// <summary>
        /// The Angular Velocity Droop taken from the set velocity before determining if shear relaxation step is over
        /// </summary>
        public static Guid ARProcedureShearRelaxationAngularVelocityTolerance = new Guid(@"3C4D5E6F-789A-41B2-C3D4-E5F6A7B8C9D0");

        /// <summary>
        /// Maintain axial force
        /// </summary>
        public static Guid ARProcedureMaintainAxialForce = new Guid("02E9AECB-07B5-4CE9-8079-68A40F1FE08F");
        #region Oscillatory WaveForm Constants

        /// <summary>
        /// Select to apply Tukey Windowing function before computing the FFT to reduce leakage artefacts
        /// </summary>
        public static Guid ARProcedureOwchApplyFTWindowing = new Guid(" {5422DBE4-FAD0-48D3-BCC2-4799546C441A}");

        /// <summary>
        /// 0<= alpha <=1 determines the taper angle. This factor will be passed to the specialised FFT math functions.
        /// </summary>
        public static Guid ARProcedureOwchFTTukeyWindowFactor = new Guid(" {486B73D1-106F-49E8-A098-32A977615B63}");

        #endregion Oscillatory WaveForm Constants

        /// <summary>
        /// The delay for the temperature ramp
        /// </summary>
        public static Guid ARProcedureDelayTemperatureRamp = new Guid(" {51410B22-BD47-4742-AD3E-5EFD0B449B5C}");

        /// <summary>
        /// Whether to zero the strain at the start of THAT step for Iso of oscillation
        /// </summary>
        public static Guid AROscillationResetAutoStrainAtStartOfStep = new Guid(" {CDAFD864-7095-4CF0-8EE6-18B3078E5B33}");

        /// <summary>
        /// Position for the ODMAT transient
        /// </summary>
        public static Guid ARLinearOscTransientPosition = new Guid(" {10D61711-937C-4100-9371-9BAE2EFF6B7E}");

        /// <summary>
        /// Force for the ODMAT transient
        /// </summary>
        public static Guid ARLinearOscTransientForce = new Guid(" {86BD4826-30F7-494A-BB07-6FB392DE5862}");
    }
}
