using System;

namespace CalroVex.CommonComponents.InstrumentAres
{
    /// <summary>
    /// Holds the fixed identifiers that scripts, panels and the instrument use as keys for scalar
    /// values. Each key is parsed once, when the type is first touched. If any one string fails to
    /// parse, the type initializer throws and every field of the class becomes unreachable for the
    /// rest of the process. A malformed entry anywhere in this list therefore breaks all lookups,
    /// not only its own.
    /// </summary>
    public class TartScalarIds
    {
        /// <summary>
        /// Protected so the class is never instantiated directly, yet can still be derived from. A
        /// derived class sees all these keys as inherited statics, and can add its own keys beside
        /// them.
        /// </summary>
        protected TartScalarIds()
        {
        }
        /// <summary>
        /// This the ID of the script version, temporarily located here.
        /// When we drop support for Vanille this value should be moved to
        /// RheostarOptions
        /// </summary>
        public static Guid ScriptVersionId = new Guid(" 761D4CBC-85AA-4cf6-8482-E2874DB8A9F9"); // (US only)

        // Command properties
        /// <summary>
        /// Destination for end of test temperature, 0 - instrument,
        /// 1- power save mode
        /// </summary>
        public static Guid EOTTemperatureCmd = new Guid(" 6f1a3cc3-c72c-4211-95c0-00d8607ee4de"); // (US only)
        /// <summary>
        /// Destination for end of test motor lock state, 0- continue test,
        /// 1- stop test and unlock motor
        /// </summary>                           
        public static Guid EOTMotorLockState = new Guid(" a37c8916-c960-4a78-81b9-d441078a8bae"); // (US only)
        /// <summary>
        /// Destination for end of test gas source, 0 - turn on purge,
        /// 1- turn off purge
        /// </summary>
        public static Guid EOTGasSourceCmd = new Guid(" D2025FA1-F356-44ad-BE11-6FDF97D1BCB2"); // (US only)
        /// <summary>
        /// Destination for end of test temperature action, 0 - no override,
        /// 1- power save to ambient, 2 - temperature
        /// </summary>
        public static Guid EOTTempActionCmd = new Guid(" 62699AA2-65A3-4f23-B1D5-1D4FE49C2D0A"); // (US only)
        /// <summary>
        /// This is where you set the desired end of test temperature before you run a method that 
        /// changes the end of test action.
        /// </summary>
        public static Guid ProcedureEOTTempActionCmd = new Guid(" 664EAE57-3BD0-4F82-AD6E-68D46E432357"); // (US only)
        /// <summary>
        /// End-of-test transducer command key. It is kept separate from the RSA variant below, so
        /// writing one never changes the other.
        /// </summary>
        public static Guid EOTXducerCmd = new Guid(" AD691637-D607-44f4-923B-5917648F971F"); // (US only)
        /// <summary>
        /// RSA counterpart of EOTXducerCmd. It has a distinct key, so code for each instrument
        /// family must choose the matching one.
        /// </summary>
        public static Guid EOTRSAXducerCmd = new Guid(" 37D8577B-209F-4973-8B3F-53D269CD009E"); // (US only)
        /// <summary>
        /// Destination for end of test transducer mode, 0 - normal, 1 - torque 
        /// </summary>
        public static Guid EOTXducerMode = new Guid(" 8B918A7B-0657-41aa-9316-711C5AD4F619"); // (US only)
        /// <summary>
        /// Determines which end of test control will be used. Can be instrument,
        /// power save or temperature. 
        /// </summary>
        public static Guid ControlEndOfTestActionSelection = new Guid(" 879a9673-9507-4a5e-9efb-47271377531c"); // (US only)


        // Control scalar ids
        /// <summary>
        /// If the instrument touches the sample in MotorPanel and
        /// goes to a locked position (yellow button), this flag is write.
        /// </summary>
        public static Guid MotorLockToggle = new Guid(" 252CB1D2-9F18-4616-89AB-E9537CDDE3BA"); // (US only)
        /// <summary>
        /// This is just the toggle button of X in steady mode. Performed when Set button on SteadyModePanel
        /// is clicked.
        /// </summary>
        public static Guid SteadyModeToggle = new Guid(" C38566B4-69A1-48fd-9936-F0D7F94D7CF8"); // (US only)
        /// <summary>
        /// Holds setting of torque and normal transducer tare, bit OR'd with
        /// 0x01 - torque and 0x02 - normal.
        /// </summary>
        public static Guid TransducerTareBits = new Guid(" 574D737F-65E3-4240-A63A-F59C5CD17218"); // (US only)
        /// <summary>
        /// Command value of transducer is set to torque mode, 
        /// manual and programmed. 
        /// </summary>
        public static Guid CntrlXducerTqModeCmd = new Guid(" 9378E5A7-A849-406f-8F14-E47A72CD2EE7"); // (US only)
        /// <summary>
        /// Normal-mode counterpart of CntrlXducerTqModeCmd. The torque and normal commands use
        /// separate keys, so setting one does not clear the other.
        /// </summary>
        public static Guid CntrlXducerNormalModeCmd = new Guid(" 6366A067-4BA4-4733-AE91-7A58945D450D"); // (US only)
        /// <summary>
        /// Actual transducer mode will become torque, manual and programmable.
        /// </summary>
        public static Guid CntrlXducerTqMode = new Guid(" 91A11B6C-2CDD-44c5-A0C8-B62361F694E9"); // (US only)
        /// <summary>
        /// Actual transducer mode will become normal, manual and programmable.
        /// </summary>
        public static Guid CntrlXducerNormalMode = new Guid(" 8019632B-A080-48e5-8D43-7EAA5191C35D"); // (US only)

        /// <summary>
        /// This is where you specify the LN2 turn on temperature. 
        /// You can have this flag and CntrlTempLN2DnTemp as one flag, using the
        /// DataDotPair.
        /// </summary>
        public static Guid TempControlLN2UpTemp = new Guid(" 4FB2DEC5-1BD9-422a-A20D-29D1AC5A7535"); // (US only)
        /// <summary>
        /// This is where you specify the LN2 turn off temperature.
        /// You can have this flag and CntrlTempLN2UpTemp as one flag, using the
        /// DataDotPair.
        /// </summary>
        public static Guid TempControlLN2DnTemp = new Guid(" AA7F5B30-C4AE-4b23-A2C1-A40F7A902DB3"); // (US only)

        /// <summary>
        /// The temperature equalization window is emptied after every temperature
        /// step. If a value of 0 (zero) is entered, that indicates the sampling
        /// rates has not yet been set.
        /// </summary>
        public static Guid TempEqWindow = new Guid(" 28219673-c307-4326-bc3d-6afdb4c0a592");

        // Gap handling parameters
        public static Guid GapZeroSetback = new Guid(" b095840a-82f3-4d15-b0bd-91283d15b03f"); // zero setback for gap before a test
        /// <summary>
        /// Fast gap speed in mm/sec, paired with GapSlow. Both share the same unit, so values can
        /// be compared or swapped without conversion.
        /// </summary>
        public static Guid GapFast = new Guid(" 483f466f-dd7e-4088-82e9-68f8884eb107"); // fast speed (mm/sec)
        public static Guid GapSlow = new Guid(" 2c42fab5-d33c-4de5-be4f-e5794e0700a2"); // slow speed (mm/sec)
        /// <summary>
        /// Kept beside GapMaxForceGoToPos under a different key. A stored value written under one
        /// key is not found when read under the other.
        /// </summary>
        public static Guid GapMaxForceGoToPos_Old = new Guid(" E04B804C-C5F0-4b81-BD27-753E2CE635B1"); // max force to be used in FindGap cmd – goto position fast
        /// <summary>
        /// Current key for the maximum force of the fast go-to-position move. Its description
        /// matches the _Old entry above, but the two keys are not interchangeable.
        /// </summary>
        public static Guid GapMaxForceGoToPos = new Guid(" 1E673E49-6F98-4144-9A06-A7F838E758C7"); // max force to be used in FindGap cmd – goto position fast
        /// <summary>
        /// Flags whether the test changed the default gap setback. Readers must look up the setback
        /// values themselves, because this key holds only the flag.
        /// </summary>
        public static Guid GapUseDefaults = new Guid(" 8D32D994-490D-4c0d-AA78-C543C1558FAE"); // T-RS, whether test have changed the default gap setback

        // Script control flags
        /// <summary>
        /// Pre-Test gain used in creep step.
        /// </summary>
        public static Guid ProcedureCreepPreTestGain = new Guid(" C349BE96-AC3E-4b52-B5E2-671D27CE5052");
        /// <summary>
        /// Pre-test phase in creep step
        /// </summary>
        public static Guid ProcedureCreepPreTestPhase = new Guid(" D91B00F1-D66F-480f-B586-31E21F344225");
        /// <summary>
        /// Pre-test mode used in creep step.
        /// </summary>
        public static Guid ProcedureCreepPreTestMode = new Guid(" A60F67EB-7D78-4e26-8B73-8D660E83428B");
        /// <summary>
        /// File path for procedure MEPM step.
        /// </summary>
        public static Guid ProcedureCreepFilePath = new Guid(" 35DE9E83-C9E5-41d9-B0AE-75F496285E0B");
        /// <summary>
        /// Save path for procedure MEPM step
        /// </summary>
        public static Guid ProcedureCreepFileSavePath = new Guid(" 67A2CD2D-9AE4-4649-927F-257F77A4F9AD");
        /// <summary>
        /// Input data file contents  (This is the Input file contents
        /// and should have information for all the MEPM step iterations.
        /// </summary>
        public static Guid ProcedureCreepFileContents = new Guid(" 714D373D-0528-4242-89B9-0D7224B2A1F6");

        /// <summary>
        /// The two below are used to change the torque motor PID when you
        /// change the operating regions of the motor. 10/06/06
        /// </summary>
        public static Guid ProcedureMotPid1in = new Guid(" 4FB2DEC5-1BD9-433a-A20D-29D1AC5A7535");
        /// <summary>
        /// Second of the two motor PID keys named in the comment above. It must be changed together
        /// with ProcedureMotPid1in when the operating region changes.
        /// </summary>
        public static Guid ProcedureMotPid1kn = new Guid(" 9E5F7675-1052-4e17-95CD-7FE26139CE9C");

        // Script ids for the geometry section
        /// <summary>
        /// Sample is 'Series' or 'Parallel' combined stiffness
        /// </summary>
        public static Guid ProcedureGeomStiffness = new Guid(" C7A839F0-AE27-47e7-8392-3EE2195EFDB5");

        //Motor PID Settings

        /// <summary>
        /// ID for Motor PID Setting Procedure. Values set through this procedure
        /// will propagate to Ares control later by the time of running the test. 
        /// </summary>
        public static Guid ProcedureMotorPIDSet = new Guid(" 3220E337-65CD-4906-8412-AA5A51DEDA04");

        /// <summary>
        /// This id holds filter selection for creep procedure stacked control.
        /// </summary>
        public static Guid ProcedureCreepTqFilter = new Guid(" F58750BA-4BCE-4b04-A686-B2AA294439C0");
        /// <summary>
        /// The id to access Axial Thermal Expansion calculation tool multi-table.
        /// </summary>
        public static Guid ToolExpansionCalc = new Guid(" 9A4F367B-045B-4a66-870D-A59329723242");
        /// <summary>
        /// Auto-tension thermal expansion extrapolated alpha in % per degree Celsius
        /// </summary>
        public static Guid ProcedureATProgExtAlpha = new Guid(" 606006D8-90AD-4ccb-A58E-ED738B6CCDFB");

        /// <summary>
        /// This is the control id for AT module control -
        /// maintain mode, stiffness compensation,
        /// thermal expansion compensation
        /// </summary>
        public static Guid ProcedureATModComp = new Guid(" AD153AFC-BE48-4610-A438-66C0DE3DB2EB");

        /// <summary>
        /// This is the control id for stiffness
        /// compensation check box for AT
        /// </summary>
        public static Guid ProcedureATStiffnessComp = new Guid(" F1824E9C-1A32-4FFB-B3CB-A7AC484935E0");

        /// <summary>
        /// This is the control id for maintain
        /// check box for AT
        /// </summary>
        public static Guid ProcedureATMaintain = new Guid(" 0D470BDF-3601-4275-8980-5D78C956D4C7");

        /// <summary>
        /// Auto-tension thermal expansion extrapolated alpha exponent
        /// </summary>
        public static Guid ProcedureATExponent = new Guid(" 8D29E3A7-D96B-40BB-BC06-2E426CB1E425");
        /// <summary>
        /// These two control ids are juice strain adjustment 
        /// controls, for strain automatic adjust. Applies to
        /// all G2 and G3 methods with the specific testtype,
        /// rheology mode and module.
        /// </summary>
        public static Guid ProcedureAdjStrainCmd = new Guid(" 7E039E20-6E35-4f54-A9DB-CA0B372FE980");
        /// <summary>
        /// Tolerance partner of ProcedureAdjStrainCmd. The three strain-adjust keys act as one
        /// group.
        /// </summary>
        public static Guid ProcedureAdjStrainTol = new Guid(" 73A9A284-66D5-4591-831E-562603E01CFC");
        /// <summary>
        /// Maximum adjustment count for the strain-adjust group. It bounds how many adjustments the
        /// group may make.
        /// </summary>
        public static Guid ProcedureAdjStrainMaxCnt = new Guid(" D6097892-D527-444f-BDF1-0A953197EB4E");

        /// <summary>
        /// This is juice baseline step id.
        /// </summary>
        public static Guid ProcedureShowBaselineStep = new Guid(" 9FD51198-2DC0-47C8-8AB7-946DF86DC774");
        /// <summary>
        /// Stands next to the baseline step key, with a key of its own.
        /// </summary>
        public static Guid ProcedureCalculateFreqSweep = new Guid(" 19F283F2-1884-4CD7-AE55-233AD1FE771D");


        /// <summary>
        /// This control id is used for jamming on a 
        /// step level for T-RS or T-ARES.
        /// </summary>
        public static Guid ProcedureJamStrain = new Guid(" DDD67790-8883-4183-A411-14CBB3382324");

        /// <summary>
        /// This id is used as a set point for the O-Force
        /// step for the TARES.
        /// </summary>
        public static Guid ProcedureOscillatoryForce = new Guid(" 921B73B6-364C-4463-825B-367AB753E191");
        /// <summary>
        /// Increment for the oscillatory force sweep. It is read together with the start and end
        /// force keys around it.
        /// </summary>
        public static Guid ProcedureOscillatoryForceIncrement = new Guid(" 077C2F2D-AE56-4545-AD27-67BF7A2B079C");
        /// <summary>
        /// Written with braces. The Guid string constructor accepts the braced form and ignores the
        /// surrounding whitespace, so it parses the same as the bare form.
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryForces = new Guid(" {39F66885-097C-4F6D-93D1-03347DE5DBBE}");
        /// <summary>
        /// End value of the oscillatory force sweep that starts at ProcedureOscillatoryForce.
        /// </summary>
        public static Guid ProcedureEndOscillatoryForce = new Guid(" c3bef5ca-58bd-490d-bcf2-e39e5ed84559");

        /// <summary>
        /// This control id is used set the mode
        /// on the O-Displacement step for the TARES.
        /// </summary>
        public static Guid ProcedureDMADisplMode = new Guid(" 1EE45818-CB9E-4B11-B5A3-14A1368885C9");

        // DMA motor lock states:
        /// <summary>
        /// This applies to Pull to Max, Hold to Max, and Hold to Zero on
        /// the G2. It provides an indication to the controller of whether
        /// the motor should hold or unlock when the stress is achieved.
        /// </summary>
        public static Guid ProcedureDMAMotorLockState = new Guid(" EEF9E2A2-63D5-4A4B-B01B-2AB309CB2D19");

        /// <summary>
        /// This applies to Goto-Position for the G2. It provides a
        /// destination for the controller to place the motor after
        /// moving to the specified position.
        /// </summary>
        public static Guid ProcedureDMAMotorPosition = new Guid(" 0E93CB61-A832-46C5-8128-1606A3411961");

        // DMA methods wrt compliance correction:
        public static Guid ProcedureNoComplianceCorr = new Guid(" D25BF71B-4D1C-49C9-A0F7-6AA34E6D63F1");

        /// <summary>
        /// DMA methods wrt operations on motor mode.
        /// </summary>
        public static Guid ProcedureDMAManageMotorMode = new Guid(" {156526C8-99F3-4EB3-ABE3-3EE0055088CC}");
        /// <summary>
        /// Part of the DMA motor-mode group introduced by ProcedureDMAManageMotorMode. As with the
        /// transducer keys, the Manage and Tweak variants are separate keys.
        /// </summary>
        public static Guid ProcedureDMATweakMotorMode = new Guid(" {D3518367-8937-4D91-B7AA-8FEA6F7AB3C8}");
        /// <summary>
        /// Holds the DMA motor mode value itself, apart from the manage and tweak keys.
        /// </summary>
        public static Guid ProcedureDMAMotorMode = new Guid(" {15ED38B1-6301-4DEA-9B19-DA1103551CA3}");
        /// <summary>
        /// DMA iterative stress mode. It has its own key within the motor-mode group.
        /// </summary>
        public static Guid ProcedureDMAIterStressMode = new Guid(" {7020198D-E83B-4B66-89EB-38A88882EE00}");

        /// <summary>
        /// Manage key for DMA motor position. It follows the same Manage pattern as the motor-mode
        /// keys.
        /// </summary>
        public static Guid ProcedureDMAManageMotorPosn = new Guid(" {C725C42E-0671-4029-85E7-3FD00903B5D9}");

        /// <summary>
        /// DMA methods wrt operations on Acq Zero.
        /// </summary>
        public static Guid ProcedureDMAManageAcqZero = new Guid(" {64ACD118-D9E8-46DE-AD22-47FB6818D1B8}");
        /// <summary>
        /// Holds the acquire-zero mode that goes with ProcedureDMAManageAcqZero.
        /// </summary>
        public static Guid ProcedureDMAAcqZeroMode = new Guid(" {20FC2924-F541-4E91-BDFB-EF5C1B8D5B1F}");

        /// <summary>
        /// This has the current force on the controller.
        /// </summary>
        public static Guid CntrlDMAForceDisplay = new Guid(" 3945FED3-76D4-4D85-8B71-22706DF96510"); // (US only)

        /// <summary>
        /// This has the current axial force on the controller.
        /// </summary>
        public static Guid CntrlDMAAxialForceDisplay = new Guid(" A75E3A6A-A10D-40CF-9F05-A2A979A3B127"); // (US only)

