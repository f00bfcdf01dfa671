/*
 * Defines a flat table of fixed identifiers. Each public static Guid field is built from a string
 * literal when the class is initialized, so other code can name a kind of variable by reading the
 * field instead of repeating the literal. The class has no behaviour beyond these initializers and
 * a protected constructor, so callers need no call order. The runtime parses every literal before
 * any field can be read. The literals mix hyphenated and braced forms, upper and lower case, and
 * most start with a space; all go through Guid(string), which trims surrounding whitespace and
 * ignores hex case. Each field holds a struct, so a reader gets a copy, and two identifiers match
 * only when all 16 bytes are equal.
 */
using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Helper class with all the GUIDs used for VariableInfo.
    /// </summary>
    public class VariableConstants
    {
        /// <summary>
        /// Because the constructor is protected, `new VariableConstants()` fails to compile outside
        /// the class and its subclasses, but the type stays open to inheritance. A subclass gains
        /// no instance state, since every member is static. The inherited static fields can also be
        /// read through the subclass's name, for example `Derived.Temperature`, and this yields the
        /// same Guid.
        /// </summary>
        protected VariableConstants()
        {
        }

        /// <summary>
        /// Activation Energy
        /// </summary>
        public static Guid ActivationEnergy = new Guid(" 9af27a48-43ef-48e5-8952-af6064dca0dd");
        /// <summary>
        /// Additional File Information 1 string (TRIOS 5.3)
        /// </summary>
        public static Guid AdditionalFileInformation1 = new Guid(" c3179905-1bb6-4e07-83e6-3b77410a98a7");
        /// <summary>
        /// Additional File Information 2 string (TRIOS 5.3)
        /// </summary>
        public static Guid AdditionalFileInformation2 = new Guid(" aad15d75-a7b3-475d-82fa-d8a265dbe9a2");
        /// <summary>
        /// Additional File Information 3 string (TRIOS 5.3)
        /// </summary>
        public static Guid AdditionalFileInformation3 = new Guid(" 34e52ecb-0fbe-4e0a-a388-9a8259a010ed");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisDatabaseOperator = new Guid(" 3f169c26-64ff-4a16-86e6-59b2df53024c");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisDatabaseTerminationReason = new Guid(" af6ae5e5-84c0-4bcc-9bf1-a310867e032d");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisDatabaseVariable1 = new Guid(" 9f649e5d-1555-4311-b260-7c2fa7c78f00");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisDatabaseVariable2 = new Guid(" 1319fc8d-49c0-4d0e-88e1-4a72ececab38");
        /// <summary>
        /// The class has no static constructor, so the runtime may run these initializers at any
        /// point up to the first field access. If one literal failed to parse, the FormatException
        /// would surface as a TypeInitializationException on every later access to any field, not
        /// only the bad one. Minimum and maximum are separate keys with unrelated values, and
        /// nothing here pairs or orders them.
        /// </summary>
        public static Guid AnalysisLimitMaximum = new Guid(" 0fa42cf8-81d2-4511-b1ea-5a28bb19a76a");
        /// <summary>
        /// Keep this key paired with AnalysisLimitMaximum by name only. Swapping the two literals
        /// would still compile and parse, so only the values that readers compare against would
        /// reveal the mix-up.
        /// </summary>
        public static Guid AnalysisLimitMinimum = new Guid(" 887e948b-65cd-410f-930d-5da714b79668");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisQC = new Guid(" db97efe0-d3af-41d9-90c8-3ae7a643e50e");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AnalysisWholeCurve = new Guid(" 7993cc48-c502-47e4-953c-b1f5393a2ad6");
        /// <summary>
        /// Custom analysis date/time. 
        /// </summary>
        public static Guid AnalyzedDateTime = new Guid(" fcf636f5-3a90-4e55-a975-b7dc8bdd5242");
        /// <summary>
        /// Custom analysis file name.
        /// </summary>
        public static Guid AnalyzedFileName = new Guid(" 5a0dc1ea-3063-4ade-b9f1-dc6c81823a0b");
        /// <summary>
        /// Custom analysis file path.
        /// </summary>
        public static Guid AnalyzedFilePath = new Guid(" f62bf469-b3d3-48fa-8498-03813db2f110");
        /// <summary>
        /// Custom analysis screen host file path.
        /// </summary>
        public static Guid AnalyzedHostFilePath = new Guid(" e8ffbc91-be60-4a41-8265-62ff8a0694ad");
        /// <summary>
        /// Custom analysis model Id.
        /// </summary>
        public static Guid AnalyzedModelId = new Guid(" 50a8c7a2-31e5-48ae-bb0b-5e987b6ea7ca");
        /// <summary>
        /// Custom analysis step Id.
        /// </summary>
        public static Guid AnalyzedStepId = new Guid(" 9f8f0b14-2cf7-4939-a3bf-dbbdd937208c");
        /// <summary>
        /// Custom analysis step name.
        /// </summary>
        public static Guid AnalyzedStepName = new Guid(" 5f4d92a8-c3cc-4112-aeac-8efc8b01cb3f");
        /// <summary>
        /// Braced literal with uppercase hex and a leading space. Guid(string) trims "
        /// {8742E983-…}" to "{8742E983-…}", accepts the braced form and ignores case, so the result
        /// equals the Guid parsed from "8742e983-59b6-4e56-b6de-fad68e53d3bc". ToString() with no
        /// format returns that lowercase, brace-free text. Any stored text compared with the
        /// literal as a string would therefore not match, even though the Guids are equal.
        /// </summary>
        public static Guid PassFailResult = new Guid(" {8742E983-59B6-4E56-B6DE-FAD68E53D3BC}");
        /// <summary>
        /// Presumably frequency in radians/s.
        /// </summary>
        public static Guid AngularFrequency = new Guid(" fa189102-89f7-4723-860d-82df3fd58ce5");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Area = new Guid(" 2440d558-b86a-4739-9f71-9e6f2caa013c");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid AreaUnsigned = new Guid(" 9d314b7d-f592-40e9-bed4-7aa64ce784b5");
        /// <summary>
        /// The lowercase first letter is part of the member name, and C# lookup is case-sensitive,
        /// so this field must be referenced exactly as spelled. The Guid text itself is parsed
        /// without regard to case.
        /// </summary>
        public static Guid aT = new Guid(" f46642b6-f427-4948-abfa-cc4a5fb9321c");
        /// <summary>
        /// Like every field here, this one is static but not readonly. An assignment anywhere in
        /// the process replaces the value for all later readers. Copies taken before that
        /// assignment keep the old 16 bytes, because Guid is a value type.
        /// </summary>
        public static Guid AxialNormalStress = new Guid(" 1ea0427f-e5aa-4d56-a43c-a6330fd8ba35");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid BackupPointNumber = new Guid(" 85b227ba-2c8a-4fcb-a464-9ff74cddc20b");
        /// <summary>
        /// Balances thermostat temperature.
        /// </summary>
        public static Guid BalancesThermostatTemperature = new Guid(" aa3a9770-f8a7-41a5-a892-811a761a648e");
        /// <summary>
        /// vertical shift parameter. Required for shifting zones in TTS.
        /// </summary>
        public static Guid bTBase = new Guid(" 80dc78d6-6930-4cea-838a-bc94cc39f047");
        /// <summary>
        /// vertical shift parameter complement.
        /// </summary>
        public static Guid bTDelta = new Guid(" df7b8846-aacb-4343-8a1c-5cf70633ae6e");
        /// <summary>
        /// Completes the bTBase, bTDelta and bTTotal trio. The three keys have unrelated Guid
        /// values, and nothing in this class computes one from the others, so any arithmetic tying
        /// total to base and delta happens in the code that reads them.
        /// </summary>
        public static Guid bTTotal = new Guid(" 3896815c-0e9e-40c8-937d-b1a74f972708");
        /// <summary>
        /// The buoyancy-and-volume key and the plain buoyancy key are different identifiers. Code
        /// that should treat both corrected weights alike has to test for each one.
        /// </summary>
        public static Guid BuoyancyAndVolumeCorrectedWeight = new Guid(" 3edd8feb-c8de-4405-9c41-fa29945d8ca5");
        /// <summary>
        /// The Percent variant is a separate key, not a flag on BuoyancyAndVolumeCorrectedWeight.
        /// Choosing percent or absolute means choosing a different field.
        /// </summary>
        public static Guid BuoyancyAndVolumeCorrectedWeightPercent = new Guid(" 9b6ae38f-8433-422b-825c-20a02fbdfbd6");
        /// <summary>
        /// Pairs with BuoyancyCorrectedWeightPercent on the next line, in the same
        /// absolute-then-percent pattern as the two lines above.
        /// </summary>
        public static Guid BuoyancyCorrectedWeight = new Guid(" 60450db4-dd8d-4d19-80ea-624549685636");
        public static Guid BuoyancyCorrectedWeightPercent = new Guid(" ebcc6130-47a2-44da-bddc-43bcf5ac7b0a");
        public static Guid C1 = new Guid(" 3da62fb6-7048-47a7-a2d8-9f172141b2bd");
        public static Guid C2 = new Guid(" fce57654-6e70-4dac-b484-290f909bc1d4");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA0 = new Guid(" 69e41b71-f88b-4510-a858-3f779beb2b45");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA1 = new Guid(" 98c0411a-6171-41b1-b64f-aa7e34a3b1a9");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA2 = new Guid(" 65e8fff9-78df-454c-b614-4f3e9205fc41");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA3 = new Guid(" 24769bf7-fb77-48a8-9fc5-be702470042b");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA4 = new Guid(" b9d9d6c0-cb94-4f51-9944-f109bd10e26d");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA5 = new Guid(" 54501323-b385-47e6-ad8a-5bc65d6be2a9");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA6 = new Guid(" ca0afc67-a2b7-4d06-b513-ddb7a38da016");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateA7 = new Guid(" 18dd7e0f-677d-4ef2-912b-79d0cbeed85e");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateAlpha = new Guid(" 048fcfd3-b15a-4185-9db3-ad270216c2d4");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateConsistencyB = new Guid(" ebc80fc5-769c-45c8-a2cf-4769f0e745e9");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateIntercept = new Guid(" bdb1edde-1223-4597-89eb-c96ac1fcd09b");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateLambda5 = new Guid(" ed4a9fec-10c0-45f4-b01f-59c4c9e3dbd9");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateLambda6 = new Guid(" 5334d6c9-947b-45d1-bcfe-7e03493b8691");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CalculateSlope = new Guid(" c4813d95-3694-44ec-a9bd-335311e747b2");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Capacitance = new Guid(" daa6d9b4-e188-4a27-9260-d7a104546e88");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid ClockTime = new Guid(" 2976300b-ced6-4b97-baa4-31bc19c4a62f");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CMeasureT1 = new Guid(" 5198629c-432b-4606-8f6a-1919a6c454a8");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CMeasureT2 = new Guid(" 6075aac3-c88b-4d22-9de4-3bb9a6332a10");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CompanyName = new Guid(" d0ac71f9-f013-4a4c-b30b-235f74537868");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Compliance = new Guid(" 787b23e4-00b9-4da1-9b85-6bb04235c007");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid ComplianceZone = new Guid(" 95a60af4-6a4f-4410-9332-06b1a6312e5c");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid ComputedAlpha = new Guid(" 063f23d9-4150-46ae-a5c4-c18311cd1af5");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Conductance = new Guid(" c1af15c5-d82b-4d9d-9e98-118918b4d447");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid ConversionDerivative = new Guid(" a0de95d2-a8e2-4385-93bf-c15a4aaf413c");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid ConversionNormalized = new Guid(" f8549248-3ae5-4d68-b4f5-f874b6ef4edd");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CrossoverPoints = new Guid(" e838c105-2996-4256-bb06-aa85081dddd4");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CurieCoilCurrent = new Guid(" 503b31eb-47d6-49c7-8e73-235ef6a1bd8b");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid CurieCoilVoltage = new Guid(" 5d207031-d117-4521-9837-b660890d721f");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current1 = new Guid(" 23e954a6-898c-4c49-8a1a-12c6b37bc0e5");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current10 = new Guid(" 4a9d21e1-2516-47e4-b45b-8bbf537c2cb2");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current2 = new Guid(" 31d59e53-2ca0-4c23-82a3-5a275b1f918b");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current3 = new Guid(" b2a66578-a7f4-493e-8ea4-647cadc8b7c9");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current4 = new Guid(" e4e7b707-e6c6-4fcc-a399-ba05f950a39c");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current5 = new Guid(" d5d995f3-cb3e-44d2-814e-d92c10bec999");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current6 = new Guid(" c53afbb5-5780-471a-aa37-d1f9ddad34a1");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current7 = new Guid(" 78040aa4-a607-4081-a640-8050d742c9a2");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current8 = new Guid(" c7a1aa23-0297-4140-9208-b0489b22c881");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Current9 = new Guid(" 3454208c-7f22-4f7f-8a39-65061cb0648b");
        /// <summary>
        /// The suffixes CPS, TEC1 and TEC2 belong to the names. The three values share no digits
        /// that would group them, so related current keys can be found only by name.
        /// </summary>
        public static Guid CurrentCPS = new Guid(" 0af79229-4bf6-4cf7-95e8-ac70ae096038");
        public static Guid CurrentTEC1 = new Guid(" 8d9c3098-b300-46a7-b692-519ff3bf7964");
        /// <summary>
        /// The 1 and 2 in these names are part of the identifiers only. No array or index links
        /// them, so selecting one by number needs an explicit mapping in the caller.
        /// </summary>
        public static Guid CurrentTEC2 = new Guid(" d5b6e27e-cbd2-4c76-a0c3-031b09434657");
        /// <summary>
        /// CycleNumber and DataSetNumber are independent keys. Nothing here states a range or
        /// relation between the values they label.
        /// </summary>
        public static Guid CycleNumber = new Guid(" e65ee141-162f-4ec4-9d16-bbcf026235a3");
        public static Guid DataSetNumber = new Guid(" 59cb9b0c-bce7-4200-b4bf-72121e384c74");
        /// <summary>
        /// The Prime, DoublePrime and Star variants of the same letter (D, E, Epsilon, Eta, G, J)
        /// are separate keys with unrelated values. Nothing here marks them as a family or derives
        /// one from another.
        /// </summary>
        public static Guid DDoublePrime = new Guid(" 68e91f84-d89c-45c5-a66b-8f040c7d2a33");
        /// <summary>
        /// The DE prefix groups these keys only by name; the DE entries are not contiguous, because
        /// DELossTangent, DEPhaseAngle and DEVoltage are spread through the D entries by spelling.
        /// </summary>
        public static Guid DEFrequency = new Guid(" 2ff56080-a89a-4cde-bf76-476d0db2c5f6");
        public static Guid DELossTangent = new Guid(" 7676b507-920e-4f63-a9bf-4acb9d51f9f7");
        public static Guid Delta = new Guid(" 615670dd-4389-4f8d-a193-bf54d4ec7248");
        /// <summary>
        /// DeltaCP and DeltaCPUnsigned follow the signed/unsigned pattern also used by Area,
        /// Enthalpy and EnthalpyNormalized. Each pair holds two different Guids, so a check for one
        /// does not match the other.
        /// </summary>
        public static Guid DeltaCP = new Guid(" ed21759d-d07b-4f84-a8f2-e062fc27f975");
        public static Guid DeltaCPUnsigned = new Guid(" 2d9f7fe9-db79-4390-9f61-059ede992e75");
        /// <summary>
        /// DeltaLength is distinct from Delta two lines above. A prefix match on member names would
        /// catch both, while Guid equality never confuses them.
        /// </summary>
        public static Guid DeltaLength = new Guid(" a341c459-222e-49fb-a2ae-f489f717950a");
        public static Guid DEPhaseAngle = new Guid(" c5dd6237-85b6-4f10-9c00-49d29369d237");
        public static Guid DEVoltage = new Guid(" 3fb57e56-354b-4832-917f-10c12ac3a145");
        /// <summary>
        /// The DFT keys come as A-prime and A-double-prime, per-channel Magnitude and Phase (1 and
        /// 2), and combined Ratio and Shift keys. All eight are independent values.
        /// </summary>
        public static Guid DFTADoublePrime = new Guid(" 74ddccf5-17c8-4bf4-a6b4-c27fc6f1a38b");
        public static Guid DFTAPrime = new Guid(" d988e41c-87ee-4582-ba60-4e95dcf843b2");
        /// <summary>
        /// Magnitude1 and Magnitude2 are separate identifiers. DFTMagnitudeRatio is a third key
        /// with its own value and is not produced from the two here.
        /// </summary>
        public static Guid DFTMagnitude1 = new Guid(" 01f47711-c608-4078-8c47-060cbb0ccd81");
        public static Guid DFTMagnitude2 = new Guid(" 52bd0245-1431-4c80-827d-bacbe0ee1d84");
        public static Guid DFTMagnitudeRatio = new Guid(" 9e9aa8e3-4149-474c-b3b6-e262c0b91fcf");
        /// <summary>
        /// Phase1, Phase2 and DFTPhaseShift follow the same pattern as the magnitude keys: the
        /// shift key is its own identifier, not a combination of the two phase keys.
        /// </summary>
        public static Guid DFTPhase1 = new Guid(" 33fdbcd7-f68a-4b2b-8c06-7a0ec23f5467");
        public static Guid DFTPhase2 = new Guid(" 9a0d0912-4477-4366-9775-7f70650a46b1");
        public static Guid DFTPhaseShift = new Guid(" 1d7b2c42-15fd-4277-a9e1-657584f6e6e5");
        /// <summary>
        /// Displacement, DisplacementAtStart and DisplacementZone are three keys. The AtStart and
        /// Zone suffixes recur on Force, Gap, Torque, Strain and Modulus, each time as a separate
        /// Guid.
        /// </summary>
        public static Guid Displacement = new Guid(" aad7ec09-1d48-4112-b0c4-6334fe909854");
        public static Guid DisplacementAtStart = new Guid(" fb352d99-695a-4762-91d2-cad8a274184b");
        /// <summary>
        /// Zone-suffixed keys such as this one, ModulusZone, StrainZone and TorqueZone are never
        /// derived from their base key. Code that maps base keys to their zone versions needs its
        /// own table.
        /// </summary>
        public static Guid DisplacementZone = new Guid(" a78ae3ac-5e2c-4b06-82a9-ebc877ca394c");
        public static Guid DPrime = new Guid(" d35d3d79-4362-4cfb-bb2c-a38cae5ebd22");
        /// <summary>
        /// The DSC prefix belongs to the name; this key is unrelated to SampleDensity and the other
        /// weight keys.
        /// </summary>
        public static Guid DSCSampleWeight = new Guid(" b0dfa0e8-def3-4ce6-ae32-e5986a512c2d");
        public static Guid DStar = new Guid(" 5445fbb9-ed78-4d79-8c51-6c2b6e2590fa");
        /// <summary>
        /// DynNormalForce, StdyNormalForce, TransNormalForce and NormalForce are four distinct
        /// keys, spelled with abbreviated prefixes that must be used exactly as written.
        /// </summary>
        public static Guid DynNormalForce = new Guid(" 420ddf6c-29d3-422a-b947-d9e24839c976");
        /// <summary>
        /// The name ends in "MagDat", while the next line ends in "PhaseData". References must
        /// match each spelling exactly, since C# resolves members by exact name.
        /// </summary>
        public static Guid DynNormalMagDat = new Guid(" d0b761e6-7439-4819-b048-cced66a805e6");
        public static Guid DynNormalPhaseData = new Guid(" 907774e9-5a99-40f2-944c-15b4717f5f5b");
        public static Guid EDoublePrime = new Guid(" ebdf7ecd-6eaf-440e-8e40-05b081362ccc");
        public static Guid ElasticModulus = new Guid(" d4e17b9f-d8e6-48e6-82e9-92ce371f8113");
        /// <summary>
        /// The enthalpy family has four keys: plain, Normalized, NormalizedUnsigned and Unsigned.
        /// Any reader that treats them as one quantity must list all four.
        /// </summary>
        public static Guid Enthalpy = new Guid(" 239eb6cd-b3a9-4039-9c8f-d51815ee09e4");
        public static Guid EnthalpyNormalized = new Guid(" 55f7932b-132f-426b-805f-b4ea81a60089");
        public static Guid EnthalpyNormalizedUnsigned = new Guid(" 6ed6123b-0a4d-4604-a8e5-09996ac43972");
        public static Guid EnthalpyUnsigned = new Guid(" d4f75df3-dd8c-4eca-889f-98a6d09503a9");
        /// <summary>
        /// EPrime, EDoublePrime and EStar are spread through the E entries by spelling, not kept
        /// together, so the full set cannot be seen in one place.
        /// </summary>
        public static Guid EPrime = new Guid(" 1d6b48b1-5d2b-4293-809a-944645661f91");
        public static Guid EpsilonDoublePrime = new Guid(" 2effc858-f9ae-4dd7-b261-7df484a09ac6");
        public static Guid EpsilonPrime = new Guid(" 9f1565e8-11e3-483f-a2fc-8744ba8538c0");
        public static Guid EpsilonStar = new Guid(" ba00409f-9666-4e47-b970-42791fa9c245");
        /// <summary>
        /// The ER keys split measured Current and Voltage from the two Set keys for AC and DC
        /// voltage. All four are independent identifiers.
        /// </summary>
        public static Guid ERCurrent = new Guid(" 6a2010f4-e597-4671-8f0b-23303d5d83f4");
        public static Guid ERSetACVoltage = new Guid(" d4ec94c6-c094-4a3a-ad9e-b40daca939e3");
        public static Guid ERSetDCVoltage = new Guid(" 997fd9fa-641d-47b6-a931-54fb4ce7f8d4");
        public static Guid ERVoltage = new Guid(" f24df8c9-c054-43d0-a582-9103ea22cec0");
        public static Guid EStar = new Guid(" 7e11a630-d65e-40bc-8080-ebd881772675");
        /// <summary>
        /// Eta0 sits beside the Eta Prime, DoublePrime and Star keys by spelling alone; its value
        /// has no relation to theirs.
        /// </summary>
        public static Guid Eta0 = new Guid(" 644f9195-6430-4cc4-acff-7fbc3b230f0e");
        public static Guid EtaDoublePrime = new Guid(" 2d595b8f-4253-4311-986e-78e8ad7d622a");
        public static Guid EtaPrime = new Guid(" d82c8d54-d2f9-4faf-b353-5ddf67b52163");
        public static Guid EtaStar = new Guid(" 0458fa4b-745c-40b5-8f79-501187a86ee0");
        /// <summary>
        /// EventDescription and EventId are separate keys. Nothing here links an id value to a
        /// description value.
        /// </summary>
        public static Guid EventDescription = new Guid(" c9427e1e-d038-439e-a8ad-be8d754fdb22");
        public static Guid EventId = new Guid(" 09566db6-7732-4fbf-8526-419954a2dad1");
        /// <summary>
        /// ExperimentTimeSeconds is a different identifier from GlobalTimeSeconds and
        /// ZoneTimeSeconds, even though the documented meanings sound close. Code must choose the
        /// one its data is stored under.
        /// </summary>
        public static Guid ExperimentTimeSeconds = new Guid(" cbc6046f-49d7-415c-946e-7bfa2cd99287");
        /// <summary>
        /// The Extensional entries repeat the shear-side naming: compliance, force, modulus,
        /// stiffness, strain, stress, viscosity and Oscillatory variants. Each has its own Guid.
        /// </summary>
        public static Guid ExtensionalCompliance = new Guid(" d3548bbd-85bb-48f9-91e7-19d47b5d473c");
        public static Guid ExtensionalForce = new Guid(" a9e7eca1-6983-4d18-8750-4d43f2afc04c");
        public static Guid ExtensionalModulus = new Guid(" e0b5b3bd-2b4f-4172-b993-b9e2fd0ceb0e");
        public static Guid ExtensionalOscillatoryAmplitude = new Guid(" e32a6b7e-4b0d-48a8-9507-c80962e68f9a");
        public static Guid ExtensionalOscillatoryForce = new Guid(" a521145e-bd75-444a-b92f-093b27d82a9e");
        public static Guid ExtensionalOscillatoryStrain = new Guid(" c24a1757-a342-48fc-a315-b67a7786a064");
        /// <summary>
        /// The Commanded variant is a separate key from ExtensionalOscillatoryStrain. Measured and
        /// commanded values never share an identifier, and the same holds for stress on the next
        /// two lines.
        /// </summary>
        public static Guid ExtensionalOscillatoryStrainCommanded = new Guid(" 1b89f393-f98d-4544-80e0-80f3f11c2833");
        public static Guid ExtensionalOscillatoryStress = new Guid(" 8125b5ef-db9e-4676-8f01-6052f6da085e");
        public static Guid ExtensionalOscillatoryStressCommanded = new Guid(" 0c9c22a8-9b62-4f8e-a11c-e97f0ed58c22");
        public static Guid ExtensionalStiffness = new Guid(" 5822c21f-bfd1-470c-9313-238d70e44f73");
        public static Guid ExtensionalStrain = new Guid(" e1600c0d-40a7-42b0-a047-a7db44522425");
        /// <summary>
        /// ExtensionalStrainZone is the only Zone-suffixed key in the extensional group; the
        /// stress, force and modulus keys here have no Zone counterpart.
        /// </summary>
        public static Guid ExtensionalStrainZone = new Guid(" 5d8de35a-0870-4e60-b52d-2dc86b75096d");
        public static Guid ExtensionalStress = new Guid(" 162556cb-c4c3-4559-ad54-6732aa6bb3d9");
        public static Guid ExtensionalViscosity = new Guid(" 71f77d3a-bd9a-4076-a3d3-0d778513e3ca");
        /// <summary>
        /// FileName is one of several file-name keys; AnalyzedFileName, OriginalFileName,
        /// SampleFileName, GraphLegendFileName and GraphTextFullFileName each have their own value.
        /// </summary>
        public static Guid FileName = new Guid(" 024010ca-8cec-4ce7-84e3-c013202b7d67");
        /// <summary>
        /// Flow1 to Flow10 are sorted as text, so Flow10 comes straight after Flow1. The digits
        /// live only in the names; no collection or index ties the ten fields together.
        /// </summary>
        public static Guid Flow1 = new Guid(" 9225a375-a3d2-4d43-a41d-cd50b3efeab5");
        /// <summary>
        /// Sorting as text places the tenth key here. The same layout repeats for Current1 to
        /// Current10 and Watts1 to Watts10.
        /// </summary>
        public static Guid Flow10 = new Guid(" b0ff6237-29e5-4bf6-9ef0-2716782469c0");
        public static Guid Flow2 = new Guid(" a170a45c-3701-4911-84b7-a290f63a0a1d");
        public static Guid Flow3 = new Guid(" 0a765df2-e20f-4d8d-9f32-b4c316ec4312");
        public static Guid Flow4 = new Guid(" 5250a921-069a-4ba4-a267-e88db89957ab");
        public static Guid Flow5 = new Guid(" bfbd3f3f-245d-473c-b761-d6d8ce44bbf4");
        public static Guid Flow6 = new Guid(" 0be96851-bb46-4fd9-92fb-88774c58b690");
        public static Guid Flow7 = new Guid(" caa69821-a793-492c-9485-8c9b78e6e8bc");
        public static Guid Flow8 = new Guid(" 87711af5-40c3-40d1-8675-7c38b3aca6be");
        public static Guid Flow9 = new Guid(" d1eaf8ca-b071-47e1-a99d-6b0c7338681c");
        /// <summary>
        /// Force and ForceAtStart are separate keys; so are Torque and TorqueAtStart, and
        /// Displacement and DisplacementAtStart.
        /// </summary>
        public static Guid Force = new Guid(" 5931c117-4289-40a2-9dbe-44f5985e1c42");
        public static Guid ForceAtStart = new Guid(" 947457e9-0f89-4fef-a07a-ec24eef6e3f1");
        /// <summary>
        /// Test Frequency in Hz
        /// </summary>
        public static Guid Frequency = new Guid(" 5ef35c62-a979-4d13-83d2-0066d0d199cc");
        public static Guid G1 = new Guid(" a99b3d40-baaf-4638-9610-6a504aebf057");
        public static Guid G2 = new Guid(" 9857a521-2e4c-4c94-9031-143b1b56e4de");
        public static Guid G3 = new Guid(" 181b67c4-1a5f-43f2-975f-844222470c86");
        public static Guid G4 = new Guid(" b1b720b6-1263-4bfe-987c-f153d7b52c18");
        public static Guid G5 = new Guid(" b05b09c2-e548-46b6-91e2-2f46ddf21739");
        public static Guid G6 = new Guid(" 474b52de-87b2-4ab0-ad9a-f53000002f4a");
        /// <summary>
        /// Gap, GapAtTestStart and GapAtZoneStart are three keys. The test-start and zone-start
        /// values are separate identifiers, and SampleGapAres is a fourth.
        /// </summary>
        public static Guid Gap = new Guid(" 94411d75-361a-4cd4-a298-841a22dd9a83");
        public static Guid GapAtTestStart = new Guid(" d02b24c0-7e87-48ad-97ac-581caa210f09");
        public static Guid GapAtZoneStart = new Guid(" ebf8371d-cc47-4674-ac3c-f257eb7f0421");
        /// <summary>
        /// GDoublePrime and GPrime are separated by the GlobalTime and GraphLegend entries because
        /// of text sorting.
        /// </summary>
        public static Guid GDoublePrime = new Guid(" c793c7a7-1283-49a6-b674-8931fd8c21a6");
        public static Guid GE = new Guid(" eeef434f-429d-40b0-a83f-d1f4a7518c55");
        /// <summary>
        /// Time since beginning of whole experiment.
        /// </summary>
        public static Guid GlobalTimeMinutes = new Guid(" d808dc0c-bd5e-4f1f-b069-14568d780cbc");
        /// <summary>
        /// Time since beginning of whole experiment.
        /// </summary>
        public static Guid GlobalTimeSeconds = new Guid(" a9ed0de3-f2f9-4bd0-b2f2-4a83517a13e1");
        public static Guid GPrime = new Guid(" 9cec680c-bc1b-4817-8cd0-d90b29307c0e");
        /// <summary>
        /// The GraphLegend group holds seventeen keys. InstrumentNameAndRunDate is its own
        /// identifier, not built from the InstrumentName and RunDate keys, so a legend using that
        /// field matches neither of those two.
        /// </summary>
        public static Guid GraphLegendFileName = new Guid(" 0f383089-fb51-4aac-b85c-d3e3650a1ac5");
        public static Guid GraphLegendGeometryName = new Guid(" a26a2bd6-cd50-44d0-a0d9-0232409fa945");
        public static Guid GraphLegendInstrumentId = new Guid(" 22433690-1547-491f-8301-008813163f79");
        public static Guid GraphLegendInstrumentName = new Guid(" a3eee168-c971-42dd-a890-eab2e0d83da2");
        /// <summary>
        /// A combined key with its own Guid. Code that handles InstrumentName or RunDate separately
        /// will not match it unless it checks this field too.
        /// </summary>
        public static Guid GraphLegendInstrumentNameAndRunDate = new Guid(" 8660e55c-2aa0-414c-a345-0280d88d5e14");
        public static Guid GraphLegendInstrumentType = new Guid(" 54d5cf58-0199-4d75-bdcf-0b5d6ff66eb9");
        public static Guid GraphLegendMethodName = new Guid(" 63f0cea3-df22-4f0e-b019-48ae5b29df72");
        public static Guid GraphLegendMultiplexSignal = new Guid(" 94ca473a-2a8b-4570-85c5-4380c9a27717");
        /// <summary>
        /// GraphLegendOperator and OperatorName are different identifiers, just as
        /// GraphLegendProject differs from Project and GraphLegendSampleName differs from the
        /// sample keys.
        /// </summary>
        public static Guid GraphLegendOperator = new Guid(" 490f65fa-eb5d-47cc-ba5b-2209e608792b");
        public static Guid GraphLegendProcedureName = new Guid(" 67083697-3fd4-4d42-bcf7-b91291b3939f");
        public static Guid GraphLegendProcedureStepName = new Guid(" ae37843c-6441-4dc1-9455-f4a9915b8f9d");
        public static Guid GraphLegendProject = new Guid(" 01e1bbc6-021d-4a64-abed-445acf5bdbef");
        public static Guid GraphLegendRunDate = new Guid(" fa403a29-a7ba-4bc5-9ab8-a7424965ae84");
        public static Guid GraphLegendSampleName = new Guid(" 5a6b724c-2d5b-4149-93c2-6508b2143686");
        public static Guid GraphLegendSampleNotes = new Guid(" f720fe6a-1d66-4942-94a9-b2b7e047ecc1");
        public static Guid GraphLegendVariableName = new Guid(" 20b8333b-fc14-4e08-8698-652d26b64d59");
        public static Guid GraphLegendZoneName = new Guid(" decea585-e9cc-4019-bac3-2992829251c5");
        /// <summary>
        /// GraphTextFullFileName is separate from GraphLegendFileName; a lookup keyed by one does
        /// not find values stored under the other.
        /// </summary>
        public static Guid GraphTextFullFileName = new Guid(" 791402d5-773e-44aa-a885-b45f9adf0c54");
        /// <summary>
        /// GStar, GStarOverSinDelta and GStarSinDelta are three keys with unrelated values. No
        /// division or product is taken here, only identifiers are declared.
        /// </summary>
        public static Guid GStar = new Guid(" 4eaed02a-7022-45c2-ba0a-11d423a4d850");
        public static Guid GStarOverSinDelta = new Guid(" e6442a09-6380-4c9b-8ace-fa662c870c73");
        public static Guid GStarSinDelta = new Guid(" ffc01515-6d99-4974-9904-e3eb9f65dcd2");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid Harmonic = new Guid(" 0bb7c91a-2447-4707-a0ee-cc21a38e6bcd");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid HarmonicIntensity = new Guid(" 06dbb67a-bd2f-416b-adcb-4b2385b6ea15");
        /// <summary>
        /// Not implemented.
        /// </summary>
        public static Guid HeaterSetpointFCM = new Guid(" 8f131cbd-769c-4111-bff0-2a51f4eaa172");
        /// <summary>
        /// HeatFlow is a single key with no Unsigned or Normalized variant, unlike Enthalpy.
        /// </summary>
        public static Guid HeatFlow = new Guid(" a2b78e93-cf94-4a36-b738-3bed96e287e7");
        /// <summary>
        /// Amount of increase in temperature per unit of time.
        /// </summary>
        public static Guid HeatingRate = new Guid(" a132f08c-0be6-481f-ab31-3cfb53cc5c12");
        /// <summary>
        /// HenckyRate and HenckyStrain are separate keys; neither is linked to ExtensionalStrain or
        /// the other strain keys.
        /// </summary>
        public static Guid HenckyRate = new Guid(" 421d0da2-b5d7-443e-97c6-f3068506f6ad");
        public static Guid HenckyStrain = new Guid(" a766e17c-e659-48b2-b749-6b9e6699c946");
        /// <summary>
        /// HideSampleMergeZones and SampleMergeZones are two different identifiers. Reading one
        /// tells nothing about the other.
        /// </summary>
        public static Guid HideSampleMergeZones = new Guid(" 276f21e3-5964-486f-9d1b-f325ec3157e0");
        /// <summary>
        /// The Instrument keys cover compliance, location, name, serial number and type name.
        /// InstrumentCompliance is a separate identifier from Compliance and ComplianceZone.
        /// </summary>
        public static Guid InstrumentCompliance = new Guid(" 0caa6417-2ac7-48f9-801c-216feb527b8d");
        public static Guid InstrumentLocation = new Guid(" f38bcf9d-605b-4a11-8cb9-34b927962b38");
        public static Guid InstrumentName = new Guid(" efbdd4eb-20b0-4f5b-8c4c-fc447b67bef9");
        public static Guid InstrumentSerialNumber = new Guid(" 3cefbe1b-9c6e-4df4-ad90-2c94066b61eb");
        public static Guid InstrumentTypeName = new Guid(" ec21cc7f-9815-443c-8b92-54ca83e897a7");
        /// <summary>
        /// Integer1To100 sorts between Integer1 and Integer2 as text. The series ends at Integer9;
        /// there is no Integer10 field.
        /// </summary>
        public static Guid Integer1 = new Guid(" 010365b7-b712-4300-9c97-1e860d92e517");
        /// <summary>
        /// The "1To100" belongs to the name. Nothing in this class enforces any range on values
        /// stored under the key.
        /// </summary>
        public static Guid Integer1To100 = new Guid(" 7408e675-a8bb-4ea7-b6dd-811accbe6062");
        public static Guid Integer2 = new Guid(" c1d971b1-0c54-4ef1-9e3b-83343cabe524");
        public static Guid Integer3 = new Guid(" 15d5ea45-8c26-42df-9f87-7ccfde9db7c7");
        public static Guid Integer4 = new Guid(" 3c13875e-1f56-47f2-b3ea-09c4054c7e74");
        public static Guid Integer5 = new Guid(" c815cd36-ba26-4b3d-809c-6b061485f429");
        public static Guid Integer6 = new Guid(" aa608f6b-3e70-401c-ad2e-ca245250ccd1");
        public static Guid Integer7 = new Guid(" 580d4fb5-5817-43eb-9657-7f07c107bb31");
        public static Guid Integer8 = new Guid(" 7eb56de5-6e50-4b0f-a568-4f939b74b85a");
        public static Guid Integer9 = new Guid(" 5e9dd31e-d438-4b2e-943e-bc2fdff73395");
        public static Guid J = new Guid(" 08b0db78-a841-42f3-bc04-027321192c55");
        public static Guid J0 = new Guid(" 9634f8e9-93db-4a37-93ee-4d3ae8c81952");
        public static Guid J1 = new Guid(" 1e7783fa-2c5e-4df5-9766-1416db39996e");
        public static Guid J2 = new Guid(" 4f6ac7a4-3729-4aeb-a30b-034f42db2d76");
        public static Guid J3 = new Guid(" b1959902-4a4d-49d8-a634-45ef297aeae8");
        public static Guid J4 = new Guid(" 17091683-4e20-4230-8285-2291d406c14c");
        public static Guid J5 = new Guid(" 9f2b8f8c-407d-4dce-b511-bdd3d91d98ef");
        public static Guid J6 = new Guid(" d44ffc95-8a3f-42d7-9557-19cfd7c6da55");
        public static Guid JDoublePrime = new Guid(" 429f274f-e934-485c-b2a7-5165204b2ab2");
        public static Guid Je = new Guid(" 6e3a28a5-c695-4710-9e5e-9057df7860c4");
        public static Guid JPrime = new Guid(" 1192355d-9721-4d17-8cc4-a75781c7f125");
        public static Guid JStar = new Guid(" 51f7f153-cdb8-4d23-8e25-a4ad2e1edcb4");
        public static Guid KT = new Guid(" c34a3420-5bcc-48e5-b04a-240fb16dcef1");
        /// <summary>
        /// LinearDisplacementAtStart and RecoveryLinearDisplacement are separate from the plain
        /// displacement keys, so linear and other displacements never share an identifier.
        /// </summary>
        public static Guid LinearDisplacementAtStart = new Guid(" 17f38cb8-7e3f-4e0c-8744-a5970ce8fcf5");
        public static Guid LinearStrain = new Guid(" dffbf9fe-c754-445f-8777-3d148170be92");
        /// <summary>
        /// Specifies the material.
        /// </summary>
        public static Guid Material = new Guid(" e723e701-2c79-463b-ab63-93978ad7f353");
        /// <summary>
        /// MaxwellTerms, Mean and MemoryFunction are unrelated keys that sit together only because
        /// of sorting.
        /// </summary>
        public static Guid MaxwellTerms = new Guid(" b67a5415-a986-497a-97ad-82d315883ac4");
        public static Guid Mean = new Guid(" ad24380a-099a-4feb-8f3f-c32abf9ffadf");
        public static Guid MemoryFunction = new Guid(" 0bdf7f51-5090-45bf-be63-4292a0eb2c58");
        /// <summary>
        /// The MFC keys come in Flow and PowerOut pairs for 1 to 4, eight fields in all. Only MFC1
        /// has a further key, PressureInletMFC1.
        /// </summary>
        public static Guid MFC1Flow = new Guid(" 897d5128-cd3a-4007-bdaf-ddf42d1b36a7");
        public static Guid MFC1PowerOut = new Guid(" b6f238a9-74ad-4000-9c62-75cfde6a3b77");
        public static Guid MFC2Flow = new Guid(" 9937ce89-be1b-4a73-a05d-06bc43561995");
        public static Guid MFC2PowerOut = new Guid(" 9355e4d8-b0e2-4576-9f42-613b5a20cfd6");
        public static Guid MFC3Flow = new Guid(" 248d7d19-2ccb-4870-9375-8cebf3207eeb");
        public static Guid MFC3PowerOut = new Guid(" 0e8ac4e6-2a7b-42ab-8eff-579f878d2212");
        public static Guid MFC4Flow = new Guid(" cbbca309-20b3-42fd-8a20-c19530f87668");
        public static Guid MFC4PowerOut = new Guid(" b71869c7-763d-4dbd-9644-67afea19fe31");
        public static Guid MN = new Guid(" f9ada45b-aff0-43f4-b34d-44f993dd340b");
        /// <summary>
        /// Modulus and ModulusZone follow the base/Zone pattern; ElasticModulus and
        /// ExtensionalModulus are further separate keys.
        /// </summary>
        public static Guid Modulus = new Guid(" 1fc9643d-7537-4dd9-abb5-4d770c24ae69");
        public static Guid ModulusZone = new Guid(" 0e4bc0e9-b779-47ad-972c-90a21e0e9134");
        /// <summary>
        /// MolarMass and MolecularWeight are different identifiers, and the E, K and X suffixed
        /// MolecularWeight keys add three more.
        /// </summary>
        public static Guid MolarMass = new Guid(" 7d2c6144-52e1-42e8-96cc-a10269fca0db");
        public static Guid MolecularWeight = new Guid(" 90f1a3f6-5d3b-4937-8242-f1eef505e7f7");
        public static Guid MolecularWeightE = new Guid(" 4182ec62-85df-4602-9432-14035e2034ee");
        public static Guid MolecularWeightK = new Guid(" e5f61321-b6df-4fca-867a-2053d110e878");
        public static Guid MolecularWeightX = new Guid(" 6432fe25-c546-4de8-9721-f2b33216d8ca");
        public static Guid MwwM = new Guid(" 21c3447d-acef-4d32-8bec-ee8146150865");
        public static Guid MZ = new Guid(" 239ee3f3-ec28-4084-a38c-54445870e038");
        public static Guid MZPlus1 = new Guid(" cba68c7a-f890-4f07-b008-1bea8aa11d4d");
        public static Guid N0T = new Guid(" 84addfb2-79eb-4899-8427-2e64a3ef92c5");
        /// <summary>
        /// The bare Name key differs from InstrumentName, PolymerName, StepName and OperatorName. A
        /// reader looking up any of those will not find values stored under this one.
        /// </summary>
        public static Guid Name = new Guid(" 40dd1f54-2e82-4e5d-bbd9-c7163d9afbfb");
        public static Guid NonLinMon = new Guid(" c79d27eb-ad22-484a-ab72-64dcd87382a4");
        /// <summary>
        /// NonRecoverable and Recoverable strain keys come in pairs for shear and extensional
        /// strain, each with its own Guid.
        /// </summary>
        public static Guid NonRecoverableExtensionalStrain = new Guid(" 0d1ed46e-5667-4df2-99c8-254f6d2215f3");
        public static Guid NonRecoverableStrain = new Guid(" c0e55c81-d744-493d-9a32-57cfdbaec7f3");
        public static Guid NormalForce = new Guid(" 5f7b2d27-8360-4bc6-be74-eff29aa2fe74");
        /// <summary>
        /// Not used
        /// </summary>
        public static Guid NormalizedThixotropy = new Guid(" 8759311f-abd2-4530-a177-c29fa453aa75");
        /// <summary>
        /// NormalStress, AxialNormalStress, OscillatoryNormalStress and TransientNormalStress are
        /// four keys, and the coefficient keys add two more.
        /// </summary>
        public static Guid NormalStress = new Guid(" fceb0c74-5c01-418d-800d-810aedb875cf");
        public static Guid NormalStressCoefficient = new Guid(" 9e73716c-9524-4300-84e5-32df071d412d");
        /// <summary>
        /// The Notes and Summary literals share their opening and closing digits:
        /// "24641a18-7fba-4edf-bb03-1c5d82b8d3b8" against "24641b18-afbb-4eda-bb03-1c5d82b8a3b8".
        /// Guid equality over all 16 bytes tells them apart, but a glance or a prefix search does
        /// not.
        /// </summary>
        public static Guid Notes = new Guid(" 24641a18-7fba-4edf-bb03-1c5d82b8d3b8");
        /// <summary>
        /// The meaning comes only from the name. Nothing in this class stops the key from being
        /// used or displayed.
        /// </summary>
        public static Guid NotUsedDoNotDisplay = new Guid(" d7aa7720-ff33-43a1-af97-1bf3fbe3adfe");
        /// <summary>
        /// NumberOfPeaks and NumberOfValleys are independent keys. Nothing here ties their values
        /// to TurningPoints or CrossoverPoints.
        /// </summary>
        public static Guid NumberOfPeaks = new Guid(" e723539a-70d6-49f1-8b4c-384729f3825b");
        public static Guid NumberOfValleys = new Guid(" 676097a1-34be-4fed-b642-96eed84c1658");
        public static Guid NV = new Guid(" 11bba7c8-0ca1-4182-860f-1df7764ec6a2");
        /// <summary>
        /// y = 1/k
        /// </summary>
        public static Guid OneOverK = new Guid(" 624a2354-435d-43ae-adc6-2ceaa3d4c9cf");
        /// <summary>
        /// OnsetTemperature is separate from Temperature and the reference-temperature keys.
        /// </summary>
        public static Guid OnsetTemperature = new Guid(" 25a223d1-0d2d-4379-846a-1f8484f1b0ff");
        public static Guid OperatorName = new Guid(" 17d11a95-ab22-4b47-89d3-d80eddd6a367");
        /// <summary>
        /// File name of the method that was run.
        /// </summary>
        public static Guid OriginalFileName = new Guid(" 3b0a300d-0d84-4413-9f9c-fd6ee637d688");
        /// <summary>
        /// Each Oscillatory measured key (displacement, strain, stress, torque) has a Commanded
        /// partner with its own Guid. Measured and commanded readings are told apart only by which
        /// field is used.
        /// </summary>
        public static Guid OscillatoryDisplacement = new Guid(" bb58e619-9763-45b5-9c1e-5b0a5b90642c");
        public static Guid OscillatoryDisplacementCommanded = new Guid(" 98675b82-c5d2-48de-88a8-4c3233904221");
        public static Guid OscillatoryNormalStress = new Guid(" 041bab88-8891-4d72-8996-6c8c09786fad");
        /// <summary>
        /// OscillatoryPercentStrain and OscillatoryPercentStrainSample are distinct keys, and both
        /// differ from OscillatoryStrain.
        /// </summary>
        public static Guid OscillatoryPercentStrain = new Guid(" b5c417d4-0eac-4a77-9bfe-3856874df794");
        public static Guid OscillatoryPercentStrainSample = new Guid(" 7a58b67d-fd2e-42fd-91f4-76dab8d69d06");
        public static Guid OscillatoryStrain = new Guid(" 7ffb992f-2367-450f-9ecf-39e499131be7");
        public static Guid OscillatoryStrainCommanded = new Guid(" 098cd99d-2548-484d-94cd-1e55d99dfa75");
        public static Guid OscillatoryStrainRate = new Guid(" d1ce2fce-6c3c-4325-bc6a-4c9f25d6038e");
        public static Guid OscillatoryStress = new Guid(" 93fb8880-8786-459e-90c0-90875bca71a4");
        public static Guid OscillatoryStressCommanded = new Guid(" 1a6aff07-f66e-49da-b627-61d1b2655ba6");
        public static Guid OscillatoryTorque = new Guid(" 360672f5-f937-414b-bd06-5b9d80d6975e");
        public static Guid OscillatoryTorqueCommanded = new Guid(" 830dec44-465f-4528-9000-6774a153b9a3");
        /// <summary>
        /// PathLookupButton, SamplePath, SamplePathClear and TextFileLoadButton have near-identical
        /// literals. "fc287a0a-e53e-4992-…" differs from SamplePath's "…-4891-…" and
        /// SamplePathClear's "…-4999-…" in one group, and from TextFileLoadButton's "fd297a0a-…" in
        /// the first. Editing one digit could make two of them equal.
        /// </summary>
        public static Guid PathLookupButton = new Guid(" fc287a0a-e53e-4992-87df-2be5a2aa581a");
        /// <summary>
        /// PercentStrain and PercentStrainZone follow the base/Zone pattern apart from Strain and
        /// StrainZone, so four strain keys exist here.
        /// </summary>
        public static Guid PercentStrain = new Guid(" 9911d545-777c-4df1-97dd-2409fbd0350c");
        public static Guid PercentStrainZone = new Guid(" 117c7579-ea1e-483c-982e-0da9f77549d0");
        /// <summary>
        /// Phase Lag
        /// </summary>
        public static Guid PhaseRadians = new Guid(" fcf36922-a10d-4a29-8634-d7c0dcbcab0a");
        /// <summary>
        /// PhaseVariable is separate from PhaseRadians, RawPhase and RawPhaseDegrees, which
        /// identify different phase quantities by name.
        /// </summary>
        public static Guid PhaseVariable = new Guid(" ebcc56f1-4f98-435f-a7bb-54c20d331517");
        public static Guid Polydispersity = new Guid(" f0cf17c8-2736-461a-a16c-81c3712ff771");
        public static Guid PolymericViscosity = new Guid(" c8634134-20f4-456e-9d05-bb54e69cc7e9");
        public static Guid PolymerName = new Guid(" c8eaf39e-528c-4c5f-848c-ef9aee869e3c");
        /// <summary>
        /// Power1 has no numbered siblings in this class, unlike the Watts keys.
        /// </summary>
        public static Guid Power1 = new Guid(" e0c4deca-dac1-4ab3-a4f6-62c1aac0058c");
        /// <summary>
        /// The pressure keys (difference, inert-gas inlet, inlets 1 and 2, MFC1 inlet and sample)
        /// are independent identifiers, as are the StdDevOfPressure keys further down.
        /// </summary>
        public static Guid PressureDifference = new Guid(" 76dd871c-28ce-4a99-bd28-840d57a0b154");
        public static Guid PressureInertgasInlet = new Guid(" 06d84e76-a7e7-4cb3-996a-2844b2fc5ee0");
        public static Guid PressureInlet1 = new Guid(" 73a6cad3-63ba-43bc-bda8-d4cb151c2049");
        public static Guid PressureInlet2 = new Guid(" 2d26229b-9418-4a2f-83da-212f54c44d3f");
        public static Guid PressureInletMFC1 = new Guid(" ddd6a168-edc2-41dc-9fb5-7d86c6066143");
        public static Guid PressureSample = new Guid(" 2b3f2d7e-9073-4348-816b-bfa2b8820c92");
        /// <summary>
        /// Project is a separate key from GraphLegendProject.
        /// </summary>
        public static Guid Project = new Guid(" 26a9b8a0-11cc-4758-b54e-dedf3c0f1c94");
        /// <summary>
        /// The name is used exactly as spelled, and it sits among the P entries although it starts
        /// with B. Declaration order does not change any value, because each initializer parses
        /// only its own literal.
        /// </summary>
        public static Guid BalanceHeaterPwerOut = new Guid(" ec6138c6-d1bd-4611-8fcd-31124857866c");
        public static Guid PWMPowerOutletToCurieCoil = new Guid(" 82fd837d-76c2-4332-943c-1ff3f8c9d660");
        public static Guid QValue = new Guid(" bc7ca905-9ac7-47de-afe2-d29ea32c423c");
        /// <summary>
        /// RawPhase and RawPhaseDegrees are two keys, so the unit form is chosen by choosing the
        /// field. No value here is converted from the other.
        /// </summary>
        public static Guid RawPhase = new Guid(" 5051699d-7bbe-41e6-b9d9-540c57cc577e");
        public static Guid RawPhaseDegrees = new Guid(" 7d9d89a7-808b-4cc1-83d8-e3ca4ce16e0c");
        /// <summary>
        /// Placed among the R entries despite its name. As with the other out-of-order fields,
        /// position affects only the order in which the literals are parsed.
        /// </summary>
        public static Guid WeightSignalRAW = new Guid(" 8f304026-70e5-4277-9061-e521ee4ed16a");
        /// <summary>
        /// The three ReadValueHeater FCM keys (current, power, voltage out) are separate from
        /// HeaterSetpointFCM, which sits with the H entries.
        /// </summary>
        public static Guid ReadValueHeaterCurrentOutFCM = new Guid(" faa35774-e727-4992-b4a9-8a6781b32937");
        public static Guid ReadValueHeaterPowerOutFCM = new Guid(" 858166ee-1053-4faa-98a9-b79c87ae9d39");
        public static Guid ReadValueHeaterVoltageOutFCM = new Guid(" b8226bc2-65eb-4829-82b6-7785027609c8");
        public static Guid RealTimeProcTypeG = new Guid(" 4946e1cb-4cf9-4274-9312-238d9f935cc1");
        public static Guid RealTimeWeight = new Guid(" 9d5533bf-37d6-4604-b255-3af7230daa36");
        /// <summary>
        /// The Recoverable keys cover compliance and strain for shear and extensional cases, four
        /// identifiers in all.
        /// </summary>
        public static Guid RecoverableCompliance = new Guid(" 063c6101-3e09-446c-9b38-bc37ec4800ff");
        public static Guid RecoverableExtensionalCompliance = new Guid(" 5fcd9d82-f889-42c4-9b16-ca87b1952f2f");
        public static Guid RecoverableExtensionalStrain = new Guid(" 55e00d75-5c74-4848-87f5-c183a4596bf7");
        public static Guid RecoverableStrain = new Guid(" a482e3ca-d038-412e-8414-d35d62dd4999");
        /// <summary>
        /// The Recovery keys for displacement, force, linear displacement, time offset and torque
        /// are independent of the AtStart and plain keys of the same quantities.
        /// </summary>
        public static Guid RecoveryDisplacement = new Guid(" d355639f-651b-4e64-a72d-bd5b25db3ba6");
        public static Guid RecoveryForce = new Guid(" 594ffd97-8b4b-427e-9e2d-5e7543dca31b");
        public static Guid RecoveryLinearDisplacement = new Guid(" 44ed3865-ed7d-4ed9-8588-0e36cb0009cc");
        public static Guid RecoveryTimeOffset = new Guid(" 10bdb87a-c24c-4a74-8abe-1051ea8fa133");
        public static Guid RecoveryTorque = new Guid(" 95ce1c60-d42b-4b66-a6c0-b4e4f43fc56b");
        public static Guid RedundancyTemperatureSampleRaw = new Guid(" d472fda7-cab2-457b-abde-488c814bdd10");
        /// <summary>
        /// ReferenceDisplacement and ReferenceStrain are distinct from the plain and Zone keys of
        /// the same quantities.
        /// </summary>
        public static Guid ReferenceDisplacement = new Guid(" 1c3a2971-9aec-44aa-aefe-0fe7c258a462");
        public static Guid ReferenceStrain = new Guid(" 28f80db1-afd0-4a58-bed4-c851b08be1d8");
        public static Guid Regression = new Guid(" a81c193e-b858-4b01-a328-d03f429dca42");
        /// <summary>
        /// Each relaxation and retardation spectrum key set holds a value, an Error variant and a
        /// time key: RelaxationG, RelaxationH, RelaxationHError and RelaxationTime here, then the
        /// Retardation set.
        /// </summary>
        public static Guid RelaxationG = new Guid(" a48dfc66-3c98-435e-ab0d-cf3c778961d8");
        public static Guid RelaxationH = new Guid(" 6d6e2171-d83d-46b8-b209-3b5db7a3e380");
        public static Guid RelaxationHError = new Guid(" b7fe4fcd-d337-401d-94f6-35bd755b18b8");
        public static Guid RelaxationTime = new Guid(" 58d9f649-6c77-46e1-bc5c-2694453bfd34");
        /// <summary>
        /// The retardation keys repeat the relaxation layout (J, L, LError, Time) with unrelated
        /// Guid values.
        /// </summary>
        public static Guid RetardationJ = new Guid(" 08baaaf1-e7ee-44e7-bc75-dd1be29a8844");
        public static Guid RetardationL = new Guid(" 9e915be6-df56-4ffd-81a2-5f5f298ea924");
        public static Guid RetardationLError = new Guid(" 55f9dedf-cf0a-421d-949e-e27d53447659");
        public static Guid RetardationTime = new Guid(" 64b36c47-bb05-48a8-8d5a-b37e4c5fd481");
        /// <summary>
        /// RowNumber, RunDateTime, RunNumber and RunTimeAtStart are independent.
        /// SampleResetRunNumber further down is a separate key, not a flag on RunNumber.
        /// </summary>
        public static Guid RowNumber = new Guid(" 4bf8f884-059d-42dd-b952-13c27705ad30");
        public static Guid RunDateTime = new Guid(" c45ef436-79a5-4b54-a399-5af90842aaf5");
        public static Guid RunNumber = new Guid(" dff41d65-4749-4134-bb85-2e8792411d99");
        public static Guid RunTimeAtStart = new Guid(" 3b9560a4-2ab9-4e0c-a7a9-260d925b0417");
        /// <summary>
        /// The Sample entries include settings-style keys (AutoSave, MergeZones, ResetRunNumber,
        /// Template) alongside measured properties. All are plain Guids with no type information
        /// attached.
        /// </summary>
        public static Guid SampleAutoSave = new Guid(" 011676d8-917f-4a32-b40e-bc5d1fc4ef1c");
        public static Guid SampleDensity = new Guid(" f4410134-f678-44ae-a087-9af4a43ea11b");
        public static Guid SampleFileName = new Guid(" 0d7fff40-c524-41fe-b71a-2435efa20c32");
        public static Guid SampleFluidDensity = new Guid(" bc31cea5-af06-4b7d-8a2a-fe1e1b4a0a54");
        /// <summary>
        /// The suffix belongs to the name. The key is separate from the Gap, GapAtTestStart and
        /// GapAtZoneStart identifiers.
        /// </summary>
        public static Guid SampleGapAres = new Guid(" 52acfdfb-a3d3-4c05-8944-0d080579c1f9");
        public static Guid SampleMergeZones = new Guid(" 58695619-66b3-4093-97cb-32394d6e39ef");
        /// <summary>
        /// See PathLookupButton: this literal differs from it only in the group "4891", and from
        /// SamplePathClear only in "4999".
        /// </summary>
        public static Guid SamplePath = new Guid(" fc287a0a-e53e-4891-87df-2be5a2aa581a");
        public static Guid SamplePathClear = new Guid(" fc287a0a-e53e-4999-87df-2be5a2aa581a");
        public static Guid SamplePoissonsRatio = new Guid(" 32512788-4f7e-434a-88ab-cffaef121a06");
        public static Guid SampleResetRunNumber = new Guid(" c75416e0-ee63-46c2-9da7-3897b1201bd2");
        public static Guid SampleTemplate = new Guid(" fbeca978-84a3-4b8d-8170-d47101319a88");
        /// <summary>
        /// This key has its own non-empty Guid like the others; the name alone does not change how
        /// it compares.
        /// </summary>
        public static Guid ScalarsPlaceholder = new Guid(" d6424492-7005-4f0b-9067-62569a20bfa3");
        /// <summary>
        /// NanoControl setpoint position.
        /// </summary>
        public static Guid SetpointPositionNanoctrl = new Guid(" 8a615597-b9e6-46c3-9e01-ee7ec05afab2");
        /// <summary>
        /// Each Shear measured key has a Commanded partner, and ShearStress adds Elastic, Viscous
        /// and Zone variants, seven keys in all.
        /// </summary>
        public static Guid ShearRate = new Guid(" dcb4060c-227a-4a27-b9f6-7a5888d7094f");
        public static Guid ShearRateCommanded = new Guid(" 3be2ecbf-d5af-4391-924a-c82cd4438559");
        public static Guid ShearStress = new Guid(" 3ea04dab-2259-4589-8307-5a1226e76a6a");
        public static Guid ShearStressCommanded = new Guid(" c23ecc18-af1e-40ab-8ae5-2b10b3e4e399");
        public static Guid ShearStressElastic = new Guid(" 965c9e7e-ebdd-4ef0-92c1-a16d84c29331");
        public static Guid ShearStressViscous = new Guid(" b07c16d8-4ca8-43bd-b772-ebcdfb397300");
        public static Guid ShearStressZone = new Guid(" ba96eefd-7d92-4199-9a20-f8ea530b40ad");
        /// <summary>
        /// ShiftedZoneId is a Guid key and says nothing about the form of the id value stored under
        /// it.
        /// </summary>
        public static Guid ShiftedZoneId = new Guid(" bb24d262-556e-4e31-80b3-d3d681bd99f6");
        /// <summary>
        /// NanoControl signal position.
        /// </summary>
        public static Guid SignalPositionNanoctrl = new Guid(" fdbf49d8-911e-4c0f-af02-4bb1f4dcdddc");
        /// <summary>
        /// 1 Format Number
        /// </summary>
        public static Guid SignificantFigures1 = new Guid(" 1a640a9a-cd1e-4d25-9484-1120ba6e1902");
        /// <summary>
        /// 4 . 10
        /// </summary>
        public static Guid SignificantFigures4Multiplier10 = new Guid(" 8ebbce89-65b7-46fd-aaad-906db84527e5");
        /// <summary>
        /// 4 . 1E-5
        /// </summary>
        public static Guid SignificantFigures4Multiplier1EMinus5 = new Guid(" fa9249c8-b40c-4e94-9a0b-3ceffd07628c");
        /// <summary>
        /// 4 , 1 Format Number
        /// </summary>
        public static Guid SignificantFigures4Point1 = new Guid(" aa9fd2b1-af6c-46fa-9cdf-92572b71f4c6");
        /// <summary>
        /// 8 Format Number
        /// </summary>
        public static Guid SignificantFigures8 = new Guid(" a182a234-3317-4663-a362-5485716cd875");
        /// <summary>
        /// The SpeedTest group holds thirteen keys. The transaction timings come in Start and
        /// Finish pairs for adding data and for zone creation, each pair being two separate
        /// identifiers.
        /// </summary>
        public static Guid SolventViscosity = new Guid(" 992944ad-dc9f-413a-9489-e21287ca48fe");
        public static Guid SpeedTestAvailable = new Guid(" 78ae24d1-304c-45d8-9af6-cdf6daff4813");
        public static Guid SpeedTestBytesAllocated = new Guid(" 613989e3-1631-4b00-96f2-d2f996e7640e");
        public static Guid SpeedTestCPUPercent = new Guid(" 75817b44-562d-488a-a12a-3b294c0ed53e");
        public static Guid SpeedTestIdleTime = new Guid(" cdf9f63a-bd12-466d-9feb-dd483e015ff3");
        public static Guid SpeedTestPages = new Guid(" 341efec8-2868-4711-9c6f-2d70298f9f35");
        public static Guid SpeedTestPhysicalPercentage = new Guid(" 1e847d4a-8026-4913-8e03-ee361c8814b9");
        public static Guid SpeedTestTimeToAddData = new Guid(" 58e5b4d0-b216-4303-ad27-232c6507cb9a");
        public static Guid SpeedTestTimeToAddZoneAndVariables = new Guid(" b0e64263-e1ce-4c0f-a05a-46e9ba359144");
        /// <summary>
        /// Finish keys are distinct from the matching Start keys two lines down. Any elapsed time
        /// between them is computed by readers, not here.
        /// </summary>
        public static Guid SpeedTestTimeToFinishAddDataTransaction = new Guid(" 41620e61-ea6b-494e-8a78-79dc244f6b3b");
        public static Guid SpeedTestTimeToFinishZoneCreationTransaction = new Guid(" 4d0ae5ab-a6d4-4e7b-887e-6797f0aecd1a");
        public static Guid SpeedTestTimeToStartAddDataTransaction = new Guid(" 29ef2b97-6d52-4f49-b7f7-6002339fbbf4");
        public static Guid SpeedTestTimeToStartZoneCreationTransaction = new Guid(" 57d85127-00dd-4342-a8ed-4a7195bd961a");
        public static Guid SpeedTestVirtualPercentage = new Guid(" 37b22c37-1530-4967-ad32-97aeeb964f55");
        /// <summary>
        /// StandardDeviationOfCurrentSignal uses the long prefix while the keys from
        /// StdDevOfPressure on use "StdDevOf"; the two spellings refer to different fields.
        /// </summary>
        public static Guid StandardDeviationOfCurrentSignal = new Guid(" 1b51c119-164e-4a0a-920e-87982d945d43");
        /// <summary>
        /// The Status keys cover current and required value, point counts, three text slots and
        /// time taken or left. Each is an independent identifier.
        /// </summary>
        public static Guid StatusCurrentValue = new Guid(" d154714c-0697-46a9-8ab2-417a4da0387d");
        public static Guid StatusNumberOfPoints = new Guid(" 72056273-ac38-44db-ac44-53c33021964d");
        public static Guid StatusPointNumber = new Guid(" 6cc337b4-5a16-4ed1-96df-ac7481bea809");
        public static Guid StatusPointsLeft = new Guid(" 6ea560fc-2edb-429f-bc62-4f65d2a3d662");
        public static Guid StatusRequiredValue = new Guid(" 6ccf1cc4-f6f9-4041-be5a-8cb82340af34");
        /// <summary>
        /// StatusText1 to StatusText3 are numbered only in their names; nothing indexes them as a
        /// list.
        /// </summary>
        public static Guid StatusText1 = new Guid(" 18111c32-cd35-4b6a-99ff-82c85a1382c6");
        public static Guid StatusText2 = new Guid(" 704af001-7f29-4c8d-9944-1af37188a5ac");
        public static Guid StatusText3 = new Guid(" 823dc95d-4427-43aa-aa33-f9afcafa6e17");
        public static Guid StatusTimeLeft = new Guid(" 83dc6cef-629a-4a7f-b564-478c573c4c8c");
        public static Guid StatusTimeTaken = new Guid(" 2ca58d2d-8f4c-4671-9f13-0dde1064a0b0");
        /// <summary>
        /// The four StdDevOf keys pair measured and setpoint values for pressure and sample
        /// temperature.
        /// </summary>
        public static Guid StdDevOfPressure = new Guid(" 07d34241-1e85-439a-b4c3-6bc7f936ff17");
        public static Guid StdDevOfSetpointPressure = new Guid(" 955b202a-84c4-499f-aa7b-f1306b43712e");
        public static Guid StdDevOfSetpointTemperatureSample = new Guid(" b9da75c8-39e3-4d9d-8be4-09d4d2b29392");
        public static Guid StdDevOfTemperatureSample = new Guid(" a7d32935-fa6c-46d2-ac1f-d269c5048cfd");
        /// <summary>
        /// The abbreviated prefix matches DynNormalForce and TransNormalForce. These and
        /// NormalForce are four separate keys.
        /// </summary>
        public static Guid StdyNormalForce = new Guid(" 6021adff-0a90-4314-a263-543864d94052");
        public static Guid StepName = new Guid(" ff15516b-8f19-4c16-8823-bfff3c0b0e8a");
        /// <summary>
        /// Stiffness differs from ExtensionalStiffness, and Strain, StrainRatio and StrainZone are
        /// three more keys.
        /// </summary>
        public static Guid Stiffness = new Guid(" 64b0978d-5acc-485a-9ad3-c4994fb2607c");
        public static Guid Strain = new Guid(" 70fbcf8d-b5e3-4626-82ef-abe2c5125879");
        public static Guid StrainRatio = new Guid(" 0f1fda05-8244-4cfa-81c7-0512c817b3e5");
        public static Guid StrainZone = new Guid(" 3234124d-0a32-4d4e-9b79-d09a0c5e77cd");
        public static Guid Stress = new Guid(" f74ea41d-da3b-4059-838b-0113059458fa");
        /// <summary>
        /// StretchExp1 to StretchExp4 are separate fields, numbered only in their names.
        /// </summary>
        public static Guid StretchExp1 = new Guid(" 1a1c0c32-1de0-40e7-8339-9e03acdb0194");
        public static Guid StretchExp2 = new Guid(" de225325-953c-4f95-bd1a-3b952affce06");
        public static Guid StretchExp3 = new Guid(" 43ede8a5-809b-4dcd-9a62-56e88cfa6494");
        public static Guid StretchExp4 = new Guid(" 671855d9-ca62-4766-80c0-6f6e902b64bc");
        /// <summary>
        /// See Notes: the two literals share most of their digits but are different Guids.
        /// </summary>
        public static Guid Summary = new Guid(" 24641b18-afbb-4eda-bb03-1c5d82b8a3b8");
        /// <summary>
        /// String: Geometry Name.
        /// </summary>
        public static Guid GeometryTypeName = new Guid(" 84CA9998-3E52-4380-B5B7-F42D4C20E124");
        public static Guid T1 = new Guid(" 87cbb7ae-8557-4aef-955f-47c74195d845");
        public static Guid T2 = new Guid(" 4f7de353-ebf9-4477-adc7-6f9306bb00ba");
        public static Guid T3 = new Guid(" d0d365ba-3929-4528-9e0b-cc53e188595a");
        public static Guid T4 = new Guid(" a17d82c2-3315-4a7e-9dcb-94e119336b63");
        public static Guid T5 = new Guid(" 01b3ea79-e265-4f7f-9f90-eec5b8abfb51");
        public static Guid T6 = new Guid(" 0c8a1279-f37e-4098-96d1-6e664af6e43d");
        /// <summary>
        /// TanDelta differs from TanH1 to TanH4, which are numbered only in their names.
        /// </summary>
        public static Guid TanDelta = new Guid(" fa6a9240-067f-4d13-8825-3e1898d72163");
        public static Guid TanH1 = new Guid(" 14ac64b0-c927-4e83-a46b-0f3ccc9d2bfc");
        public static Guid TanH2 = new Guid(" 92bd1588-8655-4946-a644-74664155c2a4");
        public static Guid TanH3 = new Guid(" 2b50994f-d5e9-4b28-a7ba-e8b637f56262");
        public static Guid TanH4 = new Guid(" 131c6581-8dcc-4b56-af2f-2d1b3c8c8b53");
        /// <summary>
        /// TareWeight sits apart from Weight1 and the corrected-weight keys.
        /// </summary>
        public static Guid TareWeight = new Guid(" f9162952-fea5-4c13-96a5-c753ab9a14de");
        /// <summary>
        /// The thirteen Id entries run from here through IdCondenserLevel, out of alphabetical
        /// order. Evaporator and FlangeHeater each have power, voltage, current and temperature
        /// keys.
        /// </summary>
        public static Guid IdH2OFlowSetpoint = new Guid(" 494cb07c-93a3-45cc-8505-7385dac3224c");
        public static Guid IdH2OFlow = new Guid(" c0986e53-fd13-4166-b70a-e947098165be");
        public static Guid IdH2OConcentration = new Guid(" 30d4f8d5-50c7-46cf-b43c-962f0f124717");
        public static Guid IdEvaporatorPower = new Guid(" 9048ed8d-80ca-4515-a420-2756d3a9a4c8");
        public static Guid IdEvaporatorVoltage = new Guid(" 36070634-ed60-4a75-b6be-b49ee60cdc1c");
        public static Guid IdEvaporatorCurrent = new Guid(" 723bbf5e-5527-4f0f-9303-e3dfcbc98079");
        public static Guid IdEvaporatorTemperature = new Guid(" 75d2323a-20e7-4ddc-a2c0-25b82da36ee8");
        public static Guid IdFlangeHeaterPower = new Guid(" 2a5fd7f6-eefd-4860-8acd-1897950dee2c");
        public static Guid IdFlangeHeaterVoltage = new Guid(" 8b3ad379-e3c7-4261-9336-a10260cdb71b");
        public static Guid IdFlangeHeaterCurrent = new Guid(" 94f39099-f56e-4b4d-bac6-bb65afde4627");
        public static Guid IdFlangeHeaterTemperature = new Guid(" 275977d2-581f-416a-a39c-b14a2a96f14a");
        /// <summary>
        /// IdCondenserEmptying and IdCondenserLevel close the Id group; their values are unrelated
        /// to the Condenser-free keys around them.
        /// </summary>
        public static Guid IdCondenserEmptying = new Guid(" 9745e3ef-fa2e-4b2a-aaea-b111035ff06a");
        public static Guid IdCondenserLevel = new Guid(" c16a73f9-4805-4c24-9235-dfe5f5633371");
        public static Guid TempCntrlCameraLightCmdG = new Guid(" 4e859b87-4ad8-48c1-8bec-68ff42924f36");
        public static Guid TempCntrlCameraLightG = new Guid(" f224d370-befa-47f4-970e-275945ea1c35");
        /// <summary>
        /// Temperature, Temperature1, TemperatureCelsius and the other Temperature keys are
        /// distinct identifiers. A unit or channel is picked by picking the field, not by
        /// converting a value here.
        /// </summary>
        public static Guid Temperature = new Guid(" f79c919e-6fa6-4856-92f8-6e5868f792f5");
        public static Guid Temperature1 = new Guid(" 403c0e24-4f66-4194-8ea0-c08794d5f8de");
        /// <summary>
        /// TemperatureAndTime and TimeAndTemperature, further down, have the same words in swapped
        /// order and different Guids. Code must use the exact field its data is keyed by.
        /// </summary>
        public static Guid TemperatureAndTime = new Guid(" 5e00502b-6856-4ee2-b9e2-88f24b7bf462");
        public static Guid TemperatureCelsius = new Guid(" 294fecc7-c357-4f4b-9ce2-59e9f71304c4");
        public static Guid TemperatureCoolingSystem = new Guid(" 4f494161-5bb3-447a-a71e-7d4a877595a0");
        public static Guid TemperatureFlangeTop = new Guid(" ae88a2cd-c217-4c8e-8fe5-0ee4686ef7e8");
        public static Guid TemperatureRawSignal = new Guid(" 0a2a8d63-4b08-4edd-ae06-3f0009281142");
        /// <summary>
        /// TempRateCperMin differs from HeatingRate.
        /// </summary>
        public static Guid TempRateCperMin = new Guid(" 532e668d-dc71-4456-86a1-ee97fabb2e08");
        /// <summary>
        /// See PathLookupButton: this literal differs from it in the first group only.
        /// </summary>
        public static Guid TextFileLoadButton = new Guid(" fd297a0a-e53e-4992-87df-2be5a2aa581a");
        /// <summary>
        /// The Thermal keys split reference-pan and sample-pan values (mass, number, size).
        /// ThermalSampleBSize and ThermalSampleCSize add two more sample sizes.
        /// </summary>
        public static Guid ThermalInstrumentMode = new Guid(" 1cbd8a1f-ea8e-4902-903e-9a130e490c10");
        public static Guid ThermalPanType = new Guid(" 0ef19498-1eb5-4ecd-98e9-f23ccdb8ea5d");
        public static Guid ThermalReferencePanMass = new Guid(" ad4f52a3-84e2-4d04-9c6c-e706d7685e6b");
        public static Guid ThermalReferencePanNumber = new Guid(" 9377fdbf-3a7b-4ef2-a9e8-3a332377962c");
        public static Guid ThermalReferenceSize = new Guid(" 5015fb2b-754c-4600-8613-f5ad76b0cd3a");
        public static Guid ThermalSamplePanMass = new Guid(" 271ef7e8-c910-452c-a067-249997e78809");
        public static Guid ThermalSamplePanNumber = new Guid(" 73a20fed-2b29-461e-8d1d-7e5e68939c48");
        public static Guid ThermalSampleSize = new Guid(" 2c4b6eb9-fda7-4faa-802e-465430223da1");
        /// <summary>
        /// Nominal capacity in mAh.
        /// </summary>
        public static Guid CoinCellCapacityMah = new Guid(" c0e1f2a3-b4c5-46d7-8e9f-0a1b2c3d4e5f");
        /// <summary>
        /// Nominal capacity in mAh at run start.
        /// </summary>
        public static Guid CoinCellCapacityMahAtRun = new Guid(" d1f2e3a4-c5d6-47e8-9f0a-1b2c3d4e5f06");
        /// <summary>
        /// Second B contact. 
        /// </summary>
        public static Guid ThermalSampleBSize = new Guid(" 214448f6-ca62-41eb-bfa7-1b00541f56aa");
        /// <summary>
        /// Third C contact. 
        /// </summary>
        public static Guid ThermalSampleCSize = new Guid(" ae03fc5c-6076-42c6-bbf7-62235a91dcf4");
        /// <summary>
        /// Thixotropy differs from NormalizedThixotropy.
        /// </summary>
        public static Guid Thixotropy = new Guid(" 8c08c258-ac0b-42ee-b04e-97b2985043ee");
        public static Guid ThreeLevelSensitivity = new Guid(" 11b1bb12-b082-4914-9a4f-55a51b4d977a");
        /// <summary>
        /// See TemperatureAndTime: swapped word order, different identifier.
        /// </summary>
        public static Guid TimeAndTemperature = new Guid(" f2887555-f3d1-4dd9-ba94-f92e2ee84ab0");
        /// <summary>
        /// Used in X-axis labels. GlobalTimeSecondsClock.
        /// </summary>
        public static Guid TimeHoursMinutesSeconds = new Guid(" 54704f42-6cd2-456f-8936-566c3d14d4cf");
        /// <summary>
        /// TimeLapse, TimeMinutes, TimeSeconds and TimeSecondsOnly are separate from the Global,
        /// Experiment and Zone time keys, so minutes and seconds each have their own key.
        /// </summary>
        public static Guid TimeLapse = new Guid(" 41186b90-49fc-4d2f-a064-6441b5739453");
        public static Guid TimeMinutes = new Guid(" 05bf4c95-3a76-4e0f-93c9-5449833b8c7f");
        public static Guid TimeSeconds = new Guid(" 448bc112-3fe6-4ab7-8e86-36dca875114c");
        public static Guid TimeSecondsOnly = new Guid(" 05018e1e-0ab5-4729-9b94-b13155e1ed14");
        /// <summary>
        /// The Torque keys cover measured, AtStart, Commanded, Zero and Zone variants, five in all.
        /// The Oscillatory, Recovery and Transient torque keys are further separate entries.
        /// </summary>
        public static Guid Torque = new Guid(" a393424e-0fb5-4971-93c9-1825d2282c44");
        public static Guid TorqueAtStart = new Guid(" df670aa5-f846-4b29-b7da-ca3d78b90320");
        public static Guid TorqueCommanded = new Guid(" db62945b-a3d2-424b-8025-92ce7950bcf3");
        public static Guid TorqueZero = new Guid(" 7e82366f-b0d9-461d-9410-d19a7f8ba254");
        public static Guid TorqueZone = new Guid(" f362134e-0b1c-4237-b6e7-b7658612be31");
        /// <summary>
        /// The Transient entries mirror the steady keys (normal stress and its coefficient, shear
        /// rate, shear stress, torque, velocity, viscosity). Some add a Zone variant, and each is
        /// its own Guid.
        /// </summary>
        public static Guid TransientNormalStress = new Guid(" 9d332937-772f-47cf-b356-d68bd1caa8d2");
        public static Guid TransientNormalStressCoefficient = new Guid(" 6bf0d701-9785-496e-a909-3d479ddaf76c");
        public static Guid TransientShearRate = new Guid(" c1c32e32-dc7d-43cf-8fd6-8c83d1b2aebe");
        public static Guid TransientShearStress = new Guid(" 9572003d-4d15-4d43-b844-771ec237b94c");
        public static Guid TransientShearStressZone = new Guid(" 4ccc227e-0aa4-406e-bb3a-af9177dbef20");
        public static Guid TransientTorque = new Guid(" da8e05c3-0209-4859-8653-c7680789dbe4");
        public static Guid TransientTorqueZone = new Guid(" 6093d6eb-e78d-464d-9b9d-64f9dafe4190");
        public static Guid TransientVelocity = new Guid(" ede9c7a3-7544-46be-9bec-2615566d3109");
        public static Guid TransientViscosity = new Guid(" d96d0896-0a52-4d53-9a90-dc87add7d284");
        public static Guid TransientViscosityZone = new Guid(" bcf64e82-44ba-4af7-ba67-8e0529cd7eb3");
        /// <summary>
        /// The abbreviated prefix matches DynNormalForce and StdyNormalForce.
        /// </summary>
        public static Guid TransNormalForce = new Guid(" 8baa3f59-f0ce-4b20-b06c-5b19109c3825");
        /// <summary>
        /// TRIOS version.
        /// </summary>
        public static Guid TriosVersionNumber = new Guid(" ed6fea85-481a-41f3-acac-9d5bf88f23f7");
        /// <summary>
        /// TTSReferenceTemperature and TTSReferenceTemperatureKelvin are two keys, so the Kelvin
        /// form is a separate identifier. TTSTemperatureUnits is a third.
        /// </summary>
        public static Guid TTSReferenceTemperature = new Guid(" 218c2941-ceef-446a-96e3-1b95dd7c5221");
        /// <summary>
        /// Temperature in Kelvin.
        /// </summary>
        public static Guid TTSReferenceTemperatureKelvin = new Guid(" f971f2ef-e734-4417-91ff-1800642cc963");
        public static Guid TTSTemperatureUnits = new Guid(" be824661-8141-4e83-bb1d-59b771a48fb0");
        /// <summary>
        /// TurningPoints, UpdateTickCnt and the ValveState keys are unrelated identifiers grouped
        /// by spelling only.
        /// </summary>
        public static Guid TurningPoints = new Guid(" 8c39e916-c3d2-4679-ac47-6503e70ee657");
        public static Guid UpdateTickCnt = new Guid(" d8148854-74ef-47f1-918e-412cf15396c5");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV1 = new Guid(" 44cb49f2-f11f-4bf6-82bc-07ac57f4d6ae");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV10 = new Guid(" 4fc1a2bf-3486-4e36-b0c7-9f68b182124a");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV2 = new Guid(" d126024c-1140-4fd4-a727-b0e5845621e8");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV3 = new Guid(" 35236c0f-3f5c-4cf8-a3c4-46c5ddd25520");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV4 = new Guid(" b9e50008-88cf-44a1-a21a-b3188e5ed093");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV5 = new Guid(" 7c50d9f6-aaa6-4cbd-8156-61edca7529ce");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV6 = new Guid(" a9f3e5a3-f6c0-4f1f-bf4d-627d47e76201");
        /// <summary>
        /// In the Studio Status Bar.
        /// </summary>
        public static Guid ValveStateV7 = new Guid(" 2c7d0901-7898-4f1b-a2c7-7ceb848ddf3d");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV8 = new Guid(" 9c9293ee-f8fa-48df-a95f-3189a2bca105");
        /// <summary>
        /// Not used.
        /// </summary>
        public static Guid ValveStateV9 = new Guid(" e5dda470-9b00-444a-b351-59c1e21f75c3");
        /// <summary>
        /// Velocity and VelocityCommanded follow the measured/Commanded pattern of the shear and
        /// oscillatory keys.
        /// </summary>
        public static Guid Velocity = new Guid(" cf7aa154-70d7-4369-853d-8620b7cdffe8");
        public static Guid VelocityCommanded = new Guid(" e7aed3d3-f964-46ef-9852-504d586aaf6b");
        public static Guid Viscosity = new Guid(" b192a175-2889-45c1-b4aa-ed0d85b7ccb2");
        /// <summary>
        /// Voltage1 to Voltage5 stop at five; VoltageCPS is a separate key matching CurrentCPS by
        /// name only.
        /// </summary>
        public static Guid Voltage1 = new Guid(" 07ef66bc-65a1-4d7f-976b-442097d8e84d");
        public static Guid Voltage2 = new Guid(" 68ed76bd-8aa3-43af-ac9f-a8f797e36654");
        public static Guid Voltage3 = new Guid(" ce9d03e3-61fb-4848-9ab1-2a52bbf7dcfe");
        public static Guid Voltage4 = new Guid(" 029bb0b2-0666-4fd7-b8fc-b5388ed0062e");
        public static Guid Voltage5 = new Guid(" 747fb5ad-d2da-4dae-b9fe-1a2d4d7506c7");
        public static Guid VoltageCPS = new Guid(" 1ef4279b-1519-4fac-a540-592002fbab55");
        public static Guid W = new Guid(" 91b55fe9-377b-4cdc-b612-95ef90ccddd2");
        /// <summary>
        /// Watts1 to Watts10 are sorted as text, so Watts10 comes straight after Watts1, as in the
        /// Flow and Current series.
        /// </summary>
        public static Guid Watts1 = new Guid(" 360959cb-713a-41b5-a5ab-e8d39603f771");
        public static Guid Watts10 = new Guid(" 6a26a173-d6b2-46c8-909a-9cfd7da4e4e2");
        public static Guid Watts2 = new Guid(" 73022ba6-35d5-4749-9bf2-170f4f3c2eda");
        public static Guid Watts3 = new Guid(" 6f2c300c-6770-4447-8a55-d1ac9f2c19f4");
        public static Guid Watts4 = new Guid(" 4234cd39-56dc-4b5d-82bb-bac70d40fc5d");
        public static Guid Watts5 = new Guid(" 99225183-5748-4116-b176-759bf3b4c08d");
        public static Guid Watts6 = new Guid(" 4b7974ef-778f-4cd7-94a2-35429ee2909d");
        public static Guid Watts7 = new Guid(" 2a27cdaf-28f4-40b6-96fc-2c93fb78382a");
        public static Guid Watts8 = new Guid(" bfde3478-e790-4a99-91f1-b8a56fb92677");
        public static Guid Watts9 = new Guid(" 413b50aa-31fe-4de3-a4b2-fbf540d7dc8e");
        /// <summary>
        /// Weight1 has no numbered siblings here.
        /// </summary>
        public static Guid Weight1 = new Guid(" 41f8cf77-fec1-47be-9ceb-52181b688089");
        /// <summary>
        /// XIntercept is separate from CalculateIntercept and from XShift, which comes next.
        /// </summary>
        public static Guid XIntercept = new Guid(" 9e4f6f33-730d-4939-b0c5-e1e835fd7519");
        /// <summary>
        /// x-axis shift parameter. Required for shifting zones in TTS.
        /// </summary>
        public static Guid XShift = new Guid(" 6d5c306b-b9c5-4739-81a0-28f53fb6287c");
        /// <summary>
        /// Y1Shift to Y4Shift are numbered only in their names. They differ from the YShiftBase,
        /// YShiftDelta and YShiftTotal trio.
        /// </summary>
        public static Guid Y1Shift = new Guid(" 37dbf964-2dce-4c2a-9822-a132b5810e3b");
        public static Guid Y2Shift = new Guid(" 0e133589-c0ac-4e71-b0b6-47f7962fa651");
        public static Guid Y3Shift = new Guid(" 7d270eea-ca58-4d7c-989e-ccb35d1f0f84");
        public static Guid Y4Shift = new Guid(" 82777a95-3ea6-4e40-89eb-0946a6857474");
        /// <summary>
        /// YesNo is a Guid key like the others; nothing here restricts the values stored under it
        /// to two states.
        /// </summary>
        public static Guid YesNo = new Guid(" ee9aa012-6a1b-4a76-8ace-0aa9c6d2e1d2");
        /// <summary>
        /// y-axis shift base parameter. Required for shifting zones in TTS.
        /// </summary>
        public static Guid YShiftBase = new Guid(" e90c96f8-e4c0-453f-bcc9-47250b80471e");
        /// <summary>
        /// y-axis shift delta parameter. Required for shifting zones in TTS.
        /// </summary>
        public static Guid YShiftDelta = new Guid(" fb663433-a2b5-4926-8e6e-b87b2d6b2a9c");
        /// <summary>
        /// y-axis shift total parameter. Required for shifting zones in TTS.
        /// </summary>
        public static Guid YShiftTotal = new Guid(" 320ec409-da47-4289-92b8-a514d7ebc2d1");
        /// <summary>
        /// Time since beginning of the currently executing test step.
        /// </summary>
        public static Guid ZoneTimeSeconds = new Guid(" 7b1a8875-39e5-4993-ae1d-67210ee57fb7");
        /// <summary>
        /// FlowChangeRate is separate from Flow1 to Flow10 and the MFC flow keys.
        /// </summary>
        public static Guid FlowChangeRate = new Guid(" 2993a3b9-0179-4fba-aa8d-af470b4f20a4");

        /// <summary>
        /// This literal has no leading space and uses uppercase hex. Both make no difference,
        /// because Guid(string) trims whitespace and ignores case. ToString() still returns
        /// "c6440f27-c6fb-4ed9-b08a-d5eaf8fa4f99" in lowercase.
        /// </summary>
        public static Guid LoggedInUserAtRunStart = new Guid("C6440F27-C6FB-4ED9-B08A-D5EAF8FA4F99");

        /// <summary>
        /// These electrical keys use the braced uppercase form with a leading space, which parses
        /// the same as the hyphenated lowercase form. Series and parallel variants of capacitance
        /// and resistance are separate Guids.
        /// </summary>
        public static Guid CapacitanceInSeries = new Guid(" {A58A50E5-C682-492F-B1CE-784CE5BEAE20}");
        public static Guid CapacitanceInParallel = new Guid(" {C2261053-BB91-4C43-B1DC-D8646C7C65C0}");
        /// <summary>
        /// Impedance and Admittance each have one key, while ReactanceInSeries and Susceptance have
        /// no parallel or series partner here.
        /// </summary>
        public static Guid Impedance = new Guid(" {6C1A5A7C-2EBA-4E5E-B86E-B26E9938708F}");
        public static Guid ReactanceInSeries = new Guid(" {D1EBF078-0666-41E5-9A5A-2274FD080704}");
        public static Guid ResistanceInSeries = new Guid(" {A822CE82-0A36-4A1C-A56E-F70C15F072A8}");
        public static Guid ResistanceInParallel = new Guid(" {EE3A7F41-9FBA-4509-BEE9-407826F15DBD}");
        public static Guid Admittance = new Guid(" {3FE7AC57-9682-4954-9827-1D9E6DBAE17B}");
        public static Guid Susceptance = new Guid(" {0F64D75F-2455-4182-A987-914DECBE63F8}");
        /// <summary>
        /// ConductanceInParallel differs from the bare Conductance key declared among the C
        /// entries, so a lookup for one does not match the other.
        /// </summary>
        public static Guid ConductanceInParallel = new Guid(" {2517AD04-F241-450D-B526-D395D12F13B8}");

        /// <summary>
        /// Conductivity and Resistivity are independent keys; nothing here links one to the other.
        /// </summary>
        public static Guid Conductivity = new Guid(" {EAA0359B-252F-4B76-BB13-5967B0C2B6FE}");
        public static Guid Resistivity = new Guid(" {8E1BA11F-73FC-4E0A-87D5-EAC6A2E9EED4}");

        /// <summary>
        /// Braced uppercase literal with a leading space, parsed like the others. As with every
        /// field, reading it copies the 16-byte value, so a caller's copy is unaffected by any
        /// later assignment to this static field.
        /// </summary>
        public static Guid PercentProgress = new Guid(" {64671A8E-CC61-494A-8DCC-D63500758599}");

    }
}
