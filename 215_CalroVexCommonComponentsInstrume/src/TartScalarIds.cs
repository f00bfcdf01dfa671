/*
 * Holds a flat table of Guid identifiers, one per public static field, each parsed from a string
 * literal when the type is first initialized. There are no methods. Callers read a field by name
 * and get a copy of its 128-bit value, since Guid is a value type. No initializer reads another
 * field, so the order and grouping of declarations affect only readability, never a value. Every
 * field is set up in the same type initialization, so one literal that fails to parse would make
 * every field of the class unreadable, not just the bad one.
 */
using System;

//Note: Assembly reference InstrumentAresG2 <--- Defined Here
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Static class holding Ids of control scalars
    /// </summary>
    /// #bizrule
    public class TartScalarIds
    {
        /// <summary>
        /// Because the constructor is protected, only code inside a derived type can call new on
        /// this class. It does no work, and there is no instance state to set up, since every
        /// member below is static and is reached through the type name.
        /// </summary>
        protected TartScalarIds()
        {
        }

        /// <summary>
        /// Each literal in this class is passed to the Guid(string) constructor. That constructor
        /// trims surrounding whitespace and accepts the hyphenated form with or without enclosing
        /// braces, in either letter case. So the leading space inside these quotes, the mixed hex
        /// case and the braces further down all give an ordinary Guid, and none of that text is
        /// kept. Guid.ToString() prints the lowercase hyphenated form without braces, so a search
        /// of logs or saved files for one of these ids should use that form.
        /// </summary>
        public static Guid ScriptVersionId = new Guid(" 761D4CBC-85AA-4cf6-8482-E2874DB8A9F9");

        /// <summary>
        /// The EOT fields from here to EOTXducerMode are separate ids even where a later
        /// Procedure-prefixed field has a similar name. For example, EOTMotorLockState below and
        /// ProcedureEOTMotorLockState further down have different literals. Guid equality compares
        /// all sixteen bytes, so a comparison against one never matches the other.
        /// </summary>
        public static Guid EOTTemperatureCmd = new Guid(" 6f1a3cc3-c72c-4211-95c0-00d8607ee4de");
        public static Guid EOTMotorLockState = new Guid(" a37c8916-c960-4a78-81b9-d441078a8bae");
        public static Guid EOTGasSourceCmd = new Guid(" D2025FA1-F356-44ad-BE11-6FDF97D1BCB2");
        // Updated for A4
        public static Guid EOTTempActionCmd = new Guid(" 62699AA2-65A3-4f23-B1D5-1D4FE49C2D0A");
        // added for A4
        public static Guid ProcedureEOTTempActionCmd = new Guid(" 664EAE57-3BD0-4F82-AD6E-68D46E432357");
        /// <summary>
        /// EOTXducerCmd and EOTRSAXducerCmd below are a pair whose names differ only by RSA, but
        /// their values are unrelated literals. Nothing in this class maps one to the other, so
        /// code that handles both must name each field explicitly.
        /// </summary>
        public static Guid EOTXducerCmd = new Guid(" AD691637-D607-44f4-923B-5917648F971F");
        public static Guid EOTRSAXducerCmd = new Guid(" 37D8577B-209F-4973-8B3F-53D269CD009E");
        public static Guid EOTXducerMode = new Guid(" 8B918A7B-0657-41aa-9316-711C5AD4F619");
        /// <summary>
        /// ControlEndOfTestActionSelection and the later ProcedureEndOfTestActionSelection hold
        /// different values. Choosing the Control-prefixed or Procedure-prefixed field decides
        /// which id a reader gets, and the class keeps no link between the two names.
        /// </summary>
        public static Guid ControlEndOfTestActionSelection = new Guid(" 879a9673-9507-4a5e-9efb-47271377531c");
        /// <summary>
        /// MotorLockToggle and the later CntrlMotorLockToggle are two distinct values with similar
        /// names. Likewise, SteadyModeToggle below differs from CntrlMotorStdyModeCmdG. A Guid
        /// comparison against one field of each pair is false for the other.
        /// </summary>
        public static Guid MotorLockToggle = new Guid(" 252CB1D2-9F18-4616-89AB-E9537CDDE3BA");
        public static Guid SteadyModeToggle = new Guid(" C38566B4-69A1-48fd-9936-F0D7F94D7CF8");
        public static Guid TransducerTareBits = new Guid(" 574D737F-65E3-4240-A63A-F59C5CD17218");
        /// <summary>
        /// The four CntrlXducer fields form two pairs: a field ending in Cmd and a matching field
        /// without that suffix, for TqMode and for NormalMode. All four literals differ, so each
        /// Cmd id and its partner are separate keys, and replacing one with the other changes which
        /// id a reader gets.
        /// </summary>
        public static Guid CntrlXducerTqModeCmd = new Guid(" 9378E5A7-A849-406f-8F14-E47A72CD2EE7");
        public static Guid CntrlXducerNormalModeCmd = new Guid(" 6366A067-4BA4-4733-AE91-7A58945D450D");
        public static Guid CntrlXducerTqMode = new Guid(" 91A11B6C-2CDD-44c5-A0C8-B62361F694E9");
        public static Guid CntrlXducerNormalMode = new Guid(" 8019632B-A080-48e5-8D43-7EAA5191C35D");
        /// <summary>
        /// TempControlLN2UpTemp and ProcedureMotPid1in further down differ only in the third group
        /// of their literals (422a against 433a). They are distinct ids. Because the text is nearly
        /// identical, anyone adding a field by copying one of them must change enough of the copy
        /// to produce a new value, and must compare whole literals when checking for clashes.
        /// </summary>
        public static Guid TempControlLN2UpTemp = new Guid(" 4FB2DEC5-1BD9-422a-A20D-29D1AC5A7535");
        public static Guid TempControlLN2DnTemp = new Guid(" AA7F5B30-C4AE-4b23-A2C1-A40F7A902DB3");
        public static Guid TempEqWindow = new Guid(" 28219673-c307-4326-bc3d-6afdb4c0a592");

        /// <summary>
        /// GapZeroSetback, the two GapMaxForceGoToPos fields and GapUseDefaults are grouped only by
        /// their Gap prefix. Apart from the shared naming, the ControlGap fields further down have
        /// no relation to them in this class.
        /// </summary>
        public static Guid GapZeroSetback = new Guid(" b095840a-82f3-4d15-b0bd-91283d15b03f");
        // ARESG2GAP_MAXFORCE_GOTO_POINT   Added Dec. 05 to allow GoToGap to so to different gap when force is high.
        public static Guid GapMaxForceGoToPos_Old = new Guid(" E04B804C-C5F0-4b81-BD27-753E2CE635B1");
        /// <summary>
        /// GapMaxForceGoToPos and GapMaxForceGoToPos_Old above are both kept, as separate fields
        /// with unrelated values. Code that names the _Old field still compiles and still reads its
        /// own value. Code that names this one gets a different id, so the field name alone decides
        /// which one is meant.
        /// </summary>
        public static Guid GapMaxForceGoToPos = new Guid(" 1E673E49-6F98-4144-9A06-A7F838E758C7");
        public static Guid GapUseDefaults = new Guid(" 8D32D994-490D-4c0d-AA78-C543C1558FAE");

        /// <summary>
        /// The three ProcedureCreepPreTest fields (Gain, Phase, Mode) are independent ids. The
        /// class gives them no shared value pattern or collection to loop over, so code that needs
        /// all three must list them by name.
        /// </summary>
        public static Guid ProcedureCreepPreTestGain = new Guid(" C349BE96-AC3E-4b52-B5E2-671D27CE5052");
        public static Guid ProcedureCreepPreTestPhase = new Guid(" D91B00F1-D66F-480f-B586-31E21F344225");
        public static Guid ProcedureCreepPreTestMode = new Guid(" A60F67EB-7D78-4e26-8B73-8D660E83428B");
        // Added for return  results
        public static Guid ProcedureCreepFilePath = new Guid(" 35DE9E83-C9E5-41d9-B0AE-75F496285E0B");
        // Added to auto-save window.
        public static Guid ProcedureCreepFileSavePath = new Guid(" 67A2CD2D-9AE4-4649-927F-257F77A4F9AD");
        /// <summary>
        /// This field, ProcedureCreepFilePath and ProcedureCreepFileSavePath above give three
        /// distinct ids named for a path, a save path and contents. The names are the only thing
        /// that groups them. ISEScriptPath and ISEScriptContents further down follow the same
        /// naming idea with values of their own.
        /// </summary>
        public static Guid ProcedureCreepFileContents = new Guid(" 714D373D-0528-4242-89B9-0D7224B2A1F6");
        /// <summary>
        /// ProcedureMotPid1in and ProcedureMotPid1kn below are a pair that differs only in the last
        /// two letters of the name. Their literals are unrelated, and this one is close in text to
        /// TempControlLN2UpTemp above, as noted there.
        /// </summary>
        public static Guid ProcedureMotPid1in = new Guid(" 4FB2DEC5-1BD9-433a-A20D-29D1AC5A7535");
        public static Guid ProcedureMotPid1kn = new Guid(" 9E5F7675-1052-4e17-95CD-7FE26139CE9C");

        /// <summary>
        /// ProcedureGeomStiffness, ProcedureMotorPIDSet and ProcedureCreepTqFilter sit together but
        /// share no prefix. ProcedureCreepTqFilter is separate from the four filter ids in the
        /// Filters block further down.
        /// </summary>
        public static Guid ProcedureGeomStiffness = new Guid(" C7A839F0-AE27-47e7-8392-3EE2195EFDB5");
        public static Guid ProcedureMotorPIDSet = new Guid(" 3220E337-65CD-4906-8412-AA5A51DEDA04");
        public static Guid ProcedureCreepTqFilter = new Guid(" F58750BA-4BCE-4b04-A686-B2AA294439C0");

        // Added for R&D
        public static Guid ToolExpansionCalc = new Guid(" 9A4F367B-045B-4a66-870D-A59329723242");

        /// <summary>
        /// ProcedureATProgExtAlpha starts a run of AT-named fields that continues with
        /// ProcedureATModComp, ProcedureATStiffnessComp, ProcedureATMaintain and
        /// ProcedureATExponent under their own comments. Each has its own literal, and only the
        /// names group them.
        /// </summary>
        public static Guid ProcedureATProgExtAlpha = new Guid(" 606006D8-90AD-4ccb-A58E-ED738B6CCDFB");
        // ARESG2_AT_MOD_COMP
        public static Guid ProcedureATModComp = new Guid(" AD153AFC-BE48-4610-A438-66C0DE3DB2EB");

        // StiffnessComp
        public static Guid ProcedureATStiffnessComp = new Guid(" F1824E9C-1A32-4FFB-B3CB-A7AC484935E0");

        // Maintained force
        public static Guid ProcedureATMaintain = new Guid(" 0D470BDF-3601-4275-8980-5D78C956D4C7");
        // Exponent on the deflection/force relationship
        public static Guid ProcedureATExponent = new Guid(" 8D29E3A7-D96B-40BB-BC06-2E426CB1E425");

        /// <summary>
        /// The three ProcedureAdjStrain fields share the AdjStrain stem, with Cmd, Tol and MaxCnt
        /// suffixes. The ProcedureClosedLoopStress trio further down uses a similar value, Tol and
        /// Cnt naming. The two trios are unrelated in value and are tied together only by name.
        /// </summary>
        public static Guid ProcedureAdjStrainCmd = new Guid(" 7E039E20-6E35-4f54-A9DB-CA0B372FE980");
        public static Guid ProcedureAdjStrainTol = new Guid(" 73A9A284-66D5-4591-831E-562603E01CFC");
        public static Guid ProcedureAdjStrainMaxCnt = new Guid(" D6097892-D527-444f-BDF1-0A953197EB4E");

        public static Guid ProcedureJamStrain = new Guid(" DDD67790-8883-4183-A411-14CBB3382324");

        /// <summary>
        /// ProcedureOscillatoryForce, ProcedureOscillatoryForceIncrement and the two fields below
        /// (ProcedureDiscreteOscillatoryForces and ProcedureEndOscillatoryForce) share one stem.
        /// Their literals are written in three styles: upper-case hyphenated, braced, and
        /// lower-case. The constructor parses all three styles to ordinary values, so the style
        /// makes no difference to equality.
        /// </summary>
        public static Guid ProcedureOscillatoryForce = new Guid(" 921B73B6-364C-4463-825B-367AB753E191");
        public static Guid ProcedureOscillatoryForceIncrement = new Guid(" 077C2F2D-AE56-4545-AD27-67BF7A2B079C");

        public static Guid ProcedureDiscreteOscillatoryForces = new Guid(" {39F66885-097C-4F6D-93D1-03347DE5DBBE}");  // required for Dyn. SR
        public static Guid ProcedureEndOscillatoryForce = new Guid(" c3bef5ca-58bd-490d-bcf2-e39e5ed84559"); // required for Dyn. SR

        /// <summary>
        /// These three ProcedureDMA fields are distinct from the Control-prefixed DMA fields
        /// further down. For example, ProcedureDMADisplMode and ControlDMADisplMode hold different
        /// values, so the prefix chosen decides which id is compared or passed.
        /// </summary>
        public static Guid ProcedureDMADisplMode = new Guid(" 1EE45818-CB9E-4B11-B5A3-14A1368885C9");
        public static Guid ProcedureDMAMotorLockState = new Guid(" EEF9E2A2-63D5-4A4B-B01B-2AB309CB2D19");
        public static Guid ProcedureDMAMotorPosition = new Guid(" 0E93CB61-A832-46C5-8128-1606A3411961");

        public static Guid ProcedureNoComplianceCorr = new Guid(" D25BF71B-4D1C-49C9-A0F7-6AA34E6D63F1");

        // A4 new procs to support input values & validation
        public static Guid ProcedureDMAManageMotorMode = new Guid(" {156526C8-99F3-4EB3-ABE3-3EE0055088CC}");
        /// <summary>
        /// This field and the five after it use the braced form, like ProcedureDMAManageMotorMode
        /// above. The braces are accepted by the Guid constructor and do not affect equality with
        /// any other id, braced or not.
        /// </summary>
        public static Guid ProcedureDMATweakMotorMode = new Guid(" {D3518367-8937-4D91-B7AA-8FEA6F7AB3C8}");
        public static Guid ProcedureDMAMotorMode = new Guid(" {15ED38B1-6301-4DEA-9B19-DA1103551CA3}");
        public static Guid ProcedureDMAIterStressMode = new Guid(" {7020198D-E83B-4B66-89EB-38A88882EE00}");
        public static Guid ProcedureDMAManageMotorPosn = new Guid(" {C725C42E-0671-4029-85E7-3FD00903B5D9}");
        public static Guid ProcedureDMAManageAcqZero = new Guid(" {64ACD118-D9E8-46DE-AD22-47FB6818D1B8}");
        public static Guid ProcedureDMAAcqZeroMode = new Guid(" {20FC2924-F541-4E91-BDFB-EF5C1B8D5B1F}");
        /// <summary>
        /// CntrlDMAForceDisplay and CntrlDMAAxialForceDisplay are two separate ids.
        /// ControlDMAAxialForce and ProcedureAxialForce, further down, are further distinct values
        /// with overlapping names, so picking among them takes the full field name.
        /// </summary>
        public static Guid CntrlDMAForceDisplay = new Guid(" 3945FED3-76D4-4D85-8B71-22706DF96510");
        public static Guid CntrlDMAAxialForceDisplay = new Guid(" A75E3A6A-A10D-40CF-9F05-A2A979A3B127");


        // Setting Transducer Modes
        public static Guid ProcedureNormalXducerMode = new Guid(" A9FA1009-1A6F-49d0-B526-0B42A39C01A7");
        // A4 new procs to support input values & validation
        public static Guid ProcedureManageXducerMode = new Guid(" B0969F61-C561-49e3-A79D-89E9EEDCED85");
        /// <summary>
        /// ProcedureManageEOTTemp joins the Manage-named fields. It has no Tweak partner in this
        /// class, unlike ProcedureManageXducerMode and ProcedureManageXducerRange.
        /// </summary>
        public static Guid ProcedureManageEOTTemp = new Guid(" FE093EAB-16E7-4F98-9568-5996032A0451");

        public static Guid ProcedureTorqueXducerMode = new Guid(" EE774FED-639F-4e96-9E08-FA8BBAB4CD74");
        /// <summary>
        /// The Manage and Tweak names pair up as follows: ProcedureManageXducerMode with
        /// ProcedureTweakXducerMode, ProcedureManageXducerRange with ProcedureTweakXducerRange, and
        /// ProcedureDMAManageMotorMode with ProcedureDMATweakMotorMode. ProcedureTweakEOTXducerMode
        /// is a Tweak field with no Manage counterpart. Each field is a separate literal, and
        /// nothing here derives one member of a pair from the other.
        /// </summary>
        public static Guid ProcedureTweakXducerMode = new Guid(" B296AC32-051A-43df-8694-D2350C364949");
        public static Guid ProcedureTweakEOTXducerMode = new Guid(" F880EBD5-CD01-4FF9-B32C-C423F6AA2461");
        // A4 new procs to support input values & validation
        public static Guid ProcedureManageXducerRange = new Guid(" E43A136E-8840-43b0-8C87-45C0F71B02C2");
        public static Guid ProcedureTweakXducerRange = new Guid(" 7CA0E463-AC25-461d-BA79-083F2BD4F307");


        // Geometry "materials" (Fix Tools etc ....)
        public static Guid AresG2ParallelPlateMaterialUpper = new Guid(" D0691475-A875-4c37-BC59-FF0DA19BB9A8");
        /// <summary>
        /// The geometry material fields come in Upper and Lower pairs for ParallelPlate and
        /// Cylinder. ConePlate has only an Upper field. Code that builds a choice from a geometry
        /// kind and a side must not expect a ConePlate Lower field here.
        /// </summary>
        public static Guid AresG2ParallelPlateMaterialLower = new Guid(" 419227B7-88C8-4862-899F-2BA4A8B9F1CE");
        public static Guid AresG2ConePlateMaterialUpper = new Guid(" 07D3919F-6E58-48c3-AB2C-CD588001EA64");
        public static Guid AresG2CylinderMaterialUpper = new Guid(" 8C22E8FC-F354-4562-BB7D-C9E0F7A8FBE1");
        public static Guid AresG2CylinderMaterialLower = new Guid(" B273236A-D81B-42df-BEEA-C2D062E59518");
        public static Guid AresG2ExtensionalFixtureType = new Guid(" 0279F27F-9825-4761-BF98-7947782592C4");
        public static Guid AresG2ExtensionalDirectionFactor = new Guid(" 8BB64FD9-F531-4776-8A21-A342BCAB5062");
        public static Guid AresG2ConcentricCylinderBobType = new Guid(" 00A0BCB9-ECA1-432e-94A6-5291AD9A54B6");
        // Display stress contant factor used for wide-gap calculation in concentric cylinder geometry.
        public static Guid GeometryLinearStressConstantFactor = new Guid(" {48E8063A-D834-40AA-91FD-DF7ABB22C6DE}");
        // Show the linear stress factor box in the geometry window
        public static Guid ShowLinearStressConstantFactor = new Guid(" {5AC7F10D-4A82-4CEE-9D57-7F67008911D7}");
        // Enable the linear stress factor box in the geometry window
        public static Guid EnableLinearStressConstantFactor = new Guid(" {B24C7064-1A16-4C95-8DEB-AE3AF5A0EEA7}");

        // Harmonics
        public static Guid ProcedureHarmonic1 = new Guid(" CCA7577D-2C11-4d51-98F4-0C2504BE00B9");
        /// <summary>
        /// ProcedureHarmonic1 above through ProcedureHarmonic16 form a numbered series of sixteen
        /// fields with unrelated literals. The class offers no array or lookup by number, so code
        /// that wants harmonic N must pick the field by name, for example in a switch. Adding a
        /// seventeenth means a new field and a change to every such mapping.
        /// </summary>
        public static Guid ProcedureHarmonic2 = new Guid(" D034EE59-9C16-444b-A83B-7996A4BD5F7C");
        public static Guid ProcedureHarmonic3 = new Guid(" 0BFB1A56-754B-4965-9D26-1880181D07F2");
        public static Guid ProcedureHarmonic4 = new Guid(" 61E22E93-AC5C-4fb0-9B75-0D29B45262E2");
        public static Guid ProcedureHarmonic5 = new Guid(" 2036F668-B4FE-4246-BF73-901B3687E8DB");
        public static Guid ProcedureHarmonic6 = new Guid(" D92ED89E-906E-441a-971C-8DA0BA93CE2E");
        public static Guid ProcedureHarmonic7 = new Guid(" 8E5DA72E-3247-4426-B22B-69E1D5816F86");
        public static Guid ProcedureHarmonic8 = new Guid(" 058E9FE3-4B5B-4563-97A3-E941A6F2C8EE");
        public static Guid ProcedureHarmonic9 = new Guid(" 5F5C3403-222E-4292-822C-47F5DD025E90");
        public static Guid ProcedureHarmonic10 = new Guid(" 1CF9BC5E-5639-4b78-93F6-9F354A5C3DA7");
        public static Guid ProcedureHarmonic11 = new Guid(" F9A4A174-3730-4793-BA22-3706BEE6A115");
        public static Guid ProcedureHarmonic12 = new Guid(" D6732CC6-F504-4bab-B581-0BAF1BE2FB54");
        public static Guid ProcedureHarmonic13 = new Guid(" CA97AC71-56B7-42d5-A341-C3C759460F8C");
        public static Guid ProcedureHarmonic14 = new Guid(" 9CBD2FCD-1435-4afb-AC68-4E07FF3E927B");
        public static Guid ProcedureHarmonic15 = new Guid(" 0B8E3450-2D91-4a98-9022-4B40678C6BF7");
        public static Guid ProcedureHarmonic16 = new Guid(" E2C2ADF5-9F45-4e6d-ABE5-D2DB86795B4F");

        /// <summary>
        /// ProcedureFrequencyCorrelation and ProcedureSaveCreepFile below differ only in the last
        /// two characters of their literals (4B70 against 4B88). They are different ids under Guid
        /// equality, but the text is close enough that a hand-edited copy of one can easily collide
        /// with the other.
        /// </summary>
        public static Guid ProcedureFrequencyCorrelation = new Guid(" A2EB2F22-B9C1-4837-B790-67B68D6E4B70");
        public static Guid ProcedureSaveCreepFile = new Guid(" A2EB2F22-B9C1-4837-B790-67B68D6E4B88");
        /// <summary>
        /// ProcedureArbitraryWaveType is separate from ProcedureArbyWaveSetIndex further down. The
        /// two names spell the Arbitrary stem differently, so a text search for one spelling misses
        /// the other.
        /// </summary>
        public static Guid ProcedureArbitraryWaveType = new Guid(" E7B38951-7F71-4515-ABAB-0C17053AD564");

        // Multiwave scalar
        public static Guid ProcedureAltOscillationControlledVariable = new Guid(" 606E8232-D7BB-41EA-B7D4-E3A69C5A9AE6");
        /// <summary>
        /// ProcedureMultiwaveControlledVariable and ProcedureAltOscillationControlledVariable above
        /// are two separate ids. The lower-case w in Multiwave here contrasts with MultiWave in
        /// ProcedureMultiWaveSetIndex further down, so a case-sensitive search for one spelling
        /// misses the other.
        /// </summary>
        public static Guid ProcedureMultiwaveControlledVariable = new Guid(" 0BA17C2A-AF04-4e0c-B230-8B224843D227");

        /// <summary>
        /// ProcedureHarmonicStrain1 through ProcedureHarmonicStrain16 parallel the sixteen
        /// ProcedureHarmonic fields, and ProcedureHarmonicStrainMax follows them. As with the plain
        /// series, the numbers exist only in the names. The literals have no arithmetic order.
        /// </summary>
        public static Guid ProcedureHarmonicStrain1 = new Guid(" 5E39D200-CF1E-4f69-ACB9-73DEC302512C");
        public static Guid ProcedureHarmonicStrain2 = new Guid(" 621EEC2D-BE12-4a6b-8183-BE807657A6B3");
        public static Guid ProcedureHarmonicStrain3 = new Guid(" CE12578E-E1D5-4edb-9379-53E178B93B39");
        public static Guid ProcedureHarmonicStrain4 = new Guid(" C852E124-C944-4550-9DD4-A18679BCD8AF");
        public static Guid ProcedureHarmonicStrain5 = new Guid(" 718A8478-50D3-4e0f-98E2-30B17E830C6A");
        public static Guid ProcedureHarmonicStrain6 = new Guid(" 969E942F-38E4-4762-8619-A34D70E77E06");
        public static Guid ProcedureHarmonicStrain7 = new Guid(" 4748D85A-F62E-48bc-B7BA-E270099122EF");
        public static Guid ProcedureHarmonicStrain8 = new Guid(" 60CCDB12-90E7-47df-B480-41AEAB29A3DA");
        public static Guid ProcedureHarmonicStrain9 = new Guid(" DC6059F1-3EEA-402b-9AD3-C7CD875EE82E");
        public static Guid ProcedureHarmonicStrain10 = new Guid(" 9A2ABB9D-68FB-4084-8A8C-259BADFC3712");
        public static Guid ProcedureHarmonicStrain11 = new Guid(" 0616E706-3E23-4011-A38B-B99EB5CFD364");
        public static Guid ProcedureHarmonicStrain12 = new Guid(" B3324D39-F01F-439a-AB41-FBF53B404614");
        public static Guid ProcedureHarmonicStrain13 = new Guid(" 874864C5-9B40-4ced-ABCA-EE3C697A40FF");
        public static Guid ProcedureHarmonicStrain14 = new Guid(" 0915B54F-F871-49d9-B13A-3B84770744F4");
        public static Guid ProcedureHarmonicStrain15 = new Guid(" 8BA7F3E1-9487-4715-8CCB-038261020C4C");
        public static Guid ProcedureHarmonicStrain16 = new Guid(" AF50B17F-66CF-4a0f-BB59-84E682DA22AF");
        /// <summary>
        /// ProcedureHarmonicStrainMax differs from ProcedureHarmonicStrain9 only in the final hex
        /// digit (82F against 82E). They are distinct ids. Anyone copying either literal to add a
        /// new field must change more than that one digit to avoid reusing a neighbour's value.
        /// </summary>
        public static Guid ProcedureHarmonicStrainMax = new Guid(" DC6059F1-3EEA-402b-9AD3-C7CD875EE82F");

        // Added Harmonic Amplitude Offset to support AutoZero:  AutoZero measures DC sig and sets harm offset.
        public static Guid ProcedureHarmonicOffset1 = new Guid(" A1C57F52-D741-45f5-894B-FEAB45CF46D4");
        /// <summary>
        /// ProcedureHarmonicOffset1, declared above, and this field begin a third sixteen-member
        /// series, running to ProcedureHarmonicOffset16. It parallels the plain and Strain harmonic
        /// series, and again index N has meaning only through the field name.
        /// </summary>
        public static Guid ProcedureHarmonicOffset2 = new Guid(" F7981BD6-95CB-4900-8D7B-730BB5A28A6B");
        public static Guid ProcedureHarmonicOffset3 = new Guid(" D2204A9D-E79E-4f79-8183-20534A513BF0");
        public static Guid ProcedureHarmonicOffset4 = new Guid(" A06B01DB-023E-4373-9051-6F7814017212");
        public static Guid ProcedureHarmonicOffset5 = new Guid(" 06AECCFF-2451-4356-AB6C-6CA6C2F03B07");
        public static Guid ProcedureHarmonicOffset6 = new Guid(" 63179ADA-CB67-4486-9EFA-AA957A690CC0");
        public static Guid ProcedureHarmonicOffset7 = new Guid(" 4808F697-D5C8-4ecf-992B-052352059E75");
        public static Guid ProcedureHarmonicOffset8 = new Guid(" F8A6F32D-BC9A-4bb7-A2F2-0CB38983930E");
        public static Guid ProcedureHarmonicOffset9 = new Guid(" 15E2AD6F-C432-488f-AFE0-071327FD59CA");
        public static Guid ProcedureHarmonicOffset10 = new Guid(" 941CFFF7-9B73-4be9-8938-30FFF926778A");
        public static Guid ProcedureHarmonicOffset11 = new Guid(" A50C201C-0D38-4879-B705-3A41CD70E80F");
        public static Guid ProcedureHarmonicOffset12 = new Guid(" EC14C573-573A-4595-B9C5-55C9D6C38FD8");
        public static Guid ProcedureHarmonicOffset13 = new Guid(" 7407479A-6EA8-4155-ACF7-DBBE5376FBBB");
        public static Guid ProcedureHarmonicOffset14 = new Guid(" A8236E13-3989-4376-AF9F-1EE67605C5D2");
        public static Guid ProcedureHarmonicOffset15 = new Guid(" 5735BF2E-F771-467e-A167-5D8FC356C8C6");
        public static Guid ProcedureHarmonicOffset16 = new Guid(" 62EB9D62-8FFF-4b55-BFF0-842B7E142BA3");

        /// <summary>
        /// With this series there are four parallel sixteen-member harmonic series: plain, Strain,
        /// Offset and StrainPercent. Index N in one series has no value relation to index N in
        /// another. Code that pairs them, say ProcedureHarmonicStrain3 with
        /// ProcedureHarmonicStrainPercent3, must do so by naming both fields.
        /// </summary>
        public static Guid ProcedureHarmonicStrainPercent1 = new Guid(" 4706870A-336E-4aa1-9E52-9C1F7ACDADAD");
        public static Guid ProcedureHarmonicStrainPercent2 = new Guid(" E992BF9E-D9DA-4b05-BE66-4FDC09C24035");
        public static Guid ProcedureHarmonicStrainPercent3 = new Guid(" 8D08EA3D-4624-4b9c-8C49-0CB699B22399");
        public static Guid ProcedureHarmonicStrainPercent4 = new Guid(" AEC7E77A-36AE-485f-B7D5-E342C1E6D4E0");
        public static Guid ProcedureHarmonicStrainPercent5 = new Guid(" 5AE9D891-234F-41bd-AFE9-384CAD237F2C");
        public static Guid ProcedureHarmonicStrainPercent6 = new Guid(" 6F4252A5-ACD0-4a65-9A16-FF659ECD0896");
        public static Guid ProcedureHarmonicStrainPercent7 = new Guid(" 5BA97F99-F93C-49f2-8A92-C566A26AC38A");
        public static Guid ProcedureHarmonicStrainPercent8 = new Guid(" 3A34237A-46CE-4e9a-8559-8E7C135C6F45");
        public static Guid ProcedureHarmonicStrainPercent9 = new Guid(" 73549D2A-1066-4b75-A2BB-633AE1BF3675");
        public static Guid ProcedureHarmonicStrainPercent10 = new Guid(" D02C9556-4D5F-40ed-8758-DA472A66032F");
        public static Guid ProcedureHarmonicStrainPercent11 = new Guid(" B2CB64C6-5582-406a-B9DA-FFABE9928605");
        public static Guid ProcedureHarmonicStrainPercent12 = new Guid(" E0437E71-D535-4d9b-ABC1-CAAE2791AD20");
        public static Guid ProcedureHarmonicStrainPercent13 = new Guid(" D25ECB40-6AF6-47b5-8142-6E0E3D509B3A");
        public static Guid ProcedureHarmonicStrainPercent14 = new Guid(" 08DE8A90-413C-4439-940F-571CA73FD968");
        public static Guid ProcedureHarmonicStrainPercent15 = new Guid(" 4C243C30-0D4F-47c5-B104-23733B619C95");
        public static Guid ProcedureHarmonicStrainPercent16 = new Guid(" B407EE56-5A9E-494d-B602-D9BC5AA7DB53");

        /// <summary>
        /// ProcedureHarmonicStrainImageText differs from ProcedureHarmonicStrainPercent9 only in
        /// one group of digits (644 against 633). They are separate ids even though the literals
        /// look alike.
        /// </summary>
        public static Guid ProcedureHarmonicStrainImageText = new Guid(" 73549D2A-1066-4b75-A2BB-644AE1BF3675");
        /// <summary>
        /// ProcedureArbyWaveSetIndex and ProcedureMultiWaveSetIndex are a pair of SetIndex ids with
        /// unrelated values. The class holds only the ids, not any index value.
        /// </summary>
        public static Guid ProcedureArbyWaveSetIndex = new Guid(" 37CA3969-B836-4E4D-A80E-2400953A6A89");
        public static Guid ProcedureMultiWaveSetIndex = new Guid(" C526B735-57C1-443F-AD53-577D537AB16C");

        /// <summary>
        /// The ProcedureHarmonicStress series stops at 9, unlike the sixteen-member harmonic series
        /// above. Code that walks harmonic numbers up to 16 and expects a stress id for each finds
        /// none here for 10 to 16.
        /// </summary>
        public static Guid ProcedureHarmonicStress1 = new Guid(" 390C0C72-0ACA-4e4e-A284-9C66570CC702");
        public static Guid ProcedureHarmonicStress2 = new Guid(" 8140687B-2A9B-4c97-B302-4FAC83FA69B6");
        public static Guid ProcedureHarmonicStress3 = new Guid(" 710C171E-23F6-45fc-890B-1994E6FC6FC9");
        public static Guid ProcedureHarmonicStress4 = new Guid(" 1A9E3E50-A8BC-48b4-A7AB-8FE09564F590");
        public static Guid ProcedureHarmonicStress5 = new Guid(" 24F0DA0A-194A-40eb-87A5-D62F2062F2FE");
        public static Guid ProcedureHarmonicStress6 = new Guid(" 19C2A60A-04A9-44d8-92E7-6426718A3993");
        public static Guid ProcedureHarmonicStress7 = new Guid(" 31EA839D-3571-4404-B20F-4899E3E7022E");
        public static Guid ProcedureHarmonicStress8 = new Guid(" B9212C81-4474-40ca-8DA7-30CB717342B4");
        public static Guid ProcedureHarmonicStress9 = new Guid(" 2CDA3CE1-16C4-44c2-911A-E4D5074B753B");

        // Filters
        public static Guid ProcedureTorqueFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76404");
        /// <summary>
        /// ProcedureTorqueFilter above and these three filter ids share every character except the
        /// last (76404 to 76407 in the final group). Each is still a distinct Guid. A new filter id
        /// copied from these must not reuse one of those four endings.
        /// </summary>
        public static Guid ProcedureStrainFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76405");
        public static Guid ProcedureVelocityFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76406");
        public static Guid ProcedureBetaFilter = new Guid(" 13F1AE03-C726-4c68-B8D9-883DE4A76407");

        // Transducer settings
        public static Guid ProcedureTransducerRangeSelection = new Guid(" 4937A5E9-FAD7-4edc-B263-50F223D56359");
        /// <summary>
        /// ProcedureTransducerRangeSelection above and this field, followed by
        /// ProcedureEOTTransducerRange and ProcedureRSAEOTTransducerRange, form two plain and RSA
        /// pairs. All four values are unrelated, so switching between the RSA and plain variant
        /// means reading a different field, not transforming the id.
        /// </summary>
        public static Guid ProcedureRSATransducerRangeSelection = new Guid(" D985AB64-2D31-4235-B524-EA21C37FC625");
        public static Guid ProcedureEOTTransducerRange = new Guid(" 2D385B37-2B31-4848-883F-70B78E7857AD");
        public static Guid ProcedureRSAEOTTransducerRange = new Guid(" 1AD564C2-E248-4471-9F64-12234DC096F4");
        public static Guid ProcedureTransducerTorqueSelection = new Guid(" 7E696492-E641-4dfc-8983-AEF287D2694B");
        public static Guid ProcedureTransducerNormalSelection = new Guid(" 3745D7D6-9387-4570-B1D1-11FCABB55B77");
        /// <summary>
        /// ProcedureTorqueFilterSettings and ProcedureEndOfTestActionSelection further down differ
        /// only in two characters of their literals (9C49 against 8C49, and 8AB5 against 8DB5).
        /// They are different ids despite the near-identical text.
        /// </summary>
        public static Guid ProcedureTorqueFilterSettings = new Guid(" 32BB245E-9C49-47f6-A196-8AB54FFC8972");
        public static Guid ProcedureTransducerZeroTorque = new Guid(" 97844FC9-9728-4428-836F-E8E13C0F4358");
        public static Guid ProcedureTransducerZeroNormalForce = new Guid(" B2C418DC-F122-4344-B40B-0FED280A09B6");
        public static Guid ProcedureTransducerAcqZeroTime = new Guid(" 2CEE89A3-B7F0-4c25-9132-ED7D85719624");
        /// <summary>
        /// ProcedureTransducerAutoRange resembles ProcedureTransducerZeroTorque above in text but
        /// differs in the second, fourth and fifth groups. It is a separate id and is not tied in
        /// value to the zeroing fields.
        /// </summary>
        public static Guid ProcedureTransducerAutoRange = new Guid(" 97844FC9-9928-4428-896F-E8E13C0F2358");
        /// <summary>
        /// ProcedureChangeFilterConstrants and ProcedureAutoTensionThroughMeasurements below differ
        /// only in their final character (689B against 689D). Their names must be kept exactly as
        /// spelled here, because references elsewhere compile against these identifiers.
        /// </summary>
        public static Guid ProcedureChangeFilterConstrants = new Guid(" F1865B2B-2546-3fd5-B41C-A72CFA99689B");
        public static Guid ProcedureAutoTensionThroughMeasurements = new Guid(" F1865B2B-2546-3fd5-B41C-A72CFA99689D");
        public static Guid ProcedureTransducerEnabled = new Guid(" A89D8D21-D8C2-4b71-AAB6-C925D6D5B9BE");

        // Correlation delay
        public static Guid ProcedureCorrelationDelayCycles = new Guid(" DA110321-C03C-4d39-9F44-AF9429998A74");
        /// <summary>
        /// ProcedureCorrelationDelayCycles above, ProcedureCorrelationDelayCyclesFull here and
        /// ProcedureCorrelationDelayTime below are three separate ids. The Full variant is written
        /// in braced form, which parses to the same kind of value as the others.
        /// </summary>
        public static Guid ProcedureCorrelationDelayCyclesFull = new Guid(" {06338FAD-54A7-4B3A-8C8E-266A8959E351}");
        public static Guid ProcedureCorrelationDelayTime = new Guid(" 4EB54DEE-9B95-4a4c-B258-6FFFE85B6F97");

        /// <summary>
        /// ProcedureMeasurementDelay, ProcedureDelayCycles and ProcedureMeasurementCycles are three
        /// distinct ids. They are separate from the ProcedureCorrelationDelay fields above, whose
        /// names overlap with these.
        /// </summary>
        public static Guid ProcedureMeasurementDelay = new Guid(" E4A7A9D1-28C5-4ac1-862C-9E32100D6747");
        public static Guid ProcedureDelayCycles = new Guid(" AAFBD994-D355-4068-88F6-A39E58EA7BB2");
        public static Guid ProcedureMeasurementCycles = new Guid(" 7B2F5C6A-571A-41f6-AE1E-7605E9E5DB2B");
        /// <summary>
        /// The ProcedureClosedLoopStress trio (value, Tol, Cnt) is named like the
        /// ProcedureAdjStrain trio above. Its literals are unrelated to that trio's, so the names
        /// are the only link between them.
        /// </summary>
        public static Guid ProcedureClosedLoopStress = new Guid(" FC130438-0A26-4BD4-A118-ECB16DAED6B9");
        public static Guid ProcedureClosedLoopStressTol = new Guid(" 472803CF-C87B-4109-9558-489E8ADC6EEC");
        public static Guid ProcedureClosedLoopStressCnt = new Guid(" D0E28C4A-9015-45EB-B015-A4B959AEAED1");
        /// <summary>
        /// ProcedureAutoStrainMode and ProcedureAutoTensionMode further down share every group of
        /// their literals except the fourth (1111 against 93C1). They are distinct ids, but the
        /// shared text makes a copying slip between them easy to miss.
        /// </summary>
        public static Guid ProcedureAutoStrainMode = new Guid(" 38983BCF-C718-4716-1111-0DA197A6A25A");
        public static Guid ProcedureAutoStressMode = new Guid(" {37CD5928-3AA1-48A7-ADFF-C072D0E1C76F}");
        public static Guid ProcedureMotorLockState = new Guid(" F7A24B26-497B-477e-955C-46038C7D2AB4");
        // added for R&D
        public static Guid ProcedureRSAMotorLockState = new Guid(" 37BFDDD9-FA00-478a-869D-27F2C78C8373");
        /// <summary>
        /// Six motor-lock ids exist with distinct values: EOTMotorLockState,
        /// ProcedureDMAMotorLockState, ProcedureMotorLockState, ProcedureRSAMotorLockState, this
        /// ProcedureEOTMotorLockState, and ControlMotorLockState further down. A comparison against
        /// any one of them matches none of the others.
        /// </summary>
        public static Guid ProcedureEOTMotorLockState = new Guid(" EF88DDA1-FCE6-4B32-8DC6-7E8949BB1E58");
        // Added for R&D
        public static Guid ProcedureAutoStressEnabled = new Guid(" 06ECA32A-69A7-4f75-9014-ED8775297476");
        /// <summary>
        /// ProcedureStressAdjust, ProcedureMinStress and ProcedureMaxStress are three separate ids.
        /// This class stores no stress values, limits or order between minimum and maximum, only
        /// the identifiers.
        /// </summary>
        public static Guid ProcedureStressAdjust = new Guid(" 4D6A31C7-AC2B-4914-9FD8-C8E3E8674ABF");
        public static Guid ProcedureMinStress = new Guid(" 1AB80F81-3EA6-477e-8160-B798AD1BD4EA");
        public static Guid ProcedureMaxStress = new Guid(" 44D40E8D-C870-4824-8E8C-07CE3515A394");

        // Default on or off of moduli to pulse
        public static Guid ProcedureModulesONOFF = new Guid(" 7BB97F66-3C27-4596-9063-3614C21A25F9");

        // End of test actions for Ares-G2
        public static Guid ProcedureEndOfTestActionSelection = new Guid(" 32BB245E-8C49-47f6-A196-8DB54FFC8972");
        // Put after ProcedureEndOfTestActionSelection because it's out of sequence.
        public static Guid ProcedureTemperatureActionSelection = new Guid(" 258A43B9-AEEB-41E9-9303-301AEA48F4A7");

        /// <summary>
        /// ProcedureLN2Fill is distinct from ProcedureGCAFill below and from
        /// ProcedureEOTGCAAutoFill, ControlGCAFill, ProcedureGCALn2FillLevel and RTSGCALn2FillLevel
        /// further down. Each of these fill-related names has its own unrelated literal.
        /// </summary>
        public static Guid ProcedureLN2Fill = new Guid(" 3572DA82-6954-499E-907E-136071267821");

        // Auto GCA ln2 Fill length for Tanker, out of sequence
        public static Guid ProcedureGCAFill = new Guid(" 6FE904BE-5466-4ADD-8BD4-66A0ACE9F9C6");

        // Both types of tests are determined by mode.  This scalar is retained
        // to avoid putting new scalars in.  Scalar remains constant.
        public static Guid ProcedureAxialTestType = new Guid(" A8F71E5B-C412-41b2-8DE5-5E2AB1620E18");

/// <summary>
/// ProcedureAutoTensionMode and ProcedureEOTAutoTensionMode below have different literals. So,
/// whatever the comment below says about copying, a comparison against this id does not match the
/// EOT one, and the two must be handled as separate keys.
/// </summary>
public static Guid ProcedureAutoTensionMode = new Guid(" 38983BCF-C718-4716-93C1-0DA197A6A25A");
        // Copy of ProcedureAutoTensionMode for EOT.  Zero value for procedures.
        public static Guid ProcedureEOTAutoTensionMode = new Guid(" EA12FDB4-ED91-43C5-B6AD-82C2DFDD82C2");

        public static Guid ProcedureCollectionType = new Guid(" 9CD3B3E3-A4AE-47ed-A0AA-7BC10C0553CB");          // Continuous scan or segmented
        public static Guid ProcedureOscCylePts = new Guid(" ECC73B58-7C94-4d04-871A-4D56F01F85F4");          // Data points per oscillation cycle
        public static Guid ProcedureStdyOscRate = new Guid(" 1ADB2886-0DCC-472f-9F05-3DCF0CB18326");          // Number of steady state oscillations per second
        public static Guid ProcedureImagesPerStep = new Guid(" 7D048DB9-79FD-4627-A82C-AC9438660986");

        // Added for FTIR (automated transmission sampling)
        public static Guid AresG2LowerFixturePlate = new Guid(" 3E67B462-FDE0-47bf-AB08-92F7AB729A2E");
        /// <summary>
        /// AresG2LowerFixturePlate, AresG2LowerFixtureCup and AresG2LowerFixtureDoubleCup are three
        /// Lower fixture ids. This class defines no Upper counterparts for them.
        /// </summary>
        public static Guid AresG2LowerFixtureCup = new Guid(" EE706B6C-FD64-409a-88DB-A1DDCFD9BF95");
        public static Guid AresG2LowerFixtureDoubleCup = new Guid(" A4395478-C1B6-4ba6-AEE4-698F90C3EF8C");

        // Added for window height
        public static Guid GeometryWindowTypeUpper = new Guid(" 61A6720E-BA33-44bd-A7B5-E64708A80FB6");
        /// <summary>
        /// GeometryWindowTypeUpper and GeometryWindowTypeLower are an Upper and Lower pair with
        /// unrelated literals.
        /// </summary>
        public static Guid GeometryWindowTypeLower = new Guid(" DD438E16-568B-4f17-AB97-899D269C8D80");

        // Added for factory inertia/compliance calibration computations.  (Scripted logic is 20% faster.)
        public static Guid InertiaLower = new Guid(" E3688BAE-C98B-421f-BF41-C10EB2DC1B56");
        /// <summary>
        /// InertiaLower, ComplianceLower, GapTemperatureCompensationLower and DiameterLower are
        /// four Lower-only ids. No Upper partners for these names appear in this class.
        /// </summary>
        public static Guid ComplianceLower = new Guid(" 18FE1CC1-7231-4cab-B280-CDA1840EC6BF");
        public static Guid GapTemperatureCompensationLower = new Guid(" 64635D33-4B7A-42a1-804F-ECA2724393BC");
        public static Guid DiameterLower = new Guid(" 06C5BE8B-493E-4d77-99AE-2FAB753E5DD4");

        // Control Scalars:  These are hold the commanded values (or desired values) that will be sent to the DSP

        public static Guid ControlMotorRateCmd = new Guid(" 2FC55C2C-7533-4d17-9783-2399A55345B0");
        public static Guid ControlMotorAmplitude = new Guid(" 6F4A2A3B-9431-4c75-9CFC-EC7A5096D69F");
        /// <summary>
        /// ProcedureRSAMotorPosition sits among the Control motor fields but carries the Procedure
        /// prefix. It is distinct from ProcedureDMAMotorPosition above and from
        /// CntrlMotorRSACurrPosG further down.
        /// </summary>
        public static Guid ProcedureRSAMotorPosition = new Guid(" 6F423E62-D06F-4cd8-BB48-1AA0D606982D");

        /// <summary>
        /// ControlMotorVelocity, ControlMotorAngle, ControlMotorSetFrequency and
        /// ControlMotorSetStrain are separate from the CntrlMotor fields ending in G further down,
        /// such as CntrlMotorCurrVelG and CntrlMotorFreqCmdG. The spelled-out Control prefix and
        /// the shortened Cntrl prefix name different ids.
        /// </summary>
        public static Guid ControlMotorVelocity = new Guid(" F56A628E-7B7E-4c10-8A0C-099BC8CDEBF3");
        public static Guid ControlMotorAngle = new Guid(" 24308FF7-98D2-4eae-AF03-307B2F9A8139");
        public static Guid ControlMotorSetFrequency = new Guid(" F4F7E5DF-680F-4291-9E10-6561D44EA073");
        public static Guid ControlMotorSetStrain = new Guid(" B922FA4C-0709-4ab9-946E-E645136D3474");

        /// <summary>
        /// The trailing G in CntrlXducerPowerG and the fields after it is part of each identifier,
        /// not a separate value. CntrlXducerPowerG and CntrlMotorPowerG, for example, are distinct
        /// ids.
        /// </summary>
        public static Guid CntrlXducerPowerG = new Guid(" 22C2C190-715C-4f08-BEEA-6C25FD132643");
        public static Guid CntrlXducerStatG = new Guid(" 248EC6BA-8117-4b64-88F2-F2F014A8B617");
        public static Guid CntrlXducerNormalMeaseG = new Guid(" 25B4A762-D0BC-4063-9713-ACF8FD09E793");
        public static Guid CntrlXducerTorqueMeasG = new Guid(" CC5069A1-88A4-45f9-9D45-05B1FEC43DF6");
        public static Guid CntrlDSPTorqueMeasG = new Guid(" F4F8AC26-96D2-4384-8820-47DCFD3B3530");

        /// <summary>
        /// FilmClampScrewType, declared right after MotorControlCmd, is written without the leading
        /// space that the neighbouring literals carry. The Guid constructor trims whitespace, so
        /// that difference does not change the parsed value.
        /// </summary>
        public static Guid MotorControlCmd = new Guid(" E22178DB-8F28-457b-879A-3EDB81C745DD");
        /// <summary>
        /// Screw type of a film clamp (FilmClampScrewType), kept with the geometry.
        /// </summary>
        public static Guid FilmClampScrewType = new Guid("9671c1ea-1f48-469d-8041-8cd36c4d6b77");
        /// <summary>
        /// The CntrlMotor fields from here to CntrlMotorStdyTorqCmdG mix names with Curr and names
        /// with Cmd. Every one is its own literal, and the class defines no grouping object or list
        /// for them.
        /// </summary>
        public static Guid CntrlMotorCurrFreqG = new Guid(" 371FF424-7F1D-418b-818C-F747ED14AD69");
        public static Guid CntrlMotorCurrMagG = new Guid(" F66DE32E-EA4A-4871-A046-6AF11158616C");
        public static Guid CntrlMotorStateG = new Guid(" 3C85FF53-5ECC-481b-9D93-A64881DCC102");
        public static Guid CntrlMotorPowerG = new Guid(" CFAA158E-584E-4051-A76A-6A75C3BDDC4E");
        public static Guid CntrlMotorCurrPosG = new Guid(" dd0569f6-2f72-448c-a738-2004046b58fc");
        public static Guid CntrlMotorCurrDispG = new Guid(" a3ac194c-182f-44e1-b75c-4e3348e7d96d");
        /// <summary>
        /// CntrlMotorRSACurrPosG is distinct from CntrlMotorCurrPosG two fields above. Code that
        /// reads the RSA variant must name it explicitly.
        /// </summary>
        public static Guid CntrlMotorRSACurrPosG = new Guid(" C8B48CDF-EFC8-4274-B746-4961FD6B37B6");
        public static Guid CntrlMotorCurrVelG = new Guid(" FB6989C6-B1E0-4c30-B9C9-4B17A29F1993");
        public static Guid CntrlMotorPosCmdG = new Guid(" CAB8B7D1-41A7-4c9e-BD94-1DCAC57042DC");
        public static Guid CntrlMotorFreqCmdG = new Guid(" 20274457-AF50-40b7-AD63-98BA00A6BFE0");
        public static Guid CntrlMotorStrainCmdG = new Guid(" 65684668-AFD6-4fcf-ABFC-9829FDD23A03");
        public static Guid CntrlMotorStrainRateCmdG = new Guid(" 1CAB093E-0621-4e1a-A872-81EB4FAD99C8");
        public static Guid CntrlMotorMagCmdG = new Guid(" 6977BBB5-A2B9-4a84-8EA2-D36FC7A7F8F3");
        public static Guid CntrlMotorStdyModeCmdG = new Guid(" C3057953-F28A-4175-9E75-457A0E9E2CE6");
        public static Guid CntrlMotorLockToggle = new Guid(" A4EDA60A-7582-42f9-AB3D-3B86DA43EACB");
        public static Guid CntrlMotorStdyRateCmdG = new Guid(" D9769510-224D-49d6-B32C-B0C7B95952CD");
        public static Guid CntrlMotorStdyTorqCmdG = new Guid(" 405D39EB-50B3-4e09-81E4-43772E1D5DF3");

        /// <summary>
        /// The TempCntrl fields end in G, except TempCntrlTimeOnEquil at the end of the group. Code
        /// assembling these names by a pattern must not assume the suffix for that last one.
        /// </summary>
        public static Guid TempCntrlStatG = new Guid(" 51DF9388-AB7C-4314-83A9-D335DD073A9B");          // Status from the DSP process
        public static Guid TempCntrlCmdG = new Guid(" 0192E149-3413-4400-A3F8-23E6FA42FB3B");          // Command bit connected to ThermControl.
        public static Guid TempCntrlDeviceG = new Guid(" F02B8B4C-FB85-4f35-82AC-36C7316A40E4");          // Type of device
        public static Guid TempCntrlSampleTempG = new Guid(" 2F11E9BC-16FE-4b75-9B07-893EE3C67721");          // Sample temperature, as calculated, sent to consumers
        public static Guid TempCntrlSetPtTempG = new Guid(" 6F4BEDA2-6512-473d-9E44-4EF1D6C30C21");          // Feedback bin that gets (Tsam - Tset) used for rate calc
        public static Guid TempCntrlSetPtCmdG = new Guid(" 4ABB11E2-CCCD-4ae2-8DB8-2064DD6EF517");          // Set Point Temperature to heat or cool
        public static Guid TempCntrlRampRateG = new Guid(" 1C2BCBC2-BE17-4e92-BE1E-A0FB123E4AE2");
        public static Guid TempCntrlRampCmdG = new Guid(" B348DBBD-8DC3-40d9-A132-248DDEA01C2C");          // Enable or disable the Temp Cntrl Ramping
        public static Guid TempCntrlTimeOnEquil = new Guid(" A5032B33-0952-4DE6-958B-8CDEA5785005");


        /*R05Mod*/
        public static Guid ISEScriptPath = new Guid(" 52314AFE-3CDF-43cc-9961-574344B2FCBB");         // Added so the Executor can give(path to) users                
        /// <summary>
        /// ISEScriptPath and ISEScriptContents form a path and contents pair with unrelated values,
        /// distinct from ScriptVersionId at the top of the class.
        /// </summary>
        public static Guid ISEScriptContents = new Guid(" FE6E6BF0-F344-402c-BB78-0276B8775AFC");         // Added so the Executor can give us persistence in case of failure below.


        // Firmware version numbers
        public static Guid AresCEVer = new Guid(" 51200740-31E3-44de-9329-239F530543C0");
        /// <summary>
        /// The Ares...Ver fields run from AresCEVer to AresGPIBVer, and the InfoVer fields follow.
        /// The trailing numbers 10 to 17 in the InfoVer names are part of those identifiers only.
        /// No code in this class reads or orders by them.
        /// </summary>
        public static Guid AresDSPVer = new Guid(" 5D11BB20-B2EE-41eb-94B3-C3A0E8BA839E");
        public static Guid AresPwrVer = new Guid(" 64DFC9D2-B147-4b34-9962-115498016873");
        public static Guid AresLinCodrVer = new Guid(" 004B3EB8-6929-474d-8F54-3ADF43E01C9C");
        public static Guid AresStepperVer = new Guid(" D71752EA-ABFB-496f-84C6-B489DE0F2AB9");
        public static Guid AresMotorVer = new Guid(" 571B39B8-9DE8-4c50-BBB0-C1C87098B351");
        public static Guid AresXducerPRTVer = new Guid(" B60BF169-2156-4414-A5E3-177A08354865");
        public static Guid AresPhaseFireVer = new Guid(" ECFE76C7-1CEA-458a-A41C-A4498EEE8B94");
        public static Guid AresEnvVer = new Guid(" F0A2BB79-6E75-41be-8E17-86C5AAAB5185");
        public static Guid AresFCOVer = new Guid(" C8195F49-1BF9-4d15-85A1-79F5E17D73B6");
        public static Guid AresGPIBVer = new Guid(" b4150d2a-9467-4d4e-8d73-a64c466bd31d"); // Added for S3330 #11.
        // Unused dsp placeholder vars
        public static Guid InfoVerExtPrt10 = new Guid(" 0c6000d3-3a9b-4173-9ee4-fb5cf630fe3c");
        public static Guid InfoVerExtPrt11 = new Guid(" 9ef05b9e-0d75-4e72-b4d7-b66d3ef873ad");
        public static Guid InfoVerExtPrt12 = new Guid(" 0feafe48-8425-40c0-9af8-d96f8d7b1cb9");
        public static Guid InfoVerExtPrt13 = new Guid(" 9d7a2f5a-7e57-42d4-b5a3-c95fc592a545");
        public static Guid InfoVerDmaIface14 = new Guid(" 93bf8fb1-f998-4e9e-a4ad-d6d013a6146d");
        public static Guid InfoVerDmaPower15 = new Guid(" 5f937e1d-d261-4a57-ad55-b23bfc8bff8b");
        public static Guid InfoVerGca16 = new Guid(" 1beab182-0d0a-41e0-94e1-9cc06ea2c6b1");
        public static Guid InfoVerSpare17 = new Guid(" cf01ed38-2ba3-4896-9fd3-0caaaecc8484");
        // End of firmware versions



        public static Guid DynFreqData101 = new Guid(" 61d1550b-eecc-48ec-8747-f4975bc5fa27");
        /// <summary>
        /// The numeric endings in DynFreqData101, DeltaLengthData109 and the Data fields below are
        /// fixed parts of the names. No code in this class uses them. DynFreqData101 and
        /// DynFreqDataHz further down are distinct ids.
        /// </summary>
        public static Guid DeltaLengthData109 = new Guid(" E2CA365F-786C-45a3-8518-3FBE0AB761E1");
        // This is the bitflags array, which for now is artificial and full of double representation of
        // boolean data.  To aid troubleshooting.
        public static Guid BitflagsData138 = new Guid(" 3C20C07C-FE49-43a5-A5CC-4E103841BA09");
        public static Guid DynStrainCmdData144 = new Guid(" 6FF233E5-C512-4678-A9E1-F2424F932261");
        public static Guid DynTorqueMagData146 = new Guid(" A7941C7D-FD38-46b9-8A5B-571E447A0C5F");
        public static Guid DynTorquePhaseData147 = new Guid(" B1B8EFB2-464E-48a5-9349-2D59D8B39C18");
        public static Guid DynStrainMagData148 = new Guid(" A4AD61B3-DEEA-40e4-9B4A-940FAFC86073");
        public static Guid DynStrainPhaseData149 = new Guid(" B926DAAD-2AEE-4ec4-AD2A-7FE673E13332");
        /// <summary>
        /// The DynCalc fields from DynCalcGp to DynCalcDamping are independent literals. The last
        /// three are written in upper case, unlike most of those before them, which has no effect
        /// on their values.
        /// </summary>
        public static Guid DynCalcGp = new Guid(" 0BDF0204-AFBB-4d98-A637-DD94CDB653B1");
        public static Guid DynCalcGpp = new Guid(" 210E622D-9CE0-47ca-ADAA-EF70C203709B");
        public static Guid DynCalcEtaStar = new Guid(" B3387A38-AAF0-400d-8389-70F2C4694A64");
        public static Guid DynCalcStrn = new Guid(" 68F7F3EC-7874-4086-A755-23085563B5C9");
        public static Guid DynCalcStress = new Guid(" 04A73BDB-6B50-47ea-A956-2895B3FA5A0C");
        public static Guid DynCalcPhase = new Guid(" BCD3985A-A486-4977-B7F7-868368635BD9");
        public static Guid DynCalcPhaseResidual = new Guid(" B9B92513-9C67-4FC1-879F-411D765E0C98");
        public static Guid DynCalcTandelta = new Guid(" A822C8A1-29A7-4172-AE99-6147EF634450");
        public static Guid DynCalcDamping = new Guid(" 6E470251-D955-47CE-A659-D1929FFBB3B9");

        /// <summary>
        /// StdyEtaCalc through StdyModulusCalc, and StdyStepDispl in braced form, are separate ids.
        /// StdyStepDispl is the only one of them without the Calc ending.
        /// </summary>
        public static Guid StdyEtaCalc = new Guid(" C3952F4B-A1DD-449d-A3DB-9FDA52F376CA");
        public static Guid StdyStressCalc = new Guid(" F223F5BC-E5C0-46c0-9A85-A0C788A3EE3A");
        public static Guid StdyShearRateCalc = new Guid(" B5934677-0376-4d14-8867-8C9221353932");
        public static Guid StdyStrainCalc = new Guid(" 918B0DB0-664D-413C-B479-142F0F61AD60");

        public static Guid StdyRecvStrainCalc = new Guid(" 5D66D175-9AB9-4F73-8D69-CC738FAC9E29");
        public static Guid StdyCreepComplCalc = new Guid(" D2CE5062-C9ED-42E2-8D4F-35952D084306");
        public static Guid StdyRecvComplCalc = new Guid(" 41408BC6-7118-49C0-995A-DA63C6FFB55A");
        public static Guid StdyModulusCalc = new Guid(" CEBF8A2A-3F4B-41BD-9B65-4CD9632AC9B5");
        public static Guid StdyStepDispl = new Guid(" {80318BA7-BAC7-4EFB-A05E-FFEBD38AA831}");

        // Line graph button status scalars.

        public static Guid StrainOrAngularEntered = new Guid(" F1696D98-F8B5-4d30-8E86-A505847EC857");
        /// <summary>
        /// The Entered ids come in three groups. The plain triple is StrainOrAngularEntered,
        /// StrainEntered and AngularEntered. The Osc group has those three plus LinearEnteredOsc,
        /// which has no plain counterpart. The third triple covers velocity and shear rate.
        /// </summary>
        public static Guid StrainEntered = new Guid(" E9EB1320-761E-4f83-91E7-1D9D9162D637");
        public static Guid AngularEntered = new Guid(" 9C24EF94-4565-4a18-B5BB-017E85875446");
        public static Guid StrainOrAngularEnteredOsc = new Guid(" ADE88615-1D86-4c72-80C2-96414FB77DAB");
        public static Guid StrainEnteredOsc = new Guid(" 63F83C44-7822-4b95-81E1-CE925EE7F2AF");
        public static Guid AngularEnteredOsc = new Guid(" C0D84EEE-E973-4ecc-B3D0-B3EC5DF969FA");
        public static Guid LinearEnteredOsc = new Guid(" D2003F36-0B8C-41C8-B51B-2360E0288C90");
        public static Guid VelocityOrShearRateEntered = new Guid(" AFC1EF8F-570A-4252-A3A8-5EB1D257CBBB");
        public static Guid VelocityEntered = new Guid(" D42F3092-FF2D-4046-82D6-4B420F10490B");
        public static Guid ShearRateEntered = new Guid(" B401A69A-6728-4d28-B9DD-0B676D1FADEF");

        // Added for A6500 to support on/off control of the panels.
        public static Guid AxialPanelStatus = new Guid(" 28222C32-CD35-4b6a-99FF-82C85A1382C6");
        /// <summary>
        /// AxialPanelStatus above and the Status fields here share every group after the first
        /// (CD35-4b6a-99FF-82C85A1382C6). Their first groups differ, so they are distinct.
        /// GapPanelSubStatus breaks that pattern. TransducerPanelStatus, whose first group begins
        /// 98999, is declared before TransducerPanelStatus2, whose first group begins 88888.
        /// Neither declaration order nor these digit patterns affect any value.
        /// </summary>
        public static Guid GapPanelStatus = new Guid(" 38333C33-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid GapPanelSubStatus = new Guid(" 265FEC4E-47BC-4F66-A824-3C088CB612D9");
        public static Guid MotorPanelStatus = new Guid(" 48444C34-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid MotorPanelStatus2 = new Guid(" 58555C35-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid TemperaturePanelStatus = new Guid(" 68666C36-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid TemperaturePanelStatus2 = new Guid(" 78777C37-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid TransducerPanelStatus = new Guid(" 98999C39-CD35-4b6a-99FF-82C85A1382C6");
        public static Guid TransducerPanelStatus2 = new Guid(" 88888C38-CD35-4b6a-99FF-82C85A1382C6");

        // ADDITIONAL COMPLIANCE CORRECTION PARAMETERS (SEMI-OBSOLETE)
        public static Guid ShearSandwichSpacer = new Guid(" E4F5937F-B1BC-47c9-850A-51EF9CFC73EA");
        /// <summary>
        /// ShearSandwichSpacer and MixedClampBendingType begin the compliance block. The
        /// FreeBending and ClampedBending fields below are grouped only by name.
        /// ClampedBendingClampSize and FreeBendingClampSize further down belong with them by name
        /// but are declared apart.
        /// </summary>
        public static Guid MixedClampBendingType = new Guid(" AA728168-F6D7-4976-90EE-939A638F6949");

        public static Guid FreeBendingFrame = new Guid(" 1087229E-8C81-464d-9F43-AF427CE3721B");
        public static Guid FreeBendingClamp = new Guid(" C1A403DB-C8A2-4674-9C06-958DEB76DE41");

        public static Guid ClampedBendingType = new Guid(" 6A72EA1B-99F1-44ba-8E31-C1E5B24AA463");
        public static Guid ClampedBendingFrame = new Guid(" D0DB3285-61AC-4918-A3C3-E951C1D53D8E");
        public static Guid ClampedBendingClamp = new Guid(" 5963C909-53F6-4e6d-812C-E366B2D038B5");
        /// <summary>
        /// LinearUpperCompliance, LinearLowerCompliance, ClampCompliance, FilmCompliance and
        /// SpacerCompliance are five separate ids. ComplianceLower, declared earlier, is a further
        /// distinct value with an overlapping name.
        /// </summary>
        public static Guid LinearUpperCompliance = new Guid(" 2CD40943-7015-49bc-ACC1-78FA068BDD0D");
        public static Guid LinearLowerCompliance = new Guid(" BF418AA6-FD5F-4d19-A9A3-DD8B8EBFDB17");
        public static Guid ClampCompliance = new Guid(" A8C1DB9A-769A-4DB1-8DEE-BB1F2EAD70AF");
        public static Guid FilmCompliance = new Guid(" EC415556-1A92-4483-ACC1-64D18D232567");
        public static Guid SpacerCompliance = new Guid(" FC1395A5-862A-4199-BAE4-D936C290EA54");
        /// <summary>
        /// ActiveOptionID and EnableOSPFlag are declared in the compliance block but share no name
        /// prefix with it.
        /// </summary>
        public static Guid ActiveOptionID = new Guid(" 81264DAC-053B-4a25-B30C-EC3829274AF3");
        public static Guid EnableOSPFlag = new Guid(" C3D278F1-2934-408E-8E73-D37EC2A07D56");

        // Modes
        public static Guid ProcedureTMAMode = new Guid(" C06A5BD5-D21C-4cd2-B31C-B8FA6A03EED3");
        /// <summary>
        /// ProcedureFatigueCycles and FatigueCycles two fields below are distinct ids. Only the
        /// Procedure prefix separates their names.
        /// </summary>
        public static Guid ProcedureFatigueMode = new Guid(" 398C531D-AC99-465c-8862-BD25304747F9");
        public static Guid ProcedureFatigueCycles = new Guid(" AA19953F-ACFB-4d3a-871D-94949C15F92E");
        public static Guid FatigueCycles = new Guid(" 00B684D9-AE1A-40AD-9318-C00426647D4E");
        public static Guid ProcedureFatigueDataRate = new Guid(" 7B36FDAE-2C4E-43bd-8163-EBFAD5F71D9B");


        // Gap Handling and control
        // The gap handling will cause: TRIM to happen after each step, and possibly other gap functions
        // that would otherwise require the user to modify their run-time scripts.  This is not implemented currently, but
        // we do have an Ares-G2 Ini field that can be setup to turn this feature on.

        public static Guid AresGapHandling = new Guid(" 69038F44-E74C-4272-81AE-CD08DA651F0C");
        // This is used to store information about the option to save TDB files.  This is used ONLY by the
        // GUI to display/not display "TDB" as a save choice.  This proc is NOT NEEDED in anyother circumstance,
        // including SAVE FILE actions, and MUST not be used outside the GUI.
        public static Guid OptionTDBSave = new Guid(" 7F292473-4DB9-4008-BD2A-D1538D4C9D26");
        // This sets the option to send command logs into the Remote Command box.
        public static Guid OptionDSPCmdLog = new Guid(" 4B62DFB9-66BB-4fa8-A8ED-E5E61BAFA578");
        /// <summary>
        /// LowerGeometryMass is separate from the GeometryTool calibration fields further down and
        /// from the Lower-only inertia and diameter fields above.
        /// </summary>
        public static Guid LowerGeometryMass = new Guid(" D848A589-313A-40d8-91B3-1E7602824B07");

        /// <summary>
        /// ClampedBendingClampSize and FreeBendingClampSize continue the bending names from the
        /// compliance block above, with values of their own.
        /// </summary>
        public static Guid ClampedBendingClampSize = new Guid(" 27728C95-EB5E-4dc1-8D9B-1036AE93D824");
        public static Guid FreeBendingClampSize = new Guid(" 954D6953-16AD-4bf5-A410-343FB1784FCD");

        // Ramp Close Guids
        public static Guid ControlGapCloseMode = new Guid(" A900D0AB-076E-4773-93A8-30AB76C03E0F");
        /// <summary>
        /// The ControlGap fields from ControlGapStart to ControlGapPromptText, with
        /// ControlGapCloseMode above, are fifteen separate ids with no shared value pattern.
        /// ControlGapMaxTime and ControlGapTimeMaxForce have overlapping names but different
        /// literals.
        /// </summary>
        public static Guid ControlGapStart = new Guid(" B8898DC9-7C4C-449B-829B-1C5FADA55302");
        public static Guid ControlGapEnd = new Guid(" 3ECF40AA-7AE2-4E2A-9B30-8A2B3767489E");
        public static Guid ControlGapRate = new Guid(" 786AF99E-2BDC-4ACC-81DC-25ED9F0EDAF7");
        public static Guid ControlGapHenckyRate = new Guid(" DB7ED5CD-330E-48C2-B5EA-514CDD47E118");
        public static Guid ControlGapForceCmd = new Guid(" CFC091C6-0006-47D3-BAA0-D4C3710FF0F7");
        public static Guid ControlGapMaxRate = new Guid(" 82FD4BEB-FFB9-4A58-AC1B-52F1AD61C8B3");
        public static Guid ControlGapMaxForce = new Guid(" 6D7C3BCC-4DCA-46BE-B3AA-CE7C01EEB160");
        public static Guid ControlGapLoadTime = new Guid(" 44D15877-5D70-4CA0-AFEC-DD8D5C360F15");
        public static Guid ControlGapMaxTime = new Guid(" 875296CB-E10D-440C-A8BB-B7B745DB4508");
        public static Guid ControlGapTimeMaxForce = new Guid(" D05DC887-EFBD-41D7-8757-D961FB3E63F5");
        public static Guid ControlGapCloseDistance = new Guid(" 6C986215-4754-42D0-9EDC-6A67A5663162");
        public static Guid ControlGapTrimDistance = new Guid(" 6342EA88-DA7D-4150-BD3F-12BF899A3C6F");
        /// <summary>
        /// ControlGapPromptFlag and ControlGapPromptText below are a flag and text pair. Only their
        /// names connect them.
        /// </summary>
        public static Guid ControlGapPromptFlag = new Guid(" FDEE15A7-D324-45CA-B842-FBFA55F234BC");
        public static Guid ControlGapPromptText = new Guid(" 05F327B8-E355-445A-8424-66DCA2B78B88");

        // R05Mod
        // added to support terminate on -ISE.
        public static Guid ProcedureTerminateOn = new Guid(" 90629DE9-ABDE-4249-8A37-E9150B0A8CA8");
        /// <summary>
        /// ProcedureTerminateOn above and ProcedureTerminateModChng here are separate ids. They are
        /// unrelated in value to TartStepTermination and the Term fields below.
        /// </summary>
        public static Guid ProcedureTerminateModChng = new Guid(" C5C32679-C8CF-4FE5-B8E3-1BB463F55B27");


        // Temperature Offsets added for interface with Temperature Calibration Utility
        public static Guid TempOffsetTbl01 = new Guid(" 343516b2-dd56-4c20-b844-54e48542c131");
        /// <summary>
        /// TempOffsetTbl01, declared above, through TempOffsetTbl15 form a fifteen-member series
        /// with zero-padded two-digit names. As with the harmonic series, no array exists here, so
        /// code selecting offset N must map N to a field by name.
        /// </summary>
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

        // Added for flexible dependancies for oscillatory experiments
        public static Guid TartStepTermination = new Guid(" 3430E3A6-1633-421C-B07B-41B5670F266E");
        /// <summary>
        /// The Tart fields from here to TartProcDetaDmaRepeatVarId are seven families: Osc, Step,
        /// Flow, Gap, Ext, Deta and DetaDma. Each family has Term, Equil and Repeat kinds, and each
        /// kind has a Vars field and a VarId field, giving forty-two ids. TartStepTermination
        /// stands apart from this pattern. Nothing links a Vars field to its VarId partner except
        /// the name.
        /// </summary>
        public static Guid TartProcOscTermVars = new Guid(" 967607B5-2EDE-4963-80F4-122FE18CB59D");
        public static Guid TartProcOscTermVarId = new Guid(" A4D12E56-2BBE-42F7-A6CA-F7CB917D136B");
        public static Guid TartProcOscEquilVars = new Guid(" 8A526451-F0AE-4C7C-B0D2-4E179A416098");
        public static Guid TartProcOscEquilVarId = new Guid(" A78D931C-9CD8-4FAD-96BC-0BB08DB56F6C");

        public static Guid TartProcStepTermVars = new Guid(" F02BB47D-C93D-474A-9957-B5F5AB80BAB5");
        public static Guid TartProcStepTermVarId = new Guid(" D6B5258E-9144-491E-956D-B391197DACE2");
        public static Guid TartProcStepEquilVars = new Guid(" 3C1B4C0C-712C-45EE-B149-795DEE6C6416");
        public static Guid TartProcStepEquilVarId = new Guid(" C8B07806-D176-4306-95F2-5D8327524B43");

        public static Guid TartProcFlowTermVars = new Guid(" 63A0D4A0-1D82-47CB-9708-376AC8886754");
        public static Guid TartProcFlowTermVarId = new Guid(" EF8DB065-E967-4E97-A1DC-7F668B8E95AE");

        public static Guid TartProcFlowEquilVars = new Guid(" 70D21DD6-D91C-4FC5-AB98-F9098DFA2B4D");
        public static Guid TartProcFlowEquilVarId = new Guid(" 11713BF2-A3EE-4241-A30D-E4AE54E8AD81");

        public static Guid TartProcOscRepeatVars = new Guid(" E874BDEF-F3E4-4DF7-9871-5F5FDE752DA6");
        public static Guid TartProcOscRepeatVarId = new Guid(" 2379DE06-F86B-4017-B396-3B47C5B33BF5");

        public static Guid TartProcStepRepeatVars = new Guid(" E61311E7-7405-4552-B95B-E2B4DE0F8239");
        public static Guid TartProcStepRepeatVarId = new Guid(" 3C1D5A91-4B6B-4B1D-83FD-BC372A82B63C");

        public static Guid TartProcFlowRepeatVars = new Guid(" 83C27E9F-22F6-486D-9053-EB19F4AD8BB3");
        public static Guid TartProcFlowRepeatVarId = new Guid(" A4871153-0961-4C53-BE87-E225222268E6");

        /// <summary>
        /// The Gap family follows the same Term, Equil and Repeat layout. Ext, Deta and DetaDma
        /// below keep all six of their fields in one block. Osc, Step and Flow spread theirs over
        /// separate blocks, with Repeat declared later, so a reader scanning for one family must
        /// look in more than one place.
        /// </summary>
        public static Guid TartProcGapTermVars = new Guid(" 85D2E756-370F-4FEF-AE8F-CD4B0F993ED2");
        public static Guid TartProcGapTermVarId = new Guid(" 994BCC81-BE4F-40EF-8900-F05FD2D0D315");
        public static Guid TartProcGapEquilVars = new Guid(" 1865C089-92F7-4B86-8BEA-FD7BBA51A5A0");
        public static Guid TartProcGapEquilVarId = new Guid(" 4784970C-E6C3-48DC-B6EE-0AC7ED325A5C");

        public static Guid TartProcGapRepeatVars = new Guid(" 1E5D7A90-5B2C-420E-BCB5-A5B066FE6BD5");
        public static Guid TartProcGapRepeatVarId = new Guid(" 19DF8C9A-A182-4F44-961E-436AB0F9EE50");

        public static Guid TartProcExtTermVars = new Guid(" 21C9DAF9-BA23-4874-A9E3-E183A4E85D07");
        public static Guid TartProcExtTermVarId = new Guid(" 9A7FFBAD-0CCA-40E0-8F31-F0A7FAD7745F");
        public static Guid TartProcExtEquilVars = new Guid(" 7471FA34-9DC5-4187-8B6C-29089D3A3533");
        public static Guid TartProcExtEquilVarId = new Guid(" 6060BD7C-869F-41FF-9C18-7654D117EA8E");
        public static Guid TartProcExtRepeatVars = new Guid(" 0712CD4A-FCDD-435E-9FBF-F4F3492FB903");
        public static Guid TartProcExtRepeatVarId = new Guid(" 37AEACA8-3DA1-4A77-8291-5F69FBCF6719");

        /// <summary>
        /// Every DetaDma name starts with the Deta family's prefix TartProcDeta, so a prefix search
        /// for TartProcDeta finds both families. Their values are unrelated.
        /// </summary>
        public static Guid TartProcDetaTermVars = new Guid(" 593A2C46-9689-4D91-AE0E-C44C51B2531B");
        public static Guid TartProcDetaTermVarId = new Guid(" BA3D1EF6-01E1-4F9A-B6CA-C15744FCD783");
        public static Guid TartProcDetaEquilVars = new Guid(" AD5FB531-0447-47D7-BDA0-6974DC4F35EB");
        public static Guid TartProcDetaEquilVarId = new Guid(" FD801622-9C48-4AC7-96DA-DF6FAE579480");
        public static Guid TartProcDetaRepeatVars = new Guid(" 5C51418E-3BD6-4967-BDD7-EF447EDFEF53");
        public static Guid TartProcDetaRepeatVarId = new Guid(" F7FBB9ED-1929-44B1-ABD2-BC4D5A6EDB83");

        public static Guid TartProcDetaDmaTermVars = new Guid(" C5BE4307-F322-45A8-B89E-FE7028D338AB");
        public static Guid TartProcDetaDmaTermVarId = new Guid(" DDD5ECA8-A28F-4DFA-84C1-D04E0E060D9B");
        public static Guid TartProcDetaDmaEquilVars = new Guid(" 16F93480-8541-4718-A9F4-4F1AB13AB4C9");
        public static Guid TartProcDetaDmaEquilVarId = new Guid(" 470DD45A-CBD6-420F-824B-16CCDE2FC6BB");
        public static Guid TartProcDetaDmaRepeatVars = new Guid(" 295BCA15-6516-4CC2-99C7-7AACC0B2E290");
        public static Guid TartProcDetaDmaRepeatVarId = new Guid(" 5CFA6117-2BDB-427A-B4BF-D862116A9B94");



        // This is where procedures for the Temperature dependence experiment should go.
        public static Guid ProcedureAdjAvgTimeOn = new Guid(" E59264A9-4F56-46CE-82F8-9663D2472174");
        /// <summary>
        /// ProcedureAdjAvgTimeOn and ProcedureAvgTime are a flag and time pair by name, with
        /// independent literals.
        /// </summary>
        public static Guid ProcedureAvgTime = new Guid(" 9597D8B6-EBF4-45FA-8B6B-083AEA928BD6");

        /// <summary>
        /// ProcedureTempRampRateZone1 to Zone4 and ProcedureEndTempZone1 to Zone4 below form
        /// four-zone series. They are separate from the six-zone ProcedureTemperatureRampRateZ and
        /// ProcedureEndTemperatureZ series further down, which have different names and values.
        /// </summary>
        public static Guid ProcedureTempRampRateZone1 = new Guid(" 040EE6F6-983E-4475-8B2C-7558BB2E387A");
        public static Guid ProcedureTempRampRateZone2 = new Guid(" 2B10989B-838D-4A6E-9C71-82B21BC9002B");
        public static Guid ProcedureTempRampRateZone3 = new Guid(" 5462D88A-8DC6-417C-BEB0-D9BDACD59A2B");
        public static Guid ProcedureTempRampRateZone4 = new Guid(" 819B8373-C704-4688-BB58-95BBBCE9267C");

        public static Guid ProcedureEndTempZone1 = new Guid(" 372B3F9A-EA1F-4262-A258-8691F5B3D4AC");
        public static Guid ProcedureEndTempZone2 = new Guid(" 6EDE3167-C4BD-4DCA-96AC-15E421EAAC7B");
        public static Guid ProcedureEndTempZone3 = new Guid(" 48FCC899-079C-4EFA-A539-9ADAEB901004");
        public static Guid ProcedureEndTempZone4 = new Guid(" 2563F99E-8B0B-445C-BB96-6476D5861FD2");
        /// <summary>
        /// ProcedureMaxRampTemp and ProcedureMinRampTemp are separate ids. No ordering between any
        /// values tied to them is expressed in this class.
        /// </summary>
        public static Guid ProcedureMaxRampTemp = new Guid(" F70AF8A0-3DEB-428D-A40A-A2CF27E1CE75");
        public static Guid ProcedureMinRampTemp = new Guid(" D7957478-6FC0-43CE-B669-4944B90476DF");
        // End of Temperature Scalars

        // Orthogonal Strain Parameters
        public static Guid ProcedureOrthoStrain = new Guid(" 909AEA2C-4B7D-41B8-B07C-A42B5C51B9E1");
        /// <summary>
        /// The orthogonal strain fields pair a strain name with a Percent twin:
        /// ProcedureOrthoStrain, End, Increment, Discrete and Alt, giving five pairs and ten ids.
        /// Each Percent field has its own literal, so converting between the plain and Percent
        /// variant means reading the other field.
        /// </summary>
        public static Guid ProcedureOrthoStrainPercent = new Guid(" CBFEFE8C-BDF7-4E6E-90BE-35C96C08ADDD");
        public static Guid ProcedureEndOrthoStrain = new Guid(" 99974969-EA51-471D-BC50-DFFBA4D06DEC");
        public static Guid ProcedureEndOrthoStrainPercent = new Guid(" 2EEAD984-228A-4EBA-9F83-FC6218862109");
        public static Guid ProcedureOrthoStrainIncrement = new Guid(" 7BEC0052-9326-49A8-A75A-40FC07E6C858");
        public static Guid ProcedureOrthoStrainPercentIncrement = new Guid(" 180AB8EC-B9B8-42B1-8D51-1A032803796F");

        public static Guid ProcedureDiscreteOrthoStrains = new Guid(" 807CE6F3-9B22-4C1F-B558-8D131ECD7B7B");
        public static Guid ProcedureDiscreteOrthoStrainPercents = new Guid(" 2568F313-6176-4ADD-B379-4DD823BDFAD7");

        public static Guid ProcedureAltOrthoStrain = new Guid(" 3367DAE4-84D6-43D3-8BAC-85D8A7E05850");
        public static Guid ProcedureAltOrthoStrainPercent = new Guid(" 85E810BD-AE85-441C-9439-BEFBB49B0767");

        // Oscillatory Frequency Parameters --unique to gap oscillatory
        public static Guid ProcedureAngularOspFreq = new Guid(" {17180A71-78B1-46DA-BC99-CE7AFEF237A2}");
        /// <summary>
        /// ProcedureAngularOspFreq above and the seven fields after it are all braced. They form
        /// Angular and plain series, each with a start, End, Increment and Discrete id. In the
        /// plain series the Discrete field is declared before its Angular counterpart, the reverse
        /// of the order used for the other three members.
        /// </summary>
        public static Guid ProcedureEndAngularOspFreq = new Guid(" {A3A05074-F5C5-4ECD-9157-43CCC8BD7671}");
        public static Guid ProcedureAngularOspFreqIncrement = new Guid(" {3D28A27A-47E6-4767-8045-F1C714E7E793}");
        public static Guid ProcedureOspFreq = new Guid(" {3BD0248B-1E29-45F7-87A7-B72E9DE7630D}");
        public static Guid ProcedureEndOspFreq = new Guid(" {F2B753BB-3BD7-4680-8F31-CB971304038F}");
        public static Guid ProcedureOspFreqIncrement = new Guid(" {4A6352A4-71BD-4183-BE19-764C8EDEAD43}");
        public static Guid ProcedureDiscreteOspFreqs = new Guid(" {2F268A40-E2CA-4530-A003-AB74BC11130E}");
        public static Guid ProcedureDiscreteAngularOspFreqs = new Guid(" {CA3F8E50-56F0-45B2-9C81-3D64C8E82A0B}");

        // Orthogonal Strain Ratio Parameters
        public static Guid ProcedureResultantStrain = new Guid(" 65F8F1AC-482C-467E-A51E-9366D8B24600");
        /// <summary>
        /// ProcedureResultantStrain, ProcedureOrthoStrainRatio and their Percent twins are four
        /// separate ids. They are unrelated in value to the ProcedureOrthoStrain pairs above.
        /// </summary>
        public static Guid ProcedureResultantStrainPercent = new Guid(" B4D78A7C-F678-4261-A0E2-19AF94B1DA5E");
        public static Guid ProcedureOrthoStrainRatio = new Guid(" 71E963E8-670B-415F-B02A-CC7736E2FE3C");
        public static Guid ProcedureOrthoStrainRatioPercent = new Guid(" F4DC4116-EFFC-4C58-891A-C44FE5F79860");

        /// <summary>
        /// ProcedureOrthoDiscreteStrainRatio puts Ortho before Discrete, while
        /// ProcedureDiscreteOrthoStrains above puts Discrete first. A name search that relies on
        /// one word order misses the other.
        /// </summary>
        public static Guid ProcedureOrthoDiscreteStrainRatio = new Guid(" 418CE981-B5A5-4338-AC63-846A2A83F1C6");

        /// <summary>
        /// ProcedureOrthoStrainRatioPercentFinal and ProcedureOrthoStrainRatioPercentIncr are
        /// separate from the Init, Final and Incr ratio fields further down. That gives two
        /// parallel families, Percent and non-Percent, with no shared values.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioPercentFinal = new Guid(" 16914EFB-12F6-42A2-B922-A66D1942F38A");
        public static Guid ProcedureOrthoStrainRatioPercentIncr = new Guid(" 6AF23EA7-846B-4E5C-933B-85F06C06266C");

        /// <summary>
        /// ProcedureOSPShearMode here and OSPShearMode further down differ only by the Procedure
        /// prefix, and they hold different literals.
        /// </summary>
        public static Guid ProcedureOSPShearMode = new Guid(" 85C98911-801A-42FD-9DFD-3EE27A3DC0AD");
        public static Guid ProcedureOSPAmplMode = new Guid(" 74A50056-0239-422C-B2C0-5D4D559BD382");

        // Orthogonal Strain Ratio parameters
        public static Guid ProcedureOrthoStrainRatioInit = new Guid(" 9BF9F1A1-096B-4BF4-87E7-5A3B04793FA3");
        public static Guid ProcedureOrthoStrainRatioFinal = new Guid(" 65511A3A-9945-4617-97F1-EC79704ECFE0");
        public static Guid ProcedureOrthoStrainRatioIncr = new Guid(" F440B7FB-AAD5-49FD-BDD8-18A8869799D9");

        // New Strain Control Parameters
        public static Guid ProcedureOSPStrainMode = new Guid(" 0E0ADADC-5206-4645-A71B-D5ACE9E6C5C1");
        /// <summary>
        /// ProcedureOSPStrainMode, ProcedureOSPPhaseOffset and ProcedureOSPStdyDelay are
        /// independent ids in the OSP-named group, along with ProcedureOSPShearMode and
        /// ProcedureOSPAmplMode above.
        /// </summary>
        public static Guid ProcedureOSPPhaseOffset = new Guid(" 496B3C75-E87D-44C8-99A4-315532276268");
        public static Guid ProcedureOSPStdyDelay = new Guid(" 66B7404B-B205-4F24-95AB-741FDB4640C5");

        /// <summary>
        /// ProcedureOscStrainZero and its Percent twin are distinct from ProcedureOscStrain and the
        /// other ProcedureOscStrain fields further down.
        /// </summary>
        public static Guid ProcedureOscStrainZero = new Guid(" 2B675CE3-D725-4C00-BF33-7364984380E5");
        public static Guid ProcedureOscStrainZeroPercent = new Guid(" 1F207F9E-B8B8-4A0C-B334-53FF0489A080");

        public static Guid OSPShearMode = new Guid(" 413D459D-7DC2-4A7A-A6C7-E731129ADADA");

        // Geometry calibration dates
        public static Guid GeometryToolMassCalDate = new Guid(" 65D1C8F9-C16E-489D-81A5-B5867C82946E");
        /// <summary>
        /// The GeometryToolMassCalDate, GeometryToolExpanCalDate, GeometryToolAlignmentCalDate,
        /// GeometryDMAComplianceCalDate and GeometryDMAFilmComplianceCalDate ids are plain Guids.
        /// This class stores none of the values they name.
        /// </summary>
        public static Guid GeometryToolExpanCalDate = new Guid(" CF189524-35FF-4D47-AFE3-5E847D368A47");
        public static Guid GeometryToolAlignmentCalDate = new Guid(" 5D0AC958-B923-4634-9233-FDBC9D07514D");
        public static Guid GeometryDMAComplianceCalDate = new Guid(" 372AB108-E601-405D-BABA-99E116E41DAB");
        public static Guid GeometryDMAFilmComplianceCalDate = new Guid(" 26D526EF-AC6B-4651-8750-8B93E52A43B3");

        // Added for OSP:  These parameters go along with the ospRateThreshold
        public static Guid ProcedureOscCntrlParameter = new Guid(" {C10A6E18-0EC7-474B-A1DA-5BFEAD9128D4}");  //Service version moved to 4386 or greater because of this addition
        public static Guid ProcedureOscCntrlProxy = new Guid(" {B65CDDFB-3E8E-4021-B2B0-D7B53EE3F911}");  //Service version moved to 4386 or greater because of this addition


        // # 4599 June 2012:  As real force control IS now supported in Ares-G2, these files were being
        // renamed to Control Parameter from procedure parameter.
        public static Guid ProcedureStrainRampCntrlParameter = new Guid(" {A83850D6-DEA4-4AF7-80FA-23C5002C4AA8}");
        /// <summary>
        /// These three Cntrl parameter fields and ProcedureStrainRampCntrlParameter above are
        /// braced ids with the same CntrlParameter ending. ProcedureOscCntrlParameter and
        /// ProcedureOscCntrlProxy further up are separate values despite the similar naming.
        /// </summary>
        public static Guid ProcedureStressRampCntrlParameter = new Guid(" {B9E812BC-736F-49FF-800B-B700C7EC299F}");
        public static Guid ProcedureOscStrainCntrlParameter = new Guid(" {47B657F3-FF1F-4555-8AFD-C563BD624A86}");
        public static Guid ProcedureOscStressCntrlParameter = new Guid(" {C825C402-704C-4A51-B70C-87FC640A5D57}");

        // R05Mod
        public static Guid ProcedureOscCorrMode = new Guid(" {3137B76E-C209-48A4-87FF-F475759ACE89}");

        // Scripts will also depend on the R&D modes.
        public static Guid ProcedureEOTClampMode = new Guid(" {B4E4FAD8-1AF7-48D5-88F0-E8931FF26BC4}");
        /// <summary>
        /// ProcedureEOTGCAAutoFill and the EOT fields below mix braced literals with one unbraced
        /// one, ProcedureEOTPurge, which makes no difference after parsing. ProcedureEOTTemperature
        /// is distinct from EOTTemperatureCmd near the top. ProcedureEOTEndModulusBelow and
        /// ProcedureEOTEndModulusAbove are a pair only by name.
        /// </summary>
        public static Guid ProcedureEOTGCAAutoFill = new Guid(" {941079D8-250A-4777-85C6-F4F7782EA5BB}");
        public static Guid ProcedureEOTPurge = new Guid(" 95B9C607-5096-4419-844D-6CCDE657D583");
        public static Guid ProcedureEOTAutoEndModulus = new Guid(" {49173319-BA4D-4051-AD2F-E5923E04AD2A}");
        public static Guid ProcedureEOTEndModulusBelow = new Guid(" {77E13E9F-D1DE-4E50-AEA3-DC67BBC606C2}");
        public static Guid ProcedureEOTEndModulusAbove = new Guid(" {033787F0-6082-4FE5-A0F0-A595507E2A57}");
        public static Guid ProcedureEOTTempMode = new Guid(" {35C63A4B-C472-4200-9E06-446F15A76997}");
        public static Guid ProcedureEOTTemperature = new Guid(" {40A81A0D-89C8-44A4-9700-BE856E94F05A}");

        // Procedures the Procedure Control GUIs depend on.

        // Linear Displacement Parameters
        public static Guid ProcedureOscillatoryLinearDisp = new Guid(" {F1A8801C-A4C0-4484-A6AD-AF9130CBAAD9}");
        /// <summary>
        /// The linear displacement stems vary: Oscillatory against Osc, and LinearDisp against
        /// Disp. ProcedureOscillatoryDispIncrement, for example, omits Linear. A search by name
        /// must cover each spelling to find all four fields.
        /// </summary>
        public static Guid ProcedureEndOscillatoryLinearDisp = new Guid(" {5C505E8E-9A58-4B8A-A1D9-FC4DF654FD3A}");
        public static Guid ProcedureOscLinearDispDiscrete = new Guid(" AE5F5AB3-195C-4AC5-B24B-4F4E4E89C6A9");
        public static Guid ProcedureOscillatoryDispIncrement = new Guid(" {E9BBE5C1-F0AF-48CE-BB5A-8BE0DFFB50FD}");

        /// <summary>
        /// ProcedureAutoRangeMode is separate from ProcedureTransducerAutoRange above.
        /// ProcedureMinDisplacement and ProcedureMaxDisplacement below are a braced pair.
        /// </summary>
        public static Guid ProcedureAutoRangeMode = new Guid(" AB06C3DC-C912-4834-865B-ABAA2F4E8EDB");
        public static Guid ProcedureMinDisplacement = new Guid(" {D62B23E0-5B76-4D26-8374-4FDA7371BD38}");
        public static Guid ProcedureMaxDisplacement = new Guid(" {A0B7F8C7-1238-4D35-98FF-6D591ECDC665}");

        /// <summary>
        /// ProcedureOscStrain, ProcedureOscStrainEnd, ProcedureOscStrainIncr and
        /// ProcedureOscStrainDiscrete put the modifier after the stem. The orthogonal fields above
        /// put End before it, as in ProcedureEndOrthoStrain, so the naming patterns are not
        /// interchangeable.
        /// </summary>
        public static Guid ProcedureOscStrain = new Guid(" E5445E27-5CBD-4318-92D9-8A08A7F593CA");
        public static Guid ProcedureOscStrainEnd = new Guid(" 25B791C7-350C-431F-9771-853E345DAB09");
        public static Guid ProcedureOscStrainIncr = new Guid(" 6044C451-E1D9-49D4-A76D-9D9F6D03BF43");
        public static Guid ProcedureOscStrainDiscrete = new Guid(" D3DE68A5-438D-4C5D-B3AC-FA4A05F304F8");

        // Transient Parameters
        public static Guid ProcedureTransientStrain = new Guid(" {886D2E40-310A-496D-886A-ED01300D11B5}");
        /// <summary>
        /// The transient fields from ProcedureTransientStrain to ProcedureRecoveryTime are separate
        /// ids. ProcedureTransVarType and ProcedureTransVarTypeProxy follow the same value and
        /// Proxy naming as ProcedureOscCntrlParameter and ProcedureOscCntrlProxy above.
        /// </summary>
        public static Guid ProcedureEndTransientStrain = new Guid(" {179C018C-C707-4920-A258-44B8EA4439BF}");
        public static Guid ProcedureTransientStrainIncr = new Guid(" 11A811B5-8D40-4640-9144-4C653E49800D");
        public static Guid ProcedureStrainRate = new Guid(" {4AEBE86E-9EEC-4B9B-8C98-CD2118B9E415}");
        public static Guid ProcedureDisplacementRate = new Guid(" {2AEA373B-D71B-4599-99D9-DF5826CD9000}");
        public static Guid ProcedureTransVarType = new Guid(" {1C019F77-6D4A-4938-94A7-0AB216B036C2}");
        public static Guid ProcedureTransVarTypeProxy = new Guid(" {EF21E7F0-FE22-40B3-8553-7EFCBBAD7217}");
        public static Guid ProcedureRecoveryTime = new Guid(" {03A26B8C-75B0-4A87-90BE-1CEA7B9368E3}");

        // Sample IO -- Depends on R05 predefined scalar ProcedureSampleOn
        // use to turn on when defined in procedure.
        public static Guid SampleDelimiter = new Guid(" {78CFA9B8-81FE-4887-B809-3B4B3B880145}");
        /// <summary>
        /// SampleDelimiter, declared above, and SampleCustomTemplateText are braced ids.
        /// ProcedureSampleOn, which the comment above names, is declared further down. Declaration
        /// order does not matter here, since no initializer reads another field.
        /// </summary>
        public static Guid SampleCustomTemplateText = new Guid(" {2078DE31-F561-4AE7-B02A-1B16D44CDF34}");

        // Some 'variables ' to hold results while we compute.
        // Control Loop Variables
        public static Guid DiscreteCalForce = new Guid(" B1F9856A-DAE9-42AA-9A4B-32B3C7F782C7");
        /// <summary>
        /// DiscreteCalForce, NormalizedCalForce, CorrectedCalForce and RelativeCalDisp are four
        /// independent ids.
        /// </summary>
        public static Guid NormalizedCalForce = new Guid(" 9802C2C1-D293-4F98-9B27-152873D5AE82");
        public static Guid CorrectedCalForce = new Guid(" 59B77784-C723-4807-B783-E284F127A012");
        public static Guid RelativeCalDisp = new Guid(" 57525D19-BB40-4B8D-837B-4B116368691D");

        // Needed Procedure Parameters
        public static Guid ControlDMAAxialForce = new Guid(" BA0203BD-E7CF-445A-A785-DBBE5D958C58");
        public static Guid ControlDMAForceTrack = new Guid(" 97CBBF17-0601-41FC-B228-F77DACCED0AE");
        public static Guid ControlDMAForceTrackMode = new Guid(" 57BFB260-9FAE-45C5-A303-861307632231");
        public static Guid ControlDMADisplMode = new Guid(" 59A1D6F9-7E99-44F6-9F01-F7A2F190C289");
        public static Guid ControlDMAUpdateFlag = new Guid(" F01811F0-34DD-4130-8CC2-9EDB2C48A628");
        public static Guid ControlDMADataLog = new Guid(" CB07E686-F8AD-44D1-86E3-942007A806AF");

        public static Guid ControlDMAOscMode = new Guid(" A1754BAC-EE0B-452F-B090-02BFD6CE3182");
        public static Guid ControlDMAFreqMode = new Guid(" C09F8F27-8A5E-4F15-A739-D1179057E9D4");
        /// <summary>
        /// ControlDMAFreqHz and ControlDMAFreqRadSec below are separate ids. Nothing in this class
        /// converts or links their values.
        /// </summary>
        public static Guid ControlDMAFreqHz = new Guid(" 43E962D8-2D8A-4CA6-B939-7DBFA0A3106F");
        public static Guid ControlDMAFreqRadSec = new Guid(" E8B6F0E1-A236-4C87-A7A4-C5CCDF489EF7");
        public static Guid ControlDMAAmplitude = new Guid(" C870CB09-0AD9-4770-BDD5-C53BEBD66B4C");
        public static Guid ControlDMAStrain = new Guid(" EC44EB1B-F444-48BA-A9DE-4A262A900D75");
        /// <summary>
        /// ControlDMAStrain, ControlDMAForce and ControlDMAStress are distinct from
        /// ControlDMAAmplitude above and from the Procedure-prefixed axial force and stress fields
        /// further down.
        /// </summary>
        public static Guid ControlDMAForce = new Guid(" C2A88997-2F3E-4103-A838-3260D75D0546");
        public static Guid ControlDMAStress = new Guid(" C14AE104-C46C-4FD4-B4D7-CE3DD5458761");

        // Cryo Commands
        public static Guid ControlGCAFill = new Guid(" E3171809-FAF9-483E-B485-C87E1A1B7B87");

        //R05Mod   To allow us to command the motor lock into an out of the gap (vs stop on first contact)
        public static Guid ControlMotorLockState = new Guid(" D99D4561-4C71-4353-9F1E-B5F37002B9E7");
        /// <summary>
        /// ControlPositGapSwitch and ProcedurePositGapSwitch below differ only by prefix and hold
        /// different literals.
        /// </summary>
        public static Guid ControlPositGapSwitch = new Guid(" B41EBA94-AAD9-4B9B-B635-368A2FA5A472");
        public static Guid ProcedurePositGapSwitch = new Guid(" 24FE08E5-781F-43CF-BF9E-4F6C6F916DA8");

        // Added for DMA Temp
        public static Guid ProcedureTempDevice = new Guid(" C07C8287-FCC1-4D47-9637-AFDE5CA0ED5F");
        /// <summary>
        /// ProcedureDMAChillerAccessory and ProcedureTempDevice above are separate from
        /// TempCntrlDeviceG, which has a similar name and its own value.
        /// </summary>
        public static Guid ProcedureDMAChillerAccessory = new Guid(" 07CAA383-DFF0-4BDB-9620-C6DE343ECDBC");
        public static Guid ProcedureGapCommand = new Guid(" 0062A805-4EB9-4A7D-9035-8BACA97F42EF");

        public static Guid ProcedureFurnacePurgeOn = new Guid(" 11C72542-4B20-4673-8619-CDE841B848D0");
        public static Guid ProcedureGotoMax = new Guid(" 939F3798-E5D7-48B4-A98B-0934AFC962C3");

        /// <summary>
        /// ProcedureGCALn2FillLevel differs from RTSGCALn2FillLevel further down, so the Procedure
        /// and RTS prefixes select different ids for the same phrase.
        /// </summary>
        public static Guid ProcedureGCALn2FillLevel = new Guid(" {48B0355F-C5BA-4E62-9F5B-7A0EE3513C5F}");

        //-----------------------------------------------------------------------
        // On-Demand: RTS vars supporting the positioning of the
        // linear stage that supports the extensional grips
        //   -----------------------------------------------------------------------
        public static Guid RTSRunTime = new Guid(" 46ACB5D5-C4E6-4725-8914-C72A085FE9B6");
        /// <summary>
        /// RTSRunTime, RTSStepTime and RTSRemainingTime begin the RTS fields. Their literal formats
        /// are mixed, braced and unbraced, which has no effect after parsing.
        /// </summary>
        public static Guid RTSStepTime = new Guid(" 8D80D6FB-F918-4139-9B91-6DC359C72C18");
        public static Guid RTSRemainingTime = new Guid(" {0DB02DA5-B666-4AEC-9084-33085F13B858}");
        // Although the gas pressure was supported, it was pushed to A6500, and there
        // is only one slot for this type of RTS var.
        public static Guid RTSGCALn2FillLevel = new Guid(" D75E8DDF-A7A9-4987-BFA3-E3B84E5C03A2");
        public static Guid RTSGCALn2Pressure = new Guid(" {691B2B81-B7BA-4447-BB61-A7B9AA183922}");
        public static Guid RTSHeaterPower = new Guid(" ADFCE56E-23AB-4FE9-A4B9-75E86478A935");
        public static Guid RTSStaticForce = new Guid(" {D622BEE9-FD7F-4909-9A69-C559ADA16C18}");
        public static Guid RTSPosition = new Guid(" {0E23B959-C59C-4821-8522-5E8E2D225121}");
        public static Guid RTSDrivePosition = new Guid(" {32608AC0-E5FA-4DDC-B58F-FF9BB6B0DCAF}");

        /// <summary>
        /// DynFreqDataHz, DynForceMagData and DynDispMagData are separate from DynFreqData101 and
        /// the numbered Dyn Data fields above. RTSStiffness and DynModulus below are further
        /// independent ids.
        /// </summary>
        public static Guid DynFreqDataHz = new Guid(" {DE175AC9-67E0-4B29-AD8E-BAA70705F414}");
        public static Guid DynForceMagData = new Guid(" c5422b7e-c44c-4586-9ef2-a19ea58d8649");
        public static Guid DynDispMagData = new Guid(" dd9c4187-5b26-4bcc-ab61-4884ccd87c5b");
        public static Guid RTSStiffness = new Guid(" B8696696-ADDC-4A09-92AC-115D571710D8");
        public static Guid DynModulus = new Guid(" 8456ECD6-A5A9-4FC6-9A28-F7A54CD2FA9E");

        //----------------------------------------------------
        // D-personality Temperature Scalars
        // These scalars need to be known to both GUI and Run-time script.
        //-----------------------------------

        // Up to six zone temperatures
        public static Guid ProcedureTemperatureZ1 = new Guid(" {6623F0E3-F0DC-4CC8-8101-48C7F746CCC7}");
        /// <summary>
        /// The six-zone fields make up eight series of six: TemperatureZ, EnableZ, EndTemperatureZ,
        /// TemperatureRampRateZ, EquilibrationTimeZ, EquilibrationTimeAtEndZ, InheritTemperatureZ
        /// and TemperatureStepsZ. That is forty-eight ids. No array is defined, so code selecting
        /// zone N in any series must map N to a field by name.
        /// </summary>
        public static Guid ProcedureTemperatureZ2 = new Guid(" {E0DEF8A4-F81B-494E-B257-1E4A26C01E32}");
        public static Guid ProcedureTemperatureZ3 = new Guid(" {364EAC00-743F-44B7-ACE8-C858FE5B26F2}");
        public static Guid ProcedureTemperatureZ4 = new Guid(" {1B38D60D-876C-4C65-8D2F-7868C8129439}");
        public static Guid ProcedureTemperatureZ5 = new Guid(" {CBAAFB1D-6ABC-4DF7-BEC9-2A2E2FAB4892}");
        public static Guid ProcedureTemperatureZ6 = new Guid(" {A71792C0-68C5-4750-8230-121CADC949B8}");

        // Turn on or off Up to six zone temperatures
        public static Guid ProcedureEnableZ1 = new Guid(" 96797F19-2FD4-4C18-A05A-BE2BF47FD56B");
        /// <summary>
        /// ProcedureEnableZ1 above is written unbraced, while Z2 to Z6 are braced. That has no
        /// effect after parsing.
        /// </summary>
        public static Guid ProcedureEnableZ2 = new Guid(" {BDEC0A40-4D69-4CA4-AF87-1F6F80722976}");
        public static Guid ProcedureEnableZ3 = new Guid(" {7B4372D9-6F77-441E-AC1D-C689ED12EE71}");
        public static Guid ProcedureEnableZ4 = new Guid(" {9F634E73-6366-4EB2-B419-2A94EE961E9D}");
        public static Guid ProcedureEnableZ5 = new Guid(" {4538022A-696B-4137-825A-99FF0FB80307}");
        public static Guid ProcedureEnableZ6 = new Guid(" {AF4745CA-B9CA-4B84-A136-F1ACB2964748}");

        // Up to six zone temperatures
        public static Guid ProcedureEndTemperatureZ1 = new Guid(" {E8229613-76D3-4F18-A687-D3315094461B}");
        public static Guid ProcedureEndTemperatureZ2 = new Guid(" {C3784DD2-C573-475A-B4B4-D66C74186AFF}");
        public static Guid ProcedureEndTemperatureZ3 = new Guid(" {D60D5CF5-FC11-41E2-BDDD-7B98CB7A8C52}");
        public static Guid ProcedureEndTemperatureZ4 = new Guid(" {B354625E-4E63-4090-BAC7-B22F1A0980D1}");
        public static Guid ProcedureEndTemperatureZ5 = new Guid(" {6D8A58E9-BEC0-4AD9-A924-6E85402DA011}");
        public static Guid ProcedureEndTemperatureZ6 = new Guid(" {D8158575-2ED4-4F30-9F71-DBC4616A6C47}");

        // up to six Ramp rates
        public static Guid ProcedureTemperatureRampRateZ1 = new Guid(" {DB8CB49F-ECFD-4D35-9F07-3E8F2761EF40}");
        public static Guid ProcedureTemperatureRampRateZ2 = new Guid(" {0641F883-81F6-4E48-B734-9D00A20A2865}");
        public static Guid ProcedureTemperatureRampRateZ3 = new Guid(" {FC9C330C-6E58-446C-BB07-D05129D9DD62}");
        public static Guid ProcedureTemperatureRampRateZ4 = new Guid(" {603D4395-7D88-4A68-89FC-6A92D63D64B2}");
        public static Guid ProcedureTemperatureRampRateZ5 = new Guid(" {1CFEEA4B-9343-4E1D-A0AF-8502A3859E6D}");
        public static Guid ProcedureTemperatureRampRateZ6 = new Guid(" {95934BFB-533B-4407-A826-9962FAA0E0DD}");

        // up to six equilibration times
        public static Guid ProcedureEquilibrationTimeZ1 = new Guid(" {F355AA13-25FF-43D2-B148-E974E08E6318}");
        public static Guid ProcedureEquilibrationTimeZ2 = new Guid(" {35BD0AF7-6D4C-49C1-AD74-0348221C255B}");
        public static Guid ProcedureEquilibrationTimeZ3 = new Guid(" {6551B466-D6BF-4675-958A-03E94662BB23}");
        public static Guid ProcedureEquilibrationTimeZ4 = new Guid(" {6E420776-8E6E-42ED-8097-D2A23F297307}");
        public static Guid ProcedureEquilibrationTimeZ5 = new Guid(" {4DDB19F7-F0B0-44F4-97A6-3C111FD8A9DB}");
        public static Guid ProcedureEquilibrationTimeZ6 = new Guid(" {FB4B22AB-C127-4B23-A37F-0C3C667183B3}");
        /// <summary>
        /// ProcedureEquilibrationTimeAtEndZ1 to Z6 sit next to ProcedureEquilibrationTimeZ1 to Z6
        /// but are a separate series with unrelated literals.
        /// </summary>
        public static Guid ProcedureEquilibrationTimeAtEndZ1 = new Guid(" {FF63B6F9-75D5-4C6F-BAF5-0F8DDF85C480}");
        public static Guid ProcedureEquilibrationTimeAtEndZ2 = new Guid(" {9D90B987-C405-4B88-83F3-7D264375D776}");
        public static Guid ProcedureEquilibrationTimeAtEndZ3 = new Guid(" {CEA46B5F-19A9-4635-9B39-E1FBCB02CAED}");
        public static Guid ProcedureEquilibrationTimeAtEndZ4 = new Guid(" {89261F40-E10A-4FC9-9324-1C511BB0CBC5}");
        public static Guid ProcedureEquilibrationTimeAtEndZ5 = new Guid(" {DD0F38FB-FE05-4A48-9493-CFFB96859ED3}");
        public static Guid ProcedureEquilibrationTimeAtEndZ6 = new Guid(" {1B108CC2-3B0D-4AA4-896E-1C70E62111D8}");

        // up to six inherit indicators
        public static Guid ProcedureInheritTemperatureZ1 = new Guid(" {4947B936-9AFB-4ED1-8A42-1245E85B1457}");
        public static Guid ProcedureInheritTemperatureZ2 = new Guid(" {54FC7F83-16EA-4ACF-9E2E-C5C78EDC88CD}");
        public static Guid ProcedureInheritTemperatureZ3 = new Guid(" {65B79FBD-AAA7-4E13-ACF2-8448FE894FFF}");
        public static Guid ProcedureInheritTemperatureZ4 = new Guid(" {D26DB909-D26E-4F0D-AB76-4BC58AC6A8A6}");
        public static Guid ProcedureInheritTemperatureZ5 = new Guid(" {DB9E49CA-344B-4B1B-A1CB-E9F2D1B6626C}");
        public static Guid ProcedureInheritTemperatureZ6 = new Guid(" {503DFD65-F1D2-4063-9DDF-2B9A7D6E9DDE}");

        /// <summary>
        /// ProcedureTemperatureStepsZ1 to Z6 complete the eight zone series. As with the others,
        /// their numbering exists only in the names.
        /// </summary>
        public static Guid ProcedureTemperatureStepsZ1 = new Guid(" {467987FD-57ED-4037-841E-A4AED9F28984}");
        public static Guid ProcedureTemperatureStepsZ2 = new Guid(" {75021015-9208-4F3A-B5D1-32E88933E508}");
        public static Guid ProcedureTemperatureStepsZ3 = new Guid(" {C36762EA-E3A8-4A5E-AE2B-8F5508D4BA18}");
        public static Guid ProcedureTemperatureStepsZ4 = new Guid(" {FDD57BEC-68FA-4F1D-A4AC-2FC45CEFB11C}");
        public static Guid ProcedureTemperatureStepsZ5 = new Guid(" {BEBE7387-CE7D-4C46-ABE5-1DDDD546B5E6}");
        public static Guid ProcedureTemperatureStepsZ6 = new Guid(" {1F83DCF7-1638-400C-9AA1-55C707AFD6E6}");

        // Humidity enable
        public static Guid ProcedureShowHumidity = new Guid(" 1F963743-B367-45B5-B1C7-02A98EDACAA0");


        // For generic DMA use
        public static Guid DMAOscillationControlMode = new Guid(" {31B9C1C3-7C05-43A5-BA73-897A2B156089}");
        /// <summary>
        /// DMAStressStrainAccuracy and DMACollectWhenStable belong to the generic DMA group.
        /// DMACollectWhenStable is distinct from DMACollectOnlyWhenStable further down.
        /// </summary>
        public static Guid DMAStressStrainAccuracy = new Guid(" {D5DBB991-052D-4D5B-8182-13719ED7D014}");
        public static Guid DMACollectWhenStable = new Guid(" {373CE7D5-FDC7-4D2E-B3D1-D8DE85B30938}");
        public static Guid DMABearingGas = new Guid(" {BDE59D8E-06B2-4976-A817-16FC267CB204}");
        public static Guid ProcedureZeroDispAtStart = new Guid(" {7C839306-CBC9-4C1F-9E7A-2C585F3B502F}");
        public static Guid ProcedureMeasureAgainAfterEquil = new Guid(" {3D2DCE49-59EB-4FF7-8D6B-27FF070D1C42}");
        /// <summary>
        /// ReferenceDisplacementOffset, MeasAgainOffset, ReferenceForceOffset and
        /// ReferencePreloadDirection are unbraced, unlike the braced fields just above. That has no
        /// effect on their values.
        /// </summary>
        public static Guid ReferenceDisplacementOffset = new Guid(" 9483A360-69F1-4B5F-A5AF-2B3215510F66");
        public static Guid MeasAgainOffset = new Guid(" C6789F1C-8BD8-4CE8-A9F3-33F5032E43E9");
        public static Guid ReferenceForceOffset = new Guid(" 0B07193F-E78B-4670-BA9B-55545C2FC833");
        public static Guid ReferencePreloadDirection = new Guid(" C262A8B0-56AC-4BE6-A273-4ADDEDCF508F");
        /// <summary>
        /// ProcedureSampleOn is declared here, after SampleDelimiter. Declaration order does not
        /// affect any value, since no initializer reads another field.
        /// </summary>
        public static Guid ProcedureSampleOn = new Guid(" 18E05968-F1BE-4DA2-90DE-B25BAD427D74");
        public static Guid ProcedureTempSoakOn = new Guid(" 5A7459F4-B1C3-44A3-8B2A-270813F21A0A");
        public static Guid ProcedureTempEqType = new Guid(" C8B395C5-C63D-48CE-8B9C-A3BFEE2972EA");
        public static Guid ProcedureAxialForce = new Guid(" AB657620-A51A-4DB4-8EAB-134467F89437");
        public static Guid ProcedureAxialStress = new Guid(" 48AEDE16-C364-4C8D-9B30-A5A4C9491D9B");
        /// <summary>
        /// ProcedureAxialForceIncrement and ProcedureAxialStressIncrement pair with
        /// ProcedureAxialForce and ProcedureAxialStress above by name only. ProcedureSetOrIncrement
        /// below is a separate id.
        /// </summary>
        public static Guid ProcedureAxialForceIncrement = new Guid(" A0C186C6-1074-408D-8E80-A7FCEFC7DC54");
        public static Guid ProcedureAxialStressIncrement = new Guid(" 8371F9F3-D1BC-46A0-A69D-BCCF70E0B6D8");
        public static Guid ProcedureAutoTensionType = new Guid(" C4318900-79C0-4E5F-B6FF-5DE3301992B1");
        public static Guid ProcedureSetOrIncrement = new Guid(" EEAC9E00-7BC4-4071-B2DE-17F69A7CBC63");
        public static Guid ProcedureDataStorageOn = new Guid(" 45320094-7A8C-4207-99C8-6ED3E6E4A402");
        /// <summary>
        /// ProcedureHumidityIncrement and ProcedureWaitForHumidity are distinct from
        /// ProcedureShowHumidity further up.
        /// </summary>
        public static Guid ProcedureHumidityIncrement = new Guid(" 225CC88E-DF90-4A46-A78D-809F200CD5AA");
        public static Guid ProcedureWaitForHumidity = new Guid(" 9E0CA8FD-3FEB-49A2-A482-13BC2F2A7FC6");

        /// <summary>
        /// ProcedureDMAEventMode, ProcedureEventDelayTime and ProcedureEventTime are three
        /// independent ids.
        /// </summary>
        public static Guid ProcedureDMAEventMode = new Guid(" A74006FC-D5A3-49F9-B41B-4CEF84A46B91");
        public static Guid ProcedureEventDelayTime = new Guid(" 9135179E-63B6-42A1-B44F-BAE001983D06");
        public static Guid ProcedureEventTime = new Guid(" 4F92D24A-61E7-4E3C-94E8-9ECCE517D235");
        // Added for A4 Advanced Pid panel
        public static Guid ProcedureOverridePID = new Guid(" D6044E45-377C-491D-9FBF-8D54C9B7A4CA");
        /// <summary>
        /// ProcedurePidPTerm, ProcedurePidITerm and ProcedurePidDTerm are three separate ids,
        /// declared with ProcedureOverridePID above. They are distinct from ProcedureMotorPIDSet
        /// and the ProcedureMotPid fields near the top.
        /// </summary>
        public static Guid ProcedurePidPTerm = new Guid(" 72A6A708-0EB6-427B-86B4-3073FD058247");
        public static Guid ProcedurePidITerm = new Guid(" 1C45CE73-DE1A-4AA1-9B09-DB94D02A289C");
        public static Guid ProcedurePidDTerm = new Guid(" 47CFDB37-FB73-4573-A40F-63ADC03664CE");

        /// <summary>
        /// ProcedureCondMode, ProcedureTenthsSecondsPerSample and ProcedureJumpTime are unrelated
        /// ids.
        /// </summary>
        public static Guid ProcedureCondMode = new Guid(" 2C5A352F-BB02-4BF4-B08E-AF9673EF98C8");
        public static Guid ProcedureTenthsSecondsPerSample = new Guid(" B7A08F15-B941-4EDA-98F4-8737E9B5A686");
        public static Guid ProcedureJumpTime = new Guid(" 258753C5-A93D-4BA5-A1EB-F38336025E4E");

        /// <summary>
        /// StatusStatMode stands alone, with no neighbouring Status-prefixed field.
        /// </summary>
        public static Guid StatusStatMode = new Guid(" 034F32A9-F9D9-4514-81D5-BB1582E2F5C1");

        // reporting
        public static Guid GraphLegendDMASampleSize = new Guid(" c7f8d39e-52aa-4704-8ea6-b45d3c642d95");
        /// <summary>
        /// GraphLegendDMASampleSize and TempOptParameter use lower-case literals, which parse the
        /// same as upper-case ones.
        /// </summary>
        public static Guid TempOptParameter = new Guid(" 63fb123e-27ac-4c72-8c2b-af0c040e7033");
        public static Guid DMACollectOnlyWhenStable = new Guid(" F0DF31F5-7A81-40C0-A278-97F819DEFCC1");

        /// <summary>
        /// DMATempSplineMode is separate from the other DMA-named ids above.
        /// </summary>
        public static Guid DMATempSplineMode = new Guid(" eb5f4514-2514-465b-ba34-7f352d23f425");

        // Guids for Manual equilibrate
        // There are two procedures Equilibrate Enabled, and Equilibrate rate, and these are supported by the 
        // Instrument and Instrument GUI which are derived from TartInstrument.  Instrument has a method HandleEquilibrate, 
        // which is declared as virtual.  It is overridden by this method in
        // any descendants that allow for user input for setting the below scalars.
        // When the user wishes to equilibrate, this method is called, and scalars below are set.

        // When a procedure is exeuted, this determines whether or not to equilibrate after the step/stat/etc.  The step
        // will setup so the enabled defaults to '0', or NO EQUILIBRATION done after each step, but you can give the enabled
        // flag a true value
        public static Guid ProcedureEquilEnabled = new Guid(" 1F925A34-47DF-4D2E-9574-7BD677E6B5AA");

        // The next two make up the rest of the criteria for which the script will equilibrate, and how long to wait .....
        // Equilibrate Rate is the threshold of assuming the instrument has truly equilibrated.
        // For TTS it will keep waitiing until it sees a step in which the rate was lower than this number to stop waiting.  The 
        // RATE itself is the slope of the least squares line of force (for TTS) and Displacement (for DMA) comparred to time.
        public static Guid ProcedureEquilDisplRate = new Guid(" F78BB32F-9E2C-49D6-8A6D-7E0470E3FF66");
        /// <summary>
        /// ProcedureEquilDisplRate and ProcedureEquilForceRate are declared as separate ids,
        /// alongside ProcedureEquilEnabled. No default, threshold or enabled value appears in this
        /// class, only the three identifiers.
        /// </summary>
        public static Guid ProcedureEquilForceRate = new Guid(" B29268A8-C4E9-4639-B9A1-01DAAD2F7726");
    }
}