        // Control ids used for changing trasducer mode, manually.
        public static Guid ProcedureNormalXducerMode = new Guid(" A9FA1009-1A6F-49d0-B526-0B42A39C01A7");
        /// <summary>
        /// The Manage and Tweak transducer keys from here on are distinct from
        /// ProcedureNormalXducerMode and from each other.
        /// </summary>
        public static Guid ProcedureManageXducerMode = new Guid(" B0969F61-C561-49e3-A79D-89E9EEDCED85");
        /// <summary>
        /// End-of-test temperature key within the manual transducer group. It is separate from
        /// EOTTemperatureCmd.
        /// </summary>
        public static Guid ProcedureManageEOTTemp = new Guid(" FE093EAB-16E7-4F98-9568-5996032A0451");
        /// <summary>
        /// Torque counterpart of ProcedureNormalXducerMode.
        /// </summary>
        public static Guid ProcedureTorqueXducerMode = new Guid(" EE774FED-639F-4e96-9E08-FA8BBAB4CD74");
        /// <summary>
        /// Tweak variant of the transducer mode key. It has a separate key from the Manage variant.
        /// </summary>
        public static Guid ProcedureTweakXducerMode = new Guid(" B296AC32-051A-43df-8694-D2350C364949");
        /// <summary>
        /// End-of-test tweak of the transducer mode. It is distinct from EOTXducerMode.
        /// </summary>
        public static Guid ProcedureTweakEOTXducerMode = new Guid(" F880EBD5-CD01-4FF9-B32C-C423F6AA2461");
        /// <summary>
        /// Manage key for the transducer range, paired with ProcedureTweakXducerRange.
        /// </summary>
        public static Guid ProcedureManageXducerRange = new Guid(" E43A136E-8840-43b0-8C87-45C0F71B02C2");
        /// <summary>
        /// Tweak key for the transducer range.
        /// </summary>
        public static Guid ProcedureTweakXducerRange = new Guid(" 7CA0E463-AC25-461d-BA79-083F2BD4F307");

        // Script ids for G2 fixture types.
        public static Guid AresG2ParallelPlateMaterialUpper = new Guid(" D0691475-A875-4c37-BC59-FF0DA19BB9A8");
        /// <summary>
        /// Lower parallel plate material. It sits beside the upper-plate key above.
        /// </summary>
        public static Guid AresG2ParallelPlateMaterialLower = new Guid(" 419227B7-88C8-4862-899F-2BA4A8B9F1CE");
        /// <summary>
        /// Cone-plate upper material. No lower cone key is defined in this class.
        /// </summary>
        public static Guid AresG2ConePlateMaterialUpper = new Guid(" 07D3919F-6E58-48c3-AB2C-CD588001EA64");
        /// <summary>
        /// Upper cylinder material, paired with the lower key that follows.
        /// </summary>
        public static Guid AresG2CylinderMaterialUpper = new Guid(" 8C22E8FC-F354-4562-BB7D-C9E0F7A8FBE1");
        /// <summary>
        /// Lower cylinder material.
        /// </summary>
        public static Guid AresG2CylinderMaterialLower = new Guid(" B273236A-D81B-42df-BEEA-C2D062E59518");

        /// <summary>
        /// G2 extensional fixture type. It is kept apart from the direction factor key on the next
        /// line.
        /// </summary>
        public static Guid AresG2ExtensionalFixtureType = new Guid(" 0279F27F-9825-4761-BF98-7947782592C4");
        /// <summary>
        /// Direction factor used with the extensional fixture type above.
        /// </summary>
        public static Guid AresG2ExtensionalDirectionFactor = new Guid(" 8BB64FD9-F531-4776-8A21-A342BCAB5062");
        /// <summary>
        /// Bob type for the G2 concentric cylinder.
        /// </summary>
        public static Guid AresG2ConcentricCylinderBobType = new Guid(" 00A0BCB9-ECA1-432e-94A6-5291AD9A54B6");
        /// <summary>
        /// G3 geometry type. The integer and float keys that follow hold the geometry's numeric
        /// values under separate keys.
        /// </summary>
        public static Guid AresG3GeomType = new Guid(" 23cddf09-9302-4f9a-96e6-47a03b847ef2");
        /// <summary>
        /// Integer-valued G3 geometry key.
        /// </summary>
        public static Guid AresG3GeomInt = new Guid(" 9d23a119-be6e-45ec-860a-db01e9320ffd");
        /// <summary>
        /// Float-valued G3 geometry key.
        /// </summary>
        public static Guid AresG3GeomFloat = new Guid(" 5be6e116-57f1-476d-b35c-c1f8e4b15d5b");

        //Open-Ended FT-RS parameters
        public static Guid ProcedureHarmonic1 = new Guid(" CCA7577D-2C11-4d51-98F4-0C2504BE00B9");
        /// <summary>
        /// Harmonics 1 to 16 each have their own unrelated key. Code that walks them must list all
        /// sixteen, because no key can be computed from the harmonic number.
        /// </summary>
        public static Guid ProcedureHarmonic2 = new Guid(" D034EE59-9C16-444b-A83B-7996A4BD5F7C");
        /// <summary>
        /// Harmonic 3 of the sixteen-entry list that starts with ProcedureHarmonic1.
        /// </summary>
        public static Guid ProcedureHarmonic3 = new Guid(" 0BFB1A56-754B-4965-9D26-1880181D07F2");
        /// <summary>
        /// Harmonic 4 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic4 = new Guid(" 61E22E93-AC5C-4fb0-9B75-0D29B45262E2");
        /// <summary>
        /// Harmonic 5 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic5 = new Guid(" 2036F668-B4FE-4246-BF73-901B3687E8DB");
        /// <summary>
        /// Harmonic 6 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic6 = new Guid(" D92ED89E-906E-441a-971C-8DA0BA93CE2E");
        /// <summary>
        /// Harmonic 7 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic7 = new Guid(" 8E5DA72E-3247-4426-B22B-69E1D5816F86");
        /// <summary>
        /// Harmonic 8 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic8 = new Guid(" 058E9FE3-4B5B-4563-97A3-E941A6F2C8EE");
        /// <summary>
        /// Harmonic 9 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic9 = new Guid(" 5F5C3403-222E-4292-822C-47F5DD025E90");
        /// <summary>
        /// Harmonic 10 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic10 = new Guid(" 1CF9BC5E-5639-4b78-93F6-9F354A5C3DA7");
        /// <summary>
        /// Harmonic 11 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic11 = new Guid(" F9A4A174-3730-4793-BA22-3706BEE6A115");
        /// <summary>
        /// Harmonic 12 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic12 = new Guid(" D6732CC6-F504-4bab-B581-0BAF1BE2FB54");
        /// <summary>
        /// Harmonic 13 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic13 = new Guid(" CA97AC71-56B7-42d5-A341-C3C759460F8C");
        /// <summary>
        /// Harmonic 14 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic14 = new Guid(" 9CBD2FCD-1435-4afb-AC68-4E07FF3E927B");
        /// <summary>
        /// Harmonic 15 of the sixteen-entry list.
        /// </summary>
        public static Guid ProcedureHarmonic15 = new Guid(" 0B8E3450-2D91-4a98-9022-4B40678C6BF7");
        /// <summary>
        /// Harmonic 16, the last entry. Its index numbering starts at 1, not 0.
        /// </summary>
        public static Guid ProcedureHarmonic16 = new Guid(" E2C2ADF5-9F45-4e6d-ABE5-D2DB86795B4F");
        /// <summary>
        /// Differs from ProcedureSaveCreepFile only in the last two hex digits. Any edit to either
        /// value must keep the two keys different.
        /// </summary>
        public static Guid ProcedureFrequencyCorrelation = new Guid(" A2EB2F22-B9C1-4837-B790-67B68D6E4B70");

        /// <summary>
        /// The id that lets up acsess the save file check box for the 
        /// creept procedure.
        /// </summary>
        public static Guid ProcedureSaveCreepFile = new Guid(" A2EB2F22-B9C1-4837-B790-67B68D6E4B88");

        /// <summary>
        /// Wave type for arbitrary-wave steps.
        /// </summary>
        public static Guid ProcedureArbitraryWaveType = new Guid(" E7B38951-7F71-4515-ABAB-0C17053AD564");
        /// <summary>
        /// Controlled variable for alternate oscillation. It is separate from the multiwave key
        /// below.
        /// </summary>
        public static Guid ProcedureAltOscillationControlledVariable = new Guid(" 606E8232-D7BB-41EA-B7D4-E3A69C5A9AE6");
        /// <summary>
        /// Controlled variable for multiwave oscillation.
        /// </summary>
        public static Guid ProcedureMultiwaveControlledVariable = new Guid(" 0BA17C2A-AF04-4e0c-B230-8B224843D227");

        /// <summary>
        /// Strain values for harmonics 1 to 16 follow the same 1-based numbering as
        /// ProcedureHarmonic1 to 16, each under an unrelated key.
        /// </summary>
        public static Guid ProcedureHarmonicStrain1 = new Guid(" 5E39D200-CF1E-4f69-ACB9-73DEC302512C");
        /// <summary>
        /// Strain for harmonic 2.
        /// </summary>
        public static Guid ProcedureHarmonicStrain2 = new Guid(" 621EEC2D-BE12-4a6b-8183-BE807657A6B3");
        /// <summary>
        /// Strain for harmonic 3.
        /// </summary>
        public static Guid ProcedureHarmonicStrain3 = new Guid(" CE12578E-E1D5-4edb-9379-53E178B93B39");
        /// <summary>
        /// Strain for harmonic 4.
        /// </summary>
        public static Guid ProcedureHarmonicStrain4 = new Guid(" C852E124-C944-4550-9DD4-A18679BCD8AF");
        /// <summary>
        /// Strain for harmonic 5.
        /// </summary>
        public static Guid ProcedureHarmonicStrain5 = new Guid(" 718A8478-50D3-4e0f-98E2-30B17E830C6A");
        /// <summary>
        /// Strain for harmonic 6.
        /// </summary>
        public static Guid ProcedureHarmonicStrain6 = new Guid(" 969E942F-38E4-4762-8619-A34D70E77E06");
        /// <summary>
        /// Strain for harmonic 7.
        /// </summary>
        public static Guid ProcedureHarmonicStrain7 = new Guid(" 4748D85A-F62E-48bc-B7BA-E270099122EF");
        /// <summary>
        /// Strain for harmonic 8.
        /// </summary>
        public static Guid ProcedureHarmonicStrain8 = new Guid(" 60CCDB12-90E7-47df-B480-41AEAB29A3DA");
        /// <summary>
        /// Strain for harmonic 9. ProcedureHarmonicStrainMax differs from this key only in its
        /// final hex digit, so the two must stay distinct.
        /// </summary>
        public static Guid ProcedureHarmonicStrain9 = new Guid(" DC6059F1-3EEA-402b-9AD3-C7CD875EE82E");
        /// <summary>
        /// Strain for harmonic 10.
        /// </summary>
        public static Guid ProcedureHarmonicStrain10 = new Guid(" 9A2ABB9D-68FB-4084-8A8C-259BADFC3712");
        /// <summary>
        /// Strain for harmonic 11.
        /// </summary>
        public static Guid ProcedureHarmonicStrain11 = new Guid(" 0616E706-3E23-4011-A38B-B99EB5CFD364");
        /// <summary>
        /// Strain for harmonic 12.
        /// </summary>
        public static Guid ProcedureHarmonicStrain12 = new Guid(" B3324D39-F01F-439a-AB41-FBF53B404614");
        /// <summary>
        /// Strain for harmonic 13.
        /// </summary>
        public static Guid ProcedureHarmonicStrain13 = new Guid(" 874864C5-9B40-4ced-ABCA-EE3C697A40FF");
        /// <summary>
        /// Strain for harmonic 14.
        /// </summary>
        public static Guid ProcedureHarmonicStrain14 = new Guid(" 0915B54F-F871-49d9-B13A-3B84770744F4");
        /// <summary>
        /// Strain for harmonic 15.
        /// </summary>
        public static Guid ProcedureHarmonicStrain15 = new Guid(" 8BA7F3E1-9487-4715-8CCB-038261020C4C");
        /// <summary>
        /// Strain for harmonic 16.
        /// </summary>
        public static Guid ProcedureHarmonicStrain16 = new Guid(" AF50B17F-66CF-4a0f-BB59-84E682DA22AF");

        /// <summary>
        /// Offsets for harmonics 1 to 16, using the same 1-based numbering as the strain list.
        /// </summary>
        public static Guid ProcedureHarmonicOffset1 = new Guid(" A1C57F52-D741-45f5-894B-FEAB45CF46D4");
        /// <summary>
        /// Offset for harmonic 2.
        /// </summary>
        public static Guid ProcedureHarmonicOffset2 = new Guid(" F7981BD6-95CB-4900-8D7B-730BB5A28A6B");
        /// <summary>
        /// Offset for harmonic 3.
        /// </summary>
        public static Guid ProcedureHarmonicOffset3 = new Guid(" D2204A9D-E79E-4f79-8183-20534A513BF0");
        /// <summary>
        /// Offset for harmonic 4.
        /// </summary>
        public static Guid ProcedureHarmonicOffset4 = new Guid(" A06B01DB-023E-4373-9051-6F7814017212");
        /// <summary>
        /// Offset for harmonic 5.
        /// </summary>
        public static Guid ProcedureHarmonicOffset5 = new Guid(" 06AECCFF-2451-4356-AB6C-6CA6C2F03B07");
        /// <summary>
        /// Offset for harmonic 6.
        /// </summary>
        public static Guid ProcedureHarmonicOffset6 = new Guid(" 63179ADA-CB67-4486-9EFA-AA957A690CC0");
        /// <summary>
        /// Offset for harmonic 7.
        /// </summary>
        public static Guid ProcedureHarmonicOffset7 = new Guid(" 4808F697-D5C8-4ecf-992B-052352059E75");
        /// <summary>
        /// Offset for harmonic 8.
        /// </summary>
        public static Guid ProcedureHarmonicOffset8 = new Guid(" F8A6F32D-BC9A-4bb7-A2F2-0CB38983930E");
        /// <summary>
        /// Offset for harmonic 9.
        /// </summary>
        public static Guid ProcedureHarmonicOffset9 = new Guid(" 15E2AD6F-C432-488f-AFE0-071327FD59CA");
        /// <summary>
        /// Offset for harmonic 10.
        /// </summary>
        public static Guid ProcedureHarmonicOffset10 = new Guid(" 941CFFF7-9B73-4be9-8938-30FFF926778A");
        /// <summary>
        /// Offset for harmonic 11.
        /// </summary>
        public static Guid ProcedureHarmonicOffset11 = new Guid(" A50C201C-0D38-4879-B705-3A41CD70E80F");
        /// <summary>
        /// Offset for harmonic 12.
        /// </summary>
        public static Guid ProcedureHarmonicOffset12 = new Guid(" EC14C573-573A-4595-B9C5-55C9D6C38FD8");
        /// <summary>
        /// Offset for harmonic 13.
        /// </summary>
        public static Guid ProcedureHarmonicOffset13 = new Guid(" 7407479A-6EA8-4155-ACF7-DBBE5376FBBB");
        /// <summary>
        /// Offset for harmonic 14.
        /// </summary>
        public static Guid ProcedureHarmonicOffset14 = new Guid(" A8236E13-3989-4376-AF9F-1EE67605C5D2");
        /// <summary>
        /// Offset for harmonic 15.
        /// </summary>
        public static Guid ProcedureHarmonicOffset15 = new Guid(" 5735BF2E-F771-467e-A167-5D8FC356C8C6");
        /// <summary>
        /// Offset for harmonic 16.
        /// </summary>
        public static Guid ProcedureHarmonicOffset16 = new Guid(" 62EB9D62-8FFF-4b55-BFF0-842B7E142BA3");

        /// <summary>
        /// Differs from ProcedureHarmonicStrain9 only in the last hex digit. Copying either value
        /// onto the other would make both names read and write the same entry.
        /// </summary>
        public static Guid ProcedureHarmonicStrainMax = new Guid(" DC6059F1-3EEA-402b-9AD3-C7CD875EE82F");

        /// <summary>
        /// Percent strains for harmonics 1 to 16 are stored apart from the absolute strains above.
        /// A reader must pick the list that matches the units that were entered.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent1 = new Guid(" 4706870A-336E-4aa1-9E52-9C1F7ACDADAD");
        /// <summary>
        /// Percent strain for harmonic 2.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent2 = new Guid(" E992BF9E-D9DA-4b05-BE66-4FDC09C24035");
        /// <summary>
        /// Percent strain for harmonic 3.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent3 = new Guid(" 8D08EA3D-4624-4b9c-8C49-0CB699B22399");
        /// <summary>
        /// Percent strain for harmonic 4.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent4 = new Guid(" AEC7E77A-36AE-485f-B7D5-E342C1E6D4E0");
        /// <summary>
        /// Percent strain for harmonic 5.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent5 = new Guid(" 5AE9D891-234F-41bd-AFE9-384CAD237F2C");
        /// <summary>
        /// Percent strain for harmonic 6.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent6 = new Guid(" 6F4252A5-ACD0-4a65-9A16-FF659ECD0896");
        /// <summary>
        /// Percent strain for harmonic 7.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent7 = new Guid(" 5BA97F99-F93C-49f2-8A92-C566A26AC38A");
        /// <summary>
        /// Percent strain for harmonic 8.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent8 = new Guid(" 3A34237A-46CE-4e9a-8559-8E7C135C6F45");
        /// <summary>
        /// Percent strain for harmonic 9. ProcedureHarmonicStrainImageText differs from this key
        /// only in one group, so the two must stay distinct.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent9 = new Guid(" 73549D2A-1066-4b75-A2BB-633AE1BF3675");
        /// <summary>
        /// Percent strain for harmonic 10.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent10 = new Guid(" D02C9556-4D5F-40ed-8758-DA472A66032F");
        /// <summary>
        /// Percent strain for harmonic 11.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent11 = new Guid(" B2CB64C6-5582-406a-B9DA-FFABE9928605");
        /// <summary>
        /// Percent strain for harmonic 12.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent12 = new Guid(" E0437E71-D535-4d9b-ABC1-CAAE2791AD20");
        /// <summary>
        /// Percent strain for harmonic 13.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent13 = new Guid(" D25ECB40-6AF6-47b5-8142-6E0E3D509B3A");
        /// <summary>
        /// Percent strain for harmonic 14.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent14 = new Guid(" 08DE8A90-413C-4439-940F-571CA73FD968");
        /// <summary>
        /// Percent strain for harmonic 15.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent15 = new Guid(" 4C243C30-0D4F-47c5-B104-23733B619C95");
        /// <summary>
        /// Percent strain for harmonic 16.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent16 = new Guid(" B407EE56-5A9E-494d-B602-D9BC5AA7DB53");

        /// <summary>
        /// Shares all but one group with ProcedureHarmonicStrainPercent9. Keep the two keys
        /// different.
        /// </summary>
        public static Guid ProcedureHarmonicStrainImageText = new Guid(" 73549D2A-1066-4b75-A2BB-644AE1BF3675");

        /// <summary>
        /// Set index for arbitrary waves. It is separate from the multiwave set index below.
        /// </summary>
        public static Guid ProcedureArbyWaveSetIndex = new Guid(" 37CA3969-B836-4E4D-A80E-2400953A6A89");
        /// <summary>
        /// Set index for multiwave.
        /// </summary>
        public static Guid ProcedureMultiWaveSetIndex = new Guid(" C526B735-57C1-443F-AD53-577D537AB16C");

