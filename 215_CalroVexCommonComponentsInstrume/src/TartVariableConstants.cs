/*
 * Supplies hundreds of fixed Guid identifiers as public static fields of one class, plus a nested
 * enum that numbers two frequency units. Nothing here reads or writes any variable. The class only
 * holds identifiers, grouped by name into families such as procedure settings, control commands,
 * card versions, measured data channels, harmonic tables and per-procedure termination lists. Each
 * field is built by parsing a string with the Guid(string) constructor during static
 * initialization, which the runtime finishes before any field is first read. The protected
 * constructor keeps outside code from creating instances, so callers reach every member through
 * the class name.
 */
using System;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// This class contains the GUID-related constants for the Ares-G2 script.
	/// </summary>
	public class TartVariableConstants
	{
		/// <summary>
		/// Because this constructor is protected and not private, a derived class can still be
		/// declared and constructed. Every other member is static, so an instance carries no state
		/// of its own, and a derived type reaches the identifiers through the inherited static
		/// members.
		/// </summary>
		protected TartVariableConstants()
		{
		}

		/// <summary>
		/// Unit index of the frequency variable: 0 hertz, 1 radians per second.
		/// </summary>
		public enum IndexFrequency
		{
			/// <summary>
			/// The values are written out, not left implicit, so an integer stored elsewhere keeps
			/// its meaning even if members are added or reordered. Casting an out-of-range integer
			/// to this enum does not fail, so a reader can receive a value that matches neither
			/// member and has to check for that itself.
			/// </summary>
			Hertz = 0,
			/// <summary>
			/// Converting between the two units multiplies or divides by 2π. For example, 1 hertz
			/// corresponds to about 6.283 radians per second, and 10 rad/s to about 1.592 Hz. The
			/// enum only labels which unit applies, and no conversion happens anywhere in this
			/// class.
			/// </summary>
			RadiansPerSecond = 1
		}

		/// <summary>
		/// Parameter GUIDs
		/// </summary>
		public static Guid ScriptVersionId= new Guid(" 761d4cbc-85aa-4cf6-8482-e2874db8a9f9");

        /// <summary>
        /// Ramp EOT Temp Command for Temperature Action
        /// </summary>
        public static Guid EOTTemperatureCmd = new Guid(" 6f1a3cc3-c72c-4211-95c0-00d8607ee4de");  // int (boolean enum)

        /// <summary>
        /// Set if motor was locked at the end of a test
        /// </summary>
        public static Guid EOTMotorLockState= new Guid(" a37c8916-c960-4a78-81b9-d441078a8bae");  // int (boolean enum)

        /// <summary>
        /// Last choice selected by the user
        /// </summary>
        public static Guid ControlEndOfTestActionSelection = new Guid(" 879a9673-9507-4a5e-9efb-47271377531c");

        /// <summary>
        /// Set Gas Source valve for Temperature Action
        /// </summary>
        public static Guid EOTGasSourceCmd = new Guid(" d2025fa1-f356-44ad-be11-6fdf97d1bcb2");   // int (boolean enum)

        /// <summary>
        /// Set Microwave temp for Temperature Action
        /// </summary>
        public static Guid EOTTempActionCmd = new Guid(" 62699aa2-65a3-4f23-b1d5-1d4fe49c2d0a");   // int 

        /// <summary>
        /// Set On/Off for Transducer for EOT Action
        /// </summary>
        public static Guid EOTXducerCmd = new Guid(" ad691637-d607-44f4-923b-5917648f971f");  // int (boolean enum)
        /// <summary>
        /// Set On/Off for Axial Transducer for EOT Action
        /// </summary>
        public static Guid EOTRSAXducerCmd = new Guid(" 37d8577b-209f-4973-8b3f-53d269cd009e");  // int (boolean enum)

        /// <summary>
        /// Set Transducer Mode Enabled or Standby for EOT Action
        /// </summary>
        public static Guid EOTXducerMode = new Guid(" 8b918a7b-0657-41aa-9316-711c5ad4f619");   // int (boolean enum)

        /// <summary>
        /// When on, motor opticalDecoder will be locked (i.e. prevented from turning) when idle
        /// </summary>
        public static Guid MotorLockToggle = new Guid(" 252cb1d2-9f18-4616-89ab-e9537cdde3ba");

        /// <summary>
        /// When "on", Axial N1/N2 controls use new SteadyModeTorqueOrRate mode
        /// </summary>
        public static Guid SteadyModeToggle = new Guid(" c38566b4-69a1-48fd-9936-f0d7f94d7cf8");

        /// <summary>
        /// Bit flag that says which Transducer needs "zero" applied to (Bit 0 is Torque; Bit 1 is Normal)
        /// </summary>
        public static Guid TransducerTareBits = new Guid(" 574d737f-65e3-4240-a63a-f59c5cd17218");

        /// <summary>
        /// Command to control Transducer Torque Mode
        /// </summary>
        public static Guid CntrlXducerTqModeCmd = new Guid(" 9378e5a7-a849-406f-8f14-e47a72cd2ee7");

        /// <summary>
        /// Command to control Transducer Normal Force Mode
        /// </summary>
        public static Guid CntrlXducerNormalModeCmd = new Guid(" 6366a067-4ba4-4733-ae91-7a58945d450d");

        /// <summary>
        /// Transducer Torque Mode (0 = OFF; 1 = STANDBY; 2 = ON)
        /// </summary>
        public static Guid CntrlXducerTqMode = new Guid(" 91a11b6c-2cdd-44c5-a0c8-b62361f694e9");

        /// <summary>
        /// Transducer Normal Force Mode (0 = OFF; 1 = STANDBY; 2 = ON)
        /// </summary>
        public static Guid CntrlXducerNormalMode = new Guid(" 8019632b-a080-48e5-8d43-7eaa5191c35d");

        /// <summary>
        /// These two fields, like most strings in this class, start with a space. The Guid parser
        /// trims surrounding white space and ignores letter case in the hex digits, so neither the
        /// space nor the case changes the value. The Up and Dn fields form a pair, and each must
        /// stay distinct from the other and from every other field here.
        /// </summary>
        public static Guid TempControlLN2UpTemp = new Guid(" 4fb2dec5-1bd9-422a-a20d-29d1ac5a7535");
        /// <summary>
        /// If any string in this class failed to parse, the Guid constructor would throw
        /// FormatException during static initialization. The runtime reports that as
        /// TypeInitializationException on the first access to any field. The class then stays
        /// unusable for the rest of the application domain, so one malformed string breaks every
        /// identifier, not just its own.
        /// </summary>
        public static Guid TempControlLN2DnTemp = new Guid(" aa7f5b30-c4ae-4b23-a2c1-a40f7a902db3");

        /// <summary>
        /// Sample temp must be this close to Setpoint when equlibration is "Setpoint" type
        /// </summary>
        public static Guid TempEqWindow= new Guid(" 28219673-c307-4326-bc3d-6afdb4c0a592");  // double

        /// <summary>
        /// Amount that probe will pull off zero after Gap Zero
        /// </summary>
        public static Guid GapZeroSetback = new Guid(" b095840a-82f3-4d15-b0bd-91283d15b03f");  // double

        /// <summary>
        /// Maximum force to end position to in GPIB "gotopos" command
        /// </summary>
        public static Guid GapMaxForceGoToPos = new Guid(" e04b804c-c5f0-4b81-bd27-753e2ce635b1");  // double

        /// <summary>
        /// Like the Gap fields above it, this is a plain static field and not readonly. An
        /// assignment anywhere in the program would change the identifier seen by every later
        /// reader. Because Guid is a value type, code that copied the value earlier keeps the old
        /// one, and the two would then disagree.
        /// </summary>
        public static Guid GapUseDefaults = new Guid(" 8d32d994-490d-4c0d-aa78-c543c1558fae");  // int (boolean enum)

		/// <summary>
		/// Six ProcedureCreep identifiers: three for pre-test gain, phase and mode, and three for a
		/// file path, a save path and file contents. Each is only an identifier; this class stores
		/// no path string and no file text.
		/// </summary>
		public static Guid ProcedureCreepPreTestGain= new Guid(" c349be96-ac3e-4b52-b5e2-671d27ce5052");
		public static Guid ProcedureCreepPreTestPhase= new Guid(" d91b00f1-d66f-480f-b586-31e21f344225");
		public static Guid ProcedureCreepPreTestMode= new Guid(" a60f67eb-7d78-4e26-8b73-8d660e83428b");
		public static Guid ProcedureCreepFilePath= new Guid(" 35de9e83-c9e5-41d9-b0ae-75f496285e0b");
		public static Guid ProcedureCreepFileSavePath= new Guid(" 67a2cd2d-9ae4-4649-927f-257f77a4f9ad");
		public static Guid ProcedureCreepFileContents= new Guid(" 714d373d-0528-4242-89b9-0d7224b2a1f6");
        /// <summary>
        /// Callers bind to these field names at compile time and to the parsed values at run time.
        /// Renaming a field breaks the first, and editing its string breaks anything that matched
        /// on the old value. The two kinds of change are independent, and both affect every user of
        /// the class.
        /// </summary>
        public static Guid ProcedureMotPid1in = new Guid(" 4fb2dec5-1bd9-433a-a20d-29d1ac5a7535");
        public static Guid ProcedureMotPid1kn = new Guid(" 9e5f7675-1052-4e17-95cd-7fe26139ce9c");
        public static Guid ProcedureGeomStiffness = new Guid(" c7a839f0-ae27-47e7-8392-3ee2195efdb5");
        public static Guid ProcedureMotorPIDSet = new Guid(" 3220e337-65cd-4906-8412-aa5a51deda04");
        public static Guid ProcedureCreepTqFilter = new Guid(" f58750ba-4bce-4b04-a686-b2aa294439c0");
        /// <summary>
        /// With no explicit static constructor, the runtime may initialize these fields at any
        /// point before the first field access rather than at a fixed moment. No field's value
        /// depends on another field, so this timing and the declaration order cannot change any
        /// value.
        /// </summary>
        public static Guid ToolExpansionCalc = new Guid(" 9a4f367b-045b-4a66-870d-a59329723242");

        /// <summary>
        /// Five ProcedureAT identifiers. Guid is a value type compared by content, so two fields
        /// whose strings hold the same digits in different styles would be equal. They could not be
        /// told apart as dictionary keys, which is why every added field needs a freshly generated
        /// value.
        /// </summary>
        public static Guid ProcedureATProgExtAlpha = new Guid(" 606006d8-90ad-4ccb-a58e-ed738b6ccdfb");
        public static Guid ProcedureATModComp = new Guid(" ad153afc-be48-4610-a438-66c0de3db2eb");
        public static Guid ProcedureATStiffnessComp = new Guid(" f1824e9c-1a32-4ffb-b3cb-a7ac484935e0");
        public static Guid ProcedureATMaintain = new Guid(" 0d470bdf-3601-4275-8980-5d78c956d4c7");
        public static Guid ProcedureATExponent = new Guid(" 8d29e3a7-d96b-40bb-bc06-2e426cb1e425");

        /// <summary>
        /// Command, tolerance and maximum-count identifiers kept next to each other for one
        /// adjustment. The class keeps them adjacent but links them in no other way, so code that
        /// needs all three has to name each field.
        /// </summary>
        public static Guid ProcedureAdjStrainCmd = new Guid(" 7e039e20-6e35-4f54-a9db-ca0b372fe980");
        public static Guid ProcedureAdjStrainTol = new Guid(" 73a9a284-66d5-4591-831e-562603e01cfc");
        public static Guid ProcedureAdjStrainMaxCnt = new Guid(" d6097892-d527-444f-bdf1-0a953197eb4e");

        /// <summary>
        /// Oscillatory force start, increment, discrete list and end, followed by DMA displacement
        /// mode, motor lock state and motor position, and the no-compliance-correction switch.
        /// </summary>
        public static Guid ProcedureOscillatoryForce = new Guid(" 921b73b6-364c-4463-825b-367ab753e191");
        /// <summary>
        /// Unlike its neighbours, this string is uppercase with no leading space. Parsing ignores
        /// case, and Guid.ToString() writes lowercase hyphenated text, so this field prints in the
        /// same style as the spaced lowercase ones. A search for any of these values in text output
        /// should be case-insensitive.
        /// </summary>
        public static Guid ProcedureOscillatoryForceIncrement = new Guid("077C2F2D-AE56-4545-AD27-67BF7A2B079C");
        public static Guid ProcedureDiscreteOscillatoryForces = new Guid(" 39f66885-097c-4f6d-93d1-03347de5dbbe");
        public static Guid ProcedureEndOscillatoryForce = new Guid(" c3bef5ca-58bd-490d-bcf2-e39e5ed84559");
        public static Guid ProcedureDMADisplMode= new Guid("1EE45818-CB9E-4B11-B5A3-14A1368885C9");
        public static Guid ProcedureDMAMotorLockState = new Guid("EEF9E2A2-63D5-4A4B-B01B-2AB309CB2D19");
        public static Guid ProcedureDMAMotorPosition = new Guid("0E93CB61-A832-46C5-8128-1606A3411961");
        public static Guid ProcedureNoComplianceCorr = new Guid("D25BF71B-4D1C-49C9-A0F7-6AA34E6D63F1");
	
        /// <summary>
        /// This run uses the braced form. The parser accepts braces as well as the bare hyphenated
        /// form and yields the same 128-bit value either way, so braces never distinguish one
        /// identifier from another.
        /// </summary>
        public static Guid ProcedureDMAManageMotorMode = new Guid("{156526C8-99F3-4EB3-ABE3-3EE0055088CC}");
        public static Guid ProcedureDMATweakMotorMode = new Guid("{D3518367-8937-4D91-B7AA-8FEA6F7AB3C8}");
        public static Guid ProcedureDMAMotorMode = new Guid("{15ED38B1-6301-4DEA-9B19-DA1103551CA3}");
        public static Guid ProcedureDMAIterStressMode = new Guid("{7020198D-E83B-4B66-89EB-38A88882EE00}");
        public static Guid ProcedureDMAManageMotorPosn = new Guid("{C725C42E-0671-4029-85E7-3FD00903B5D9}");
        public static Guid ProcedureDMAManageAcqZero = new Guid("{64ACD118-D9E8-46DE-AD22-47FB6818D1B8}");
        public static Guid ProcedureDMAAcqZeroMode= new Guid("{20FC2924-F541-4E91-BDFB-EF5C1B8D5B1F}");
        /// <summary>
        /// CntrlDMAForceDisplay and CntrlDMAAxialForceDisplay are separate identifiers. A caller
        /// choosing between the two displays picks the field itself, because nothing here relates
        /// them.
        /// </summary>
        public static Guid CntrlDMAForceDisplay= new Guid("3945FED3-76D4-4D85-8B71-22706DF96510");
        public static Guid CntrlDMAAxialForceDisplay= new Guid("A75E3A6A-A10D-40CF-9F05-A2A979A3B127");

        /// <summary>
        /// These Procedure-level Normal and Torque transducer-mode identifiers are separate from
        /// the Cntrl-prefixed mode fields declared earlier. The shared words in their names do not
        /// make the values related.
        /// </summary>
        public static Guid ProcedureNormalXducerMode = new Guid(" a9fa1009-1a6f-49d0-b526-0b42a39c01a7");
        public static Guid ProcedureTorqueXducerMode = new Guid(" ee774fed-639f-4e96-9e08-fa8bbab4cd74");

        /// <summary>
        /// Tweak and Manage identifiers for transducer mode, EOT transducer mode, transducer range
        /// and EOT temperature. They are not in any fixed order, and lookups by value never depend
        /// on where a field is declared.
        /// </summary>
        public static Guid ProcedureTweakXducerMode = new Guid(" b296ac32-051a-43df-8694-d2350c364949");
        public static Guid ProcedureTweakEOTXducerMode = new Guid(" f880ebd5-cd01-4ff9-b32c-c423f6aa2461");
        public static Guid ProcedureManageXducerRange = new Guid(" e43a136e-8840-43b0-8c87-45c0f71b02c2");
        public static Guid ProcedureManageEOTTemp = new Guid(" fe093eab-16e7-4f98-9568-5996032a0451");
        public static Guid ProcedureTweakXducerRange = new Guid(" 7ca0e463-ac25-461d-ba79-083f2bd4f307");
        public static Guid ProcedureManageXducerMode = new Guid(" b0969f61-c561-49e3-a79d-89e9eedced85");

        /// <summary>
        /// Material identifiers for the three geometry kinds named: parallel plate, cone plate and
        /// cylinder.
        /// </summary>
        public static Guid AresG2ParallelPlateMaterial = new Guid(" 6cdb1c74-316f-4901-b525-8f1fac07a488");
        public static Guid AresG2ConePlateMaterial = new Guid(" f934a192-a899-4036-b034-417985dac348");
        public static Guid AresG2CylinderMaterial = new Guid(" 4cd61f73-0b6e-47be-b4ec-4b2566e68fec");

        /// <summary>
        /// Sixteen harmonic identifiers numbered 1 to 16. The class exposes them only as separate
        /// fields, with no array or indexer. Code that loops over harmonic n must build its own
        /// table from n to the field, for example n = 3 to ProcedureHarmonic3. A seventeenth
        /// harmonic would need a new field and an update to every such table.
        /// </summary>
        public static Guid ProcedureHarmonic1 = new Guid(" cca7577d-2c11-4d51-98f4-0c2504be00b9");
        public static Guid ProcedureHarmonic2 = new Guid(" d034ee59-9c16-444b-a83b-7996a4bd5f7c");
        public static Guid ProcedureHarmonic3 = new Guid(" 0bfb1a56-754b-4965-9d26-1880181d07f2");
        public static Guid ProcedureHarmonic4 = new Guid(" 61e22e93-ac5c-4fb0-9b75-0d29b45262e2");
        public static Guid ProcedureHarmonic5 = new Guid(" 2036f668-b4fe-4246-bf73-901b3687e8db");
        public static Guid ProcedureHarmonic6 = new Guid(" d92ed89e-906e-441a-971c-8da0ba93ce2e");
        public static Guid ProcedureHarmonic7 = new Guid(" 8e5da72e-3247-4426-b22b-69e1d5816f86");
        public static Guid ProcedureHarmonic8 = new Guid(" 058e9fe3-4b5b-4563-97a3-e941a6f2c8ee");
        public static Guid ProcedureHarmonic9 = new Guid(" 5f5c3403-222e-4292-822c-47f5dd025e90");
        public static Guid ProcedureHarmonic10 = new Guid(" 1cf9bc5e-5639-4b78-93f6-9f354a5c3da7");
        public static Guid ProcedureHarmonic11 = new Guid(" f9a4a174-3730-4793-ba22-3706bee6a115");
        public static Guid ProcedureHarmonic12 = new Guid(" d6732cc6-f504-4bab-b581-0baf1be2fb54");
        public static Guid ProcedureHarmonic13 = new Guid(" ca97ac71-56b7-42d5-a341-c3c759460f8c");
        public static Guid ProcedureHarmonic14 = new Guid(" 9cbd2fcd-1435-4afb-ac68-4e07ff3e927b");
        public static Guid ProcedureHarmonic15 = new Guid(" 0b8e3450-2d91-4a98-9022-4b40678c6bf7");
        public static Guid ProcedureHarmonic16 = new Guid(" e2c2adf5-9f45-4e6d-abe5-d2db86795b4f");

        /// <summary>
        /// This field sits between the harmonic families. The harmonic strain, offset and
        /// strain-percent runs that follow each hold sixteen numbered fields, matching the harmonic
        /// run above.
        /// </summary>
        public static Guid ProcedureArbitraryWaveType = new Guid(" e7b38951-7f71-4515-abab-0c17053ad564");

        /// <summary>
        /// Strain identifiers for harmonics 1 to 16. Like the run above, they are individual
        /// fields, so the number in each name is the only link between, say,
        /// ProcedureHarmonicStrain5 and ProcedureHarmonic5.
        /// </summary>
        public static Guid ProcedureHarmonicStrain1 = new Guid(" 5e39d200-cf1e-4f69-acb9-73dec302512c");
        public static Guid ProcedureHarmonicStrain2 = new Guid(" 621eec2d-be12-4a6b-8183-be807657a6b3");
        public static Guid ProcedureHarmonicStrain3 = new Guid(" ce12578e-e1d5-4edb-9379-53e178b93b39");
        public static Guid ProcedureHarmonicStrain4 = new Guid(" c852e124-c944-4550-9dd4-a18679bcd8af");
        public static Guid ProcedureHarmonicStrain5 = new Guid(" 718a8478-50d3-4e0f-98e2-30b17e830c6a");
        public static Guid ProcedureHarmonicStrain6 = new Guid(" 969e942f-38e4-4762-8619-a34d70e77e06");
        public static Guid ProcedureHarmonicStrain7 = new Guid(" 4748d85a-f62e-48bc-b7ba-e270099122ef");
        public static Guid ProcedureHarmonicStrain8 = new Guid(" 60ccdb12-90e7-47df-b480-41aeab29a3da");
        public static Guid ProcedureHarmonicStrain9 = new Guid(" dc6059f1-3eea-402b-9ad3-c7cd875ee82e");
        public static Guid ProcedureHarmonicStrain10 = new Guid(" 9a2abb9d-68fb-4084-8a8c-259badfc3712");
        public static Guid ProcedureHarmonicStrain11 = new Guid(" 0616e706-3e23-4011-a38b-b99eb5cfd364");
        public static Guid ProcedureHarmonicStrain12 = new Guid(" b3324d39-f01f-439a-ab41-fbf53b404614");
        public static Guid ProcedureHarmonicStrain13 = new Guid(" 874864c5-9b40-4ced-abca-ee3c697a40ff");
        public static Guid ProcedureHarmonicStrain14 = new Guid(" 0915b54f-f871-49d9-b13a-3b84770744f4");
        public static Guid ProcedureHarmonicStrain15 = new Guid(" 8ba7f3e1-9487-4715-8ccb-038261020c4c");
        public static Guid ProcedureHarmonicStrain16 = new Guid(" af50b17f-66cf-4a0f-bb59-84e682da22af");

        /// <summary>
        /// Sixteen offset identifiers, numbered to match the harmonic and harmonic-strain runs. The
        /// numbering starts at 1, so a caller that indexes from zero must add one when choosing a
        /// field: index 0 maps to ProcedureHarmonicOffset1, and index 15 to
        /// ProcedureHarmonicOffset16.
        /// </summary>
        public static Guid ProcedureHarmonicOffset1 = new Guid(" a1c57f52-d741-45f5-894b-feab45cf46d4");
        public static Guid ProcedureHarmonicOffset2 = new Guid(" f7981bd6-95cb-4900-8d7b-730bb5a28a6b");
        public static Guid ProcedureHarmonicOffset3 = new Guid(" d2204a9d-e79e-4f79-8183-20534a513bf0");
        public static Guid ProcedureHarmonicOffset4 = new Guid(" a06b01db-023e-4373-9051-6f7814017212");
        public static Guid ProcedureHarmonicOffset5 = new Guid(" 06aeccff-2451-4356-ab6c-6ca6c2f03b07");
        public static Guid ProcedureHarmonicOffset6 = new Guid(" 63179ada-cb67-4486-9efa-aa957a690cc0");
        public static Guid ProcedureHarmonicOffset7 = new Guid(" 4808f697-d5c8-4ecf-992b-052352059e75");
        public static Guid ProcedureHarmonicOffset8 = new Guid(" f8a6f32d-bc9a-4bb7-a2f2-0cb38983930e");
        public static Guid ProcedureHarmonicOffset9 = new Guid(" 15e2ad6f-c432-488f-afe0-071327fd59ca");
        public static Guid ProcedureHarmonicOffset10 = new Guid(" 941cfff7-9b73-4be9-8938-30fff926778a");
        public static Guid ProcedureHarmonicOffset11 = new Guid(" a50c201c-0d38-4879-b705-3a41cd70e80f");
        public static Guid ProcedureHarmonicOffset12 = new Guid(" ec14c573-573a-4595-b9c5-55c9d6c38fd8");
        public static Guid ProcedureHarmonicOffset13 = new Guid(" 7407479a-6ea8-4155-acf7-dbbe5376fbbb");
        public static Guid ProcedureHarmonicOffset14 = new Guid(" a8236e13-3989-4376-af9f-1ee67605c5d2");
        public static Guid ProcedureHarmonicOffset15 = new Guid(" 5735bf2e-f771-467e-a167-5d8fc356c8c6");
        public static Guid ProcedureHarmonicOffset16 = new Guid(" 62eb9d62-8fff-4b55-bff0-842b7e142ba3");

        /// <summary>
        /// A single maximum for the harmonic strain run, outside the 1-to-16 numbering. It is not
        /// one of the sixteen entries and should not be counted when sizing a per-harmonic table.
        /// </summary>
        public static Guid ProcedureHarmonicStrainMax = new Guid(" dc6059f1-3eea-402b-9ad3-c7cd875ee82f");

        /// <summary>
        /// Percent counterparts of the sixteen harmonic strains, numbered the same way. A table
        /// that covers both absolute and percent strain per harmonic therefore needs thirty-two
        /// entries.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent1 = new Guid(" 4706870a-336e-4aa1-9e52-9c1f7acdadad");
        public static Guid ProcedureHarmonicStrainPercent2 = new Guid(" e992bf9e-d9da-4b05-be66-4fdc09c24035");
        public static Guid ProcedureHarmonicStrainPercent3 = new Guid(" 8d08ea3d-4624-4b9c-8c49-0cb699b22399");
        public static Guid ProcedureHarmonicStrainPercent4 = new Guid(" aec7e77a-36ae-485f-b7d5-e342c1e6d4e0");
        public static Guid ProcedureHarmonicStrainPercent5 = new Guid(" 5ae9d891-234f-41bd-afe9-384cad237f2c");
        public static Guid ProcedureHarmonicStrainPercent6 = new Guid(" 6f4252a5-acd0-4a65-9a16-ff659ecd0896");
        public static Guid ProcedureHarmonicStrainPercent7 = new Guid(" 5ba97f99-f93c-49f2-8a92-c566a26ac38a");
        public static Guid ProcedureHarmonicStrainPercent8 = new Guid(" 3a34237a-46ce-4e9a-8559-8e7c135c6f45");
        public static Guid ProcedureHarmonicStrainPercent9 = new Guid(" 73549d2a-1066-4b75-a2bb-633ae1bf3675");
        public static Guid ProcedureHarmonicStrainPercent10 = new Guid(" d02c9556-4d5f-40ed-8758-da472a66032f");
        public static Guid ProcedureHarmonicStrainPercent11 = new Guid(" b2cb64c6-5582-406a-b9da-ffabe9928605");
        public static Guid ProcedureHarmonicStrainPercent12 = new Guid(" e0437e71-d535-4d9b-abc1-caae2791ad20");
        public static Guid ProcedureHarmonicStrainPercent13 = new Guid(" d25ecb40-6af6-47b5-8142-6e0e3d509b3a");
        public static Guid ProcedureHarmonicStrainPercent14 = new Guid(" 08de8a90-413c-4439-940f-571ca73fd968");
        public static Guid ProcedureHarmonicStrainPercent15 = new Guid(" 4c243c30-0d4f-47c5-b104-23733b619c95");
        public static Guid ProcedureHarmonicStrainPercent16 = new Guid(" b407ee56-5a9e-494d-b602-d9bc5aa7db53");
        /// <summary>
        /// Image-text identifier placed after the percent run but not numbered with it.
        /// </summary>
        public static Guid ProcedureHarmonicStrainImageText = new Guid(" 73549d2a-1066-4b75-a2bb-644ae1bf3675");

        /// <summary>
        /// Two wave-set index identifiers, one for the ArbyWave setup and one for the MultiWave
        /// setup. Neither indexes any collection in this class.
        /// </summary>
        public static Guid ProcedureArbyWaveSetIndex= new Guid(" 37ca3969-b836-4e4d-a80e-2400953a6a89");

        public static Guid ProcedureMultiWaveSetIndex = new Guid(" c526b735-57c1-443f-ad53-577d537ab16c");

        /// <summary>
        /// This stress run is numbered 1 to 9 only, unlike the sixteen-entry strain, offset and
        /// percent runs. A loop over sixteen harmonics must stop at 9 for stress, because only nine
        /// fields exist here and a name such as ProcedureHarmonicStress10 would not compile.
        /// </summary>
        public static Guid ProcedureHarmonicStress1 = new Guid(" 390c0c72-0aca-4e4e-a284-9c66570cc702");
        public static Guid ProcedureHarmonicStress2 = new Guid(" 8140687b-2a9b-4c97-b302-4fac83fa69b6");
        public static Guid ProcedureHarmonicStress3 = new Guid(" 710c171e-23f6-45fc-890b-1994e6fc6fc9");
        public static Guid ProcedureHarmonicStress4 = new Guid(" 1a9e3e50-a8bc-48b4-a7ab-8fe09564f590");
        public static Guid ProcedureHarmonicStress5 = new Guid(" 24f0da0a-194a-40eb-87a5-d62f2062f2fe");
        public static Guid ProcedureHarmonicStress6 = new Guid(" 19c2a60a-04a9-44d8-92e7-6426718a3993");
        public static Guid ProcedureHarmonicStress7 = new Guid(" 31ea839d-3571-4404-b20f-4899e3e7022e");
        public static Guid ProcedureHarmonicStress8 = new Guid(" b9212c81-4474-40ca-8da7-30cb717342b4");
        public static Guid ProcedureHarmonicStress9 = new Guid(" 2cda3ce1-16c4-44c2-911a-e4d5074b753b");

        /// <summary>
        /// Controlled-variable identifier for the alternate oscillation setup. The multiwave
        /// controlled-variable identifier below is a separate value.
        /// </summary>
        public static Guid ProcedureAltOscillationControlledVariable = new Guid(" 606e8232-d7bb-41ea-b7d4-e3a69c5a9ae6");

        public static Guid ProcedureMultiwaveControlledVariable = new Guid(" 0ba17c2a-af04-4e0c-b230-8b224843d227");

        /// <summary>
        /// Filter identifiers for torque, strain, velocity and beta. Their strings differ only in
        /// the last hex digit. When adding a neighbour, compare the full value against all four so
        /// that every identifier in the class stays distinct.
        /// </summary>
        public static Guid ProcedureTorqueFilter = new Guid(" 13f1ae03-c726-4c68-b8d9-883de4a76404");
        public static Guid ProcedureStrainFilter = new Guid(" 13f1ae03-c726-4c68-b8d9-883de4a76405");
        public static Guid ProcedureVelocityFilter = new Guid(" 13f1ae03-c726-4c68-b8d9-883de4a76406");
        public static Guid ProcedureBetaFilter = new Guid(" 13f1ae03-c726-4c68-b8d9-883de4a76407");

        /// <summary>
        /// Torque transducer range
        /// </summary>
        public static Guid ProcedureTransducerRangeSelection= new Guid(" 4937a5e9-fad7-4edc-b263-50f223d56359");
        /// <summary>
        /// RSA counterparts of transducer range selection and EOT transducer range, followed by the
        /// RSA and EOT motor lock states. The RSA, EOT and plain variants are all separate
        /// identifiers, so a caller working on one path has to pick the matching field explicitly.
        /// </summary>
        public static Guid ProcedureRSATransducerRangeSelection= new Guid(" d985ab64-2d31-4235-b524-ea21c37fc625");
        public static Guid ProcedureRSAMotorLockState = new Guid(" 37bfddd9-fa00-478a-869d-27f2c78c8373");
        public static Guid ProcedureEOTTransducerRange = new Guid(" 2d385b37-2b31-4848-883f-70b78e7857ad");
        public static Guid ProcedureRSAEOTTransducerRange = new Guid(" 1ad564c2-e248-4471-9f64-12234dc096f4");
        public static Guid ProcedureEOTMotorLockState = new Guid(" ef88dda1-fce6-4b32-8dc6-7e8949bb1e58");

        /// <summary>
        /// Torque transducer selected.
        /// </summary>
        public static Guid ProcedureTransducerTorqueSelection= new Guid(" 7e696492-e641-4dfc-8983-aef287d2694b");

        /// <summary>
        /// Normal(Axial) transducer selected.
        /// </summary>
        public static Guid ProcedureTransducerNormalSelection = new Guid(" 3745d7d6-9387-4570-b1d1-11fcabb55b77");

        /// <summary>
        /// Uses a filter to better the raw transducer signal
        /// </summary>
        public static Guid ProcedureTorqueFilterSettings= new Guid(" 32bb245e-9c49-47f6-a196-8ab54ffc8972");

        /// <summary>
        /// Automatically adjusts the transducer range to the measured signal.
        /// </summary>
        public static Guid ProcedureTransducerAutoRange= new Guid(" 97844fc9-9928-4428-896f-e8e13c0f2358");
        /// <summary>
        /// Zero-torque, acquisition-zero-time and zero-normal-force identifiers. The zero-torque
        /// string looks much like the auto-range string above, but the two still parse to different
        /// values, because equality is decided over all 128 bits and never by a shared prefix.
        /// </summary>
        public static Guid ProcedureTransducerZeroTorque = new Guid(" 97844fc9-9728-4428-836f-e8e13c0f4358");
        public static Guid ProcedureTransducerAcqZeroTime= new Guid(" 2cee89a3-b7f0-4c25-9132-ed7d85719624");
        public static Guid ProcedureTransducerZeroNormalForce= new Guid(" b2c418dc-f122-4344-b40b-0fed280a09b6");

        /// <summary>
        /// Indicates which transducer should be disabled/enabled
        /// </summary>
        public static Guid ProcedureTransducerEnabled= new Guid(" a89d8d21-d8c2-4b71-aab6-c925d6d5b9be");

        /// <summary>
        /// Measurement wait between steps in ms.
        /// </summary>
        public static Guid ProcedureMeasurementDelay= new Guid(" e4a7a9d1-28c5-4ac1-862c-9e32100d6747");

        /// <summary>
        /// NORMAL_FORCE Delay in cycles.
        /// </summary>
        public static Guid ProcedureDelayCycles = new Guid(" aafbd994-d355-4068-88f6-a39e58ea7bb2");

        /// <summary>
        /// Measurement cycles, placed next to the delay-cycles identifier above. Both names speak
        /// of cycles, but they are independent identifiers and nothing here ties their values
        /// together.
        /// </summary>
        public static Guid ProcedureMeasurementCycles = new Guid(" 7b2f5c6a-571a-41f6-ae1e-7605e9e5db2b");

        /// <summary>
        /// NORMAL_FORCE threshold stress level setting.
        /// </summary>
        public static Guid ProcedureClosedLoopStress = new Guid(" fc130438-0a26-4bd4-a118-ecb16daed6b9");

        /// <summary>
        /// NORMAL_FORCE tolerance setting.
        /// </summary>
        public static Guid ProcedureClosedLoopStressTol = new Guid(" 472803cf-c87b-4109-9558-489e8adc6eec");

        /// <summary>
        /// NORMAL_FORCE maximum iteration count.
        /// </summary>
        public static Guid ProcedureClosedLoopStressCnt = new Guid(" d0e28c4a-9015-45eb-b015-a4b959aeaed1");

		/// <summary>
		/// Auto-strain mode identifier, written without a leading space. Like the other unspaced
		/// strings in this class, it parses exactly as a spaced one would.
		/// </summary>
		public static Guid ProcedureAutoStrainMode = new Guid("38983bcf-c718-4716-1111-0da197a6a25a");

		/// <summary>
		/// Auto-stress mode identifier. It is a separate value from the auto-strain and
		/// auto-tension mode fields, even though all three are named as modes.
		/// </summary>
		public static Guid ProcedureAutoStressMode = new Guid("37cd5928-3aa1-48a7-adff-c072d0e1c76f");

        /// <summary>
        /// Delay time in cycles used with CorrelationMode == CORRELATION_MODE_DELAY
        /// </summary>
        public static Guid ProcedureCorrelationDelayCycles= new Guid(" 6049ec49-7a69-4cc4-9072-169e237d96d7");
		/// <summary>
		/// A second delay-cycles identifier in braced uppercase form, separate from
		/// ProcedureCorrelationDelayCycles above. The two are different values, so choosing the
		/// wrong one refers to a different entry.
		/// </summary>
		public static Guid ProcedureCorrelationDelayCyclesFull = new Guid("{06338FAD-54A7-4B3A-8C8E-266A8959E351}");

        /// <summary>
        /// Delay time in seconds used with CorrelationMode == CORRELATION_MODE_TIME
        /// </summary>
        public static Guid ProcedureCorrelationDelayTime= new Guid(" 2d192c8a-038a-4102-826c-de75ff0f29d2");

        /// <summary>
        /// Measurement applied to which channel.
        /// </summary>
        public static Guid ProcedureFrequencyCorrelation= new Guid(" a2eb2f22-b9c1-4837-b790-67b68d6e4b70");

        /// <summary>
        /// Save-creep-file identifier, placed among the correlation fields. Its position carries no
        /// meaning, since nothing in this class enumerates the fields in order.
        /// </summary>
        public static Guid ProcedureSaveCreepFile = new Guid(" a2eb2f22-b9c1-4837-b790-67b68d6e4b88");

        /// <summary>
        /// Automatic stress adjustment enabled/disabled.
        /// </summary>
        public static Guid ProcedureAutoStressEnabled= new Guid(" 06eca32a-69a7-4f75-9014-ed8775297476");

        /// <summary>
        /// Automatic stress adjustment factor.
        /// </summary>
        public static Guid ProcedureStressAdjust= new Guid(" 4d6a31c7-ac2b-4914-9fd8-c8e3e8674abf");

        /// <summary>
        /// Minimum automatic stress level.
        /// </summary>
        public static Guid ProcedureMinStress= new Guid(" 1ab80f81-3ea6-477e-8160-b798ad1bd4ea");

        /// <summary>
        /// Maximum automatic stress level.
        /// </summary>
        public static Guid ProcedureMaxStress= new Guid(" 44d40e8d-c870-4824-8e8c-07ce3515a394");

        /// <summary>
        /// Auxiliary module status setting on/off.
        /// </summary>
        public static Guid ProcedureModulesONOFF= new Guid(" 7bb97f66-3c27-4596-9063-3614c21a25f9");

        /// <summary>
        /// Last choice selected by the user
        /// </summary>
        public static Guid ProcedureEndOfTestActionSelection = new Guid(" 32bb245e-8c49-47f6-a196-8db54ffc8972");

        /// <summary>
        /// Last choice selected by the user
        /// </summary>
        public static Guid ProcedureTemperatureActionSelection = new Guid(" 258a43b9-aeeb-41e9-9303-301aea48f4a7");

        /// <summary>
        /// LN2 proportional fill.
        /// </summary>
		public static Guid ProcedureLN2Fill = new Guid("3572da82-6954-499e-907e-136071267821");

        /// <summary>
        /// from Sample renamed as GCA 
        /// </summary>
        public static Guid ProcedureGCAFill = new Guid("6FE904BE-5466-4ADD-8BD4-66A0ACE9F9C6");

        /// <summary>
        /// Lower moving section mechanical inertia
        /// </summary>
        public static Guid InertiaLower= new Guid(" e3688bae-c98b-421f-bf41-c10eb2dc1b56");

        /// <summary>
        /// Lower test fixture diameter (zero is selected) or type (not zero is selected)
        /// </summary>
        public static Guid GeometryDiameterLower= new Guid(" 7a10cda9-1d6e-4d56-9ae5-c7fc9b7fcdc2");

        /// <summary>
        /// Lower moving section instrument compliance (intercept and slope))
        /// </summary>
        public static Guid InstrumentComplianceLowerAres = new Guid(" 18fe1cc1-7231-4cab-b280-cda1840ec6bf");

        /// <summary>
        /// Lower moving section thermal expansion compensation
        /// </summary>
        public static Guid GapTemperatureCompensationLower= new Guid(" 64635d33-4b7a-42a1-804f-eca2724393bc");

        /// <summary>
        /// Control motor velocity command value.
        /// </summary>
		public static Guid ControlMotorRateCmd = new Guid("2fc55c2c-7533-4d17-9783-2399a55345b0");

        /// <summary>
        /// Control motor amplitude value.
        /// </summary>
		public static Guid ControlMotorAmplitude = new Guid("6f4a2a3b-9431-4c75-9cfc-ec7a5096d69f");

        /// <summary>
        /// Motor position value from CE card.
        /// </summary>
		public static Guid ProcedureRSAMotorPosition= new Guid("6f423e62-d06f-4cd8-bb48-1aa0d606982d");

        /// <summary>
        /// Control motor velocity value.
        /// </summary>
		public static Guid ControlMotorVelocity = new Guid("f56a628e-7b7e-4c10-8a0c-099bc8cdebf3");

        /// <summary>
        /// Control motor angle value.
        /// </summary>
		public static Guid ControlMotorAngle = new Guid("24308ff7-98d2-4eae-af03-307b2f9a8139");

        /// <summary>
        /// Set Motor Encoder Frequency Frequency.
        /// </summary>
		public static Guid ControlMotorSetFrequency = new Guid("f4f7e5df-680f-4291-9e10-6561d44ea073");

        /// <summary>
        /// Set Motor Encoder Strain command.
        /// </summary>
		public static Guid ControlMotorSetStrain = new Guid("b922fa4c-0709-4ab9-946e-e645136d3474");

        /// <summary>
        /// Status(false:no fault true:fault) of axial or normal transducer
        /// </summary>
        public static Guid CntrlXducerStatG= new Guid(" 248ec6ba-8117-4b64-88f2-f2f014a8b617");

        /// <summary>
        /// Normal Force
        /// </summary>
        public static Guid CntrlXducerNormalMeaseG = new Guid(" 25b4a762-d0bc-4063-9713-acf8fd09e793");

        /// <summary>
        /// Torque Measured from DSPcard
        /// </summary>
		public static Guid CntrlXducerTorqueMeasG = new Guid(" cc5069a1-88a4-45f9-9d45-05b1fec43df6");

        /// <summary>
        /// Torque Measured from DSPcard
        /// </summary>
        public static Guid CntrlDSPTorqueMeasG = new Guid(" f4f8ac26-96d2-4384-8820-47dcfd3b3530");

        /// <summary>
        /// Motor control status.
        /// </summary>
        public static Guid MotorControlCmd = new Guid(" e22178db-8f28-457b-879a-3edb81c745dd");

        /// <summary>
        /// Motor current frequency for closed loop.
        /// </summary>
        public static Guid CntrlMotorCurrFreqG= new Guid(" 371ff424-7f1d-418b-818c-f747ed14ad69");

        /// <summary>
        /// Motor current strain/angular for closed loop.
        /// </summary>
        public static Guid CntrlMotorCurrMagG= new Guid(" f66de32e-ea4a-4871-a046-6af11158616c");

        /// <summary>
        /// Motor state (idle, motion, etc).
        /// </summary>
        public static Guid CntrlMotorStateG= new Guid(" 3c85ff53-5ecc-481b-9d93-a64881dcc102");

        /// <summary>
        /// Motor power ON or OFF
        /// </summary>
        public static Guid CntrlMotorPowerG = new Guid(" cfaa158e-584e-4051-a76a-6a75c3bddc4e");

        /// <summary>
        /// Motor Lin/Ang position(Angular & Frequency)
        /// </summary>
        public static Guid CntrlMotorCurrPosG = new Guid(" dd0569f6-2f72-448c-a738-2004046b58fc");

        /// <summary>
        /// Motor current linear displacement for closed loop.
        /// </summary>
        public static Guid CntrlMotorCurrDispG = new Guid(" a3ac194c-182f-44e1-b75c-4e3348e7d96d");

        /// <summary>
        /// Motor current linear position for closed loop.
        /// </summary>
        public static Guid CntrlMotorRSACurrPosG= new Guid(" c8b48cdf-efc8-4274-b746-4961fd6b37b6");

        /// <summary>
        /// Motor current dispRate for closed loop.
        /// </summary>
        public static Guid CntrlMotorCurrVelG= new Guid(" fb6989c6-b1e0-4c30-b9c9-4b17a29f1993");

        /// <summary>
        /// Motor position command position.
        /// </summary>
		public static Guid CntrlMotorPosCmdG = new Guid(" cab8b7d1-41a7-4c9e-bd94-1dcac57042dc");

        /// <summary>
        /// Motor position command frequency.
        /// </summary>
		public static Guid CntrlMotorFreqCmdG = new Guid(" 20274457-af50-40b7-ad63-98ba00a6bfe0");

        /// <summary>
        /// Motor position command value.
        /// </summary>
		public static Guid CntrlMotorMagCmdG = new Guid(" 6977bbb5-a2b9-4a84-8ea2-d36fc7a7f8f3");

        /// <summary>
        /// Motor position command strain value.
        /// </summary>
		public static Guid CntrlMotorStrainCmdG= new Guid(" 65684668-afd6-4fcf-abfc-9829fdd23a03");

        /// <summary>
        /// Motor position command strain rate value.
        /// </summary>
		public static Guid CntrlMotorStrainRateCmdG= new Guid(" 1cab093e-0621-4e1a-a872-81eb4fad99c8");

        /// <summary>
        /// Motor position command for flow mode (shear rate or torque)
        /// </summary>
        public static Guid CntrlMotorStdyModeCmdG = new Guid(" c3057953-f28a-4175-9e75-457a0e9e2ce6");


        /// <summary>
        /// Motor lock state indicator
        /// </summary>
        public static Guid CntrlMotorLockToggle = new Guid(" a4eda60a-7582-42f9-ab3d-3b86da43eacb");

        /// <summary>
        /// Motor command value for steady step closed loop shear mode.
        /// </summary>
		public static Guid CntrlMotorStdyRateCmdG = new Guid(" d9769510-224d-49d6-b32c-b0c7b95952cd");

        /// <summary>
        /// Motor command value for steady step closed loop torque mode.
        /// </summary>
        public static Guid CntrlMotorStdyTorqCmdG= new Guid(" 405d39eb-50b3-4e09-81e4-43772e1d5df3");

        /// <summary>
        /// Transducer power ON or standby.
        /// </summary>
        public static Guid CntrlXducerPowerG = new Guid(" 22c2c190-715c-4f08-beea-6c25fd132643");

        /// <summary>
        /// Temperature control status.
        /// </summary>
        public static Guid TempCntrlStatG= new Guid(" 51df9388-ab7c-4314-83a9-d335dd073a9b");

        /// <summary>
        /// Temperature control command.
        /// </summary>
		public static Guid TempCntrlCmdG = new Guid(" 0192e149-3413-4400-a3f8-23e6fa42fb3b");

        /// <summary>
        /// Temperature control device value.
        /// </summary>
		public static Guid TempCntrlDeviceG= new Guid(" f02b8b4c-fb85-4f35-82ac-36c7316a40e4");

        /// <summary>
        /// Temperature control ramp temperature rate.
        /// </summary>
		public static Guid TempCntrlRampRateG= new Guid(" 1c2bcbc2-be17-4e92-be1e-a0fb123e4ae2");

        /// <summary>
        /// Temperature control ramp command.
        /// </summary>
		public static Guid TempCntrlRampCmdG= new Guid(" b348dbbd-8dc3-40d9-a132-248ddea01c2c");

        /// <summary>
        /// Temperature control command time equilibration achieved.
        /// </summary>
        public static Guid TempCntrlTimeOnEquil = new Guid(" A5032B33-0952-4DE6-958B-8CDEA5785005");

        /// <summary>
        /// Temperature control get sample temperature.
        /// </summary>
		public static Guid TempCntrlSampleTempG= new Guid(" 2f11e9bc-16fe-4b75-9b07-893ee3c67721");

        /// <summary>
        /// Temperature control setpoint temperature.
        /// </summary>
		public static Guid TempCntrlSetPtTempG= new Guid(" 6f4beda2-6512-473d-9e44-4ef1d6c30c21");

        /// <summary>
        /// Temperature control setpoint command.
        /// </summary>
		public static Guid TempCntrlSetPtCmdG= new Guid(" 4abb11e2-cccd-4ae2-8db8-2064dd6ef517");


		/// <summary>
		/// Control Electronics card version.
		/// </summary>
		public static Guid AresCEVer = new Guid("51200740-31e3-44de-9329-239f530543c0");

		/// <summary>
		/// DSP card version.
		/// </summary>
		public static Guid AresDSPVer = new Guid("5d11bb20-b2ee-41eb-94b3-c3a0e8ba839e");

		/// <summary>
		/// Power card version.
		/// </summary>
		public static Guid AresPwrVer = new Guid("64dfc9d2-b147-4b34-9962-115498016873");

		/// <summary>
		/// Linear Coder card version.
		/// </summary>
		public static Guid AresLinCodrVer = new Guid("004b3eb8-6929-474d-8f54-3adf43e01c9c");

		/// <summary>
		/// Stepper motor card version.
		/// </summary>
		public static Guid AresStepperVer = new Guid("d71752ea-abfb-496f-84c6-b489de0f2ab9");

		/// <summary>
		/// Motor card version.
		/// </summary>
		public static Guid AresMotorVer = new Guid("571b39b8-9de8-4c50-bbb0-c1c87098b351");

		/// <summary>
		/// Transducer PRT Card Version.
		/// </summary>
		public static Guid AresXducerPRTVer = new Guid("b60bf169-2156-4414-a5e3-177a08354865");

		/// <summary>
		/// Phase Firing card version.
		/// </summary>
		public static Guid AresPhaseFireVer = new Guid("ecfe76c7-1cea-458a-a41c-a4498eee8b94");

		/// <summary>
		/// Environmental Chamber Control card version.
		/// </summary>
		public static Guid AresEnvVer = new Guid("f0a2bb79-6e75-41be-8e17-86c5aaab5185");

		/// <summary>
		/// Fluidized Convection Oven card version.
		/// </summary>
		public static Guid AresFCOVer = new Guid("c8195f49-1bf9-4d15-85a1-79f5e17d73b6");

		/// <summary>
		/// GPIB card version.
		/// </summary>
		public static Guid AresGPIBVer = new Guid("b4150d2a-9467-4d4e-8d73-a64c466bd31d");

		/// <summary>
		/// Extension Fixture #10 Version.
		/// </summary>
		public static Guid InfoVerExtPrt10 = new Guid("0c6000d3-3a9b-4173-9ee4-fb5cf630fe3c");

		/// <summary>
		/// Extension Fixture #11 Version.
		/// </summary>
		public static Guid InfoVerExtPrt11 = new Guid("9ef05b9e-0d75-4e72-b4d7-b66d3ef873ad");

		/// <summary>
		/// Extension Fixture #12 Version.
		/// </summary>
		public static Guid InfoVerExtPrt12 = new Guid("0feafe48-8425-40c0-9af8-d96f8d7b1cb9");

		/// <summary>
		/// Extension Fixture #13 Version.
		/// </summary>
		public static Guid InfoVerExtPrt13 = new Guid("9d7a2f5a-7e57-42d4-b5a3-c95fc592a545");

		/// <summary>
		/// Environmental Chamber DMA Interface card version.
		/// </summary>
		public static Guid InfoVerDmaIface14 = new Guid("93bf8fb1-f998-4e9e-a4ad-d6d013a6146d");

		/// <summary>
		/// Environmental Chamber DMA Power card version.
		/// </summary>
		public static Guid InfoVerDmaPower15 = new Guid("5f937e1d-d261-4a57-ad55-b23bfc8bff8b");

		/// <summary>
		/// Gas Convection Attachment card version.
		/// </summary>
		public static Guid InfoVerGca16 = new Guid("1beab182-0d0a-41e0-94e1-9cc06ea2c6b1");

		/// <summary>
		/// Spare Card version.
		/// </summary>
		public static Guid InfoVerSpare17 = new Guid("cf01ed38-2ba3-4896-9fd3-0caaaecc8484");

		/// <summary>
		/// ISE Script Path to User Script.
		/// </summary>
		public static Guid ProcedureISEScriptPath = new Guid("52314afe-3cdf-43cc-9961-574344b2fcbb");

		/// <summary>
		/// ISE Script Contents.
		/// </summary>
		public static Guid ProcedureISEScriptContents = new Guid("fe6e6bf0-f344-402c-bb78-0276b8775afc");

		/// <summary>
		/// Axial type of test: tension or compression or..
		/// </summary>
		public static Guid ProcedureAxialTestType = new Guid("a8f71e5b-c412-41b2-8de5-5e2ab1620e18");

        /// <summary>
        /// DMA number of tensions at which analysis can be made, on/off
        /// </summary>
		public static Guid ProcedureAutoTensionMode = new Guid("38983bcf-c718-4716-93c1-0da197a6a25a");

		/// <summary>
		/// End-of-test counterpart of ProcedureAutoTensionMode above. An EOT prefix in this class
		/// marks a second, separate identifier, not a different view of the same one.
		/// </summary>
		public static Guid ProcedureEOTAutoTensionMode = new Guid("ea12fdb4-ed91-43c5-b6ad-82c2dfdd82c2");

		/// <summary>
		/// Set to value so script knows that its time to excute the EOT Temperature Action
		/// </summary>
		public static Guid ProcedureEOTTempActionCmd= new Guid("664eae57-3bd0-4f82-ad6e-68d46e432357");

		/// <summary>
		/// Collection type identifier. Like every field here, it holds only the key. The type and
		/// range of whatever value goes with it are not recorded in this class, so nothing here
		/// stops a caller from pairing it with a value of the wrong kind.
		/// </summary>
		public static Guid ProcedureCollectionType = new Guid("9cd3b3e3-a4ae-47ed-a0aa-7bc10c0553cb");

		/// <summary>
		/// Oscillation identifier, declared with a name that callers must match exactly as written.
		/// </summary>
		public static Guid ProcedureOscCylePts = new Guid("ecc73b58-7c94-4d04-871a-4d56f01f85f4");

        /// <summary>
        /// Frequency from which static oscillatory mode starts.
        /// </summary>
		public static Guid ProcedureStdyOscRate = new Guid("1adb2886-0dcc-472f-9f05-3dcf0cb18326");

        /// <summary>
        /// Images-per-step identifier. Any limit on the count it refers to is not expressed in this
        /// class.
        /// </summary>
        public static Guid ProcedureImagesPerStep= new Guid(" 7d048db9-79fd-4627-a82c-ac9438660986");

		/// <summary>
		/// Torque or Stress transducer compliance (intercept & slope)
		/// </summary>
		public static Guid XducerCompliance = new Guid("872fa016-3487-4e60-a95f-c14498f0282f");
		/// <summary>
		/// Eight numbered compliance identifiers, 2 to 9, that extend XducerCompliance above. The
		/// first has no numeral, so a lookup for entry n uses XducerCompliance when n is 1 and
		/// XducerCompliance followed by n otherwise, giving nine entries in all.
		/// </summary>
		public static Guid XducerCompliance2 = new Guid("5adcc7f1-9eba-4815-ad2e-98aff627d6ff");
		public static Guid XducerCompliance3 = new Guid("4b9f385f-fcfc-4c99-a86e-2e737d22f95d");
		public static Guid XducerCompliance4 = new Guid("d0f49a80-0c73-46fc-9ee0-b8a7522c307b");
		public static Guid XducerCompliance5 = new Guid("7290ee5d-4c19-4366-9d65-a07e278051a5");
		public static Guid XducerCompliance6 = new Guid("a68f7501-1534-4ce5-8ae3-bba0beea8cb7");
		public static Guid XducerCompliance7 = new Guid("ee300e6f-acbf-46e2-8f4a-9fef54c963cd");
		public static Guid XducerCompliance8 = new Guid("0ce464f2-0383-43ee-af20-52f7ba58dce8");
		public static Guid XducerCompliance9 = new Guid("406163c6-87f5-48fa-b2f9-a52c878e52f3");

        /// <summary>
        /// Status bits for text display of instrumentStat variable.
        /// </summary>
        public static Guid AresG2InstrumentStatusBits= new Guid(" c58e0693-8912-4b59-b877-1c6aa8c6a9d3");

        /// <summary>
        /// Index into the possible ADC gain values (DSP side).
        /// </summary>
        public static Guid ADGainIndex = new Guid(" daef0cf0-70ac-4ef9-9763-00bd81ef1d23");

        /// <summary>
        /// Index into the possible ADC gain values (DSP side).
        /// </summary>
		public static Guid ADDispGainIndex = new Guid("bef640da-1bdf-4ec6-a182-db277a8ca99c");

        /// <summary>
        /// Option bits for diagnostic engine
        /// </summary>
        public static Guid DEOptBits = new Guid(" fbbcb686-2fb1-4f38-8bab-3d7544ff56b4");

        /// <summary>
        /// Option bits for UV's high power mode.
        /// </summary>
        public static Guid UVOptBits= new Guid(" e2e71ed2-fe95-414f-a014-105d1126aa98");

        /// <summary>
        /// UV Power command variable
        /// </summary>
        public static Guid UVPowerCmd= new Guid(" ae41cb3c-2e39-4fc7-8a80-fa83c4d97f33");

        /// <summary>
        /// UV Power measurement variable
        /// </summary>
        public static Guid UVPower = new Guid(" de765a4b-3b42-45c2-a0ab-2c2dbf622ed2");

        /// <summary>
        /// UV intensity measurement variable
        /// </summary>
        public static Guid UVIntensity = new Guid(" 501d6672-0c5c-468f-807a-485a43fb7e90");

		

		/// <summary>
		/// Instrument status text and transducer range identifiers, followed by the torque and
		/// normal transducer text fields. Status text and the status bits declared earlier are
		/// separate values.
		/// </summary>
		public static Guid AresG2InstrumentStatusText= new Guid(" b79b39f4-1360-488a-86bc-fbd893b4d3ab");
		public static Guid AresG2TransducerRange = new Guid(" 21aa125a-6507-43c0-a1e7-1b13de2a64af");
		public static Guid AresG2TorqueTransducerText= new Guid(" b667dcba-d392-458c-9ff4-ee8221230118");
		public static Guid AresG2NormalTransducerText = new Guid(" 0c02e437-bb73-49d2-ab51-1920795b25b7");
		/// <summary>
		/// Steady averaging identifier, declared among the AresG2 display and geometry fields.
		/// </summary>
		public static Guid AresG2StdyAverging = new Guid("731d0515-91a3-4367-af0a-2c04dae5c2c1");
		/// <summary>
		/// Three lower-fixture identifiers, one each for plate, cup and double cup. They are
		/// followed by the geometry window type and the plate diameter and cone angle identifiers.
		/// </summary>
		public static Guid AresG2LowerFixturePlate= new Guid(" 3e67b462-fde0-47bf-ab08-92f7ab729a2e");
		public static Guid AresG2LowerFixtureCup= new Guid(" ee706b6c-fd64-409a-88db-a1ddcfd9bf95");
		public static Guid AresG2LowerFixtureDoubleCup = new Guid(" a4395478-c1b6-4ba6-aee4-698f90c3ef8c");
		public static Guid AresG2GeometryWindowType = new Guid(" f45f3165-d65d-44b8-aafa-27a9bdcaef43");
		public static Guid AresG2PlateDiameters = new Guid(" 66084a1b-6437-407c-8c66-fab009a201c1");
		public static Guid AresG2ConeAngles = new Guid(" 726d3682-1ca7-44d0-bb24-36dfbf666828");
		/// <summary>
		/// Phase counterparts of the nine XducerCompliance fields, numbered the same way with the
		/// first left unnumbered. The strings alternate between spaced and unspaced forms, which
		/// parse alike.
		/// </summary>
		public static Guid XducerCompliancePhase = new Guid("4f733e6e-078a-4c1e-a14b-87ec6ff0a6fe");
        public static Guid XducerCompliancePhase2= new Guid(" a8bf6779-41e4-4d9f-aa4d-ccf806396eda");
		public static Guid XducerCompliancePhase3 = new Guid("b3e584b1-b018-4779-b37e-4b0fbca5262e");
        public static Guid XducerCompliancePhase4 = new Guid(" d063b08c-16b7-4729-a0f1-2dc7987375ef");
        public static Guid XducerCompliancePhase5 = new Guid(" 2bb2d3e7-00d8-4bfb-b753-2c573ab8a486");
        public static Guid XducerCompliancePhase6 = new Guid(" 36c8890e-3ccf-4a22-bbac-7ad7fd31df30");
        public static Guid XducerCompliancePhase7 = new Guid(" 8ea2587c-25a5-4e2e-9f27-312ea55aeb43");
        public static Guid XducerCompliancePhase8 = new Guid(" 6e4604c1-3fc5-489c-a1fa-04f6a63e70f6");
        public static Guid XducerCompliancePhase9 = new Guid(" 708fcb44-d311-4c92-b4d8-f9bb75c0fae2");
        /// <summary>
        /// Nine NXducerCompliance identifiers, numbered like the XducerCompliance run with the
        /// first unnumbered and then 2 to 9. Nine phase identifiers follow, so the four compliance
        /// runs hold thirty-six fields together.
        /// </summary>
        public static Guid NXducerCompliance= new Guid(" 6b5cd43a-cac9-4ac2-85b5-863675e1ff0c");
		public static Guid NXducerCompliance2 = new Guid("b0054d81-5867-4c69-93f4-406e2f288bf8");
		public static Guid NXducerCompliance3 = new Guid("ce448095-3e99-4daa-b67e-220956af818f");
        public static Guid NXducerCompliance4 = new Guid(" 50e0de48-d0c2-48c7-8d0b-029a38fec912");
        public static Guid NXducerCompliance5 = new Guid(" fa9c5654-b929-4e87-b986-fcd447925f52");
        public static Guid NXducerCompliance6 = new Guid(" f73dcc2f-072a-4087-84f0-3818617c17c1");
        public static Guid NXducerCompliance7 = new Guid(" 976b62cb-bc55-43c9-b1c5-36d0976e787b");
        public static Guid NXducerCompliance8 = new Guid(" 063d74d2-ccad-4a95-9f04-ac0ebeab19c9");
        public static Guid NXducerCompliance9 = new Guid(" 83f9d483-a4fa-4064-9711-cf9979d15886");
        public static Guid NXducerCompliancePhase= new Guid(" 62fa2cd8-e7f8-4148-af75-5e8460f8af97");
		public static Guid NXducerCompliancePhase2 = new Guid("83577032-acf6-4b2b-a019-977112572fee");
		public static Guid NXducerCompliancePhase3 = new Guid("2cfe1882-4d96-435f-8449-fa8e7c42dc69");
        public static Guid NXducerCompliancePhase4= new Guid(" 5f99d120-6dd9-4f5a-aa2f-092aa5e985ac");
        public static Guid NXducerCompliancePhase5= new Guid(" ddd424c7-4fec-4a90-896e-57911a1b7754");
        public static Guid NXducerCompliancePhase6= new Guid(" 897c1d18-310d-4502-b486-8a558bb71b3d");
        public static Guid NXducerCompliancePhase7= new Guid(" 5a3f92a5-ae7c-4983-bedf-37a8547da94e");
        public static Guid NXducerCompliancePhase8= new Guid(" 73b390a4-d005-46e1-a3db-042f4ebc4c32");
        public static Guid NXducerCompliancePhase9= new Guid(" fb92b956-874c-4757-a687-4b224bc56dbb");
        /// <summary>
        /// Commanded oscillatory torque identifier.
        /// </summary>
        public static Guid OscillatoryTorqueCommanded = new Guid(" 9f4de0fe-fc39-4a4e-91e0-5d5d5a39b6aa");
        /// <summary>
        /// The suffix in this name is part of the identifier as spelled, and a caller referring to
        /// it must match it exactly. Its value is distinct from OscillatoryTorqueCommanded above.
        /// </summary>
        public static Guid OscillatoryDisplacementCommanded_Depcrecated = new Guid(" 60e7be20-b36f-4948-b62f-6d39eb707b51");
		/// <summary>
		/// Extensional fixture type, then the extensional direction factor and the concentric
		/// cylinder bob type.
		/// </summary>
		public static Guid AresG2ExtensionalFixtureType=new Guid("0279f27f-9825-4761-bf98-7947782592c4");
        public static Guid AresG2ExtensionalDirectionFactor = new Guid(" 8bb64fd9-f531-4776-8a21-a342bcab5062");
        public static Guid AresG2ConcentricCylinderBobType= new Guid(" 00a0bcb9-eca1-432e-94a6-5291ad9a54b6");
        /// <summary>
        /// Three linear-stress-constant-factor identifiers: the factor itself and the Show and
        /// Enable entries. Only the first is written without a leading space, which does not change
        /// how it parses.
        /// </summary>
        public static Guid GeometryLinearStressConstantFactor = new Guid("48e8063a-d834-40aa-91fd-df7abb22c6de");
        public static Guid ShowLinearStressConstantFactor = new Guid(" 5ac7f10d-4a82-4cee-9d57-7f67008911d7");
        public static Guid EnableLinearStressConstantFactor= new Guid(" b24c7064-1a16-4c95-8deb-ae3af5a0eea7");

        /// <summary>
        /// Transient force magnitude data, followed by a DMA total force identifier in uppercase
        /// form.
        /// </summary>
        public static Guid TransForceMagData = new Guid(" a3cc3ee2-09fd-4d25-bac8-eeed1ce76449");
        public static Guid DMATotalForce = new Guid(" B59228E6-3F27-4AD3-A433-BCAE1B4FB395");

        /// <summary>
        /// Transient displacement rate and magnitude, then DMA step and total displacement. The
        /// step and total fields are separate values.
        /// </summary>
        public static Guid TransDispRateData = new Guid(" 590f45fb-2804-4348-9344-bf951c83b67b");
        public static Guid TransDispMagData = new Guid(" 00df1759-df13-4e86-aad9-d4af3f6448a2");
        public static Guid DMAStepDisplacement = new Guid(" 2B58C1BA-CF06-4D7E-83F7-BB146573054B");
        public static Guid DMATotalDisplacement = new Guid(" 9C0A9E4C-8663-4F54-91F9-AC585E354607");

        /// <summary>
        /// The numeric suffixes on some names here are part of the names as they stand. This class
        /// attaches no meaning to them and uses them as no index.
        /// </summary>
        public static Guid TransRsaCplData = new Guid(" 0657b71a-7823-4091-b83a-7b1c9fb8a347");
        public static Guid DynFreqData101 = new Guid(" 61d1550b-eecc-48ec-8747-f4975bc5fa27");
        public static Guid DeltaLengthData109 = new Guid(" e2ca365f-786c-45a3-8518-3fbe0ab761e1");
        /// <summary>
        /// A bit-flags data identifier. Whatever layout the flags have is not described in this
        /// class.
        /// </summary>
        public static Guid BitflagsData138 = new Guid(" 3c20c07c-fe49-43a5-a5cc-4e103841ba09");

        /// <summary>
        /// A data field and its text counterpart, paired the same way as AresG2InstrumentStatusBits
        /// and AresG2InstrumentStatusText earlier.
        /// </summary>
        public static Guid Bitflags2Data = new Guid(" c0363d87-0877-46d7-8242-b20a75284b30");
        public static Guid Bitflags2DataText = new Guid(" d786bcdd-ac4f-4849-8ece-357b6098ecd9");

        /// <summary>
        /// Dynamic strain command, then torque and strain magnitude and phase. Each field carries a
        /// numeric suffix kept as part of its name.
        /// </summary>
        public static Guid DynStrainCmdData144 = new Guid(" 6ff233e5-c512-4678-a9e1-f2424f932261");
        public static Guid DynTorqueMagData146 = new Guid(" a7941c7d-fd38-46b9-8a5b-571e447a0c5f");
        public static Guid DynTorquePhaseData147 = new Guid(" b1b8efb2-464e-48a5-9349-2d59d8b39c18");
        public static Guid DynStrainMagData148 = new Guid(" a4ad61b3-deea-40e4-9b4a-940fafc86073");
        public static Guid DynStrainPhaseData149 = new Guid(" b926daad-2aee-4ec4-ad2a-7fe673e13332");

        /// <summary>
        /// Nine DynCalc identifiers, mixing lowercase and uppercase strings. Letter case does not
        /// affect the parsed values.
        /// </summary>
        public static Guid DynCalcGp = new Guid(" 0bdf0204-afbb-4d98-a637-dd94cdb653b1");
        public static Guid DynCalcGpp = new Guid(" 210e622d-9ce0-47ca-adaa-ef70c203709b");
        public static Guid DynCalcEtaStar = new Guid(" b3387a38-aaf0-400d-8389-70f2c4694a64");
        public static Guid DynCalcStrn = new Guid(" 68f7f3ec-7874-4086-a755-23085563b5c9");
        public static Guid DynCalcStress = new Guid(" 04a73bdb-6b50-47ea-a956-2895b3fa5a0c");
        public static Guid DynCalcPhase = new Guid(" bcd3985a-a486-4977-b7f7-868368635bd9");
        public static Guid DynCalcPhaseResidual= new Guid(" B9B92513-9C67-4FC1-879F-411D765E0C98");
        public static Guid DynCalcTandelta = new Guid(" a822c8a1-29a7-4172-ae99-6147ef634450");
        public static Guid DynCalcDamping= new Guid(" 6E470251-D955-47CE-A659-D1929FFBB3B9");

        /// <summary>
        /// Nine Stdy identifiers for calculated steady results and the step displacement.
        /// </summary>
        public static Guid StdyEtaCalc = new Guid(" c3952f4b-a1dd-449d-a3db-9fda52f376ca");
        public static Guid StdyStressCalc = new Guid(" f223f5bc-e5c0-46c0-9a85-a0c788a3ee3a");
        public static Guid StdyShearRateCalc = new Guid(" b5934677-0376-4d14-8867-8c9221353932");
        public static Guid StdyStrainCalc = new Guid(" 918b0db0-664d-413c-b479-142f0f61ad60");
        public static Guid StdyRecvStrainCalc= new Guid(" 5D66D175-9AB9-4F73-8D69-CC738FAC9E29");
        public static Guid StdyCreepComplCalc = new Guid(" D2CE5062-C9ED-42E2-8D4F-35952D084306");
        public static Guid StdyRecvComplCalc= new Guid(" 41408BC6-7118-49C0-995A-DA63C6FFB55A");
        public static Guid StdyModulusCalc = new Guid(" CEBF8A2A-3F4B-41BD-9B65-4CD9632AC9B5");
        public static Guid StdyStepDispl = new Guid(" 80318BA7-BAC7-4EFB-A05E-FFEBD38AA831");

        /// <summary>
        /// A standalone identifier. Like its neighbours, it is an ordinary Guid and compares equal
        /// only to a Guid holding the same value.
        /// </summary>
        public static Guid NotData= new Guid(" e383e0aa-956f-4b73-9236-ead7fbe16f40");

        /// <summary>
        /// From here on, the fields name individual data channels, a few grouped by prefix such as
        /// Norm, SR5, TempBd and Scale. Their order is not significant, because each value is
        /// compared by content, so moving a field changes nothing at run time.
        /// </summary>
        public static Guid CmdStrainData= new Guid(" 5c8403cd-cbb1-4f53-aaef-bf3fcd625088");
        public static Guid NormDynStrnMagData= new Guid(" 40354bc1-e367-4cc9-a72b-48c60387abde");
        public static Guid NormDynTqMagData = new Guid(" f8334e66-1c35-4a97-9302-5dd585fd5b10");
        public static Guid DynStrnPhaseData = new Guid(" dfbe798f-0ef2-4d8e-9202-6f61988cf838");
        public static Guid DynTqPhaseData = new Guid(" ecd14668-ffd3-4635-9a0f-6db34cc9c1a4");
        public static Guid XducerSelData = new Guid(" 1b4c56b1-f007-4d0e-be9e-b8129d62591f");
        public static Guid OldStdyRateData= new Guid(" b4a9b039-8c97-4f0c-b36e-37139732ab52");
        public static Guid NormNormalForceData = new Guid(" 1688e5e0-7df2-4696-867e-a6fddd0bd51c");
        public static Guid NormTorqueData= new Guid(" 7a2197c8-faac-4d48-84c5-a0135f3a8057");
        public static Guid ZoneNumberData = new Guid(" 6c4ab9d8-5515-4cb0-a3e6-c10a8c133818");
        public static Guid HVNormVoltageData = new Guid(" 05f45fab-3b83-4585-98eb-1e4a23e5a349");
        public static Guid HVNormCurrentData = new Guid(" 5380a48b-f877-4d54-adc3-299b27b5a7af");
        public static Guid TorqueCommandData= new Guid(" 9c7e26db-cead-489e-a59c-7231f8fe26cd");
        public static Guid RSRPositionData = new Guid(" 7f8724bd-a83e-4e3c-83a5-b89c3c21537e");
        public static Guid MeasTimeToSSData = new Guid(" 41e5f183-26ab-4219-b322-5470e5405171");
        public static Guid FinalLogLogSlopeData = new Guid(" 7381af92-e807-4611-9930-3edbf31b8b2a");
        public static Guid ThirdHarmonicMagData = new Guid(" 96c0e4c2-ea15-4aa8-a8fb-24bc935e066d");
        public static Guid AnalogIn1Data = new Guid(" f6facb1c-6eeb-44dc-bda9-e99238433c90");
        public static Guid AbsEncoderPositionData= new Guid(" 2eda195c-ac4a-4b90-ae5f-de7dd1dcb41e");
        public static Guid SR5EncoderPosnData = new Guid(" 2e2bac11-cd0e-4532-8376-afddefbbf057");
        public static Guid SR5RvdtAData = new Guid(" 8a03e6e7-8581-4846-a33b-53cf555e8599");
        public static Guid SR5RvdtBData = new Guid(" 3b78cf54-a7ae-4f1d-ac32-3a356d55bdc6");
        public static Guid SR5PositionData= new Guid(" 50424b92-7e24-48db-bd27-cb15e70620f4");
        public static Guid SR5CmdTorqueData= new Guid(" 9515f9e4-95f8-4506-bccd-f115fabf00c3");
        public static Guid SR5TorqDiffData = new Guid(" 7e285cfc-2dfd-4289-afc5-43f3cace57eb");
        public static Guid SR5TorqAvgDiffData= new Guid(" 06d753c7-6114-4624-a379-58ab7a40953e");
        public static Guid TestFloatData= new Guid(" 8af0b856-6340-42cb-8d20-0a91466c8e1f");
        public static Guid TempBd1ChAData= new Guid(" 4fd26703-166e-4408-880c-93a415ea4466");
        public static Guid TempBd1ChBData= new Guid(" c86aa461-5076-40dd-ba9a-688353d90cd3");
        public static Guid TempBd2ChAData= new Guid(" ff5cf525-227b-402d-ba69-70be487f46c8");
        public static Guid DynTqStrnMagData= new Guid(" 6e6a1a3e-c896-4308-a396-c4739474ae73");
        public static Guid DynTqStrnPhaseData= new Guid(" e5d8f092-7b03-454b-afc5-955ea0f40e98");
        public static Guid EncoderSineData= new Guid(" 96a26587-4893-42ad-92de-59959c787d51");
        public static Guid EncoderCosineData = new Guid(" c6bba434-cd02-4570-8e17-c5f27d1a30dc");
        public static Guid TickTimeData= new Guid(" 6f2acaa8-f77c-4856-96c8-c236c3b39f7d");
        /// <summary>
        /// Dummy is an ordinary field with its own value, declared like all the others.
        /// </summary>
        public static Guid Dummy= new Guid(" 65a4be8e-a6f9-435a-9ac6-81294ad659a2");
        /// <summary>
        /// PhaseKsKt, ModulusKsKt and ViscosityKsKt form a trio sharing the KsKt suffix, which is
        /// left as it stands.
        /// </summary>
        public static Guid PhaseKsKt= new Guid(" fbfcf6df-5e1e-4125-8988-d4f16b52a385");
        public static Guid ModulusKsKt= new Guid(" a8e265aa-47c2-4ef8-bec6-317d61a6f01c");
        public static Guid ViscosityKsKt= new Guid(" 1f640583-65ad-4a5b-b9fe-d7acc4e5e128");
        /// <summary>
        /// Raw wave identifiers for torque, strain, normal and normal strain. Scale counterparts
        /// follow for normal strain here and for torque, strain and normal a few lines below. Raw
        /// and scaled versions are separate values.
        /// </summary>
        public static Guid TorqWaveData = new Guid(" af507e87-aa32-4d0f-87e7-9733740c4c44");
        public static Guid StrnWaveData = new Guid(" b7bb5ea0-daa2-4228-8a18-9feb30a72a29");
        public static Guid NormWaveData= new Guid(" 98514c13-f6ac-48ed-8a27-edfc50943491");
        public static Guid NormStrnWaveData = new Guid(" dc09e26c-caf1-4909-9bec-c40b13768b5a");
        public static Guid ScaleNormStrnWaveData = new Guid(" 1d6f6328-329f-405d-9058-de19b2264c44");
        public static Guid TransComplData= new Guid(" 8c22c91e-29b0-4f5f-adb6-db5a7307c6f5");
        public static Guid ZoneOptionsData= new Guid(" d8e05e4b-ffe6-4044-b352-cc57ed5713f4");
        public static Guid ScaleTorqWaveData= new Guid(" 5ee3310f-4cde-4dfc-9b5f-d052ee9aeff0");
        public static Guid ScaleStrnWaveData= new Guid(" 5b0ebc1d-a49c-42ed-be77-27075f54716a");
        public static Guid ScaleNormWaveData = new Guid(" 2e8ed231-a45e-4370-a729-138ecb3dd9d8");
        /// <summary>
        /// Per-size dynamic results for sizes 10, 16, 32, 64, 100, 128 and 256. Each size has six
        /// fields: torque magnitude and phase, strain magnitude and phase, and compliance magnitude
        /// and phase, forty-two in all. The size sits after Mag in the compliance names, as in
        /// DynComplMag10Data, but before Mag in the torque and strain names, as in
        /// DynTorque10MagData, so forming a name from a size needs two patterns.
        /// </summary>
        public static Guid DynTorque10MagData = new Guid(" 9d8ccb40-2e9f-4fb9-9e6f-54319604543a");
        public static Guid DynTorque10PhaseData= new Guid(" 0fceddc9-521a-4068-bf5a-29e239666a39");
        public static Guid DynStrain10MagData= new Guid(" 84656013-10a6-4191-8d13-8a600b1f6af5");
        public static Guid DynStrain10PhaseData= new Guid(" 520c16a6-1978-4f04-bc40-c6df478fbe1e");
        public static Guid DynComplMag10Data= new Guid(" 40d537b8-3ba4-4c84-b41c-3c78f73834e8");
        public static Guid DynComplPhase10Data= new Guid(" dba1e8c6-697d-4584-b71d-4fb81160b684");
        public static Guid DynTorque16MagData= new Guid(" 4295ab16-f2f5-4483-8c6e-13e961c06269");
        public static Guid DynTorque16PhaseData= new Guid(" f3c669b8-37d2-4dfb-9e6e-5d0ca8cafde9");
        public static Guid DynStrain16MagData= new Guid(" 8abee954-adac-45d9-b68d-602f41af67cc");
        public static Guid DynStrain16PhaseData= new Guid(" d912fa6a-86e9-4716-91c1-c166e08ead3f");
        public static Guid DynComplMag16Data= new Guid(" 6361ab84-00f9-445e-a9e4-81f255f4cca8");
        public static Guid DynComplPhase16Data= new Guid(" a68203e7-310c-4800-ae7c-dcac87a1fd6c");
        public static Guid DynTorque32MagData= new Guid(" c02340f5-3540-48ae-97e0-03e3f193fc5d");
        public static Guid DynTorque32PhaseData= new Guid(" 98ea78cf-3bee-4f89-b068-13a2b3f90556");
        public static Guid DynStrain32MagData= new Guid(" 52ea001e-5a0e-48c9-8188-e15ee46693ea");
        public static Guid DynStrain32PhaseData= new Guid(" 92d65286-98e5-476c-8d1d-a5cb5aa24acd");
        public static Guid DynComplMag32Data= new Guid(" bfd0a402-c4a9-4951-8972-510f0a971889");
        public static Guid DynComplPhase32Data= new Guid(" c37f6f6f-91bf-4209-b895-8b7ae81c80a8");
        public static Guid DynTorque64MagData= new Guid(" 8afc939d-8f4f-4ddb-b5bd-350c5ac88fdb");
        public static Guid DynTorque64PhaseData= new Guid(" 8504f059-1829-426b-b42a-1038bb52ce81");
        public static Guid DynStrain64MagData= new Guid(" c1a0f416-ea01-4cde-88e6-8a752ea5821b");
        public static Guid DynStrain64PhaseData= new Guid(" 423c8a79-66c5-4e9e-a503-a104c42a514c");
        public static Guid DynComplMag64Data= new Guid(" db5b0767-d013-4231-b707-8f0e57f25ae9");
        public static Guid DynComplPhase64Data= new Guid(" ba48c8ce-e8bc-4b6a-8571-a47b107606e5");
        public static Guid DynTorque100MagData = new Guid(" 6e9ac1cb-9830-4fba-a682-f147a0d205ca");
        public static Guid DynTorque100PhaseData= new Guid(" 77eecf97-e5be-4371-8cd3-60fb6d9b2c35");
        public static Guid DynStrain100MagData= new Guid(" 89157fa2-4bde-4143-bfca-248a1ff6bf77");
        public static Guid DynStrain100PhaseData = new Guid(" 3d0ed56c-da79-40dd-8c2b-503f5c7952d5");
        public static Guid DynComplMag100Data= new Guid(" 7c8a43c5-047e-470a-9708-c7a39f4ee1c8");
        public static Guid DynComplPhase100Data = new Guid(" e9aa9b01-6bab-4ce3-af9c-6f210da90c98");
        public static Guid DynTorque128MagData= new Guid(" ce09a59b-1d42-4d3b-a93f-26a7442fe517");
        public static Guid DynTorque128PhaseData = new Guid(" 25d278b8-8c99-4525-9909-674112f47aed");
        public static Guid DynStrain128MagData= new Guid(" 390a0d0b-ca79-4b84-94cd-6b5e1aa17311");
        public static Guid DynStrain128PhaseData = new Guid(" b6957f5c-0ebc-4e42-a144-fbbc3b03eabb");
        public static Guid DynComplMag128Data= new Guid(" 5946d4e9-9332-4492-b8a7-6a6301b7af9e");
        public static Guid DynComplPhase128Data = new Guid(" 5db1e2a1-9b76-43e6-933a-5b50115d0bf4");
        public static Guid DynTorque256MagData= new Guid(" c9c13f15-8b37-4120-bd33-03bdfe60c280");
        public static Guid DynTorque256PhaseData = new Guid(" 15249267-9d07-4b3c-b24f-21a1839298b6");
        public static Guid DynStrain256MagData= new Guid(" d6782c68-a892-4215-83fc-4612150d9af6");
        public static Guid DynStrain256PhaseData = new Guid(" 6a6753d4-6627-42aa-a134-520160a5db19");
        public static Guid DynComplMag256Data= new Guid(" 8c6bbc30-70eb-405c-a0d9-c0c93a4d72b6");
        public static Guid DynComplPhase256Data = new Guid(" dcd26ee3-e441-49b0-b192-b29a028e3d05");
        /// <summary>
        /// The same seven sizes for force, displacement and RSA compliance, again six fields per
        /// size and forty-two in all. A size outside the seven, such as 50, has no field, so a
        /// lookup by size has to reject it rather than form a name.
        /// </summary>
        public static Guid DynForce10MagData = new Guid(" 5d3fc73d-c17e-4fef-b35e-2448573d5be7");
        public static Guid DynForce10PhaseData= new Guid(" 8947db1e-a4c3-4052-97aa-cc03c2440bbd");
        public static Guid DynDisp10MagData= new Guid(" 6b807c29-8f58-4ca9-931e-2519756a1b11");
        public static Guid DynDisp10PhaseData= new Guid(" 93f52caf-481f-4cba-bd1b-b8af536d1c5c");
        public static Guid DynRsaCplMag10Data= new Guid(" 14b9914a-3d7b-418d-ab5d-38f59ba7d594");
        public static Guid DynRsaCplPhase10Data= new Guid(" 0c45c422-58ec-44a3-a344-a62103b5dd6c");
        public static Guid DynForce16MagData= new Guid(" 6766ef36-b7fc-41a2-8641-050fbf0d4872");
        public static Guid DynForce16PhaseData= new Guid(" 4f4b616d-a98c-40dc-ace3-e572ff06c8ab");
        public static Guid DynDisp16MagData= new Guid(" 6ad8b2b5-19ba-46e0-a40e-8f95f411abd1");
        public static Guid DynDisp16PhaseData= new Guid(" 6e25ed70-52cd-4eea-a4c6-fafc18724904");
        public static Guid DynRsaCplMag16Data= new Guid(" 2415346d-b5ff-463d-9f94-059b6b298a15");
        public static Guid DynRsaCplPhase16Data= new Guid(" 8923cc1d-790d-48ab-aca5-35d885fc65ec");
        public static Guid DynForce32MagData= new Guid(" 782b4d11-01e2-4657-b50f-c2875b7182b8");
        public static Guid DynForce32PhaseData = new Guid(" 562c3519-79f2-478a-8c35-5cc3f48d6d31");
        public static Guid DynDisp32MagData= new Guid(" 3c57a293-e0f5-4a3a-8f4e-fb0fda230fec");
        public static Guid DynDisp32PhaseData= new Guid(" 858a8c1d-e36a-48a2-b040-01af409e9a1a");
        public static Guid DynRsaCplMag32Data= new Guid(" e2704356-9329-4bc3-8c4a-36072182545f");
        public static Guid DynRsaCplPhase32Data= new Guid(" dc5ce143-4000-4e80-8cb0-5267a650576d");
        public static Guid DynForce64MagData= new Guid(" dc3baf28-dd83-47c6-bb1f-8562f69ca4cf");
        public static Guid DynForce64PhaseData= new Guid(" 4353f53b-9a31-42c6-abca-0ce1af0897bb");
        public static Guid DynDisp64MagData= new Guid(" 434b6cb5-c94a-4693-85ef-df023e450f70");
        public static Guid DynDisp64PhaseData= new Guid(" 939885de-1452-401e-8ff5-9f9d5070ffbd");
        public static Guid DynRsaCplMag64Data= new Guid(" d9399b9d-4d88-4be1-be89-718d02e2152e");
        public static Guid DynRsaCplPhase64Data= new Guid(" 1328bea4-c3b3-4f6b-a7ae-e6b105f2d419");
        public static Guid DynForce100MagData = new Guid(" 6b18f2d3-cf60-47a0-8328-da0f28bee896");
        public static Guid DynForce100PhaseData = new Guid(" eca70cbd-62ea-4b2d-b485-0b7f1a57f222");
        public static Guid DynDisp100MagData= new Guid(" 059d744e-0c56-4eb8-8e26-a42de16a99af");
        public static Guid DynDisp100PhaseData= new Guid(" 3c64c904-37fb-4342-ade8-528068e2e5ff");
        public static Guid DynRsaCplMag100Data= new Guid(" ec6fa6bf-0ef7-4f42-b83d-a366a45749e4");
        public static Guid DynRsaCplPhase100Data= new Guid(" fc9d9423-6e19-4fce-8dee-9fa669fe79b7");
        public static Guid DynForce128MagData= new Guid(" 243f4a4a-230b-4654-8774-89b60ec5b247");
        public static Guid DynForce128PhaseData = new Guid(" 3f67b32c-6888-4ff9-9edd-b274b40c448b");
        public static Guid DynDisp128MagData= new Guid(" 235b87a0-66fa-4854-8a83-3928a2eba49e");
        public static Guid DynDisp128PhaseData= new Guid(" 34f52442-3242-4ebe-94eb-8f6d17fed270");
        public static Guid DynRsaCplMag128Data= new Guid(" 3c357005-d688-4a02-acfa-ee6ccefd2296");
        public static Guid DynRsaCplPhase128Data= new Guid(" c68e26ad-502b-41b5-9b3f-1df3ba87b056");
        public static Guid DynForce256MagData= new Guid(" c9feebb5-308d-4713-b83e-4787bd8b8d45");
        public static Guid DynForce256PhaseData = new Guid(" 714a3191-d701-4bad-938f-90405199f2ba");
        public static Guid DynDisp256MagData= new Guid(" 21223fd8-4226-42ba-8790-c1db85401936");
        public static Guid DynDisp256PhaseData= new Guid(" ac445929-f8bf-4933-9bb4-6184d66fe0ba");
        public static Guid DynRsaCplMag256Data= new Guid(" 38634a86-cfcb-435d-8e3f-586c737bc4f4");
        public static Guid DynRsaCplPhase256Data= new Guid(" a93f8feb-07f6-45f1-9f39-dfc55ec3c164");
        /// <summary>
        /// Force and displacement wave identifiers with their scaled counterparts, mirroring the
        /// torque and strain wave fields above.
        /// </summary>
        public static Guid ForceWaveData = new Guid(" f00bbcc7-088c-4f0c-87b2-a33e200f5059");
        public static Guid DispWaveData = new Guid(" f1f29074-3e18-49b5-9f32-36ce695457ab");
        public static Guid ScaleForceWaveData = new Guid(" 1e8576c9-ed96-4862-8646-ae6d42f07b16");
        public static Guid ScaleDispWaveData = new Guid(" 25d0050e-a043-4773-8628-11d5b59ddea5");
        /// <summary>
        /// Steady displacement-rate and force identifiers. Each comes as a Cmd-named field and a
        /// field without Cmd, and the two are separate values.
        /// </summary>
        public static Guid StdyDispRateCmdData = new Guid(" 924ba874-f0f6-4afb-8b33-e8b0ba52fb28");
        public static Guid StdyDispRateData= new Guid(" 2c87cc32-b1da-437a-a64d-4a55af4831ee");
        public static Guid StdyForceCmdData = new Guid(" eeb987de-51d5-4e9e-a29d-dd9db4fcff81");
        public static Guid StdyForceMagData= new Guid(" 92042b22-cf7c-4b65-a50d-594d576449e5");
        /// <summary>
        /// RSA motor position, followed by RSA motor force magnitude and phase.
        /// </summary>
        public static Guid RsaMotorPosData= new Guid(" 849a233d-c4f1-4483-9495-56d451b691ad");
        public static Guid RsaMotorForceMag = new Guid(" 80b5e5fe-1117-491e-a477-72a39298fc55");
        public static Guid RsaMotorForcePhase = new Guid(" ce3318dc-57d0-4a7f-88d0-43f958540993");
        /// <summary>
        /// Two ADC data identifiers numbered 1 and 2, followed by transient motor torque magnitude.
        /// </summary>
        public static Guid Adc1Data = new Guid(" 601b8b7a-0204-479f-9b56-87fcd985c1db");
        public static Guid Adc2Data = new Guid(" a16d1242-4b36-4e33-aadd-519e78f50b3f");
        public static Guid TransMotTorqMagData = new Guid(" 45767070-e329-49b1-b47a-67e551bdf021");

        /// <summary>
        /// Eleven Osp-prefixed data channels: dynamic displacement and force magnitude and phase,
        /// raw force magnitude and phase, strain command and its phase, transient displacement
        /// magnitude, steady rate and frequency command.
        /// </summary>
        public static Guid OspDynDispMagData = new Guid(" cbb75e4d-d1c6-4fd1-9b38-025b1cf06db7");
        public static Guid OspDynDispPhaseData= new Guid(" 99354270-a8b1-44bb-96f3-95cbb2e3134a");
        public static Guid OspDynForceMagData= new Guid(" 4ffa039d-460e-4a25-a7d8-d3e89d48feca");
        public static Guid OspDynForcePhaseData= new Guid(" 647f8ef5-1896-48a8-a737-e0a1be051fb7");
        public static Guid OspRawForceMagData= new Guid(" 963d5bb9-72b0-45c2-861a-cf16bbf83588");
        public static Guid OspRawForcePhaseData= new Guid(" 8c620360-2411-4c38-88c3-ed8a0c319403");
        public static Guid OspStrnCmdData= new Guid(" e776a909-2386-4710-a8a1-84d663ba6e44");
        public static Guid OspStrnPhaseCmdData= new Guid(" 2daadbf0-bc0c-4b83-8c7e-3b1973b8e8dc");
        public static Guid OspTransDispMagData= new Guid(" 6d2360c7-cf40-43a0-9865-8dca7133226d");
        public static Guid OspStdyRateData= new Guid(" d6ecc28b-ffa7-4a06-90fb-65821141d56c");
        public static Guid OspFreqCmdData= new Guid(" 6f928cc8-84cb-4179-980b-e723d7106e7f");

        /// <summary>
        /// Osp results: oscillatory and extensional oscillatory strain and stress, then the GStar,
        /// GPrime and GDoublePrime fields and their E counterparts, eta star for the plain and
        /// extensional cases, and delta and tan delta.
        /// </summary>
        public static Guid OspOscillatoryStrain= new Guid(" a186fde8-1103-4db4-94c2-5da0455698c0");
        public static Guid OspExtensionalOscillatoryStrain = new Guid("9a187882-1c73-4b12-9be3-1e53ab59a698");
        public static Guid OspOscillatoryStress = new Guid("5890cf9e-12ca-4e13-b0a2-06576844c206");
        public static Guid OspExtensionalOscillatoryStress = new Guid("53b0159d-b9cc-406a-a8a4-509512ec5bfe");
        public static Guid OspGStar= new Guid(" 4e08f9ce-29bc-4070-b7ff-8a45af5a84f0");
        public static Guid OspGPrime= new Guid(" 1b350dbc-0ab9-478c-a311-3adb47057b2f");
        public static Guid OspGDoublePrime= new Guid(" 9c222cbd-9fa5-4762-baa9-01e197cdf948");
        public static Guid OspEtaStar= new Guid(" 077c3311-7897-4231-ab7b-4c50b121cf2a");
        public static Guid OspEStar= new Guid(" 57bb4819-2941-45af-80b1-9a8166ddb3f6");
        public static Guid OspEPrime= new Guid(" dc54b206-cffd-46e5-a86d-e209eadda558");
        public static Guid OspEDoublePrime= new Guid(" 1fed04cd-f6e3-490d-b81e-483dd30a3dca");
        public static Guid OspExtensionalEtaStar = new Guid("eb22cebb-55c0-4c1d-9056-8d4ac5df6dd7");
        public static Guid OspDelta= new Guid(" 584f6c8e-2c4f-451f-9548-fd7bd182c50a");
        public static Guid OspTanDelta= new Guid(" d6db38e1-e1d0-4aac-8b40-ef9a4b8590d8");

        /// <summary>
        /// 2D-suffixed counterparts of the Osp strain, stress, delta, tan delta, GStar, GPrime,
        /// GDoublePrime and EtaStar fields, with an orientation angle among them. Plain and
        /// extensional strain and stress follow.
        /// </summary>
        public static Guid OspOscillatoryStrain2D = new Guid(" 3591876d-e90e-47a7-895c-e21253968dfa");
        public static Guid OspOscillatoryStress2D= new Guid(" ebcb7eb7-1989-4e27-b196-fd27e042fc69");
        public static Guid OspOrientationAngle= new Guid(" 9c3f16dc-8dd5-4ea5-a917-d3f4e10d08d4");
        public static Guid OspDelta2D= new Guid(" 922ce818-fae2-4af6-9da8-566a1ccabed5");
        public static Guid OspTanDelta2D= new Guid(" f342c0ae-8b5c-403f-8394-fbdcf983e5a6");
        public static Guid OspGStar2D= new Guid(" e2a1be70-3229-4ed8-a4d7-96ff05c05ddd");
        public static Guid OspGPrime2D= new Guid(" 16cc1c73-7e59-4202-ab2d-cd2904aa32d5");
        public static Guid OspGDoublePrime2D= new Guid(" 296fecd7-0c83-4633-a292-8b5d63f7d8d2");
        public static Guid OspEtaStar2D= new Guid(" a2155313-a520-4448-8fa7-be441f869234");
        public static Guid OspStrain= new Guid(" 5e481641-62ba-426c-9ebe-6fd6eb27596b");
        public static Guid OspExtensionalStrain = new Guid("fa5d99c1-85f1-4c8f-ba93-91fad6c305c3");
        public static Guid OspStress= new Guid(" fcbd22b4-d05e-4874-98ee-fde373544e83");
        public static Guid OspExtensionalStress = new Guid("3f77bb74-bd95-493b-992e-c323fa3c8469");

        /// <summary>
        /// Motor temperature identifier, standing alone before the label fields.
        /// </summary>
        public static Guid MotorTemp = new Guid(" 7b79ce35-e877-429b-805d-ca7b1ed5203d");

        /// <summary>
        /// Label "Angular or Strain" for angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid StrainOrAngularEntered= new Guid(" f1696d98-f8b5-4d30-8e86-a505847ec857");

        /// <summary>
        /// Label "Strain" for displacement quantity entered in oscillatory mode for axial measurements.
        /// </summary>
        public static Guid StrainEntered= new Guid(" e9eb1320-761e-4f83-91e7-1d9d9162d637");

        /// <summary>
        /// Label "Angular" for angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid AngularEntered = new Guid(" 9c24ef94-4565-4a18-b5bb-017e85875446");

        /// <summary>
        /// Label "Strain or Angular" for strain/angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid StrainOrAngularEnteredOsc = new Guid(" ade88615-1d86-4c72-80c2-96414fb77dab");

        /// <summary>
        /// Label "Strain" for displacement quantity entered in oscillatory mode.
        /// </summary>
        public static Guid StrainEnteredOsc = new Guid(" 63f83c44-7822-4b95-81e1-ce925ee7f2af");

        /// <summary>
        /// Label "Angular" for angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid AngularEnteredOsc = new Guid(" c0d84eee-e973-4ecc-b3d0-b3ec5df969fa");

        /// <summary>
        /// Label "Strain" for in some places and "Displacement" in others linear quantity entered in oscillatory mode.
        /// </summary>
        public static Guid LinearEnteredOsc= new Guid(" d2003f36-0b8c-41c8-b51b-2360e0288c90");

        /// <summary>
        /// Label "Velocity or Shear Rate" for strain/angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid VelocityOrShearRateEntered= new Guid(" afc1ef8f-570a-4252-a3a8-5eb1d257cbbb");

        /// <summary>
        /// Label "Velocity" for displacement quantity entered in oscillatory mode.
        /// </summary>
        public static Guid VelocityEntered = new Guid(" d42f3092-ff2d-4046-82d6-4b420f10490b");

        /// <summary>
        /// Label "Shear Rate" for angular quantity entered in oscillatory mode.
        /// </summary>
        public static Guid ShearRateEntered= new Guid(" b401a69a-6728-4d28-b9dd-0b676d1fadef");

        /// <summary>
        /// Panel status identifiers. Gap, Motor, Temperature and Transducer each have a second
        /// field with the suffix 2, and Axial has only one. Several of these strings share every
        /// group after the first, but Guid equality compares all sixteen bytes, so they remain
        /// distinct values.
        /// </summary>
        public static Guid AxialPanelStatus= new Guid(" 28222c32-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid GapPanelStatus = new Guid(" 38333c33-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid GapPanelStatus2= new Guid(" 265fec4e-47bc-4f66-a824-3c088cb612d9");
        public static Guid MotorPanelStatus= new Guid(" 48444c34-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid MotorPanelStatus2 = new Guid(" 58555c35-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid TemperaturePanelStatus= new Guid(" 68666c36-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid TemperaturePanelStatus2= new Guid(" 78777c37-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid TransducerPanelStatus = new Guid(" 98999c39-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid TransducerPanelStatus2 = new Guid(" 88888c38-cd35-4b6a-99ff-82c85a1382c6");
        /// <summary>
        /// Fixture identifiers for the shear sandwich spacer, the mixed-clamp bending type, free
        /// bending frame and clamp, and clamped bending type, frame and clamp. Upper and lower
        /// linear compliance follow.
        /// </summary>
        public static Guid ShearSandwichSpacer = new Guid("E4F5937F-B1BC-47C9-850A-51EF9CFC73EA");
        public static Guid MixedClampBendingType = new Guid("aa728168-f6d7-4976-90ee-939a638f6949");
        public static Guid FreeBendingFrame = new Guid("1087229e-8c81-464d-9f43-af427ce3721b");
        public static Guid FreeBendingClamp = new Guid("c1a403db-c8a2-4674-9c06-958deb76de41");
        public static Guid ClampedBendingType = new Guid("6a72ea1b-99f1-44ba-8e31-c1e5b24aa463");
        public static Guid ClampedBendingFrame = new Guid("d0db3285-61ac-4918-a3c3-e951c1d53d8e");
        public static Guid ClampedBendingClamp = new Guid("5963c909-53f6-4e6d-812c-e366b2d038b5");
        public static Guid LinearUpperCompliance = new Guid("2cd40943-7015-49bc-acc1-78fa068bdd0d");
        public static Guid LinearLowerCompliance = new Guid("bf418aa6-fd5f-4d19-a9a3-dd8b8ebfdb17");

        /// <summary>
        /// Clamp, film and spacer compliance identifiers in uppercase form without a leading space.
        /// Guid.ToString() prints them in lowercase like the rest.
        /// </summary>
        public static Guid ClampCompliance = new Guid("EC415556-1A92-4483-ACC1-64D18D232567");
        public static Guid FilmCompliance = new Guid("A8C1DB9A-769A-4DB1-8DEE-BB1F2EAD70AF");
        public static Guid SpacerCompliance = new Guid("FC1395A5-862A-4199-BAE4-D936C290EA54");

        /// <summary>
        /// Active option identifier in braced form.
        /// </summary>
        public static Guid ActiveOptionID = new Guid("{81264DAC-053B-4A25-B30C-EC3829274AF3}");

        /// <summary>
        /// OSP enable flag, phase lag, residual phase lag and input gain identifiers.
        /// </summary>
        public static Guid EnableOSPFlag= new Guid(" c3d278f1-2934-408e-8e73-d37ec2a07d56");
        public static Guid PhaseLag = new Guid(" 94b9213c-ab68-49d2-a68f-10eba6b1973a");
        public static Guid ResidualPhaseLag= new Guid(" 474f25d4-4996-456a-a30b-d2f4d06cf1ab");
        public static Guid InputGain = new Guid(" 17c4cd4f-f2e5-4db5-b341-9930bd7be038");

        /// <summary>
        /// TMA and fatigue procedure identifiers. FatigueCycles, without the Procedure prefix, is a
        /// separate value from ProcedureFatigueCycles, so the two names cannot be used
        /// interchangeably.
        /// </summary>
        public static Guid ProcedureTMAMode = new Guid("c06a5bd5-d21c-4cd2-b31c-b8fa6a03eed3");
        public static Guid ProcedureFatigueMode = new Guid("398c531d-ac99-465c-8862-bd25304747f9");
        public static Guid ProcedureFatigueCycles = new Guid("aa19953f-acfb-4d3a-871d-94949c15f92e");
        public static Guid FatigueCycles = new Guid("00b684d9-ae1a-40ad-9318-c00426647d4e");
        public static Guid ProcedureFatigueDataRate = new Guid("7b36fdae-2c4e-43bd-8163-ebfad5f71d9b");
        /// <summary>
        /// Strain ratio, pretension ratio and stiffness identifiers for the torque and N
        /// transducers. XducerStiffness and NXducerStiffness follow the same X and N split as the
        /// compliance runs.
        /// </summary>
        public static Guid StrainRatioLinear = new Guid(" fd56e0bb-368f-4da1-b9b6-5f46f076be3b");
        public static Guid PretensionRatio = new Guid(" 78c03131-b4e6-4630-9e2d-fe2292cbb1b4");
        public static Guid XducerStiffness = new Guid(" bdfcc777-0c54-4b9e-91c0-ecc4f5ea2aac");
        public static Guid NXducerStiffness = new Guid(" 71709469-105b-4990-87c8-2a1b94116bf1");
        public static Guid AresGapHandling = new Guid(" 69038f44-e74c-4272-81ae-cd08da651f0c");

        /// <summary>
        /// DSP command log option identifier.
        /// </summary>
        public static Guid OptionDSPCmdLog = new Guid(" 4b62dfb9-66bb-4fa8-a8ed-e5e61bafa578");

        public static Guid LowerGeometryMass = new Guid(" d848a589-313a-40d8-91b3-1e7602824b07");

        /// <summary>
        /// Clamp-size identifiers for clamped and free bending, separate from the frame and clamp
        /// fields declared earlier.
        /// </summary>
        public static Guid ClampedBendingClampSize = new Guid(" 27728c95-eb5e-4dc1-8d9b-1036ae93d824");
        public static Guid FreeBendingClampSize = new Guid(" 954d6953-16ad-4bf5-a410-343fb1784fcd");

        /// <summary>
        /// Fifteen ControlGap identifiers covering close mode, start and end, rates, force command,
        /// limits, times, a prompt flag and text, and close and trim distances. The names include
        /// both Rate and HenckyRate, and both MaxForce and TimeMaxForce. Each of these is its own
        /// value.
        /// </summary>
        public static Guid ControlGapCloseMode = new Guid(" a900d0ab-076e-4773-93a8-30ab76c03e0f");
        public static Guid ControlGapStart = new Guid(" b8898dc9-7c4c-449b-829b-1c5fada55302");
        public static Guid ControlGapEnd = new Guid(" 3ecf40aa-7ae2-4e2a-9b30-8a2b3767489e");
        public static Guid ControlGapRate= new Guid(" 786af99e-2bdc-4acc-81dc-25ed9f0edaf7");
        public static Guid ControlGapHenckyRate = new Guid(" db7ed5cd-330e-48c2-b5ea-514cdd47e118");
        public static Guid ControlGapForceCmd = new Guid(" cfc091c6-0006-47d3-baa0-d4c3710ff0f7");
        public static Guid ControlGapMaxRate= new Guid(" 82fd4beb-ffb9-4a58-ac1b-52f1ad61c8b3");
        public static Guid ControlGapMaxForce= new Guid(" 6d7c3bcc-4dca-46be-b3aa-ce7c01eeb160");
        public static Guid ControlGapLoadTime= new Guid(" 44d15877-5d70-4ca0-afec-dd8d5c360f15");
        public static Guid ControlGapMaxTime = new Guid(" 875296cb-e10d-440c-a8bb-b7b745db4508");
        public static Guid ControlGapTimeMaxForce= new Guid(" d05dc887-efbd-41d7-8757-d961fb3e63f5");
        public static Guid ControlGapPromptFlag = new Guid(" fdee15a7-d324-45ca-b842-fbfa55f234bc");
        public static Guid ControlGapPromptText = new Guid(" 05f327b8-e355-445a-8424-66dca2b78b88");
        public static Guid ControlGapCloseDistance = new Guid(" 6c986215-4754-42d0-9edc-6a67a5663162");
        public static Guid ControlGapTrimDistance = new Guid(" 6342ea88-da7d-4150-bd3f-12bf899a3c6f");

        /// <summary>
        /// Terminate-on and terminate-on-mod-change procedure identifiers.
        /// </summary>
        public static Guid ProcedureTerminateOn = new Guid(" 90629de9-abde-4249-8a37-e9150b0a8ca8");
        public static Guid ProcedureTerminateModChng = new Guid(" c5c32679-c8cf-4fe5-b8e3-1bb463f55b27");

        /// <summary>
        /// Fifteen temperature-offset table identifiers numbered with two digits, 01 to 15. Code
        /// that maps an integer to a field must use the padded name, so 7 becomes TempOffsetTbl07
        /// while 12 stays TempOffsetTbl12.
        /// </summary>
        public static Guid TempOffsetTbl01 = new Guid(" 343516b2-dd56-4c20-b844-54e48542c131");
        public static Guid TempOffsetTbl02 = new Guid(" 13264c75-1e25-4b95-b9d5-55b2900b2141");
        public static Guid TempOffsetTbl03 = new Guid(" 4deefd1f-dfe0-42ea-a827-a22cb26c96f3");
        public static Guid TempOffsetTbl04 = new Guid(" aa03c7de-b588-4806-b0e4-9d495862e5c5");
        public static Guid TempOffsetTbl05 = new Guid(" b0972fe6-ad0d-4f12-9d2a-88ea54858c3c");
        public static Guid TempOffsetTbl06 = new Guid(" 64db20ea-9a9a-4e96-8cd1-f7abc7851726");
        public static Guid TempOffsetTbl07 = new Guid(" c21d8164-3cb6-44d8-a896-e712b7c56ea0");
        public static Guid TempOffsetTbl08 = new Guid(" cb5fbddb-4719-495c-a04c-567c7d446412");
        public static Guid TempOffsetTbl09 = new Guid(" 1ee6fa0d-a1c8-477c-8862-fb2328ab2646");
        public static Guid TempOffsetTbl10 = new Guid(" 68a61180-e472-4352-be1a-061a69c49c3d");
        public static Guid TempOffsetTbl11 = new Guid(" 9935f0d6-97ff-456b-a2bc-43335916a1c5");
        public static Guid TempOffsetTbl12 = new Guid(" 860a7d25-aa51-4ec0-93b4-65fd938fd32b");
        public static Guid TempOffsetTbl13 = new Guid(" f679e407-a5fb-4555-95af-99a403e0b3f7");
        public static Guid TempOffsetTbl14 = new Guid(" 487c56c2-0d5f-4c91-a968-1ffae0a65f6e");
        public static Guid TempOffsetTbl15 = new Guid(" 56ca69bd-6571-4dd2-b412-2a469f482cc4");

        // tart termination and equilibration variable guids
        public static Guid TartStepTermination = new Guid("3430e3a6-1633-421c-b07b-41b5670f266e");

        /// <summary>
        /// Termination and equilibration lists for the oscillation procedure, each held as a Vars
        /// field and a VarId field. The same four-field pattern repeats for step, flow, gap and
        /// ext. Repeat pairs follow for gap and ext, and the osc, step and flow repeat pairs appear
        /// later in the class.
        /// </summary>
        public static Guid TartProcOscTermVars= new Guid(" 967607b5-2ede-4963-80f4-122fe18cb59d");
        public static Guid TartProcOscTermVarId = new Guid(" a4d12e56-2bbe-42f7-a6ca-f7cb917d136b");
        public static Guid TartProcOscEquilVars = new Guid(" 8a526451-f0ae-4c7c-b0d2-4e179a416098");
        public static Guid TartProcOscEquilVarId= new Guid(" a78d931c-9cd8-4fad-96bc-0bb08db56f6c");

        /// <summary>
        /// Step counterparts of the four oscillation fields above. A Vars field and its VarId
        /// partner are distinct values, and the pairing is by name only.
        /// </summary>
        public static Guid TartProcStepTermVars = new Guid(" f02bb47d-c93d-474a-9957-b5f5ab80bab5");
        public static Guid TartProcStepTermVarId = new Guid(" d6b5258e-9144-491e-956d-b391197dace2");
        public static Guid TartProcStepEquilVars = new Guid(" 3c1b4c0c-712c-45ee-b149-795dee6c6416");
        public static Guid TartProcStepEquilVarId = new Guid(" c8b07806-d176-4306-95f2-5d8327524b43");

        /// <summary>
        /// Flow counterparts, in the same term-then-equil order.
        /// </summary>
        public static Guid TartProcFlowTermVars= new Guid(" 63a0d4a0-1d82-47cb-9708-376ac8886754");
        public static Guid TartProcFlowTermVarId= new Guid(" ef8db065-e967-4e97-a1dc-7f668b8e95ae");
        public static Guid TartProcFlowEquilVars = new Guid(" 70d21dd6-d91c-4fc5-ab98-f9098dfa2b4d");
        public static Guid TartProcFlowEquilVarId= new Guid(" 11713bf2-a3ee-4241-a30d-e4ae54e8ad81");

        /// <summary>
        /// Gap counterparts, in the same term-then-equil order.
        /// </summary>
        public static Guid TartProcGapTermVars = new Guid(" 85d2e756-370f-4fef-ae8f-cd4b0f993ed2");
        public static Guid TartProcGapTermVarId= new Guid(" 994bcc81-be4f-40ef-8900-f05fd2d0d315");
        public static Guid TartProcGapEquilVars = new Guid(" 1865c089-92f7-4b86-8bea-fd7bba51a5a0");
        public static Guid TartProcGapEquilVarId= new Guid(" 4784970c-e6c3-48dc-b6ee-0ac7ed325a5c");

        /// <summary>
        /// Gap repeat pair, declared right after the gap term and equil pairs.
        /// </summary>
        public static Guid TartProcGapRepeatVars = new Guid(" 1e5d7a90-5b2c-420e-bcb5-a5b066fe6bd5");
        public static Guid TartProcGapRepeatVarId = new Guid(" 19df8c9a-a182-4f44-961e-436ab0f9ee50");

        /// <summary>
        /// Ext term and equil pairs. The ext repeat pair follows directly.
        /// </summary>
        public static Guid TartProcExtTermVars= new Guid(" 21c9daf9-ba23-4874-a9e3-e183a4e85d07");
        public static Guid TartProcExtTermVarId= new Guid(" 9a7ffbad-0cca-40e0-8f31-f0a7fad7745f");
        public static Guid TartProcExtEquilVars = new Guid(" 7471fa34-9dc5-4187-8b6c-29089d3a3533");
        public static Guid TartProcExtEquilVarId= new Guid(" 6060bd7c-869f-41ff-9c18-7654d117ea8e"); 

        public static Guid TartProcExtRepeatVars = new Guid(" 0712cd4a-fcdd-435e-9fbf-f4f3492fb903");
        public static Guid TartProcExtRepeatVarId = new Guid(" 37aeaca8-3da1-4a77-8291-5f69fbcf6719");

        // deta tart termination variable guids
        public static Guid TartProcDetaTermVars = new Guid("593A2C46-9689-4D91-AE0E-C44C51B2531B");
        /// <summary>
        /// The Deta set is written uppercase without a leading space, with its term, equil and
        /// repeat pairs declared together.
        /// </summary>
        public static Guid TartProcDetaTermVarId = new Guid("BA3D1EF6-01E1-4F9A-B6CA-C15744FCD783");
        public static Guid TartProcDetaEquilVars = new Guid("AD5FB531-0447-47D7-BDA0-6974DC4F35EB");
        public static Guid TartProcDetaEquilVarId = new Guid("FD801622-9C48-4AC7-96DA-DF6FAE579480");
        public static Guid TartProcDetaRepeatVars = new Guid("5C51418E-3BD6-4967-BDD7-EF447EDFEF53");
        public static Guid TartProcDetaRepeatVarId = new Guid("F7FBB9ED-1929-44B1-ABD2-BC4D5A6EDB83");

        /// <summary>
        /// Six DetaDma fields in the same term, equil and repeat order as the Deta set above,
        /// making twelve fields across the two sets.
        /// </summary>
        public static Guid TartProcDetaDmaTermVars = new Guid("C5BE4307-F322-45A8-B89E-FE7028D338AB");
        public static Guid TartProcDetaDmaTermVarId = new Guid("DDD5ECA8-A28F-4DFA-84C1-D04E0E060D9B");
        public static Guid TartProcDetaDmaEquilVars = new Guid("16F93480-8541-4718-A9F4-4F1AB13AB4C9");
        public static Guid TartProcDetaDmaEquilVarId = new Guid("470DD45A-CBD6-420F-824B-16CCDE2FC6BB");
        public static Guid TartProcDetaDmaRepeatVars = new Guid("295BCA15-6516-4CC2-99C7-7AACC0B2E290");
        public static Guid TartProcDetaDmaRepeatVarId = new Guid("5CFA6117-2BDB-427A-B4BF-D862116A9B94");

        /// <summary>
        /// Averaging-time adjustment switch and averaging time.
        /// </summary>
        public static Guid ProcedureAdjAvgTimeOn = new Guid(" e59264a9-4f56-46ce-82f8-9663d2472174");
		public static Guid ProcedureAvgTime = new Guid("9597d8b6-ebf4-45fa-8b6b-083aea928bd6");

        /// <summary>
        /// The oscillation repeat pair, declared apart from the oscillation term and equil pairs. A
        /// search for every oscillation list field has to cover both places.
        /// </summary>
        public static Guid TartProcOscRepeatVars= new Guid(" e874bdef-f3e4-4df7-9871-5f5fde752da6");
        public static Guid TartProcOscRepeatVarId= new Guid(" 2379de06-f86b-4017-b396-3b47c5b33bf5");

        /// <summary>
        /// Step repeat pair, likewise separate from its term and equil pairs.
        /// </summary>
        public static Guid TartProcStepRepeatVars = new Guid(" e61311e7-7405-4552-b95b-e2b4de0f8239");
        public static Guid TartProcStepRepeatVarId = new Guid(" 3c1d5a91-4b6b-4b1d-83fd-bc372a82b63c");

        /// <summary>
        /// Flow repeat pair, the last of the split-out repeat pairs.
        /// </summary>
        public static Guid TartProcFlowRepeatVars = new Guid(" 83c27e9f-22f6-486d-9053-eb19f4ad8bb3");
        public static Guid TartProcFlowRepeatVarId = new Guid(" a4871153-0961-4c53-be87-e225222268e6");

        /// <summary>
        /// Ramp-rate identifiers for zones 1 to 4, matched by number to the end-temperature zones
        /// below. Zone numbers start at 1.
        /// </summary>
        public static Guid ProcedureTempRampRateZone1 = new Guid(" 040ee6f6-983e-4475-8b2c-7558bb2e387a");
        public static Guid ProcedureTempRampRateZone2 = new Guid(" 2b10989b-838d-4a6e-9c71-82b21bc9002b");
        public static Guid ProcedureTempRampRateZone3 = new Guid(" 5462d88a-8dc6-417c-beb0-d9bdacd59a2b");
        public static Guid ProcedureTempRampRateZone4 = new Guid(" 819b8373-c704-4688-bb58-95bbbce9267c");

        /// <summary>
        /// End temperature for zones 1 to 4.
        /// </summary>
        public static Guid ProcedureEndTempZone1 = new Guid(" 372b3f9a-ea1f-4262-a258-8691f5b3d4ac");
        public static Guid ProcedureEndTempZone2 = new Guid(" 6ede3167-c4bd-4dca-96ac-15e421eaac7b");
        public static Guid ProcedureEndTempZone3 = new Guid(" 48fcc899-079c-4efa-a539-9adaeb901004");
        public static Guid ProcedureEndTempZone4 = new Guid(" 2563f99e-8b0b-445c-bb96-6476d5861fd2");

        /// <summary>
        /// Ramp temperature bounds. The class records no relation between min and max, so any check
        /// that min does not exceed max belongs to the caller.
        /// </summary>
        public static Guid ProcedureMaxRampTemp = new Guid(" f70af8a0-3deb-428d-a40a-a2cf27e1ce75");
        public static Guid ProcedureMinRampTemp = new Guid(" d7957478-6fc0-43ce-b669-4944b90476df");

        /// <summary>
        /// Ten ortho-strain identifiers in absolute and Percent pairs: start, end, increment,
        /// discrete list and alternate. Each absolute field has a Percent partner with a separate
        /// value.
        /// </summary>
        public static Guid ProcedureOrthoStrain= new Guid(" 909aea2c-4b7d-41b8-b07c-a42b5c51b9e1");
        public static Guid ProcedureOrthoStrainPercent= new Guid(" cbfefe8c-bdf7-4e6e-90be-35c96c08addd");
        public static Guid ProcedureEndOrthoStrain= new Guid(" 99974969-ea51-471d-bc50-dffba4d06dec");
        public static Guid ProcedureEndOrthoStrainPercent= new Guid(" 2eead984-228a-4eba-9f83-fc6218862109");
        public static Guid ProcedureOrthoStrainIncrement= new Guid(" 7bec0052-9326-49a8-a75a-40fc07e6c858");
        public static Guid ProcedureOrthoStrainPercentIncrement= new Guid(" 180ab8ec-b9b8-42b1-8d51-1a032803796f");
        public static Guid ProcedureDiscreteOrthoStrains= new Guid(" 807ce6f3-9b22-4c1f-b558-8d131ecd7b7b");
        public static Guid ProcedureDiscreteOrthoStrainPercents= new Guid(" 2568f313-6176-4add-b379-4dd823bdfad7");
        public static Guid ProcedureAltOrthoStrain= new Guid(" 3367dae4-84d6-43d3-8bac-85d8a7e05850");
        public static Guid ProcedureAltOrthoStrainPercent= new Guid(" 85e810bd-ae85-441c-9439-befbb49b0767");

        /// <summary>
        /// Angular frequency start, end and increment. The plain frequency set below adds discrete
        /// lists for both plain and angular frequencies.
        /// </summary>
        public static Guid ProcedureAngularOspFreq= new Guid(" 17180a71-78b1-46da-bc99-ce7afef237a2");
        public static Guid ProcedureEndAngularOspFreq= new Guid(" a3a05074-f5c5-4ecd-9157-43ccc8bd7671");
        public static Guid ProcedureAngularOspFreqIncrement= new Guid(" 3d28a27a-47e6-4767-8045-f1c714e7e793");

        /// <summary>
        /// Plain frequency start, end and increment, then the discrete lists.
        /// </summary>
        public static Guid ProcedureOspFreq= new Guid(" 3bd0248b-1e29-45f7-87a7-b72e9de7630d");
        public static Guid ProcedureEndOspFreq= new Guid(" f2b753bb-3bd7-4680-8f31-cb971304038f");
        public static Guid ProcedureOspFreqIncrement= new Guid(" 4a6352a4-71bd-4183-be19-764c8edead43");
        public static Guid ProcedureDiscreteOspFreqs= new Guid(" 2f268a40-e2ca-4530-a003-ab74bc11130e");
        public static Guid ProcedureDiscreteAngularOspFreqs= new Guid(" ca3f8e50-56f0-45b2-9c81-3d64c8e82a0b");

        /// <summary>
        /// Resultant strain and its percent form.
        /// </summary>
        public static Guid ProcedureResultantStrain= new Guid(" 65f8f1ac-482c-467e-a51e-9366d8b24600");
        public static Guid ProcedureResultantStrainPercent= new Guid(" b4d78a7c-f678-4261-a0e2-19af94b1da5e");

        /// <summary>
        /// Strain-ratio identifiers in absolute, percent and discrete forms. Percent final and
        /// increment fields follow, and a separate init, final and increment set comes further on.
        /// The Percent and non-Percent final fields are distinct values.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatio= new Guid(" 71e963e8-670b-415f-b02a-cc7736e2fe3c");
        public static Guid ProcedureOrthoStrainRatioPercent= new Guid(" f4dc4116-effc-4c58-891a-c44fe5f79860");
        public static Guid ProcedureOrthoDiscreteStrainRatio = new Guid(" 418ce981-b5a5-4338-ac63-846a2a83f1c6");

        public static Guid ProcedureOrthoStrainRatioPercentFinal= new Guid(" 16914efb-12f6-42a2-b922-a66d1942f38a");
        public static Guid ProcedureOrthoStrainRatioPercentIncr = new Guid(" 6af23ea7-846b-4e5c-933b-85f06c06266c");

        /// <summary>
        /// OSP shear mode and amplitude mode identifiers.
        /// </summary>
        public static Guid ProcedureOSPShearMode= new Guid(" 85c98911-801a-42fd-9dfd-3ee27a3dc0ad");
        public static Guid ProcedureOSPAmplMode= new Guid(" 74a50056-0239-422c-b2c0-5d4d559bd382");

        public static Guid ProcedureOrthoStrainRatioInit = new Guid(" 9bf9f1a1-096b-4bf4-87e7-5a3b04793fa3");
        public static Guid ProcedureOrthoStrainRatioFinal = new Guid(" 65511a3a-9945-4617-97f1-ec79704ecfe0");
        public static Guid ProcedureOrthoStrainRatioIncr= new Guid(" f440b7fb-aad5-49fd-bdd8-18a8869799d9");

        /// <summary>
        /// OSP strain mode, phase offset and steady delay.
        /// </summary>
        public static Guid ProcedureOSPStrainMode = new Guid(" 0e0adadc-5206-4645-a71b-d5ace9e6c5c1");
        public static Guid ProcedureOSPPhaseOffset = new Guid(" 496b3c75-e87d-44c8-99a4-315532276268");
        public static Guid ProcedureOSPStdyDelay= new Guid(" 66b7404b-b205-4f24-95ab-741fdb4640c5");

        /// <summary>
        /// Oscillation strain zero and its percent form.
        /// </summary>
        public static Guid ProcedureOscStrainZero = new Guid(" 2b675ce3-d725-4c00-bf33-7364984380e5");
        public static Guid ProcedureOscStrainZeroPercent = new Guid(" 1f207f9e-b8b8-4a0c-b334-53ff0489a080");

        /// <summary>
        /// Phase derivative, magnitude derivative and normalized magnitude identifiers.
        /// </summary>
        public static Guid PhaseDerivative = new Guid("052D1557-EC89-4BD8-B989-9337621212D6");
        public static Guid MagnitudeDerivative = new Guid("E00A9445-7CA0-490F-9FD5-5E47223447EB");
        public static Guid NormalizedMagnitude = new Guid("B89BB3B3-F812-4AFE-A5A7-594332498080");

        /// <summary>
        /// Calibration-date identifiers for tool mass, expansion and alignment and for DMA
        /// compliance and film compliance. Only the key is held here, and this class neither stores
        /// nor checks any date.
        /// </summary>
        public static Guid GeometryToolMassCalDate = new Guid(" 65d1c8f9-c16e-489d-81a5-b5867c82946e");
        public static Guid GeometryToolExpanCalDate= new Guid(" cf189524-35ff-4d47-afe3-5e847d368a47");
        public static Guid GeometryToolAlignmentCalDate = new Guid(" 5d0ac958-b923-4634-9233-fdbc9d07514d");
        public static Guid GeometryDMAComplianceCalDate= new Guid(" 372AB108-E601-405D-BABA-99E116E41DAB");
        public static Guid GeometryDMAFilmComplianceCalDate = new Guid(" 26D526EF-AC6B-4651-8750-8B93E52A43B3");

        /// <summary>
        /// Oscillation smoothing switch and smoothing width.
        /// </summary>
        public static Guid ProcedureOscSmoothOn= new Guid(" 436CD7B7-9CCA-4B95-9135-5D29A710E8B8");
        public static Guid ProcedureOscSmoothWidth= new Guid(" E668F4B2-BE0E-490E-912A-138186B70F94");

        /// <summary>
        /// Control-parameter identifiers for oscillation, strain ramp, stress ramp, oscillation
        /// strain and oscillation stress.
        /// </summary>
        public static Guid ProcedureOscCntrlParameter = new Guid(" c10a6e18-0ec7-474b-a1da-5bfead9128d4");
        public static Guid ProcedureStrainRampCntrlParameter = new Guid(" a83850d6-dea4-4af7-80fa-23c5002c4aa8");
        public static Guid ProcedureStressRampCntrlParameter = new Guid("B9E812BC-736F-49FF-800B-B700C7EC299F");
        public static Guid ProcedureOscStrainCntrlParameter = new Guid(" 47b657f3-ff1f-4555-8afd-c563bd624a86");
        public static Guid ProcedureOscStressCntrlParameter = new Guid(" c825c402-704c-4a51-b70c-87fc640a5d57");

        /// <summary>
        /// Oscillation correction mode identifier.
        /// </summary>
        public static Guid ProcedureOscCorrMode = new Guid(" 3137b76e-c209-48a4-87ff-f475759ace89");

        /// <summary>
        /// End-of-test clamp mode, GCA autofill and purge. The purge string is braced, which parses
        /// like the others.
        /// </summary>
        public static Guid ProcedureEOTClampMode= new Guid(" b4e4fad8-1af7-48d5-88f0-e8931ff26bc4");
        public static Guid ProcedureEOTGCAAutoFill= new Guid(" 941079d8-250a-4777-85c6-f4f7782ea5bb");
        public static Guid ProcedureEOTPurge = new Guid("{95B9C607-5096-4419-844D-6CCDE657D583}");

        /// <summary>
        /// End-of-test modulus switch with its below and above bounds, then the end-of-test
        /// temperature mode and temperature.
        /// </summary>
        public static Guid ProcedureEOTAutoEndModulus = new Guid(" 49173319-ba4d-4051-ad2f-e5923e04ad2a");
        public static Guid ProcedureEOTEndModulusBelow = new Guid(" 77e13e9f-d1de-4e50-aea3-dc67bbc606c2");
        public static Guid ProcedureEOTEndModulusAbove = new Guid(" 033787f0-6082-4fe5-a0f0-a595507e2a57");
        public static Guid ProcedureEOTTempMode = new Guid(" 35c63a4b-c472-4200-9e06-446f15a76997");
        public static Guid ProcedureEOTTemperature= new Guid(" 40a81a0d-89c8-44a4-9700-be856e94f05a");

        /// <summary>
        /// Oscillatory linear displacement start, end, discrete list and increment.
        /// </summary>
        public static Guid ProcedureOscillatoryLinearDisp = new Guid(" f1a8801c-a4c0-4484-a6ad-af9130cbaad9");
        public static Guid ProcedureEndOscillatoryLinearDisp = new Guid(" 5c505e8e-9a58-4b8a-a1d9-fc4df654fd3a");
        public static Guid ProcedureOscLinearDispDiscrete = new Guid("AE5F5AB3-195C-4AC5-B24B-4F4E4E89C6A9");
        public static Guid ProcedureOscillatoryDispIncrement= new Guid(" e9bbe5c1-f0af-48ce-bb5a-8be0dffb50fd");

        /// <summary>
        /// Auto-range mode with minimum and maximum displacement. No ordering rule between the two
        /// bounds is expressed here.
        /// </summary>
        public static Guid ProcedureAutoRangeMode= new Guid(" ab06c3dc-c912-4834-865b-abaa2f4e8edb");
        public static Guid ProcedureMinDisplacement= new Guid(" d62b23e0-5b76-4d26-8374-4fda7371bd38");
        public static Guid ProcedureMaxDisplacement= new Guid(" a0b7f8c7-1238-4d35-98ff-6d591ecdc665");

        /// <summary>
        /// Oscillation strain start, end, increment and discrete list.
        /// </summary>
        public static Guid ProcedureOscStrain= new Guid(" e5445e27-5cbd-4318-92d9-8a08a7f593ca");
        public static Guid ProcedureOscStrainEnd = new Guid("25B791C7-350C-431F-9771-853E345DAB09");
        public static Guid ProcedureOscStrainIncr = new Guid("6044C451-E1D9-49D4-A76D-9D9F6D03BF43");
        public static Guid ProcedureOscStrainDiscrete= new Guid(" D3DE68A5-438D-4C5D-B3AC-FA4A05F304F8");

        /// <summary>
        /// Transient strain start, end and increment.
        /// </summary>
        public static Guid ProcedureTransientStrain= new Guid(" 886d2e40-310a-496d-886a-ed01300d11b5");
        /// <summary>
        /// This string has a space before its opening brace. The parser trims the space and accepts
        /// the braced form, so the result is the same as writing the value bare.
        /// </summary>
        public static Guid ProcedureEndTransientStrain = new Guid(" {179C018C-C707-4920-A258-44B8EA4439BF}");
        public static Guid ProcedureTransientStrainIncr= new Guid(" 11A811B5-8D40-4640-9144-4C653E49800D");

        /// <summary>
        /// Strain rate, displacement rate, transient variable type and recovery time.
        /// </summary>
        public static Guid ProcedureStrainRate= new Guid(" 4aebe86e-9eec-4b9b-8c98-cd2118b9e415");
        public static Guid ProcedureDisplacementRate= new Guid(" 2aea373b-d71b-4599-99d9-df5826cd9000");
        public static Guid ProcedureTransVarType= new Guid(" 1c019f77-6d4a-4938-94a7-0ab216b036c2");
        public static Guid ProcedureRecoveryTime = new Guid("03a26b8c-75b0-4a87-90be-1cea7b9368e3");

        /// <summary>
        /// Sample delimiter and custom template text identifiers. Neither the delimiter nor the
        /// template text is stored in this class.
        /// </summary>
        public static Guid SampleDelimiter = new Guid(" 78cfa9b8-81fe-4887-b809-3b4b3b880145");
        public static Guid SampleCustomTemplateText = new Guid("2078de31-f561-4ae7-b02a-1b16d44cdf34");

		/// <summary>
		/// Calibration identifiers for discrete, normalized and corrected force and for relative
		/// displacement.
		/// </summary>
		public static Guid DiscreteCalForce= new Guid("B1F9856A-DAE9-42AA-9A4B-32B3C7F782C7");
        public static Guid NormalizedCalForce = new Guid("9802C2C1-D293-4F98-9B27-152873D5AE82");
        public static Guid CorrectedCalForce = new Guid("59B77784-C723-4807-B783-E284F127A012");
        public static Guid RelativeCalDisp = new Guid("57525D19-BB40-4B8D-837B-4B116368691D");
        /// <summary>
        /// Fourteen ControlDMA identifiers covering force, tracking, modes, frequency, amplitude,
        /// strain, force and stress. The Hz and RadSec frequency entries are separate values, and
        /// the nested IndexFrequency enum names the same two units. For the same frequency, the Hz
        /// number is 2π times smaller, so 2 Hz is about 12.57 rad/s.
        /// </summary>
        public static Guid ControlDMAAxialForce= new Guid("BA0203BD-E7CF-445A-A785-DBBE5D958C58");
        public static Guid ControlDMAForceTrack= new Guid("97CBBF17-0601-41FC-B228-F77DACCED0AE");
        public static Guid ControlDMAForceTrackMode= new Guid("57BFB260-9FAE-45C5-A303-861307632231");
        public static Guid ControlDMADisplMode= new Guid("59A1D6F9-7E99-44F6-9F01-F7A2F190C289");
        public static Guid ControlDMAUpdateFlag= new Guid("F01811F0-34DD-4130-8CC2-9EDB2C48A628");
        public static Guid ControlDMADataLog= new Guid("CB07E686-F8AD-44D1-86E3-942007A806AF");
		public static Guid ControlDMAOscMode = new Guid("A1754BAC-EE0B-452F-B090-02BFD6CE3182");
        public static Guid ControlDMAFreqMode = new Guid("C09F8F27-8A5E-4F15-A739-D1179057E9D4");
        public static Guid ControlDMAFreqHz = new Guid("43E962D8-2D8A-4CA6-B939-7DBFA0A3106F");
        public static Guid ControlDMAFreqRadSec = new Guid("E8B6F0E1-A236-4C87-A7A4-C5CCDF489EF7");
        public static Guid ControlDMAAmplitude = new Guid("C870CB09-0AD9-4770-BDD5-C53BEBD66B4C");
        public static Guid ControlDMAStrain = new Guid("EC44EB1B-F444-48BA-A9DE-4A262A900D75");
        public static Guid ControlDMAForce = new Guid("C2A88997-2F3E-4103-A838-3260D75D0546");
        public static Guid ControlDMAStress= new Guid("C14AE104-C46C-4FD4-B4D7-CE3DD5458761");
        /// <summary>
        /// GCA fill control identifier, distinct from ProcedureGCAFill and ProcedureLN2Fill
        /// declared earlier.
        /// </summary>
        public static Guid ControlGCAFill = new Guid("E3171809-FAF9-483E-B485-C87E1A1B7B87");
	

        /// <summary>
        /// Control-level motor lock state. It is a separate value from ProcedureDMAMotorLockState,
        /// ProcedureRSAMotorLockState, ProcedureEOTMotorLockState and EOTMotorLockState declared
        /// earlier.
        /// </summary>
        public static Guid ControlMotorLockState = new Guid("D99D4561-4C71-4353-9F1E-B5F37002B9E7");

        /// <summary>
        /// Control and Procedure variants of the posit gap switch, kept as two distinct values.
        /// </summary>
        public static Guid ControlPositGapSwitch = new Guid("B41EBA94-AAD9-4B9B-B635-368A2FA5A472");
        public static Guid ProcedurePositGapSwitch = new Guid("24FE08E5-781F-43CF-BF9E-4F6C6F916DA8");

        /// <summary>
        /// RTS-prefixed identifiers for run, step and remaining time, LN2 pressure, heater power,
        /// static force, position and drive position. The GCA LN2 fill-level fields mixed in among
        /// them belong to the Procedure and unprefixed groups, not to RTS.
        /// </summary>
        public static Guid RTSRunTime= new Guid("46ACB5D5-C4E6-4725-8914-C72A085FE9B6");
        public static Guid RTSStepTime= new Guid("8D80D6FB-F918-4139-9B91-6DC359C72C18");
        public static Guid RTSRemainingTime= new Guid("0DB02DA5-B666-4AEC-9084-33085F13B858");
        public static Guid ProcedureGCALn2FillLevel = new Guid("48B0355F-C5BA-4E62-9F5B-7A0EE3513C5F");
        public static Guid RTSGCALn2Pressure = new Guid("691B2B81-B7BA-4447-BB61-A7B9AA183922");
        public static Guid RTSHeaterPower = new Guid("ADFCE56E-23AB-4FE9-A4B9-75E86478A935");
        public static Guid RTSStaticForce= new Guid("D622BEE9-FD7F-4909-9A69-C559ADA16C18");
        public static Guid RTSPosition = new Guid("0E23B959-C59C-4821-8522-5E8E2D225121");
        public static Guid RTSDrivePosition = new Guid("32608AC0-E5FA-4DDC-B58F-FF9BB6B0DCAF");
        public static Guid GCALn2FillLevel= new Guid("D75E8DDF-A7A9-4987-BFA3-E3B84E5C03A2");

		/// <summary>
		/// Dynamic frequency in Hz, separate from DynFreqData101 earlier. Force and displacement
		/// magnitude, stiffness and modulus follow in mixed braced and bare forms.
		/// </summary>
		public static Guid DynFreqDataHz = new Guid("{DE175AC9-67E0-4B29-AD8E-BAA70705F414}");
		public static Guid DynForceMagData = new Guid("c5422b7e-c44c-4586-9ef2-a19ea58d8649");
		public static Guid DynDispMagData = new Guid("dd9c4187-5b26-4bcc-ab61-4884ccd87c5b");
		public static Guid RTSStiffness = new Guid("{B8696696-ADDC-4A09-92AC-115D571710D8}");
		public static Guid DynModulus = new Guid("{8456ECD6-A5A9-4FC6-9A28-F7A54CD2FA9E}");
		/// <summary>
		/// Procedure settings for temperature device, chiller accessory, furnace purge, go-to-max,
		/// oscillation displacement drive, EnableZ1 and humidity display.
		/// </summary>
		public static Guid ProcedureTempDevice = new Guid("{C07C8287-FCC1-4D47-9637-AFDE5CA0ED5F}");
		public static Guid ProcedureDMAChillerAccessory= new Guid("{07CAA383-DFF0-4BDB-9620-C6DE343ECDBC}");
		public static Guid ProcedureFurnacePurgeOn = new Guid("{11C72542-4B20-4673-8619-CDE841B848D0}");
		public static Guid ProcedureGotoMax = new Guid("{939F3798-E5D7-48B4-A98B-0934AFC962C3}");
		public static Guid OscDisplDrive = new Guid("{FD377DE3-48FE-4FAF-BCFC-1E62863CBCFC}");
		public static Guid ProcedureEnableZ1 = new Guid("{96797F19-2FD4-4C18-A05A-BE2BF47FD56B}");
		public static Guid ProcedureShowHumidity = new Guid("{1F963743-B367-45B5-B1C7-02A98EDACAA0}");
		/// <summary>
		/// DMA heater power as measured and as commanded, two separate values.
		/// </summary>
		public static Guid DMAHeaterPowerMeas = new Guid("ac1f73ff-4e58-48db-805c-7d7e1fd18275");
		public static Guid DMAHeaterPowerCmd = new Guid("21d50e7b-2899-47dd-adb7-aff897647caf");
	    
        /// <summary>
        /// DMA oscillation control mode, stress-strain accuracy, collect-when-stable and bearing
        /// gas, followed by procedure switches for zeroing, re-measuring, sample, soak and
        /// equilibration type.
        /// </summary>
        public static Guid DMAOscillationControlMode= new Guid("{31B9C1C3-7C05-43A5-BA73-897A2B156089}");
        public static Guid DMAStressStrainAccuracy = new Guid("{D5DBB991-052D-4D5B-8182-13719ED7D014}");
        public static Guid DMACollectWhenStable = new Guid("{373CE7D5-FDC7-4D2E-B3D1-D8DE85B30938}");
        public static Guid DMABearingGas = new Guid("{BDE59D8E-06B2-4976-A817-16FC267CB204}");
        public static Guid ProcedureZeroDispAtStart = new Guid("{7C839306-CBC9-4C1F-9E7A-2C585F3B502F}");
        public static Guid ProcedureMeasureAgainAfterEquil= new Guid("{3D2DCE49-59EB-4FF7-8D6B-27FF070D1C42}");
        public static Guid ProcedureSampleOn = new Guid("{18E05968-F1BE-4DA2-90DE-B25BAD427D74}");
        public static Guid ProcedureTempSoakOn = new Guid("{5A7459F4-B1C3-44A3-8B2A-270813F21A0A}");
        public static Guid ProcedureTempEqType = new Guid("{C8B395C5-C63D-48CE-8B9C-A3BFEE2972EA}");

        /// <summary>
        /// Eight Humid-prefixed identifiers followed by TempSetpoint, which is a separate value
        /// from TempCntrlSetPtTempG declared earlier.
        /// </summary>
        public static Guid HumidMeasured = new Guid(" 29d99400-9852-4ab5-8619-a0809a2e420c");
        public static Guid HumidCtrlSetpt = new Guid(" 05d6d91e-e618-4683-accd-a49131a3ad49");
        public static Guid HumidDryMassflow = new Guid(" 308e742e-ca4c-4998-b765-e6cfb3af3a10");
        public static Guid HumidWetMassflow = new Guid(" c604fc52-7cc8-4c0b-accc-8a8ffe6dad8e");
        public static Guid HumidSaturatorTemp = new Guid(" 09a3c456-2a45-4131-886c-3f655335d71a");
        public static Guid HumidXferLineTemp = new Guid(" d6ba3046-2503-4a3f-868d-c5b9b72f0209");
        public static Guid HumidBaromPress = new Guid(" e712e2fe-090c-4a72-83e5-d4f9e7a1576a");
        public static Guid HumidChamberWallTemp = new Guid(" 07317df1-60db-490f-a0f7-48b9d6114037");
        public static Guid TempSetpoint = new Guid(" d9aae222-0f05-40a9-b54a-a41cfc9201d6");

		/// <summary>
		/// DMA position, length, thickness and relative extensional stress.
		/// </summary>
		public static Guid DMAPosition = new Guid("{942E0910-0599-4AB5-BC58-B5FA83DC8744}");
		public static Guid DMALength = new Guid("{41B0611B-4A5C-4E5A-89E6-FEECCD64747D}");
		public static Guid DMAThickness = new Guid("{BBD00CDD-B94E-4649-9624-3AA5310D4137}");
		public static Guid RelativeExtensionalStress = new Guid("{3949BF16-CA7B-4503-8CDE-4E1E20CB988F}");

        /// <summary>
        /// Reference displacement and force offsets, the measure-again offset and preload
        /// direction. Axial force and stress with their increments follow, then auto-tension type,
        /// set-or-increment and data storage.
        /// </summary>
        public static Guid ReferenceDisplacementOffset= new Guid(" 9483A360-69F1-4B5F-A5AF-2B3215510F66");
        public static Guid MeasAgainOffset= new Guid(" C6789F1C-8BD8-4CE8-A9F3-33F5032E43E9");
        public static Guid ReferenceForceOffset = new Guid(" 0B07193F-E78B-4670-BA9B-55545C2FC833");
        public static Guid ReferencePreloadDirection = new Guid(" C262A8B0-56AC-4BE6-A273-4ADDEDCF508F");
        public static Guid ProcedureAxialForce= new Guid(" AB657620-A51A-4DB4-8EAB-134467F89437");
        public static Guid ProcedureAxialStress= new Guid(" 48AEDE16-C364-4C8D-9B30-A5A4C9491D9B");
        public static Guid ProcedureAxialForceIncrement= new Guid(" A0C186C6-1074-408D-8E80-A7FCEFC7DC54");
        public static Guid ProcedureAxialStressIncrement= new Guid(" 8371F9F3-D1BC-46A0-A69D-BCCF70E0B6D8");
        public static Guid ProcedureAutoTensionType = new Guid(" C4318900-79C0-4E5F-B6FF-5DE3301992B1");
        public static Guid ProcedureSetOrIncrement= new Guid(" EEAC9E00-7BC4-4071-B2DE-17F69A7CBC63");
        public static Guid ProcedureDataStorageOn= new Guid(" 45320094-7A8C-4207-99C8-6ED3E6E4A402");

        /// <summary>
        /// Humidity increment and wait-for-humidity identifiers.
        /// </summary>
        public static Guid ProcedureHumidityIncrement = new Guid("225CC88E-DF90-4A46-A78D-809F200CD5AA");
        public static Guid ProcedureWaitForHumidity = new Guid("9E0CA8FD-3FEB-49A2-A482-13BC2F2A7FC6");

        /// <summary>
        /// DMA event mode, event delay time and event time.
        /// </summary>
        public static Guid ProcedureDMAEventMode = new Guid("A74006FC-D5A3-49F9-B41B-4CEF84A46B91");
        public static Guid ProcedureEventDelayTime= new Guid("9135179E-63B6-42A1-B44F-BAE001983D06");
        public static Guid ProcedureEventTime= new Guid("4F92D24A-61E7-4E3C-94E8-9ECCE517D235");

        public static Guid ProcedureOverridePID = new Guid("D6044E45-377C-491D-9FBF-8D54C9B7A4CA");
        public static Guid ProcedurePidPTerm = new Guid("72A6A708-0EB6-427B-86B4-3073FD058247");
        public static Guid ProcedurePidITerm = new Guid("1C45CE73-DE1A-4AA1-9B09-DB94D02A289C");
        public static Guid ProcedurePidDTerm = new Guid("47CFDB37-FB73-4573-A40F-63ADC03664CE");
    
		/// <summary>
		/// Condition mode identifier.
		/// </summary>
		public static Guid ProcedureCondMode= new Guid("2C5A352F-BB02-4BF4-B08E-AF9673EF98C8");

		/// <summary>
		/// DMA total stress, followed by jump time.
		/// </summary>
		public static Guid DMATotalStress= new Guid("{8C875D4C-55E2-476F-BB5F-DEB55761A2EB}");
		public static Guid ProcedureJumpTime= new Guid("258753C5-A93D-4BA5-A1EB-F38336025E4E");

		/// <summary>
		/// Status mode identifier in braced form, followed by a temperature option parameter.
		/// </summary>
		public static Guid StatusStatMode = new Guid("{034F32A9-F9D9-4514-81D5-BB1582E2F5C1}");
        public static Guid TempOptParameter = new Guid("63fb123e-27ac-4c72-8c2b-af0c040e7033");

		/// <summary>
		/// DMACollectOnlyWhenStable is a separate value from DMACollectWhenStable declared earlier,
		/// despite the similar name, so neither can stand in for the other.
		/// </summary>
		public static Guid DMACollectOnlyWhenStable= new Guid("F0DF31F5-7A81-40C0-A278-97F819DEFCC1");
		public static Guid DMATempSplineMode = new Guid("eb5f4514-2514-465b-ba34-7f352d23f425");
		public static Guid GraphLegendDMASampleSize = new Guid("c7f8d39e-52aa-4704-8ea6-b45d3c642d95");
        /// <summary>
        /// Equilibration enable switch with displacement-rate and force-rate identifiers.
        /// </summary>
        public static Guid ProcedureEquilEnabled = new Guid("1F925A34-47DF-4D2E-9574-7BD677E6B5AA");
        public static Guid ProcedureEquilDisplRate = new Guid("F78BB32F-9E2C-49D6-8A6D-7E0470E3FF66");
		public static Guid ProcedureEquilForceRate = new Guid("B29268A8-C4E9-4639-B9A1-01DAAD2F7726");
		/// <summary>
		/// Temperature identifiers for the DMA air channel and the GCA board fields. These are the
		/// last fields, and because each field is initialized on its own, adding more after them
		/// leaves existing values unchanged.
		/// </summary>
		public static Guid TempDmaAirCh= new Guid("245e29d3-0807-4ee1-8178-54a8fb989475");
		public static Guid TempGcaBrdLnLevel = new Guid("0b14d7b9-4d9c-4ad2-a7cd-94a536958e71");
		public static Guid TempGcaBrdTankPress = new Guid("62d71138-311d-4d7c-b3f7-90895ccaa4cc");
		public static Guid TempGcaBrdHtrPwr = new Guid("89741b50-cc9f-402d-8c0f-a2675edf1492");
	
    }
}
