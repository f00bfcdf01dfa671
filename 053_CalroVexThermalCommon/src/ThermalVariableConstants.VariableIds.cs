/*
 * Declares a flat table of public static Guid fields on ThermalVariableConstants, each parsed once
 * from a string literal when the class is first touched, so that callers can use a field as a
 * fixed identifier and compare it by value with ==, Equals or as a dictionary key. The class has
 * no methods, and the fields need no call order, because static field initializers run in textual
 * order before any field is first read. The fields are not readonly, so any code can assign a new
 * Guid to one at run time, and from then on every reader in the process sees the new value. The
 * literals mix plain hyphenated strings, braced strings, upper and lower case, and leading
 * padding, but all of them parse to the same 16-byte value type.
 */
using System;

namespace CalroVex.ThermalCommon
{

    public partial class ThermalVariableConstants
    {
        /// <summary>
        /// The literal starts with a space. The Guid(string) constructor trims surrounding
        /// whitespace before parsing, so the field equals the value parsed from the unpadded
        /// 36-character form: 32 hex digits plus four hyphens, grouped 8-4-4-4-12.
        /// </summary>
        public static Guid AirCool = new Guid(" 73719a94-be6a-4b78-b655-3e906d93812a");
        /// <summary>
        /// Guid here and System.Guid on the lines below name the same type through the using
        /// directive, so fields written either way are interchangeable.
        /// </summary>
        public static Guid Auto_BoardTemperature = new Guid(" cc1b8a30-c079-4e57-8e97-db5f7fb14e1f");

        /// <summary>
        /// If any literal in the class failed to parse, the constructor would throw FormatException
        /// during static initialization. The runtime would wrap it in TypeInitializationException,
        /// and every later access to any field of the class would then throw, not only access to
        /// the bad field.
        /// </summary>
        public static Guid AutoSamplerSerialNumber = new System.Guid(" 981eae8c-6025-4736-882b-60fd5cf8855b");
        /// <summary>
        /// A Guid carries no unit, scale or value type. The only link between this value and what
        /// it labels is the field name and the code that uses the field.
        /// </summary>
        public static Guid AverageADC = new System.Guid(" efcf0a63-4c93-4a7f-9b15-d3399f7160ac");

        /// <summary>
        /// Neither the compiler nor the runtime checks that the values here are distinct. If two
        /// fields held the same value, equality tests and dictionary lookups keyed on them could
        /// not tell the two apart.
        /// </summary>
        public static Guid BalanceCurrent = new System.Guid(" 5b3bc91f-45cf-425a-bc70-cd96b7ecda96");
        /// <summary>
        /// The space here sits outside the quotes, inside the parentheses. It is only source layout
        /// and never reaches the constructor, unlike the spaces inside other literals, which the
        /// constructor trims.
        /// </summary>
        public static Guid BalanceFlow = new System.Guid( "60c94927-df3a-4fe5-b67a-2af9efba2d30");

        /// <summary>
        /// The space before the closing parenthesis is layout. The string itself ends at its last
        /// hex digit, and the constructor trims its leading space.
        /// </summary>
        public static Guid MultiSampleFileSensorLocation = new System.Guid(" 52a89901-ee0f-46e1-a819-73371e51846a" );

        /// <summary>
        /// This literal has no padding and parses as written. The result has the same type and
        /// 16-byte width as every other field.
        /// </summary>
        public static Guid TMAProbeType = new System.Guid("8e7f3792-5f7f-41e5-95ff-51a6cb117125");

        /// <summary>
        /// These are static fields and not const, so they cannot be used in attribute arguments, as
        /// default parameter values or as constant patterns. Code that needs a compile-time
        /// constant must keep the string and parse it where it is used.
        /// </summary>
        public static Guid SampleShape = new System.Guid( "006dfdba-3070-4236-a6b8-18b6a311a499");
        /// <summary>
        /// The Primary entries and the Secondary entries below match suffix for suffix: PIDOut,
        /// Temperature, ZoneDterm, ZoneError, ZoneIterm and ZonePterm, six each. Adding a suffix to
        /// one side does not create the other side's counterpart.
        /// </summary>
        public static Guid BalanceHousingPrimaryPIDOut = new System.Guid("e25afc8c-7fd3-462d-8b8e-1d1e9ac7539f");
        public static Guid BalanceHousingPrimaryTemperature = new System.Guid( "37e9e6e3-97d6-489d-9d7b-a268e6ec73ab");
        public static Guid BalanceHousingPrimaryZoneDterm = new System.Guid("cc92f4c7-7103-4606-9675-0c7ba940d0ea");
        public static Guid BalanceHousingPrimaryZoneError = new System.Guid("890b68ea-d85b-4308-ac5c-b90ccf809a67");
        public static Guid BalanceHousingPrimaryZoneIterm = new System.Guid(" 7e2baef8-934d-4ab3-b689-c18cdd05304a");
        public static Guid BalanceHousingPrimaryZonePterm = new System.Guid( "a665d3eb-bb0c-4788-9df8-615ce8fc15fb");
        public static Guid BalanceHousingSecondaryPIDOut = new System.Guid("64ce8127-5d6b-40af-8e66-2fb83855965f");
        public static Guid BalanceHousingSecondaryTemperature = new System.Guid(" 4073de46-9e39-43a1-be46-191dbeed7f07");
        public static Guid BalanceHousingSecondaryZoneDterm = new System.Guid("2f087fa4-0a3a-48c6-8667-ff0951484c56");
        public static Guid BalanceHousingSecondaryZoneError = new System.Guid("ca31ad03-65d4-4fc6-9aef-c41ca785d4ab");
        public static Guid BalanceHousingSecondaryZoneIterm = new System.Guid( "82593106-43e8-4757-bbb2-441af7f2b3b4");
        public static Guid BalanceHousingSecondaryZonePterm = new System.Guid("05852608-6745-4d2e-b303-21eb20b04801");
        /// <summary>
        /// BalanceHousingTemperature has neither Primary nor Secondary in its name. It stands apart
        /// from the two six-member sets above and holds its own value.
        /// </summary>
        public static Guid BalanceHousingTemperature = new System.Guid("9f182a06-7aba-4d59-8db4-cc307fde97af");
        /// <summary>
        /// ThermistorCounts and ThermistorVolts each run from 0 to 3, while
        /// ThermistorFilteredTemperature and ThermistorTemperature stop at 1. The digit is part of
        /// each name, not an index, so no array or loop reaches these fields by number.
        /// </summary>
        public static Guid BalanceHousingThermistorCounts0 = new System.Guid( "3a77b2c7-a76a-454d-b701-1e9a9833047c");
        public static Guid BalanceHousingThermistorCounts1 = new System.Guid("9a44fc7a-b470-4d7c-8e4f-1a560545afdc");
        public static Guid BalanceHousingThermistorCounts2 = new System.Guid("1ab28fca-4bee-446e-89c8-2093e7c8ca23");
        public static Guid BalanceHousingThermistorCounts3 = new System.Guid("088d9cb2-78af-4fdf-9ad3-5b3f09c5f0e0");
        public static Guid BalanceHousingThermistorFilteredTemperature0 = new System.Guid("3fea3b0f-b6d0-4d1a-b773-cfe671a6377e");
        public static Guid BalanceHousingThermistorFilteredTemperature1 = new System.Guid("85139f94-4561-44a7-9214-852cbb4b02a4");
        public static Guid BalanceHousingThermistorTemperature0 = new System.Guid( "dedf29ba-4208-46b0-927d-79debaed4138");
        public static Guid BalanceHousingThermistorTemperature1 = new System.Guid("3a9d1000-89b0-4e07-b4b3-db155323a4e7");
        public static Guid BalanceHousingThermistorVolts0 = new System.Guid("5c505e9a-f52a-447d-9740-ae2c80a39b94");
        public static Guid BalanceHousingThermistorVolts1 = new System.Guid(" 20767df5-fc4c-4753-a5db-1985a09964c3");
        public static Guid BalanceHousingThermistorVolts2 = new System.Guid( "9c85d8a0-b891-4930-b54b-12912fca992f");
        public static Guid BalanceHousingThermistorVolts3 = new System.Guid("7a49ee51-e282-4b78-b274-33e71809c776");
        public static Guid BalancePowerReq = new System.Guid("98379084-7b87-4c1c-bcb0-87cefd7df155");
        /// <summary>
        /// The IdFepSampleTemperature entries form a set of seven suffixes: Adc_Counts, _uV,
        /// Adc_mV, UncalUncorr_C, Uncal_C, _C and Avg_C. The furnace and heater sets below repeat
        /// the same seven suffixes, though Adc_mV and _uV swap places.
        /// </summary>
        public static Guid IdFepSampleTemperatureAdc_Counts = new System.Guid(" fdb9844b-4f51-4604-a669-d30d63883be8");
        public static Guid IdFepSampleTemperature_uV = new System.Guid( "8116e87c-1bc2-4047-9b61-3c94e0b9d40f");
        public static Guid IdFepSampleTemperatureAdc_mV = new System.Guid(" f009da02-4c0f-4be6-9fc3-3b4bbd84e165");
        public static Guid IdFepSampleTemperatureUncalUncorr_C = new System.Guid( "6ac06d5e-78db-43e6-b830-df6b92cab83d");
        public static Guid IdFepSampleTemperatureUncal_C = new System.Guid("412124bd-f315-46d2-a626-5285a797a483");
        public static Guid IdFepSampleTemperature_C = new System.Guid("3954c9c8-c6ba-4306-974e-98ddd428cdd9");
        public static Guid IdFepSampleTemperatureAvg_C = new System.Guid("81e85cec-3d63-4190-b59b-72a888688698");
     
        /// <summary>
        /// Declaration order affects only the order in which the fields are initialized. Moving
        /// these lines changes no value and breaks no reference.
        /// </summary>
        public static Guid IdFepFurnaceTemperatureAdc_Counts = new System.Guid("e181d879-23d7-43ab-94cb-0546ea7ae16c");
        public static Guid IdFepFurnaceTemperatureAdc_mV = new System.Guid(" 86905cf0-4f57-45e0-a220-abc291a9569d");
        public static Guid IdFepFurnaceTemperature_uV = new System.Guid("60d051fd-a37e-49b1-b2b6-941080a8eb35");
        public static Guid IdFepFurnaceTemperatureUncalUncorr_C = new System.Guid(" 52395ddd-17f8-4427-a65e-4650c221f9c2");
        public static Guid IdFepFurnaceTemperatureUncal_C = new System.Guid( "f35a083e-b4c4-4790-90f1-cd14f454418f");
        public static Guid IdFepFurnaceTemperature_C = new System.Guid("0031dcf3-fe3c-4461-9487-c108d39558ca");
        public static Guid IdFepFurnaceTemperatureAvg_C = new System.Guid( "cbd2097e-bacf-49ac-94df-8d9374e948a4");
        
        /// <summary>
        /// The heater set follows the furnace set's order exactly, Adc_Counts through Avg_C. Each
        /// of the seven holds its own value, distinct from its sample and furnace namesakes.
        /// </summary>
        public static Guid IdFepHeaterTemperatureAdc_Counts = new System.Guid(" dc9789aa-78d9-4cc4-b49b-27e77053a00f");
        public static Guid IdFepHeaterTemperatureAdc_mV = new System.Guid( "bdbb979b-542b-4a71-87ca-65552cbf9d3a");
        public static Guid IdFepHeaterTemperature_uV = new System.Guid( "a3635d21-2d60-4ce3-855a-c22944463639");
        public static Guid IdFepHeaterTemperatureUncalUncorr_C = new System.Guid( "71c99b7a-3962-4b67-a966-a7e6aca35483");
        public static Guid IdFepHeaterTemperatureUncal_C = new System.Guid("acb0d2bd-e589-40a1-98f4-351aacd48b7e");
        public static Guid IdFepHeaterTemperature_C = new System.Guid("7a59da6e-c41c-4a07-b34b-8e51cbc764c5");
        public static Guid IdFepHeaterTemperatureAvg_C = new System.Guid( "00807210-7db9-4257-bc7b-92f821ba4498");
        
        /// <summary>
        /// The reference junction set has four members (Adc_Counts, Adc_mV, _uV and _C). It has no
        /// UncalUncorr_C, Uncal_C or Avg_C entry like the three seven-member sets above.
        /// </summary>
        public static Guid IdFepReferenceJunctionAdc_Counts = new System.Guid(" 0fc251ab-8057-4ac2-95c7-ec0a9f7d570b");
        public static Guid IdFepReferenceJunctionAdc_mV = new System.Guid( "78261800-6fbc-4e13-9e6f-161038909ca6");
        public static Guid IdFepReferenceJunction_uV = new System.Guid( "64fe21cb-6314-4461-aa3e-168de4ea98bc");
        public static Guid IdFepReferenceJunction_C = new System.Guid( "ee1e4441-1dac-45a1-bdfb-2de7db930c32");
        /// <summary>
        /// Initial length appears here as Uncal, plain and Avg. IdFepInitialLengthUncorr_um,
        /// declared near the end of the class, is a fourth spelling with its own value, so check
        /// the whole class before adding another.
        /// </summary>
        public static Guid IdFepInitialLengthUncal_um = new System.Guid( "28a277ac-1495-4197-944c-90dbef0ba125");
        public static Guid IdFepInitialLength_um = new System.Guid("eee07af4-d757-46b4-be42-9a3fb7233c40");
        public static Guid IdFepInitialLengthAvg_um = new System.Guid( "04aafda1-7973-46aa-982d-f92da6ad430c");
        public static Guid IdFepLvdtReading_counts = new System.Guid( "601427b3-132c-4ca6-b70f-1467b29bbd37");
        public static Guid IdFepLvdtReading_mv = new System.Guid("06d3962e-8e90-4f83-9f50-1c132c7ff49f");