        /// <summary>
        /// Stress harmonics run only from 1 to 9, unlike the sixteen strain harmonics. Code that
        /// loops over both lists must bound each one by its own count.
        /// </summary>
        public static Guid ProcedureHarmonicStress1 = new Guid(" 390C0C72-0ACA-4e4e-A284-9C66570CC702");
        /// <summary>
        /// Stress for harmonic 2.
        /// </summary>
        public static Guid ProcedureHarmonicStress2 = new Guid(" 8140687B-2A9B-4c97-B302-4FAC83FA69B6");
        /// <summary>
        /// Stress for harmonic 3.
        /// </summary>
        public static Guid ProcedureHarmonicStress3 = new Guid(" 710C171E-23F6-45fc-890B-1994E6FC6FC9");
        /// <summary>
        /// Stress for harmonic 4.
        /// </summary>
        public static Guid ProcedureHarmonicStress4 = new Guid(" 1A9E3E50-A8BC-48b4-A7AB-8FE09564F590");
        /// <summary>
        /// Stress for harmonic 5.
        /// </summary>
        public static Guid ProcedureHarmonicStress5 = new Guid(" 24F0DA0A-194A-40eb-87A5-D62F2062F2FE");
        /// <summary>
        /// Stress for harmonic 6.
        /// </summary>
        public static Guid ProcedureHarmonicStress6 = new Guid(" 19C2A60A-04A9-44d8-92E7-6426718A3993");
        /// <summary>
        /// Stress for harmonic 7.
        /// </summary>
        public static Guid ProcedureHarmonicStress7 = new Guid(" 31EA839D-3571-4404-B20F-4899E3E7022E");
        /// <summary>
        /// Stress for harmonic 8.
        /// </summary>
        public static Guid ProcedureHarmonicStress8 = new Guid(" B9212C81-4474-40ca-8DA7-30CB717342B4");
        /// <summary>
        /// Stress for harmonic 9, the last stress harmonic.
        /// </summary>
        public static Guid ProcedureHarmonicStress9 = new Guid(" 2CDA3CE1-16C4-44c2-911A-E4D5074B753B");

        // Signal Display filter ids
        public static Guid ProcedureTorqueFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76404");
        /// <summary>
        /// The four filter keys differ only in their last hex digit, running 04 to 07. A new filter
        /// key must not reuse that sequence.
        /// </summary>
        public static Guid ProcedureStrainFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76405");
        /// <summary>
        /// Velocity filter, with final digit 06.
        /// </summary>
        public static Guid ProcedureVelocityFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76406");
        /// <summary>
        /// Beta filter, with final digit 07.
        /// </summary>
        public static Guid ProcedureBetaFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76407");

        /// <summary>
        /// Rheology script or Control ID for Transducer Range plugin transducer range 
        /// selection combobox.
        /// </summary>
        public static Guid ProcedureTransducerRangeSelection = new Guid(" 4937A5E9-FAD7-4edc-B263-50F223D56359"); // US only
        /// <summary>
        /// RSA counterpart of ProcedureTransducerRangeSelection.
        /// </summary>
        public static Guid ProcedureRSATransducerRangeSelection = new Guid(" D985AB64-2D31-4235-B524-EA21C37FC625");
        /// <summary>
        /// End-of-test transducer range, paired with the RSA variant below.
        /// </summary>
        public static Guid ProcedureEOTTransducerRange = new Guid(" 2D385B37-2B31-4848-883F-70B78E7857AD");
        /// <summary>
        /// RSA end-of-test transducer range.
        /// </summary>
        public static Guid ProcedureRSAEOTTransducerRange = new Guid(" 1AD564C2-E248-4471-9F64-12234DC096F4");

        /// <summary>
        /// Rheology script Id for transducer torque selection.
        /// </summary>
        public static Guid ProcedureTransducerTorqueSelection = new Guid(" 7E696492-E641-4dfc-8983-AEF287D2694B");

        /// <summary>
        /// ID for the procedure transducer normal selection.
        /// </summary>
        public static Guid ProcedureTransducerNormalSelection = new Guid(" 3745D7D6-9387-4570-B1D1-11FCABB55B77");

        /// <summary>
        /// Id for steady torque filter settings.
        /// </summary>
        public static Guid ProcedureTorqueFilterSettings = new Guid(" 32BB245E-9C49-47f6-A196-8AB54FFC8972"); 

        /// <summary>
        /// Id to zero torque transducer
        /// </summary>
        public static Guid ProcedureTransducerZeroTorque = new Guid(" 97844FC9-9728-4428-836F-E8E13C0F4358");

        /// <summary>
        /// Id to zero normal force transducer
        /// </summary>
        public static Guid ProcedureTransducerZeroNormalForce = new Guid(" B2C418DC-F122-4344-B40B-0FED280A09B6");

        /// <summary>
        /// Acquire zero time during pre-test acquire zero.
        /// </summary>
        public static Guid ProcedureTransducerAcqZeroTime = new Guid(" 2CEE89A3-B7F0-4c25-9132-ED7D85719624");

        /// <summary>
        /// Id for automatic range change
        /// </summary>
        public static Guid ProcedureTransducerAutoRange = new Guid(" 97844FC9-9928-4428-896F-E8E13C0F2358");

        /// <summary>
        /// Change filter constants through run-time script functions.
        /// </summary>
        public static Guid ProcedureChangeFilterConstrants = new Guid(" F1865B2B-2546-3fd5-B41C-A72CFA99689B");

        /// <summary>
        /// Automatic Tension Thorugh measurements
        /// </summary>
        public static Guid ProcedureAutoTensionThroughMeasurements = new Guid(" F1865B2B-2546-3fd5-B41C-A72CFA99689D");

        /// <summary>
        /// An ID which stores the status of any particular transducer range, 
        /// if not accessible to user.
        /// </summary>
        public static Guid ProcedureTransducerEnabled = new Guid(" A89D8D21-D8C2-4b71-AAB6-C925D6D5B9BE");

        /// <summary>
        /// Correlation delay in cycles. The Full, Time and measurement-delay keys that follow hold
        /// related values, each under its own key.
        /// </summary>
        public static Guid ProcedureCorrelationDelayCycles = new Guid(" DA110321-C03C-4d39-9F44-AF9429998A74");
        /// <summary>
        /// Full-cycle variant of ProcedureCorrelationDelayCycles.
        /// </summary>
        public static Guid ProcedureCorrelationDelayCyclesFull = new Guid(" {06338FAD-54A7-4B3A-8C8E-266A8959E351}");
        /// <summary>
        /// Correlation delay given as a time rather than a count of cycles.
        /// </summary>
        public static Guid ProcedureCorrelationDelayTime = new Guid(" 4EB54DEE-9B95-4a4c-B258-6FFFE85B6F97");
        /// <summary>
        /// Measurement delay.
        /// </summary>
        public static Guid ProcedureMeasurementDelay = new Guid(" E4A7A9D1-28C5-4ac1-862C-9E32100D6747");

        /// <summary>
        /// Procedure post-processing control ID
        /// </summary>
        public static Guid ProcedureDelayCycles = new Guid(" AAFBD994-D355-4068-88F6-A39E58EA7BB2");

        /// <summary>
        /// Procedure post-processing control ID
        /// </summary>
        public static Guid ProcedureDelayCyclesFloat = new Guid(" 19F7FBF6-B139-48CF-940A-BFA1546D9F37");

        /// <summary>
        /// Measurement cycles, stored beside the delay-cycle keys.
        /// </summary>
        public static Guid ProcedureMeasurementCycles = new Guid(" 7B2F5C6A-571A-41f6-AE1E-7605E9E5DB2B");

        /// <summary>
        /// Closed-loop stress. It is grouped with its tolerance and count keys.
        /// </summary>
        public static Guid ProcedureClosedLoopStress = new Guid(" FC130438-0A26-4BD4-A118-ECB16DAED6B9");
        /// <summary>
        /// Tolerance for closed-loop stress.
        /// </summary>
        public static Guid ProcedureClosedLoopStressTol = new Guid(" 472803CF-C87B-4109-9558-489E8ADC6EEC");
        /// <summary>
        /// Count for closed-loop stress.
        /// </summary>
        public static Guid ProcedureClosedLoopStressCnt = new Guid(" D0E28C4A-9015-45EB-B015-A4B959AEAED1");
        /// <summary>
        /// Auto strain mode. It differs from ProcedureAutoTensionMode only in the fourth group, so
        /// the two must stay distinct.
        /// </summary>
        public static Guid ProcedureAutoStrainMode = new Guid(" 38983BCF-C718-4716-1111-0DA197A6A25A");

        /// <summary>
        /// Auto stress mode. It is distinct from ProcedureAutoStressEnabled.
        /// </summary>
        public static Guid ProcedureAutoStressMode = new Guid(" {37CD5928-3AA1-48A7-ADFF-C072D0E1C76F}");

        /// <summary>
        /// Motor lock state. The RSA and end-of-test variants use separate keys.
        /// </summary>
        public static Guid ProcedureMotorLockState = new Guid(" F7A24B26-497B-477e-955C-46038C7D2AB4");
        /// <summary>
        /// RSA motor lock state.
        /// </summary>
        public static Guid ProcedureRSAMotorLockState = new Guid(" 37BFDDD9-FA00-478a-869D-27F2C78C8373");
        /// <summary>
        /// End-of-test motor lock state for procedures. It is separate from EOTMotorLockState.
        /// </summary>
        public static Guid ProcedureEOTMotorLockState = new Guid(" EF88DDA1-FCE6-4B32-8DC6-7E8949BB1E58");

        /// <summary>
        /// Auto-stress enable flag. It is grouped with the adjust, min and max stress keys.
        /// </summary>
        public static Guid ProcedureAutoStressEnabled = new Guid(" 06ECA32A-69A7-4f75-9014-ED8775297476");
        /// <summary>
        /// Stress adjustment used with the auto-stress group.
        /// </summary>
        public static Guid ProcedureStressAdjust = new Guid(" 4D6A31C7-AC2B-4914-9FD8-C8E3E8674ABF");
        /// <summary>
        /// Lower stress bound, paired with ProcedureMaxStress.
        /// </summary>
        public static Guid ProcedureMinStress = new Guid(" 1AB80F81-3EA6-477e-8160-B798AD1BD4EA");
        /// <summary>
        /// Upper stress bound.
        /// </summary>
        public static Guid ProcedureMaxStress = new Guid(" 44D40E8D-C870-4824-8E8C-07CE3515A394");

        /// <summary>
        /// T-RS 3 Torsional min and max Shear-Stress Id's
        /// </summary>
        public static Guid ProcedureMinShearStress = new Guid(" DAA0592A-9C5E-4EF8-A07B-7A465ABC9F04"); // (US only)
        /// <summary>
        /// Upper bound paired with ProcedureMinShearStress.
        /// </summary>
        public static Guid ProcedureMaxShearStress = new Guid(" 4F5D3811-857E-4B1D-898D-EA1CFD8663A4"); // (US only)

        /// <summary>
        /// Turns modules on or off.
        /// </summary>
        public static Guid ProcedureModulesONOFF = new Guid(" 7BB97F66-3C27-4596-9063-3614C21A25F9");

        /// <summary>
        /// ID for destination of end-of-test actions, 
        /// we only  have to specify "What end of test action to
        /// commit to? Instrument, Power-Save or Temperature "
        /// </summary>
        public static Guid ProcedureEndOfTestActionSelection = new Guid(" 32BB245E-8C49-47f6-A196-8DB54FFC8972");

        /// <summary>
        /// Temperature action selection. It is distinct from the end-of-test action selection
        /// above.
        /// </summary>
        public static Guid ProcedureTemperatureActionSelection = new Guid(" 258A43B9-AEEB-41E9-9303-301AEA48F4A7");

        /// <summary>
        /// Procedure LN2 fill. It is separate from the GCA fill key below.
        /// </summary>
        public static Guid ProcedureLN2Fill = new Guid(" 3572DA82-6954-499E-907E-136071267821");

        /// <summary>
        /// Procedure GCA fill. It is distinct from ControlGCAFill.
        /// </summary>
        public static Guid ProcedureGCAFill = new Guid(" 6FE904BE-5466-4ADD-8BD4-66A0ACE9F9C6");

        /// <summary>
        /// Axial test type.
        /// </summary>
        public static Guid ProcedureAxialTestType = new Guid(" A8F71E5B-C412-41b2-8DE5-5E2AB1620E18");

        /// <summary>
        /// Shares the first, second and last groups with ProcedureAutoStrainMode and differs only
        /// in the fourth. Keep them distinct.
        /// </summary>
        public static Guid ProcedureAutoTensionMode = new Guid(" 38983BCF-C718-4716-93C1-0DA197A6A25A");
        /// <summary>
        /// End-of-test auto-tension mode.
        /// </summary>
        public static Guid ProcedureEOTAutoTensionMode = new Guid(" EA12FDB4-ED91-43C5-B6AD-82C2DFDD82C2");
        // For Clamp threshold limit and Delta limit, continue autotension between two methods            
        public static Guid ProcedureCollectionType = new Guid(" 9CD3B3E3-A4AE-47ed-A0AA-7BC10C0553CB");

        // Oscillation control parameter		
        public static Guid ProcedureOscCylePts = new Guid(" ECC73B58-7C94-4d04-871A-4D56F01F85F4");

        /// <summary>
        /// Determines how many images to acquire per step
        /// </summary>
        public static Guid ProcedureImagesPerStep = new Guid(" 7D048DB9-79FD-4627-A82C-AC9438660986");

        /// <summary>
        /// Script ids for the geometry section
        /// </summary>
        public static Guid AresG2LowerFixturePlate = new Guid(" 3E67B462-FDE0-47bf-AB08-92F7AB729A2E");
        /// <summary>
        /// Lower cup fixture. It belongs to the lower-fixture group started by
        /// AresG2LowerFixturePlate.
        /// </summary>
        public static Guid AresG2LowerFixtureCup = new Guid(" EE706B6C-FD64-409a-88DB-A1DDCFD9BF95");
        /// <summary>
        /// Lower double-cup fixture.
        /// </summary>
        public static Guid AresG2LowerFixtureDoubleCup = new Guid(" A4395478-C1B6-4ba6-AEE4-698F90C3EF8C");

        /// <summary>
        /// Script constants as extended G2 fixture is letter coded  (A,B,C...) not a word
        /// an ID for keeping word for the fixture for Analyes.
        /// </summary>                        
        public static Guid GeometryWindowTypeUpper = new Guid(" 61A6720E-BA33-44bd-A7B5-E64708A80FB6");
        /// <summary>
        /// Lower counterpart of GeometryWindowTypeUpper.
        /// </summary>
        public static Guid GeometryWindowTypeLower = new Guid(" DD438E16-568B-4f17-AB97-899D269C8D80");

        /// <summary>
        /// Script ids for the G2 upper and lower inertias
        /// </summary>
        public static Guid InertiaLower = new Guid(" E3688BAE-C98B-421f-BF41-C10EB2DC1B56");

        /// <summary>
        /// FT-RS Compliance-Correction applied to Post Analysis Script
        /// Id for G2 & G3 Standard Fixtures - 25 mm parallel  plate,
        /// 50 mm cone & plate, 60 mm parallel plate:
        /// </summary>
        public static Guid ComplianceLower = new Guid(" 18FE1CC1-7231-4cab-B280-CDA1840EC6BF"); // (US only)

        /// <summary>
        /// Lower gap temperature compensation.
        /// </summary>
        public static Guid GapTemperatureCompensationLower = new Guid(" 64635D33-4B7A-42a1-804F-ECA2724393BC"); // (US only)

        /// <summary>
        /// Is the once char string that represents the current
        /// geometry diameter.
        /// </summary>
        public static Guid DiameterLower = new Guid(" 06C5BE8B-493E-4d77-99AE-2FAB753E5DD4"); // (US only)

        // Control ID's for Controls
        /// <summary>
        /// ID for control motor rate, command current value. Different analyzes items check 
        /// this id to determine if the instrument was in rate mode during the current block.
        /// </summary>
        public static Guid ControlMotorRateCmd = new Guid(" 2FC55C2C-7533-4d17-9783-2399A55345B0");

        /// <summary>
        /// ID for control motor amplitude. Different analyzes items check this id
        /// to determine the measured strain amplitude of the block. 
        /// </summary>
        public static Guid ControlMotorAmplitude = new Guid(" 6F4A2A3B-9431-4c75-9CFC-EC7A5096D69F");

        /// <summary>
        /// Control rheology script id for Motor Position.
        /// </summary>
        public static Guid ProcedureRSAMotorPosition = new Guid(" 6F423E62-D06F-4cd8-BB48-1AA0D606982D");
        /// <summary>
        /// Motor velocity control key.
        /// </summary>
        public static Guid ControlMotorVelocity = new Guid(" F56A628E-7B7E-4c10-8A0C-099BC8CDEBF3");
        /// <summary>
        /// Motor angle control key.
        /// </summary>
        public static Guid ControlMotorAngle = new Guid(" 24308FF7-98D2-4eae-AF03-307B2F9A8139");

        /// <summary>
        /// This is the ID for the displayed frequency in the control 
        /// panel transducer panel, for Precision Dynamic.
        /// </summary>
        public static Guid ControlMotorSetFrequency = new Guid(" F4F7E5DF-680F-4291-9E10-6561D44EA073"); // (US only)

        /// <summary>
        /// This is the ID for the amplitude to be applied at the sample, when Control, 
        /// Control Motor tab is selected. This is for the Precision Dynamic.
        /// </summary>
        public static Guid ControlMotorSetStrain = new Guid(" B922FA4C-0709-4ab9-946E-E645136D3474"); // (US only)

        /// <summary>
        /// ID for the power level of the torque transducer, used for precision dynamic
        /// </summary>
        public static Guid CntrlXducerPowerG = new Guid(" 22C2C190-715C-4f08-BEEA-6C25FD132643"); // (US only)

        /// <summary>
        /// ID for the current transducer operation status, give you idea whehter transducer is
        /// recording sample data or not, used for dynamic.
        /// </summary>
        public static Guid CntrlXducerStatG = new Guid(" 248EC6BA-8117-4b64-88F2-F2F014A8B617"); // (US only)

        /// <summary>
        /// This is the ID for the normal force
        /// </summary>
        public static Guid CntrlXducerNormalMeaseG = new Guid(" 25B4A762-D0BC-4063-9713-ACF8FD09E793");

        /// <summary>
        /// Torque counterpart of CntrlXducerNormalMeaseG.
        /// </summary>
        public static Guid CntrlXducerTorqueMeasG = new Guid(" CC5069A1-88A4-45f9-9D45-05B1FEC43DF6");

        /// <summary>
        /// This is the ID for the raw dsp transucer torque.
        /// </summary>
        public static Guid CntrlDSPTorqueMeasG = new Guid(" F4F8AC26-96D2-4384-8820-47DCFD3B3530");

        /// <summary>
        /// ID for the motor control command status, on/off, flashes on/off for display.
        /// Not recorded to file, used by control.
        /// </summary>
        public static Guid MotorControlCmd = new Guid(" E22178DB-8F28-457b-879A-3EDB81C745DD");

        /// <summary>
        /// Current motor frequency readout.
        /// </summary>
        public static Guid CntrlMotorCurrFreqG = new Guid(" 371FF424-7F1D-418b-818C-F747ED14AD69");

        /// <summary>
        /// Current motor magnitude readout.
        /// </summary>
        public static Guid CntrlMotorCurrMagG = new Guid(" F66DE32E-EA4A-4871-A046-6AF11158616C");

        /// <summary>
        /// Motor state readout.
        /// </summary>
        public static Guid CntrlMotorStateG = new Guid(" 3C85FF53-5ECC-481b-9D93-A64881DCC102");

        /// <summary>
        /// Motor power readout.
        /// </summary>
        public static Guid CntrlMotorPowerG = new Guid(" CFAA158E-584E-4051-A76A-6A75C3BDDC4E");

