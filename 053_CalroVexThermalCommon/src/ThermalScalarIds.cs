/*
 * Holds a fixed set of Guid keys, one in each public static field of ThermalScalarIds, each parsed
 * from a string literal when the class is first used. Nothing in the class reads, stores or checks
 * data. Other code reads a field to get the Guid it needs and compares Guids by value. The
 * literals mix hyphenated and braced forms and upper and lower case, but every one parses to the
 * same kind of 16-byte value. The class holds no instance state, and its only constructor exists
 * so that subclasses can be declared.
 */
using System;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Every member is static, so a subclass adds nothing to these keys. Naming a subclass, as in
    /// Derived.GasTypeId, reads the very same field declared here.
    /// </summary>
    public class ThermalScalarIds    
    {
        /// <summary>
        /// Being protected, this constructor blocks new ThermalScalarIds() from outside code while
        /// still letting a derived class compile. Its empty body sets nothing, because no member
        /// belongs to an instance.
        /// </summary>
        protected ThermalScalarIds()
        {
        }

        /// <summary>
        /// All these initializers run once, in the order they are declared, no later than the first
        /// read of any field. Guid's string constructor ignores surrounding white space, so the
        /// leading space in each literal does not change the value. If any single literal failed to
        /// parse, the FormatException would surface as a TypeInitializationException on that read
        /// and on every later use of the class. One bad literal would therefore make every key here
        /// unusable.
        /// </summary>
        public static Guid RunTareWeightA = new Guid(" 6f64c6cc-c195-4e00-8bca-fc0b00aab366");
        public static Guid RunInitialWeightB = new Guid(" 08c3a178-69e1-498c-ac5c-97fb2966c67c");
        /// <summary>
        /// The five stabilized-weight keys, C through G, are separate fields with separate values.
        /// The class offers no array or loop over them, so code that needs all five must name each
        /// one.
        /// </summary>
        public static Guid RunStabilizedWeightC = new Guid(" c23f82c8-35c8-4b9c-83d8-fca7f918df04");
        public static Guid RunStabilizedWeightD = new Guid(" 14565339-a3ca-4d98-9d3e-f5a9283cc5fa");
        public static Guid RunStabilizedWeightE = new Guid(" 607595ac-9ec7-4876-8b63-724591e8b676");
        public static Guid RunStabilizedWeightF = new Guid(" e0a92759-e936-4091-8f48-60fe2e590205");
        public static Guid RunStabilizedWeightG = new Guid(" bbd52140-2411-40ec-81b2-79131e371936");
        /// <summary>
        /// Guid is not a type that can be const in C#, so these keys are static fields rather than
        /// constants. For that reason they cannot serve as case labels in a switch, and callers
        /// pick between them with equality tests or a dictionary keyed by Guid.
        /// </summary>
        public static Guid GasTypeId = new Guid(" 87F29300-AC7F-40BF-8287-7F2386E741E1");
        public static Guid HeaderSampleSizeString = new Guid(" 384317e6-b875-448e-99f7-a843a3e35fc8");
        public static Guid GasType2Id = new Guid(" c9467752-26e3-4140-bd30-b9d39e3c0aa0");
        public static Guid GasSourceSelection = new Guid(" 17979cb8-77e2-45f0-80be-6bebff502f09");
        /// <summary>
        /// Case in the literal does not matter to parsing, and ToString() always returns lowercase
        /// hyphenated text. PanTypeId therefore prints as 3c8b65b7-7542-48a9-855b-5a69ef2967e2, so
        /// a text comparison against the uppercase source form would fail where Guid equality
        /// succeeds.
        /// </summary>
        public static Guid PanTypeId = new Guid(" 3C8B65B7-7542-48A9-855B-5A69EF2967E2");
        public static Guid CoolerTypeId = new Guid(" 32F9BD17-9751-4418-9407-46A8944CFB08");
        public static Guid GasType1Id = new Guid(" b4a5c2d7-f79c-4356-aa5b-2bc015b50e8c");
        public static Guid CalSetId = new Guid(" 73db4090-fea5-4909-aad5-68f270b73bac");
        /// <summary>
        /// Guid equality compares all 16 bytes. RampRate and CoolerTypeId read alike but differ in
        /// several hex digits, such as 82F9BD18 against 32F9BD17 and 9758 against 9751, so they are
        /// not equal.
        /// </summary>
        public static Guid RampRate = new Guid(" 82F9BD18-9758-4418-9408-46A8944CFB08");
        public static Guid DefaultSamplingRate = new Guid(" 1fe5bc5e-ff1d-42ab-8cdf-0a7715c0bea3");
        public static Guid CellSerialNumber = new Guid(" BCE1307A-7605-44B1-8192-5E12C65D6D2B");
        public static Guid SelectHeatFlow = new Guid(" FBFDE1F6-1DAB-4912-9574-D4442F467EB8");
        public static Guid StandardType = new Guid(" 124f668e-9493-439b-8b45-596276bc06cc");
        public static Guid DeltaTCalSlope = new Guid(" E0B1A46F-DC11-4868-9F4B-904ABA32E418");
        /// <summary>
        /// The next twelve keys form four triples of slope, offset and temp offset, one triple for
        /// each of the suffixes 0R, 0A, 0B and 0C. Each triple is declared in that same order.
        /// </summary>
        public static Guid DeltaT0RCalSlope = new Guid(" cda18807-6356-4a3a-a3d4-1be8def7e9e6");
        public static Guid DeltaT0RCalOffset = new Guid(" f0aa34b6-5437-4e91-81c8-601484d180c0");
        public static Guid DeltaT0RCalTempOffset = new Guid(" ac8ccc13-099a-4bd4-9276-3bbcaee34796");
        public static Guid DeltaT0ACalSlope = new Guid(" 825507aa-a55c-43cc-abc3-c3d2bf67a6d1");
        public static Guid DeltaT0ACalOffset = new Guid(" bf5cebd7-a928-4dff-9dd4-934cbfdbd165");
        public static Guid DeltaT0ACalTempOffset = new Guid(" fa847951-9d83-4577-8d16-561155fb3882");
        public static Guid DeltaT0BCalSlope = new Guid(" 2c41bb88-73d3-4730-bcbf-86cf321eac86");
        public static Guid DeltaT0BCalOffset = new Guid(" 0a797105-7279-4e11-898d-e21e5933d994");
        public static Guid DeltaT0BCalTempOffset = new Guid(" 68fbe514-29e5-4cce-99d1-7e341644705c");
        public static Guid DeltaT0CCalSlope = new Guid(" 54e0fdee-b239-4451-b32a-f6bcd42de3eb");
        public static Guid DeltaT0CCalOffset = new Guid(" 1be09f70-3f44-40a0-9a28-333ab4a1526e");
        public static Guid DeltaT0CCalTempOffset = new Guid(" b1d185b2-6aa5-431b-ae2e-116f2f72bbfd");
        /// <summary>
        /// DeltaTCalSlope sits above the 0R to 0C triples, while its offset partner DeltaTCalOffset
        /// follows here. This split is harmless, because each field is looked up on its own and the
        /// order of declaration only sets the order of initialization.
        /// </summary>
        public static Guid CalibrationType = new Guid(" 13ca7af9-24bc-4638-a311-ad445fb0bcb0");
        public static Guid DeltaTCalOffset = new Guid(" 24D95249-46C8-438E-82E1-D20856912E76");
        public static Guid DeltaTZeroCalSlope = new Guid(" 994BE8D2-158D-4800-AEEC-B8CD32B6F9EE");
        public static Guid DeltaTZeroCalOffset = new Guid(" EC6BA2FE-AEB2-4E37-A476-FEC58A4329AA");
        /// <summary>
        /// These two file keys and TZeroCalMode are plain Guids like all the others. Whatever a
        /// caller stores under them, whether a path or a mode, is kept outside this class.
        /// </summary>
        public static Guid TZeroBaselineRefFile = new Guid(" FA3CAF49-9779-4295-9C35-3EFA0439540C");
        public static Guid TZeroSapphireRefFile = new Guid(" 1C5C31D4-779E-4C93-AEFD-E5AE0467FF2A");
        public static Guid TZeroCalMode = new Guid(" 980678DB-490B-4CA2-BB74-88306BC8F6FA");
        public static Guid AutoAnalysisMode = new Guid(" 4D0A6A53-53E2-4F1D-8BD8-1DE1D0E668A8");
        public static Guid UpperTempLimit = new Guid(" 8858D740-3EA7-4DE7-B910-9A5ED6650DC9");
        public static Guid LowerTempLimit = new Guid(" 0719757D-2AF5-47A0-A979-38060B8E7C2D");
        /// <summary>
        /// TZereoCalId is spelled exactly as declared, and callers must use that spelling. Renaming
        /// a field changes only its source name. The value compared at run time stays the same as
        /// long as the literal is left untouched.
        /// </summary>
        public static Guid CalibrationId = new Guid(" 7523058E-BD41-4CBC-BF36-84A292A791E4");
        public static Guid AltCalibrationId = new Guid(" 5C820033-D99A-4DF4-BCCB-C6F1339A5491");
        public static Guid TZereoCalId = new Guid(" 54FEDB11-9CB5-436A-B7FE-9B034C147DA5");
        public static Guid HeatCapRefFile = new Guid(" D953B271-C76A-46A8-AB7E-7761CB0E3A08");
        public static Guid ExperimentId = new Guid(" A7E9B628-2801-4202-B662-CC0B8C314BB7");
        /// <summary>
        /// This is the first literal written in braces. Guid's constructor accepts both the braced
        /// form and the plain hyphenated form, and the braces are not part of the value. ToString()
        /// gives 5261630c-0cb9-40d7-a1ca-9bb1c432396b with no braces, and only ToString("B") adds
        /// them back.
        /// </summary>
        public static Guid IgnoredDataPoints = new Guid(" {5261630C-0CB9-40D7-A1CA-9BB1C432396B}");
        public static Guid IgnoredDataBytes = new Guid(" {33002BAB-0B40-4ED6-95B7-C9EBC01E410E}");
        public static Guid PanDetected = new Guid(" {FAC59F0B-95D9-4FB4-ACC8-A6A1EDEACB9B}");
        public static Guid PanPunched = new Guid(" {137DCDF2-52C1-4408-ACFA-225C62BA250E}");
        /// <summary>
        /// The literals go back to the unbraced form here. Mixing the two forms within one class
        /// has no effect on the values or on equality between them.
        /// </summary>
        public static Guid TransducerSerialNumber = new Guid(" A1F6F598-9364-4D15-AB1A-49543190D787");
        public static Guid AutoSamplerSerialNumber = new Guid(" {981EAE8C-6025-4736-882B-60FD5CF8855B}");
        public static Guid MethodSegments = new Guid(" {7B959BEA-0306-417D-AA23-3A66C6FA5369}");
        public static Guid MassSpecMass = new Guid(" {05EE4444-19F8-4D2C-8AF3-1F5115350168}");
        /// <summary>
        /// When a key is written out as bytes with ToByteArray, its first three groups come out in
        /// little-endian order. For InstrumentDataFileOffset, C2DEB6BD becomes BD B6 DE C2, 4C87
        /// becomes 87 4C, and 4F11 becomes 11 4F. The last eight bytes, 84 26 B1 CA 03 DA DC 80,
        /// keep their text order. Code that reads such bytes must use Guid's byte constructor to
        /// get the same key back.
        /// </summary>
        public static Guid InstrumentDataFileOffset = new Guid(" {C2DEB6BD-4C87-4F11-8426-B1CA03DADC80}");
        /// <summary>
        /// This literal is braced and written in lowercase. Neither choice changes the parsed
        /// value.
        /// </summary>
        public static Guid TestType = new Guid(" {204fc458-c1cf-4748-8e25-3d8f6b75c5aa}");
        /// <summary>
        /// This run holds seven calibration id keys, from TempCalId through HeatFlowCalId. The
        /// similarly named lowercase fields further down have different values. For example,
        /// temperaturecalguid is 5e3a7c17-... while TempCalId is 72bd77de-..., and
        /// heatcapacitycalguid is not DirectCpCalId. So one cannot be used in place of the other.
        /// </summary>
        public static Guid TempCalId = new Guid(" 72bd77de-7d05-49ec-b286-eeea67b53f2a");
        public static Guid KCellCalId = new Guid(" 4b8ae096-f8d8-4927-9c09-18f22ab65810");
        public static Guid DirectCpCalId = new Guid(" c61e49a7-cbc0-4b20-a088-ecad092dc974");
        public static Guid RevCpCalId = new Guid(" 9767c810-0ba4-4ac9-ba1b-31ae4b8fb55e");
        public static Guid BaselineCalId = new Guid(" eab16574-6c29-4507-9d7e-ba73af0e6af2");
        public static Guid WeightCalId = new Guid(" 3d5e431d-66d6-4d7d-8e18-be7307310e76");
        public static Guid HeatFlowCalId = new Guid(" d362e538-ed4a-4485-95f5-903018662a05");
        /// <summary>
        /// StandardType, declared further up, has a different value from Standard here. A key read
        /// under one of them will not match the other.
        /// </summary>
        public static Guid LidType = new Guid(" 8e79dc11-1a47-4a49-b059-dbe50831c3d0");
        public static Guid Standard = new Guid(" 5ac1516a-7151-46c8-b823-f4fb26a0c4e8");
        public static Guid StandardEnthalpy = new Guid(" 8a43f69e-668c-421f-87f6-4166bd2b2b12");
        public static Guid StandardMeltTemp = new Guid(" 2ee6627c-bd91-4a98-9356-f5e2fadc7a3c");
        public static Guid DeltaTCalOffsetC = new Guid(" d2b84ef9-07aa-4e33-ae52-8a99e89d0ffe");
        /// <summary>
        /// The quadratic terms A, B and C are three independent keys. A caller that needs the whole
        /// quadratic has to fetch each term separately, because nothing here bundles them together.
        /// </summary>
        public static Guid T1QuadraticA = new Guid(" b91482d6-4387-452e-8e21-1e82f369101c");
        public static Guid T1QuadraticB = new Guid(" 84680916-6e70-4c77-b1aa-eff29a30069c");
        public static Guid T1QuadraticC = new Guid(" b2aa07de-cff7-4b78-b2b7-2c0ea10c14fa");
        /// <summary>
        /// The BaselineVerification_ keys that follow split into two kinds. The first ten name
        /// measured quantities with no variant suffix. Those after them pair a TestValue with a
        /// TestResult, often in four variants: no suffix, T1, T4 and T4P.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowLowIsoMean = new Guid(" {9C068321-B71E-4337-83BE-A220E1AF95A0}");
        public static Guid BaselineVerification_HeatFlowHighIsoMean = new Guid(" {6B7D9E00-55E8-40D3-A1C7-0A949B8C5D79}");
        public static Guid BaselineVerification_HeatFlowLowIsoStandardDeviation = new Guid(" {F94EF28B-B28C-4080-900E-4ACAFDE6A4D2}");
        public static Guid BaselineVerification_HeatFlowHighIsoStandardDeviation = new Guid(" {17F40020-35D2-41BD-90C0-37C09046CCE4}");
        public static Guid BaselineVerification_IsothermalOffset = new Guid(" {079586D9-D2E1-436A-B403-1DED5BA14F84}");
        public static Guid BaselineVerification_IsothermalSlope = new Guid(" {0BBA0EA9-58C2-44A1-B0E1-4A26DA9A36EF}");
        public static Guid BaselineVerification_DynamicOffset = new Guid(" {171A8A05-7594-4639-99AC-B409B30F1F8F}");
        public static Guid BaselineVerification_DynamicSlope = new Guid(" {50DBA744-0B39-4CA2-AFA8-E9A44CF30BF8}");
        public static Guid BaselineVerification_MaxHeatFlowDiff = new Guid(" {BE272571-86F8-4EA2-90CA-75BB155FE28F}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMean = new Guid(" {2B428F38-BA93-498A-9880-27C34ACA4EE5}");
        /// <summary>
        /// MaxHeatFlowDiff has a full set: four TestValue keys and then four TestResult keys, each
        /// in the order no suffix, T1, T4, T4P.
        /// </summary>
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValue = new Guid(" {51174F88-2393-493F-ACC1-5EF1C2C1D660}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT1 = new Guid(" {C45ED9DF-1E14-459A-9235-6BDBFF198AE7}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT4 = new Guid(" {06E557A3-04D3-4EC4-9A33-C9E7CB3B9146}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT4P = new Guid(" {76F62EE1-63EB-48EB-AA0E-88E2EB9FEF74}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResult = new Guid(" {6CD46693-E4F4-4E51-B233-EB95D63F6C85}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT1 = new Guid(" {FAF8AE05-EE4A-445F-8F4B-1DE1C96F81DB}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT4 = new Guid(" {4A3FAC74-4599-4128-A461-DD01342650B3}");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT4P = new Guid(" {D06800A4-E0C7-4425-9783-1D252DAE6CEF}");
        /// <summary>
        /// HeatFlowStandardDeviationMean follows the same four-value, four-result pattern as
        /// MaxHeatFlowDiff, in the same suffix order.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValue = new Guid(" {50679705-FDFE-4499-B482-9801F7554D6A}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT1 = new Guid(" {55BC5C36-9EFA-4A43-BC42-D0977588C1E8}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT4 = new Guid(" {D4FA9325-7818-41B1-B7DD-B797F5CF6AB9}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT4P = new Guid(" {92B0E3D8-21DF-4922-8305-E7FE901E3CB0}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResult = new Guid(" {84A0A6DE-B144-4BBC-B412-AB9CE9F3954D}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT1 = new Guid(" {B15C543F-3909-46AB-A174-FF321E27BFD1}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT4 = new Guid(" {EF2AA7EE-DCAD-4AD0-94A5-F3F66B65DD83}");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT4P = new Guid(" {30043BA5-8D0D-417E-B872-DC46102823D8}");
        /// <summary>
        /// Here the dynamic checks break the pattern. A combined SlopeAndOffset TestValue exists in
        /// four variants, and only T4P also has separate slope and offset test values. Results are
        /// kept apart, with four slope results and four offset results.
        /// </summary>
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValue = new Guid(" {66CF430B-1783-4640-BE09-0AC66AE32D82}");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT1 = new Guid(" {EA6835C9-4A13-469C-BC6B-3DD470C02BC9}");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT4 = new Guid(" {C45FED54-F0C0-4BCB-BDFC-8EF8B1507C0D}");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT4P = new Guid(" {184E7E3A-337B-45CF-AF6A-3B345945929F}");
        public static Guid BaselineVerification_DynamicSlopeTestValueT4P = new Guid(" {013f4911-2a3a-4819-9683-060d3140cef3}");
        public static Guid BaselineVerification_DynamicOffsetTestValueT4P = new Guid(" {71af9e35-ac48-4aaa-be52-6028815f8ee9}");
        public static Guid BaselineVerification_DynamicSlopeTestResult = new Guid(" {F9F681F0-A3E6-40BE-809A-B02F4777B2F4}");
        public static Guid BaselineVerification_DynamicSlopeTestResultT1 = new Guid(" {04767818-FFBE-4BE5-A972-5A2EC49C6766}");
        public static Guid BaselineVerification_DynamicSlopeTestResultT4 = new Guid(" {C61BEB43-D90C-46C2-8BFA-2FDE1D12B856}");
        public static Guid BaselineVerification_DynamicSlopeTestResultT4P = new Guid(" {370CD489-0F60-4213-80AE-6B80EAD2708F}");
        /// <summary>
        /// Among the offset results, T1 is declared before the unsuffixed key. This has no effect,
        /// since every key stands alone.
        /// </summary>
        public static Guid BaselineVerification_DynamicOffsetTestResultT1 = new Guid(" {F7953C31-981D-418C-81CA-06D86C6DBEA8}");
        public static Guid BaselineVerification_DynamicOffsetTestResult = new Guid(" {329BC5BB-C5F2-4742-9034-964BF80AF5F3}");
        public static Guid BaselineVerification_DynamicOffsetTestResultT4 = new Guid(" {9F43D516-51AB-42C5-B43E-014B994A4EBB}");
        public static Guid BaselineVerification_DynamicOffsetTestResultT4P = new Guid(" {4C5DD871-0475-4FB8-8AE1-E112E87C8599}");
        /// <summary>
        /// The noise and startup-transient keys have no T1, T4 or T4P variants, so only one key
        /// exists for each of them.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowNoiseSigmaTwo = new Guid(" {F470EF17-DD12-49D4-99D9-73AE43BCE130}");
        public static Guid BaselineVerification_HeatFlowNoiseTestValue = new Guid(" {46DB66F4-C2C4-443C-8E26-1A59E5A64EFF}");
        public static Guid BaselineVerification_HeatFlowNoiseTestResult = new Guid(" {7FF0CFEE-FC5B-4878-895F-357E4B94121D}");
        public static Guid BaselineVerification_HeatFlowStartupTransient = new Guid(" {8E5245EC-A3C8-4CEF-8B1B-872D645B85CD}");
        /// <summary>
        /// DataRangeResult appears only in the T4 and T4P variants. No unsuffixed or T1 key is
        /// declared for it.
        /// </summary>
        public static Guid BaselineVerification_DataRangeResultT4 = new Guid(" {77E4FA26-F448-487A-8320-93942264F1A8}");
        public static Guid BaselineVerification_DataRangeResultT4P = new Guid(" {3D72C12A-5A58-4C77-8713-500E586A7060}");
        public static Guid SegmentUniqueTag = new Guid(" {A28222A4-B8FE-42B7-8EAB-F0C127E2D855}");
        public static Guid SegmentId = new Guid(" {A7357A1B-9BA3-410D-A345-1B273D858501}");
        /// <summary>
        /// The text after the underscore in names such as WeightRange_int or BaselineSlope_uv_C is
        /// just part of the identifier. Each field holds a plain Guid like the others, and nothing
        /// in this class converts values or enforces any type for them.
        /// </summary>
        public static Guid ThermocoupleType_int = new Guid(" 60fae5e2-797d-4dd8-b448-b1995d9be8e2");
        public static Guid WeightRange_int = new Guid(" 9d7745f3-6ff2-41ab-bff2-a3d9667efbf5");
        public static Guid BaselineSlope_uv_C = new Guid(" 7d744826-4801-4ca9-9ec6-6d1b5639e7bc");
        public static Guid BaselineOffset_uv = new Guid(" a7924511-6bc2-4194-978b-b82815d48ece");
        public static Guid SampleWeight_mg = new Guid(" 98d8e51c-ee04-44ba-92a4-2c020f18fa09");
        public static Guid ReferenceWeight_mg = new Guid(" c3160f79-fe54-430d-805a-05d15fc17f23");
        public static Guid WeightRatio_float = new Guid(" e6e03da7-0181-4399-92e3-d832672778b1");
        /// <summary>
        /// The sample-beam and reference-beam keys mirror each other: a gain, a Weight200 and a
        /// weight for each beam, six keys in all, each with its own value.
        /// </summary>
        public static Guid SampleBeamGain_mg_mv = new Guid(" f2665cc4-508a-4324-ac04-2930d1c61926");
        public static Guid SampleBeamWeight200_mv = new Guid(" 3aee5fcf-b056-437f-a803-6faccc900f73");
        public static Guid SampleBeamWeight_mv = new Guid(" d91fd566-3d50-46fd-8ba3-e484307ca719");
        public static Guid ReferenceBeamGain_mg_mv = new Guid(" 6fe587d7-cc13-4d99-92d6-ff580d4cff21");
        public static Guid ReferenceBeamWeight200_mv = new Guid(" 664c25c6-bdf7-471d-9615-aae9ba598751");
        public static Guid ReferenceBeamWeight_mv = new Guid(" 9cd1eb13-c18a-413a-a835-6da9dedce29d");
        public static Guid StabilityVerificationResult = new Guid(" {8CFAA42E-A266-418D-B958-D75B88CA1528}");
        /// <summary>
        /// The six TGAMagnet keys use the braced lowercase form. They are ordinary Guids and
        /// compare equal only to the same 16 bytes, whatever the text form.
        /// </summary>
        public static Guid TGAMagnetSlopeBaseline = new Guid(" {0ba2fad2-af35-40ce-a9d1-239f5329ddfc}");
        public static Guid TGAMagnetSlopeWeighted = new Guid(" {b31b9a51-d576-497d-bff0-25b00524cd38}");
        public static Guid TGAMagnetAverageBaseline = new Guid(" {66a23544-11b0-4237-a831-86e909132216}");
        public static Guid TGAMagnetAverageWeighted = new Guid(" {2029b74e-f257-4e42-8c4f-2e0942bf3182}");
        public static Guid TGAMagnetTemperatureFactor = new Guid(" {4371a57d-aac7-4034-bee4-05b769a2c9ff}");
        public static Guid TGAMagnetTemperatureADCOffset = new Guid(" {2473d570-8c2c-4bbe-9a07-b2c6a8102254}");
        public static Guid IsDualSampleMode = new Guid(" 15b5d2b3-5166-41b6-a198-c59c1d1fc2b3");
        public static Guid MultiSampleFileSensorLocation = new Guid(" 52a89901-ee0f-46e1-a819-73371e51846a");
        /// <summary>
        /// From here on many names are all lowercase. C# identifiers are case-sensitive, so
        /// samplingrate and DefaultSamplingRate are different fields with different values. In the
        /// same way, selectedheatflow, SelectHeatFlow and mdscselectheatflow are three separate
        /// keys.
        /// </summary>
        public static Guid experimentprocedure = new Guid(" 354c57b2-219c-4872-a143-4b25361865e2");
        public static Guid procedurename = new Guid(" 5d70cc2e-a781-4dc0-9a95-19816d2bd63b");
        public static Guid transducerversion = new Guid(" fd1969ae-3b8e-4acc-8b52-7089c278b310");
        public static Guid filepath = new Guid(" 4e95b8b4-6bbe-4ef3-bfde-08cc3dbf8b34");
        public static Guid description = new Guid(" cbd6e0fe-5ec0-4127-ae3c-125b3c268257");
        public static Guid comments = new Guid(" c6e7cb0c-33b3-4546-8094-45870d11b91f");
        public static Guid samplename = new Guid(" ff02c24c-8e9b-4cc1-99e8-6170ef1a816f");
        /// <summary>
        /// The pan and meter keys in this run come as low and high pairs for gain readings and
        /// meter offsets. Each side of a pair has its own key and must be looked up separately.
        /// </summary>
        public static Guid EmptyPanNumber = new Guid(" 9555aa97-f1eb-4be0-99e9-7630ffb95b02");
        public static Guid EmptyPanWeight = new Guid(" edc91219-38ec-47ea-b6f5-055ebdacfee9");
        public static Guid lowreferenceweightpannumber = new Guid(" a3eae145-2861-4900-bba2-5f13e5520391");
        /// <summary>
        /// referenceweight is not ReferenceWeight_mg. Their values are 167f6e63-... and
        /// c3160f79-..., so a value stored under one is not found under the other.
        /// </summary>
        public static Guid referenceweight = new Guid(" 167f6e63-c4cd-45f0-90ea-957eb2ffab84");
        public static Guid highreferenceweightpannumber = new Guid(" 604ce43a-6536-463a-9509-efa7aa4a656e");
        public static Guid lowgainmeterreading = new Guid(" 0798f85c-8557-4cec-8de7-fc354c9ceb4a");
        public static Guid highgainmeterreading = new Guid(" 5dc64f13-4da8-4a61-bb89-0a7855df2509");
        public static Guid lowmeteroffset = new Guid(" 2a963e8d-696d-4c70-8af3-41c6ad426315");
        public static Guid highmeteroffset = new Guid(" 5798973d-d9e8-4f94-aed5-7afbebfc9050");
        /// <summary>
        /// The name is used exactly as declared. Like its neighbours, it holds only a key.
        /// </summary>
        public static Guid calexperimentsettitlecurie = new Guid(" 8aa5d934-05e3-460e-a9be-6e012a6695e4");
        public static Guid referencepaninfo = new Guid(" d776a56e-c3db-4db3-aa9d-5609e58c6765");
        public static Guid senablepanmass = new Guid(" b95c5a48-0cdf-4348-b9cd-50412c2a4adb");
        public static Guid spreweigh = new Guid(" 8d6b3dd2-3423-47a0-9a06-9e1453c7d216");
        public static Guid ttemplatename = new Guid(" 9535cec3-cdff-4108-8715-f2e26db021a5");
        public static Guid tname = new Guid(" 30df5920-8867-41fc-a49d-3561ff835b5b");
        public static Guid endoftestdelay = new Guid(" 45369195-9cab-4e42-bc7b-eb6cdaf7e00c");
        public static Guid projectname = new Guid(" e79c0d27-0453-4c0c-8179-a3506d68464e");
        public static Guid scomments = new Guid(" 2888b8d6-38b8-4623-81f7-1172a3a82641");
        public static Guid tinstrumentmode = new Guid(" 4f666215-a970-4c89-bc54-02fe2b2a08e0");
        public static Guid enableaircool = new Guid(" 4191c85b-75da-4cc6-b2e7-818bf01667f8");
        /// <summary>
        /// The unload and load temperature keys come as max and min pairs, each with its own enable
        /// flag key. Those four pairs of settings need eight separate lookups, and the class does
        /// not relate them.
        /// </summary>
        public static Guid unloadmaxtemperature = new Guid(" 27b10626-bb05-4935-bd57-ea52f4070806");
        public static Guid unloadmintemperature = new Guid(" 7068e7e4-7930-4776-afde-57064441c505");
        public static Guid ttenableunloadtemp = new Guid(" f8fb7342-50a6-4483-a7a5-b1f257a80c69");
        public static Guid ttunloadtowaste = new Guid(" b4b9aa26-7ad4-4658-8fcb-3579954578f2");
        public static Guid loadmaxtemperature = new Guid(" 919fb609-f426-49b3-9b6b-4d5ad4331e89");
        public static Guid loadmintemperature = new Guid(" 9e184c81-3951-4ffd-932d-f475c4a46dcc");
        public static Guid etenableloadtemp = new Guid(" f243cdba-9cc8-43aa-9d9a-61586c35cc63");
        public static Guid etwaitforstability = new Guid(" bcb17c77-dad6-433e-9883-98eb7338c8b2");
        public static Guid skipweightstabilization = new Guid(" 204f30e2-f50e-4c11-9824-2a857af42fb1");
        public static Guid temperaturecalguid = new Guid(" 5e3a7c17-d6cd-4c22-912a-b54f9d0285cb");
        /// <summary>
        /// These keys are distinct from the capitalised ones declared earlier that have similar
        /// meanings. Each name maps to exactly one literal in this class.
        /// </summary>
        public static Guid preferences = new Guid(" fca7fdab-d9fa-4851-a7d2-ef99b22084be");
        public static Guid samplingrate = new Guid(" 9a72e0a9-c62d-4dab-93dd-6be162d37b3f");
        public static Guid event1state = new Guid(" 4ee4b4aa-29b1-4c28-a40a-010b6f011433");
        public static Guid event2state = new Guid(" 632723ed-d7d4-46f3-a470-eddeef891f42");
        public static Guid usermode = new Guid(" 3bfea5bd-cc68-4c69-a687-21ace60e9095");
        public static Guid datamode = new Guid(" 676ad3db-ab7a-4365-b046-65eaf5d73a8c");
        public static Guid datamodeparam = new Guid(" 7fb88ce4-80b8-4ae6-a6ed-27a83c6e048e");
        public static Guid gdmtype = new Guid(" cf656659-ef2b-4b60-a131-9ebe1314088f");
        /// <summary>
        /// gas3type and gas4type stand next to GasType1Id and GasType2Id declared further up.
        /// gas2type, declared below, has a different value from GasType2Id (6e27c46e-... against
        /// c9467752-...).
        /// </summary>
        public static Guid gas3type = new Guid(" 99fc7225-362f-405d-acc4-6fbbd60f6d4d");
        public static Guid gas4type = new Guid(" 116ecb44-78b0-4099-a5c9-d3cb65fa6b9b");
        public static Guid selectedgaschannel = new Guid(" 92c3538a-d726-4d84-ace3-4deca776ed8c");
        public static Guid gasselectorflowchannel3 = new Guid(" 4efefb03-d191-4f0c-b291-4704fed37994");
        public static Guid stoponflowerror = new Guid(" 2cb4ef92-3c94-47a8-be9a-fb2d7c14a8b6");
        public static Guid haltonerror = new Guid(" 915ead30-1a0e-48f2-b974-9e48db1285c8");
        public static Guid samplesequencingenable = new Guid(" 553faa73-a216-4d0e-bb3a-b594d2f2d34a");
        public static Guid autounloadpanssequenceend = new Guid(" 3df49e0b-4473-460a-8d71-d74b918db198");
        /// <summary>
        /// Serial-number keys appear in more than one naming style in this class, such as
        /// CellSerialNumber and balanceserialnumber. Each has its own value, and the style of the
        /// name has no effect on matching.
        /// </summary>
        public static Guid balanceserialnumber = new Guid(" fd811cbf-1c2f-4b26-a62f-0704632b5af4");
        public static Guid thermocoupleserialnumber = new Guid(" 99b24cb3-62f9-46cc-bd0c-f340a149db4f");
        public static Guid weightcalpannumber1 = new Guid(" d27a03d2-1671-4aae-8520-e24f2573af8a");
        public static Guid weightcalpannumber2 = new Guid(" df0e0c40-a4d5-4c3c-bbce-10ed6148d08d");
        public static Guid weightdifferential = new Guid(" 86db284a-3819-4ea2-ac49-28abe340b6d2");
        public static Guid pandiffratio = new Guid(" a7c55c94-ce6e-4d63-a4e0-d68ba96dda11");
        public static Guid weightcalverify = new Guid(" 1bd99b55-a13d-4340-a6e4-e4696432c09c");
        public static Guid configuration = new Guid(" 5fbc0e5b-ce6d-4a19-9bb2-7cec244a1b5a");
        public static Guid weightcalibration = new Guid(" f0da522f-8b45-4833-b43e-53dfb0d932cd");
        /// <summary>
        /// Each of these fields holds the key for an instrument entry, not the entry itself. The
        /// address, port or build number that a caller keeps under such a key is stored elsewhere.
        /// </summary>
        public static Guid guiversionnumber = new Guid(" f60ccb6d-c5a3-44a6-a5d5-38a2646a7579");
        public static Guid instrumentlocale = new Guid(" dcf05549-2392-4c82-bf62-b5db4bc3e93d");
        public static Guid instrumentipaddress = new Guid(" 7515e716-435f-4a8d-8da9-6f95a43c3635");
        public static Guid instrumentxmlrpcport = new Guid(" 72104892-988e-47e4-9fe5-698450a00d8e");
        public static Guid controllerbuildnumber = new Guid(" 396a3279-21af-4f5e-88df-0cbc683cb00f");
        public static Guid integritymode = new Guid(" d10523ba-4a1c-4571-a8bb-22ce9b5faddf");
        public static Guid instrumentid = new Guid(" 6479a4ca-9163-4fd7-b479-f60458c6fdd8");
        public static Guid accessorybits = new Guid(" 67117bd7-0558-4e99-ab94-f0c0daf62cec");
        public static Guid selectedheatflow = new Guid(" 47f9c9ce-be71-45a9-b82c-62ca713c0032");
        public static Guid mdscselectheatflow = new Guid(" 91e3adb9-02bd-4b9b-b5eb-f363d5cec50c");
        public static Guid exothermdirection = new Guid(" 135aabc7-8259-4062-8a65-f0e59ae7f736");
        public static Guid ttaircooltime = new Guid(" 27964e94-c97c-4a57-886f-390a5bba81fa");
        public static Guid leavecooleronbetweenruns = new Guid(" b0e45ecd-7d44-4404-a9da-0948403a2dd3");
        public static Guid leavecooleronendofsequence = new Guid(" 507be05f-5f8d-4dac-b148-ba1d31b3e8b6");
        public static Guid ttfillcooler = new Guid(" e9f9fc23-3fd9-4af0-aa69-3f15d3e79d10");
        public static Guid autofillcooler = new Guid(" 699254a2-f2d6-4fce-9a95-74d619296020");
        public static Guid autofillpercent = new Guid(" 2822cb16-309b-4223-8b5e-207372fee09e");
        public static Guid autofillduringruns = new Guid(" 1ad98c40-a4c7-4d42-b303-116c1d431cc3");
        public static Guid gas2type = new Guid(" 6e27c46e-f348-4d9c-8a9e-8e33cddf8c02");
        public static Guid secondarypurge = new Guid(" 0bc2c799-92d0-4c40-a7df-e7982ac9698b");
        public static Guid secondarypurgeenabled = new Guid(" d4d5cc89-1942-4c57-9e8f-eb0954523cfd");
        /// <summary>
        /// These version and bootloader keys are only Guids. Nothing in the class records or
        /// compares any software version.
        /// </summary>
        public static Guid versions = new Guid(" 26304287-c3ab-4f0e-a576-825ee113481b");
        public static Guid commoniddversion = new Guid(" b95577fd-be19-4b52-856d-e48fbaa52e16");
        public static Guid cortexversion = new Guid(" 065d2bd7-94a0-45b1-a9b7-23221a11c27e");
        public static Guid driver = new Guid(" be8b9d11-76fb-482d-a5da-ff1ce031ab25");
        public static Guid gdmversion = new Guid(" e937bce5-ad4c-489f-9686-3a02285c2dca");
        public static Guid fepversion = new Guid(" 1123fa15-891d-4c5c-b9e1-6a9d241a76f5");
        public static Guid pcuversion = new Guid(" a9fdb16c-6007-4971-8cbe-3caf0a97c5ff");
        public static Guid fepbootloader = new Guid(" c63b061d-77c4-4902-a525-0f518737de0f");
        public static Guid autoversion = new Guid(" e0a7bf79-786c-4a35-ad15-7a4f80c83e78");
        public static Guid autosamplerbootloader = new Guid(" 6fe7fb3d-a750-41bf-a82a-e1a480c78702");
        /// <summary>
        /// The bias keys here and the slope and offset keys after them are separate from the DeltaT
        /// calibration keys above, such as DeltaTCalSlope. Their values differ, so each name must
        /// be read on its own.
        /// </summary>
        public static Guid ecal = new Guid(" 8944df32-a74f-4a21-a6f6-0341adf522ac");
        public static Guid t0bias = new Guid(" d89ce47e-ae6f-4078-9b02-668472acddb0");
        public static Guid heaterbias = new Guid(" cd6e4bca-861a-4131-bc89-b51ce80a6f28");
        public static Guid flangebias = new Guid(" 4e0e25b0-6f54-4f94-9c48-d187624940ca");
        public static Guid deltatbias = new Guid(" ea8986e5-651a-40f4-be41-6003a8608d93");
        public static Guid deltatslope = new Guid(" 4ffff072-0a34-4f7f-85e0-029c3fc3d93a");
        public static Guid deltat0bias = new Guid(" 93ae04fe-e7e8-4421-ac37-0ff9f49e4c28");
        public static Guid deltat0slope = new Guid(" 47a16f6f-d737-4928-a16d-176c74a912fc");
        public static Guid pressurebias = new Guid(" 415f8817-7817-4752-9645-71db1e115c14");
        public static Guid t1calibration = new Guid(" 692c9be7-f87e-4e28-a4a8-94803ca84cae");
        public static Guid t1caldate = new Guid(" 9b1591c6-45d0-469f-bc82-d6511672147e");
        /// <summary>
        /// slope and offset are generic names, but each is one specific key. They do not match
        /// StageSlope, StageOffset or any other slope or offset key in this class.
        /// </summary>
        public static Guid slope = new Guid(" 41925bf8-e4e8-4f62-b694-51bf645a9003");
        public static Guid offset = new Guid(" e1a8d349-bd09-48f2-8d2d-e8b23bac30cf");
        public static Guid initialtemperature = new Guid(" 3c284e03-39f6-49ed-adb0-52bc667cfdd1");
        /// <summary>
        /// This field is named guid, in lowercase. Because C# is case-sensitive, it does not clash
        /// with the Guid type used in every declaration here.
        /// </summary>
        public static Guid guid = new Guid(" 7d4f58c6-63a0-4eac-9f4f-a01bdb32073c");
        public static Guid tzerocalibration = new Guid(" de77e4e5-6aa8-46be-88de-cec769a431af");
        public static Guid tzerocalguid = new Guid(" 254c25f6-053a-4cda-b3f2-40d94a95a98c");
        public static Guid tzerocaldate = new Guid(" f836f7d4-d0dc-47e6-9662-362ca0ab919e");
        public static Guid deltatoffset = new Guid(" c6d3b8eb-1c3a-416f-8277-1c63175afe23");
        public static Guid deltat0offset = new Guid(" d376e46e-333e-4b52-a85b-c3cf8c3e13e6");
        public static Guid tempcalibration = new Guid(" 57aaf463-6af7-4c39-a6ef-629dcb6ee930");
        /// <summary>
        /// measured and known are two separate keys. A caller that stores a pair of values under
        /// them has to read both keys to rebuild the pair.
        /// </summary>
        public static Guid measured = new Guid(" 89006a8f-3521-454d-abc0-59bdc5d3b239");
        public static Guid known = new Guid(" 6500583f-bc13-4de0-ada5-bfeb8b7e6230");
        public static Guid cellconstantcalibration = new Guid(" 7f0415fc-9a6b-4194-9072-bd9cc7ec5606");
        public static Guid t4pkcell = new Guid(" 9c84ce78-a5f6-45e5-b43c-b9f8202086bf");
        public static Guid directcpcalibration = new Guid(" 9231fffe-b6a7-4330-8b15-690a87963f05");
        public static Guid notapplied = new Guid(" 94a7b825-ff46-403c-9262-acb236ba3027");
        public static Guid revcpcalibration = new Guid(" eb532b16-1dc6-4d63-840d-b06c29d623be");
        public static Guid heatcapacitycalguid = new Guid(" ca349c89-69a4-4e3d-bb37-88e19886d59f");
        public static Guid cellconstantcalguid = new Guid(" 59d02643-4154-40ab-b11f-7d66df922bc8");
        /// <summary>
        /// More bootloader and library version keys follow. They are independent of the ones in the
        /// earlier versions run.
        /// </summary>
        public static Guid bootscriptversion = new Guid(" c0230a7e-2583-46e1-93ff-14b71b4bbfb0");
        public static Guid usbserverlibversion = new Guid(" 778db3fd-b515-4062-acbe-cfd2394d7725");
        public static Guid cabinetserialnumber = new Guid(" 3b6c8d83-9456-412d-bb1c-d35a8c5f0940");
        public static Guid blendgdmversion = new Guid(" 386d4f68-68e0-4198-9003-680fd2db1867");
        public static Guid blendinggdmbootloader = new Guid(" ce4d74fd-0ebf-4b06-aeed-f279b87ed1fd");
        public static Guid lowreferenceweight = new Guid(" 77fad591-2fc8-432c-8fb3-b59440835008");
        public static Guid highreferenceweight = new Guid(" c5c30c03-f784-4904-91ca-14c19a1c8328");
        public static Guid aircooluntiltemperatureisbelow = new Guid(" 10d86198-2abd-4c61-971f-09cdbbc77347");
        public static Guid samplemode = new Guid(" cbed76eb-fadc-46d1-8376-8fad14e0b226");
        public static Guid samplingmode = new Guid(" a2f5d387-b704-44ee-8409-9df24a864b41");
        public static Guid transducerbootloader = new Guid(" 0dd42147-343f-4377-b971-3aadf2df7cb4");
        public static Guid pcubootloader = new Guid(" 062a3bbc-65c7-49ba-bb85-0bb6283d9db5");
        public static Guid heatflowcalibration = new Guid(" c318367f-fd0e-4bd9-8f5a-b885d4e48bfc");
        public static Guid dualweight = new Guid(" 75c76634-87e7-4516-a49c-20be935365fe");
        public static Guid dualdeltat = new Guid(" b6bf80f3-73fe-476f-adff-99a3c121c93a");
        public static Guid deltatcalibration = new Guid(" 462c35bb-734a-481b-9dc1-4546b110e186");
        /// <summary>
        /// The keys for samples B and C are declared out of order. B has its pan mass, pan number
        /// and size together, C's size comes after two unrelated keys, and BName and CName close
        /// the run. Order does not affect any value.
        /// </summary>
        public static Guid ThermalSampleBPanMass = new Guid(" a50f9f7d-88c0-4e03-a209-d774e07203c8");
        public static Guid ThermalSampleBPanNumber = new Guid(" 9b24978d-ce37-4c42-97a1-969bd0b04889");
        public static Guid ThermalSampleBSize = new Guid(" 214448f6-ca62-41eb-bfa7-1b00541f56aa");
        public static Guid ThermalSampleCPanMass = new Guid(" 911ffcf6-b029-423e-9141-9556c8398a88");
        public static Guid ThermalSampleCPanNumber = new Guid(" 342a3bea-d78d-4ac2-9a5b-f000f1d2dafd");
        public static Guid MultiSampleLocationEnum = new Guid(" f1f7aaab-8f94-4123-baa1-4ed46d195893");
        public static Guid AssociatedZone = new Guid(" 54c863bb-a94b-4df1-a4d2-8a99d1686995");
        public static Guid ThermalSampleCSize = new Guid(" ae03fc5c-6076-42c6-bbf7-62235a91dcf4");
        public static Guid BName = new Guid(" ec33c316-033a-4f7f-89e7-9d9dbc10bf16");
        public static Guid CName = new Guid(" c512b3dd-88b0-4204-b295-157889d19912");

        /// <summary>
        /// These two keys use the uppercase braced form. They parse to ordinary Guid values like
        /// the hyphenated literals around them.
        /// </summary>
        public static Guid RuboTGABuoyancyCorrectedWeightCalculated = new Guid(" {F5E8129F-05AE-42EF-A49C-52095C11D9C4}");
        public static Guid RuboTGABuoyancyCorrectedWeightSecondaryCorrectionPerformed = new Guid(" {439C6DD3-1695-4C9F-9D7A-9EF917586C73}");

        /// <summary>
        /// Only A, B and C have UseSample keys. Code that loops over sample letters must stop at C,
        /// or it will need keys that are not declared here.
        /// </summary>
        public static Guid UseSampleA = new Guid(" 3c4551bc-27be-47a2-855f-d13101e430b1");
        public static Guid UseSampleB = new Guid(" 57abfeae-ca0b-42d0-8f4f-89cb02506efc");
        public static Guid UseSampleC = new Guid(" 51302570-840c-4b72-8d69-2968b9ee08f7");
        /// <summary>
        /// Many keys after this one come in User and Instrument forms, such as initial length,
        /// Poisson ratio, and geometry, stress and strain factors. Each form has its own value, so
        /// reading the User key never returns what was stored under the Instrument key.
        /// </summary>
        public static Guid UserInitialLengthMeters = new Guid(" 1709c28c-a94e-4c1f-b522-c56cc756e85c");
        public static Guid ProbeType = new Guid(" 8e7f3792-5f7f-41e5-95ff-51a6cb117125");
        public static Guid SampleShape = new Guid(" 006dfdba-3070-4236-a6b8-18b6a311a499");
        /// <summary>
        /// The three sample size keys and their three User counterparts below are six distinct
        /// keys, each numbered 1 to 3.
        /// </summary>
        public static Guid SampleSize1mm = new Guid(" 150643c5-ca2b-4cbc-9f7f-a9e91fac2057");
        public static Guid SampleSize2mm = new Guid(" e818b977-6e76-4b17-bc6f-f7646bc5cfcd");
        public static Guid SampleSize3mm = new Guid(" 7c9583c7-6be3-4000-acc1-1f21bdfbb82c");
        public static Guid UserSampleSize1mm = new Guid(" 42395b50-3989-4954-8cbc-8903da4b91c9");
        public static Guid UserSampleSize2mm = new Guid(" 71292583-382b-4ad7-a07f-21dc8dd7441f");
        public static Guid UserSampleSize3mm = new Guid(" d60ccf84-93c5-49e7-8c89-0cd5bde48e6e");
        public static Guid SpecialityMode = new Guid(" 7a5db68f-194b-461b-9da9-b31e4f462fb5");
        public static Guid ParameterType = new Guid(" 9aac124f-8b16-45e3-bb1e-228566a3a922");
        public static Guid ParameterValue = new Guid(" d348a9b4-aaca-4a28-b646-edada0b5c1f3");
        public static Guid PostTestTempWindow = new Guid(" 99d34379-a002-491c-8379-980eca8ed63d");
        public static Guid LowerTemperatureValue = new Guid(" a7d64400-a13b-4cef-8a29-89a68ffdae01");
        public static Guid UpperTemperatureValue = new Guid(" 994034d4-9b61-450f-b051-e32b23c19e9f");
        /// <summary>
        /// These flag-like keys are still Guids. Whether a caller stores booleans under them is not
        /// set or checked by this class.
        /// </summary>
        public static Guid OpenFurnace = new Guid(" c29f2158-6c48-40b0-b525-9d4c337fb7c7");
        public static Guid ProbeUp = new Guid(" a8bebe72-9699-44a4-b86e-36cfb94ced98");
        public static Guid CoolerOff = new Guid(" 80cc1817-c0b8-47ef-87ca-20fe8c061bf1");
        public static Guid AutoZero = new Guid(" a0db17fd-3c67-494d-8c66-7897ed47043c");
        public static Guid AirCoolEnable = new Guid(" e09c0d1e-b03f-440b-9ebe-b4eb6d7930fb");
        /// <summary>
        /// PreloadForce and DefaultPreloadForce, declared two keys apart, have different values. A
        /// default and its current value therefore live under separate keys.
        /// </summary>
        public static Guid PreloadForce = new Guid(" e898b295-d5f5-45f5-ac94-36ad67d68fb3");
        public static Guid TrayWeight = new Guid(" 5a741a10-459a-4290-a396-c49f76d45621");
        public static Guid DefaultPreloadForce = new Guid(" 545556c9-c0b3-4da9-8b34-2f505a5bbf0c");
        public static Guid EnhancedMode = new Guid(" 3d9be46a-2486-467a-8b38-7836cbacea35");
        public static Guid FilmFiberOffset = new Guid(" 6ead5a9a-16da-4a48-a05e-58cf356c2840");
        public static Guid ProbeCompliance = new Guid(" 82112a7b-2f31-4605-81ec-1e95c6e53152");
        public static Guid AutoCellConstant = new Guid(" 25ad2a4c-9239-42ba-a27e-6d3693b1fe9b");
        /// <summary>
        /// The O and P coefficient keys form two triples numbered 1 to 3. A caller must fetch each
        /// of the six keys one by one.
        /// </summary>
        public static Guid OCalCoeff1 = new Guid(" 246de0e6-f7d5-47a9-a3d7-5e0fd72407c5");
        public static Guid OCalCoeff2 = new Guid(" 05a4283d-5d69-4569-8d4e-9ee3cbd617e9");
        public static Guid OCalCoeff3 = new Guid(" 1debceba-82d3-4f8c-afd5-0b6522543b72");
        public static Guid PCalCoeff1 = new Guid(" 8c39f964-6ac9-4210-a070-fc9ba7e46120");
        public static Guid PCalCoeff2 = new Guid(" 4a3f452c-b3f9-442b-acca-a8657c1b7633");
        public static Guid PCalCoeff3 = new Guid(" 469fd80c-2419-43f1-8115-2e4869023fff");
        /// <summary>
        /// The stage keys cover a slope, an offset, three lengths numbered 1 to 3 and a scale
        /// factor, six keys in all.
        /// </summary>
        public static Guid StageSlope = new Guid(" 4a5468b7-2b23-44d8-8eb9-96dcb4ec6441");
        public static Guid StageOffset = new Guid(" 9dea7cfe-e049-4a07-9566-b987cfd1f1f4");
        public static Guid StageLength1 = new Guid(" 9dd4c28f-775a-4b68-b209-6fd0525871a0");
        public static Guid StageLength2 = new Guid(" 8b89ce6d-ac1b-4a7f-9c0a-c7d9df0d7293");
        public static Guid StageLength3 = new Guid(" 5d475812-21c9-40ce-9f18-47213b2a1af5");
        public static Guid StageScaleFactor = new Guid(" ec0891ed-f6ec-4748-96ab-684fb5e7b05b");
        /// <summary>
        /// InstrumentCTEConstant and UserCteConstant, declared below, differ in both the case of
        /// their names and their values. Both spellings must be used exactly as declared.
        /// </summary>
        public static Guid InstrumentCTEConstant = new Guid(" 09f2dc68-a5d0-4f87-9ff6-f81d5e03f0d6");
        public static Guid MTTMACTEConstant = new Guid(" e8edc16b-f5d2-4574-bbe7-f3140167a5f8");
        /// <summary>
        /// The force keys come in numbered triples for weight, force and A. These are followed by
        /// low and high slopes, low and high offsets spelled ForceoffseteLow and ForceoffseteHigh,
        /// and an auto cell constant key.
        /// </summary>
        public static Guid ForceWeight1 = new Guid(" aed11240-f514-4f03-aa0e-99be13349958");
        public static Guid ForceWeight2 = new Guid(" 50d6b67c-8a06-4709-b765-8cd3fd53034b");
        public static Guid ForceWeight3 = new Guid(" c07a6db9-1bf8-41af-beb1-6b79e6365942");
        public static Guid ForceForce1 = new Guid(" 5ea6c0f6-171e-4259-96d9-b6387faf3f5f");
        public static Guid ForceForce2 = new Guid(" 02bced4c-d1f0-47ce-8858-043f343b98b6");
        public static Guid ForceForce3 = new Guid(" 9d860ed8-6b57-4bcd-b18d-728f868c150c");
        public static Guid ForceA1 = new Guid(" f2fa2dc9-657e-4d32-8b78-cb174856ed46");
        public static Guid ForceA2 = new Guid(" a5b039b4-e338-40ee-96df-c86048103d85");
        public static Guid ForceA3 = new Guid(" 8e46650e-47e4-4a08-a9de-771759f3110b");
        public static Guid ForceslopeLow = new Guid(" 996e8112-c8c0-49e5-841e-5ac8c359da37");
        public static Guid ForceslopeHigh = new Guid(" 1b9253c7-78fe-4430-b84c-8343ef309900");
        public static Guid ForceoffseteLow = new Guid(" 89d6f72c-4801-4bd4-87ec-853d133b91d1");
        public static Guid ForceoffseteHigh = new Guid(" 372faee3-3790-4c47-924e-f37bf40cff15");
        public static Guid ForceautoCellConstant = new Guid(" 3ff17895-7857-48f1-98f9-dfc36e3033b7");
        /// <summary>
        /// DimensionChangeOffset and UserDimensionChangeOffset follow the same user-and-instrument
        /// split as the factor keys. Their values differ.
        /// </summary>
        public static Guid DimensionChangeOffset = new Guid(" aecaca8c-14d3-49d3-88b4-bf6bcde0965b");
        public static Guid UserDimensionChangeOffset = new Guid(" 825d2431-f46e-4332-bd01-a7e425330281");
        public static Guid DimensionAt25C = new Guid(" abd2a629-1b00-4fd1-8203-9535f14adda2");
        public static Guid InstrumentInitialLengthMeters = new Guid(" 215a0335-404d-438e-b33c-34a484a06c5e");
        public static Guid UserCteConstant = new Guid(" 1fa67b0d-b574-4997-b1ac-719adfac8023");
        public static Guid UserPoissonRatio = new Guid(" d9245da8-73ce-40b6-9e7c-1665005d1570");
        public static Guid InstrumentPoissonRatio = new Guid(" 0b8871a3-2aca-4ebf-9ac0-7b2374858cbf");
        public static Guid InstrumentGeometryFactor = new Guid(" d90d254f-af4d-446f-b6fe-7760f0f13c7e");
        public static Guid InstrumentStressFactor = new Guid(" 022ea0bc-55d9-4266-bc50-97c7ad1d4d41");
        public static Guid InstrumentStrainFactor = new Guid(" 2bb25a9e-4315-4313-b19f-611bd58316bb");
        public static Guid UserGeometryFactor = new Guid(" 98ba8d7c-9d89-4ffd-833c-37e3e2b62546");
        public static Guid UserStressFactor = new Guid(" 9eeded84-30a3-4571-bf6c-f098d71e0d26");
        public static Guid UserStrainFactor = new Guid(" e465d5cb-6e42-46a4-b483-6ce3bde7fba2");
        /// <summary>
        /// These two keys use the lowercase hyphenated form, unlike the uppercase literal that
        /// follows them. Case has no effect on the parsed value.
        /// </summary>
        public static Guid MergedGeneratedZone = new Guid(" d9565f41-b4bc-41b8-aed1-a64969d176b2");
        public static Guid TransformationPerformed = new Guid(" c881469b-0022-42f1-9f15-625cc7272fef");
        /// <summary>
        /// A new key is added by declaring another public static Guid field with its own literal.
        /// No other member of this class refers to the fields, so no list or count here needs to
        /// change.
        /// </summary>
        public static Guid TMAResetAnalysisAdjustment = new Guid(" 2B2679E2-3D0C-4DC6-9CF5-9C5364135248");
    }
}