        /// <summary>
        /// The delta-length entries continue further down: IdFepDeltaLengthUncal_um appears near
        /// the end of the class, and two _without_CTE forms are declared separately. Each of these
        /// holds a value distinct from the four here.
        /// </summary>
        public static Guid IdFepDeltaLengthUncalUncorr_um = new System.Guid(" 3fee2e7a-17d1-4793-95b4-4e26b0680e64");
        public static Guid IdFepDeltaLengthQuartzCorr_um = new System.Guid( "0e65e91e-3f07-47db-b2d0-da76e3aff81c");
        public static Guid IdFepDeltaLength_um = new System.Guid("9f0a4327-3e88-48d2-a6ab-7892e633151f");
        public static Guid IdFepDeltaLengthAvg_um = new System.Guid( "24baae69-b953-4ced-9a65-eb728f2dea17");
        public static Guid IdFepCurrentLength_um = new System.Guid("6dfc7224-bc32-4a88-a3b4-c4912a569f14");
        public static Guid IdFepCurrentLengthAvg_um = new System.Guid( "00bdf11f-2925-408f-bfdc-bd54886c1ab9");
        public static Guid IdFepForceRequested_N = new System.Guid("156b2baf-27cb-460f-b9fa-c79a2bf6c034");
        public static Guid IdFepForceApplied_N = new System.Guid( "183d581f-e803-4035-9e04-f5fd8de76b4f");
        public static Guid IdFepForceAvg_N = new System.Guid( "565647bc-d66d-4d6d-b014-b84db744b062");
        public static Guid IdFepForceDAC_Counts = new System.Guid("4165e6f8-3518-4872-93db-316864c3df1e");
        /// <summary>
        /// N_min and StrainRate lack the IdFep prefix used by the fields around them. The prefix is
        /// naming only, and no code in the class groups fields by it.
        /// </summary>
        public static Guid N_min = new System.Guid("b94b208c-b2ba-42db-8074-4cbe980cc615");
        public static Guid StrainRate = new System.Guid( "947b09ba-f8c0-4a2b-ac8b-fb27d81bc6d5");
        public static Guid IdFepStrainSlope_Percent_Min = new System.Guid("31a71341-2cbd-4418-9f28-c9c5659a252a");
        public static Guid IdFepStainSetPoint_Percent = new System.Guid("752c2193-0e68-4e2a-8b65-ad79ec4441ac");
        /// <summary>
        /// Renaming a field breaks every reference to it at compile time but leaves its value
        /// unchanged, so anything that matches by value is unaffected. Editing the literal does the
        /// reverse: references still compile, but any Guid saved earlier under the old value no
        /// longer compares equal.
        /// </summary>
        public static Guid IdFepStainSetPoint_MPa = new System.Guid("7e118b7e-4287-499a-b50c-f504d46eae8f");
        public static Guid IdFepStress_MPa = new System.Guid( "e30b83f3-3f2a-429c-b6d3-7851146fa239");
        /// <summary>
        /// TMACalculated fields are interleaved with IdFep fields of similar stems, such as
        /// TMACalculatedStress next to IdFepStress_MPa and TMACalculatedStrain next to
        /// IdFepStrain_Percent. Each pair holds two different values, so a lookup by one never
        /// finds an entry stored under the other.
        /// </summary>
        public static Guid TMACalculatedStress = new System.Guid(" ccbbd790-b31a-47f5-84ca-51a0b9c4c998");
        public static Guid IdFepStrain_Percent = new System.Guid( "2a777ce0-9988-47cd-80e4-6ce9002e9b19");
        public static Guid TMACalculatedStrain = new System.Guid( "14d68acb-9aad-4d49-8b41-8a854cbcb2f6");
        public static Guid TMACalculatedFlexuralModulus = new System.Guid(" d74004bd-4f10-4048-8e9f-a4fb6f3111f3");
        public static Guid TMACalculatedDynamicForce = new System.Guid( "a32dfd9f-2ac6-47ca-8c4a-53bfcf3140b8");
        /// <summary>
        /// The storage and loss compliance entries have no IdFep counterpart in this block. The
        /// TMACalculated prefix does not imply that a matching IdFep field exists.
        /// </summary>
        public static Guid TMACalculatedStorageCompliance = new System.Guid("fb8255db-a866-48f0-8866-747c9e93e9b2");
        public static Guid TMACalculatedLossCompliance = new System.Guid( "fdf47a10-3d21-4808-8bb9-a946bb21348d");
        public static Guid TMACalculatedComplexModulus = new System.Guid(" 81e827f3-d3f6-44f3-b8d5-4830b7ff13c3");
        public static Guid TMACalculatedRelativeStress = new System.Guid("7e4d1a65-9509-4cbc-8e5b-c66ee2affd68");
        public static Guid TMACalculatedCreepPercent = new System.Guid("4be029c0-3991-4179-b208-ba11f281ebe0");
        public static Guid IdFepStressSlope_MPa_Min = new System.Guid("4a3344a0-c342-4a3d-bd18-ef4e3d046b03");
        public static Guid IdFepSecantModulus_MPa = new System.Guid( "cec1bd41-72ac-40b9-aff5-a97cb17d0c01");
        public static Guid IdFepTangentModulus_MPa = new System.Guid( "5f3734ba-faa8-4550-8498-5885f3e5b240");
        public static Guid IdFepRelaxationModulus_MPa = new System.Guid( "862a8519-07a4-433d-9369-4eb8306703a6");
        /// <summary>
        /// TMACalculatedRelaxationModulus and IdFepRelaxationModulus_MPa above it are another pair
        /// of similar names with two separate values.
        /// </summary>
        public static Guid TMACalculatedRelaxationModulus = new System.Guid("364704ba-dac4-4efc-893c-6988d1cb2974");
        public static Guid IdFepStiffness_MPa = new System.Guid("9fa6661a-3d7c-4588-80b0-0d84f6570aa7");
        /// <summary>
        /// IdStiffness drops the Fep part and the unit suffix that IdFepStiffness_MPa carries, and
        /// holds a different value. Code must pick the field it means by name.
        /// </summary>
        public static Guid IdStiffness = new System.Guid("2d1b78a0-b90b-472b-9ca7-a873b197b4c8");
        public static Guid IdFepCreepCompliance_1_MPa = new System.Guid( "a0956016-dc51-45a7-8b93-88296d3eacd4");
        /// <summary>
        /// The creep compliance entries repeat the pairing pattern: IdFepCreepCompliance_1_MPa and
        /// TMACalculatedCreepCompliance have two distinct values.
        /// </summary>
        public static Guid TMACalculatedCreepCompliance = new System.Guid("2a8e91cb-01ad-4053-a53d-6557f846ac81");
        public static Guid IdFepRecoveryCompliance_1_MPa = new System.Guid( "8bc2a044-69ac-4345-ba5b-6f9089200e5c");
        public static Guid IdFepStrainRecovery_Percent = new System.Guid( "29a328d5-80c1-4b96-9a4d-7008043bb638");
        public static Guid IdFepPowerRequestedByFEP_W = new System.Guid("ef95318f-7bfa-401a-b367-18d0916d4611");
        /// <summary>
        /// Set point, actual ramp rate and programmed rate are three separate keys. Nothing in the
        /// class relates their values or checks that they are consistent.
        /// </summary>
        public static Guid IdFepSetPointTemperature_C = new System.Guid("4fa93409-0c7a-49b0-a3d7-e156ab24aa42");
        public static Guid IdFepActualRampRate_C_min = new System.Guid(" ad3b2345-f774-41fa-b292-1e14875bcfc7");
        public static Guid IdFepProgrammedRate_C_min = new System.Guid("a20091dd-c1c2-4a4a-8237-fd735354904d");
        public static Guid IdFepModulatedTemperaturePhase_Rad = new System.Guid( "08a69399-7b91-4fec-8fff-07c61b198cda");
        public static Guid IdFepModulatedForcePhase_Rad = new System.Guid("de3b63b6-f995-4625-92a7-74035c25f850");
        /// <summary>
        /// IdFepIsRamping, IdFepIsTempModulating and IdFepIsCooling read like flags. A Guid key
        /// carries no type, though, so nothing here tells a consumer whether the value stored under
        /// it is a bool or a number.
        /// </summary>
        public static Guid IdFepIsRamping = new System.Guid("b7f61e20-0206-4275-ab4d-704a003a7ce4");
        public static Guid IdFepIsTempModulating = new System.Guid("51cffad6-56b7-4d1b-b7b6-9664fa5d200b");
        public static Guid IdFepIsCooling = new System.Guid( "630ea637-fccf-425a-a0d7-f49ebfac4203");
        public static Guid IdFepTempOperatingState = new System.Guid( "ac90578c-bc4f-4289-aa76-f35a6d1b64e4");
        /// <summary>
        /// The coefficient entries (P_Coef, I_Coef, D_Coef) and term entries (P_Term, I_Term,
        /// D_Term) make six keys in two parallel sets. Each holds its own value.
        /// </summary>
        public static Guid IdFepTemperatureP_Coef = new System.Guid( "dcb2dbd8-20de-4753-8ffb-e0e6d1874d1d");
        public static Guid IdFepTemperatureI_Coef = new System.Guid("a8cd1ccd-e105-4f4f-8d0c-d3783d4c57df");
        public static Guid IdFepTemperatureD_Coef = new System.Guid( "09196455-68d8-47f5-9a64-45efdaa007fe");
        public static Guid IdFepTemperatureP_Term = new System.Guid("22bafb13-ffb7-4761-9efc-82e529afc503");
        public static Guid IdFepTemperatureI_Term = new System.Guid( "073b7d1d-459b-4e79-b678-5b998f0c9cc4");
        public static Guid IdFepTemperatureD_Term = new System.Guid( "47f053db-abf4-4b9b-98f6-b56114b99143");
        public static Guid IdSampleGasFlowRate_mLperMin = new System.Guid( "3cc880c8-7c1c-4deb-a0b4-f11935d36afd");
        /// <summary>
        /// The IdFcm entries start a new prefix. Several of their RMS current and voltage names
        /// reappear later without the IdFcm prefix, from PowerSupplyPosCurrentRms onward, and those
        /// later fields hold different values.
        /// </summary>
        public static Guid IdFcmPowerSupplied_W = new System.Guid("c33697dd-9c56-4d6d-8d4c-25404c0331e5");
        public static Guid IdFcmPowerDelivered_W = new System.Guid("5bc538bc-06c6-4035-9ed4-10a7cbfd5f89");
        public static Guid IdFcmLineFrequency_Hz = new System.Guid("e9f65dd8-6dbc-4cd4-b752-206a3268deae");
        public static Guid IdFcmPowerSupplyPosCurrentRms_A = new System.Guid(" 72595448-47e8-41c3-94d6-619cb20d8420");
        public static Guid IdFcmPowerSupplyNegCurrentRms_A = new System.Guid("7002e476-36e8-479b-ae5e-ae15a6d9d390");
        public static Guid IdFcmFurnaceACurrentRms_A = new System.Guid(" afb0fad7-d296-421c-9147-fbb87619467f");
        public static Guid IdFcmFurnaceBCurrentRms_A = new System.Guid(" 189ef627-7e3f-4592-bc97-f71092f35040");
        public static Guid IdFcmPowerSupplyPosVoltageRms_V = new System.Guid("fa2ad357-2b5d-4a4c-9576-b84f02c1c4f3");
        public static Guid IdFcmPowerSupplyNegVoltageRms_V = new System.Guid( "995e1f92-2136-4abc-9e01-02da7421197a");
        public static Guid IdFcmFurnaceAVoltageRms_V = new System.Guid( "31d4c42d-19fe-4943-a6fa-ef048899dca2");
        public static Guid IdFcmFurnaceBVoltageRms_V = new System.Guid( "6e1b4f0f-7125-4d23-ada2-2f188594a312");
        public static Guid IdFcmFurnaceABVoltageRms_V = new System.Guid( "31f31c71-e0d7-48f9-8e8f-12ac3fef3963");
        /// <summary>
        /// Impedance comes as a plain reading and an Avg form here. FurnaceImpedance, declared
        /// further down without the IdFcm prefix, is a third distinct key.
        /// </summary>
        public static Guid IdFcmFurnaceImpedance_Ohms = new System.Guid(" 40d68a58-6f8a-4cf1-a8c2-eea38b06221f");
        public static Guid IdFcmFurnaceImpedanceAvg_Ohms = new System.Guid( "d9b2d453-b8d0-4cb0-aa74-98739bf65007");
        /// <summary>
        /// The IdModulated temperature entries run from the raw value through average,
        /// baseline-subtracted, cosine and sine products to amplitude. Each step has its own key,
        /// and the Filt suffix on the amplitude marks a separate entry rather than a flag.
        /// </summary>
        public static Guid IdModulatedTemperature = new System.Guid( "2dda7672-f83c-4565-95f8-322481342eda");
        public static Guid IdModulatedAverageTemperature = new System.Guid(" f5413009-7610-4f01-99b4-ef2030749925");
        public static Guid IdModulatedBaselineSubtractedTemperature = new System.Guid( "8f7fb85c-5bc9-4539-9ab9-048b9653d2fd");
        public static Guid IdModulatedCosine = new System.Guid( "16a96961-25fc-4dfe-b226-59bbe151015a");
        public static Guid IdModulatedBaselineSubtractedTemperatureCosine = new System.Guid("4c846bde-52d5-4a16-8f36-e67deb7ee3d4");
        public static Guid IdModulatedAverageBaselineSubtractedTemperatureCosine = new System.Guid(" 5573677e-7e7f-4774-bf84-af78ae20e046");
        public static Guid IdModulatedSine = new System.Guid( "589e5c04-2337-4394-bd0e-e4d1db3f9cde");
        public static Guid IdModulatedBaselineSubtractedTemperatureSine = new System.Guid("7afb7352-3f1e-4dec-9c3e-4c62eab8ea1a");
        public static Guid IdModulatedAverageBaselineSubtractedTemperatureSine = new System.Guid( "961eeb97-d5e5-45d9-b38f-a3822585093f");
        public static Guid IdModulatedTemperatureAmplitude = new System.Guid( "a0c268b7-21e9-4a04-9090-d37912747699");
        public static Guid IdModulatedTemperatureAmplitudeFilt = new System.Guid(" 1e18aa64-9c9d-44ef-bb54-e54ef3439121");
        /// <summary>
        /// IdFepForceRequestedModulated_N has a _corrected variant declared much later in the
        /// class. The two values differ.
        /// </summary>
        public static Guid IdFepForceRequestedModulated_N = new System.Guid(" 2b2e4b12-c99e-4bf2-8cb7-3eb6d6aeb9b6");
        public static Guid IdFepLvdtReading_um = new System.Guid( "b734a385-03c6-4c3a-b519-0b68c36ca9ec");
        public static Guid IdFepLvdtMeasurePosition_um = new System.Guid(" e31d45a2-529a-48b2-9255-19bb6c09648b");
        public static Guid IdFepComplianceCorrection_um = new System.Guid( "2bfbc8cc-a0fb-4bb7-a571-5f58c97f581c");
        public static Guid IdFepQuartzCorrection_um = new System.Guid( "ac6d670d-fc42-4dda-8cb2-f85698a24693");
        public static Guid IdFepDeltaLOverLo = new System.Guid("9cf32f6b-90fd-44f9-a013-ff2d753ec942");
        /// <summary>
        /// This literal has two leading spaces. Trimming removes any amount of leading whitespace,
        /// so the number of spaces never changes the parsed value.
        /// </summary>
        public static Guid IdFcmFanSpeed_Counts = new System.Guid( "  a6664626-d20a-47d9-9399-10c6c1317c97");
        public static Guid IdFcmFanSpeed_RPM = new System.Guid( "b33e047e-e154-4b4a-b3f4-eae816b59cec");
        /// <summary>
        /// IdLength_um, IdModulatedLength_um and IdDimensionChange_um begin a run of length-related
        /// keys. IdDimensionChange_Percent, declared near the end of the class, is a separate
        /// percent form.
        /// </summary>
        public static Guid IdLength_um = new System.Guid( "9b4188a7-1d24-4b9c-a218-00e5ba1d4f65");
        public static Guid IdModulatedLength_um = new System.Guid("86a43e2e-fcbc-4473-af0e-eeeb775d815c");
        public static Guid IdDimensionChange_um = new System.Guid( "c31ef64e-5392-48ac-bd3a-def9669b689a");
        /// <summary>
        /// The Calculated and Normalized names carry no Id prefix but follow the same parse rules
        /// as their neighbours. They form three-member sets (Id, Calculated, Normalized) here and
        /// again at the reversible and non-reversible entries below.
        /// </summary>
        public static Guid CalculatedDimensionChange = new System.Guid("82daa47e-c096-4520-8930-21e3000e7e00");
        public static Guid NormalizedDimensionChange = new System.Guid( "0a40f321-6c8f-46df-a731-861ef2cf5b27");
        /// <summary>
        /// IdFepDeltaLengthAvg_um_without_CTE keeps underscores inside its name. Its companion
        /// IdFepDeltaLength_um_without_CTE is declared much later, and the two hold different
        /// values.
        /// </summary>
        public static Guid IdFepDeltaLengthAvg_um_without_CTE = new System.Guid(" b3e3085f-af98-411d-a39a-4609b4b7fc9e");
        /// <summary>
        /// The Uncalibrated forms of the calculated and normalized dimension change are separate
        /// keys from the two entries just above, not flags on them.
        /// </summary>
        public static Guid CalculatedDimensionChangeUncalibrated = new System.Guid(" 001bb40e-3183-4692-89e1-1acd56f2be3e");
        public static Guid NormalizedDimensionChangeUncalibrated = new System.Guid( "c526f610-b6a5-4a84-9f79-6b2a47c6f8d0");
        /// <summary>
        /// The modulated dimension change set follows the same Id, Calculated and Normalized
        /// pattern as the reversible and non-reversible sets after it, three sets of three.
        /// </summary>
        public static Guid IdModulatedDimensionChange_um = new System.Guid(" fc2d5090-d26b-4ab1-b1e2-6192ca873e26");
        public static Guid CalculatedModulatedDimensionChange = new System.Guid("05b5bfae-0eb6-4ed8-b89b-fb7709473b75");
        public static Guid NormalizedModulatedDimensionChange = new System.Guid( "648e1222-aa4c-4f24-85d6-25a54df267c3");
        public static Guid IdMTMAModulatedReversibleDimensionChange = new System.Guid( "b4af52ba-c2d0-4b9e-a49f-be44aeca2603");
        public static Guid CalculatedModulatedRevDimensionChange = new System.Guid(" 65c694d5-a34f-4d2d-b933-ade695fbb348");
        public static Guid NormalizedReversingModulatedDimensionChange = new System.Guid("ee9919c0-b745-4be5-87c5-b07cca2a73d8");
        public static Guid IdMTMAModulatedNonReversibleDimensionChange = new System.Guid(" 2c1e7860-0f18-4537-a648-141902b1219b");
        public static Guid CalculatedNonRevDimensionChange = new System.Guid( "9fc28266-7ce7-43be-918d-4ad5eea1870e");
        public static Guid NormalizedNonRevDimensionChange = new System.Guid( "4d059260-f344-46d1-ac3d-80b811332c0a");
        public static Guid MicroMeterPerMin = new System.Guid( "13252416-197a-4616-a4f3-93c323bae8cb");
        /// <summary>
        /// The length averages come as Avg and AvgAvg. The force entries below use the same Avg and
        /// AvgAvg suffixes, each with its own value.
        /// </summary>
        public static Guid IdModulatedLengthAvg_um = new System.Guid(" 93a52b30-f2db-4a50-9069-5a3e432902aa");
        public static Guid IdModulatedLengthAvgAvg_um = new System.Guid("09e02d42-3caf-4e12-962e-7284b61651cb");
        public static Guid IdDimensionChangeAvg_um = new System.Guid( "4f8cd0db-f871-4687-864d-ac71ef4038be");
        public static Guid IdDimensionChangeAvgAvg_um = new System.Guid( "cbc9f44c-07e5-411a-893e-51e579dc79b2");
        /// <summary>
        /// IdDTMACosine and IdDTMASine are distinct from IdModulatedCosine and IdModulatedSine
        /// above. A similar stem does not mean a shared value.
        /// </summary>
        public static Guid IdDTMACosine = new System.Guid("7c6d8cce-55d9-4bb3-b26f-1469dd015f03");
        public static Guid IdDTMASine = new System.Guid( "344c258e-4900-4476-b9e4-abbd4a96eed3");
        /// <summary>
        /// The force set (Avg, AvgAvg, BaselineSubtracted, Cosine, Sine, Amplitude, AmplitudeFilt,
        /// Phase and PhaseFilt) mirrors the length set that follows it and the length averages
        /// above. Adding a suffix to one set does not add it to the other.
        /// </summary>
        public static Guid IdModulatedForceAvg = new System.Guid(" 989c0692-a394-4b11-aa4d-a126cd821b21");
        public static Guid IdModulatedForceAvgAvg = new System.Guid( "e8d3378f-9bfd-48dc-9521-0ae47257823e");
        public static Guid IdModulatedForceBaselineSubtracted = new System.Guid("1cd19100-c3c9-4c91-a00e-b49aa18c5541");
        public static Guid IdModulatedForceBaselineSubtractedCosine = new System.Guid(" 60fdc057-47ac-4092-84b6-5ed818c4b362");
        public static Guid IdModulatedForceBaselineSubtractedSine = new System.Guid("44db2f21-5f07-43db-b5fc-e23e9fc9f5d6");
        public static Guid IdModulatedForceAmplitude = new System.Guid( "3b371d83-3b62-4012-bca0-cc0685b0ff64");
        /// <summary>
        /// This literal also has two leading spaces, which trimming removes.
        /// </summary>
        public static Guid IdModulatedForceAmplitudeFilt = new System.Guid( "  048dc3e6-b65f-458a-8882-487b80cef4aa");
        public static Guid IdModulatedForcePhase = new System.Guid( "3b97fef9-a8bb-4f23-a933-8f23ceb01a7e");
        public static Guid IdModulatedForcePhaseFilt = new System.Guid( "a31b8b7f-84cf-4dc0-b057-ec8583696ace");
        public static Guid IdModulatedLengthBaselineSubtracted = new System.Guid( "cba7cd3b-b5f1-472d-a194-2d7d7cfc1248");
        public static Guid IdModulatedLengthBaselineSubtractedCosine = new System.Guid("5e75bda6-d1f4-4eb0-aff1-6e76eaa5b51b");
        public static Guid IdModulatedLengthBaselineSubtractedSine = new System.Guid("584f2015-56a9-4a35-957d-0364f01457f8");
        public static Guid IdModulatedLengthAmplitude = new System.Guid( "a402bdbc-9978-4e77-941e-5e868d63368e");
        public static Guid IdModulatedLengthAmplitudeFilt = new System.Guid("ddff24a4-f070-45e7-87e7-584d4f513ec8");
        public static Guid IdModulatedLengthPhase = new System.Guid( "f1352c94-fa76-444a-82cb-a2fbbbb10e31");
        public static Guid IdModulatedLengthPhaseFilt = new System.Guid( "a1f736f1-b838-4241-ac46-1b4a3a8e5d68");
        /// <summary>
        /// The phase shift comes as _unc and _cal here. Matching _unc_filt and _cal_filt keys are
        /// declared near the end of the class with their own values.
        /// </summary>
        public static Guid IdModulatedPhaseShift_unc = new System.Guid(" c9c7f5c1-cecc-42ba-ae19-ae2fa666b617");
        public static Guid IdModulatedPhaseShift_cal = new System.Guid( "9cdd1879-7cf8-4d58-8d50-eee2b96cfc87");
        public static Guid IdModulatedLengthAmplitudeFilt_cal = new System.Guid("b408ba96-d8b6-4d4a-b99b-529f623c478f");
        /// <summary>
        /// IdModulatedStiffness, Storage_MPa, Loss_MPa and TanDelta each have a _filt counterpart
        /// further down. The base keys and the _filt keys never share a value.
        /// </summary>
        public static Guid IdModulatedStiffness = new System.Guid("697e27b5-4eb0-4c54-b396-096a22a800e6");
        public static Guid IdModulatedStorage_MPa = new System.Guid( "0631e9c7-6fbc-4a71-8ca5-6f05b7c078fd");
        public static Guid IdModulatedLoss_MPa = new System.Guid( "fbb56f5f-4f64-4dc4-9fc0-dcce39817768");
        public static Guid IdModulatedTanDelta = new System.Guid( "41995fa0-402f-4ef6-830c-10e3e4cb9784");
        /// <summary>
        /// IdModulatedStorageModulus_MPa differs from IdModulatedStorage_MPa above by name and by
        /// value. TMACalculatedStorageModulus, on the next line, is a third key, and the loss
        /// entries follow the same pattern.
        /// </summary>
        public static Guid IdModulatedStorageModulus_MPa = new System.Guid("63b21c9e-77dc-427b-8021-6f1a1220ddc3");
        public static Guid TMACalculatedStorageModulus = new System.Guid( "d721d89e-9f7c-437a-b8ff-16a031d21bde");
        public static Guid IdModulatedLossModulus_MPa = new System.Guid( "c4335cd2-1192-481a-87e1-21a103b58501");
        public static Guid TMACalculatedLossModulus = new System.Guid( "074a0027-86c5-451e-a84c-91d583f92207");
        /// <summary>
        /// The IdMTMAModulated entries run a parallel chain for length, from raw length through
        /// baseline subtraction, sine and cosine products, amplitude and phase. Each link is a
        /// separate key.
        /// </summary>
        public static Guid IdMTMAModulatedLength = new System.Guid("78b8b1ab-3cd5-4312-bfca-920081269721");
        public static Guid IdMTMAModulatedAverageLength = new System.Guid("944d451f-9741-4b06-91e6-d1c77c251716");
        public static Guid IdMTMAModulatedBaselineSubtractedLength = new System.Guid(" 50205a07-d229-48f4-b101-e8adb010f27c");
        public static Guid IdMTMAModulatedBaselineSubtractedLengthSine = new System.Guid(" 9fc160ec-820f-4a9d-9562-70427c7763ac");
        public static Guid IdMTMAModulatedBaselineSubtractedLengthCosine = new System.Guid(" 0d10eb5d-c636-4a71-8b8f-32bb433a0e69");
        public static Guid IdMTMAModulatedLengthAmplitude = new System.Guid( "b12ab791-3c26-4f5a-a8cf-7d69a04230a1");
        public static Guid IdMTMAModulatedAverageBaselineSubtractedLengthCosine = new System.Guid(" 1f79e54d-25a4-4d57-8df6-969b55bee788");
        public static Guid IdMTMAModulatedAverageBaselineSubtractedLengthSine = new System.Guid(" 146c5d5b-b897-4ce7-993f-cce39c65c2c7");
        public static Guid IdMTMAModulatedLengthAmplitudeFilt = new System.Guid( "c1ed311e-c8b6-42ad-a5d7-f5b93c341a98");
        /// <summary>
        /// Temperature phase, length phase and phase difference are three separate keys.
        /// IdMTMAModulatedPhaseDifference_filt, declared later, is a fourth.
        /// </summary>
        public static Guid IdMTMAModulatedTemperaturePhase = new System.Guid( "c9ab0e5a-e4a8-4596-9672-ae889816edfe");
        public static Guid IdMTMAModulatedLengthPhase = new System.Guid( "7425c2f5-ff78-4346-ba60-db9f1bc526a8");
        public static Guid IdMTMAModulatedPhaseDifference = new System.Guid( "8c0f4403-6287-406d-bdbd-80b0c7ffadfb");
        /// <summary>
        /// AlphaReversible, AlphaTotal, AlphaNonReversible, Alpha and AverageAlpha are five
        /// separate keys. IdMTMAModulatedAlphaTotal_filt, declared later, adds a sixth.
        /// </summary>
        public static Guid IdMTMAModulatedAlphaReversible = new System.Guid( "e053f93d-0544-42b5-86f5-f245c7c2e8b3");
        public static Guid IdMTMAModulatedCycleDelayedTemperature = new System.Guid("ad4da719-7fd4-4e25-9c28-80d7958c92c0");
        public static Guid IdMTMAModulatedCycleDeltaTemperature = new System.Guid("f37fa360-4aa3-47dd-9c2c-76a3080ad74c");
        public static Guid IdMTMAModulatedAverageBaselineSubtractedLength = new System.Guid(" 9ec9d4a9-58ac-4c9b-8e4c-f5ef264537fd");
        public static Guid IdMTMAModulatedAlphaTotal = new System.Guid( "384b9556-1aa5-4cca-8e45-d13629fb34be");
        public static Guid IdMTMAModulatedAlphaNonReversible = new System.Guid("de5e6986-ab1d-4c9e-8950-14affdd3d02e");
        public static Guid IdMTMAModulatedAlpha = new System.Guid( "e5c464e8-b6d6-4f86-9d46-be32a4f91cd9");
        public static Guid IdMTMAModulatedAverageAlpha = new System.Guid( "1d369044-60ca-438b-9c66-9b7dbb3a4bca");
        /// <summary>
        /// The PerPt key and the two Uncalibrated keys after it extend the reversible dimension
        /// change set. They do not replace the earlier Calculated and Normalized reversible
        /// entries.
        /// </summary>
        public static Guid IdMTMAModulatedReversibleDimensionChangePerPt = new System.Guid("956f6436-a25a-40e6-90df-277dd81e3831");
        public static Guid CalculatedModulatedRevDimensionChangeUncalibrated = new System.Guid(" 193e77b2-41fb-47b0-9319-e221d754f8ff");
        public static Guid NormalizedReversingModulatedDimensionChangeUncalibrated = new System.Guid(" 31c50bb7-8cde-495c-9695-ccbb53d36ae5");
        public static Guid IdMTMAModulatedAverageAverageLength = new System.Guid( "7596f51c-9788-430f-9fc1-ddfe41e1267c");
        /// <summary>
        /// The sine and cosine average entries for length and for force make four separate keys,
        /// and they follow the same naming pattern in both cases.
        /// </summary>
        public static Guid IdModulatedLengthBaselineSubtractedSineAvg = new System.Guid(" c8a98876-3d29-467f-929d-6f4a85cd48c6");
        public static Guid IdModulatedLengthBaselineSubtractedCosineAvg = new System.Guid(" a8f11a48-6ff5-424d-9459-48a541e0b586");
        public static Guid IdModulatedForceBaselineSubtractedSineAvg = new System.Guid(" 57364378-1c94-4bf7-b325-ad8374f96ece");
        public static Guid IdModulatedForceBaselineSubtractedCosineAvg = new System.Guid("3455a2ac-7462-41d6-96f5-c494c5ea97c1");
        /// <summary>
        /// From here the names run roughly alphabetically up to the XdrAdcCnts entries, with
        /// exceptions such as ThermalSampleBPanMass and HeatFlowNormalizedPerMah. Order has no
        /// effect at run time, but it shows where to look before adding a name.
        /// </summary>
        public static Guid BalancePurgeFlow = new System.Guid("b58ee650-bac1-48ea-b678-6d0be331b72b");
        public static Guid BalanceTemperatureCommanded = new System.Guid( "e87abf4c-459c-47f7-912e-5c10330cc774");
        public static Guid BalanceWeightA2Dcounts = new System.Guid( "4ff2f797-5bfa-497d-a3a1-30f20b0cae4d");
        public static Guid BalanceWeightA2DmV = new System.Guid( "88ec9330-84ef-4b54-ada9-58f3c0245a85");
        public static Guid BalanceWeightDerivativeMicrogramsPerMin = new System.Guid("1d1aefac-06df-4f97-9cd1-e1f677458c6b");
        public static Guid BalanceWeightMicrogramsFiltered = new System.Guid("b2efd8e2-0e33-4455-b5cd-f04e2b21f2d5");
        public static Guid BalanceWeightMicrogramsRaw = new System.Guid( "1e67d8fa-530a-4721-930b-5d05e6f30758");
        /// <summary>
        /// Many BaselineVerification keys come in sets of four: an unsuffixed key plus T1, T4 and
        /// T4P variants. DataRangeResult exists only as T4 and T4P, and DynamicSlopeTestValueT4P
        /// and DynamicOffsetTestValueT4P stand alone, so do not assume every stem has all four
        /// variants.
        /// </summary>
        public static Guid BaselineVerification_DataRangeResultT4 = new System.Guid( "77e4fa26-f448-487a-8320-93942264f1a8");
        public static Guid BaselineVerification_DataRangeResultT4P = new System.Guid( "3d72c12a-5a58-4c77-8713-500e586a7060");
        public static Guid BaselineVerification_DynamicOffset = new System.Guid("171a8a05-7594-4639-99ac-b409b30f1f8f");
        /// <summary>
        /// DynamicOffsetTestResult and its T1, T4 and T4P variants are one set of four. The
        /// DynamicSlopeTestResult set further down is built the same way.
        /// </summary>
        public static Guid BaselineVerification_DynamicOffsetTestResult = new System.Guid(" 329bc5bb-c5f2-4742-9034-964bf80af5f3");
        public static Guid BaselineVerification_DynamicOffsetTestResultT1 = new System.Guid(" f7953c31-981d-418c-81ca-06d86c6dbea8");
        public static Guid BaselineVerification_DynamicOffsetTestResultT4 = new System.Guid(" 9f43d516-51ab-42c5-b43e-014b994a4ebb");
        public static Guid BaselineVerification_DynamicOffsetTestResultT4P = new System.Guid(" 4c5dd871-0475-4fb8-8ae1-e112e87c8599");
        public static Guid BaselineVerification_DynamicSlope = new System.Guid("50dba744-0b39-4ca2-afa8-e9a44cf30bf8");
        /// <summary>
        /// DynamicSlopeAndOffsetTestValue is another set of four, and every literal in it carries a
        /// leading space that trimming removes.
        /// </summary>
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValue = new System.Guid(" 66cf430b-1783-4640-be09-0ac66ae32d82");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT1 = new System.Guid(" ea6835c9-4a13-469c-bc6b-3dd470c02bc9");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT4 = new System.Guid(" c45fed54-f0c0-4bcb-bdfc-8ef8b1507c0d");
        public static Guid BaselineVerification_DynamicSlopeAndOffsetTestValueT4P = new System.Guid(" 184e7e3a-337b-45cf-af6a-3b345945929f");
        public static Guid BaselineVerification_DynamicSlopeTestValueT4P = new System.Guid(" 013f4911-2a3a-4819-9683-060d3140cef3");
        public static Guid BaselineVerification_DynamicOffsetTestValueT4P = new System.Guid(" 71af9e35-ac48-4aaa-be52-6028815f8ee9");
        public static Guid BaselineVerification_DynamicSlopeTestResult = new System.Guid(" f9f681f0-a3e6-40be-809a-b02f4777b2f4");
        public static Guid BaselineVerification_DynamicSlopeTestResultT1 = new System.Guid(" 04767818-ffbe-4be5-a972-5a2ec49c6766");
        public static Guid BaselineVerification_DynamicSlopeTestResultT4 = new System.Guid(" c61beb43-d90c-46c2-8bfa-2fde1d12b856");
        public static Guid BaselineVerification_DynamicSlopeTestResultT4P = new System.Guid(" 370cd489-0f60-4213-80ae-6b80ead2708f");
        /// <summary>
        /// The HeatFlow entries split into HighIso and LowIso groups, each with a plain key, a Mean
        /// key and a StandardDeviation key. Mean and standard deviation are separate keys here, not
        /// fields of a shared structure.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowBestFit = new System.Guid( "cf36eebd-943c-41cc-b507-f23597fc5c21");
        public static Guid BaselineVerification_HeatFlowDiff = new System.Guid( "d5adea80-be0d-424b-a25c-ebad8c7f590a");
        public static Guid BaselineVerification_HeatFlowHighIso = new System.Guid( "b89fcddc-bc00-4b3a-afa6-c04a97843cdc");
        public static Guid BaselineVerification_HeatFlowHighIsoMean = new System.Guid( "6b7d9e00-55e8-40d3-a1c7-0a949b8c5d79");
        public static Guid BaselineVerification_HeatFlowHighIsoStandardDeviation = new System.Guid("17f40020-35d2-41bd-90c0-37c09046cce4");
        public static Guid BaselineVerification_HeatFlowLowIso = new System.Guid( "0a689c76-c458-48db-a84f-e4a8f86f1696");
        public static Guid BaselineVerification_HeatFlowLowIsoMean = new System.Guid( "9c068321-b71e-4337-83be-a220e1af95a0");
        public static Guid BaselineVerification_HeatFlowLowIsoStandardDeviation = new System.Guid("f94ef28b-b28c-4080-900e-4acafde6a4d2");
        public static Guid BaselineVerification_HeatFlowMean = new System.Guid( "4db05799-a62f-4dcd-ac40-463ebe1f5b3b");
        public static Guid BaselineVerification_HeatFlowNoise = new System.Guid( "81ec5aa5-f98d-4592-8dab-5693032c93da");
        /// <summary>
        /// The noise keys split into PassHigh and PassLow, and into SigmaTwo with High and Low
        /// variants. Each is its own value.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowNoisePassHigh = new System.Guid( "eb8e027a-dbdc-4a3e-8e77-f0076b54c8d9");
        public static Guid BaselineVerification_HeatFlowNoisePassLow = new System.Guid( "3e5709be-aac4-4fc2-b1fe-c1765c261ed3");
        public static Guid BaselineVerification_HeatFlowNoiseSigmaTwo = new System.Guid(" f470ef17-dd12-49d4-99d9-73ae43bce130");
        public static Guid BaselineVerification_HeatFlowNoiseSigmaTwoHigh = new System.Guid("89c0ed73-fe6d-4312-b9ad-80a628360fec");
        public static Guid BaselineVerification_HeatFlowNoiseSigmaTwoLow = new System.Guid(" dbd646fa-47dc-495b-ab62-ffa90ea7c790");
        public static Guid BaselineVerification_HeatFlowNoiseTestResult = new System.Guid( "7ff0cfee-fc5b-4878-895f-357e4b94121d");
        public static Guid BaselineVerification_HeatFlowNoiseTestValue = new System.Guid( "46db66f4-c2c4-443c-8e26-1a59e5a64eff");
        public static Guid BaselineVerification_HeatFlowStandardDeviation = new System.Guid("7b965a55-526f-4c00-bc99-d2cc7cc09e86");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMean = new System.Guid( "2b428f38-ba93-498a-9880-27c34aca4ee5");
        /// <summary>
        /// HeatFlowStandardDeviationMean has TestResult and TestValue sets of four, eight keys in
        /// total.
        /// </summary>
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResult = new System.Guid(" 84a0a6de-b144-4bbc-b412-ab9ce9f3954d");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT1 = new System.Guid(" b15c543f-3909-46ab-a174-ff321e27bfd1");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT4 = new System.Guid(" ef2aa7ee-dcad-4ad0-94a5-f3f66b65dd83");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestResultT4P = new System.Guid(" 30043ba5-8d0d-417e-b872-dc46102823d8");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValue = new System.Guid(" 50679705-fdfe-4499-b482-9801f7554d6a");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT1 = new System.Guid(" 55bc5c36-9efa-4a43-bc42-d0977588c1e8");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT4 = new System.Guid(" d4fa9325-7818-41b1-b7dd-b797f5cf6ab9");
        public static Guid BaselineVerification_HeatFlowStandardDeviationMeanTestValueT4P = new System.Guid(" 92b0e3d8-21df-4922-8305-e7fe901e3cb0");
        public static Guid BaselineVerification_HeatFlowStartupTransient = new System.Guid( "8e5245ec-a3c8-4cef-8b1b-872d645b85cd");
        /// <summary>
        /// ThermalSampleBPanMass through ThermalSampleCPanNumber break the alphabetical run. Their
        /// place in the list has no effect on their values.
        /// </summary>
        public static Guid ThermalSampleBPanMass = new System.Guid( "a50f9f7d-88c0-4e03-a209-d774e07203c8");
        public static Guid ThermalSampleCPanMass = new System.Guid( "911ffcf6-b029-423e-9141-9556c8398a88");
        public static Guid ThermalSampleBPanNumber = new System.Guid("9b24978d-ce37-4c42-97a1-969bd0b04889");
        public static Guid ThermalSampleCPanNumber = new System.Guid("342a3bea-d78d-4ac2-9a5b-f000f1d2dafd");
        /// <summary>
        /// IsothermalOffset and IsothermalSlope are separate from the DynamicOffset and
        /// DynamicSlope keys above.
        /// </summary>
        public static Guid BaselineVerification_IsothermalOffset = new System.Guid("079586d9-d2e1-436a-b403-1ded5ba14f84");
        public static Guid BaselineVerification_IsothermalSlope = new System.Guid("0bba0ea9-58c2-44a1-b0e1-4a26da9a36ef");
        public static Guid BaselineVerification_MaxHeatFlowDiff = new System.Guid("be272571-86f8-4ea2-90ca-75bb155fe28f");
        /// <summary>
        /// MaxHeatFlowDiff, like HeatFlowStandardDeviationMean, has TestResult and TestValue sets
        /// of four, plus the unsuffixed MaxHeatFlowDiff key.
        /// </summary>
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResult = new System.Guid(" 6cd46693-e4f4-4e51-b233-eb95d63f6c85");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT1 = new System.Guid(" faf8ae05-ee4a-445f-8f4b-1de1c96f81db");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT4 = new System.Guid(" 4a3fac74-4599-4128-a461-dd01342650b3");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestResultT4P = new System.Guid(" d06800a4-e0c7-4425-9783-1d252dae6cef");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValue = new System.Guid(" 51174f88-2393-493f-acc1-5ef1c2c1d660");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT1 = new System.Guid(" c45ed9df-1e14-459a-9235-6bdbff198ae7");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT4 = new System.Guid(" 06e557a3-04d3-4ec4-9a33-c9e7cb3b9146");
        public static Guid BaselineVerification_MaxHeatFlowDiffTestValueT4P = new System.Guid(" 76f62ee1-63eb-48eb-aa0e-88e2eb9fef74");
        /// <summary>
        /// T1TestValue covers T1 alone, while T4T4PTestValue is a single key covering both T4 and
        /// T4P.
        /// </summary>
        public static Guid BaselineVerification_T1TestValue = new System.Guid("6a368f1d-1cbc-4d1d-8807-c88acb519057");
        public static Guid BaselineVerification_T4T4PTestValue = new System.Guid(" 92d63a43-cfe9-49b9-9d5a-6a2c9d7e4eb7");
        public static Guid BaselineVerification_TemperatureMean = new System.Guid( "80735382-28b9-4fff-b760-e1271da355db");
        /// <summary>
        /// TestName and TestValueUnits are keys like the rest. Whatever is filed under them, text
        /// or number, is decided by the code that stores it.
        /// </summary>
        public static Guid BaselineVerification_TestName = new System.Guid( "c6d4c483-ddb0-4b95-be2e-39b6104541be");
        /// <summary>
        /// TestPassValue and TestResult each have T1, T4 and T4P variants, two more sets of four.
        /// </summary>
        public static Guid BaselineVerification_TestPassValue = new System.Guid( "d48d8550-86b6-4514-a748-2dfc195db848");
        public static Guid BaselineVerification_TestPassValueT1 = new System.Guid(" e0aa1692-8fac-4ef1-980f-0d08bdcd25f1");
        public static Guid BaselineVerification_TestPassValueT4 = new System.Guid(" 0359ed5f-31a0-4f12-8779-967cd7ad51d0");
        public static Guid BaselineVerification_TestPassValueT4P = new System.Guid(" 65ec716a-2335-4eba-931d-6e4e4fb6a348");
        public static Guid BaselineVerification_TestResult = new System.Guid( "46d58717-5454-40f6-8300-45e73135b068");
        public static Guid BaselineVerification_TestResultT1 = new System.Guid(" a6350e6d-a54b-47a6-8fa3-c92886867835");
        public static Guid BaselineVerification_TestResultT4 = new System.Guid( "72d59873-16dc-414a-b6a9-361e30b96df6");
        public static Guid BaselineVerification_TestResultT4P = new System.Guid( "f0203918-ea04-4b1f-9c8a-1ed85c2194b3");
        public static Guid BaselineVerification_TestValueUnits = new System.Guid( "42fcfed8-3a83-49c7-8800-96a00e99ae3d");
        public static Guid BasePurgeFlow = new System.Guid( "cbeef75d-40f0-4bef-8eaf-e8f0f61f95cb");
        public static Guid CalculatedReferenceV = new System.Guid( "9756bd04-c7e5-4c2f-b552-abc43e4dece8");
        public static Guid CalculatedWeightDerivative = new System.Guid( "2778dd93-c2f6-4303-85ea-9a3337e80ae8");
        public static Guid CellBoardTemperature = new System.Guid( "5ad0c496-7184-41de-b123-aa195c897c6f");
        public static Guid CellConstant = new System.Guid( "62861a48-e551-462b-8660-5db1c3fa0cb1");
        public static Guid CellFEBoxHeater = new System.Guid( "110a7b50-deb1-4688-a77a-4f44c7b5f723");
        public static Guid CellFEBoxThermistor = new System.Guid( "b530027b-d1f3-42cf-b9c9-975b11528eed");
        public static Guid CellPressure = new System.Guid( "888c0a59-28cb-42b2-a756-43bcc8eec084");
        public static Guid CellPressureADInput = new System.Guid( "53b487fb-ce91-4e68-8657-e8dda2550269");
        public static Guid CellPurgeFlow = new System.Guid( "4b91aaa9-96cb-4b6d-b830-3eaa7478bc7b");
        public static Guid ChamberPeltierCurrent = new System.Guid( "389b1de6-d7ef-4470-b72b-68fd5905e2a8");
        public static Guid ChamberPeltierVoltage = new System.Guid( "cee8d85c-361a-4b39-99b1-0f0b68fbc82e");
        public static Guid ChamberPressure = new System.Guid( "12ea6ac1-5f10-41eb-85bc-4eb756d329f6");
        /// <summary>
        /// The coefficient entries run Cr, Cs, CsA, CsB, GarvaNex, Rr, Rs, RsA, RsB and RsC. Only
        /// the first five reappear later with a Normalized prefix.
        /// </summary>
        public static Guid CoefficientCr = new System.Guid( "276e4e78-577f-4a89-8ec8-43d6af126879");
        public static Guid CoefficientCs = new System.Guid( "61ae0660-2a33-4bdf-8f64-bfeb26f038c5");
        public static Guid CoefficientCsA = new System.Guid( "ad0bcbdc-8050-4986-967b-240132517ba1");
        public static Guid CoefficientCsB = new System.Guid( "6e01ba4c-6cfe-4912-979c-92c020f0c9fd");
        public static Guid CoefficientGarvaNex = new System.Guid( "e2904c53-105c-42b8-bcca-57daa546f37a");
        public static Guid CoefficientRr = new System.Guid( "764cf975-e325-47c1-aa26-248290feb07d");
        public static Guid CoefficientRs = new System.Guid( "a6177ddb-2c76-43ee-9f5a-2aab7a8b29d9");
        public static Guid CoefficientRsA = new System.Guid( "5d132a5d-e2dd-44fb-b9a8-d32a178cbddb");
        public static Guid CoefficientRsB = new System.Guid( "4ff60e27-e07f-4e06-b476-8d2cc6795d85");
        public static Guid CoefficientRsC = new System.Guid( "66ebdd30-be31-48f1-85af-08bd28e0ca14");
        /// <summary>
        /// CorrectedWeight and CorrectedWtADC each have a LOW variant. WtCorrectionADC and
        /// WtCorrectionADCLOW, declared near the end of the alphabetical run, are separate keys.
        /// </summary>
        public static Guid CorrectedWeight = new System.Guid( "b12840d7-d735-4e91-b01c-cd035661f04e");
        public static Guid CorrectedWeightLOW = new System.Guid( "d7a94fce-3253-41f3-acb6-1cbf8b646892");
        public static Guid CorrectedWtADC = new System.Guid( "fb40466a-22b4-439e-aa82-1ff9d017231f");
        public static Guid CorrectedWtADCLOW = new System.Guid( "eba3ee8e-d62f-49ca-8efe-4c53aff568f0");
        /// <summary>
        /// DCoefficient, ICoefficient and PCoefficient are scattered by alphabetical placement, as
        /// are DerivativeTerm, IntegralTerm and ProportionalTerm and the PID_D, PID_I and PID_P
        /// keys. Each is separate.
        /// </summary>
        public static Guid DCoefficient = new System.Guid( "4d268e62-3004-4f59-84f2-d3d452a765ff");
        /// <summary>
        /// The DeltaT0 keys parallel the DeltaT keys below: ADC, C, CFilt, CUnc, MV, Residual, UV,
        /// UVFilt, UVUnc and UVUncPreFilt. Both sets add extra keys of their own.
        /// </summary>
        public static Guid DeltaT0ADC = new System.Guid( "a14e1307-ce41-4b8b-af19-c5900d9532d2");
        public static Guid DeltaT0C = new System.Guid( "79109d5b-75e6-4399-8cf4-d207f209f417");
        public static Guid DeltaT0CFilt = new System.Guid( "49eedd4a-c10d-47ff-914a-1e37461765d2");
        public static Guid DeltaT0CUnc = new System.Guid( "66c78b75-0380-4e25-bb97-3ef2b26bc6bc");
        public static Guid DeltaT0CUncorrectedFilt = new System.Guid( "a1806c24-fe6c-4b21-bf76-9a91c02b7bec");
        public static Guid DeltaT0MV = new System.Guid( "953c82f3-d624-43e4-b57c-916e301bf55d");
        public static Guid DeltaT0Residual = new System.Guid( "a58ce948-2544-40e5-b29e-176bd5daf9fc");
        public static Guid DeltaT0UncUVFilt = new System.Guid( "043e9b84-02b6-4327-98b6-796fd45cddca");
        public static Guid DeltaT0UV = new System.Guid( "a8e9c28e-baa1-4d62-96be-6db825793ae2");
        public static Guid DeltaT0UVFilt = new System.Guid( "1b60e3ad-7cf5-4c97-a3e3-3b1c88b024fb");
        public static Guid DeltaT0UVUnc = new System.Guid( "bd1abf90-a657-415f-bc36-e84069c4d217");
        public static Guid DeltaT0UVUncPreFilt = new System.Guid( "427aa291-a7b6-4bad-b118-fd116437da9f");
        public static Guid DeltaTADC = new System.Guid( "e0e465ec-8ed2-4c2e-837e-f980161e6069");
        public static Guid DeltaTC = new System.Guid( "3dc627cf-9f8c-4a53-9a5f-5acf25b6ca70");
        public static Guid DeltaTCFilt = new System.Guid( "e7fe6243-49a5-4369-b7f2-acd5ff24e72d");
        /// <summary>
        /// DeltaTCFilt and DeltaTCFiltered differ by name and by value. Code must use the exact
        /// spelling it means.
        /// </summary>
        public static Guid DeltaTCFiltered = new System.Guid( "8cf17a70-75ce-4274-8e58-eb8c97c9efed");
        public static Guid DeltaTCorrected = new System.Guid( "9fcf13bc-1512-425a-a842-48db83478149");
        public static Guid DeltaTCRate = new System.Guid( "8756ca98-6b18-4d7e-9863-c9bcb41c999d");
        public static Guid DeltaTCUnc = new System.Guid( "76e92d46-4a12-46a4-ab9f-9d209852e721");
        public static Guid DeltaTCUncFilt = new System.Guid( "53bf6df0-1226-4560-8205-afe4a13fdf39");
        public static Guid DeltaTExoUnc_uV = new System.Guid( "f882944b-c881-42ac-8e69-ce05f9fa0519");
        public static Guid DeltaTMV = new System.Guid( "f41cd012-6edf-44b9-8a19-bae8dc24898a");
        public static Guid DeltaTRawC = new System.Guid( "29bbbe57-cd07-4eb3-adef-0afb09c718ee");
        public static Guid DeltaTRawUV = new System.Guid( "1ef08cc2-0520-491b-a890-ada47f2edf2e");
        public static Guid DeltaTResidual = new System.Guid( "dbcca045-1494-440c-aac9-54169b1daf06");
        public static Guid DeltaTTemperatureADC = new System.Guid( "58c901c1-6e85-4d03-a032-e04b02d164aa");
        public static Guid DeltaTUncUVFilt = new System.Guid( "3c37132d-ee99-4f49-838c-a3b55302531e");
        public static Guid DeltaTUV = new System.Guid( "0570b5f2-8427-45ea-a863-7ae9cfe56fed");
        public static Guid DeltaTUVFilt = new System.Guid( "de9ffe89-e43c-4fd1-a048-5f6743742afd");
        public static Guid DeltaTUVUnc = new System.Guid( "64ff180e-f1bf-4280-9c31-39babc6ceec4");
        public static Guid DeltaTUVUncPreFilt = new System.Guid( "0c0100ea-856b-4130-82a9-329534069031");
        /// <summary>
        /// DeltaTzeroUnFiltered spells its zero as a word, unlike the DeltaT0 keys above. It holds
        /// its own value.
        /// </summary>
        public static Guid DeltaTzeroUnFiltered = new System.Guid( "02cda276-7bf0-4f59-a6eb-c602fd52e041");
        public static Guid DerivativeTerm = new System.Guid( "8de4cc48-28db-4753-a819-9cf34ff9909f");
        /// <summary>
        /// Three DewPoint keys are declared here. IdDewPointBasedOnFlow_C and the two Sensirion dew
        /// point keys near the end of the class are separate values.
        /// </summary>
        public static Guid DewPointBasedOnFlow = new System.Guid( "12d4d630-d813-41b5-bd19-c9c4452e909f");
        public static Guid DewPointEdgeTech = new System.Guid( "bb9d4a3e-e5a5-4eae-aa3e-2ac3c6e1a2cc");
        public static Guid DewPointSensirion = new System.Guid( "fecea326-798c-47d3-b09c-4c1939eae6ea");
        /// <summary>
        /// The DiagnosticSig keys are listed in string order, so 10, 11 and 12 sit between 1 and 2.
        /// The number is part of each name, not an index.
        /// </summary>
        public static Guid DiagnosticSig1 = new System.Guid( "c2a61c20-e1e1-4ffe-ae32-e4b6e0496cf6");
        public static Guid DiagnosticSig10 = new System.Guid( "f584d01d-a886-494d-a72f-cf8d7c77d60d");
        public static Guid DiagnosticSig11 = new System.Guid( "be494b3a-fd3f-4a2c-bcee-d2f9961c8f96");
        public static Guid DiagnosticSig12 = new System.Guid( "285300e9-b0f2-4233-9b53-6a7096858d62");
        public static Guid DiagnosticSig2 = new System.Guid( "e26eef76-3d48-4d5e-8cbf-05f689724741");
        public static Guid DiagnosticSig3 = new System.Guid( "f9cff759-f851-43bd-886d-03019900c110");
        public static Guid DiagnosticSig4 = new System.Guid( "e97fd196-4598-49ac-b3cb-f0303887972f");
        public static Guid DiagnosticSig5 = new System.Guid( "a436bc4c-1d46-4df2-93c7-691b23656c24");
        public static Guid DiagnosticSig6 = new System.Guid( "49d675a9-9ff4-4906-bf8f-0b8772ce3188");
        public static Guid DiagnosticSig8 = new System.Guid( "9ec79498-f585-4467-9aab-3786401078ab");
        public static Guid DiagnosticSig9 = new System.Guid( "b9a62538-5541-4598-af58-8cd665995446");
        /// <summary>
        /// DirectHeatCapacity and DirectHeatCapacityUnc have Normalized counterparts declared
        /// later, each with its own value.
        /// </summary>
        public static Guid DirectHeatCapacity = new System.Guid( "8b5cfbf4-6936-416e-932a-f030ff5e660c");
        public static Guid DirectHeatCapacityUnc = new System.Guid( "6fe5827e-77c9-4a00-a5f5-1b110392dfdc");
        public static Guid DryGasFlowRate = new System.Guid( "dbcbf3c0-71d7-47b4-bde6-815634a48085");
        public static Guid DSC_PowerRequestedW = new System.Guid( "cb9b036f-0359-461a-9645-020ad7ae802e");
        /// <summary>
        /// The Dta keys cover the plain, filtered, reference-junction and sample-temperature
        /// readings in several units. Each suffix such as _C, _uV, _V or ADC marks a separate key.
        /// </summary>
        public static Guid Dta_C = new System.Guid( "10a68575-df79-4bc9-9ab1-ef007abbe367");
        public static Guid Dta_uV = new System.Guid( "860fcc14-5ee9-474c-bca3-46b1b7e0bc9f");
        public static Guid DtaCalculatedRefJuncVoltage_uV = new System.Guid( "a5a476e3-5909-4224-8f3b-31530f230dfc");
        public static Guid DtaFiltered_C = new System.Guid( "fd82807e-dddf-4bc2-bab8-abc7cf9c108d");
        public static Guid DtaFiltered_uV = new System.Guid( "63cccc7a-9778-4abf-95f1-95849e1f9f5c");
        public static Guid DtaReferenceTempThermocouple_uV = new System.Guid( "030dc84a-8a13-4180-a7eb-97f3078e550e");
        public static Guid DtaRefJuncADC = new System.Guid( "d4a3a111-1458-419c-961f-d186f2da7677");
        public static Guid DtaRefJuncTemperature_C = new System.Guid( "5da425af-c1cf-4f3b-b8fa-eee6653d44a5");
        public static Guid DtaRefJuncTemperatureFilt_C = new System.Guid( "92a9d427-146b-446c-ae0d-77afafcf7935");
        public static Guid DtaRefJuncVoltage_V = new System.Guid( "3b451c3e-79e3-4b16-a39e-3ecb2e6bc3dd");
        public static Guid DtaSampleTemp_V = new System.Guid( "8bc4591e-edf7-45cb-ad2f-41c482fa8297");
        public static Guid DtaSampleTempADC = new System.Guid( "193e4359-3844-4de4-b616-b1e285d04231");
        public static Guid DtaSampleTemperature_C = new System.Guid( "d2182094-1428-420c-a463-bb67e86a0adf");
        public static Guid DtaSampleTemperatureRaw_C = new System.Guid( "c0358cd6-178c-4ee9-bc51-6c69eca13f3b");
        public static Guid DtaSampleTempThermocouple_uV = new System.Guid( "79a7d0e7-ead7-42cd-9cfe-ef828370ffeb");
        /// <summary>
        /// The DualReference and DualSample keys mirror each other for DeltaTUnc_C and
        /// WeightUnc_mg, but their weight-derivative keys use different units in their names. All
        /// six values are distinct.
        /// </summary>
        public static Guid DualReferenceDeltaTUnc_C = new System.Guid( "628f81fb-25f0-46ee-80d1-e433d1f79dad");
        public static Guid DualReferenceWeightDerivativePercentPerMin = new System.Guid( "af5e9d1f-ed5a-4afb-a73b-9c75bc3007c3");
        public static Guid DualReferenceWeightUnc_mg = new System.Guid( "81be3966-5520-4f8e-9010-a8b1879c5248");
        public static Guid DualSampleDeltaTUnc_C = new System.Guid( "c157f98f-10eb-46fa-b0e0-6f8d0b716000");
        public static Guid DualSampleWeightDerivativeMGPerMin = new System.Guid( "c905afc2-9e5c-43f5-9b6f-46b44e682074");
        public static Guid DualSampleWeightUnc_mg = new System.Guid( "8649365f-4984-4c68-9fef-3c4d1713bd57");
        /// <summary>
        /// EcalDeltaTemperatureAvg_uV and ECalReferenceTemperatureAvg_uV differ in letter case. C#
        /// identifiers are case-sensitive, so callers must match each spelling.
        /// </summary>
        public static Guid EcalDeltaTemperatureAvg_uV = new System.Guid( "d667d0f9-a1ad-4e3e-90dd-b4d35db2d848");
        public static Guid EcalFurnaceTemperatureAvg_uV = new System.Guid( "6b9a1090-85fc-4f1a-a70f-c6c15a425ef0");
        public static Guid ECalReferenceTemperatureAvg_uV = new System.Guid( "bcb532d7-0dd6-45c8-86c0-6fae975f6144");
        public static Guid EdgeTechDerivative = new System.Guid( "591a8877-1f62-458b-83a7-a2c6fd4fcd39");
        public static Guid EdgeTechServoLock = new System.Guid( "0dcdb9d5-d2b0-4b21-b9ed-21b733d4cc51");
        public static Guid EinsteinsConstant = new System.Guid( "5b4432cf-b19d-4d96-b912-32d94f89de0b");
        public static Guid EnclosureTemperatureA2D = new System.Guid( "16e7c1c4-cdb3-4313-a17a-12f29cbc7e84");
        public static Guid EnclosureTemperatureCommanded = new System.Guid( "76e75577-e49f-4658-8478-b0691ef1df63");
        public static Guid EnclosureTemperatureReading = new System.Guid( "624f36fc-35e5-4b76-9e11-fba23f7588b8");
        public static Guid EnclosureTemperatureSetPoint = new System.Guid( "1a81c0ae-a07b-452a-b9f3-c35e711a6e5e");
        public static Guid FanDriveVolts = new System.Guid( "8d3e5f14-16a1-4fcf-8fb6-b1ba7dded1b9");
        /// <summary>
        /// FilterConstHeatFlowT4PFilt has no Id prefix, unlike the IdFilterConst keys further down.
        /// A search for IdFilterConst will not find it.
        /// </summary>
        public static Guid FilterConstHeatFlowT4PFilt = new System.Guid( "db3e3970-e8a5-42f6-874e-01d79fde5024");
        /// <summary>
        /// The Flange keys use ADC, C, MV and UV suffixes. The Heater keys further down use the
        /// same four.
        /// </summary>
        public static Guid FlangeADC = new System.Guid( "06b40e77-6e00-4318-92ad-0d64c0d9beb9");
        public static Guid FlangeC = new System.Guid( "560af22a-42ff-4875-8761-21422b3b84aa");
        public static Guid FlangeMV = new System.Guid( "92f0c52f-fe75-4fd5-b937-e12d70d10fc9");
        public static Guid FlangeUV = new System.Guid( "74f677c2-320a-4f0f-bed9-e8f77f8b1215");
        public static Guid FlowRateChannel3 = new System.Guid( "8c6fab6d-aa28-41f8-9130-83220ae4b37b");
        public static Guid FrontEndPCBTempADC = new System.Guid( "64fd8fa0-462d-4793-992e-cfc44c8829f5");
        public static Guid FrontEndPCBTempC = new System.Guid( "85f9736c-5058-4338-a168-43e1de96d4c6");
        public static Guid FTIRIntensity = new System.Guid( "c25b4870-68ce-4a1d-8d76-3fb3570dedbf");
        /// <summary>
        /// The Furnace keys cover current, impedance, junction, power, reference and temperature
        /// readings. FurnacePowerNegativeW and FurnacePowerPositiveW are two keys, not one signed
        /// value.
        /// </summary>
        public static Guid FurnaceCurrent = new System.Guid( "c6f8df2e-239c-40ff-a69f-1a6b92310187");
        public static Guid FurnaceFilteredTemperatureC = new System.Guid( "9b1e38e1-9329-429c-8716-55ae39228736");
        public static Guid FurnaceImpedance = new System.Guid( "31683e57-a463-4918-a213-4fffd6e1e52a");
        public static Guid FurnaceJunctionTemperatureADC = new System.Guid( "f806ccaa-02a2-41d4-8ecb-75e616ff422a");
        public static Guid FurnaceJunctionTempRawC = new System.Guid( "0bda944f-9d4c-4dc7-97c3-cb62ac8a69b6");
        public static Guid FurnaceJunctionTempRawUV = new System.Guid( "b261cdd9-4dfe-4988-8313-11ddbc7688b4");
        public static Guid FurnacePowerNegativeW = new System.Guid( "4f29fb2d-9665-43ea-a013-f828ead99835");
        public static Guid FurnacePowerPositiveW = new System.Guid( "966b7f51-81df-412a-8b50-c95c5468fd26");
        public static Guid FurnaceReferenceFilteredTemperatureC = new System.Guid( "75595378-e6e9-4f4f-a288-64ffe167b21b");
        public static Guid FurnaceReferenceTemperatureADC = new System.Guid( "221355c0-7360-4723-9134-bbd4ca4562e6");
        public static Guid FurnaceReferenceTemperatureC = new System.Guid( "c91a1e6d-fc15-49b1-958c-ebefd31105fb");
        public static Guid FurnaceReferenceTemperaturemV = new System.Guid( "f31cb967-fafb-43ae-a4e0-43c495b11bad");
        public static Guid FurnaceReferenceTemperatureuV = new System.Guid( "6767773f-4a42-4ebe-9dd8-296442cf18f6");
        /// <summary>
        /// FurnaceTemperatureADC, ADCmv, C, mV, RawC, RawUV, UncorrectedC and uV are eight separate
        /// keys.
        /// </summary>
        public static Guid FurnaceTemperatureADC = new System.Guid( "1e7b8c05-878c-4882-8ab7-0827c610896a");
        public static Guid FurnaceTemperatureADCmv = new System.Guid( "ad0b3dd5-c229-42b8-9f11-33608ccea7ac");
        public static Guid FurnaceTemperatureC = new System.Guid( "26e6cbae-543b-41b6-963f-5a48fe78ca19");
        public static Guid FurnaceTemperaturemV = new System.Guid( "bed18e4c-e6c6-4ba7-885b-fb8862506fa7");
        public static Guid FurnaceTemperatureRawC = new System.Guid( "bba272ae-566e-4f17-808a-74bfad220287");
        public static Guid FurnaceTemperatureRawUV = new System.Guid( "52efddb0-376a-4f3d-8b2f-d5c28f714424");
        public static Guid FurnaceTemperatureUncorrectedC = new System.Guid( "1193754e-77ec-4968-8e24-d057225064a2");
        public static Guid FurnaceTemperatureuV = new System.Guid( "7d63f64a-d280-4282-ad1c-b47cf61b3912");
        public static Guid FurnaceVoltageV = new System.Guid( "caca20ec-b4d8-4c1f-9354-652b006325d0");
        /// <summary>
        /// Gas2 and Gas2FlowRate are separate keys. Gas3FlowRate and Gas4FlowRate, on the next
        /// lines, also have IdGas3 and IdGas4 forms near the end of the class with different
        /// values.
        /// </summary>
        public static Guid Gas2 = new System.Guid( "eef5e275-e64a-4e08-910c-f87b2c7a07ec");
        public static Guid Gas2FlowRate = new System.Guid( "a7344cb1-dff3-4b12-8264-166b5f00a249");
        public static Guid Gas3FlowRate = new System.Guid( "18003878-4a98-42b4-9c86-7a03d1297a6b");
        public static Guid Gas4FlowRate = new System.Guid( "2ee86b74-d70f-45ec-9e0e-3ee969a8bc8a");
        /// <summary>
        /// GDM_BoardTemperature, the Gdm supply keys and IdGdmBoardTempertature near the end of the
        /// class mix casings. Each is distinct, and identifiers must be typed exactly.
        /// </summary>
        public static Guid GDM_BoardTemperature = new System.Guid( "9074f97c-a5c0-42a9-a30a-aff0ae4d36f0");
        public static Guid Gdm15VSupply = new System.Guid( "6771db7f-3471-4d43-adcb-018fe422769b");
        public static Guid Gdm24vSupply = new System.Guid( "8149da1c-7cb7-46b3-a45b-39f1cd3ba610");
        public static Guid Gdm3_3VSupply = new System.Guid( "f41bb4f0-eaed-4808-bac3-fdd8e0745431");
        public static Guid Gdm5VSupply = new System.Guid( "4bc1c67c-384d-4145-81cb-2bc5febd1dc2");
        public static Guid Gdm5VUsbSupply = new System.Guid( "1e2b2ed9-0142-4b8b-b5df-71a15b32102b");
        public static Guid GdmDacDV = new System.Guid( "f33f74f7-9f35-496f-a73a-2d98e2fa1de1");
        /// <summary>
        /// GDMFlow1, 2 and 3 each have ADC, Reading, Setting, Unadjusted and Uncorrected keys,
        /// fifteen in all.
        /// </summary>
        public static Guid GDMFlow1ADC = new System.Guid( "6750d86a-e64d-43be-b484-e14586ba84c6");
        public static Guid GDMFlow1Reading = new System.Guid( "77011fcb-6358-46e8-ad0a-821d59aa1cea");
        public static Guid GDMFlow1Setting = new System.Guid( "4147b55d-935c-4e02-8641-9dd27208d926");
        public static Guid GDMFlow1Unadjusted = new System.Guid( "9f982023-0ced-4dff-aeb1-ed79766d8281");
        public static Guid GDMFlow1Uncorrected = new System.Guid( "d6ea097a-201b-4a41-a860-d53eeebc3a61");
        public static Guid GDMFlow2ADC = new System.Guid( "740312bf-9a6d-47c7-857b-dcb07d6e7775");
        public static Guid GDMFlow2Reading = new System.Guid( "7bf48786-d2e9-4d60-8345-ce73165ec330");
        public static Guid GDMFlow2Setting = new System.Guid( "fa348c4c-5140-4d27-9f58-cd208e6fe548");
        public static Guid GDMFlow2Unadjusted = new System.Guid( "c92bbb2c-cbc5-4d67-b823-89229520fe79");
        public static Guid GDMFlow2Uncorrected = new System.Guid( "e0655365-bcf1-4bf5-b355-c56a3a8622bb");
        public static Guid GDMFlow3ADC = new System.Guid( "d9bc0e02-6c21-4e6c-91c5-a8d2db907e34");
        public static Guid GDMFlow3Reading = new System.Guid( "87c06b15-4265-438d-8cf6-3f6007181daa");
        public static Guid GDMFlow3Setting = new System.Guid( "f0f9433e-f665-41f2-adbc-721c614c67c8");
        public static Guid GDMFlow3Unadjusted = new System.Guid( "8a737607-f514-4572-a63d-1c7808b2ad57");
        public static Guid GDMFlow3Uncorrected = new System.Guid( "52f7e269-4c1f-4029-844d-ac926c0f08bc");
        public static Guid GdmPressure = new System.Guid( "062331c5-911a-4953-8f7b-c34405062de5");
        public static Guid HeaderPower = new System.Guid( "bcee61ee-3fda-44a7-89c5-f6032d944390");
        /// <summary>
        /// The HeatCapacity keys include separate Polystyrene and Sapphire entries next to the cal
        /// factor. The class attaches no relation between them.
        /// </summary>
        public static Guid HeatCapacityCalFactor = new System.Guid( "c2527bd2-a06a-442b-b146-43efcd0f3b14");
        public static Guid HeatCapacityPolystyrene = new System.Guid( "458e4943-b034-4de1-8fcb-238a5bf5e4ce");
        public static Guid HeatCapacitySapphire = new System.Guid( "e6a1c801-a257-4cd7-98f5-d47d3ea6427d");
        public static Guid HeaterADC = new System.Guid( "4e5418e6-9cd6-4c52-bf68-632d0929b863");
        public static Guid HeaterC = new System.Guid( "00f51f55-133e-45b7-b8cf-0414bdb621e8");
        public static Guid HeaterMV = new System.Guid( "a4fc9d52-e122-4261-9959-02a620dd48c9");
        public static Guid HeaterUV = new System.Guid( "c6519bc6-4e76-4dfa-9d57-71b65a3769c7");
        /// <summary>
        /// The HeatFlow keys cover amplitude, normalized, sample, standard and T-numbered series.
        /// Filt and Unc suffixes mark separate keys.
        /// </summary>
        public static Guid HeatFlowAmplitude = new System.Guid( "c0f2220a-070d-49b1-b125-5a5382769795");
        public static Guid HeatFlowAmplitudeAverage = new System.Guid( "56a56962-f0c0-4a00-bae8-eb7b1b019986");
        public static Guid HeatFlowDeltaTCalibrateduV = new System.Guid( "b96c751a-83a9-46c7-8a1e-9e0a0c7d9edd");
        public static Guid HeatFlowDeltaTUV = new System.Guid( "4569ff88-92e2-4b50-8823-2b5383a0fdad");
        public static Guid HeatFlowNormalized = new System.Guid( "bd5d5f49-3420-4683-aafe-404cf5c75fa5");
        public static Guid HeatFlowNormalizedDerivative = new System.Guid( "b67fdf1f-4571-4cb8-8671-73c77b9139db");
        public static Guid HeatFlowSample = new System.Guid( "91c36cd2-8d1c-4d37-b883-ab9b3e4e0ba1");
        public static Guid HeatFlowSampleAvgWperG = new System.Guid( "7c6223ab-6a0f-4dfb-b879-829367817094");
        public static Guid HeatFlowSampleRaw_mW = new System.Guid( "b1fa9842-e3a7-4a9b-a18e-60c1b31e191f");
        public static Guid HeatFlowSampleWperG = new System.Guid( "6bafb573-d675-433c-9dbc-c067c8335fd2");
        public static Guid HeatFlowStd = new System.Guid( "9149d542-7bb6-4635-9ec3-306560599189");
        public static Guid HeatFlowStdFilt = new System.Guid( "8e8ffab0-60ac-4941-8254-29b08e09b527");
        /// <summary>
        /// HeatFlowT1, T4, T4P and T5 each have plain and Unc keys. T1, T4 and T4P also have Filt
        /// keys, and T4 alone has Term1 to Term4.
        /// </summary>
        public static Guid HeatFlowT1 = new System.Guid( "eedc57ac-bbfc-4760-8ce0-feed4f417b3d");
        public static Guid HeatFlowT1Filt = new System.Guid( "4518925e-5634-4076-80ba-806e9fe0bd5c");
        public static Guid HeatFlowT1Unc = new System.Guid( "f86fe517-c6d5-49df-943a-f32b22c0812c");
        public static Guid HeatFlowT4 = new System.Guid( "52785362-5ffc-4042-af01-e0389a26ad5f");
        public static Guid HeatFlowT4Filt = new System.Guid( "9abe4255-73a4-4d6f-8ad5-d3fc9e8c68b0");
        public static Guid HeatFlowT4P = new System.Guid( "c46ab399-8908-4bc5-956b-7d24982985d6");
        public static Guid HeatFlowT4PFilt = new System.Guid( "6946ac4e-350b-480d-9c3d-8cd33ea2f840");
        public static Guid HeatFlowT4PUnc = new System.Guid( "6d1cd4da-2ff7-45c3-8588-2e459538845a");
        public static Guid HeatFlowT4Term1 = new System.Guid( "e2b70342-7e06-4c9e-bd96-5fc3cb808e5a");
        public static Guid HeatFlowT4Term2 = new System.Guid( "64a71df5-f520-4202-ace3-ec457ec434d6");
        public static Guid HeatFlowT4Term3 = new System.Guid( "d1e8ae3a-0dec-4fd4-9bc6-a7223aeb44f9");
        public static Guid HeatFlowT4Term4 = new System.Guid( "5c22005d-20b6-4daa-8411-8ad116946903");
        public static Guid HeatFlowT4Unc = new System.Guid( "6a6c71e5-fe0d-47ea-a14b-ee9be0499ece");
        public static Guid HeatFlowT5 = new System.Guid( "40788777-d92a-48de-9024-37074c166434");
        /// <summary>
        /// IdT5HeatingRateRatio and T5Filt sit among the HeatFlowT5 keys. HeatingRateRatio, on the
        /// following lines, is a separate key from IdT5HeatingRateRatio.
        /// </summary>
        public static Guid IdT5HeatingRateRatio = new System.Guid( "9ccd2b4d-c13a-4b1f-b584-779a041788d1");
        public static Guid T5Filt = new System.Guid( "40ce822d-3c7b-445b-81f8-ca52928a1c70");
        public static Guid HeatFlowT5Unc = new System.Guid( "f132f559-ea4e-45df-9266-0027c07232d4");
        public static Guid HeatingRateRatio = new System.Guid( "e4505975-7071-49f0-b290-bb9a736ef245");
        /// <summary>
        /// The HighRes keys (DerivativeLimit, ErrorRate, HeatingRate, HeatingRateAverage, MaxRate,
        /// MinRate and Rate) are seven separate keys.
        /// </summary>
        public static Guid HighResDerivativeLimit = new System.Guid( "744859a0-970e-49b4-bb6d-68c9444e70dd");
        public static Guid HighResErrorRate = new System.Guid( "15d3f781-00d2-4f17-8ed3-afefeba8de8a");
        public static Guid HighResHeatingRate = new System.Guid( "eafce8f9-b8da-436a-b129-5d343538ba51");
        public static Guid HighResHeatingRateAverage = new System.Guid( "40dae54a-e476-417c-9d8e-94415852a11d");
        public static Guid HighResMaxRate = new System.Guid( "e6517444-0466-4e08-863b-786bc2f03237");
        public static Guid HighResMinRate = new System.Guid( "2ff5f98e-8df9-4cde-958f-1688e34e8f93");
        public static Guid HighResRate = new System.Guid( "2da04d42-966b-4520-a6dc-1d4c86aa8413");
        public static Guid Hub_BoardTemperature = new System.Guid( "6cf64e85-a721-496c-bf36-b633690e5e08");
        public static Guid Humidity = new System.Guid( "1f443503-7c39-4f8d-8ddf-b10bbe6c11ed");
        public static Guid HumidityCommanded = new System.Guid( "3fe41ed7-1a98-43e0-982e-c4f31eb5292c");
        public static Guid HumiditySetPoint = new System.Guid( "1d5c832f-eba7-4e99-ba34-e5b5672a5f3f");
        public static Guid ICoefficient = new System.Guid( "1886f1a2-6a65-4d86-a138-8040c25042c7");
        /// <summary>
        /// IdFcmObA2dBoardTempC, IdFepObA2dBoardTempC and IdGdmObA2dBoardTempC repeat one suffix
        /// under three prefixes, each with its own value.
        /// </summary>
        public static Guid IdDTAmpTempC = new System.Guid( "1fc6a1d0-8fe8-4ea1-8c80-707fecb2da53");
        public static Guid IdFcmObA2dBoardTempC = new System.Guid( "2e1cdd4b-cf99-4d0d-a66f-419089b62ff8");
        public static Guid IdFepObA2dBoardTempC = new System.Guid( "41018bb3-6e3c-4d93-b812-e7255fc79257");
        /// <summary>
        /// Each IdFilterConst name echoes a filtered key declared elsewhere; for instance,
        /// IdFilterConstDeltaTCFilt echoes DeltaTCFilt. The two values always differ, so the link
        /// is by name only.
        /// </summary>
        public static Guid IdFilterConstDeltaT0CFilt = new System.Guid( "d601466f-95fe-4371-90f3-2d32ffce25a8");
        public static Guid IdFilterConstDeltaT0CUncorrectedFilt = new System.Guid( "cb48f99a-235b-48a4-996d-2157a2825c4c");
        public static Guid IdFilterConstDeltaT0UncUVFilt = new System.Guid( "b4e548bf-d46c-43f8-9611-c6cbf015d95e");
        public static Guid IdFilterConstDeltaT0UVFilt = new System.Guid( "593d7fcd-fe19-49e5-a2b6-7eac69dd9b02");
        public static Guid IdFilterConstDeltaTCFilt = new System.Guid( "b861a9a4-562a-4473-bde2-7e839bd8968e");
        public static Guid IdFilterConstDeltaTCUncFilt = new System.Guid( "1dea29ba-7e4d-4276-8f0f-9fd8cad9ad5a");
        public static Guid IdFilterConstDeltaTUncUVFilt = new System.Guid( "b85a5d7a-a6f9-4dd5-9fe4-6d5559f8fe1f");
        public static Guid IdFilterConstDeltaTUVFilt = new System.Guid( "32f67742-67b7-43ac-9ebd-52bf0c804c0c");
        public static Guid IdFilterConstHeatFlowT1Filt = new System.Guid( "52024096-87a2-4175-9077-68824c232a70");
        public static Guid IdFilterConstHeatFlowT4Filt = new System.Guid( "92a6285c-1244-403a-8dea-702278c179c5");
        public static Guid IdFilterConstHeatFlowT5Filt = new System.Guid( "48a7dead-6586-4e50-927d-b796a01a595d");
        public static Guid IdFilterConstT0CFilt = new System.Guid( "e999d44c-8c09-4542-99eb-f8de27aa1422");
        public static Guid IdGdmObA2dBoardTempC = new System.Guid( "691f67cf-88ff-466b-8a5e-c9ae9ab34932");
        /// <summary>
        /// IdRealReferenceTemperature and IdRealSampleTemperature are separate from
        /// ReferenceTemperature_C and SampleTemperature.
        /// </summary>
        public static Guid IdRealReferenceTemperature = new System.Guid( "7a0ee077-bc38-4ba5-9b9a-fb9b51806e68");
        public static Guid IdRealSampleTemperature = new System.Guid( "df313040-4109-4027-80db-547fe9bfb947");
        public static Guid IntegralTerm = new System.Guid( "4200e539-7bcf-4c35-83fb-9c89b1678f9c");
        /// <summary>
        /// IsCooling, IsModulating and IsRamping are separate from the IdFepIsCooling and
        /// IdFepIsRamping keys above. Looking up one never finds data stored under the other.
        /// </summary>
        public static Guid IsCooling = new System.Guid( "c0c43195-7fe6-4ea1-af11-b088fc7875cf");
        public static Guid IsExothermDown = new System.Guid( "1ac6b687-898c-4bb0-bb24-cb9314093fdd");
        public static Guid IsHelium = new System.Guid( "a55d6485-7511-4938-8518-36c17aa454fc");
        public static Guid IsModulating = new System.Guid( "4248f9e4-9781-4ae8-aaab-00f919f56f53");
        public static Guid IsRamping = new System.Guid( "1d11ab33-8355-4b9c-9b13-2f261ce07d30");
        /// <summary>
        /// The LfaSecondary keys cover C, uV, V, ADC and Corrected_C, five separate keys.
        /// </summary>
        public static Guid LfaSecondary_C = new System.Guid( "68475219-d31f-4943-884b-2975e8efa6c0");
        public static Guid LfaSecondary_uV = new System.Guid( "4f40d627-8289-4936-b913-cfd550f1c5e9");
        public static Guid LfaSecondary_V = new System.Guid( "4b16a863-32a4-4804-81f2-ff07e67a309f");
        public static Guid LfaSecondaryADC = new System.Guid( "9914e71b-4f78-4ef5-851c-c3155a5bd7c1");
        public static Guid LfaSecondaryCorrected_C = new System.Guid( "8f9e6773-fe63-4f11-92ce-944612708595");
        public static Guid Lid_BoardTemperature = new System.Guid( "4cbf47a6-0519-43e0-b3f6-b988fd7c5cf8");
        /// <summary>
        /// The LNCS keys include separate PressureRateDecreasing and PressureRateIncreasing keys,
        /// not one signed rate.
        /// </summary>
        public static Guid LNCSEvaporatorTemperature = new System.Guid( "d11e0e23-94b8-4ba2-a3c8-c409a2277917");
        public static Guid LNCSLevel = new System.Guid( "996e58d8-ddc8-4941-89ee-e77c32ab3ab3");
        public static Guid LNCSLiquidDetectTemperature = new System.Guid( "bb47b8cc-2918-49ca-89f6-652aea130f61");
        public static Guid LNCSLiquidDetectTemperatureRate = new System.Guid( "7643922d-9dec-45fc-a436-ba6f21053886");
        public static Guid LNCSPressureRateDecreasing = new System.Guid( "fe02c903-2b2f-4d1f-aad3-878aca1d9cec");
        public static Guid LNCSPressureRateIncreasing = new System.Guid( "5f50d0f6-ac36-4420-b69c-9207d8ca018c");
        public static Guid LNCSPressureSetpoint = new System.Guid( "121925a9-de7a-4d34-9788-98d49991355c");
        public static Guid LNCSReferenceTemperature = new System.Guid( "173a87da-b3ee-4058-8407-f49ea63124a6");
        /// <summary>
        /// The LNP keys use Amps and Vlts suffixes. The IdLnp keys near the end of the class are a
        /// separate set.
        /// </summary>
        public static Guid LNP_TankLevel = new System.Guid( "9a9de44f-a248-4ac3-bd0f-62fe66fd9c35");
        public static Guid LNPFillVlvAmps = new System.Guid( "885efac9-dff9-471a-b9c8-abf8b0f18499");
        public static Guid LNPFillVlvVlts = new System.Guid( "a40f751f-3b0b-4b68-85ac-74dfd758ca53");
        public static Guid LNPHtrTempC = new System.Guid( "97c12a3a-20fa-4da5-83f3-e0ad4c1539b9");
        public static Guid LNPPumpMtrAmps = new System.Guid( "aba6a7ca-4f8f-42e9-8e03-c856db11418d");
        public static Guid LNPPumpMtrVlts = new System.Guid( "2d0fdf36-0924-41bc-84bd-439c362d6eb2");
        public static Guid LNPVentVlvAmps = new System.Guid( "6aa623cc-cc4a-4564-a36f-7d9b2c57865b");
        public static Guid LNPVentVlvVlts = new System.Guid( "36942b52-999b-4730-96ef-28380527a45a");
        public static Guid LnRateRatio = new System.Guid( "342a384d-3098-4671-89ee-8aabd78a408b");
        public static Guid LogPreExponentialFactor = new System.Guid( "cc6cdec1-b2ab-479a-9639-0c69cb1e7711");
        public static Guid MagnetCorrection = new System.Guid( "8b9aa830-d3f1-4c32-8f0a-b56f660b01c2");
        public static Guid MassSpecCurrent = new System.Guid( "15fccc1b-159e-4f20-b313-358353933513");
        /// <summary>
        /// These RMS keys reuse the names of the IdFcm keys above without the prefix. Their values
        /// differ from those keys.
        /// </summary>
        public static Guid PowerSupplyPosCurrentRms = new System.Guid( "8fde8e1c-85fa-4c85-b5b1-77f4baae99d0");
        public static Guid PowerSupplyNegCurrentRms = new System.Guid( "a7e8fe2e-7354-4db0-a859-fa3e12f7ef77");
        public static Guid FurnaceACurrentRms = new System.Guid( "1b4d8f33-590c-4d01-852e-462ad05c6a12");
        public static Guid FurnaceBCurrentRms = new System.Guid( "2ad0500f-8b1a-4bfb-a980-c86a0f3cf0b6");
        public static Guid PowerSupplyPosVoltageRms = new System.Guid( "21c8cd10-58de-4741-b075-e110ae0f0a78");
        public static Guid PowerSupplyNegVoltageRms = new System.Guid( "cdf11bda-49b3-4bde-98a7-f529612d0017");
        public static Guid FurnaceBVoltageRms = new System.Guid( "fc183536-41b0-41e2-a705-1b9aaf86e3f5");
        public static Guid FurnaceABVoltageRms = new System.Guid( "52046aff-3a01-41fd-aa4b-a4512d65c761");
        public static Guid MassSpecMass = new System.Guid( "05ee4444-19f8-4d2c-8af3-1f5115350168");
        /// <summary>
        /// The MDSC keys mix weight-adjusted and plain forms. NormalizedMDSCHeatFlow, declared
        /// later, is yet another key.
        /// </summary>
        public static Guid MDSCHeatCapacityNonReversingAdjustedWeight_JpergC = new System.Guid("99012a82-379a-4372-be9c-1e009fd20e67");
        public static Guid MDSCHeatCapacityReversingWeightAdjusted_JpergC = new System.Guid("6211c6fc-56a2-41bc-9fa4-46be2550a06b");
        public static Guid MDSCHeatCapacityTotal = new System.Guid( "78c85dcf-c47c-4fd3-a064-5c7dcb03fabf");
        public static Guid MDSCHeatFlow = new System.Guid( "9d5b5176-0170-4f6b-bc50-b8e96398b154");
        /// <summary>
        /// MDSCHeatFlowDeviation has Cosine and Sine keys, and each of those has an Avg form, five
        /// keys in all.
        /// </summary>
        public static Guid MDSCHeatFlowDeviation = new System.Guid( "f35335d9-5c53-48cd-a638-51c673c0d2ac");
        public static Guid MDSCHeatFlowDeviationCosine = new System.Guid( "42c61c14-ab7e-4150-bcf0-d173fcd663c8");
        public static Guid MDSCHeatFlowDeviationCosineAvg = new System.Guid( "fbf17bc5-c1bd-4c56-b920-7900880ca5ff");
        public static Guid MDSCHeatFlowDeviationSine = new System.Guid( "13068b01-38e9-47cb-9d2d-c10e356735f5");
        public static Guid MDSCHeatFlowDeviationSineAvg = new System.Guid( "06b4b894-ecd8-44f0-8bec-28c7a92a288a");
        public static Guid MDSCHeatFlowNonReversingWeightAdjusted_Wperg = new System.Guid( "9ebf6f40-4985-4d4b-8366-701f92473a08");
        public static Guid MDSCHeatFlowReversingWeightAdjusted_Wperg = new System.Guid( "7a17b1a2-a18d-45bb-97f3-cc1187a1a423");
        public static Guid MDSCWeightAdjustedHeatCapacityTotal = new System.Guid( "a359e6f3-4b1b-4526-8500-690dac3c8766");
        public static Guid MercurySDT_HeatFlowCalibration_ECurve = new System.Guid( "55b9dd58-10bb-4450-ac00-18ea547c319f");
        /// <summary>
        /// MeterTempADC, MeterTemperature_C, MeterTemperature_mV and MeterTemperatureAvg_C are
        /// separate from the SampleMeterTemp and RefMeterTemp keys.
        /// </summary>
        public static Guid MeterTempADC = new System.Guid( "453366c6-5a47-40d6-8abb-00cd68a1c607");
        public static Guid MeterTemperature_C = new System.Guid( "6e2c16d7-d8b1-4f91-ae6f-d0b8f03075ce");
        public static Guid MeterTemperature_mV = new System.Guid( "1332334b-1124-478b-adc7-5a1553e77895");
        public static Guid MeterTemperatureAvg_C = new System.Guid( "7f49433b-b63c-422c-b7a0-eada2097b4d0");
        public static Guid mLPerMinOnly = new System.Guid( "cb7ed833-bdf4-489b-a091-b87371f8f135");
        /// <summary>
        /// Modulated_ with an underscore marks a different family from IdModulated.
        /// Modulated_Cosine and IdModulatedCosine, for example, hold different values.
        /// </summary>
        public static Guid Modulated_Average_ReferencePanTemperature = new System.Guid( "6803fa91-43ce-4087-a2aa-0111acb21517");
        public static Guid Modulated_Average_SamplePanTemperature = new System.Guid( "3136c4a0-a5a8-4eee-94fa-e3d4119aef77");
        public static Guid Modulated_Cosine = new System.Guid( "69471821-2187-41e9-973e-d88d84fa5a39");
        public static Guid Modulated_HeatCapacity = new System.Guid( "b3c89791-0169-41a4-898c-2e5bf30ce733");
        public static Guid Modulated_HeatCapacityNonReversingFinal = new System.Guid( "caa61138-26b2-49eb-9d6f-86333b08d075");
        public static Guid Modulated_HeatCapacityReversingUncFinal = new System.Guid( "002c85d4-3290-4ef8-9ef0-47d359113199");
        public static Guid Modulated_HeatFlowAmplitudeFilt = new System.Guid( "1268239a-7805-4473-a589-134efacd8734");
        public static Guid Modulated_HeatFlowFilt = new System.Guid( "1a9f8a26-3842-4844-85e3-3197905a022e");
        public static Guid Modulated_HeatFlowNonReversingFinal = new System.Guid( "dc607c09-e647-4757-ba26-197a336eddb2");
        public static Guid Modulated_HeatFlowPhaseFilt = new System.Guid( "d9020850-5cb6-445d-97e4-0ac658e546ba");
        public static Guid Modulated_HeatFlowPhaseShift = new System.Guid( "f472e67b-e2e2-415d-9998-40d42c0e2c5d");
        /// <summary>
        /// The PCA keys come in Reference and Sample forms, and both also have Normalized forms
        /// declared later.
        /// </summary>
        public static Guid Modulated_PCAReferenceHeatFlow = new System.Guid( "ae679a03-1622-41aa-a310-8e8cb66a6339");
        public static Guid Modulated_PCASampleHeatFlow = new System.Guid( "92d06544-004e-4db9-bb53-1b3650f5e3d2");
        public static Guid Modulated_PhaseAngle = new System.Guid( "c43406fe-f273-4a77-8f3c-80636883e2f7");
        /// <summary>
        /// The reference and sample keys in this family run in parallel: ApparentHeatCapacity,
        /// HeatFlowAmplitudeFilt, HeatFlowCosineAmplitudeFilt, HeatFlowFilt, HeatFlowPhaseFilt,
        /// HeatFlowSineAmplitudeFilt and the pan temperature keys.
        /// </summary>
        public static Guid Modulated_ReferenceApparentHeatCapacity = new System.Guid( "e3310b50-e589-452d-ba89-7df36c740278");
        public static Guid Modulated_ReferenceHeatFlowAmplitudeFilt = new System.Guid( "0fde9e8a-793a-4406-8d13-d70732fa87f3");
        public static Guid Modulated_ReferenceHeatFlowCosineAmplitudeFilt = new System.Guid( "3208beed-aa3e-40dd-9ecd-71e0c81a58bc");
        public static Guid Modulated_ReferenceHeatFlowFilt = new System.Guid( "6e23a7c6-d124-4b43-8d57-75db15350b77");
        public static Guid Modulated_ReferenceHeatFlowPhaseFilt = new System.Guid( "c27d1c8a-b7d5-4817-b2a3-d3542a82bf21");
        public static Guid Modulated_ReferenceHeatFlowSineAmplitudeFilt = new System.Guid( "63b346f0-d470-4d62-9eb0-e20cf39b696e");
        public static Guid Modulated_ReferencePanTemperatureAmplitudeFilt = new System.Guid( "7d10f92a-2aa4-4785-abb8-a1d30c585144");
        public static Guid Modulated_ReferencePanTemperatureFilt = new System.Guid( "2e83ea9e-3266-477a-b091-aa35ff8e2bb1");
        public static Guid Modulated_ReferenceTemperatureCosineAmplitudeFilt = new System.Guid( "9cca5a3b-9226-44cc-aea1-f45cdd26f728");
        public static Guid Modulated_ReferenceTemperatureSineAmplitudeFilt = new System.Guid( "45f90b96-bd19-41a4-9ebe-aa2602445205");
        public static Guid Modulated_ReversingHeatCapacityFinal = new System.Guid( "16bd2050-d685-4ecc-9c37-1eb7c0f1e4d6");
        public static Guid Modulated_ReversingHeatFlowFinal = new System.Guid( "084f4c4c-171b-49ee-ae9e-5dd2d8944139");
        public static Guid Modulated_SampleApparentHeatCapacity = new System.Guid( "f80f4669-fdce-46b6-bb0e-c526b316809f");
        public static Guid Modulated_SampleHeatFlowAmplitudeFilt = new System.Guid( "23e437a4-c5ed-43d4-bb2a-d0ae0c31cd91");
        public static Guid Modulated_SampleHeatFlowCosineAmplitudeFilt = new System.Guid( "7039ff1d-8e3c-4387-9a4f-44a9089d31bb");
        public static Guid Modulated_SampleHeatFlowFilt = new System.Guid( "cbeaf112-052f-47ac-8ed3-61183ed5c77a");
        public static Guid Modulated_SampleHeatFlowPhaseFilt = new System.Guid( "26e63994-edbb-4fe6-8bf9-0fc8028b34ba");
        public static Guid Modulated_SampleHeatFlowSineAmplitudeFilt = new System.Guid( "96d75288-80ed-465f-b762-e48b89f382f9");
        public static Guid Modulated_SamplePanTemperatureAmplitudeFilt = new System.Guid( "92a2c59a-dc69-402f-bb2d-e27c79ac5bdc");
        public static Guid Modulated_SamplePanTemperatureFilt = new System.Guid( "bb522bbf-b351-4b5a-b371-b0aaae29fed2");
        public static Guid Modulated_SampleTemperatureCosineAmplitudeFilt = new System.Guid( "33848182-776b-4f62-a8d7-640b9d4ffbdc");
        public static Guid Modulated_SampleTemperatureSineAmplitude = new System.Guid( "278d8bfb-6329-48ca-a667-f8cefca5cb59");
        public static Guid Modulated_SampleTemperatureSineAmplitudeFilt = new System.Guid( "55cb2c36-7589-4b16-9790-4bc0bf2a9312");
        public static Guid Modulated_Sine = new System.Guid( "531ec6a8-d35a-4b9d-83dc-7f40ceb29022");
        public static Guid Modulated_T0HeatCapacity = new System.Guid( "aeb6ea04-ce53-4352-b493-d91b88663d5f");
        /// <summary>
        /// This literal is in braced, upper-case form. Parsing accepts braces and either letter
        /// case, while Guid.ToString() returns lower-case hyphenated text without braces, so
        /// printing this field gives a different string from the literal.
        /// </summary>
        public static Guid InPhaseHeatCapacity = new System.Guid(" {CC86D8C5-B6CB-42FF-9035-D3AD17C45630}");
        public static Guid OutOfPhaseHeatCapacity = new System.Guid(" {3F860E53-D22D-4DD1-BB4D-E960728D5975}");
        public static Guid InPhaseHeatFlow = new System.Guid(" {5D931613-BAC2-4D9A-966C-6C6D9BDA2885}");
        public static Guid OutOfPhaseHeatFlow = new System.Guid(" {A231F4BE-2299-4EE6-894E-816BE20F63E1}");
        /// <summary>
        /// The four Normalized in-phase and out-of-phase keys use the same braced upper-case form.
        /// Their values are distinct from the four keys above.
        /// </summary>
        public static Guid InPhaseHeatCapacityNormalized = new System.Guid(" {6877ED40-42F3-4B5F-A84D-53676454E375}");
        public static Guid OutOfPhaseHeatCapacityNormalized = new System.Guid(" {39125A20-F87C-484D-87C4-879F2743D375}");
        public static Guid InPhaseHeatFlowNormalized = new System.Guid(" {9B4B6083-4A52-4EDF-B3A6-695300340708}");
        public static Guid OutOfPhaseHeatFlowNormalized = new System.Guid(" {7D59F5E4-0A59-4D2E-9778-9188A81BE317}");
        /// <summary>
        /// The Modulated_T0 keys outnumber the Modulated_T1 keys below. A T0 key does not imply a
        /// matching T1 key.
        /// </summary>
        public static Guid Modulated_T0HeatCapacityNonReversing = new System.Guid( "f4531ee2-5d1d-4c59-8d37-164b97474874");
        public static Guid Modulated_T0HeatCapacityReversingUnc = new System.Guid( "6fbf0c69-f6ab-457a-94b5-c6ed47eac85d");
        public static Guid Modulated_T0HeatFlowNonReversing = new System.Guid( "07649fd4-427a-414d-a113-d38d587970ea");
        public static Guid Modulated_T0ReferenceHeatCapacity = new System.Guid( "66ff13d5-5185-4f64-aedd-0656deb64073");
        public static Guid Modulated_T0ReversingHeatCapacity = new System.Guid( "ef719f19-06ca-436f-8318-0d73cfa836f8");
        public static Guid Modulated_T0ReversingHeatFlow = new System.Guid( "04cca88f-72c0-4475-8842-43dd26219579");
        public static Guid Modulated_T0ReversingSampleHeatFlow = new System.Guid( "39e931dd-516f-47be-b46a-acddc2369f75");
        public static Guid Modulated_T0SampleHeatCapacity = new System.Guid( "792844d2-a1da-4048-8f10-c944d207cf1f");
        public static Guid Modulated_T0TotalHeatFlow = new System.Guid( "7a18ce84-e5b6-43a2-ac8e-4c4bbd7142b4");
        /// <summary>
        /// The Modulated_T1 keys are separate from ModulatedT1HeatCapacityReversingUnc, which is
        /// declared a few lines later without the underscore after Modulated.
        /// </summary>
        public static Guid Modulated_T1HeatCapacityNonReversing = new System.Guid( "7e6b443b-de19-4bb5-8523-749c3f77bde9");
        public static Guid Modulated_T1HeatCapacityReversing = new System.Guid( "ece6760e-d60e-4f27-b123-7d84b544a1ff");
        public static Guid Modulated_T1HeatFlowNonReversing = new System.Guid( "68c725e4-12f9-418d-9d36-2aa28b43d57c");
        public static Guid Modulated_T1ReversingHeatFlow = new System.Guid( "ec796bae-ed5c-47fd-aa0a-aa6f6951b8a2");
        public static Guid Modulated_T1TotalHeatFlow = new System.Guid( "803fbaa4-f131-49bb-9363-e0d06cc61220");
        public static Guid Modulated_Temperature = new System.Guid( "7bfba66c-3dfb-42d8-9e74-12ac2de1cff3");
        public static Guid Modulated_TemperatureAmplitudeFilt = new System.Guid( "8da3b0a5-cc8b-4fec-b5f3-6d387a90e160");
        public static Guid Modulated_TemperatureFilt = new System.Guid( "0efcc6a3-9b0c-4860-904a-603766a9c6b6");
        public static Guid Modulated_TotalHeatFlowFinal = new System.Guid( "f7b19d49-6985-499d-81bb-c15b2be50131");
        public static Guid Modulated_UnderlyingHeatingRate = new System.Guid( "94448e44-339f-4ebd-a640-aa41c32c06b1");
        public static Guid Modulated_UnderlyingReferenceRate = new System.Guid( "15001e29-fdee-4105-a258-3d475610fc2c");
        public static Guid Modulated_UnderlyingSampleRate = new System.Guid( "03122cc7-712c-4891-a3f9-3813070c320e");
        public static Guid ModulatedT1HeatCapacityReversingUnc = new System.Guid( "f9c16315-5c3b-4ba7-a25c-997d94aafe05");
        /// <summary>
        /// ModulationAmplitude and ModulationPeriod are plain keys. MTGA_TemperaturePeriod and
        /// MTGAPointsPerPeriod, further down, are separate keys.
        /// </summary>
        public static Guid ModulationAmplitude = new System.Guid( "dd2a34bc-7891-4751-82b0-a34665c9a8f6");
        public static Guid ModulationPeriod = new System.Guid( "9e5ad302-0a13-4876-a228-4bf899a5e445");
        /// <summary>
        /// MTGA_ with an underscore and MTGA without one are different families. MTGA_Cosine and
        /// MTGACosine, MTGA_Sine and MTGASine, and MTGA_PhaseAngle and MTGAPhaseAngle each hold two
        /// different values.
        /// </summary>
        public static Guid MTGA_ActivationEnergykJ = new System.Guid("b1afc8a5-7fb7-4281-9968-0dd3e4f27b3b");
        /// <summary>
        /// Several MTGA_ literals in this stretch carry a leading space, which trimming removes
        /// before parsing.
        /// </summary>
        public static Guid MTGA_AverageBaselineSubtractedTemperature = new System.Guid(" a5ac2132-79c2-4e71-b4e2-c6d33a280296");
        public static Guid MTGA_AverageBaselineSubtractedTemperatureCosine = new System.Guid(" 9453b680-6485-458a-bb33-fe59fd9bd9c6");
        public static Guid MTGA_AverageBaselineSubtractedTemperatureSine = new System.Guid(" ef838099-6399-4a03-8491-85a6b7678be0");
        public static Guid MTGA_AverageBaselineSubtractedWeight = new System.Guid(" 2c62461d-08b6-4e8f-85de-cf9ea0b40bb0");
        public static Guid MTGA_AverageBaselineSubtractedWeightCosine = new System.Guid(" 32e4c30c-14b7-48e2-b30c-efd32510f300");
        public static Guid MTGA_AverageBaselineSubtractedWeightSine = new System.Guid(" bc79c73d-2a4d-4579-96d8-13572e079115");
        public static Guid MTGA_BaselineSubtractedTemperature = new System.Guid(" 59fa8fdd-b4e0-454d-9b24-8bfe874b588c");
        public static Guid MTGA_BaselineSubtractedTemperatureCosine = new System.Guid(" aa648cc9-2a94-4495-af95-ee301819a71c");
        public static Guid MTGA_BaselineSubtractedTemperatureSine = new System.Guid(" 9c51d2e0-24e6-47b3-9db4-a24db3827221");
        /// <summary>
        /// The baseline-subtracted weight keys (plain, Cosine and Sine, with Average forms above)
        /// parallel the temperature keys. Each is separate.
        /// </summary>
        public static Guid MTGA_BaselineSubtractedWeight = new System.Guid(" cfc54fa5-9f2e-4b13-b85e-b410249be852");
        public static Guid MTGA_BaselineSubtractedWeightCosine = new System.Guid(" 966f5423-89a0-4a55-95d3-663569b8441d");
        public static Guid MTGA_BaselineSubtractedWeightSine = new System.Guid(" 02dfdefb-6588-4bad-a9af-15e8c083fca7");
        public static Guid MTGA_ClumpingFactor = new System.Guid( "7a28b362-7dad-44b2-9b4f-abb7f3facd53");
        public static Guid MTGA_Cosine = new System.Guid( "cfa8976f-9f94-44ca-af62-2df43c1605d8");
        public static Guid MTGA_DeltaWeight = new System.Guid( "5f59c24b-6204-45d4-a568-0b8c0cc77466");
        public static Guid MTGA_DeltaWeightQtrDelay = new System.Guid( "1c264833-a7eb-45ae-994b-582fed6721b8");
        public static Guid MTGA_DerivAvgWeight = new System.Guid( "7a9748e8-ea41-4255-ac46-dc5820fdd444");
        public static Guid MTGA_DerivWeightAmp = new System.Guid( "6848236f-02a1-4d9b-a034-e10607d99c12");
        public static Guid MTGA_LogPreExp = new System.Guid( "8f1e2628-d02a-4ec0-b875-3da6b8e99809");
        public static Guid MTGA_ModulatedAbsoluteTemperature = new System.Guid(" 82a82897-7ec1-48fa-936c-9b6d53dcfb81");
        public static Guid MTGA_PhaseAngle = new System.Guid( "d14cdbc3-b637-4af2-a86c-6c5c543405e0");
        public static Guid MTGA_RawModulatedTemperature = new System.Guid( "4ee4bf17-3e01-4624-94a2-845b795bac13");
        public static Guid MTGA_SetTemperatureAmplitude = new System.Guid( "9c84eb30-c30e-481b-9a7f-5e1b1fe8ce06");
        public static Guid MTGA_Sine = new System.Guid( "058e8aad-50e4-40ee-bc7d-4f2960f1e10e");
        /// <summary>
        /// MTGA_SVGDerivAvgWeight and MTGAWeightSVGDerivative, declared later, differ in prefix
        /// style and in value.
        /// </summary>
        public static Guid MTGA_SVGDerivAvgWeight = new System.Guid( "3b1f6cbc-5902-49ce-98e7-4fc32bdb2bf3");
        public static Guid MTGA_Temperature = new System.Guid( "27854609-1cb2-4257-aaa3-135006aa46a8");
        public static Guid MTGA_TemperatureAmpAdjFactor = new System.Guid( "76c6ab92-bcd7-4ddc-9f81-fdfd25894af3");
        public static Guid MTGA_TemperatureAmplitudeFilt = new System.Guid( "c7fe1816-b814-4089-902d-43908935f285");
        public static Guid MTGA_TemperatureAmplitudeUnfiltered = new System.Guid(" 3c4207a0-a98e-4bab-b3fb-e08b63365541");
        public static Guid MTGA_TemperatureAveraged = new System.Guid( "64f1b5a4-5d18-4158-886f-d89aa39ff2a4");
        public static Guid MTGA_TemperatureCosine = new System.Guid( "70b37c96-ed12-4aa6-985a-f19a3de81407");
        public static Guid MTGA_TemperatureFilt = new System.Guid( "01e8e0ca-136b-4899-aeec-c65f97bdb198");
        public static Guid MTGA_TemperaturePeriod = new System.Guid( "1511ca0d-1af5-4968-9065-b0294234cd4f");
        public static Guid MTGA_TemperaturePhase = new System.Guid( "64458668-9e64-4d0c-8396-6191b94a4dde");
        public static Guid MTGA_TemperatureSine = new System.Guid( "67265ec0-ec09-4b92-8232-f0cd18371d13");
        /// <summary>
        /// The MTGA_Weight keys include Filtered and FilteredHalfPeriod forms.
        /// MTGAWeightAvgFiltered and MTGAWeightAvgFilteredHalfPeriod, further down, are separate
        /// keys.
        /// </summary>
        public static Guid MTGA_Weight = new System.Guid( "b9b1e4b8-d002-44a6-8fa7-b5b2d838828b");
        public static Guid MTGA_WeightAmplitude = new System.Guid( "9301aa52-789e-4d87-8b0f-951390d8eead");
        public static Guid MTGA_WeightAmplitudeUnfilt = new System.Guid( "a00976b8-5fc7-48f9-9524-c85a633b084e");
        public static Guid MTGA_WeightAveraged = new System.Guid( "4ca86026-cff7-45b4-90cd-f2f263bfd497");
        public static Guid MTGA_WeightFiltered = new System.Guid( "7379410c-07dd-4182-85b9-9d613b6a851c");
        public static Guid MTGA_WeightFilteredHalfPeriod = new System.Guid( "3ca13f13-591f-4ed5-bb39-8e992b5937c5");
        public static Guid MTGA_WeightPhase = new System.Guid( "cc84890a-9fd8-4af9-942a-6a2f7c197f0a");
        public static Guid MTGA_WeightRateLogRatio = new System.Guid( "face5d9b-2ac6-4e8c-8c63-96afc8effa47");
        public static Guid MTGACosine = new System.Guid( "9b6088db-deb4-4480-8983-32db142e908a");
        public static Guid MTGAPhaseAngle = new System.Guid( "d08ed0ee-c188-4044-87ea-8f2e447daa2e");
        public static Guid MTGAPointsPerPeriod = new System.Guid( "3efd28ec-5d93-4207-9e6e-fc972c801706");
        public static Guid MTGASine = new System.Guid( "c49fc921-c5ab-4f95-bff8-bfbdc32d8ce5");
        /// <summary>
        /// MTGATemperatureAvgFiltered has a _K form on the next line. MTGATemperatureInverse_K is
        /// another key, and no conversion links them in this class.
        /// </summary>
        public static Guid MTGATemperatureAvg = new System.Guid( "c024cd83-7053-4147-b428-bab1d6781bee");
        public static Guid MTGATemperatureAvgFiltered = new System.Guid( "3e343ab9-f386-4c2b-8146-b92834a20b86");
        public static Guid MTGATemperatureAvgFiltered_K = new System.Guid( "901ebf69-fef3-4c01-bbdf-94a25335dbbf");
        public static Guid MTGATemperatureDeviation = new System.Guid( "f413fc02-8519-4123-9d4c-37933ba882a5");
        public static Guid MTGATemperatureDeviationCosine = new System.Guid( "3bbc4908-3e8c-4a6e-86cd-d8b870049409");
        public static Guid MTGATemperatureDeviationCosineAvg = new System.Guid( "e25b7a21-0b1d-4874-be45-0234b5a7d6cd");
        public static Guid MTGATemperatureDeviationSine = new System.Guid( "34dd8211-54a6-4ea1-8bb4-a333dc55cadd");
        public static Guid MTGATemperatureDeviationSineAvg = new System.Guid( "2b3f17e9-74d5-481b-b101-66767ea814b7");
        public static Guid MTGATemperatureInverse_K = new System.Guid( "a8ff01f6-2282-4da7-8c72-474538fbabdc");
        public static Guid MTGATemperatureModulatedAmplitude = new System.Guid( "9f0e75da-8b2c-404c-a85e-92f98ceb37d2");
        public static Guid MTGATemperatureModulatedPhase = new System.Guid( "6ec23435-d1d9-4e4d-97b0-497b8b8eb7e1");
        public static Guid MTGAWeightAvg = new System.Guid( "321548ba-4209-4c16-a436-9e8fa47dbfaa");
        public static Guid MTGAWeightAvgFiltered = new System.Guid( "6d0efe41-b900-47c4-b2dc-8de438e1685f");
        public static Guid MTGAWeightAvgFilteredHalfPeriod = new System.Guid( "7d08d6dd-3c20-4600-808f-e748020de1f7");
        public static Guid MTGAWeightDelta = new System.Guid( "7aeb77c2-7202-4dda-b1a7-a1056a3a3c53");
        /// <summary>
        /// The MTGAWeightDeviation keys run plain, Cosine, CosineAvg, Sine and SineAvg. The
        /// MTGATemperatureDeviation keys above have the same five suffixes.
        /// </summary>
        public static Guid MTGAWeightDeviation = new System.Guid( "7fdf3d47-263c-4197-b44e-4cbf04a919d9");
        public static Guid MTGAWeightDeviationCosine = new System.Guid( "30bbc50a-6c47-4b03-bd97-bdad04308ff8");
        public static Guid MTGAWeightDeviationCosineAvg = new System.Guid( "ba4babf7-6826-4b22-a1fe-78734d71af0f");
        public static Guid MTGAWeightDeviationSine = new System.Guid( "51699aef-e3ed-4298-87da-a86cea4bcf4c");
        public static Guid MTGAWeightDeviationSineAvg = new System.Guid( "0b1b252b-2bd4-492c-ad62-9f1ef6dd0b5a");
        public static Guid MTGAWeightModulated = new System.Guid( "76e1fe46-8170-403d-982d-510b039c1993");
        public static Guid MTGAWeightModulatedAmplitude = new System.Guid( "4bda7bdc-cfae-4ebe-92e9-3cab8a043548");
        public static Guid MTGAWeightModulatedPhase = new System.Guid( "3193e8cf-4a79-4878-a1bc-b4b804838b9e");
        public static Guid MTGAWeightPercent = new System.Guid( "cd2da7f1-d13b-452d-986b-4560d4307c62");
        public static Guid MTGAWeightPercentRateOfWeightChange = new System.Guid( "e700c4a7-b0c7-4fbb-b0a1-3fef038e784a");
        public static Guid MTGAWeightSVGDerivative = new System.Guid( "676381bf-043e-4caf-bb15-dbfc257f15c2");
        /// <summary>
        /// The five Normalized coefficient keys match Cr, Cs, CsA, CsB and GarvaNex above. There
        /// are no Normalized R coefficients in the class.
        /// </summary>
        public static Guid NormalizedCoefficientCr = new System.Guid( "19780637-7d0f-4af0-a5cc-cc79e587d5f8");
        public static Guid NormalizedCoefficientCs = new System.Guid( "cf78583f-cbaf-4302-88e7-2d38125c1892");
        public static Guid NormalizedCoefficientCsA = new System.Guid( "d2f190ff-2aa6-45b1-9380-d7dcb3adb397");
        public static Guid NormalizedCoefficientCsB = new System.Guid( "d346bfc4-50cc-45c2-a6bd-7a6993f28858");
        public static Guid NormalizedCoefficientGarvaNex = new System.Guid( "eee2015f-2b01-4056-a1b0-d5c3b0c3af72");
        /// <summary>
        /// NormalizedCperMG sits among names that use other units. The mg part is part of the name
        /// only.
        /// </summary>
        public static Guid NormalizedCperMG = new System.Guid( "191a65eb-521d-4e6c-a8e2-b45add1e7158");
        public static Guid NormalizedDirectHeatCapacity = new System.Guid( "ad0554cb-a6c9-492e-98f0-8c90d5d4fa34");
        public static Guid NormalizedDirectHeatCapacityUnc = new System.Guid( "4e24161b-3ec2-48cd-8cce-37e584ebcb64");
        public static Guid NormalizedHeatCapStd = new System.Guid( "d1832707-ced4-4aa1-8f1c-3dca3de464e2");
        public static Guid NormalizedHeatFlow = new System.Guid( "58cc852f-1cbf-43b3-a3f9-7135b826d88a");
        public static Guid NormalizedHeatFlowStd = new System.Guid( "194af456-fd28-4627-90ae-28086ff4a5f7");
        public static Guid NormalizedHeatFlowStdFilt = new System.Guid( "ec0c6b82-a8d6-4a6d-8a78-aa8af31f717d");
        /// <summary>
        /// The NormalizedHeatFlow T keys mirror the HeatFlow T keys, though not one for one. Check
        /// each name before assuming a Normalized counterpart exists.
        /// </summary>
        public static Guid NormalizedHeatFlowT1 = new System.Guid( "32bed1cc-ce72-48a4-8f63-904cfafee9a8");
        public static Guid NormalizedHeatFlowT1Filt = new System.Guid( "5cb0c767-ede9-4071-8393-43e65b4cd428");
        public static Guid NormalizedHeatFlowT1Unc = new System.Guid( "30bf23f5-6395-41fa-bbbb-5b5d8b94cf9e");
        public static Guid NormalizedHeatFlowT4 = new System.Guid( "ddd6004e-3a8b-4678-b64c-8e18377cfa1e");
        public static Guid NormalizedHeatFlowT4Filt = new System.Guid( "2f439627-5d91-4601-8d62-80a8789b7a4c");
        public static Guid NormalizedHeatFlowT4P = new System.Guid( "8280a8f3-deb7-4c55-9b34-566b52faf276");
        public static Guid NormalizedHeatFlowT4PFilt = new System.Guid( "21c0a737-7077-4a89-86d7-18f481c45045");
        /// <summary>
        /// HeatFlowNormalizedPerMah breaks the alphabetical order, sitting among the
        /// NormalizedHeatFlowT4P keys. Its position has no effect on its value.
        /// </summary>
        public static Guid HeatFlowNormalizedPerMah = new System.Guid("a712b91e-4c3d-4e8f-9a01-2b3c4d5e6f01");
        public static Guid NormalizedHeatFlowT4PUnc = new System.Guid( "12e91306-de13-4405-ae23-4da38bf23d0e");
        public static Guid NormalizedHeatFlowT4Term1 = new System.Guid( "2dcddba8-444f-4538-bf94-645b7f9f671b");
        public static Guid NormalizedHeatFlowT4Term2 = new System.Guid( "18f92bb1-1136-4ff6-beca-7a5c49804e0c");
        public static Guid NormalizedHeatFlowT4Term3 = new System.Guid( "4f1ef7e6-c404-43a0-a111-70fa845bf3c4");
        public static Guid NormalizedHeatFlowT4Term4 = new System.Guid( "6da10c76-1611-41df-b0e4-63e802bd52ab");
        public static Guid NormalizedHeatFlowT4Unc = new System.Guid( "ac16094d-a9db-46d7-8aff-1d601cf0f67f");
        public static Guid NormalizedHeatFlowT5 = new System.Guid( "4931dd78-3e09-4f3d-905a-c6cd8a9cfec8");
        public static Guid NormalizedHeatFlowT5Unc = new System.Guid( "cd5211b3-2f65-4f9a-9f78-947b87b11116");
        /// <summary>
        /// Many Modulated_ names reappear here with a Normalized prefix and their own values. A
        /// Modulated_ key therefore never doubles as its Normalized form.
        /// </summary>
        public static Guid NormalizedMDSCHeatFlow = new System.Guid( "16cceeef-b3f4-498e-a595-9749c0d1268c");
        public static Guid NormalizedModulated_HeatCapacity = new System.Guid( "23d42763-4928-4261-adea-e791ea03ca25");
        public static Guid NormalizedModulated_HeatCapacityNonReversing = new System.Guid( "561681b4-039a-409c-8133-729b07f742d4");
        public static Guid NormalizedModulated_HeatCapacityNonReversingFinal = new System.Guid( "a390e3c5-e2f3-432c-a770-66dd700faba7");
        public static Guid NormalizedModulated_HeatCapacityReversingUncFinal = new System.Guid( "6ce75533-2f83-4449-b95e-8723fddc3199");
        public static Guid NormalizedModulated_HeatFlowAmplitudeFilt = new System.Guid( "3b22e731-d552-4327-9786-15d5b91cf969");
        public static Guid NormalizedModulated_HeatFlowFilt = new System.Guid( "a87e0fb8-c9ba-4438-aacb-363a09380488");
        public static Guid NormalizedModulated_HeatFlowNonReversing = new System.Guid( "71fbf4ee-a35f-4165-b393-51bed69a065f");
        public static Guid NormalizedModulated_HeatFlowNonReversingFinal = new System.Guid( "4a0b08e8-ea35-49f0-b7cf-868576d9e6f0");
        public static Guid NormalizedModulated_PCAReferenceHeatFlow = new System.Guid( "486eae5f-cd76-4515-be1c-fa574565c3ab");
        public static Guid NormalizedModulated_PCASampleHeatFlow = new System.Guid( "7b64f435-20cd-422d-9a12-af5dcd6e03ed");
        public static Guid NormalizedModulated_ReferenceApparentHeatCapacity = new System.Guid( "560ceed6-a1ca-47b6-8be8-4525581bbea5");
        public static Guid NormalizedModulated_ReferenceHeatFlowAmplitudeFilt = new System.Guid( "7172d848-5f90-4972-ad3d-f62512c6e66b");
        public static Guid NormalizedModulated_ReferenceHeatFlowCosineAmplitudeFilt = new System.Guid( "0876a83e-3932-47a1-906f-0604e815a708");
        public static Guid NormalizedModulated_ReferenceHeatFlowFilt = new System.Guid( "887fe2aa-a9bb-49e2-be42-9875e9e12d99");
        public static Guid NormalizedModulated_ReferenceHeatFlowSineAmplitudeFilt = new System.Guid( "df379a01-a593-40f7-a8cc-52d33647231d");
        public static Guid NormalizedModulated_ReversingHeatCapacityFinal = new System.Guid( "18e8f597-631c-4cb0-b9df-05bd22ce7f52");
        public static Guid NormalizedModulated_ReversingHeatFlowFinal = new System.Guid( "baa6894d-c5ac-463c-a7a6-75d48a3c14f5");
        public static Guid NormalizedModulated_SampleApparentHeatCapacity = new System.Guid( "87ce0814-0aca-4654-9356-b4c343682e21");
        public static Guid NormalizedModulated_SampleHeatFlowAmplitudeFilt = new System.Guid( "abd42989-0c43-4ae5-8592-3ad11b26282f");
        public static Guid NormalizedModulated_SampleHeatFlowCosineAmplitudeFilt = new System.Guid( "77d982c0-cc9f-4e47-aa82-50d1a011160b");
        public static Guid NormalizedModulated_SampleHeatFlowFilt = new System.Guid( "17b90a95-165f-403c-96fd-9ed0c9ec3292");
        public static Guid NormalizedModulated_SampleHeatFlowSineAmplitudeFilt = new System.Guid( "fca1a163-a975-43ee-b66c-62f11b0bfafe");
        public static Guid NormalizedModulated_T0HeatCapacity = new System.Guid( "990dd54f-2d6b-452a-835a-37f3429191eb");
        public static Guid NormalizedModulated_T0HeatCapacityNonReversing = new System.Guid( "b4733d3c-9169-4ffa-9a35-8fd54207678f");
        public static Guid NormalizedModulated_T0HeatCapacityReversingUnc = new System.Guid( "4b1d9f83-73a8-4d62-87ef-455a9bd741a7");
        public static Guid NormalizedModulated_T0HeatFlowNonReversing = new System.Guid( "4dbbf2dd-5361-4419-88f7-c152000f5ff3");
        public static Guid NormalizedModulated_T0ReferenceHeatCapacity = new System.Guid( "495f2899-9e86-4f9d-a2dd-5b1eaefa3406");
        public static Guid NormalizedModulated_T0ReversingHeatCapacity = new System.Guid( "ca69d947-bebc-47a1-8e26-9a95e2c7e065");
        public static Guid NormalizedModulated_T0ReversingHeatFlow = new System.Guid( "c3ca53e1-969d-4526-b124-ac07ac6b9bf2");
        public static Guid NormalizedModulated_T0ReversingSampleHeatFlow = new System.Guid( "493d85c8-7a68-4f19-8e91-644ddd6cc32b");
        public static Guid NormalizedModulated_T0SampleHeatCapacity = new System.Guid( "75983c5d-43c7-403f-8cf2-4ac515b9e950");
        public static Guid NormalizedModulated_T0TotalHeatFlow = new System.Guid( "7fbd9ba3-fd35-4100-a73e-b4bae6f88f29");
        public static Guid NormalizedModulated_T1HeatCapacityReversing = new System.Guid( "8adab760-b20d-458c-9eeb-a7cf6c904fb8");
        public static Guid NormalizedModulated_T1ReversingHeatFlow = new System.Guid( "12bc8274-e674-4d35-a8cc-06d3148c8033");
        public static Guid NormalizedModulated_T1TotalHeatFlow = new System.Guid( "e4cd6393-70bd-4711-afc8-2781852fc354");
        public static Guid NormalizedModulated_TotalHeatFlowFinal = new System.Guid( "f2a229a3-ea99-49d6-99de-9f28e7eda2f6");
        public static Guid NormalizedModulatedT1HeatCapacityReversingUnc = new System.Guid( "ce7c9def-5e19-46bf-8ce0-a43d0990a87e");
        public static Guid NormalizedReferenceHeatFlow = new System.Guid( "18e0899f-8aed-484a-8a56-cb23d45f1f61");
        public static Guid NormalizedReferenceHeatFlowAverage = new System.Guid( "40a2b984-3177-4e79-8399-af464eba8150");
        public static Guid NormalizedSampleHeatFlow = new System.Guid( "5209734b-e6b6-4d74-ad4c-2b39a03e9596");
        /// <summary>
        /// The NormalizedUncalibrated and NormalizedSampleDisplay keys match
        /// UncalibratedHeatFlowAvg_mW, UncalibratedHeatFlowAvgRawInput_mW and
        /// SampleDisplayHeatFlow_DeltaTRawInput_mW elsewhere, each with a different value.
        /// </summary>
        public static Guid NormalizedUncalibratedHeatFlowAvg_mW = new System.Guid( "b75a1849-e02d-4630-85a8-09e2a0ddf14e");
        public static Guid NormalizedUncalibratedHeatFlowAvgRawInput_mW = new System.Guid( "abb517dd-78ef-4949-9e21-aefd9643e91a");
        public static Guid NormalizedSampleDisplayHeatFlow_DeltaTRawInput_mW = new System.Guid( "3b39bc3e-d41c-4587-b5f9-3a4f298a0c24");
        /// <summary>
        /// The Pan keys (Detected, ForceVolts, Number, Punched and TypeId) are separate from
        /// ThermalSampleBPanNumber and ThermalSampleCPanNumber above.
        /// </summary>
        public static Guid PanDetected = new System.Guid( "fac59f0b-95d9-4fb4-acc8-a6a1edeacb9b");
        public static Guid PanForceVolts = new System.Guid( "7b766ca6-deb7-43a5-895f-aabed3351287");
        public static Guid PanNumber = new System.Guid( "e2bb1a23-ac07-4bc7-a7cd-371f77c25865");
        public static Guid PanPunched = new System.Guid( "137dcdf2-52c1-4408-acfa-225c62ba250e");
        public static Guid PanTypeId = new System.Guid( "3c8b65b7-7542-48a9-855b-5a69ef2967e2");
        public static Guid PCoefficient = new System.Guid( "8ee6d144-ed8f-4411-95b1-ac32f196c8a2");
        public static Guid PeltierPWMChamberRequested = new System.Guid( "99c63309-9607-49d2-8dcb-f70ef2b6b2f7");
        public static Guid PeltierPWMChamberSetting = new System.Guid( "0d9b1272-85ed-4dff-8341-61dae97be9f7");
        public static Guid PeltierPWMSaturatorRequested = new System.Guid( "0a1a2ddb-1b70-46a3-ab16-c5f1feebbd52");
        public static Guid PeltierPWMSaturatorSetting = new System.Guid( "d039dcce-ae1e-4ee8-9e7d-0798d6ab7d68");
        public static Guid PID_D = new System.Guid( "7f41cd14-b19f-4ead-8d07-30eca987c048");
        public static Guid PID_I = new System.Guid( "6d48d535-b290-419f-80c7-aafd29fe4c05");
        public static Guid PID_P = new System.Guid( "ed72cfd7-af59-4f56-b152-4c458e3c2d3a");
        public static Guid PidWatts = new System.Guid( "0edb5085-63ec-4261-a64f-50fcd575bcf4");
        public static Guid Power_BoardTemperature = new System.Guid( "45e45fd1-7c22-44b9-a034-81675f1c0968");
        /// <summary>
        /// The Power keys include separate Negative and Positive forms for current and voltage
        /// output.
        /// </summary>
        public static Guid PowerAmpsA = new System.Guid( "03a69ccf-9870-46db-b49d-10f2016db7da");
        public static Guid PowerDeliveredW = new System.Guid( "f1548d7e-624e-4a23-9509-cf509c37205d");
        public static Guid PowerIoutNegative = new System.Guid( "06c273ff-87f7-4835-bc1b-1e91108f6cc2");
        public static Guid PowerIoutPositive = new System.Guid( "9c045654-dae6-42d9-8fe2-b9cc9ad31c5a");
        public static Guid PowerPWM = new System.Guid( "ec9dfcfb-f36e-4ef0-b6dc-36a48e3efd10");
        public static Guid PowerRequestedW = new System.Guid( "5a85b361-fb4f-4781-92da-93fa3e7d360d");
        public static Guid PowerSetPoint = new System.Guid( "ad042fc3-2edc-49db-87ab-55270f49b7b6");
        public static Guid PowerSuppliedW = new System.Guid( "93c4f3ce-6a6e-46d2-adc1-08847f6305b4");
        public static Guid PowerVoltsOutNegative = new System.Guid( "836805eb-3c81-4dde-96a5-175c5c58a36f");
        public static Guid PowerVoltsOutPositive = new System.Guid( "0333feba-20ee-4a1f-85b1-f68f3abc7a69");
        public static Guid PowerVoltsV = new System.Guid( "b62d28cc-8f34-4cba-960f-a95b37b70db3");
        /// <summary>
        /// Pressure, PressureADC, PressureMV and PressureHumidityCalculationPSI are four separate
        /// keys. CellPressure and ChamberPressure are others.
        /// </summary>
        public static Guid PressureADC = new System.Guid( "5fe84058-76e7-4f1c-98eb-71d7e4d39da3");
        public static Guid PressureHumidityCalculationPSI = new System.Guid( "c37a9ea1-4e42-4621-b30e-972aacc765cf");
        public static Guid Pressure = new System.Guid( "bcdcffec-e601-45c4-94c3-c0116b448679");
        public static Guid PressureMV = new System.Guid( "2379f075-1b8c-4e36-b6b3-a50ce1cf01bf");
        /// <summary>
        /// The primary gas A flow comes as mLperMin and percent, two keys. The secondary gas B keys
        /// further down follow the same pattern.
        /// </summary>
        public static Guid PrimaryGasAflowRate_mLperMin = new System.Guid( "21f9b454-1e82-48c6-9e83-ccc21c8dfba2");
        public static Guid PrimaryGasAflowRate_percent = new System.Guid( "8886852d-f6ef-4562-9d0b-99d90a4ee9e4");
        public static Guid ProportionalTerm = new System.Guid( "76459cb1-4001-46c9-8ae0-cc66ca22678c");
        public static Guid PunchMotorPosition_uSteps = new System.Guid( "5032fb26-0253-44f2-b938-7a4a36925635");
        public static Guid PurgePressurePSI = new System.Guid( "eac253ae-2c9b-4734-b003-79c899b1443a");
        /// <summary>
        /// The PWM keys cover balance, chamber, enclosure and saturator, with separate Peltier and
        /// StripHeater entries where both exist.
        /// </summary>
        public static Guid PWMBalanceStripHeater = new System.Guid( "bc43a52a-cfc3-4e91-bf71-c9e1870731ee");
        public static Guid PWMChamberPeltier = new System.Guid( "d0a26513-d8d8-4c8c-bc62-d603650aedc3");
        public static Guid PWMChamberStripHeater = new System.Guid( "51afb36c-e4bd-445b-8b85-6b80dd372d4d");
        public static Guid PWMEnclosureStripHeater = new System.Guid( "25eb30a1-50b1-424b-80a3-922cfa031171");
        public static Guid PWMSaturatorPeltier = new System.Guid( "1f12502b-0961-4ef3-b696-3d1d952b9f7d");
        public static Guid PWMSaturatorStripHeater = new System.Guid( "0ed23619-f3f9-4dce-befa-acd019677bad");
        public static Guid PwrEquationWatts = new System.Guid( "753b3eb3-890d-42f6-9241-1b82cca6ce18");
        public static Guid QrAmplitude = new System.Guid( "663c973b-528c-4400-8d28-f169ec54dd97");
        public static Guid QsAmplitude = new System.Guid( "9cba0e67-c228-4674-93f9-a37abc220ee9");
        public static Guid RampRate = new System.Guid( "e75a630a-393a-48db-9b19-91747e02aae6");
        public static Guid RawWeightMG = new System.Guid( "e100ebdf-dff8-46c2-8ed4-45d93a2850da");
        /// <summary>
        /// These names speak of bit masks per ADC channel, but the field is only a key. How bits
        /// are laid out in the value stored under it is not set here.
        /// </summary>
        public static Guid ReadingRailedBitMaskPerADCChannel = new System.Guid( "e2388ebf-221b-4e7f-901d-eea1d139ea51");
        public static Guid ReadingValidityBitMaskPerADCChannel = new System.Guid( "154dffb1-4e19-4df6-bc34-5add5880bf14");
        /// <summary>
        /// The Reference keys cover ADC, C, heat flow, junction, pan, TC, temperature and weight
        /// readings. Many suffixes repeat among them, so match each full name.
        /// </summary>
        public static Guid ReferenceADC = new System.Guid( "9d9a33e7-bed5-453e-9e9d-b86ee58d7a2f");
        public static Guid ReferenceC = new System.Guid( "73fd729c-3d80-40d2-9f21-bf36a8a62e42");
        public static Guid ReferenceCUnfiltered = new System.Guid( "dcc3931a-f0cc-4df2-9b76-8a072103d77a");
        public static Guid ReferenceDeltaTRawC = new System.Guid( "f76d4216-6c5a-4f6c-b2c7-270b1540eabb");
        public static Guid ReferenceFilteredTemperatureC = new System.Guid( "15e98c87-6018-4135-ae41-760b84ac755f");
        public static Guid ReferenceHeatFlow = new System.Guid( "1470d63b-8abe-4884-a069-43e98b24e6b8");
        public static Guid ReferenceHeatFlowAverage = new System.Guid( "5c1bf0cd-dea6-4af7-8989-2fb5da7c6b8c");
        public static Guid ReferenceHeatFlowRate = new System.Guid( "a98150d7-97ab-4d24-8a1f-e981695d1f0a");
        public static Guid ReferenceIntensity = new System.Guid( "398e323a-6358-4dee-b9ef-7de34141c5d5");
        public static Guid ReferenceJunctionFilteredTemperatureC = new System.Guid( "313b4509-8713-4ce8-a012-3b95b734ad08");
        public static Guid ReferenceJunctionTemperatureADC = new System.Guid( "16ce8e1d-4627-4d86-87df-93c3e2a28a38");
        public static Guid ReferenceJunctionTemperatureADCmV = new System.Guid( "a2bdd774-f78e-450b-8b4b-78b704eaaa1e");
        public static Guid ReferenceJunctionTemperatureC = new System.Guid( "bffb6f12-9d50-4255-ba0c-93df8bc4e2b4");
        public static Guid ReferenceMeterTempC = new System.Guid( "3c8bbbf5-b53c-442e-a045-aa547cc36189");
        public static Guid ReferenceMV = new System.Guid( "f5478cdd-51da-45d6-97d8-2f8883889f51");
        public static Guid ReferencePanResistance = new System.Guid( "b82caba7-9cc5-43b3-8984-c731e0218a0f");
        public static Guid ReferencePanTC = new System.Guid( "6972862f-123c-4e24-8eb9-12f4ce433832");
        public static Guid ReferencePanTCRate = new System.Guid( "8f0294d2-fb14-4a6d-9d18-68593c5d9bea");
        public static Guid ReferenceTC = new System.Guid( "13395903-dc1a-4920-852c-b16fdb66ac4e");
        public static Guid ReferenceTCRate = new System.Guid( "f914325d-3c0a-4f87-ac9f-03260c4925ad");
        public static Guid ReferenceTemperature_C = new System.Guid( "e4be646e-dba6-49af-8541-be4ce243b5d9");
        /// <summary>
        /// This literal shares everything after its first group with
        /// FurnaceJunctionTemperatureADC's literal. The values still differ, because Guid equality
        /// compares all 16 bytes.
        /// </summary>
        public static Guid ReferenceTemperatureADC = new System.Guid( "f806bc9a-02a2-41d4-8ecb-75e616ff422a");
        public static Guid ReferenceTemperatureADCmV = new System.Guid( "c8dc7f6c-58d8-4cba-875a-8658778f059a");
        public static Guid ReferenceTemperatureC = new System.Guid( "d9c35dad-9e99-424c-87f1-53fa04ecf9e3");
        public static Guid ReferenceTemperaturemV = new System.Guid( "716c1daf-04b0-4533-a2f5-fa5fb1a2efc0");
        public static Guid ReferenceTemperatureUncorrectedC = new System.Guid( "3ea91cb0-84b3-4905-a88c-156a33284ba3");
        public static Guid ReferenceTemperatureuV = new System.Guid( "1f169370-439d-4304-8c7b-24913d235f58");
        public static Guid ReferenceWeightAvgmg = new System.Guid( "906a7403-b46a-4388-879a-84966097a181");
        public static Guid ReferenceWeightAvgmV = new System.Guid( "bb1dd59a-a34a-41d4-8b26-5fcbeefa341f");
        public static Guid ReferenceWeightmg = new System.Guid( "1e0dc9e6-e7a8-4800-b1b9-079b7c17955a");
        public static Guid ReferenceWeightRawMG = new System.Guid( "1784eb14-f71b-4d67-b357-7c6a55a31ec3");
        public static Guid ReferenceWeightRawMV = new System.Guid( "f6c44a55-87a9-44f5-9286-86294592e4dd");
        public static Guid RefJunctionTempC = new System.Guid( "a434e5e9-2e6b-4b3d-89d1-46ab74d7cff0");
        public static Guid RefJunctionTempRawUV = new System.Guid( "0a9b1b28-ec35-4b78-a6df-1f2724e1bf7a");
        public static Guid RefMeterTempADC = new System.Guid( "4bfcd004-7b03-4b22-8f85-a96f84fa0a2d");
        public static Guid RefTemperatureAmplitude = new System.Guid( "75b0be90-108b-41d1-890a-c49695c40e83");
        public static Guid RefTempRawC = new System.Guid( "ae196169-78d9-4475-b33c-c5604f92a04f");
        public static Guid RefTempRawUV = new System.Guid( "22b1e32c-c7f8-4ec4-8536-8bddca9e5dc3");
        public static Guid RefWeightADC = new System.Guid( "22b7b05a-33b7-446f-bb2d-28ba96f04c1e");
        public static Guid RefWeightDerivativeMg = new System.Guid( "185d7b2c-be5b-4b16-82bb-55753d6fe449");
        public static Guid RevCPB = new System.Guid( "830dfd39-71ed-48fa-adba-4b294767f0f3");
        /// <summary>
        /// The SampleChamber keys cover the chamber block, chamber control terms, the Peltier and
        /// sample temperatures, and the pump rate. Each ADC variant is its own key.
        /// </summary>
        public static Guid SampleChamberBoardTemperature = new System.Guid( "351b0ca7-cb4f-49c1-84ce-8857b138e626");
        public static Guid SampleChamberChamberBlockTemperature = new System.Guid( "1bfd2d8f-98eb-4bd4-bb6f-0c6119255dca");
        public static Guid SampleChamberChamberBlockTemperatureADC = new System.Guid( "e6fdaa6e-e8d2-48fb-813c-3174ca52f208");
        public static Guid SampleChamberChamberCommandedTemperature = new System.Guid( "204dedf1-47a1-4f51-8ac1-4ba8316a87b1");
        public static Guid SampleChamberChamberControlDTerm = new System.Guid( "246ce046-dbc2-43e3-8605-6ba47ca86100");
        public static Guid SampleChamberChamberControlITerm = new System.Guid( "6ba50d15-8e5c-4a1f-b005-a98a1963bd08");
        public static Guid SampleChamberChamberControlPTerm = new System.Guid( "41b22de4-02cf-4911-8b02-4402c2c1acf8");
        public static Guid SampleChamberChamberRequestedPWM = new System.Guid( "fbb240f1-c2df-4d66-800d-06489a672d1d");
        public static Guid SampleChamberChamberSetPointTemperature = new System.Guid( "b53ccd00-8a9d-401d-b618-68165303e47e");
        public static Guid SampleChamberChamberTargetTemperature = new System.Guid( "596bdae5-b370-46af-88d7-d3207edb4624");
        public static Guid SampleChamberPumpRateRequest = new System.Guid( "779000fa-21a2-427e-bc1a-51c5b081acd1");
        public static Guid SampleChamberSamplePeltierTemperature = new System.Guid( "6cf3b6e0-55f6-4cad-943f-cac976ad560c");
        public static Guid SampleChamberSamplePeltierTemperatureADC = new System.Guid( "43d656f1-6f02-40fa-bb37-a764a590428b");
        public static Guid SampleChamberSampleTemperature = new System.Guid( "2fac6aeb-5328-40d8-a87f-6f1044516339");
        public static Guid SampleChamberSampleTemperatureADC = new System.Guid( "546b124d-2687-4875-b0fa-3bc46e6f44d4");
        /// <summary>
        /// The Sample keys run alphabetically through DeltaT, heat flow, meter, pan, TC,
        /// temperature and weight readings.
        /// </summary>
        public static Guid SampleCorrectedAtStart_C = new System.Guid( "1ad35c33-1b34-481b-99cb-dbde4423e547");
        public static Guid SampleDeltaTRawC = new System.Guid( "32044dc9-8dc9-4250-a267-12199109e435");
        public static Guid SampleFlow = new System.Guid( "dd8cab1b-5c88-49d9-889d-51b686d7c74b");
        public static Guid SampleGas = new System.Guid( "9f862870-9f55-4a96-9b18-802827903946");
        public static Guid SampleHeatFlow = new System.Guid( "345637c0-e760-4cb3-b215-822e03b4b6ee");
        public static Guid SampleHeatFlowRate = new System.Guid( "28141f8b-1fdb-468b-969f-0d08041a5f95");
        public static Guid SampleIntensity = new System.Guid( "5030a84e-14a9-4513-ad75-2d4b2fabf769");
        public static Guid SampleInterval = new System.Guid( "ed1f6504-9646-4c64-a72c-aa9c4b6e83c4");
        public static Guid SampleMeterTempADC = new System.Guid( "431360af-8ddd-4456-9ab4-996a4ba49870");
        public static Guid SampleMeterTempC = new System.Guid( "48b438f1-4e4f-4a6f-be8b-3745c4ef398b");
        public static Guid SamplePanResistance = new System.Guid( "ca8eaf80-fea3-44a0-a5ad-0ff7cfbc75f2");
        public static Guid SamplePanTC = new System.Guid( "e12c4d2b-de74-4462-8f03-b3e9b7fba6fd");
        public static Guid SamplePanTCRate = new System.Guid( "1c4c6199-2f19-44a1-8419-50b235a795ab");
        public static Guid SamplePanTCUnc = new System.Guid( "66fa141c-68a6-4973-8828-7f79ffb6293b");
        public static Guid SamplePanTCUncalib = new System.Guid( "e5af17cf-0d3a-43ed-b47b-c559a64d98cb");
        public static Guid SamplePurgeFlow = new System.Guid( "97a8c3f1-cc42-4ed1-bacd-2f5ca6c36095");
        public static Guid SampleTC = new System.Guid( "8409266c-4d90-4207-a2a4-99bacc9032f8");
        public static Guid SampleTCRate = new System.Guid( "31e708ab-a2e1-4e80-897c-63f2760570ff");
        public static Guid SampleTCRateAverage = new System.Guid( "a21eda26-9383-4d0c-a2a0-3394732d76c1");
        public static Guid SampleTCUnc = new System.Guid( "c851d180-3b2d-4ca5-856e-6b8540835464");
        public static Guid SampleTCUncalib = new System.Guid( "7b7b71f2-6ae3-4081-90a1-0a101e814c8a");
        /// <summary>
        /// SampleTemperature has Calibrated, Commanded, FilteredPrev, RawUncorrected, SetPoint,
        /// Uncorrected and V forms, each a separate key.
        /// </summary>
        public static Guid SampleTemperature = new System.Guid( "4855e98e-8449-43ee-9ecb-f42dc8182b14");
        public static Guid SampleTemperatureCalibratedC = new System.Guid( "b8b85bf3-25e2-4226-85df-1238befc2eaa");
        public static Guid SampleTemperatureCommanded = new System.Guid( "106dd781-f5fb-4fa3-864d-cf91a41c00c8");
        public static Guid SampleTemperatureFilteredPrev_C = new System.Guid( "59a0481c-a1ab-4848-b25c-dc45a701c17f");
        public static Guid SampleTemperatureRawUncorrected = new System.Guid( "a1bacf44-c631-4e3c-8ddb-2ceebe775a40");
        public static Guid SampleTemperatureSetPoint = new System.Guid( "fdececa2-6e5a-4451-b0d7-96752ee1ecfd");
        public static Guid SampleTemperatureUncorrected = new System.Guid( "09cd8f55-6fa8-4c22-9683-248f441617a4");
        public static Guid SampleTemperatureV = new System.Guid( "1cf010c8-be4b-4a80-aaf2-d58e26b9fb1f");
        public static Guid SampleTempFilteredDerivative_CperSec = new System.Guid( "56fa611c-ee4f-4fbc-bcc0-36a63bb54b2c");
        public static Guid SampleTempRawC = new System.Guid( "9d61a2f5-e739-4451-9e63-2c8c0b606e26");
        public static Guid SampleTempThermocouple_uV = new System.Guid( "acdd037d-ab0b-4df4-86c4-76f66e0738eb");
        public static Guid SampleTempThermocoupleFiltered_uV = new System.Guid( "fe7344c6-d3b2-4cd2-ae59-07385ab7982c");
        /// <summary>
        /// The SampleWeight derivatives come in three units, Mg, MGPerMin and PercentPerMin, as
        /// three keys.
        /// </summary>
        public static Guid SampleWeightADC = new System.Guid( "d983fadc-bee7-4f45-9430-f2501b12cc64");
        public static Guid SampleWeightAvg_mg = new System.Guid( "f74e44e5-ba6c-4df1-abc1-95e6a1d38f12");
        public static Guid SampleWeightAvgmV = new System.Guid( "79062a48-650e-440d-9fb0-3cb8f4c60938");
        public static Guid SampleWeightDerivativeMg = new System.Guid( "6471d4ae-fcfb-434c-9e60-5dee560a6d32");
        public static Guid SampleWeightDerivativeMGPerMin = new System.Guid( "b3eec992-3a42-490b-8f87-31f1e91cbbe2");
        public static Guid SampleWeightDerivativePercentPerMin = new System.Guid( "945557b0-e8a7-46b3-b49b-47b0f9fbe19c");
        public static Guid SampleWeightMG = new System.Guid( "39fc82ec-26f6-45c7-b8a6-d5188441001b");
        public static Guid SampleWeightRawMG = new System.Guid( "4a3fdfc8-f8b2-40ff-89e4-2fd50051737e");
        public static Guid SampleWeightRawMV = new System.Guid( "8c4dd95f-db94-4757-8b66-6f2aca1f5e1d");
        /// <summary>
        /// The Saturator keys cover Peltier current, temperature and voltage, plus saturator
        /// temperature readings. The IdSaturator keys near the end of the class are a separate set.
        /// </summary>
        public static Guid SaturatedGasFlowRate = new System.Guid( "ff120bd5-a5a0-41c2-a8a5-75771115fb72");
        public static Guid SaturatorPeltierCurrent = new System.Guid( "545bf40b-0531-4607-b17c-ed85ff71c8f3");
        public static Guid SaturatorPeltierTemperatureA2D = new System.Guid( "465046a7-f8e3-43cd-bc22-df0c7ff1d198");
        public static Guid SaturatorPeltierTemperatureReading = new System.Guid( "292d36ff-2c36-49f2-8b77-dbf7132f4444");
        public static Guid SaturatorPeltierVoltage = new System.Guid( "6e588741-a79d-46f4-b924-19b06a6030d9");
        public static Guid SaturatorTemperatureA2D = new System.Guid( "4b4ae97a-f124-4e8d-b5c5-af1339cf6b83");
        public static Guid SaturatorTemperatureCommanded = new System.Guid( "ac48bca8-6722-44db-a264-2e39280e37b3");
        public static Guid SaturatorTemperatureReading = new System.Guid( "b2c9a21a-2504-4a90-b905-134fe53bdfac");
        public static Guid SaturatorTemperatureSetPoint = new System.Guid( "ddb2ccc9-0d00-4d54-a279-3afafaab4184");
        public static Guid SAWeightDerivative = new System.Guid( "fa6c0487-1ef2-4682-8550-276faa587813");
        public static Guid SecondaryGasBflowRate_mLperMin = new System.Guid( "5720b251-9a23-41d9-a27a-9b4d5e02c7a8");
        public static Guid SecondaryGasBflowRate_percent = new System.Guid( "45a51507-78b1-4053-87ce-e4453793796c");
        public static Guid SensirionRH = new System.Guid( "9820efc2-1ade-4b3b-bae0-950f605e939a");
        public static Guid SensirionTemperature = new System.Guid( "8547fcdb-1507-4df5-912b-c18731732bde");
        public static Guid SetTemperatureC = new System.Guid( "75aae9d8-7c0f-4d49-a210-5862b5692a0a");
        /// <summary>
        /// Signal_DSC_ and Signal_TGA_ prefixes mark another family. Signal_TGA_PunchForcelbs and
        /// IdPunchForce_lbf, further down, are different keys.
        /// </summary>
        public static Guid Signal_DSC_PressureMV = new System.Guid( "f3840968-f575-44dc-8c9f-7096bd7967ec");
        public static Guid Signal_TGA_BalanceHousingTempADC = new System.Guid( "ffc7bbb9-5150-47ce-88f1-53c7e4a50d8e");
        public static Guid Signal_TGA_BalanceHousingTempMV = new System.Guid( "1513f209-4bad-4f92-a4f5-020442bad9c0");
        public static Guid Signal_TGA_BuoyancyWeightCorrectionMg = new System.Guid( "ffaf1b40-3c67-440b-9e04-acc5c6be5dcf");
        public static Guid Signal_TGA_HeaterTempADC = new System.Guid( "c2e7e055-5b35-46f5-b7ca-b22a4e385055");
        public static Guid Signal_TGA_HeaterTemperatureDegC = new System.Guid( "1c974620-5c2d-4546-b9de-0bd10aa7b51c");
        public static Guid Signal_TGA_HeaterTemperatureRawUncDegC = new System.Guid( "dd6d5ebe-332a-4d52-b730-638fd8ad859c");
        public static Guid Signal_TGA_HeaterTemperatureUncDegC = new System.Guid( "4b4bcb6f-5f48-491d-8b25-de16f5f83869");
        public static Guid Signal_TGA_HeaterTempMV = new System.Guid( "40ff93c3-2f9f-41a8-8b7c-e7836bbc1c1e");
        public static Guid Signal_TGA_PunchForcelbs = new System.Guid( "788d86c6-a887-423c-b726-3b71705eec90");
        public static Guid Signal_TGA_PunchForceVoltageV = new System.Guid( "7f12792f-6a92-4867-bc6e-eefa2e4e831a");
        public static Guid Signal_TGA_SampleTempADC = new System.Guid( "36e8c9b6-c533-457f-b39e-07d0395b503f");
        public static Guid Signal_TGA_SampleTempMV = new System.Guid( "86714882-85bf-4ef5-a32b-66b876664f70");
        public static Guid Signal_TGA_WeightADC = new System.Guid( "c3766836-94f6-425c-b510-59361f46ae1c");
        public static Guid Signal_TGA_WeightRawMg = new System.Guid( "195f43ba-7aee-4843-be0e-6479c3142a67");
        public static Guid Signal_TGA_WeightRawMV = new System.Guid( "677d1dbe-b01b-4363-b4d1-9d7972c4f319");
        public static Guid Signal_TGA_WeightUntaredFiltMg = new System.Guid("0fce0828-54b6-485a-8527-b34384a293f4");
        public static Guid Signal_TGA_WeightUntaredMg = new System.Guid("3dd84137-3638-4509-bb0b-2e291a51f9bf");
        /// <summary>
        /// T0uV and T0UV differ only in letter case and hold different values. Case-sensitive
        /// identifiers keep them apart, so callers must type the exact case.
        /// </summary>
        public static Guid T0ADC = new System.Guid( "10ae8367-786d-4a75-9649-cea303151a11");
        public static Guid T0C = new System.Guid( "210eec74-a961-4944-a266-a4417e32d3a1");
        public static Guid T0CFilt = new System.Guid( "f61bc5be-3499-47db-976a-f5b1fb599728");
        public static Guid T0CPreFilt = new System.Guid( "97d46fda-e5fd-401c-99b6-e94cda434b5e");
        public static Guid T0CRate = new System.Guid( "9a016b83-d0e8-4b3e-9259-dbb7559cd979");
        public static Guid T0CUncorrectedCPreFilt = new System.Guid( "44fdc82b-e727-4fa8-a702-702f7f4b9136");
        public static Guid T0MV = new System.Guid( "425864dc-8677-4deb-a080-99650d9ed586");
        public static Guid T0UncorrectedC = new System.Guid( "95b1783d-59a4-4217-94ba-5e3bb1dc1c8d");
        public static Guid T0UncorrectedCFilt = new System.Guid( "3377c56c-df66-4a57-9d33-8e3049f5763e");
        public static Guid T0uV = new System.Guid( "4d516477-8f93-4cf0-8913-eeb9ff98e072");
        public static Guid T0UV = new System.Guid( "fa16a5e7-da7e-462f-add7-23e9285244b4");
        /// <summary>
        /// T1DeltaTC and T1DeltaTUV are T1 keys outside the HeatFlowT1 set.
        /// </summary>
        public static Guid T1DeltaTC = new System.Guid( "9618eb6e-2278-4e96-ae78-b7d166248724");
        public static Guid T1DeltaTUV = new System.Guid( "adb32f6c-552a-40a3-9d73-beee75cbe596");
        public static Guid T5C = new System.Guid( "3d906570-a38c-435d-9d0a-84ca44af606a");
        public static Guid T5TemperatureRate = new System.Guid( "16bddc76-66d2-4ef3-8273-cff21057cb6b");
        public static Guid TemperatureAmplitude = new System.Guid( "a33d6a61-30dc-43e1-b013-a95c88b9494e");
        /// <summary>
        /// TemperatureControl holds flag keys (Cool, Ctl, Heat, Hold, Iso, Jump and Ramp) alongside
        /// term and temperature keys. A key's name does not fix the type of the value stored under
        /// it.
        /// </summary>
        public static Guid TemperatureControIterm = new System.Guid( "a0ed2a64-e0f1-48db-91a9-fe7c6af7877c");
        public static Guid TemperatureControlCoolFlag = new System.Guid( "c7af1d33-47d8-4e4d-98dc-e3643b3b9a1f");
        public static Guid TemperatureControlCtlFlag = new System.Guid( "662c93bc-6a48-4ace-b570-3c92c60c5528");
        public static Guid TemperatureControlDterm = new System.Guid( "0a588ef1-5d7f-4214-9aed-e567414ce396");
        public static Guid TemperatureControlFinalTemp = new System.Guid( "7bfcf0d6-c2a7-41d3-a29b-65db18a71a06");
        public static Guid TemperatureControlHeatFlag = new System.Guid( "c2637ebb-4041-4389-b9ca-48995be60a87");
        public static Guid TemperatureControlHoldFlag = new System.Guid( "5353b57a-9966-41a5-9498-bf32bec76a5a");
        public static Guid TemperatureControlIsoFlag = new System.Guid( "ce5e0772-25e8-46e9-98e5-cdb747090a87");
        public static Guid TemperatureControlJumpFlag = new System.Guid( "866c05be-47be-40c8-8a83-c39e5d8e8929");
        public static Guid TemperatureControlPterm = new System.Guid( "27409e60-5c39-4298-aaef-f7927ef575f6");
        public static Guid TemperatureControlRampFlag = new System.Guid( "2fac58ab-d55c-4d61-a8b1-a3ed32e4b4e7");
        public static Guid TemperatureControlRampInc = new System.Guid( "390c961b-da09-4e3d-9e80-0cd9d2d17b9b");
        public static Guid TemperatureControlSetTemp = new System.Guid( "f1e823ae-3ab9-49c3-a2a2-3f433fbec406");
        public static Guid TemperatureControlTempRampRate = new System.Guid( "4f33956d-2397-4c6e-a01c-4d0d09f20385");
        public static Guid TemperatureControlTmpErr = new System.Guid( "0cfc7ffe-a3b8-47d0-96b4-bd43a1a2e562");
        public static Guid TemperatureCorrection = new System.Guid( "986e0a81-0b65-42c1-a78d-0b29ca330039");
        /// <summary>
        /// TemperatureDifference has A and B forms, each with _uV and CperMG variants, plus a plain
        /// key and a UV key.
        /// </summary>
        public static Guid TemperatureDifference = new System.Guid( "6f76d143-bc08-41f2-b7a7-fddc7bbbb2c7");
        public static Guid TemperatureDifferenceA = new System.Guid( "c9a9fef8-ef5d-4e01-a111-464ec2cd7eb9");
        public static Guid TemperatureDifferenceA_uV = new System.Guid( "c6c18f85-4b50-4006-a5cf-64f0fb99a222");
        public static Guid TemperatureDifferenceACperMG = new System.Guid( "be4e132f-2466-4733-a7bf-555d8314e03b");
        public static Guid TemperatureDifferenceB = new System.Guid( "fb3667a9-2ed3-45f6-91b9-3701c82fdf92");
        public static Guid TemperatureDifferenceB_uV = new System.Guid( "80f305f3-e241-4014-bac8-616b0fa09bfa");
        public static Guid TemperatureDifferenceBCperMG = new System.Guid( "2d8b2c33-0c82-455f-8640-8b061d5dd0d7");
        public static Guid TemperatureDifferenceUV = new System.Guid( "42000571-a1f4-463d-8572-20e91e73d3b5");
        public static Guid TemperatureOffset = new System.Guid( "ee261278-67cc-4a87-97dd-ab913808d152");
        public static Guid TempRateCperMinFixedTime = new System.Guid( "2412b3a1-0cfe-491f-876e-c81ff3139947");
        public static Guid TGA_ReferenceC = new System.Guid( "201acac2-6bd8-4b63-a3fd-cfff980c2eeb");
        public static Guid TimeInMinutes = new System.Guid( "980bfd0e-e9c5-4be2-9a77-a55ddc0e0855");
        public static Guid TotalBlendFlow = new System.Guid( "f6e7c94d-fc04-4615-9b3b-966dcfcc1d61");
        public static Guid TransducerBalHseDValue = new System.Guid( "c294dc70-5ba9-4248-823e-6a26abc9e6b4");
        public static Guid TransducerBalHseIValue = new System.Guid( "d429f843-b54f-42f3-ab2d-37ad4b05c72b");
        public static Guid TransducerBalHsePValue = new System.Guid( "32e3e974-511d-4bf4-bfec-5e63f27e22b6");
        public static Guid TransducerBoardTemperature = new System.Guid( "98c05d75-977e-406a-b3a0-aa9614b5f6df");
        public static Guid TransducerChamberPeltierDValue = new System.Guid( "b4a14768-e942-4544-a51e-95e0cb5d05ed");
        public static Guid TransducerChamberPeltierIValue = new System.Guid( "8004642e-cf6b-4da6-863e-8a13415caaef");
        public static Guid TransducerChamberPeltierPValue = new System.Guid( "8fee5b9e-8a95-431f-a2d3-b06308f9ac5b");
        public static Guid TransducerEnclosureStripDValue = new System.Guid( "01a78c8e-7c49-4b66-a6ac-39678efcf0f0");
        public static Guid TransducerEnclosureStripIValue = new System.Guid( "24de3c43-3569-48ef-a4d3-b8d37c95d0b0");
        public static Guid TransducerEnclosureStripPValue = new System.Guid( "0a2b8ea4-73a7-4189-b4dc-da0ce9e6c862");
        public static Guid TransducerPressureDiagnostic = new System.Guid( "efe9d057-290d-48a2-888f-0298dc4a5e7a");
        public static Guid TransducerSaturatorPeltierDValue = new System.Guid( "3f392e8c-e144-463e-b0fd-bc3659864fcb");
        public static Guid TransducerSaturatorPeltierIValue = new System.Guid( "9f59bf58-a659-4936-8226-bd222d7f18ab");
        public static Guid TransducerSaturatorPeltierPValue = new System.Guid( "9f64fdc3-a7f0-4494-a88d-3c613797e43e");
        /// <summary>
        /// The Uncalibrated keys here are separate from the Normalized uncalibrated keys above.
        /// </summary>
        public static Guid UncalibratedDeltaT_C = new System.Guid( "618a5190-85e8-4b66-aa98-201a7e4118b4");
        public static Guid UncalibratedHeatFlow_mW = new System.Guid( "2e2eb300-8e1e-454d-b7bf-ff938e27c216");
        public static Guid UncalibratedHeatFlowAvg_mW = new System.Guid( "618d38f9-f72e-4f47-9644-441ca02f75e4");
        public static Guid UncalibratedHeatFlowAvgRawInput_mW = new System.Guid( "01a2a9d0-2489-4a33-be4e-2235c3961d2a");
        public static Guid IdBaselineDeltaT_uV_NoExo = new System.Guid( "ee12016f-2e28-4941-92af-7fc43b5902b8");
        public static Guid WattsPerGram = new System.Guid( "2f69a510-e8e6-40f5-8781-7876b74d81e5");
        /// <summary>
        /// Weight, Weight1 and Weight2 are separate keys. The digit is part of each name, not an
        /// index.
        /// </summary>
        public static Guid Weight = new System.Guid( "dfa25aa2-994f-4a55-a124-ee48d589d382");
        public static Guid Weight1 = new System.Guid( "b5e5c29f-342d-4e43-aa64-fcecad4ce749");
        public static Guid Weight2 = new System.Guid( "9d90eead-38be-4cec-8d85-476cb9c65fb5");
        /// <summary>
        /// WeightA and WeightB each have Change, MG and Percent keys, six in all.
        /// </summary>
        public static Guid WeightA_Change = new System.Guid( "1842ae42-0cba-4d92-8250-1fd9345f16c2");
        public static Guid WeightA_MG = new System.Guid( "cfd0bf9d-0f0e-44b9-84fb-0c8ae1f07a4b");
        public static Guid WeightA_Percent = new System.Guid( "721f53f7-e018-4a7b-a0bf-f3bb515236cf");
        public static Guid WeightADCAvg = new System.Guid( "6f981626-8979-4cd7-b44c-01dccc9f3e92");
        public static Guid WeightB_Change = new System.Guid( "81f7cd1c-9492-4a2d-8b8e-344b6dd3cfaf");
        public static Guid WeightB_MG = new System.Guid( "6958a058-32ac-4534-b451-b6e93453f6e1");
        public static Guid WeightB_Percent = new System.Guid( "0fe0ff4d-533c-4f73-b24f-e50a0fd16ba7");
        public static Guid WeightChangePercent = new System.Guid( "1a29d150-2c4f-44a7-8493-c50b11b7bdd5");
        public static Guid WaterActivity = new System.Guid( "0a6c3f08-f19e-4e69-a667-3b58131b1054");
        public static Guid MoistureContent = new System.Guid( "1e7f39c7-0088-470e-af23-29ebab4bbb1d");
        public static Guid WeightDerivativePercent = new System.Guid( "05ce9ee7-22f3-40e8-ad49-69d737555878");
        public static Guid WeightFiltDelayed = new System.Guid( "e9d363c4-2f87-4cdd-8304-55154e245735");
        public static Guid WeightFloat = new System.Guid( "b91fd4b5-6851-4366-819f-a291f4ed6879");
        public static Guid WeightNoInitialPoint_mg = new System.Guid( "0ea8fd8d-5868-4c08-b4ac-bca2db5c105c");
        public static Guid WeightNoInitialPointAvg_mg = new System.Guid( "2ee7721a-0cc4-4928-8ba6-55666b22c85b");
        public static Guid WeightOffsetMg = new System.Guid( "565862af-3d32-4f0d-9d42-23a94b6a6cab");
        public static Guid WeightPercent = new System.Guid( "c0b36bba-eefd-47ab-935c-906a39544545");
        /// <summary>
        /// The WtCal keys (Empty, Reference and Sample) are separate keys.
        /// </summary>
        public static Guid WtCalEmpty = new System.Guid( "f36aeed5-1695-43e7-87b7-b0b9bdff7d3d");
        public static Guid WtCalReference = new System.Guid( "64243dfe-38b6-4f40-b681-d18078e13fd8");
        public static Guid WtCalSample = new System.Guid( "57c86cb9-2ef4-4ed9-bcd0-098f604bfae6");
        public static Guid WtCorrectionADC = new System.Guid( "c3513754-e33f-4c2e-bb3a-ca3d4fbda3aa");
        public static Guid WtCorrectionADCLOW = new System.Guid( "ebb7e64a-0e5f-4b2a-bebc-972b3c95407a");
        /// <summary>
        /// XdrAdcCnts0 to XdrAdcCnts8 are nine keys. The digit is part of each name, so no array or
        /// loop reaches them by number.
        /// </summary>
        public static Guid XdrAdcCnts0 = new System.Guid( "5e5358e1-db8d-4055-af3f-2791eb20bb26");
        public static Guid XdrAdcCnts1 = new System.Guid( "dfffe4e7-aa13-45d5-b598-a39ebea113b3");
        public static Guid XdrAdcCnts2 = new System.Guid( "f2623f15-f6d7-4732-a97c-420da0a34a8e");
        public static Guid XdrAdcCnts3 = new System.Guid( "a860396e-96a3-40e2-8f64-c6f1864281c0");
        public static Guid XdrAdcCnts4 = new System.Guid( "61ea72cd-7f32-48a4-a4ce-654dab733002");
        public static Guid XdrAdcCnts5 = new System.Guid( "524eb75e-e36b-4eef-8feb-47a019fe7a14");
        public static Guid XdrAdcCnts6 = new System.Guid( "17fc8b93-3405-41e0-8281-beb6afd447ec");
        public static Guid XdrAdcCnts7 = new System.Guid( "eb195661-ca26-4cdd-805a-be8a08d216bb");
        public static Guid XdrAdcCnts8 = new System.Guid( "4fcf9e36-2231-4754-b268-d5012887dc7f");
        /// <summary>
        /// The alphabetical run ends above. Keys from here on appear in no set order, so search the
        /// whole class before adding a name.
        /// </summary>
        public static Guid HeatFlowPhase = new System.Guid( "de18f972-e46a-47ad-8c19-1f72558c2d76");
        /// <summary>
        /// This is another braced upper-case literal. It parses to a value like any other, and
        /// ToString() on it gives lower-case text without braces.
        /// </summary>
        public static Guid HeatFlowPhaseCorrected = new System.Guid(" {A12C39DF-1DDF-4C17-AD55-5D31A2F1E515}");
        public static Guid HfPhase = new System.Guid( "d07252a4-20b6-47e0-bc57-5e282a51ed36");
        public static Guid QsPhase = new System.Guid( "cdb7e751-3f13-4b79-8660-a1d7b64b2c80");
        public static Guid MsHeatFlowPhaseA = new System.Guid( "d586430f-70f0-4fc9-94c7-f36380f83b62");
        public static Guid MsHeatFlowPhaseB = new System.Guid( "9a9a2946-d3ed-4ab5-a1bb-927d8f22cc77");
        public static Guid MsHeatFlowPhaseC = new System.Guid( "9b913692-77b0-4f49-94bf-4e52a86f640a");
        /// <summary>
        /// The IdLnp flag keys are separate from the LNP keys above.
        /// </summary>
        public static Guid IdLnpIsInAutofillEn = new System.Guid( "ac9a3a23-ea49-48f3-85e4-045d5503b912");
        public static Guid IdLnpIsCalibrating = new System.Guid( "54370917-c8fe-41c9-8fe8-7da54c0fc31c");
        public static Guid IdLnpIsVenting = new System.Guid( "294fb5cb-8357-4333-9e7b-7c4d3e5963a5");
        public static Guid IdLnpIsFilling = new System.Guid( "6f156824-45c4-4f58-9972-38edddf52920");
        public static Guid IdLnpIsPumping = new System.Guid( "ab9b074e-ecf5-4dd1-b63e-e1873dcb170b");
        public static Guid IdLnpPumpMotorVolts = new System.Guid( "7494bcdf-a53d-4869-9c28-9f76d23e871c");
        public static Guid IdFepSampleTemperature_C_RawSignal = new System.Guid( "0fb2319c-8243-4e1e-b4c9-3ed197756913");
        public static Guid IdMTMAModulatedCycleDelayedAvgLength = new System.Guid( "e87faaf4-bb45-445c-8826-abbc36a4309f");
        public static Guid IdFepCumulativeForceRequested_N = new System.Guid( "7f3e6d05-8613-41c9-9b53-6bce32d6cf23");
        public static Guid IdModulatedForceFrequency = new System.Guid( "18fc1d04-d7cd-456b-bdc2-b1b1cbbd9831");
        public static Guid IdCurieCoilVoltage_V = new System.Guid( "6a949978-c586-4ce6-9ecf-e6085700705d");
        public static Guid IdCurieCoil_A = new System.Guid( "8f2aabcc-1d00-4f78-94d8-7a94edda03d5");
        /// <summary>
        /// This is the _corrected form of IdFepForceRequestedModulated_N, with its own value.
        /// </summary>
        public static Guid IdFepForceRequestedModulated_N_corrected = new System.Guid( "53a0ff7a-dab8-4c74-ad8c-4addc7435675");
        /// <summary>
        /// IdFepDeltaLength_um_without_CTE pairs by name with IdFepDeltaLengthAvg_um_without_CTE
        /// far above, but the two values differ.
        /// </summary>
        public static Guid IdFepDeltaLength_um_without_CTE = new System.Guid( "da7454ea-16ad-411a-8c18-19797c0ff284");
        /// <summary>
        /// These _filt keys match the base modulated keys declared earlier, but no base key and its
        /// _filt key share a value.
        /// </summary>
        public static Guid IdModulatedPhaseShift_unc_filt = new System.Guid( "07d1d069-a7d5-4c37-a90a-2a23b466b4d2");
        public static Guid IdModulatedPhaseShift_cal_filt = new System.Guid( "2c63e94c-653c-4872-87a1-97272faa40cd");
        public static Guid IdModulatedStiffness_filt = new System.Guid( "67cd8077-94c6-4cc0-97b8-673ab6ed6dc9");
        public static Guid IdModulatedStorage_MPa_filt = new System.Guid( "4ef5905f-ee7e-4c33-9498-c810f1889ccf");
        public static Guid IdModulatedLoss_MPa_filt = new System.Guid( "1de63726-7ade-450f-b1e9-ca6e15d40463");
        public static Guid IdModulatedTanDelta_filt = new System.Guid( "ef7e3ad3-bbb4-495c-bed2-d6299e0f50f9");
        public static Guid IdMTMAModulatedAlphaTotal_filt = new System.Guid( "6d493424-300d-4c20-b70c-f19b8f5f691a");
        public static Guid IdMTMAModulatedPhaseDifference_filt = new System.Guid( "e4fde1e4-c08b-4871-8537-34104af29e48");
        /// <summary>
        /// IdModulatedCurrentLengthAvg and its AvgAvg form follow the same Avg and AvgAvg pattern
        /// as the modulated length keys.
        /// </summary>
        public static Guid IdModulatedCurrentLengthAvg = new System.Guid("09962686-7504-4562-a0e2-0557ba13cc2b");
        public static Guid IdModulatedCurrentLengthAvgAvg = new System.Guid("ea442750-97be-4d00-a2e8-402b93e202ed");
        /// <summary>
        /// The IdHA keys cover status, humidity, temperature and their set points.
        /// IdHATemperatureStandby_C, further down, is a separate key.
        /// </summary>
        public static Guid IdHAStatus = new System.Guid("404ef7d4-6b2e-410e-bb2a-927bbd039090");
        public static Guid IdHAHumidity = new System.Guid("04a88fcb-a616-4257-8288-c23feb1139a6");
        public static Guid IdHATemperature = new System.Guid("9df44e7c-fe5c-412f-bb8c-efc711130533");
        public static Guid IdHAHumiditySetPoint = new System.Guid("d72fd9db-8d49-42b8-a4f4-10334c7e3332");
        public static Guid IdHATemperatureSetPoint = new System.Guid("c86b97af-64a2-4941-92cd-8f6f6fcd46c6");
        public static Guid IdFurnaceTemperatureUnc_C = new System.Guid("6a2c2d72-5c14-45a5-8a22-fc97ce086fd2");
        public static Guid SampleDisplayHeatFlow_DeltaTRawInput_mW = new System.Guid("2228380a-01ba-4696-b64a-55b5796b85fb");
        public static Guid UserInitialLengthMeters = new System.Guid("1709c28c-a94e-4c1f-b522-c56cc756e85c");
        public static Guid UserCteConstant = new System.Guid("1fa67b0d-b574-4997-b1ac-719adfac8023");
        /// <summary>
        /// The weight keys here run from ADC counts through a mag-temp correction to corrected and
        /// filtered milligram values. Each step is a separate key.
        /// </summary>
        public static Guid IdWeightAdc_Counts = new System.Guid("245b5911-6650-433f-aed2-c0d734f8a40f");
        public static Guid IdWeightAdcAvg_Counts = new System.Guid("ab8f284a-76c3-4bb2-a14d-2f9ce1edcc18");
        public static Guid IdMagTempWeightCorrection_Counts = new System.Guid("735701da-b88c-4604-91be-b74ac53a3863");
        public static Guid IdWeightMagTempCorrectedAdc_Counts = new System.Guid("3042cde1-5e83-4b00-afdc-4ba4ce486aca");
        public static Guid IdWeightMagTempCorrected_mg = new System.Guid("1fdb029c-bbe0-4ec5-af49-220c786b0881");
        public static Guid IdWeightFilteredUntared_mg = new System.Guid("b5219714-e21a-4c4e-babb-f45fc3c485e8");
        /// <summary>
        /// The IdMagTemp and IdBalanceTemp keys each use ADC, mv and C suffixes. IdBalanceTemp adds
        /// corrected and filtered forms, so the two sets differ in size.
        /// </summary>
        public static Guid IdMagTemp_ADC = new System.Guid("3158c9cc-2ef0-43e7-b9f5-4e46d8738276");
        public static Guid IdMagTemp_mv = new System.Guid("942a0fd7-3da1-43fe-b8b2-f03f7ada9423");
        public static Guid IdMagTemp_C = new System.Guid("3e23ad35-2309-4ed1-b314-378511010385");
        public static Guid IdMagTempAvg_C = new System.Guid("283986c7-769c-4814-8d5c-c445ac7bfafa");
        public static Guid IdBalanceTemp_ADC = new System.Guid("c5f91ddc-afa1-46b3-afa7-9552fd2da0e0");
        public static Guid IdBalanceTemp_mv = new System.Guid("38527619-c92b-4dcf-8b1d-d034e8d1125b");
        public static Guid IdBalanceTempCorrected_C = new System.Guid("e6b5c183-490c-48a2-9526-63ede0b5488d");
        public static Guid IdBalanceTemp_C = new System.Guid("9541f254-0e1e-4847-a8f9-2b01715b7677");
        public static Guid IdBalanceTempFilt_C = new System.Guid("c51e3c52-ddc0-4b50-8fbc-e17dece09cdc");
        public static Guid IdBalanceTempCorrectedFilt_C = new System.Guid("5a282aa1-2f64-478c-9d01-cf719a82ac93");
        /// <summary>
        /// IdWeightChangePercent and WeightChangePercent above hold different values, as do
        /// IdWeightPercentDerivative and WeightDerivativePercent.
        /// </summary>
        public static Guid IdWeightChangePercent = new System.Guid("56010042-7f30-4a1b-bb1f-1f88f25a23ab");
        public static Guid IdWeightPercentDerivative = new System.Guid("ebf6d8d2-e853-4ce3-8919-c573bf89a41d");
        public static Guid IdAcLineFrequency_Hz = new System.Guid("cda293f8-4f7a-4a45-97db-acce23527ae2");
        /// <summary>
        /// The saturator top and bottom sets each have six keys: Adc_Counts, _mV, Uncal_C,
        /// UncalFilt_C, Cal_C and CalFilt_C.
        /// </summary>
        public static Guid IdSaturatorTopTemperatureAdc_Counts = new System.Guid("950d7104-0017-4bec-b871-aef686b34977");
        public static Guid IdSaturatorTopTemperature_mV = new System.Guid("fd384c6f-822c-4a1b-bdbe-ab48faaabfee");
        public static Guid IdSaturatorTopTemperatureUncal_C = new System.Guid("1e07f323-201e-49e9-90c3-79bd2a7f2d53");
        public static Guid IdSaturatorTopTemperatureUncalFilt_C = new System.Guid("fc45c65b-20ee-4921-903d-6bde36bffa34");
        public static Guid IdSaturatorTopTemperatureCal_C = new System.Guid("abdaac2d-f5a0-402c-afb4-27e83ce68380");
        public static Guid IdSaturatorTopTemperatureCalFilt_C = new System.Guid("29362205-ed83-4b6d-be85-62831699a15f");
        public static Guid IdSaturatorBottomTemperatureAdc_Counts = new System.Guid("34d8ba0a-21e5-46c2-beaf-7220353c10f9");
        public static Guid IdSaturatorBottomTemperature_mV = new System.Guid("6e85a948-53e8-4821-980f-2021685b7388");
        public static Guid IdSaturatorBottomTemperatureUncal_C = new System.Guid("750d1e95-8237-453d-822d-c09eb3ef8179");
        public static Guid IdSaturatorBottomTemperatureUncalFilt_C = new System.Guid("c71e8700-a19f-422e-aca4-e614067cba28");
        public static Guid IdSaturatorBottomTemperatureCal_C = new System.Guid("6abbaea3-e33d-45f8-84da-31444e0eb684");
        public static Guid IdSaturatorBottomTemperatureCalFilt_C = new System.Guid("e4abdbd1-be2e-4669-b79f-81e7a3da2b33");
        public static Guid IdPeltierPairBTemperature_Counts = new System.Guid("f972ce29-6a75-4abf-94ff-efb98591e71c");
        public static Guid IdPeltierPairBTemperature_mv = new System.Guid("7b6047b7-a69a-4a18-b70c-01375e8f6f2b");
        public static Guid IdPeltierPairBTemperature_C = new System.Guid("56fb95db-ad5c-4ea6-bfeb-d47b30bbef0d");
        /// <summary>
        /// The Sensirion keys come in Sample and Reference forms, each with _RH and _C. SensirionRH
        /// and SensirionTemperature above are separate keys.
        /// </summary>
        public static Guid IdSampleSensirionHumidity_RH = new System.Guid("be603803-7aa3-41fa-8e74-8ffc62508497");
        public static Guid IdSampleSensirionHumidity_C = new System.Guid("e8b175c4-89d2-47a8-9e5a-8fb14af8b7e5");
        public static Guid IdReferenceSensirionHumidity_RH = new System.Guid("e0cb71ec-a41e-43dd-bef9-62c1cc5a73c8");
        public static Guid IdReferenceSensirionHumidity_C = new System.Guid("0388a455-f53e-49f2-9366-010fd9534393");
        public static Guid IdSetPointTemperature_C = new System.Guid("8a45a4c5-08f7-4451-870b-d9320e772a68");
        /// <summary>
        /// The flow settings carry an sccm suffix. FlowRampRate, declared among them, has no Id
        /// prefix.
        /// </summary>
        public static Guid IdSampleTotalVolumetricFlowSetting_sccm = new System.Guid("87e4b265-78af-4e65-a798-de20c39390d9");
        public static Guid IdSampleMassFlowWetSetting_sccm = new System.Guid("7894ce60-d9b1-454e-9010-6f2b04ce32ec");
        public static Guid IdSampleMassFlowDrySetting_sccm = new System.Guid("1f0bea86-b3d5-4495-b6da-6e2bedd75359");
        public static Guid IdSampleWetProportionalValveDACSetting = new System.Guid("05c55e51-5be3-42cb-85f7-acf5403d97de");
        public static Guid FlowRampRate = new System.Guid("919eaed2-45c7-4571-91eb-5dd635baa99d");
        public static Guid IdSampleDryProportionalValveDACSetting = new System.Guid("f54250b3-b644-4dbd-8044-ce3378b9dee3");
        public static Guid IdBalancePurgeFlowRateSetting_sccm = new System.Guid("d8b8e0ae-81d5-4e99-9010-610e5f7ee071");
        public static Guid IdBalanceProportionalValveDACSetting = new System.Guid("e858425a-5fef-4abd-9b02-def1957b4df1");
        public static Guid IdWaterConsumptionRate_sccm = new System.Guid("0c8834f0-90c3-42c9-9c7e-030a9f151e32");
        public static Guid IdDewPointBasedOnFlow_C = new System.Guid("b8586f66-a314-427d-b48c-9ea1e219fefb");
        public static Guid IdDewPointSampleSensirion_C = new System.Guid("b826400c-e01f-4208-ac63-9a59cb0c2179");
        public static Guid IdDewPointReferenceSensirion_C = new System.Guid("048c4dc3-9dad-4bb1-af19-73374035d499");
        public static Guid IdHumiditySetting_PercentRH = new System.Guid("30ee9b20-5499-4a62-bb37-1adf01d2ff16");
        public static Guid IdBarometricPressureReading_MPa = new System.Guid("81857104-32ae-47f1-add6-c463225b7ccc");
        public static Guid IdBarometricPressureReadingAvg_MPa = new System.Guid("b1b2c78c-efbf-42ff-9463-62ab7811db96");
        public static Guid IdFanSpeed_RPM = new System.Guid("a9317d3b-21a3-487f-9987-8bb058a4fdfd");
        /// <summary>
        /// The Mfc sensors Wet1, Wet2, Dry1, Dry2 and Balance each have Adc_Counts and
        /// MassFlowRate_sccm keys, ten in all.
        /// </summary>
        public static Guid IdMfcWetSensor1Adc_Counts = new System.Guid("ac595a62-48c5-423a-829e-4cb862a20844");
        public static Guid IdMfcWetSensor1MassFlowRate_sccm = new System.Guid("4e52f60b-2da7-4910-92f5-922a296723f9");
        public static Guid IdMfcWetSensor2Adc_Counts = new System.Guid("53175184-667e-44bf-b79c-cd39bf863833");
        public static Guid IdMfcWetSensor2MassFlowRate_sccm = new System.Guid("cbc5e095-de9c-4128-8686-cf0eb7bcb933");
        public static Guid IdMfcDrySensor1Adc_Counts = new System.Guid("3cb9ac38-a98d-4aca-8092-70804f69768f");
        public static Guid IdMfcDrySensor1MassFlowRate_sccm = new System.Guid("b6596b13-7fea-4368-a06a-cb68610ecc80");
        public static Guid IdMfcDrySensor2Adc_Counts = new System.Guid("dbfee3d7-ddb8-4e91-976c-0c1b40c00dc5");
        public static Guid IdMfcDrySensor2MassFlowRate_sccm = new System.Guid("250a6680-e8ae-405c-90ea-adae34c316ae");
        public static Guid IdMfcBalanceSensorAdc_Counts = new System.Guid("7ebd7e33-9f54-4d2d-80e9-9f262bff636e");
        public static Guid IdMfcBalanceSensorMassFlowRate_sccm = new System.Guid("15507724-3a31-47a8-b6cf-684213f61fc5");
        public static Guid IdPunchForce_V = new System.Guid("48a2fd1a-69a2-42ce-a28a-54007bd3750c");
        public static Guid IdPunchForce_lbf = new System.Guid("0d020632-ceca-4e67-b95a-1fe59d66bfe3");
        public static Guid IdHeaterPowerOff = new System.Guid("403d957f-8237-442f-a1c4-7721b7f4fe50");
        /// <summary>
        /// The Peltier PID keys here are separate from the TransducerChamberPeltier and
        /// TransducerSaturatorPeltier values above.
        /// </summary>
        public static Guid IdPeltierPIDProportionalVoltage = new System.Guid("b220a06c-11c2-46f7-b5eb-a8cb89adbafa");
        public static Guid IdPeltierPIDIntegralVoltage = new System.Guid("741cd1af-9a00-47d0-a442-9874fa13d96f");
        public static Guid IdPeltierPidVoltage = new System.Guid("e4ead94f-e23b-4a87-96b0-0637ba855ae1");
        public static Guid IdPeltierPWMPidCounts = new System.Guid("00ba1d9e-2213-4744-bcab-419f3ab9cf3f");
        public static Guid IdPeltierSetPoint_C = new System.Guid("dd7b61aa-76ba-443c-a31c-eeb3145f91ad");
        public static Guid IdPeltierCtrlTemperature_C = new System.Guid("d0426aa1-9d5e-4f11-be3d-3dc5f95fb642");
        public static Guid IdPeltierErrorTerm_C = new System.Guid("706617a4-86dd-4df1-8b50-78a2f1a8d0ac");
        public static Guid IdRampRate_CperMin = new System.Guid("4fd7a683-e37d-4f61-86dd-dc132258b58c");
        public static Guid IdHeatingRate_CperMin = new System.Guid("5ae34413-3ce1-41ca-b2e6-efe1c8896d13");
        public static Guid IdWeightPercentDerivative_PercentPerMin = new System.Guid("d641de32-c8e3-4083-8ea1-c8b6cb14df6b");
        public static Guid IdPercentRHDerivative_PercentPerMin = new System.Guid("b0576c9e-7625-4005-84d0-376d833f191e");
        public static Guid IdWeightPercentDerivativeByPercentRHDerivative = new System.Guid("ab369930-414e-491d-af1e-147d22ffd56c");
        /// <summary>
        /// The IdBalancePid keys cover set point, temperature, error, terms, power and ADC current.
        /// They are separate from the BalanceHousing PID keys at the top of the class.
        /// </summary>
        public static Guid IdBalancePidTempSetPoint = new System.Guid("de76bc52-be66-41b2-89ec-f369151ea93c");
        public static Guid IdBalancePidTemperature = new System.Guid("6d111850-78b1-4494-bc93-ab37b36adc90");
        public static Guid IdBalancePidError = new System.Guid("0703f1eb-2258-4b99-88e2-9c4299b352b5");
        public static Guid IdBalancePidPterm = new System.Guid("36920318-c121-449b-9d8a-bb392a484547");
        public static Guid IdBalancePidIterm = new System.Guid("10f4d740-2e2c-4285-b696-6cea3bbfc639");
        public static Guid IdBalancePidPowerDesired_W = new System.Guid("6914bca9-a20c-48c3-a61b-8de7fb1e2291");
        public static Guid IdBalancePidAdcCurrent = new System.Guid("f342d6a9-e3e0-4902-813a-c2c12eb18c18");
        public static Guid IdSaturatedVaporPressure_MPa = new System.Guid("e68b0145-989d-44c8-b392-018190371c35");
        /// <summary>
        /// The pump keys come as Sense and Setting pairs for ZeroPercent and Makeup, four keys.
        /// </summary>
        public static Guid IdZeroPercentPumpSense = new System.Guid("a23c42e7-52d2-429a-af00-d7832c58c47d");
        public static Guid IdZeroPercentPumpSetting = new System.Guid("35e77444-d197-4847-a85f-bd66ffdd1eaf");
        public static Guid IdMakeupPumpSense = new System.Guid("d239944b-ed44-4c2c-97af-ffd32df9750f");
        public static Guid IdMakeupPumpSetting = new System.Guid("6d9fb7ec-2876-451a-9c40-5a0657e14a96");
        public static Guid IdSaturatorHighFluidLevel = new System.Guid("1c77c2c6-1263-4e4b-a667-49dcbd68dd95");
        public static Guid IdSaturatorLowFluidLevel = new System.Guid("20496842-3e9b-4cf2-a837-a312110d437d");
        /// <summary>
        /// IdGdmBoardTempertature and GDM_BoardTemperature are two separate keys, and the
        /// identifier must be typed exactly as spelled here.
        /// </summary>
        public static Guid IdGdmBoardTempertature = new System.Guid("42d3240f-f181-4296-b89c-6a5b3bddbc3e");
        public static Guid IdWeightChangePercentAvg = new System.Guid("41e08d02-5890-4bda-8aab-febfd2b88177");
        public static Guid IdExternalReferenceTemperature_C = new System.Guid("2b827576-f442-4fff-ad9f-59f12a214e2e");
        public static Guid IdWaterLevelSensorPressure_mbar = new System.Guid("d0dcd81c-1005-4d2f-8367-21a26cf0ec26");
        public static Guid IdWaterLevelSensorTemperature_C = new System.Guid("8081dd08-0e68-45c5-9e5e-cefd6aedd6e1");
        public static Guid IdGas3FlowRate_mLperMin = new System.Guid("f398ba96-64ca-46c4-b460-ca6073cfec15");
        public static Guid IdGas4FlowRate_mLperMin = new System.Guid("10ac1b73-f1c8-46c8-9a58-0cc783b2c170");
        public static Guid IdGas3Conc_percent = new System.Guid("dafcb63e-000f-40ee-b1e0-dac6760603f6");
        public static Guid IdGas4Conc_percent = new System.Guid("be5b5f08-3a12-4e6c-b501-d7103d0f3fea");
        public static Guid IdV2LiquidLevelSensorDiffT_mV = new System.Guid("8a3cd8ec-cd83-42c8-bbca-cc7687c3d08a");
        public static Guid IdV2LiquidLevelSensorDiffT_C = new System.Guid("cb36b6e5-4fac-43e3-9d85-5f4ff4d8bc91");
        public static Guid HumidityRampRate = new System.Guid("fdf18d76-f323-41bf-8869-f88f11cd3f71");
        /// <summary>
        /// This literal uses braces with lower-case digits. Letter case never affects the parsed
        /// value, and neither do the braces or the leading space.
        /// </summary>
        public static Guid SampleTemperatureAtMisIsoTime = new System.Guid(" {551baaaf-c166-44e3-b0e2-b6dae6dcf3a4}");
        public static Guid MidheaterTemperatureAtMisIsoTime = new System.Guid(" {f06bbdab-7edd-45db-8c4a-60aa9bc745cc}");
        public static Guid HeaterTemperatureAtMisIsoTime = new System.Guid(" {f4b193c6-b473-4a2a-84a0-cd2b305d485f}");
        public static Guid TemperatureCheck20 = new System.Guid(" {4bf8d1e8-3891-4eec-aa2b-2baa1fb9a8b9}");
        public static Guid TemperatureDifferenceOverIso = new System.Guid(" {f60db31c-b219-4217-8564-3367b4712b40}");
        public static Guid MaxMinDifference = new System.Guid(" {0f1a9d5f-60f5-4272-bdb4-399b2de2c962}");
        public static Guid DimensionChangeDriftOver10Sec = new System.Guid(" {8eea124a-49f6-4ba2-a6d1-c5eac5d10480}");
        public static Guid DimensionDriftTolerance = new System.Guid(" {506d1102-1b4d-4e49-b5e5-88c1a4418e1e}");
        public static Guid DimensionDrift = new System.Guid(" {44bde0d0-14f1-4d71-bbaf-94d74c5a621b}");
        public static Guid SignalChangeOverMagitudeValue = new System.Guid(" {a9aacdf2-1387-4d16-a466-8530b45897ac}");
        public static Guid SignalMaxOverMagnitude = new System.Guid(" {ac7f793d-dc6a-4eb4-906f-cbcf672cf3cc}");
        public static Guid SignalMinOverMagnitude = new System.Guid(" {074ecd05-7d7b-4425-8643-b09fd8448480}");
        /// <summary>
        /// The cold junction keys (Adc_Counts, Adc_mV and _C) are separate from the
        /// IdFepReferenceJunction keys above.
        /// </summary>
        public static Guid IdFepColdJunctionAdc_Counts = new System.Guid("7e2cf0d7-5be1-4549-aa47-8544415162a8");
        public static Guid IdFepColdJunctionAdc_mV = new System.Guid("6f07e5af-2896-4b0a-bee7-2d711d4cdd3f");
        public static Guid IdFepColdJunction_C = new System.Guid("90ab2207-52a2-4a3a-892f-9baf71ac77e0");
        public static Guid IdFepInitialLengthUncorr_um = new System.Guid("0d9b9e78-ce42-4215-b711-d6af82cc5952");
        public static Guid IdFepDeltaLengthUncal_um = new System.Guid("7eee135c-d73b-4b9b-8d34-32fdf21d7624");
        public static Guid IdFepFanSpeed_Counts = new System.Guid("547602ba-2bf2-4c7b-aec8-93ae67eca1c3");
        public static Guid IdFepFanSpeed_RPM = new System.Guid("f302980d-5331-4583-874f-8b1aee5944bb");
        /// <summary>
        /// The chamber keys cover temperature and humidity, each with set point and control point,
        /// plus Peltier PWM and Peltier temperature.
        /// </summary>
        public static Guid IdChamberTemperatureSetPoint_C = new System.Guid("d92ca358-ad22-48ea-af71-9dc434df1a13");
        public static Guid IdChamberTemperatureControlPoint_C = new System.Guid("b61368b2-e53e-455d-87a2-3f6e2d54e246");
        public static Guid IdChamberTemperature_C = new System.Guid("c4c480bd-cc09-4d4d-811d-e7f282a02577");
        public static Guid IdChamberWallTemperatureUncal_C = new System.Guid("86e3041c-8abf-4b2c-ac9e-075a6b564505");
        public static Guid IdChamberWallTemperatureCal_C = new System.Guid("1c8bc54a-ba17-40d7-9b0c-7d647c23317a");
        public static Guid IdChamberHumiditySetPoint_RH = new System.Guid("cff7ae78-4f7a-4b2d-af3a-3ce138be5e2f");
        public static Guid IdChamberHumidity_RH = new System.Guid("85793660-ea45-4452-bf81-c0f342221f93");
        public static Guid IdChamberHumidityControlPoint_RH = new System.Guid("6ec151dd-b325-4f77-b2af-c505f888ad7e");
        public static Guid IdChamberPeltierPWM_Counts = new System.Guid("0cabaa59-1c2e-4b72-9513-5ace9c78d098");
        public static Guid IdChamberPeltierTemperature_C = new System.Guid("31064f4b-34c5-461f-acf4-52c225890525");
        /// <summary>
        /// The IdSaturator temperature keys here are separate from SaturatorTemperatureSetPoint and
        /// SaturatorTemperatureReading in the alphabetical run.
        /// </summary>
        public static Guid IdSaturatorTemperatureSetPoint_C = new System.Guid("1df7994f-2c67-4eb2-b820-623891f43431");
        public static Guid IdSaturatorTemperatureControlPoint_C = new System.Guid("e0567b36-d80c-47d9-9865-e640b8a89172");
        public static Guid IdSaturatorWallTemperature_C = new System.Guid("117e2fcb-3f5b-45df-bc99-8c9063d150ec");
        public static Guid IdSaturatorPeltierPWM_Counts = new System.Guid("b8105ffb-d3d3-42b1-93f6-4cb4b4d631bf");
        public static Guid IdSaturatorPeltierTemperature_C = new System.Guid("40180431-2781-4288-b4ba-d4b7c387c54a");
        public static Guid IdSaturatorWaterConsumptionRate_uLperMin = new System.Guid("e7fd14c4-c356-4de1-84a7-9e2583fd2abe");
        public static Guid FlowIncreasePerMin = new System.Guid("d7f47c39-179f-4833-99ee-c8f2d47c1af5");
        /// <summary>
        /// The Mfc flow keys come as Primary and Secondary, each Dry and Wet, four keys.
        /// </summary>
        public static Guid IdMfcPrimaryDryFlow_sccm = new System.Guid("ac3bb1cc-a198-4671-b37e-718c124f4bf8");
        public static Guid IdMfcPrimaryWetFlow_sccm = new System.Guid("6f2c02db-1add-4d14-b509-842d3c551bdb");
        public static Guid IdMfcSecondaryDryFlow_sccm = new System.Guid("1b3b1dd7-a83f-4a33-961c-ca704c3b9c4d");
        public static Guid IdMfcSecondaryWetFlow_sccm = new System.Guid("480820e6-76dd-4369-ac7b-833242c3f743");
        public static Guid IdPrimaryTransferLineTemperature_C = new System.Guid("86740a15-3f63-40f5-a7ba-2633bbea885f");
        public static Guid IdPrimaryTransferLinePWM_Counts = new System.Guid("dca79575-d000-45f7-9d4a-2bfabbf188cd");
        public static Guid IdChamberDewPointBasedOnFlow_C = new System.Guid("62451fa6-c863-446f-b737-6f5a5480d703");
        public static Guid IdChamberDewPointBasedOnSensor_C = new System.Guid("aefc55fb-4371-448d-ae13-e3eb6b89dfb4");
        public static Guid IdAccessoryEnclosureTemperature_C = new System.Guid("1c529a7b-c779-4017-bab2-115dedef5dfb");
        public static Guid IdBarometricPressure_MPa = new System.Guid("49e83fd9-b1ca-4040-b57c-97ab1636830a");
        public static Guid IdChamberTemperatureAvg_C = new System.Guid("0198f638-aabd-4d7e-8fdf-91149fc6e61a");
        /// <summary>
        /// The IdFep purge flow keys cover rate, ADC average, ADC input voltage and set point, four
        /// keys spread over the next lines.
        /// </summary>
        public static Guid IdFepPurgeFlowRate_sccm = new System.Guid("7c188615-be2f-4a27-8faf-552f040d3855");
        public static Guid IdFepACLineFrequency_Hz = new System.Guid("90298855-f365-48e7-811c-c5b9e6820a04");
        public static Guid IdFepSuspensionEnclosureTemperature_C = new System.Guid("aac9978e-1f48-4f8f-9fe1-4a2065679158");
        public static Guid IdFepSuspensionEnclosureHumidity_RH = new System.Guid("be1d3c54-54af-44ff-9ff7-839764a8c8b1");
        public static Guid IdHATemperatureStandby_C = new System.Guid("a2bdb661-a17c-46c2-9abc-632e13418f92");
        public static Guid IdDimensionChange_Percent = new System.Guid("258cb29a-1710-4fe0-9fbf-83f339dfc05b");
        public static Guid IdChamberHumidityCalibrated_RH = new System.Guid("92b72014-59d8-44e4-bcef-64d12a871242");
        /// <summary>
        /// The top-plate keys cover Temp_C, Adc_Counts, Adc_V, TempUncal_C, TempSetpoint_C and
        /// HeaterSignal_V, six keys not declared together.
        /// </summary>
        public static Guid IdFepTopPlateTemp_C = new System.Guid("e7c8abab-ee84-4fcb-a245-de5502161334");
        public static Guid IdFepPurgeFlowAdcAvg_Counts = new System.Guid("0fdfcb6f-6c47-490c-ad74-bafea4dd3910");
        public static Guid IdSaturatorFeedwaterPumpFlowRate_uLperMin = new System.Guid("4b8b6f5b-bdd3-4f4b-9db6-29f8297450cd");
        public static Guid IdFepPurgeFlowAdcInVoltage_V = new System.Guid("e54a1dfd-ccfc-4aab-ae2b-d63bd92d6f91");
        public static Guid IdFepPurgeFlowSetpoint_sccm = new System.Guid("7a6660df-9a53-4b3e-9400-3109720e5432");
        public static Guid IdFepTopPlateAdc_Counts = new System.Guid("7d01f202-d160-485d-9b8d-faeade79e898");
        public static Guid IdFepTopPlateAdc_V = new System.Guid("3fdb6a4b-f0d5-4e31-901e-c7f915824886");
        public static Guid IdFepTopPlateTempUncal_C = new System.Guid("e51e2834-21ad-419a-9b2e-4425f0f7d387");
        public static Guid IdFepTopPlateTempSetpoint_C = new System.Guid("9f3dae66-667c-40cb-b185-286a7ed2fc10");
        public static Guid IdFepTopPlateHeaterSignal_V = new System.Guid("f19b1936-2d46-471a-a747-211c38c4d0ab");
        /// <summary>
        /// ConcentrationIncrease and ConcentrationIncreasePerMin are two keys, the second not
        /// derived from the first in this class.
        /// </summary>
        public static Guid ConcentrationIncrease = new System.Guid("a202fa18-bf26-409f-b7a9-792f2c73444b");
        public static Guid ConcentrationIncreasePerMin = new System.Guid("65e2d3a7-528b-400b-b2de-041dfcc5e28f");
        public static Guid CHE = new System.Guid("b29f6691-9861-4b4f-8296-9336a7141533");
        /// <summary>
        /// These keys use the short Guid spelling and a leading space, which trimming removes.
        /// Normalized_ with an underscore here differs in form from the NormalizedHeatFlowT4 keys
        /// above.
        /// </summary>
        public static Guid IdHeatFlowT4CoinCellTerm4 = new Guid(" 9127ca4b-5f0d-412c-8e41-dab7e9717584");
        public static Guid Normalized_IdHeatFlowT4CoinCellTerm4 = new Guid(" fb86c5a5-fbe1-476b-87fe-c9b4ccebb357");
        public static Guid IdHeatFlowT4CoinCell = new Guid(" a6854781-7446-4a8e-84ed-a3008cf443c8");
        public static Guid Normalized_IdHeatFlowT4CoinCell = new Guid(" 1168c153-11b4-482b-8110-9b2f7f518d1c");
        public static Guid IdHeatFlowT4CoinCellUnc = new Guid(" 55d489d7-0bd8-446c-a249-09dc110334c1");
        /// <summary>
        /// The filter-constant keys here come as plain and Normalized_, echoing the IdFilterConst
        /// naming above. Each value is distinct.
        /// </summary>
        public static Guid IdFilterConstHeatFlowT4CoinCellFilt = new Guid(" efe0f264-989e-4997-9795-9b274214231d");
        public static Guid Normalized_IdFilterConstHeatFlowT4CoinCellFilt = new Guid(" 2c652287-e816-4ce7-8a2c-a7024007492a");
        public static Guid IdHeatFlowT4CoinCellFilt = new Guid(" 203ea084-54bd-4b4e-b7c2-729939b3547f");
        public static Guid Normalized_IdHeatFlowT4CoinCellFilt = new Guid(" 46f3adb5-bb7e-47a2-8336-9974618c3eca");

        /// <summary>
        /// These keys are ordinary mutable statics like the rest. Assigning a new Guid to one at
        /// run time changes it for all code in the process.
        /// </summary>
        public static Guid IdCyclerCurrentA = new System.Guid("7a8b9c0d-1e2f-4a3b-8c5d-6e7f8a9b0c1d");
        public static Guid IdCyclerVoltageV = new System.Guid("8b9c0d1e-2f3a-4b5c-9d6e-7f8a9b0c1d2e");
    }
}