        /// <summary>
        /// ID for current motor actual position.
        /// </summary>
        public static Guid CntrlMotorCurrPosG = new Guid(" dd0569f6-2f72-448c-a738-2004046b58fc");
        /// <summary>
        /// Current motor displacement. It is separate from the position key above.
        /// </summary>
        public static Guid CntrlMotorCurrDispG = new Guid(" a3ac194c-182f-44e1-b75c-4e3348e7d96d");
        /// <summary>
        /// RSA current motor position.
        /// </summary>
        public static Guid CntrlMotorRSACurrPosG = new Guid(" C8B48CDF-EFC8-4274-B746-4961FD6B37B6");
        /// <summary>
        /// Current motor velocity.
        /// </summary>
        public static Guid CntrlMotorCurrVelG = new Guid(" FB6989C6-B1E0-4c30-B9C9-4B17A29F1993");
        /// <summary>
        /// Motor position command, the set value as opposed to the readings above.
        /// </summary>
        public static Guid CntrlMotorPosCmdG = new Guid(" CAB8B7D1-41A7-4c9e-BD94-1DCAC57042DC");
        /// <summary>
        /// Motor frequency command.
        /// </summary>
        public static Guid CntrlMotorFreqCmdG = new Guid(" 20274457-AF50-40b7-AD63-98BA00A6BFE0");
        /// <summary>
        /// Motor strain command.
        /// </summary>
        public static Guid CntrlMotorStrainCmdG = new Guid(" 65684668-AFD6-4fcf-ABFC-9829FDD23A03");
        /// <summary>
        /// Motor strain-rate command.
        /// </summary>
        public static Guid CntrlMotorStrainRateCmdG = new Guid(" 1CAB093E-0621-4e1a-A872-81EB4FAD99C8");
        /// <summary>
        /// Motor magnitude command.
        /// </summary>
        public static Guid CntrlMotorMagCmdG = new Guid(" 6977BBB5-A2B9-4a84-8EA2-D36FC7A7F8F3");

        /// <summary>
        /// ID for the steady motor mode, rate control or torque control
        /// </summary>
        public static Guid CntrlMotorStdyModeCmdG = new Guid(" C3057953-F28A-4175-9E75-457A0E9E2CE6");
        /// <summary>
        /// This is where you turn the motor lock on or off. This value is
        /// also displayed in the control panel motor lock button.
        /// </summary>
        public static Guid CntrlMotorLockToggle = new Guid(" A4EDA60A-7582-42f9-AB3D-3B86DA43EACB");

        /// <summary>
        /// ID for steady state motor command control, rate mode control.
        /// </summary>
        public static Guid CntrlMotorStdyRateCmdG = new Guid(" D9769510-224D-49d6-B32C-B0C7B95952CD");

        /// <summary>
        /// ID for steady state motor command control, torque mode control.
        /// </summary>
        public static Guid CntrlMotorStdyTorqCmdG = new Guid(" 405D39EB-50B3-4e09-81E4-43772E1D5DF3");

        /// <summary>
        /// Just state.  Same as the ambient display state, which we no longer use.
        /// </summary>
        public static Guid TempCntrlStatG = new Guid(" 51DF9388-AB7C-4314-83A9-D335DD073A9B");

        /// <summary>
        /// The command that gets sent to Ares regarding temperature setpoints ('s'),
        /// ramps ('r'), and a setpoint, in a ramp ('e').
        /// </summary>
        public static Guid TempCntrlCmdG = new Guid(" 0192E149-3413-4400-A3F8-23E6FA42FB3B");

        /// <summary>
        /// Temperature control device.
        /// </summary>
        public static Guid TempCntrlDeviceG = new Guid(" F02B8B4C-FB85-4f35-82AC-36C7316A40E4");

        /// <summary>
        /// Current sample temperature.
        /// </summary>
        public static Guid TempCntrlSampleTempG = new Guid(" 2F11E9BC-16FE-4b75-9B07-893EE3C67721");

        /// <summary>
        /// This is where you retrieve the actual setpoint value.
        /// </summary>
        public static Guid TempCntrlSetPtTempG = new Guid(" 6F4BEDA2-6512-473d-9E44-4EF1D6C30C21");
        /// <summary>
        /// When this flag is set to 1, the current setpoint command floag value is used to set a new setpoint. 
        /// </summary>
        public static Guid TempCntrlSetPtCmdG = new Guid(" 4ABB11E2-CCCD-4ae2-8DB8-2064DD6EF517");

        /// <summary>
        /// Useful to see if the ramp rate parameter is active.
        /// </summary>
        public static Guid TempCntrlRampRateG = new Guid(" 1C2BCBC2-BE17-4e92-BE1E-A0FB123E4AE2");

        /// <summary>
        /// When this flag is set to 1, ramp flag value is used to set for a new ramp type.
        /// </summary>
        public static Guid TempCntrlRampCmdG = new Guid(" B348DBBD-8DC3-40d9-A132-248DDEA01C2C");

        /// <summary>
        /// This is where the time indications are displayed in the status 
        /// 'equilibration' message box.
        /// </summary>
        public static Guid TempCntrlTimeOnEquil = new Guid(" A5032B33-0952-4DE6-958B-8CDEA5785005");

        /// <summary>
        /// Script path, paired with ISEScriptContents. The first holds a path, the second the text
        /// of the script.
        /// </summary>
        public static Guid ISEScriptPath = new Guid(" 52314AFE-3CDF-43cc-9961-574344B2FCBB");
        /// <summary>
        /// Holds the script text itself.
        /// </summary>
        public static Guid ISEScriptContents = new Guid(" FE6E6BF0-F344-402c-BB78-0276B8775AFC");

        // Script version information. Used in Version info.
        public static Guid AresCEVer = new Guid(" 51200740-31E3-44de-9329-239F530543C0"); // com
        /// <summary>
        /// DSP firmware version.
        /// </summary>
        public static Guid AresDSPVer = new Guid(" 5D11BB20-B2EE-41eb-94B3-C3A0E8BA839E"); // dsp
        /// <summary>
        /// Power board version.
        /// </summary>
        public static Guid AresPwrVer = new Guid(" 64DFC9D2-B147-4b34-9962-115498016873"); // power
        /// <summary>
        /// Linear encoder version.
        /// </summary>
        public static Guid AresLinCodrVer = new Guid(" 004B3EB8-6929-474d-8F54-3ADF43E01C9C"); // lincodr

        /// <summary>
        /// Stepper version.
        /// </summary>
        public static Guid AresStepperVer = new Guid(" D71752EA-ABFB-496f-84C6-B489DE0F2AB9"); // stepper
        /// <summary>
        /// Motor version.
        /// </summary>
        public static Guid AresMotorVer = new Guid(" 571B39B8-9DE8-4c50-BBB0-C1C87098B351"); // motor
        /// <summary>
        /// Transducer PRT version.
        /// </summary>
        public static Guid AresXducerPRTVer = new Guid(" B60BF169-2156-4414-A5E3-177A08354865"); // prt

        /// <summary>
        /// Phase-fire version.
        /// </summary>
        public static Guid AresPhaseFireVer = new Guid(" ECFE76C7-1CEA-458a-A41C-A4498EEE8B94"); // phasefire
        /// <summary>
        /// Environment version.
        /// </summary>
        public static Guid AresEnvVer = new Guid(" F0A2BB79-6E75-41be-8E17-86C5AAAB5185"); // env
        /// <summary>
        /// FCO version.
        /// </summary>
        public static Guid AresFCOVer = new Guid(" C8195F49-1BF9-4d15-85A1-79F5E17D73B6"); // FCO
        /// <summary>
        /// GPIB version.
        /// </summary>
        public static Guid AresGPIBVer = new Guid(" b4150d2a-9467-4d4e-8d73-a64c466bd31d");

        /// <summary>
        /// The trailing number in each InfoVer name matches the code in its line comment, here 10.
        /// Keep name and code in step when adding entries.
        /// </summary>
        public static Guid InfoVerExtPrt10 = new Guid(" 0c6000d3-3a9b-4173-9ee4-fb5cf630fe3c"); // ExtPrt = 10, // SingleBoard version 3.
        /// <summary>
        /// Version code 11.
        /// </summary>
        public static Guid InfoVerExtPrt11 = new Guid(" 9ef05b9e-0d75-4e72-b4d7-b66d3ef873ad"); // CpsrAccessory = 11,
        /// <summary>
        /// Version code 12.
        /// </summary>
        public static Guid InfoVerExtPrt12 = new Guid(" 0feafe48-8425-40c0-9af8-d96f8d7b1cb9"); // TDBiFace = 12,
        /// <summary>
        /// Version code 13.
        /// </summary>
        public static Guid InfoVerExtPrt13 = new Guid(" 9d7a2f5a-7e57-42d4-b5a3-c95fc592a545"); // CpsrIFace = 13,
        /// <summary>
        /// Version code 14.
        /// </summary>
        public static Guid InfoVerDmaIface14 = new Guid(" 93bf8fb1-f998-4e9e-a4ad-d6d013a6146d"); // DmaIFace = 14,
        /// <summary>
        /// Version code 15.
        /// </summary>
        public static Guid InfoVerDmaPower15 = new Guid(" 5f937e1d-d261-4a57-ad55-b23bfc8bff8b"); // DmaPwr1 = 15,
        /// <summary>
        /// Version code 16. InfoVerSpare17 further down reuses the number 17 that InfoVerG3Power17
        /// also carries, under a different key.
        /// </summary>
        public static Guid InfoVerGca16 = new Guid(" 1beab182-0d0a-41e0-94e1-9cc06ea2c6b1"); // Gca
        /// <summary>
        /// Added for temperature controller.
        /// </summary>
        public static Guid InfoVerG3Power17 = new Guid(" 38bf7be0-9aa3-4be5-a1a7-e39d1d12947d"); // G3 Power Board
        /// <summary>
        /// Call to device for version.
        /// </summary>
        public static Guid InfoVerG3Supercharger18 = new Guid(" 03bee8fe-4196-48ca-a4dc-f5ead83676a0"); // G3 Supercharger board

        /// <summary>
        /// Version code 19.
        /// </summary>
        public static Guid InfoVerG3PhaseFire19 = new Guid(" 07cabf99-60a4-4151-8ae7-7b31bfb9508a"); // G3 PhaseFire Board
        /// <summary>
        /// Version code 20.
        /// </summary>
        public static Guid InfoVerSupport20 = new Guid(" 52178963-4eb7-4eb0-ba8b-0ebffff3c877"); // called out in G3 manual as supporting all fixture sizes
        // Spare snippets
        public static Guid InfoVerSpare21 = new Guid(" 45f04ea7-2504-4616-8240-bb1c1a240711");

        // G3 versions read out from 861 Display and 576 Linux SW
        public static Guid InfoVerG3Harmony = new Guid(" 50b3e7db-5407-475a-aca5-3a83ce229d84");
        /// <summary>
        /// G3 package version. It belongs to the group of G3 version keys listed here.
        /// </summary>
        public static Guid InfoVerG3Pkg = new Guid(" e7deaf88-3988-4da9-9754-483adab50a2e");
        /// <summary>
        /// G3 DSP version.
        /// </summary>
        public static Guid InfoVerG3Dsp = new Guid(" 22e23288-88ef-44ad-8d12-5803f68990f6");

        /// <summary>
        /// G3 FPGA version.
        /// </summary>
        public static Guid InfoVerG3Fpga = new Guid(" 2ce9d389-9dfc-44f4-acc9-3b3df7b6ab65");

        /// <summary>
        /// G3 personality version.
        /// </summary>
        public static Guid InfoVerG3Personality = new Guid(" 4558b45f-8696-4fac-a050-6b3565179692");
        /// <summary>
        /// G3 display version. It is separate from the display jar key below.
        /// </summary>
        public static Guid InfoVerG3Display = new Guid(" a0fc8e2e-d384-4c5c-a18d-23dc64582fc6");
        /// <summary>
        /// G3 Linux version.
        /// </summary>
        public static Guid InfoVerG3Linux = new Guid(" 9804a19a-8cfc-4821-9293-7ef463fd0a82");

        /// <summary>
        /// Spare G3 version key.
        /// </summary>
        public static Guid InfoVerG3Spare = new Guid(" 83163be9-bf73-4d8a-814b-9443e5e49016");
        /// <summary>
        /// G3 display jar version.
        /// </summary>
        public static Guid InfoVerG3DisplayJar = new Guid(" 1f652616-3a88-4dad-9921-a02a372b880e");

        /// <summary>
        /// Areslink version.
        /// </summary>
        public static Guid InfoVerAreslink = new Guid(" 9789ff8f-c439-47ea-8599-0817f0b2ee51");

        // Save Data script ids
        /// <summary>
        /// This flag is the one that is recorded in the data file and used
        /// in the frequency sweep plot.  It varies from DynFreqData25, the flag
        /// that is used in determining the motor frequency and actual motor
        /// speed backlash compensation. The difference is that the former 
        /// is generated from the latter after it has been rounded for common
        /// frequencies around 10 and 159 hz.
        /// </summary>
        public static Guid DynFreqData101 = new Guid(" 61d1550b-eecc-48ec-8747-f4975bc5fa27");

        /// <summary>
        /// This is the ID for the actual sample length (grip to grip) in mm from 
        /// the last dynamic records. All linear zero values in the rheology scripts
        /// are calculated off of this flag.
        /// </summary>
        public static Guid DeltaLengthData109 = new Guid(" E2CA365F-786C-45a3-8518-3FBE0AB761E1");

        /// <summary>
        /// This flag holds the status and error flags of the device. These flags
        /// provide information on the analysis status of the record, and error
        /// status of the transducer.
        /// </summary>
        public static Guid BitflagsData138 = new Guid(" 3C20C07C-FE49-43a5-A5CC-4E103841BA09");

        /// <summary>
        /// This flag is the one whose magnitude and phase are calculated in Dynamic Shear Strain.
        /// </summary>
        public static Guid DynStrainCmdData144 = new Guid(" 6FF233E5-C512-4678-A9E1-F2424F932261");

        /// <summary>
        /// This flag is the one whose magnitude and phase are calculated in Dynamic Shear Torque.
        /// </summary>
        public static Guid DynTorqueMagData146 = new Guid(" A7941C7D-FD38-46b9-8A5B-571E447A0C5F");
        /// <summary>
        /// Torque phase, paired with the magnitude key above.
        /// </summary>
        public static Guid DynTorquePhaseData147 = new Guid(" B1B8EFB2-464E-48a5-9349-2D59D8B39C18");
        /// <summary>
        /// Strain magnitude.
        /// </summary>
        public static Guid DynStrainMagData148 = new Guid(" A4AD61B3-DEEA-40e4-9B4A-940FAFC86073");
        /// <summary>
        /// Strain phase.
        /// </summary>
        public static Guid DynStrainPhaseData149 = new Guid(" B926DAAD-2AEE-4ec4-AD2A-7FE673E13332");

        /// <summary>
        /// These flags guarantee that, when saved, the calculation-flag
        /// value(s) in dynamic mode will be available to the save-to-
        /// file procedures, since calculation flag phase is reset if measurement
        /// flags are re-zeroed, without being calculated first.
        /// </summary>
        public static Guid DynCalcGp = new Guid(" 0BDF0204-AFBB-4d98-A637-DD94CDB653B1");
        /// <summary>
        /// G'' calculation flag. It belongs to the group the comment above describes.
        /// </summary>
        public static Guid DynCalcGpp = new Guid(" 210E622D-9CE0-47ca-ADAA-EF70C203709B");
        /// <summary>
        /// Eta* calculation flag.
        /// </summary>
        public static Guid DynCalcEtaStar = new Guid(" B3387A38-AAF0-400d-8389-70F2C4694A64");
        /// <summary>
        /// Strain calculation flag.
        /// </summary>
        public static Guid DynCalcStrn = new Guid(" 68F7F3EC-7874-4086-A755-23085563B5C9");
        /// <summary>
        /// Stress calculation flag.
        /// </summary>
        public static Guid DynCalcStress = new Guid(" 04A73BDB-6B50-47ea-A956-2895B3FA5A0C");
        /// <summary>
        /// Phase calculation flag.
        /// </summary>
        public static Guid DynCalcPhase = new Guid(" BCD3985A-A486-4977-B7F7-868368635BD9");

        /// <summary>
        /// This calculation flag is used by the residual calculation routine.
        /// </summary>
        public static Guid DynCalcPhaseResidual = new Guid(" B9B92513-9C67-4FC1-879F-411D765E0C98");
        /// <summary>
        /// Tan delta calculation flag.
        /// </summary>
        public static Guid DynCalcTandelta = new Guid(" A822C8A1-29A7-4172-AE99-6147EF634450");
        /// <summary>
        /// Damping calculation flag.
        /// </summary>
        public static Guid DynCalcDamping = new Guid(" 6E470251-D955-47CE-A659-D1929FFBB3B9");

        /// <summary>
        /// These flags guarantee that the steady test flags are available 
        /// to the save to file procedure, even if not maintained by the polling 
        /// loop.  They are also used to set limits for non-T-RS tests, and are a 
        /// bit easier to use when viewing the script output in the debug window.
        /// </summary>
        public static Guid StdyEtaCalc = new Guid(" C3952F4B-A1DD-449d-A3DB-9FDA52F376CA");
        /// <summary>
        /// Steady stress calculation value. It belongs to the steady group described above.
        /// </summary>
        public static Guid StdyStressCalc = new Guid(" F223F5BC-E5C0-46c0-9A85-A0C788A3EE3A");
        /// <summary>
        /// Steady shear-rate calculation value.
        /// </summary>
        public static Guid StdyShearRateCalc = new Guid(" B5934677-0376-4d14-8867-8C9221353932");
        /// <summary>
        /// Steady strain calculation value.
        /// </summary>
        public static Guid StdyStrainCalc = new Guid(" 918B0DB0-664D-413C-B479-142F0F61AD60");
        /// <summary>
        /// Steady recoverable strain calculation value.
        /// </summary>
        public static Guid StdyRecvStrainCalc = new Guid(" 5D66D175-9AB9-4F73-8D69-CC738FAC9E29");
        /// <summary>
        /// Steady creep compliance calculation value.
        /// </summary>
        public static Guid StdyCreepComplCalc = new Guid(" D2CE5062-C9ED-42E2-8D4F-35952D084306");
        /// <summary>
        /// Steady recoverable compliance calculation value.
        /// </summary>
        public static Guid StdyRecvComplCalc = new Guid(" 41408BC6-7118-49C0-995A-DA63C6FFB55A");
        /// <summary>
        /// Steady modulus calculation value.
        /// </summary>
        public static Guid StdyModulusCalc = new Guid(" CEBF8A2A-3F4B-41BD-9B65-4CD9632AC9B5");

        /// <summary>
        /// This static flag is used by the step-strain analysis routine.
        /// </summary>
        public static Guid StdyStepDispl = new Guid(" {80318BA7-BAC7-4EFB-A05E-FFEBD38AA831}");

        /// <summary>
        /// This static flag is used by the step-strain analysis 
        /// of strain-adjust (creep step) to determine if strain entered was rad or deg.
        /// </summary>
        public static Guid StrainOrAngularEntered = new Guid(" F1696D98-F8B5-4d30-8E86-A505847EC857");
        /// <summary>
        /// The choice recorded under StrainOrAngularEntered says which of these two holds the
        /// entered value, strain or angle.
        /// </summary>
        public static Guid StrainEntered = new Guid(" E9EB1320-761E-4f83-91E7-1D9D9162D637");
        /// <summary>
        /// Angular entry, the alternative to StrainEntered.
        /// </summary>
        public static Guid AngularEntered = new Guid(" 9C24EF94-4565-4a18-B5BB-017E85875446");

        /// <summary>
        /// Oscillation version of the entry-choice group. It adds a linear option that the creep
        /// version lacks.
        /// </summary>
        public static Guid StrainOrAngularEnteredOsc = new Guid(" ADE88615-1D86-4c72-80C2-96414FB77DAB");
        /// <summary>
        /// Strain entered for oscillation.
        /// </summary>
        public static Guid StrainEnteredOsc = new Guid(" 63F83C44-7822-4b95-81E1-CE925EE7F2AF");
        /// <summary>
        /// Angle entered for oscillation.
        /// </summary>
        public static Guid AngularEnteredOsc = new Guid(" C0D84EEE-E973-4ecc-B3D0-B3EC5DF969FA");
        /// <summary>
        /// Linear entry for oscillation. Only the oscillation group has this option.
        /// </summary>
        public static Guid LinearEnteredOsc = new Guid(" D2003F36-0B8C-41C8-B51B-2360E0288C90");

        /// <summary>
        /// Records whether a velocity or a shear rate was entered.
        /// </summary>
        public static Guid VelocityOrShearRateEntered = new Guid(" AFC1EF8F-570A-4252-A3A8-5EB1D257CBBB");
        /// <summary>
        /// Velocity entry.
        /// </summary>
        public static Guid VelocityEntered = new Guid(" D42F3092-FF2D-4046-82D6-4B420F10490B");
        /// <summary>
        /// Shear-rate entry.
        /// </summary>
        public static Guid ShearRateEntered = new Guid(" B401A69A-6728-4d28-B9DD-0B676D1FADEF");

        /// <summary>
        /// This static flag displays the status in Axial Calibration panel.
        /// </summary>
        public static Guid AxialPanelStatus = new Guid(" 28222C32-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static flg displays the status in Gap Handling Panel.
        /// </summary>
        public static Guid GapPanelStatus = new Guid(" 38333C33-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static flg displays the substatus in Gap Handling Panel.
        /// </summary>
        public static Guid GapPanelSubStatus = new Guid(" 265FEC4E-47BC-4F66-A824-3C088CB612D9");
        /// <summary>
        /// This static flag displays the status in the Motor Panel
        /// </summary>
        public static Guid MotorPanelStatus = new Guid(" 48444C34-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static id is the second line of motor panel status, used for decode, abort motor panel 
        /// statuses where one line is not enough.
        /// </summary>
        public static Guid MotorPanelStatus2 = new Guid(" 58555C35-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static flag displays the status in the Temperature Panel
        /// </summary>
        public static Guid TemperaturePanelStatus = new Guid(" 68666C36-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static id is the second line of temperature panel status, used for decode, abort temperature panel 
        /// statuses where one line is not enough.
        /// </summary>
        public static Guid TemperaturePanelStatus2 = new Guid(" 78777C37-CD35-4b6a-99FF-82C85A1382C6");

        /// <summary>
        /// This static flag displays the status in the Transducer panel
        /// </summary>
        public static Guid TransducerPanelStatus = new Guid(" 98999C39-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// This static id is the second line of transducer panel status, used for decode, abort temperature panel 
        /// statuses where one line is not enough.
        /// </summary>
        public static Guid TransducerPanelStatus2 = new Guid(" 88888C38-CD35-4b6a-99FF-82C85A1382C6");

        // FT-RS Compliance-Correction applied to Post Analysis Script
        // Id's listed below are for Standard Fixtures
        // Note if change the spacer ID, it also needs to be changed in procedure.cpp.
        public static Guid ShearSandwichSpacer = new Guid(" E4F5937F-B1BC-47c9-850A-51EF9CFC73EA"); //default ARES upper/lower spacer

        /// <summary>
        /// Bending fixture keys follow, split into mixed, free and clamped types, each with frame
        /// and clamp entries.
        /// </summary>
        public static Guid MixedClampBendingType = new Guid(" AA728168-F6D7-4976-90EE-939A638F6949");
        /// <summary>
        /// Free bending frame.
        /// </summary>
        public static Guid FreeBendingFrame = new Guid(" 1087229E-8C81-464d-9F43-AF427CE3721B");
        /// <summary>
        /// Free bending clamp.
        /// </summary>
        public static Guid FreeBendingClamp = new Guid(" C1A403DB-C8A2-4674-9C06-958DEB76DE41");
        /// <summary>
        /// Clamped bending type.
        /// </summary>
        public static Guid ClampedBendingType = new Guid(" 6A72EA1B-99F1-44ba-8E31-C1E5B24AA463");
        /// <summary>
        /// Clamped bending frame.
        /// </summary>
        public static Guid ClampedBendingFrame = new Guid(" D0DB3285-61AC-4918-A3C3-E951C1D53D8E");
        /// <summary>
        /// Clamped bending clamp.
        /// </summary>
        public static Guid ClampedBendingClamp = new Guid(" 5963C909-53F6-4e6d-812C-E366B2D038B5");

        /// <summary>
        /// Upper linear compliance, paired with the lower key below.
        /// </summary>
        public static Guid LinearUpperCompliance = new Guid(" 2CD40943-7015-49bc-ACC1-78FA068BDD0D");
        /// <summary>
        /// Lower linear compliance.
        /// </summary>
        public static Guid LinearLowerCompliance = new Guid(" BF418AA6-FD5F-4d19-A9A3-DD8B8EBFDB17");

        //DMA local and global variables
        public static Guid ClampCompliance = new Guid(" A8C1DB9A-769A-4DB1-8DEE-BB1F2EAD70AF");
        /// <summary>
        /// Film compliance. It is distinct from the clamp and spacer compliance keys around it.
        /// </summary>
        public static Guid FilmCompliance = new Guid(" EC415556-1A92-4483-ACC1-64D18D232567");
        /// <summary>
        /// Spacer compliance. It is distinct from ShearSandwichSpacer.
        /// </summary>
        public static Guid SpacerCompliance = new Guid(" FC1395A5-862A-4199-BAE4-D936C290EA54");

        /// <summary>
        /// ID for active option flag. On powerup system checks for this flag
        /// value to determine whether to run the option module or not.
        /// </summary>
        public static Guid ActiveOptionID = new Guid(" 81264DAC-053B-4a25-B30C-EC3829274AF3");

        /// <summary>
        /// Stores the over speed protect enable bit sent by external TDB.
        /// </summary>
        public static Guid EnableOSPFlag = new Guid(" C3D278F1-2934-408E-8E73-D37EC2A07D56");

        /// <summary>
        /// Holds information to determine whether TMA mode is compression or shear.
        /// </summary>
        public static Guid ProcedureTMAMode = new Guid(" C06A5BD5-D21C-4cd2-B31C-B8FA6A03EED3");

        /// <summary>
        /// Per the line comment, any value other than false is treated as force control.
        /// </summary>
        public static Guid ProcedureFatigueMode = new Guid(" 398C531D-AC99-465c-8862-BD25304747F9"); // assume that force control if mode is not false
        /// <summary>
        /// Procedure fatigue cycles. It is separate from FatigueCycles on the next line.
        /// </summary>
        public static Guid ProcedureFatigueCycles = new Guid(" AA19953F-ACFB-4d3a-871D-94949C15F92E");
        /// <summary>
        /// Fatigue cycles key without the Procedure prefix. Reading one key never returns a value
        /// written to the other.
        /// </summary>
        public static Guid FatigueCycles = new Guid(" 00B684D9-AE1A-40AD-9318-C00426647D4E");
        /// <summary>
        /// Fatigue data rate.
        /// </summary>
        public static Guid ProcedureFatigueDataRate = new Guid(" 7B36FDAE-2C4E-43bd-8163-EBFAD5F71D9B");

        /// <summary>
        /// This is the gap distance that appears in the Ares method editor,
        /// called Gap.  LET AI handle the Gap calculations.
        /// </summary>
        public static Guid AresGapHandling = new Guid(" 69038F44-E74C-4272-81AE-CD08DA651F0C");

        /// <summary>
        /// This is where you set the flag to save dsp commands to a log.
        /// </summary>
        public static Guid OptionTDBSave = new Guid(" 7F292473-4DB9-4008-BD2A-D1538D4C9D26");
        /// <summary>
        /// DSP command log option. It sits beside OptionTDBSave.
        /// </summary>
        public static Guid OptionDSPCmdLog = new Guid(" 4B62DFB9-66BB-4fa8-A8ED-E5E61BAFA578");

        /// <summary>
        ///These ids can be used by TRIOS to set metadata from the method view.
        /// </summary>
        public static Guid LowerGeometryMass = new Guid(" D848A589-313A-40d8-91B3-1E7602824B07"); // mg

        /// <summary>
        /// ID for the G3 bending clamp size.
        /// </summary>
        public static Guid ClampedBendingClampSize = new Guid(" 27728C95-EB5E-4dc1-8D9B-1036AE93D824");
        /// <summary>
        /// Free bending clamp size, paired with the clamped size above.
        /// </summary>
        public static Guid FreeBendingClampSize = new Guid(" 954D6953-16AD-4bf5-A410-343FB1784FCD");

        /// <summary>
        /// This ID is the prod test flag that appears on the tcp command set.  The "Series" and "Parallel" prod test buttons
        /// update this flag kicks off an event to change the compliance.  So, to change test cards without changing compliance 
        /// VIA the event, we must write to ProcedureGeomStiffness and make this correction here.
        /// </summary>
        public static Guid ControlGapCloseMode = new Guid(" A900D0AB-076E-4773-93A8-30AB76C03E0F");

        // Close Gap command modes
        /// <summary>
        /// Holds the Gap Start value assigned by the command set.
        /// </summary>
        public static Guid ControlGapStart = new Guid(" B8898DC9-7C4C-449B-829B-1C5FADA55302");

        /// <summary>
        /// Holds the Gap End value.
        /// </summary>
        public static Guid ControlGapEnd = new Guid(" 3ECF40AA-7AE2-4E2A-9B30-8A2B3767489E");

        /// <summary>
        /// Holds the Gap Rate value.
        /// </summary>
        public static Guid ControlGapRate = new Guid(" 786AF99E-2BDC-4ACC-81DC-25ED9F0EDAF7");

        /// <summary>
        /// Holds the Gap Force Rate value.
        /// </summary>
        public static Guid ControlGapForceRate = new Guid(" E04E5701-689D-4062-8596-684F29E33405");

        /// <summary>
        /// Holds the Gap Hencky Rate value.
        /// </summary>
        public static Guid ControlGapHenckyRate = new Guid(" DB7ED5CD-330E-48C2-B5EA-514CDD47E118");

        /// <summary>
        /// Holds the Gap Force Command value.
        /// </summary>
        public static Guid ControlGapForceCmd = new Guid(" CFC091C6-0006-47D3-BAA0-D4C3710FF0F7");

        /// <summary>
        /// Hold the Gap Feature Status information.
        /// </summary>
        public static Guid ControlGapMaxRate = new Guid(" 82FD4BEB-FFB9-4A58-AC1B-52F1AD61C8B3");
        /// <summary>
        /// Flags whether ControlGapMaxRate applies.
        /// </summary>
        public static Guid ControlGapUseMaxRate = new Guid(" 33828C3C-5F25-4ADE-B49B-119DF85D2B0F");
        /// <summary>
        /// Maximum gap force.
        /// </summary>
        public static Guid ControlGapMaxForce = new Guid(" 6D7C3BCC-4DCA-46BE-B3AA-CE7C01EEB160");
        /// <summary>
        /// Gap load time.
        /// </summary>
        public static Guid ControlGapLoadTime = new Guid(" 44D15877-5D70-4CA0-AFEC-DD8D5C360F15");
        /// <summary>
        /// Maximum gap time.
        /// </summary>
        public static Guid ControlGapMaxTime = new Guid(" 875296CB-E10D-440C-A8BB-B7B745DB4508");
        /// <summary>
        /// Time at maximum gap force.
        /// </summary>
        public static Guid ControlGapTimeMaxForce = new Guid(" D05DC887-EFBD-41D7-8757-D961FB3E63F5");
        /// <summary>
        /// Gap close distance.
        /// </summary>
        public static Guid ControlGapCloseDistance = new Guid(" 6C986215-4754-42D0-9EDC-6A67A5663162");
        /// <summary>
        /// Gap trim distance.
        /// </summary>
        public static Guid ControlGapTrimDistance = new Guid(" 6342EA88-DA7D-4150-BD3F-12BF899A3C6F");
        /// <summary>
        /// Flag that triggers the gap prompt described by ControlGapPromptText.
        /// </summary>
        public static Guid ControlGapPromptFlag = new Guid(" FDEE15A7-D324-45CA-B842-FBFA55F234BC");
        /// <summary>
        /// ID for Gap Prompt Text ... all fields separated by '|' and '^'
        /// Values are as follows: id^title|id^title...|
        /// Where:
        /// 'id' is prompt ID,
        /// '^' separator,
        /// 'title' is the title to display on the dialog
        /// '|' line delimeter
        /// </summary>
        public static Guid ControlGapPromptText = new Guid(" 05F327B8-E355-445A-8424-66DCA2B78B88");

        // End Last
        /// <summary>
        /// This is the ID of end location that is sent to RS script
        /// engine by external system.
        /// </summary>
        public static Guid ProcedureTerminateOn = new Guid(" 90629DE9-ABDE-4249-8A37-E9150B0A8CA8");

        /// <summary>
        /// ID for when ARES is OFF withTERMINATE_MODCHNG specified,single step executed
        /// to terminate DMA environment waiting for temperature to be turned off.
        /// </summary>
        public static Guid ProcedureTerminateModChng = new Guid(" C5C32679-C8CF-4FE5-B8E3-1BB463F55B27");

        /// <summary>
        /// The offset table keys run from 15 down to 01, each under an unrelated key. Code must
        /// list all fifteen explicitly, because no key can be computed from its index.
        /// </summary>
        public static Guid TempOffsetTbl15 = new Guid(" 56ca69bd-6571-4dd2-b412-2a469f482cc4");
        /// <summary>
        /// Offset table entry 14.
        /// </summary>
        public static Guid TempOffsetTbl14 = new Guid(" 487c56c2-0d5f-4c91-a968-1ffae0a65f6e");
        /// <summary>
        /// Offset table entry 13.
        /// </summary>
        public static Guid TempOffsetTbl13 = new Guid(" f679e407-a5fb-4555-95af-99a403e0b3f7");
        /// <summary>
        /// Offset table entry 12.
        /// </summary>
        public static Guid TempOffsetTbl12 = new Guid(" 860a7d25-aa51-4ec0-93b4-65fd938fd32b");
        /// <summary>
        /// Offset table entry 11.
        /// </summary>
        public static Guid TempOffsetTbl11 = new Guid(" 9935f0d6-97ff-456b-a2bc-43335916a1c5");
        /// <summary>
        /// Offset table entry 10.
        /// </summary>
        public static Guid TempOffsetTbl10 = new Guid(" 68a61180-e472-4352-be1a-061a69c49c3d");
        /// <summary>
        /// Offset table entry 09.
        /// </summary>
        public static Guid TempOffsetTbl09 = new Guid(" 1ee6fa0d-a1c8-477c-8862-fb2328ab2646");
        /// <summary>
        /// Offset table entry 08.
        /// </summary>
        public static Guid TempOffsetTbl08 = new Guid(" cb5fbddb-4719-495c-a04c-567c7d446412");
        /// <summary>
        /// Offset table entry 07.
        /// </summary>
        public static Guid TempOffsetTbl07 = new Guid(" c21d8164-3cb6-44d8-a896-e712b7c56ea0");
        /// <summary>
        /// Offset table entry 06.
        /// </summary>
        public static Guid TempOffsetTbl06 = new Guid(" 64db20ea-9a9a-4e96-8cd1-f7abc7851726");
        /// <summary>
        /// Offset table entry 05.
        /// </summary>
        public static Guid TempOffsetTbl05 = new Guid(" b0972fe6-ad0d-4f12-9d2a-88ea54858c3c");
        /// <summary>
        /// Offset table entry 04.
        /// </summary>
        public static Guid TempOffsetTbl04 = new Guid(" aa03c7de-b588-4806-b0e4-9d495862e5c5");
        /// <summary>
        /// Offset table entry 03.
        /// </summary>
        public static Guid TempOffsetTbl03 = new Guid(" 4deefd1f-dfe0-42ea-a827-a22cb26c96f3");
        /// <summary>
        /// Offset table entry 02.
        /// </summary>
        public static Guid TempOffsetTbl02 = new Guid(" 13264c75-1e25-4b95-b9d5-55b2900b2141");
        /// <summary>
        /// Offset table entry 01, the lowest index.
        /// </summary>
        public static Guid TempOffsetTbl01 = new Guid(" 343516b2-dd56-4c20-b844-54e48542c131");

        //Tart snippet IDs
        public static Guid TartProcExtRepeatVars = new Guid(" 0712CD4A-FCDD-435E-9FBF-F4F3492FB903");
        /// <summary>
        /// Each step kind pairs a Vars key, which names the flag list, with a VarId key, which
        /// names the variable for the dialog. The two halves must be used together.
        /// </summary>
        public static Guid TartProcDetaTermVars = new Guid(" 593A2C46-9689-4D91-AE0E-C44C51B2531B");
        /// <summary>
        /// DETA equilibration variables.
        /// </summary>
        public static Guid TartProcDetaEquilVars = new Guid(" AD5FB531-0447-47D7-BDA0-6974DC4F35EB");
        /// <summary>
        /// DMA repeat VarId for DETA.
        /// </summary>
        public static Guid TartProcDetaDmaRepeatVarId = new Guid(" 5CFA6117-2BDB-427A-B4BF-D862116A9B94"); //UX only !!!
        /// <summary>
        /// DMA repeat variables for DETA.
        /// </summary>
        public static Guid TartProcDetaDmaRepeatVars = new Guid(" 295BCA15-6516-4CC2-99C7-7AACC0B2E290");

        /// <summary>
        /// Step termination.
        /// </summary>
        public static Guid TartStepTermination = new Guid(" 3430E3A6-1633-421C-B07B-41B5670F266E");

        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// oscilation termination.
        /// </summary>
        public static Guid TartProcOscTermVars = new Guid(" 967607B5-2EDE-4963-80F4-122FE18CB59D");

        /// <summary>
        /// ID to specify which variable to be added dialog for termination.
        /// </summary>
        public static Guid TartProcOscTermVarId = new Guid(" A4D12E56-2BBE-42F7-A6CA-F7CB917D136B");

        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// oscilation equilibration.
        /// </summary>
        public static Guid TartProcOscEquilVars = new Guid(" 8A526451-F0AE-4C7C-B0D2-4E179A416098");

        /// <summary>
        /// ID to specify which variable to be added dialog for equilibration.
        /// </summary>
        public static Guid TartProcOscEquilVarId = new Guid(" A78D931C-9CD8-4FAD-96BC-0BB08DB56F6C");

        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// Step termination.
        /// </summary>
        public static Guid TartProcStepTermVars = new Guid(" F02BB47D-C93D-474A-9957-B5F5AB80BAB5");

        /// <summary>
        /// VarId partner of TartProcStepTermVars.
        /// </summary>
        public static Guid TartProcStepTermVarId = new Guid(" D6B5258E-9144-491E-956D-B391197DACE2");


        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// Step equilibration.
        /// </summary>
        public static Guid TartProcStepEquilVars = new Guid(" 3C1B4C0C-712C-45EE-B149-795DEE6C6416");
        /// <summary>
        /// VarId partner of TartProcStepEquilVars.
        /// </summary>
        public static Guid TartProcStepEquilVarId = new Guid(" C8B07806-D176-4306-95F2-5D8327524B43");

        /// <summary>
        /// ID to specify the flags that need to be added/read during
        /// flow ramps terminations
        /// </summary>
        public static Guid TartProcFlowTermVars = new Guid(" 63A0D4A0-1D82-47CB-9708-376AC8886754");
        /// <summary>
        /// VarId partner of TartProcFlowTermVars.
        /// </summary>
        public static Guid TartProcFlowTermVarId = new Guid(" EF8DB065-E967-4E97-A1DC-7F668B8E95AE");

        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// flow ramps equilibration
        /// </summary>
        public static Guid TartProcFlowEquilVars = new Guid(" 70D21DD6-D91C-4FC5-AB98-F9098DFA2B4D");
        /// <summary>
        /// VarId partner of TartProcFlowEquilVars.
        /// </summary>
        public static Guid TartProcFlowEquilVarId = new Guid(" 11713BF2-A3EE-4241-A30D-E4AE54E8AD81");

        /// <summary>
        /// ID for specifying a single repeat type variable for Oscillation.
        /// </summary>
        public static Guid TartProcOscRepeatVars = new Guid(" E874BDEF-F3E4-4DF7-9871-5F5FDE752DA6");

        /// <summary>
        /// ID to specify which variable(description and units) to add dialog for
        /// oscillation repeat (overall repeat) variable.
        /// </summary>
        public static Guid TartProcOscRepeatVarId = new Guid(" 2379DE06-F86B-4017-B396-3B47C5B33BF5");

        /// <summary>
        /// ID for specifying a multi wave type repeat type variable for oscillation.
        /// </summary>
        public static Guid TartProcOscMultiWaveRepeatVars = new Guid(" 5B3BA176-8CC3-49D4-BFB5-761A92C5CE6C");

        /// <summary>
        /// ID to specify which variable (description and units) to add dialog for 
        /// multiwave oscillation variables.
        /// </summary>
        public static Guid TartProcOscMultiWaveRepeatVarId = new Guid(" D3B6E2C6-CB2C-460D-B7AB-03B7668A5CB0");

        /// <summary>
        /// ID to specify the flags that need to be added/read during 
        /// Step repeat (which is only temperature repeat )
        /// </summary>
        public static Guid TartProcStepRepeatVars = new Guid(" E61311E7-7405-4552-B95B-E2B4DE0F8239");

        /// <summary>
        /// ID for specifying the variables array needs to be previously  stored in a script control buffer  during the step repeat (which is only temperature repeat)
        /// </summary>
        public static Guid TartProcStepRepeatVarId = new Guid(" 3C1D5A91-4B6B-4B1D-83FD-BC372A82B63C");

        /// <summary>
        /// ID to specify the guid that needs to be added during the IsoForce repeat (is  only temperature repeat)
        /// </summary>
        public static Guid TartProcIsoForceRepeatVars = new Guid(" 8DA56189-ABCD-4B0A-BAB1-841FED3D0676");

        /// <summary>
        /// ID for specifying the variables array needs to be previously stored in a script control buffer in IsoForce repeat (is only temperature repeat)
        /// </summary>
        public static Guid TartProcIsoForceRepeatVarId = new Guid(" C9A77C2B-F9E8-49DE-9491-4CD18ADEAB6A");

        /// <summary>
        /// ID for specifying which variable(description and units) to add the dialog for Flow Ramps repeats (is always only temperature)
        /// </summary>
        public static Guid TartProcFlowRepeatVars = new Guid(" 83C27E9F-22F6-486D-9053-EB19F4AD8BB3");
        /// <summary>
        /// VarId partner of TartProcFlowRepeatVars.
        /// </summary>
        public static Guid TartProcFlowRepeatVarId = new Guid(" A4871153-0961-4C53-BE87-E225222268E6");
        /// <summary>
        /// Gap termination variables.
        /// </summary>
        public static Guid TartProcGapTermVars = new Guid(" 85D2E756-370F-4FEF-AE8F-CD4B0F993ED2");
        /// <summary>
        /// VarId for gap termination.
        /// </summary>
        public static Guid TartProcGapTermVarId = new Guid(" 994BCC81-BE4F-40EF-8900-F05FD2D0D315");
        /// <summary>
        /// Gap equilibration variables.
        /// </summary>
        public static Guid TartProcGapEquilVars = new Guid(" 1865C089-92F7-4B86-8BEA-FD7BBA51A5A0");
        /// <summary>
        /// VarId for gap equilibration.
        /// </summary>
        public static Guid TartProcGapEquilVarId = new Guid(" 4784970C-E6C3-48DC-B6EE-0AC7ED325A5C");
        /// <summary>
        /// Gap repeat variables.
        /// </summary>
        public static Guid TartProcGapRepeatVars = new Guid(" 1E5D7A90-5B2C-420E-BCB5-A5B066FE6BD5");
        /// <summary>
        /// VarId for gap repeat.
        /// </summary>
        public static Guid TartProcGapRepeatVarId = new Guid(" 19DF8C9A-A182-4F44-961E-436AB0F9EE50");
        /// <summary>
        /// Open-ended step termination variables.
        /// </summary>
        public static Guid TartProcExtTermVars = new Guid(" 21C9DAF9-BA23-4874-A9E3-E183A4E85D07");
        /// <summary>
        /// VarId for open-ended step termination.
        /// </summary>
        public static Guid TartProcExtTermVarId = new Guid(" 9A7FFBAD-0CCA-40E0-8F31-F0A7FAD7745F");
        /// <summary>
        /// Open-ended step equilibration variables.
        /// </summary>
        public static Guid TartProcExtEquilVars = new Guid(" 7471FA34-9DC5-4187-8B6C-29089D3A3533");
        /// <summary>
        /// VarId for open-ended step equilibration.
        /// </summary>
        public static Guid TartProcExtEquilVarId = new Guid(" 6060BD7C-869F-41FF-9C18-7654D117EA8E");

        /// <summary>
        /// ID for specifying the variables array that needs to be previously
        /// stored in a script control  during the open-ended step repeats.
        /// </summary>
        public static Guid TartProcExtRepeatVarId = new Guid(" 37AEACA8-3DA1-4A77-8291-5F69FBCF6719");
        /// <summary>
        /// VarId for DETA termination.
        /// </summary>
        public static Guid TartProcDetaTermVarId = new Guid(" BA3D1EF6-01E1-4F9A-B6CA-C15744FCD783");
        /// <summary>
        /// VarId for DETA equilibration.
        /// </summary>
        public static Guid TartProcDetaEquilVarId = new Guid(" FD801622-9C48-4AC7-96DA-DF6FAE579480");
        /// <summary>
        /// DETA repeat variables.
        /// </summary>
        public static Guid TartProcDetaRepeatVars = new Guid(" 5C51418E-3BD6-4967-BDD7-EF447EDFEF53");
        /// <summary>
        /// VarId for DETA repeat.
        /// </summary>
        public static Guid TartProcDetaRepeatVarId = new Guid(" F7FBB9ED-1929-44B1-ABD2-BC4D5A6EDB83");

        /// <summary>
        /// DMA termination variables for DETA.
        /// </summary>
        public static Guid TartProcDetaDmaTermVars = new Guid(" C5BE4307-F322-45A8-B89E-FE7028D338AB");
        /// <summary>
        /// VarId for DMA termination.
        /// </summary>
        public static Guid TartProcDetaDmaTermVarId = new Guid(" DDD5ECA8-A28F-4DFA-84C1-D04E0E060D9B");
        /// <summary>
        /// DMA equilibration variables.
        /// </summary>
        public static Guid TartProcDetaDmaEquilVars = new Guid(" 16F93480-8541-4718-A9F4-4F1AB13AB4C9");
        /// <summary>
        /// VarId for DMA equilibration.
        /// </summary>
        public static Guid TartProcDetaDmaEquilVarId = new Guid(" 470DD45A-CBD6-420F-824B-16CCDE2FC6BB");

        /// <summary>
        /// Turns average-time adjustment on. It works together with ProcedureAvgTime.
        /// </summary>
        public static Guid ProcedureAdjAvgTimeOn = new Guid(" E59264A9-4F56-46CE-82F8-9663D2472174");
        /// <summary>
        /// Averaging time.
        /// </summary>
        public static Guid ProcedureAvgTime = new Guid(" 9597D8B6-EBF4-45FA-8B6B-083AEA928BD6");

        /// <summary>
        /// The ID for the ramp rates in each zone.
        /// </summary>
        public static Guid ProcedureTempRampRateZone1 = new Guid(" 040EE6F6-983E-4475-8B2C-7558BB2E387A");
        /// <summary>
        /// Ramp rate zones run from 1 to 4, while the end-temperature zones below run from 1 to 6.
        /// Loops must use separate bounds for the two lists.
        /// </summary>
        public static Guid ProcedureTempRampRateZone2 = new Guid(" 2B10989B-838D-4A6E-9C71-82B21BC9002B");
        /// <summary>
        /// Ramp rate for zone 3.
        /// </summary>
        public static Guid ProcedureTempRampRateZone3 = new Guid(" 5462D88A-8DC6-417C-BEB0-D9BDACD59A2B");
        /// <summary>
        /// Ramp rate for zone 4, the last ramp-rate zone.
        /// </summary>
        public static Guid ProcedureTempRampRateZone4 = new Guid(" 819B8373-C704-4688-BB58-95BBBCE9267C");

        /// <summary>
        /// The ID for the end temperature in each zone.
        /// </summary>
        public static Guid ProcedureEndTempZone1 = new Guid(" 372B3F9A-EA1F-4262-A258-8691F5B3D4AC");
        /// <summary>
        /// End temperature for zone 2 of 6.
        /// </summary>
        public static Guid ProcedureEndTempZone2 = new Guid(" 6EDE3167-C4BD-4DCA-96AC-15E421EAAC7B");
        /// <summary>
        /// End temperature for zone 3.
        /// </summary>
        public static Guid ProcedureEndTempZone3 = new Guid(" 48FCC899-079C-4EFA-A539-9ADAEB901004");
        /// <summary>
        /// End temperature for zone 4.
        /// </summary>
        public static Guid ProcedureEndTempZone4 = new Guid(" 2563F99E-8B0B-445C-BB96-6476D5861FD2");
        /// <summary>
        /// End temperature for zone 5.
        /// </summary>
        public static Guid ProcedureEndTempZone5 = new Guid(" 8BDB4058-ED98-4EB9-A653-587CE1144301");
        /// <summary>
        /// End temperature for zone 6.
        /// </summary>
        public static Guid ProcedureEndTempZone6 = new Guid(" 213F8C64-5567-478C-8657-86CDB4CC99F5");

        /// <summary>
        /// Upper bound of the ramp temperature, paired with the minimum below.
        /// </summary>
        public static Guid ProcedureMaxRampTemp = new Guid(" F70AF8A0-3DEB-428D-A40A-A2CF27E1CE75");
        /// <summary>
        /// Lower bound of the ramp temperature.
        /// </summary>
        public static Guid ProcedureMinRampTemp = new Guid(" D7957478-6FC0-43CE-B669-4944B90476DF");

        // OSP
        public static Guid OSPShearMode = new Guid(" 413D459D-7DC2-4A7A-A6C7-E731129ADADA");

        /// <summary>
        /// The calibration-date keys for the geometry tools follow.
        /// </summary>
        public static Guid GeometryToolMassCalDate = new Guid(" 65D1C8F9-C16E-489D-81A5-B5867C82946E");
        /// <summary>
        /// Expansion calibration date.
        /// </summary>
        public static Guid GeometryToolExpanCalDate = new Guid(" CF189524-35FF-4D47-AFE3-5E847D368A47");
        /// <summary>
        /// Alignment calibration date.
        /// </summary>
        public static Guid GeometryToolAlignmentCalDate = new Guid(" 5D0AC958-B923-4634-9233-FDBC9D07514D");
        /// <summary>
        /// DMA compliance calibration date.
        /// </summary>
        public static Guid GeometryDMAComplianceCalDate = new Guid(" 372AB108-E601-405D-BABA-99E116E41DAB");
        /// <summary>
        /// DMA film compliance calibration date.
        /// </summary>
        public static Guid GeometryDMAFilmComplianceCalDate = new Guid(" 26D526EF-AC6B-4651-8750-8B93E52A43B3");

        /// <summary>
        /// Oscillation parameter control for dynamic step.
        /// </summary>
        public static Guid ProcedureOscCntrlParameter = new Guid(" {C10A6E18-0EC7-474B-A1DA-5BFEAD9128D4}");

        /// <summary>
        /// Oscillation control parameter proxy.
        /// </summary>
        public static Guid ProcedureOscCntrlProxy = new Guid(" {B65CDDFB-3E8E-4021-B2B0-D7B53EE3F911}");

        /// <summary>
        /// Strain-ramp control parameter.
        /// </summary>
        public static Guid ProcedureStrainRampCntrlParameter = new Guid(" {A83850D6-DEA4-4AF7-80FA-23C5002C4AA8}");

        /// <summary>
        /// Stress-ramp control parameter.
        /// </summary>
        public static Guid ProcedureStressRampCntrlParameter = new Guid(" {B9E812BC-736F-49FF-800B-B700C7EC299F}");

        /// <summary>
        /// Oscillation strain control parameter.
        /// </summary>
        public static Guid ProcedureOscStrainCntrlParameter = new Guid(" {47B657F3-FF1F-4555-8AFD-C563BD624A86}");

        /// <summary>
        /// Oscillation stress control parameter.
        /// </summary>
        public static Guid ProcedureOscStressCntrlParameter = new Guid(" {C825C402-704C-4A51-B70C-87FC640A5D57}");

        /// <summary>
        /// Oscillation correction mode.
        /// </summary>
        public static Guid ProcedureOscCorrMode = new Guid(" {3137B76E-C209-48A4-87FF-F475759ACE89}");

        /// <summary>
        /// Ids to access control panel EOT control box parameters.
        /// </summary>
        public static Guid ProcedureEOTClampMode = new Guid(" {B4E4FAD8-1AF7-48D5-88F0-E8931FF26BC4}");
        /// <summary>
        /// End-of-test GCA auto-fill.
        /// </summary>
        public static Guid ProcedureEOTGCAAutoFill = new Guid(" {941079D8-250A-4777-85C6-F4F7782EA5BB}");
        /// <summary>
        /// End-of-test purge. It is separate from EOTGasSourceCmd.
        /// </summary>
        public static Guid ProcedureEOTPurge = new Guid(" 95B9C607-5096-4419-844D-6CCDE657D583");
        /// <summary>
        /// End-of-test auto end modulus. It works with the below and above limits that follow.
        /// </summary>
        public static Guid ProcedureEOTAutoEndModulus = new Guid(" {49173319-BA4D-4051-AD2F-E5923E04AD2A}");
        /// <summary>
        /// Lower modulus limit for the end-of-test check.
        /// </summary>
        public static Guid ProcedureEOTEndModulusBelow = new Guid(" {77E13E9F-D1DE-4E50-AEA3-DC67BBC606C2}");
        /// <summary>
        /// Upper modulus limit for the end-of-test check.
        /// </summary>
        public static Guid ProcedureEOTEndModulusAbove = new Guid(" {033787F0-6082-4FE5-A0F0-A595507E2A57}");
        /// <summary>
        /// End-of-test temperature mode.
        /// </summary>
        public static Guid ProcedureEOTTempMode = new Guid(" {35C63A4B-C472-4200-9E06-446F15A76997}");
        /// <summary>
        /// End-of-test temperature value.
        /// </summary>
        public static Guid ProcedureEOTTemperature = new Guid(" {40A81A0D-89C8-44A4-9700-BE856E94F05A}");

        /// <summary>
        /// Oscillatory linear displacement.
        /// </summary>
        public static Guid ProcedureOscillatoryLinearDisp = new Guid(" {F1A8801C-A4C0-4484-A6AD-AF9130CBAAD9}");

        /// <summary>
        /// ID for oscillation discrete closure Displacement end point steps.
        /// </summary>
        public static Guid ProcedureEndOscillatoryLinearDisp = new Guid(" {5C505E8E-9A58-4B8A-A1D9-FC4DF654FD3A}");

        /// <summary>
        /// ID for oscillation discrete closure displacement steps.
        /// </summary>
        public static Guid ProcedureOscLinearDispDiscrete = new Guid(" AE5F5AB3-195C-4AC5-B24B-4F4E4E89C6A9");

        /// <summary>
        /// Displacement increment.
        /// </summary>
        public static Guid ProcedureOscillatoryDispIncrement = new Guid(" {E9BBE5C1-F0AF-48CE-BB5A-8BE0DFFB50FD}");

        /// <summary>
        /// ParamGenSet: Flag indicating an auto-ranging amplitude sweep.
        /// </summary>
        public static Guid ProcedureAutoRangeMode = new Guid(" AB06C3DC-C912-4834-865B-ABAA2F4E8EDB");

        /// <summary>
        /// ParamGenSet: Minimum displacement for auto-ranging amplitude sweep.
        /// </summary>
        public static Guid ProcedureMinDisplacement = new Guid(" {D62B23E0-5B76-4D26-8374-4FDA7371BD38}");

        /// <summary>
        /// Upper bound paired with ProcedureMinDisplacement.
        /// </summary>
        public static Guid ProcedureMaxDisplacement = new Guid(" {A0B7F8C7-1238-4D35-98FF-6D591ECDC665}");

        /// <summary>
        /// ParamGenSet: Minimum angle degree for auto-ranging amplitude sweep (G2)
        /// </summary>
        public static Guid ProcedureMinAngDisplacement = new Guid(" B0FD76FF-F7EA-41CA-BCCF-240F58277732");

        /// <summary>
        /// Upper bound paired with ProcedureMinAngDisplacement.
        /// </summary>
        public static Guid ProcedureMaxAngDisplacement = new Guid(" 394E5094-B3FF-4FA1-BE58-39186A22A71C");

        /// <summary>
        /// OscAmpSet: Starting strain value.
        /// </summary>
        public static Guid ProcedureOscStrain = new Guid(" E5445E27-5CBD-4318-92D9-8A08A7F593CA");

        /// <summary>
        /// End strain, paired with ProcedureOscStrain.
        /// </summary>
        public static Guid ProcedureOscStrainEnd = new Guid(" 25B791C7-350C-431F-9771-853E345DAB09");

        /// <summary>
        /// Strain increment.
        /// </summary>
        public static Guid ProcedureOscStrainIncr = new Guid(" 6044C451-E1D9-49D4-A76D-9D9F6D03BF43");

        /// <summary>
        /// ID for oscillation discrete strain steps.
        /// </summary>
        public static Guid ProcedureOscStrainDiscrete = new Guid(" D3DE68A5-438D-4C5D-B3AC-FA4A05F304F8");

        /// <summary>
        /// ID for transient torsional displacement - T-Ares.
        /// </summary>
        public static Guid ProcedureTransientStrain = new Guid(" {886D2E40-310A-496D-886A-ED01300D11B5}");

        /// <summary>
        /// End transient strain.
        /// </summary>
        public static Guid ProcedureEndTransientStrain = new Guid(" {179C018C-C707-4920-A258-44B8EA4439BF}");
        /// <summary>
        /// Transient strain increment.
        /// </summary>
        public static Guid ProcedureTransientStrainIncr = new Guid(" 11A811B5-8D40-4640-9144-4C653E49800D");
        /// <summary>
        /// Strain rate.
        /// </summary>
        public static Guid ProcedureStrainRate = new Guid(" {4AEBE86E-9EEC-4B9B-8C98-CD2118B9E415}");
        /// <summary>
        /// Displacement rate.
        /// </summary>
        public static Guid ProcedureDisplacementRate = new Guid(" {2AEA373B-D71B-4599-99D9-DF5826CD9000}");

        /// <summary>
        /// ID for transient test type or variable
        /// </summary>
        public static Guid ProcedureTransVarType = new Guid(" {1C019F77-6D4A-4938-94A7-0AB216B036C2}");

        /// <summary>
        /// ID to proxy transient test type or variable.
        /// </summary>
        public static Guid ProcedureTransVarTypeProxy = new Guid(" {EF21E7F0-FE22-40B3-8553-7EFCBBAD7217}");

        /// <summary>
        /// Recovery time.
        /// </summary>
        public static Guid ProcedureRecoveryTime = new Guid(" {03A26B8C-75B0-4A87-90BE-1CEA7B9368E3}");

        /// <summary>
        /// Sample delimiter.
        /// </summary>
        public static Guid SampleDelimiter = new Guid(" {78CFA9B8-81FE-4887-B809-3B4B3B880145}");
        /// <summary>
        /// Custom template text for samples.
        /// </summary>
        public static Guid SampleCustomTemplateText = new Guid(" {2078DE31-F561-4AE7-B02A-1B16D44CDF34}");

        /// <summary>
        /// This is the discrete closure relative on-cycle force.
        /// </summary>
        public static Guid DiscreteCalForce = new Guid(" B1F9856A-DAE9-42AA-9A4B-32B3C7F782C7");

        /// <summary>
        /// This is the normalized closure on-cycle force value.
        /// </summary>
        public static Guid NormalizedCalForce = new Guid(" 9802C2C1-D293-4F98-9B27-152873D5AE82");

        /// <summary>
        /// This is the corrected closure on-cycle force.
        /// </summary>
        public static Guid CorrectedCalForce = new Guid(" 59B77784-C723-4807-B783-E284F127A012");

        /// <summary>
        /// This is the discrete closure relative to-cycle displacement.
        /// </summary>
        public static Guid RelativeCalDisp = new Guid(" 57525D19-BB40-4B8D-837B-4B116368691D");

        #region DMA Control Parameters

        /// <summary>
        /// This is where you retrieve the actual dma axial force, at the sample.
        /// </summary>
        public static Guid ControlDMAAxialForce = new Guid(" BA0203BD-E7CF-445A-A785-DBBE5D958C58");

        /// <summary>
        /// This is where you retrieve set value for displacement tracking.
        /// </summary>
        public static Guid ControlDMAForceTrack = new Guid(" 97CBBF17-0601-41FC-B228-F77DACCED0AE");

        /// <summary>
        /// This is the id that represents the force tracking status. When the
        /// display button is clicked with the ActiveXControl ResetExtControl, a value 
        /// of true or false  is sent back to control.exp script. This is model off the  piezo 
        /// Enable/Disable button.
        /// </summary>
        public static Guid ControlDMAForceTrackMode = new Guid(" 57BFB260-9FAE-45C5-A303-861307632231");

        /// <summary>
        /// This is where the current position is written when the script engine enters.
        /// </summary>
        public static Guid ControlDMADisplMode = new Guid(" 59A1D6F9-7E99-44F6-9F01-F7A2F190C289");

        /// <summary>
        /// This is to update the force track settings aftwer you calibrate compliances.
        /// </summary>
        public static Guid ControlDMAUpdateFlag = new Guid(" F01811F0-34DD-4130-8CC2-9EDB2C48A628");

        /// <summary>
        /// This flag is the data logger mode of DMA.
        /// </summary>
        public static Guid ControlDMADataLog = new Guid(" CB07E686-F8AD-44D1-86E3-942007A806AF");

        /// <summary>
        /// Tells what mode the sample is in. $mode  can be  1 for DMA-Force or 0 for
        /// DMA-Displacement.
        /// </summary>
        public static Guid ControlDMAOscMode = new Guid(" A1754BAC-EE0B-452F-B090-02BFD6CE3182");

        /// <summary>
        /// Toggle button indicates if  control panel frequency is in Hertz or Rad/Sec.
        /// modeDMA Hz=0, DMA Rad/s=1.
        /// </summary>
        public static Guid ControlDMAFreqMode = new Guid(" C09F8F27-8A5E-4F15-A739-D1179057E9D4");

        /// <summary>
        /// This value is either Press or Get from control panel UI, and  an edit box
        /// when panel is clocked.
        /// </summary>
        public static Guid ControlDMAFreqHz = new Guid(" 43E962D8-2D8A-4CA6-B939-7DBFA0A3106F");

        /// <summary>
        /// When frequency mode is Rad/Sec, the operator can choose either Press
        /// to send a new frequency to the instrument or Get to get the current frequency
        /// from the instrument. There is a static edit box in Hz, a dynamic
        /// edit box (when panel is clicked) in Rad/Sec and a button to choose Press or Get.
        /// </summary>
        public static Guid ControlDMAFreqRadSec = new Guid(" E8B6F0E1-A236-4C87-A7A4-C5CCDF489EF7");

        /// <summary>
        /// This is the dma visco-elastic setpoint for the displacement arm motor. 
        /// </summary>
        public static Guid ControlDMAAmplitude = new Guid(" C870CB09-0AD9-4770-BDD5-C53BEBD66B4C");

        /// <summary>
        /// This is the dma visco-elastic setpoint for the displacement arm motor between 0 and 1.
        /// </summary>
        public static Guid ControlDMAStrain = new Guid(" EC44EB1B-F444-48BA-A9DE-4A262A900D75");

        /// <summary>
        /// This is the force readout displayed off the control panel in the EXT for DMA.
        /// </summary>
        public static Guid ControlDMAForce = new Guid(" C2A88997-2F3E-4103-A838-3260D75D0546");

        /// <summary>
        /// This is the displayed stress visible in the UI. 
        /// </summary>
        public static Guid ControlDMAStress = new Guid(" C14AE104-C46C-4FD4-B4D7-CE3DD5458761");
        /// <summary>
        /// Control GCA fill. It is distinct from ProcedureGCAFill.
        /// </summary>
        public static Guid ControlGCAFill = new Guid(" E3171809-FAF9-483E-B485-C87E1A1B7B87");
        /// <summary>
        /// Control motor lock state. It is distinct from ProcedureMotorLockState.
        /// </summary>
        public static Guid ControlMotorLockState = new Guid(" D99D4561-4C71-4353-9F1E-B5F37002B9E7");
        /// <summary>
        /// Control-side gap switch, paired with the procedure key below.
        /// </summary>
        public static Guid ControlPositGapSwitch = new Guid(" B41EBA94-AAD9-4B9B-B635-368A2FA5A472");
        /// <summary>
        /// Procedure-side gap switch.
        /// </summary>
        public static Guid ProcedurePositGapSwitch = new Guid(" 24FE08E5-781F-43CF-BF9E-4F6C6F916DA8");

        #endregion

        /// <summary>
        /// ID for temperature control device, and env system, used
        /// in arbitrary wave temperature, and procedure step.
        /// </summary>
        public static Guid ProcedureTempDevice = new Guid(" C07C8287-FCC1-4D47-9637-AFDE5CA0ED5F");

        /// <summary>
        /// This is the flag for the condenser dryer used for exenstional (film and fiber) studies. 
        /// </summary>
        public static Guid ProcedureDMAChillerAccessory = new Guid(" 07CAA383-DFF0-4BDB-9620-C6DE343ECDBC");

        /// <summary>
        /// This ID enables TRIOS to send gap commands on demand.
        /// </summary>
        public static Guid ProcedureGapCommand = new Guid(" 0062A805-4EB9-4A7D-9035-8BACA97F42EF");

        /// <summary>
        /// ID indicating whether Purge-On or -Off (col's use, but now select with EOT method group)
        /// </summary>
        public static Guid ProcedureFurnacePurgeOn = new Guid(" 11C72542-4B20-4673-8619-CDE841B848D0");

        /// <summary>
        /// This is the id used for DMA motor positoin goto Max selection in 
        /// DMA PosnGoto Mode.
        /// </summary>
        public static Guid ProcedureGotoMax = new Guid(" 939F3798-E5D7-48B4-A98B-0934AFC962C3");

        /// <summary>
        /// This is the ID for GCA LN2 fill level.
        /// </summary>
        public static Guid ProcedureGCALn2FillLevel = new Guid(" {48B0355F-C5BA-4E62-9F5B-7A0EE3513C5F}");

        /// <summary>
        /// Run time data ids, used for run time monitor
        /// data acquisition...
        /// </summary>
        public static Guid RTSRunTime = new Guid(" 46ACB5D5-C4E6-4725-8914-C72A085FE9B6");
        /// <summary>
        /// Step time.
        /// </summary>
        public static Guid RTSStepTime = new Guid(" 8D80D6FB-F918-4139-9B91-6DC359C72C18");
        /// <summary>
        /// Remaining time.
        /// </summary>
        public static Guid RTSRemainingTime = new Guid(" {0DB02DA5-B666-4AEC-9084-33085F13B858}");
        /// <summary>
        /// GCA LN2 fill level at run time. It is distinct from ProcedureGCALn2FillLevel.
        /// </summary>
        public static Guid RTSGCALn2FillLevel = new Guid(" D75E8DDF-A7A9-4987-BFA3-E3B84E5C03A2");
        /// <summary>
        /// GCA LN2 pressure.
        /// </summary>
        public static Guid RTSGCALn2Pressure = new Guid(" {691B2B81-B7BA-4447-BB61-A7B9AA183922}");
        /// <summary>
        /// Heater power.
        /// </summary>
        public static Guid RTSHeaterPower = new Guid(" ADFCE56E-23AB-4FE9-A4B9-75E86478A935");

        /// <summary>
        /// This is the static normal force caculated from the RDB data, next to 
        /// axial displacement.
        /// </summary>
        public static Guid RTSStaticForce = new Guid(" {D622BEE9-FD7F-4909-9A69-C559ADA16C18}");

        /// <summary>
        /// This it the G2 and G3 current position, expressed as the position that the
        /// motor is in, in mm (in motor coordinates, plus or minus 500 mm).
        /// </summary>
        public static Guid RTSPosition = new Guid(" {0E23B959-C59C-4821-8522-5E8E2D225121}");

        /// <summary>
        /// This it the G2 and G3 current position, from the drive board, includes the motor
        /// deviation.  It is here because the motor and drive are different, but solved by backlash
        /// and and PID control.
        /// </summary>
        public static Guid RTSDrivePosition = new Guid(" {32608AC0-E5FA-4DDC-B58F-FF9BB6B0DCAF}");

        /// <summary>
        /// Dynamic frequency in Hz. It is separate from DynFreqData101.
        /// </summary>
        public static Guid DynFreqDataHz = new Guid(" {DE175AC9-67E0-4B29-AD8E-BAA70705F414}");
        /// <summary>
        /// Dynamic force magnitude.
        /// </summary>
        public static Guid DynForceMagData = new Guid(" c5422b7e-c44c-4586-9ef2-a19ea58d8649");
        /// <summary>
        /// Dynamic displacement magnitude.
        /// </summary>
        public static Guid DynDispMagData = new Guid(" dd9c4187-5b26-4bcc-ab61-4884ccd87c5b");

        /// <summary>
        /// Run-time-monitor angle (rad) stiffness (+/- 500 rad/m) flag.
        /// </summary>
        public static Guid DynDispShearMagData = new Guid(" 40DFC928-06B4-4BAC-892F-28EB845D5571");

        /// <summary>
        /// Run-time-monitor linear (axial) stiffness (+/- 500 N/m) flag.
        /// </summary>
        public static Guid RTSStiffness = new Guid(" B8696696-ADDC-4A09-92AC-115D571710D8");

        /// <summary>
        /// Run-time-monitor angle (rad) stiffness (+/- 500 rad/m) flag.
        /// </summary>
        public static Guid RTSAngStiffness = new Guid(" CCD6A1C1-7E89-4B68-9D93-D24ACC1524E0");

        /// <summary>
        /// Runtime-monitor motor position raw count flag. (note that motor counts can be negative, too, so
        /// PMASS cannot use regular ref_pos flag.
        /// </summary>
        public static Guid RTSMotPositionRaw = new Guid(" E2670ACD-1851-446B-BA43-A845E28F45A7");

        /// <summary>
        /// Runtime-monitor motor displacement, angular or linear flag.
        /// </summary>
        public static Guid RTMotDisplacement = new Guid(" EF8E52C0-6230-46A2-92D9-868B0EE48A5F");

        /// <summary>
        /// Run-time-monitor gap (angle/length) rate (mm/s or rad/s) flag.
        /// </summary>
        public static Guid RTSGapRate = new Guid(" 31DACB4C-6AB5-48F4-A51C-3979FC60757D");

        /// <summary>
        /// Dynamic modulus.
        /// </summary>
        public static Guid DynModulus = new Guid(" 8456ECD6-A5A9-4FC6-9A28-F7A54CD2FA9E");

        /// <summary>
        /// Each zone setting, such as temperature, enable, end temperature, ramp rate,
        /// equilibration, inherit and steps, has six entries Z1 to Z6. A zone's full state needs
        /// the matching Zn key from every group.
        /// </summary>
        public static Guid ProcedureTemperatureZ1 = new Guid(" {6623F0E3-F0DC-4CC8-8101-48C7F746CCC7}");
        /// <summary>
        /// Temperature for zone 2.
        /// </summary>
        public static Guid ProcedureTemperatureZ2 = new Guid(" {E0DEF8A4-F81B-494E-B257-1E4A26C01E32}");
        /// <summary>
        /// Temperature for zone 3.
        /// </summary>
        public static Guid ProcedureTemperatureZ3 = new Guid(" {364EAC00-743F-44B7-ACE8-C858FE5B26F2}");
        /// <summary>
        /// Temperature for zone 4.
        /// </summary>
        public static Guid ProcedureTemperatureZ4 = new Guid(" {1B38D60D-876C-4C65-8D2F-7868C8129439}");
        /// <summary>
        /// Temperature for zone 5.
        /// </summary>
        public static Guid ProcedureTemperatureZ5 = new Guid(" {CBAAFB1D-6ABC-4DF7-BEC9-2A2E2FAB4892}");
        /// <summary>
        /// Temperature for zone 6.
        /// </summary>
        public static Guid ProcedureTemperatureZ6 = new Guid(" {A71792C0-68C5-4750-8230-121CADC949B8}");

        /// <summary>
        /// Enable for zone 1. It is written without braces, unlike the other zone enables, and
        /// parses the same.
        /// </summary>
        public static Guid ProcedureEnableZ1 = new Guid(" 96797F19-2FD4-4C18-A05A-BE2BF47FD56B");
        /// <summary>
        /// Enable for zone 2.
        /// </summary>
        public static Guid ProcedureEnableZ2 = new Guid(" {BDEC0A40-4D69-4CA4-AF87-1F6F80722976}");
        /// <summary>
        /// Enable for zone 3.
        /// </summary>
        public static Guid ProcedureEnableZ3 = new Guid(" {7B4372D9-6F77-441E-AC1D-C689ED12EE71}");
        /// <summary>
        /// Enable for zone 4.
        /// </summary>
        public static Guid ProcedureEnableZ4 = new Guid(" {9F634E73-6366-4EB2-B419-2A94EE961E9D}");
        /// <summary>
        /// Enable for zone 5.
        /// </summary>
        public static Guid ProcedureEnableZ5 = new Guid(" {4538022A-696B-4137-825A-99FF0FB80307}");
        /// <summary>
        /// Enable for zone 6.
        /// </summary>
        public static Guid ProcedureEnableZ6 = new Guid(" {AF4745CA-B9CA-4B84-A136-F1ACB2964748}");

        /// <summary>
        /// End temperatures per zone. They are distinct from the ProcedureEndTempZone keys above.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ1 = new Guid(" {E8229613-76D3-4F18-A687-D3315094461B}");
        /// <summary>
        /// End temperature for zone 2.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ2 = new Guid(" {C3784DD2-C573-475A-B4B4-D66C74186AFF}");
        /// <summary>
        /// End temperature for zone 3.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ3 = new Guid(" {D60D5CF5-FC11-41E2-BDDD-7B98CB7A8C52}");
        /// <summary>
        /// End temperature for zone 4.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ4 = new Guid(" {B354625E-4E63-4090-BAC7-B22F1A0980D1}");
        /// <summary>
        /// End temperature for zone 5.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ5 = new Guid(" {6D8A58E9-BEC0-4AD9-A924-6E85402DA011}");
        /// <summary>
        /// End temperature for zone 6.
        /// </summary>
        public static Guid ProcedureEndTemperatureZ6 = new Guid(" {D8158575-2ED4-4F30-9F71-DBC4616A6C47}");

        /// <summary>
        /// Ramp rates per zone. They are distinct from the four ProcedureTempRampRateZone keys.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ1 = new Guid(" {DB8CB49F-ECFD-4D35-9F07-3E8F2761EF40}");
        /// <summary>
        /// Ramp rate for zone 2.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ2 = new Guid(" {0641F883-81F6-4E48-B734-9D00A20A2865}");
        /// <summary>
        /// Ramp rate for zone 3.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ3 = new Guid(" {FC9C330C-6E58-446C-BB07-D05129D9DD62}");
        /// <summary>
        /// Ramp rate for zone 4.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ4 = new Guid(" {603D4395-7D88-4A68-89FC-6A92D63D64B2}");
        /// <summary>
        /// Ramp rate for zone 5.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ5 = new Guid(" {1CFEEA4B-9343-4E1D-A0AF-8502A3859E6D}");
        /// <summary>
        /// Ramp rate for zone 6.
        /// </summary>
        public static Guid ProcedureTemperatureRampRateZ6 = new Guid(" {95934BFB-533B-4407-A826-9962FAA0E0DD}");

        /// <summary>
        /// Equilibration time per zone.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ1 = new Guid(" {F355AA13-25FF-43D2-B148-E974E08E6318}");
        /// <summary>
        /// Equilibration time for zone 2.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ2 = new Guid(" {35BD0AF7-6D4C-49C1-AD74-0348221C255B}");
        /// <summary>
        /// Equilibration time for zone 3.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ3 = new Guid(" {6551B466-D6BF-4675-958A-03E94662BB23}");
        /// <summary>
        /// Equilibration time for zone 4.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ4 = new Guid(" {6E420776-8E6E-42ED-8097-D2A23F297307}");
        /// <summary>
        /// Equilibration time for zone 5.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ5 = new Guid(" {4DDB19F7-F0B0-44F4-97A6-3C111FD8A9DB}");
        /// <summary>
        /// Equilibration time for zone 6.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeZ6 = new Guid(" {FB4B22AB-C127-4B23-A37F-0C3C667183B3}");

        /// <summary>
        /// Equilibration time at the end of each zone.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ1 = new Guid(" {FF63B6F9-75D5-4C6F-BAF5-0F8DDF85C480}");
        /// <summary>
        /// End equilibration for zone 2.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ2 = new Guid(" {9D90B987-C405-4B88-83F3-7D264375D776}");
        /// <summary>
        /// End equilibration for zone 3.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ3 = new Guid(" {CEA46B5F-19A9-4635-9B39-E1FBCB02CAED}");
        /// <summary>
        /// End equilibration for zone 4.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ4 = new Guid(" {89261F40-E10A-4FC9-9324-1C511BB0CBC5}");
        /// <summary>
        /// End equilibration for zone 5.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ5 = new Guid(" {DD0F38FB-FE05-4A48-9493-CFFB96859ED3}");
        /// <summary>
        /// End equilibration for zone 6.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ6 = new Guid(" {1B108CC2-3B0D-4AA4-896E-1C70E62111D8}");

        /// <summary>
        /// Inherit-temperature flag per zone.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ1 = new Guid(" {4947B936-9AFB-4ED1-8A42-1245E85B1457}");
        /// <summary>
        /// Inherit flag for zone 2.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ2 = new Guid(" {54FC7F83-16EA-4ACF-9E2E-C5C78EDC88CD}");
        /// <summary>
        /// Inherit flag for zone 3.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ3 = new Guid(" {65B79FBD-AAA7-4E13-ACF2-8448FE894FFF}");
        /// <summary>
        /// Inherit flag for zone 4.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ4 = new Guid(" {D26DB909-D26E-4F0D-AB76-4BC58AC6A8A6}");
        /// <summary>
        /// Inherit flag for zone 5.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ5 = new Guid(" {DB9E49CA-344B-4B1B-A1CB-E9F2D1B6626C}");
        /// <summary>
        /// Inherit flag for zone 6.
        /// </summary>
        public static Guid ProcedureInheritTemperatureZ6 = new Guid(" {503DFD65-F1D2-4063-9DDF-2B9A7D6E9DDE}");

        /// <summary>
        /// Temperature steps per zone.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ1 = new Guid(" {467987FD-57ED-4037-841E-A4AED9F28984}");
        /// <summary>
        /// Steps for zone 2.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ2 = new Guid(" {75021015-9208-4F3A-B5D1-32E88933E508}");
        /// <summary>
        /// Steps for zone 3.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ3 = new Guid(" {C36762EA-E3A8-4A5E-AE2B-8F5508D4BA18}");
        /// <summary>
        /// Steps for zone 4.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ4 = new Guid(" {FDD57BEC-68FA-4F1D-A4AC-2FC45CEFB11C}");
        /// <summary>
        /// Steps for zone 5.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ5 = new Guid(" {BEBE7387-CE7D-4C46-ABE5-1DDDD546B5E6}");
        /// <summary>
        /// Steps for zone 6.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ6 = new Guid(" {1F83DCF7-1638-400C-9AA1-55C707AFD6E6}");

        //DMA control parameter

        /// <summary>
        /// Defines whether to show humidity in EXT temperature panel
        /// </summary>
        public static Guid ProcedureShowHumidity = new Guid(" 1F963743-B367-45B5-B1C7-02A98EDACAA0");

        /// <summary>
        /// Define whether the osciallation control mode for DMA is
        /// displacement or force.
        /// </summary>
        public static Guid DMAOscillationControlMode = new Guid(" {31B9C1C3-7C05-43A5-BA73-897A2B156089}");

        /// <summary>
        /// Accuracy of the  InIsoTemp, InIsoStress, InDynamicTemp methods: The defintion of 'complete'.
        /// </summary>
        public static Guid DMAStressStrainAccuracy = new Guid(" {D5DBB991-052D-4D5B-8182-13719ED7D014}");

        /// <summary>
        /// Accuracy of the  InIsoTemp, InIsoStress, InDynamicTemp methods: Collect data on stable, or continually?
        /// </summary>
        public static Guid DMACollectWhenStable = new Guid(" {373CE7D5-FDC7-4D2E-B3D1-D8DE85B30938}");

        /// <summary>
        /// DMA bearing gas.
        /// </summary>
        public static Guid DMABearingGas = new Guid(" {BDE59D8E-06B2-4976-A817-16FC267CB204}");

        /// <summary>
        /// Pre-run nulling for DMA : Whether it is desired to zero the force and displacement
        /// (hence shifting all values so that 0.0 is the minimum absolute value) at the beginning
        /// of the test.
        /// </summary>
        public static Guid ProcedureZeroDispAtStart = new Guid(" {7C839306-CBC9-4C1F-9E7A-2C585F3B502F}");

        /// <summary>
        /// Pre-run nulling for DMA: This is the time to allow between the nulling and
        /// the first measurement for the sample to re-equilibrate.
        /// </summary>
        public static Guid ProcedureMeasureAgainAfterEquil = new Guid(" {3D2DCE49-59EB-4FF7-8D6B-27FF070D1C42}");

        /// <summary>
        /// Pre-run nulling for DMA: Last reference displacement offset set to zero the axial displacement.
        /// </summary>
        public static Guid ReferenceDisplacementOffset = new Guid(" 9483A360-69F1-4B5F-A5AF-2B3215510F66");

        /// <summary>
        /// Pre-run nulling for DMA : Displacement offset from the last pre-run nulling.
        /// </summary> 
        public static Guid MeasAgainOffset = new Guid(" C6789F1C-8BD8-4CE8-A9F3-33F5032E43E9");

        /// <summary>
        /// Pre-run nulling for DMA: Last reference force offset to zero the axial force.
        /// </summary>
        public static Guid ReferenceForceOffset = new Guid(" 0B07193F-E78B-4670-BA9B-55545C2FC833");

        /// <summary>
        /// Pre-run nulling for DMA: Last reference force direction, either 'tensile' or 'compressive'.
        /// </summary>
        public static Guid ReferencePreloadDirection = new Guid(" C262A8B0-56AC-4BE6-A273-4ADDEDCF508F");

        /// <summary>
        /// ID for procedure Sample On/OFF
        /// </summary>
        public static Guid ProcedureSampleOn = new Guid(" 18E05968-F1BE-4DA2-90DE-B25BAD427D74");

        /// <summary>
        /// ID for procedure temperature soak on/off.
        /// </summary>
        public static Guid ProcedureTempSoakOn = new Guid(" 5A7459F4-B1C3-44A3-8B2A-270813F21A0A");

        /// <summary>
        /// ID for procedure temperature equilibration, whether
        /// we are on time or force domain.
        /// </summary>
        public static Guid ProcedureTempEqType = new Guid(" C8B395C5-C63D-48CE-8B9C-A3BFEE2972EA");

        /// <summary>
        /// ID AxialForce for procedure control DMA stress step.
        /// </summary>
        public static Guid ProcedureAxialForce = new Guid(" AB657620-A51A-4DB4-8EAB-134467F89437");

        /// <summary>
        /// ID axial stress for procedure control DMA stress step.
        /// </summary>
        public static Guid ProcedureAxialStress = new Guid(" 48AEDE16-C364-4C8D-9B30-A5A4C9491D9B");

        /// <summary>
        /// ID axial stress increment for procedure control DMA stress step.
        /// </summary>
        public static Guid ProcedureAxialForceIncrement = new Guid(" A0C186C6-1074-408D-8E80-A7FCEFC7DC54");

        /// <summary>
        /// ID axial stress increment for procedure control DMA stress step.
        /// </summary>
        public static Guid ProcedureAxialStressIncrement = new Guid(" 8371F9F3-D1BC-46A0-A69D-BCCF70E0B6D8");

        /// <summary>
        /// This ID indicates whether to go back to the original axial force the test began with (SetPt)
        /// or to go back to the axial force that the sample began with (Increment)
        /// </summary>                
        public static Guid ProcedureAutoTensionType = new Guid(" C4318900-79C0-4E5F-B6FF-5DE3301992B1");

        /// <summary>
        /// This ID is whether autotension should use the current axial force to restore, or the axial force entered by the operator
        /// </summary>
        public static Guid ProcedureSetOrIncrement = new Guid(" EEAC9E00-7BC4-4071-B2DE-17F69A7CBC63");

        /// <summary>
        /// ID data storage procedure parameter ON/OFF.
        /// </summary>
        public static Guid ProcedureDataStorageOn = new Guid(" 45320094-7A8C-4207-99C8-6ED3E6E4A402");

        /// <summary>
        /// ID Humidity Incremet DMA panel step.
        /// </summary>
        public static Guid ProcedureHumidityIncrement = new Guid(" 225CC88E-DF90-4A46-A78D-809F200CD5AA");

        /// <summary>
        /// ID wait for humidity parameter in DMA panel step
        /// </summary>
        public static Guid ProcedureWaitForHumidity = new Guid(" 9E0CA8FD-3FEB-49A2-A482-13BC2F2A7FC6");

        /// <summary>
        /// ID method delay in DMA panel step.
        /// </summary>
        public static Guid ProcedureDMAEventMode = new Guid(" A74006FC-D5A3-49F9-B41B-4CEF84A46B91");

        /// <summary>
        /// ID method delay time in  EXT panel.
        /// </summary>
        public static Guid ProcedureEventDelayTime = new Guid(" 9135179E-63B6-42A1-B44F-BAE001983D06");

        /// <summary>
        /// ID method event time in DMA panel methods.
        /// </summary>
        public static Guid ProcedureEventTime = new Guid(" 4F92D24A-61E7-4E3C-94E8-9ECCE517D235");

        /// <summary>
        /// ID procedure manage motor override PID.
        /// </summary>
        public static Guid ProcedureOverridePID = new Guid(" D6044E45-377C-491D-9FBF-8D54C9B7A4CA");

        /// <summary>
        /// ID procedure manage motor PID proportional.
        /// </summary>
        public static Guid ProcedurePidPTerm = new Guid(" 72A6A708-0EB6-427B-86B4-3073FD058247");

        /// <summary>
        /// ID procedure manage motor PID Integral.
        /// </summary>
        public static Guid ProcedurePidITerm = new Guid(" 1C45CE73-DE1A-4AA1-9B09-DB94D02A289C");

        /// <summary>
        /// ID procedure manage motor PID derivative.
        /// </summary>
        public static Guid ProcedurePidDTerm = new Guid(" 47CFDB37-FB73-4573-A40F-63ADC03664CE");

        /// <summary>
        /// ID procedure manage motor conductance-only exponential factor.
        /// </summary>
        public static Guid ProcedureCondMode = new Guid(" 2C5A352F-BB02-4BF4-B08E-AF9673EF98C8");

        /// <summary>
        /// ID procedure tenth seconds per sample for Acq zero time.
        /// </summary>
        public static Guid ProcedureTenthsSecondsPerSample = new Guid(" B7A08F15-B941-4EDA-98F4-8737E9B5A686");

        /// <summary>
        /// ID procedure jump time to steady state.
        /// </summary>
        public static Guid ProcedureJumpTime = new Guid(" 258753C5-A93D-4BA5-A1EB-F38336025E4E");

        /// <summary>
        /// This id lets the user monitor whether sample  was in force or displ. mode
        /// during testing, this is not controlled by a user, but monitored, 0 disp,
        /// 1, force.
        /// </summary>
        public static Guid StatusStatMode = new Guid(" 034F32A9-F9D9-4514-81D5-BB1582E2F5C1");

        /// <summary>
        /// This id is the shaded legend that appears on the plot page for DMA,
        /// it is actually a frame of the plot page, and it holds the current
        /// sample information.
        /// </summary>
        public static Guid GraphLegendDMASampleSize = new Guid(" c7f8d39e-52aa-4704-8ea6-b45d3c642d95");

        /// <summary>
        /// This id is a proram wide used (intended, currently just DMA) temperature 
        /// constant, rather than using env handler, TC, or anything else.
        /// </summary>
        public static Guid TempOptParameter = new Guid(" 63fb123e-27ac-4c72-8c2b-af0c040e7033");

        /// <summary>
        /// This id holds the  value that represdents the  linked temp system, ou tof The "env handler" currently.
        /// </summary>
        public static Guid EnvSystemID = new Guid(" 2f1f32be-93ff-4843-93f9-734dee9ac82a");

        /// <summary>
        /// This id holds a value for params. during dma testing of collect when stable 
        /// or continuously.
        /// </summary>
        public static Guid DMACollectOnlyWhenStable = new Guid(" F0DF31F5-7A81-40C0-A278-97F819DEFCC1");

        /// <summary>
        /// DMA temperature spline mode.
        /// </summary>
        public static Guid DMATempSplineMode = new Guid(" eb5f4514-2514-465b-ba34-7f352d23f425");

        /// <summary>
        /// Used for Consolidated Tart-DMA.
        /// </summary>
        public static Guid ProcedureEquilEnabled = new Guid(" 1F925A34-47DF-4D2E-9574-7BD677E6B5AA");
        /// <summary>
        /// Equilibration displacement rate. It belongs to the consolidated group.
        /// </summary>
        public static Guid ProcedureEquilDisplRate = new Guid(" F78BB32F-9E2C-49D6-8A6D-7E0470E3FF66");
        /// <summary>
        /// Equilibration force rate.
        /// </summary>
        public static Guid ProcedureEquilForceRate = new Guid(" B29268A8-C4E9-4639-B9A1-01DAAD2F7726");
        /// <summary>
        /// Strain type.
        /// </summary>
        public static Guid ProcedureStrainType = new Guid(" C925BA39-F39C-4EF0-8472-32F1074C66CC");
        /// <summary>
        /// Temperature ramp time type.
        /// </summary>
        public static Guid ProcedureTemperatureRampTimeType = new Guid(" C26650A6-F393-41AB-B045-01BE74B5419D");
        /// <summary>
        /// Delay before the temperature ramp.
        /// </summary>
        public static Guid ProcedureDelayTemperatureRamp = new Guid(" {F72026A3-4AE0-430B-952F-6622E0D1E6D7}");
        /// <summary>
        /// Oscillation sampling-rate type.
        /// </summary>
        public static Guid ProcedureOscillationSamplingRateType = new Guid(" 37BCF1CE-AD59-42FC-8B04-0DCA6E457C4E");

        /// <summary>
        /// Number of temperatures.
        /// </summary>
        public static Guid ProcedureNumberOfTemperatures = new Guid(" AEECF169-BEF4-4396-80A0-D49604DF0914");
        /// <summary>
        /// Temperature increment type.
        /// </summary>
        public static Guid ProcedureTemperatureIncrementType = new Guid(" 5003A53B-395D-4A1D-A49A-F1C061AF8BD8");
        /// <summary>
        /// Controlled variable for axial oscillation. The axial displacement, strain and
        /// strain-percent keys that follow each come as start, increment, discrete and end entries.
        /// </summary>
        public static Guid ProcedureOscillationAxialControlledVariable = new Guid(" {E6A86781-AC83-4A3F-AA6F-9A24AB4E2774}");
        /// <summary>
        /// Start axial displacement.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialDisplacement = new Guid(" {D2C1E7BC-8051-42E8-85BA-13C53D660848}");
        /// <summary>
        /// Axial displacement increment.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialDisplacementIncrement = new Guid(" {64667055-8BEE-4313-8248-C682863C6F96}");
        /// <summary>
        /// Discrete axial displacements.
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryAxialDisplacements = new Guid(" {F5B8F16B-5903-4C20-BE65-12535DB496C2}");
        /// <summary>
        /// Discrete axial strains.
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryAxialStrains = new Guid(" {B38550F8-9A65-4A18-9358-744AA74AFF19}");
        /// <summary>
        /// Discrete axial strain percents.
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryAxialStrainPercents = new Guid(" {93EA938E-6F25-489F-96A4-6BADCDDC3952}");
        /// <summary>
        /// Axial strain increment.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialStrainIncrement = new Guid(" {313F018C-18C3-4FE1-A059-03836E10177C}");
        /// <summary>
        /// Axial strain percent increment.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialStrainPercentIncrement = new Guid(" {0483339A-3574-4E00-9199-7FEC1840CD07}");
        /// <summary>
        /// Start axial strain.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialStrain = new Guid(" {C322D32C-33C4-4DE3-BBA3-A3895D096073}");
        /// <summary>
        /// Start axial strain percent.
        /// </summary>
        public static Guid ProcedureOscillatoryAxialStrainPercent = new Guid(" {0ED0A046-3268-4B55-9231-ABC5E21D8B51}");
        /// <summary>
        /// End axial displacement.
        /// </summary>
        public static Guid ProcedureEndOscillatoryAxialDisplacement = new Guid(" {A4130942-B2F3-4A22-B425-48D4F059F450}");
        /// <summary>
        /// End axial strain.
        /// </summary>
        public static Guid ProcedureEndOscillatoryAxialStrain = new Guid(" {EFF1C2A7-3517-498C-801D-439A93C74B2A}");
        /// <summary>
        /// End axial strain percent.
        /// </summary>
        public static Guid ProcedureEndOscillatoryAxialStrainPercent = new Guid(" {23B4DE02-E379-4116-88FA-601C498C3278}");
        /// <summary>
        /// Estimated step time.
        /// </summary>
        public static Guid ProcedureStepTimeEstimate = new Guid(" 33143843-7A2A-4772-BDA4-4542911B43FB");
        /// <summary>
        /// Estimated step point count.
        /// </summary>
        public static Guid ProcedureStepPointEstimate = new Guid(" EEAD4C14-26FA-4140-B6D1-40FE29896824");
        /// <summary>
        /// Controlled strain variable.
        /// </summary>
        public static Guid ProcedureControlledStrainVariable = new Guid(" 5677B840-BA59-49C8-8456-5838B71DFB08");
        /// <summary>
        /// Controlled stress variable.
        /// </summary>
        public static Guid ProcedureControlledStressVariable = new Guid(" 7804D51D-770A-4643-B1C1-97ABEC3F345C");
        /// <summary>
        /// Screw type of the film clamp.
        /// </summary>
        public static Guid FilmClampScrewType = new Guid(" 683A280A-12A6-4411-A91E-B48BBB764507");
        /// <summary>
        /// Axial displacement.
        /// </summary>
        public static Guid ProcedureAxialDisplacement = new Guid(" 08C3DD60-95EF-4977-96A5-A7181937508C");

        /// <summary>
        /// Carries the number 17, which InfoVerG3Power17 also carries, but under a different key.
        /// The number alone does not identify a single entry.
        /// </summary>
        public static Guid InfoVerSpare17 = new Guid(" cf01ed38-2ba3-4896-9fd3-0caaaecc8484");

        /// <summary>
        /// The spline tables each split into frequency, magnitude, phase and derivative keys. The
        /// normal-force set has no magnitude entries.
        /// </summary>
        public static Guid SPSplineTblFreq = new Guid(" a7b90206-fa9c-4aa4-b288-0ca171dc407a");
        /// <summary>
        /// Spline magnitude.
        /// </summary>
        public static Guid SPSplineTblMag = new Guid(" 6dc24b9b-ffa7-49a7-b979-9100f0bd2559");
        /// <summary>
        /// Derivative of the spline magnitude.
        /// </summary>
        public static Guid SPSplineTblMagDeriv = new Guid(" 47ac3321-f117-4f90-9760-26c55b449ee1");
        /// <summary>
        /// Spline phase.
        /// </summary>
        public static Guid SPSplineTblPhase = new Guid(" a890486e-c81a-49c4-90b7-ed3083f10ad9");
        /// <summary>
        /// Derivative of the spline phase.
        /// </summary>
        public static Guid SPSplineTblPhaseDeriv = new Guid(" 81e57d3f-4400-4f29-994f-08696907b621");
        /// <summary>
        /// Normal spline frequency.
        /// </summary>
        public static Guid SPSplNrmTblFreq = new Guid(" 601b9fc6-f2ef-42c9-9e15-7f73b0d6d882");
        /// <summary>
        /// Normal spline phase.
        /// </summary>
        public static Guid SPSplNrmTblPhase = new Guid(" 4bf6dc4f-c262-4bf1-8492-e1fed017c41d");
        /// <summary>
        /// Derivative of the normal spline phase.
        /// </summary>
        public static Guid SPSplNrmTblPhaseDeriv = new Guid(" da3394d3-d8a3-46a9-bc00-0eaa94d79611");
    }
}
