/*
 * Each public static field holds a fixed Guid identifier for a kind of modulated thermal signal or
 * result, so other code can name a data series by a stable 128-bit value instead of by display
 * text. The class has no logic: every field is built from a string literal when the class's static
 * fields are first initialized, and later reads return that stored value. No field depends on
 * another, so their order has no effect on their values. The names fall into groups: Average and
 * BaselineSubtracted cosine/sine components, plain and Filt-suffixed amplitude and phase values,
 * T0 variants, and Ms series split into A, B and C with Final and Normalized counterparts.
 */
using System;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Holds only identifier fields, so code reads them through the class name, for example
    /// MercuryMDSCVariableConstants.IdModulatedHeatFlowPhase, and needs no instance. The class is
    /// neither sealed nor static, so a derived class can extend it, and the inherited static fields
    /// can also be reached through the derived class's name. Every initializer passes a string with
    /// one leading space to the Guid constructor. Guid string parsing ignores leading and trailing
    /// white space, so each field equals the Guid of the same text without the space.
    /// </summary>
    public class MercuryMDSCVariableConstants
    {
        /// <summary>
        /// Protected, so code outside the class and its subclasses cannot create an instance with
        /// new. A subclass constructor can still chain to it. It sets no state, because the class
        /// has no instance fields.
        /// </summary>
        protected MercuryMDSCVariableConstants( )
        {
        }

        // Average section
        public static Guid IdModulatedAverageBaselineSubtractedHeatFlowCosine = new Guid( " 5eacab7b-9aa9-4bb8-8b32-0dc11451b217" );
        /// <summary>
        /// Sine partner of the Cosine field just above. In this section each measured quantity gets
        /// one Cosine and one Sine identifier, named alike except for the last word. A consumer
        /// that needs both components must look up both Guids, because neither field refers to the
        /// other.
        /// </summary>
        public static Guid IdModulatedAverageBaselineSubtractedHeatFlowSine = new Guid( " 8895e4d1-4fdd-49f4-b401-e2d4aec316f7" );
        public static Guid IdModulatedAverageBaselineSubtractedReferenceHeatFlowCosine = new Guid( " 61fe018a-59ae-412e-bc18-93a86e240db3" );
        public static Guid IdModulatedAverageBaselineSubtractedReferenceHeatFlowSine = new Guid( " 3c3c4f81-b90a-4e4f-8b1b-a0e16cf92154" );
        /// <summary>
        /// Pan temperature identifiers form pairs separate from the plain reference temperature
        /// pair below. The names differ by the word Pan only, so a consumer has to pick the right
        /// one of the two by name.
        /// </summary>
        public static Guid IdModulatedAverageBaselineSubtractedReferencePanTemperatureCosine = new Guid( " 22cbb2b3-b25b-46c4-a947-d17c0b1b2347" );
        public static Guid IdModulatedAverageBaselineSubtractedReferencePanTemperatureSine = new Guid( " 68490bb6-1735-4a50-82d4-6bac1a68bdf5" );
        public static Guid IdModulatedAverageBaselineSubtractedReferenceTemperatureCosine = new Guid( " d8ee88a6-7c87-4d21-8c85-571d441620a1" );
        public static Guid IdModulatedAverageBaselineSubtractedReferenceTemperatureSine = new Guid( " a1cb6264-79d7-4823-8e58-38580b20f008" );
        /// <summary>
        /// Sample pairs mirror the Reference pairs above, for heat flow, pan temperature and
        /// temperature, in the same Cosine then Sine order. Adding a new Reference pair without its
        /// Sample twin leaves the two groups unequal.
        /// </summary>
        public static Guid IdModulatedAverageBaselineSubtractedSampleHeatFlowCosine = new Guid( " 309af6a3-4505-4aaf-9033-c6820ae7ee61" );
        public static Guid IdModulatedAverageBaselineSubtractedSampleHeatFlowSine = new Guid( " 890258e3-019a-472b-b211-0d16cb1e60dd" );
        public static Guid IdModulatedAverageBaselineSubtractedSamplePanTemperatureCosine = new Guid( " 71b9f266-edec-4d1e-b752-3dffdfaabac5" );
        public static Guid IdModulatedAverageBaselineSubtractedSamplePanTemperatureSine = new Guid( " 9dc55464-1b56-4441-8969-67dcbab1e71f" );
        public static Guid IdModulatedAverageBaselineSubtractedSampleTemperatureCosine = new Guid( " 5d4dcb90-9292-4f7e-9267-fe7a8b831c5c" );
        public static Guid IdModulatedAverageBaselineSubtractedSampleTemperatureSine = new Guid( " b44769c1-b774-46bd-a620-2dd56ec75f91" );
        /// <summary>
        /// Only this pair and the HeatFlow pair at the start of the section name no Sample or
        /// Reference side.
        /// </summary>
        public static Guid IdModulatedAverageBaselineSubtractedTemperatureCosine = new Guid( " 72cee906-fb5a-4112-a818-0de4933e0a37" );
        public static Guid IdModulatedAverageBaselineSubtractedTemperatureSine = new Guid( " 218ec445-9081-4d0d-a787-bcee625510aa" );
        /// <summary>
        /// From here the Average section lists single values with no Cosine or Sine suffix. They
        /// keep the same order of names as the pairs above: HeatFlow, then Reference, then Sample,
        /// then the plain Temperature entry.
        /// </summary>
        public static Guid IdModulatedAverageHeatFlow = new Guid( " 2a245534-6e5b-4b5d-9dcf-9a7b6187a8c6" );
        public static Guid IdModulatedAverageReferenceHeatFlow = new Guid( " b1ebed95-29b3-40a8-8f13-0a1dc3700d1d" );
        public static Guid IdModulatedAverageReferencePanTemperature = new Guid( " f2d02b06-0a7b-4dc8-b66e-5f90f6fe757f" );
        public static Guid IdModulatedAverageReferenceTemperature = new Guid( " bb834869-a353-4cfa-8af8-17cde6940f75" );
        public static Guid IdModulatedAverageSampleHeatFlow = new Guid( " 226a1356-7442-4325-aa2a-6bb06b495be8" );
        public static Guid IdModulatedAverageSamplePanTemperature = new Guid( " 8e8bca9a-c87c-477d-91bc-dca6698b6f22" );
        public static Guid IdModulatedAverageSampleTemperature = new Guid( " fa00bf20-d286-455e-a90b-4b918bc946ef" );
        public static Guid IdModulatedAverageTemperature = new Guid( " 98116bef-ae10-4b55-bf63-2d752450c75b" );

        /// <summary>
        /// Baseline-subtracted identifiers outside the Average section come in threes: the plain
        /// quantity, then its Cosine and Sine components. The plain field has no counterpart among
        /// the Average BaselineSubtracted entries, which only have pairs.
        /// </summary>
        public static Guid IdModulatedBaselineSubtractedHeatFlow = new Guid( " 6875a573-93b2-4771-84d8-24240b675c9d" );
        public static Guid IdModulatedBaselineSubtractedHeatFlowCosine = new Guid( " de85cfb5-8555-4ef1-87f7-7d3aef0dddf6" );
        public static Guid IdModulatedBaselineSubtractedHeatFlowSine = new Guid( " 497ed4ac-9ae6-4d65-8015-af29795dff41" );
        /// <summary>
        /// Reference threes are heat flow, pan temperature and temperature, each listed as plain,
        /// Cosine, Sine. The Sample threes that follow have the same layout.
        /// </summary>
        public static Guid IdModulatedBaselineSubtractedReferenceHeatFlow = new Guid( " d68d0134-0792-40ac-b558-4a2d0d11a433" );
        public static Guid IdModulatedBaselineSubtractedReferenceHeatFlowCosine = new Guid( " 7c7c1f45-978d-432b-82ad-4b4e75e641e0" );
        public static Guid IdModulatedBaselineSubtractedReferenceHeatFlowSine = new Guid( " 70f49bb7-293b-48ec-99ff-c548e59b864e" );
        public static Guid IdModulatedBaselineSubtractedReferencePanTemperature = new Guid( " a0cc67d2-51a1-41cd-b166-d44903cc3e49" );
        public static Guid IdModulatedBaselineSubtractedReferencePanTemperatureCosine = new Guid( " 17d6428d-0677-455d-b63f-695e018fe3d2" );
        public static Guid IdModulatedBaselineSubtractedReferencePanTemperatureSine = new Guid( " 157a944e-b3d8-48d9-9297-4befeb44697e" );
        public static Guid IdModulatedBaselineSubtractedReferenceTemperature = new Guid( " 60fb3281-5c99-4031-81d9-d07e7418113d" );
        public static Guid IdModulatedBaselineSubtractedReferenceTemperatureCosine = new Guid( " c1356cbe-a459-4073-b928-a0ca960997ae" );
        public static Guid IdModulatedBaselineSubtractedReferenceTemperatureSine = new Guid( " 7c7dacfb-3d77-48f4-a047-b8046eb349a6" );
        public static Guid IdModulatedBaselineSubtractedSampleHeatFlow = new Guid( " a2bcf61c-2caa-4d7e-88df-50214c0b0792" );
        public static Guid IdModulatedBaselineSubtractedSampleHeatFlowCosine = new Guid( " 77e3aa5f-8496-4c46-ac03-1603d11b41b3" );
        public static Guid IdModulatedBaselineSubtractedSampleHeatFlowSine = new Guid( " bbce0ca0-868b-4dcc-8876-7880e14be491" );
        public static Guid IdModulatedBaselineSubtractedSamplePanTemperature = new Guid( " 0b25f539-603b-40bc-beff-41f3d96b2210" );
        public static Guid IdModulatedBaselineSubtractedSamplePanTemperatureCosine = new Guid( " e9e3a65a-1e98-49e8-af97-b6c4514233b7" );
        public static Guid IdModulatedBaselineSubtractedSamplePanTemperatureSine = new Guid( " 9c60d4f0-4e31-48dc-af08-906195eaa011" );
        public static Guid IdModulatedBaselineSubtractedSampleTemperature = new Guid( " c5f7d96a-ae5a-42d3-b6d6-b232cd58006d" );
        public static Guid IdModulatedBaselineSubtractedSampleTemperatureCosine = new Guid( " baa0ec4e-2a7a-4e7b-9687-9a196e0c4ab8" );
        public static Guid IdModulatedBaselineSubtractedSampleTemperatureSine = new Guid( " 82efd017-3117-4d07-b600-462fa5b6dadf" );
        /// <summary>
        /// Same three-part layout, with no Sample or Reference side in the name.
        /// </summary>
        public static Guid IdModulatedBaselineSubtractedTemperature = new Guid( " 8daf23e9-6979-458d-b120-57f6a8a4cd57" );
        public static Guid IdModulatedBaselineSubtractedTemperatureCosine = new Guid( " 7f751654-6b45-4114-87e0-4b3c9a8a32da" );
        public static Guid IdModulatedBaselineSubtractedTemperatureSine = new Guid( " cdb888bf-3feb-4663-b58b-4193f2e00f9f" );

        /// <summary>
        /// Three heat capacity identifiers: the plain one and its NonReversing and Reversing forms,
        /// each a separate Guid.
        /// </summary>
        public static Guid IdModulatedHeatCapacity = new Guid( " 7065fe97-a8f4-4880-8c75-e894ce0b6e15" );
        public static Guid IdModulatedHeatCapacityNonReversing = new Guid( " 5c26770b-0a9c-42c2-a432-d1463b7119d3" );
        public static Guid IdModulatedHeatCapacityReversing = new Guid( " 47476369-0d0c-403b-a5ed-84196e28ff85" );
        /// <summary>
        /// From here most values come in a plain and a Filt-suffixed form. The Filt field usually
        /// follows its plain partner directly, after a blank line. Code that switches between the
        /// two forms must swap the Guid, because nothing here ties them together.
        /// </summary>
        public static Guid IdModulatedHeatFlowAmplitude = new Guid( " 353e8b67-8ceb-4e66-b484-3121b770a8af" );

        public static Guid IdModulatedHeatFlowAmplitudeFilt = new Guid( " bcacc950-b801-433a-b67b-ecaef5a13701" );
        public static Guid IdModulatedHeatFlowNonReversing = new Guid( " 34da46c0-2ea9-49af-8583-0b76f9f7cfa3" );
        /// <summary>
        /// Phase and PhaseShift are separate identifiers, so a phase series and a phase-shift
        /// series stay distinct keys.
        /// </summary>
        public static Guid IdModulatedHeatFlowPhase = new Guid( " 0040a94e-3a6c-4f80-b37d-b2082c96aa81" );

        public static Guid IdModulatedHeatFlowPhaseFilt = new Guid( " 9cf939cc-76ed-453b-9db6-04e419260eac" );
        public static Guid IdModulatedHeatFlowPhaseShift = new Guid( " 07a470c2-20ea-403b-91f9-727ec1b770af" );
        /// <summary>
        /// The Reference and Sample apparent heat capacity identifiers are set apart, the Sample
        /// one coming later in the list. Each side keeps its own Guid.
        /// </summary>
        public static Guid IdModulatedReferenceApparentHeatCapacity = new Guid( " a199116f-0b1d-4a1e-b60b-ffc0ba1de76f" );
        public static Guid IdModulatedReferenceHeatFlowAmplitude = new Guid( " 08550a17-9ee8-47d1-8c6a-4ee41ddbf85c" );

        public static Guid IdModulatedReferenceHeatFlowAmplitudeFilt = new Guid( " 7f5bcd61-fec2-45d6-acea-8dcfe8bb34e4" );
        /// <summary>
        /// The Reference heat flow has CosineAmplitude and SineAmplitude entries, each with a Filt
        /// form. They are separate from the plain HeatFlowAmplitude entry above.
        /// </summary>
        public static Guid IdModulatedReferenceHeatFlowCosineAmplitude = new Guid( " 3f64c350-1e62-46d0-8e02-f64726c10dd9" );
        public static Guid IdModulatedReferenceHeatFlowCosineAmplitudeFilt = new Guid( " f1503022-3858-4516-a0b9-3748763dce52" );

        /// <summary>
        /// This Filt entry names no Amplitude, Phase or component. Its partner without the Filt
        /// suffix is not among these fields.
        /// </summary>
        public static Guid IdModulatedReferenceHeatFlowFilt = new Guid( " ee1716ab-041d-4a24-acf5-b421317d5103" );
        public static Guid IdModulatedReferenceHeatFlowPhase = new Guid( " 610b8a29-83e0-405a-8fc6-5c17b911f665" );

        public static Guid IdModulatedReferenceHeatFlowPhaseFilt = new Guid( " df986ab1-83e3-429a-9a1b-c9567000d3b8" );
        public static Guid IdModulatedReferenceHeatFlowPhaseShift = new Guid( " 5c53797f-8e83-4ce1-98e1-9e9580855e66" );
        public static Guid IdModulatedReferenceHeatFlowSineAmplitude = new Guid( " 292d887d-742b-4aa3-b01e-5dfa678361e2" );

        public static Guid IdModulatedReferenceHeatFlowSineAmplitudeFilt = new Guid( " 82baf4e6-1a57-4d0e-9184-9fa743662c60" );
        /// <summary>
        /// The pan temperature entries are an amplitude with its Filt form, a Filt value and a
        /// phase. The plain temperature entries just below have cosine and sine amplitudes instead,
        /// so the two groups have different members.
        /// </summary>
        public static Guid IdModulatedReferencePanTemperatureAmplitude = new Guid( " b27e9923-ddee-4a3e-b158-83383cd5cb52" );

        public static Guid IdModulatedReferencePanTemperatureAmplitudeFilt = new Guid( " f1f4b8b7-5517-4fbc-815f-111cc85eee67" );
        public static Guid IdModulatedReferencePanTemperatureFilt = new Guid( " d7b4af6c-9ff1-4369-b134-96147eea7154" );
        public static Guid IdModulatedReferencePanTemperaturePhase = new Guid( " 88b25f6d-1316-42f3-afd6-e98ef96781c4" );
        public static Guid IdModulatedReferenceTemperatureCosineAmplitude = new Guid( " d83a59db-711d-4fd5-a0a8-52a8a5adecee" );

        public static Guid IdModulatedReferenceTemperatureCosineAmplitudeFilt = new Guid( " c697cf0b-6514-48a3-bb0e-cf90e1506b09" );
        public static Guid IdModulatedReferenceTemperatureSineAmplitude = new Guid( " 949f9bb2-6f83-4b00-a1a5-03a2d03e0463" );

        public static Guid IdModulatedReferenceTemperatureSineAmplitudeFilt = new Guid( " e04a50d7-03a0-46f7-83a8-700ae6039ae4" );
        /// <summary>
        /// The reversing heat flow has only a plain entry here, while the NonReversing heat flow
        /// appears earlier with no Reversing partner beside it.
        /// </summary>
        public static Guid IdModulatedReversingHeatFlow = new Guid( " e81317a9-02c6-4d52-a3fa-1f7374ac1a00" );
        public static Guid IdModulatedSampleApparentHeatCapacity = new Guid( " 9c75bb06-aa58-46ac-b0bc-42fbb50ffe11" );
        /// <summary>
        /// The Sample group from here repeats the Reference layout above. It has the amplitude with
        /// its Filt form, cosine and sine amplitudes with Filt forms, a Filt heat flow, phase with
        /// Filt form, and phase shift, then pan temperature and temperature entries.
        /// </summary>
        public static Guid IdModulatedSampleHeatFlowAmplitude = new Guid( " 44059628-1cbd-4ea1-969f-e58cdd7a3c2e" );

        public static Guid IdModulatedSampleHeatFlowAmplitudeFilt = new Guid( " 161631d5-2a0a-4b62-a352-a810860e062c" );
        public static Guid IdModulatedSampleHeatFlowCosineAmplitude = new Guid( " 80bc037b-0a1f-48a1-a41d-35a65c81db75" );

        public static Guid IdModulatedSampleHeatFlowCosineAmplitudeFilt = new Guid( " db7fb91b-09df-4615-b409-546c9196d88a" );

        public static Guid IdModulatedSampleHeatFlowFilt = new Guid( " 7ab4b6f8-1ea3-496d-8c8c-0a8ede86d3ee" );
        public static Guid IdModulatedSampleHeatFlowPhase = new Guid( " f80d2139-948e-4299-879d-43c71fc15502" );

        public static Guid IdModulatedSampleHeatFlowPhaseFilt = new Guid( " 391fdb38-62af-4082-bb68-00a193e240d8" );
        public static Guid IdModulatedSampleHeatFlowPhaseShift = new Guid( " 2e8e9a5b-fe28-4c37-9b45-1a95d3ecb280" );
        public static Guid IdModulatedSampleHeatFlowSineAmplitude = new Guid( " af870901-8022-4ecb-b1d5-d1fa64ca5190" );

        public static Guid IdModulatedSampleHeatFlowSineAmplitudeFilt = new Guid( " 116a8467-432b-4f5e-8ff2-c0c62dae277b" );
        public static Guid IdModulatedSamplePanTemperatureAmplitude = new Guid( " 329995c9-e3f5-4083-ae85-23dcb83fc76e" );

        public static Guid IdModulatedSamplePanTemperatureAmplitudeFilt = new Guid( " 39b33d62-5ef7-4172-bc1e-0bfa07bcccc5" );
        public static Guid IdModulatedSamplePanTemperatureFilt = new Guid( " e19b1865-767d-4819-8c06-7c38d6df64f1" );
        public static Guid IdModulatedSamplePanTemperaturePhase = new Guid( " 34abfd44-b8ae-4549-8951-f39798a9af95" );
        public static Guid IdModulatedSampleTemperatureCosineAmplitude = new Guid( " 662bdf4a-15fb-463d-9c08-96c2dd6ff014" );

        public static Guid IdModulatedSampleTemperatureCosineAmplitudeFilt = new Guid( " 3adb8772-b4cf-4b2f-9c10-0589faa3d7da" );
        public static Guid IdModulatedSampleTemperatureSineAmplitude = new Guid( " 27866b80-0b24-4a7d-bf9c-87f2e0511d1b" );

        public static Guid IdModulatedSampleTemperatureSineAmplitudeFilt = new Guid( " 4cdda200-d04e-4836-9825-d386d78af694" );
        /// <summary>
        /// T0 entries repeat several plain heat capacity and heat flow names with T0 inserted after
        /// Modulated. A T0 Guid and its plain counterpart are different values, so code that reads
        /// one will not find data stored under the other.
        /// </summary>
        public static Guid IdModulatedT0HeatCapacity = new Guid( " db6157fb-c841-4f37-b50c-654495ce3b2a" );
        public static Guid IdModulatedT0HeatCapacityNonReversing = new Guid( " a037783c-842e-4bc2-9c7f-ad04115e9cd5" );
        /// <summary>
        /// The Unc suffix makes this a separate identifier from any Reversing heat capacity field
        /// without it. T0ReversingHeatCapacity below has the words in a different order and is
        /// another Guid.
        /// </summary>
        public static Guid IdModulatedT0HeatCapacityReversingUnc = new Guid( " f3b70b00-76ec-445a-b27f-9d5daaefca21" );
        public static Guid IdModulatedT0HeatFlowNonReversing = new Guid( " 93df2a5b-caba-4938-ab1c-2b5e9e406d41" );
        public static Guid IdModulatedT0ReferenceHeatCapacity = new Guid( " ccd58acb-cff4-430a-aee1-30c1feebc1d7" );
        public static Guid IdModulatedT0ReversingHeatCapacity = new Guid( " 07e1ddd1-59cf-41d1-92e4-d2a085cadbbf" );
        public static Guid IdModulatedT0ReversingHeatFlow = new Guid( " 9053c0b9-87c8-4ea1-a152-0c7d82f8e055" );
        public static Guid IdModulatedT0SampleHeatCapacity = new Guid( " 9a780e44-2503-4e64-be3a-586e7fd8e829" );
        /// <summary>
        /// The plain temperature amplitude with its Filt form and phase. Like the sample and
        /// reference groups, these are separate keys.
        /// </summary>
        public static Guid IdModulatedTemperatureAmplitude = new Guid( " cd33cbf8-7669-46d2-8aa0-5572a88a637d" );

        public static Guid IdModulatedTemperatureAmplitudeFilt = new Guid( " 290e885e-7545-452c-8965-05a4cfe66aed" );
        public static Guid IdModulatedTemperaturePhase = new Guid( " cecdb599-889d-4427-b9c4-43cbc46248b8" );
        /// <summary>
        /// Three underlying rate identifiers: heating, reference and sample, each a single value.
        /// </summary>
        public static Guid IdModulatedUnderlyingHeatingRate = new Guid( " 87a75241-05e0-466e-9893-d1253a1a65fe" );
        public static Guid IdModulatedUnderlyingReferenceRate = new Guid( " ce1a5877-7331-46aa-b4b7-9a187b13cd82" );
        public static Guid IdModulatedUnderlyingSampleRate = new Guid( " 35340566-61bd-4ec2-b125-6d987da660ad" );
        /// <summary>
        /// Ms entries come in threes that differ only in the last letter, A, B or C. Code that
        /// handles all three must name each field, because no array or lookup here groups them by
        /// letter. For example, IdMsModulatedHeatCapacityA, B and C are three unrelated Guids.
        /// </summary>
        public static Guid IdMsModulatedAverageHeatFlowFiltA = new Guid( " 5faff23b-cdde-44e9-b382-659421715c38" );
        public static Guid IdMsModulatedAverageHeatFlowFiltB = new Guid( " e2d31ee7-d107-4c61-8686-4744c4a29f23" );
        public static Guid IdMsModulatedAverageHeatFlowFiltC = new Guid( " e4c9bf0d-b38c-4b3c-ae06-b07b749fb91f" );
        public static Guid IdMsModulatedHeatCapacityA = new Guid( " c48ea507-e66d-48a6-a0b1-25df1380b63c" );
        public static Guid IdMsModulatedHeatCapacityB = new Guid( " 3793f3dc-6eb5-4057-85a0-e51547423134" );
        public static Guid IdMsModulatedHeatCapacityC = new Guid( " 36ee896e-d6f4-4677-b8d1-804d3151e931" );
        public static Guid IdMsModulatedHeatCapacityNonReversingA = new Guid( " 0cd593af-65be-4246-8177-34f76edc3d0b" );
        public static Guid IdMsModulatedHeatCapacityNonReversingB = new Guid( " bc0c852e-5fd0-4b14-b1c4-952934f70725" );
        public static Guid IdMsModulatedHeatCapacityNonReversingC = new Guid( " da4bd78b-9fbb-47e2-8d25-c40f328a28c5" );
        /// <summary>
        /// Each Final field is followed by a Normalized field whose name adds Normalized in front
        /// of the full Id name. The pattern goes Final A, Normalized A, Final B, Normalized B,
        /// Final C, Normalized C, so a Final and its Normalized form are separate Guids that sit
        /// next to each other.
        /// </summary>
        public static Guid IdMsModulatedHeatCapacityNonReversingFinalA = new Guid( " e6af6cdc-4ae2-444e-9f67-b756c7813019" );
        public static Guid NormalizedIdMsModulatedHeatCapacityNonReversingFinalA = new Guid( " 511f85fc-d01e-4d72-bae6-f258349e8b5c" );
        public static Guid IdMsModulatedHeatCapacityNonReversingFinalB = new Guid( " 7c3dbf83-25a4-4e2b-a517-5747d818a418" );
        public static Guid NormalizedIdMsModulatedHeatCapacityNonReversingFinalB = new Guid( " 861e8ea3-b852-4cf1-b793-54df5da229b4" );
        public static Guid IdMsModulatedHeatCapacityNonReversingFinalC = new Guid( " aeb93f74-e7f2-4d79-aa41-43c35e6b676a" );
        public static Guid NormalizedIdMsModulatedHeatCapacityNonReversingFinalC = new Guid( " 98284f6f-5a79-495f-b579-a8a794953e00" );
        public static Guid IdMsModulatedHeatCapacityReversingA = new Guid( " 84e1ca0a-519a-42e1-9d56-91f4bd71b452" );
        public static Guid IdMsModulatedHeatCapacityReversingB = new Guid( " e1850726-e21d-44cc-8630-5a5de45baa9b" );
        public static Guid IdMsModulatedHeatCapacityReversingC = new Guid( " add33d61-bcfb-456a-9739-9ee4b170cf03" );
        public static Guid IdMsModulatedHeatCapacityReversingUncA = new Guid( " 455591ca-bb17-4ae5-b993-3fe124c85dee" );
        public static Guid IdMsModulatedHeatCapacityReversingUncB = new Guid( " 71ed9e1f-0d67-4bcd-9e06-45a36260458a" );
        public static Guid IdMsModulatedHeatCapacityReversingUncC = new Guid( " 45adeb0d-38a3-4933-94db-bc16e9901a50" );
        public static Guid IdMsModulatedHeatFlowAmplitudeFiltA = new Guid( " 9babba74-17ce-4bd5-b758-77834bab7ee9" );
        public static Guid IdMsModulatedHeatFlowAmplitudeFiltB = new Guid( " 69ddb6fa-a800-4abe-8aab-68819314eb99" );
        public static Guid IdMsModulatedHeatFlowAmplitudeFiltC = new Guid( " c004cea2-559d-4282-b650-6f06c9ed57fe" );
        public static Guid IdMsModulatedHeatFlowFiltA = new Guid( " 941b84b0-d8e8-49ab-b218-2455c8b4bc95" );
        public static Guid IdMsModulatedHeatFlowFiltB = new Guid( " 466f2067-66c2-4fbc-9109-3497c3ffa47b" );
        public static Guid IdMsModulatedHeatFlowFiltC = new Guid( " bd62ea5b-d98a-4322-8cbe-828306259450" );
        public static Guid IdMsModulatedHeatFlowNonReversingA = new Guid( " 89d58008-529f-4e0b-886b-ff9b6e0a5fab" );
        public static Guid IdMsModulatedHeatFlowNonReversingB = new Guid( " 9a2e3136-7ab3-4ffe-9bc0-fd208119e444" );
        public static Guid IdMsModulatedHeatFlowNonReversingC = new Guid( " 76667b66-fcde-4a50-b023-4803008c633f" );
        public static Guid IdMsModulatedHeatFlowNonReversingFinalA = new Guid( " bdaa72df-0777-4c3e-a222-6a6e126b45e1" );
        public static Guid NormalizedIdMsModulatedHeatFlowNonReversingFinalA = new Guid( " 13d0d2c3-9602-40e0-8d03-a199e0a2566d" );
        public static Guid IdMsModulatedHeatFlowNonReversingFinalB = new Guid( " 1780305d-c413-4ddb-981d-79f663437236" );
        public static Guid NormalizedIdMsModulatedHeatFlowNonReversingFinalB = new Guid( " 613db6ee-ee8c-462b-b95b-b4123b32358c" );
        public static Guid IdMsModulatedHeatFlowNonReversingFinalC = new Guid( " d116a659-c656-4eda-a121-38afd692ff6a" );
        public static Guid NormalizedIdMsModulatedHeatFlowNonReversingFinalC = new Guid( " acc1db6e-39fd-4de6-a45a-648592e5b08f" );
        /// <summary>
        /// These Ms reference entries have a single field each, without A, B or C, unlike the
        /// sample entries around them. Code looping over letters must treat them separately.
        /// </summary>
        public static Guid IdMsModulatedReferenceApparentHeatCapacity = new Guid( " c27eae8f-bfc3-4732-ac96-279eb67ca5f6" );
        public static Guid IdMsModulatedReferenceHeatFlowAmplitudeFilt = new Guid( " f87dceac-e23c-4432-ac2a-f8f5b9028d32" );
        public static Guid IdMsModulatedReferenceHeatFlowFilt = new Guid( " eab7f92c-050b-4a3b-808b-cc1d51ded8e8" );
        public static Guid IdMsModulatedReferenceTemperature = new Guid( " 1da7e6fc-53ea-48b4-8c5b-cf3413cde17a" );
        public static Guid IdMsModulatedReferenceTemperatureAmplitudeFilt = new Guid( " f665c0c2-1418-469c-927f-ee311438bd5e" );
        public static Guid IdMsModulatedReferenceTemperatureFilt = new Guid( " fbc661a0-dafa-4cf6-a9c8-a0a22ae25387" );
        /// <summary>
        /// Reversing heat capacity Final fields follow the same Final then Normalized pattern as
        /// the NonReversing ones above.
        /// </summary>
        public static Guid IdMsModulatedReversingHeatCapacityFinalA = new Guid( " 689bb976-5fb1-47f3-82c1-0d747e4d393e" );
        public static Guid NormalizedIdMsModulatedReversingHeatCapacityFinalA = new Guid( " 103aa232-df96-47e2-949a-1dc5d7b4c447" );
        public static Guid IdMsModulatedReversingHeatCapacityFinalB = new Guid( " 8af224fa-1a17-4691-bc8e-b10470079d30" );
        public static Guid NormalizedIdMsModulatedReversingHeatCapacityFinalB = new Guid( " 6c87a61d-2e07-4740-a848-53c9be388feb" );
        public static Guid IdMsModulatedReversingHeatCapacityFinalC = new Guid( " e2b13950-e581-4e97-a754-ba3447401786" );
        public static Guid NormalizedIdMsModulatedReversingHeatCapacityFinalC = new Guid( " 29199bfe-8677-41ec-bfdc-d2a8e035694a" );
        public static Guid IdMsModulatedReversingHeatFlowA = new Guid( " d8198a63-b396-4655-b55c-0e673790072b" );
        public static Guid IdMsModulatedReversingHeatFlowB = new Guid( " f5847bfb-5be3-4c39-8946-d0ed42e45e42" );
        public static Guid IdMsModulatedReversingHeatFlowC = new Guid( " 0efcffb7-cdf8-4955-9cc4-3e094110db9b" );
        public static Guid IdMsModulatedReversingHeatFlowFinalA = new Guid( " 09527d93-b503-4ec7-935c-f5727bfe3e74" );
        public static Guid NormalizedIdMsModulatedReversingHeatFlowFinalA = new Guid( " 5b58e70f-6e42-48ac-8f55-7c85c45c47fc" );
        public static Guid IdMsModulatedReversingHeatFlowFinalB = new Guid( " 22c31ae3-5594-46a3-95f5-42ef189f01b4" );
        public static Guid NormalizedIdMsModulatedReversingHeatFlowFinalB = new Guid( " 7434cf92-90f4-4795-ba64-2cd47887c03d" );
        public static Guid IdMsModulatedReversingHeatFlowFinalC = new Guid( " dd618a33-9bc3-4a50-a4da-dd41e35607d9" );
        public static Guid NormalizedIdMsModulatedReversingHeatFlowFinalC = new Guid( " 5e6d457e-10e9-4396-ace2-3c37055be35c" );
        public static Guid IdMsModulatedSampleApparentHeatCapacityA = new Guid( " 7bbb3e06-fdba-435d-ae97-ac5087f904d6" );
        public static Guid IdMsModulatedSampleApparentHeatCapacityB = new Guid( " f9b2b181-f041-4d17-9a20-1bd6d6101dcf" );
        public static Guid IdMsModulatedSampleApparentHeatCapacityC = new Guid( " f941ac91-7edb-485a-9eb2-09a95dd0d3b0" );
        public static Guid IdMsModulatedSampleHeatFlowAmplitudeFiltA = new Guid( " c7b9d47f-f01a-4d83-9947-babae751cba0" );
        public static Guid IdMsModulatedSampleHeatFlowAmplitudeFiltB = new Guid( " 1ab55e09-89e7-43e7-a9ff-d47422f07d8f" );
        public static Guid IdMsModulatedSampleHeatFlowAmplitudeFiltC = new Guid( " 9988c647-ec3f-4cfd-ab42-93b53dda0fc7" );
        public static Guid IdMsModulatedSampleHeatFlowFiltA = new Guid( " 339add98-d562-4650-a765-6abf1ec671a3" );
        public static Guid IdMsModulatedSampleHeatFlowFiltB = new Guid( " bb6843c2-2b3c-4467-b1e4-a7f0c18f01bb" );
        public static Guid IdMsModulatedSampleHeatFlowFiltC = new Guid( " 2f17ba7b-e4ab-49c0-a0ba-6d9f6075444b" );
        /// <summary>
        /// T0 Ms entries follow the same A, B, C pattern as the plain Ms entries, again as separate
        /// fields. The T0 total heat flow has no Final or Normalized forms in this class.
        /// </summary>
        public static Guid IdMsModulatedT0HeatCapacityA = new Guid( " 199a7cda-cfd6-4870-94b0-c873b78ee34f" );
        public static Guid IdMsModulatedT0HeatCapacityB = new Guid( " 72c90377-4f25-4700-9ad5-acd42030048e" );
        public static Guid IdMsModulatedT0HeatCapacityC = new Guid( " c8470241-fcd9-4c48-b781-65b001b53627" );
        public static Guid IdMsModulatedT0HeatCapacityNonReversingA = new Guid( " 8f1f7ab6-50f4-4e03-b827-a30fa75a3815" );
        public static Guid IdMsModulatedT0HeatCapacityNonReversingB = new Guid( " e73e2557-13e9-436a-8054-bf307b2c8fdc" );
        public static Guid IdMsModulatedT0HeatCapacityNonReversingC = new Guid( " af3b178b-658a-451e-a118-046f98ad8fcb" );
        public static Guid IdMsModulatedT0HeatCapacityReversingUncA = new Guid( " 6357a60a-56c3-4422-833a-86cfa893b9e8" );
        public static Guid IdMsModulatedT0HeatCapacityReversingUncB = new Guid( " bc8f8d85-ba7a-4880-a2f7-db1bc22e8574" );
        public static Guid IdMsModulatedT0HeatCapacityReversingUncC = new Guid( " c6e321c1-30a2-4874-9d08-a84fc93c0632" );
        public static Guid IdMsModulatedT0HeatFlowNonReversingA = new Guid( " 3e0cc1e2-7f07-4e33-beec-1252e8215d0f" );
        public static Guid IdMsModulatedT0HeatFlowNonReversingB = new Guid( " 148eb740-dfb7-40b3-a5e2-e22c10664bb5" );
        public static Guid IdMsModulatedT0HeatFlowNonReversingC = new Guid( " 99a9d0d8-b567-4a31-b84c-bb1332b03c30" );
        public static Guid IdMsModulatedT0ReversingHeatCapacityA = new Guid( " b2658310-2b56-4da8-baa9-8dc9660f090b" );
        public static Guid IdMsModulatedT0ReversingHeatCapacityB = new Guid( " a83bf31d-c226-40e4-9449-54316064f018" );
        public static Guid IdMsModulatedT0ReversingHeatCapacityC = new Guid( " ab13b99b-c018-42ef-8af5-36824ebc35a6" );
        public static Guid IdMsModulatedT0ReversingHeatFlowA = new Guid( " aa5d7991-386f-40c2-b57d-609dd9810039" );
        public static Guid IdMsModulatedT0ReversingHeatFlowB = new Guid( " 785cd65a-6b15-434a-82d6-f0b3d9cb5b5c" );
        public static Guid IdMsModulatedT0ReversingHeatFlowC = new Guid( " 2ba1442b-41d0-489b-9f0d-6b6d0392987c" );
        public static Guid IdMsModulatedT0TotalHeatFlowA = new Guid( " 36f55134-3960-41a2-875e-3036427ee3a4" );
        public static Guid IdMsModulatedT0TotalHeatFlowB = new Guid( " dfe4fea7-ec18-45a9-a833-e828fc74bd95" );
        public static Guid IdMsModulatedT0TotalHeatFlowC = new Guid( " 11d838e6-9a51-4ca1-b83c-7ad248fb538e" );
        /// <summary>
        /// The temperature entries are not grouped by letter: TemperatureA comes before the
        /// AmplitudeFilt three and TemperatureB and C after them. Since no field depends on
        /// another, the order in the file does not change any value.
        /// </summary>
        public static Guid IdMsModulatedTemperatureA = new Guid( " 4c3793c5-1760-487c-aade-5f7196d32c8e" );
        public static Guid IdMsModulatedTemperatureAmplitudeFiltA = new Guid( " 9e7a9d1e-8f1f-4e2c-87fa-7dfdb024f748" );
        public static Guid IdMsModulatedTemperatureAmplitudeFiltB = new Guid( " 66dcefc9-4d03-43a2-b0e3-6cef1478b39c" );
        public static Guid IdMsModulatedTemperatureAmplitudeFiltC = new Guid( " 155a78ed-c151-47b0-bda9-e195febf7456" );
        public static Guid IdMsModulatedTemperatureB = new Guid( " 00355671-fe2d-45cb-9f6d-9c2aaf5cc7f0" );
        public static Guid IdMsModulatedTemperatureC = new Guid( " 76f3eb9c-7bd0-4da9-b5d9-23bb4dc27c73" );
        public static Guid IdMsModulatedTemperatureFiltA = new Guid( " 8542a33f-996c-4d64-8505-43f2926c35e2" );
        public static Guid IdMsModulatedTemperatureFiltB = new Guid( " 65fcf835-ba8c-4161-a041-325965713757" );
        public static Guid IdMsModulatedTemperatureFiltC = new Guid( " f91f8610-c769-4d6d-87f2-d4b5ea11ac29" );
        public static Guid IdMsModulatedTotalHeatFlowA = new Guid( " c80d167f-7c0b-4c11-aa2d-0006b3ce7092" );
        public static Guid IdMsModulatedTotalHeatFlowB = new Guid( " 35544a78-a2ed-4243-bccf-b9fcb2cd786c" );
        public static Guid IdMsModulatedTotalHeatFlowC = new Guid( " b9d7172e-9455-4efd-b4fc-0d8dd5379c0b" );
        public static Guid IdMsModulatedTotalHeatFlowFinalA = new Guid( " 19dfa394-2839-4633-a882-1cb0a11b2501" );
        public static Guid NormalizedIdMsModulatedTotalHeatFlowFinalA = new Guid( " 938deb11-0f5f-4d9e-b8b8-3c1b4fadbff4" );
        public static Guid IdMsModulatedTotalHeatFlowFinalB = new Guid( " f32cb319-c288-41b2-8983-07c24284eee6" );
        public static Guid NormalizedIdMsModulatedTotalHeatFlowFinalB = new Guid( " d0f8368c-1ef4-4a35-aa76-a3aa6f82d4b3" );
        public static Guid IdMsModulatedTotalHeatFlowFinalC = new Guid( " 0816c515-3ea7-4875-a5f8-da487e6bf0fc" );
        public static Guid NormalizedIdMsModulatedTotalHeatFlowFinalC = new Guid( " c3f5d0c0-bc57-4411-9cf4-4e3e5294c1d0" );
        /// <summary>
        /// The reference rate is a single field, while the sample rate is split into A, B and C.
        /// </summary>
        public static Guid IdMsModulatedUnderlyingReferenceRate = new Guid( " 4c0f801c-b39d-4930-a76f-3dec20999f00" );
        public static Guid IdMsModulatedUnderlyingSampleRateA = new Guid( " 50f9022b-d225-4f3c-bca8-147aed083284" );
        public static Guid IdMsModulatedUnderlyingSampleRateB = new Guid( " 4806cf78-b7c5-48d1-a720-3b7d6d679e61" );
        public static Guid IdMsModulatedUnderlyingSampleRateC = new Guid( " ea017e0d-c64e-40eb-9d36-3398ea667444" );
        /// <summary>
        /// These last entries have no Id prefix, unlike most fields. The Normalized Uncal three and
        /// the Final Unc three are separate A, B, C sets and separate from the Id-prefixed
        /// reversing heat capacity fields.
        /// </summary>
        public static Guid NormalizedRevHeatCapacityAUncal = new Guid( " 1df66ce3-7820-4347-95c8-398634a32b3d" );
        public static Guid NormalizedRevHeatCapacityBUncal = new Guid( " e1a63a05-223d-44ec-9e4c-770ba493975f" );
        public static Guid NormalizedRevHeatCapacityCUncal = new Guid( " e49a7aa5-5768-4071-a4a9-72b920533b69" );
        public static Guid RevHeatCapacityUncFinalA = new Guid( " 5723a0bb-68ba-4cee-b14b-0c89222a9b2b" );
        public static Guid RevHeatCapacityUncFinalB = new Guid( " dee3040b-09dc-4083-a02b-8c730762999d" );
        public static Guid RevHeatCapacityUncFinalC = new Guid( " 56a8fe74-8031-4ece-87b8-adad499e13bf" );
        /// <summary>
        /// The Ms heat flow phase three, A, B and C, lack the word Modulated that most of the other
        /// Ms entries carry.
        /// </summary>
        public static Guid IdMsHeatFlowPhaseA = new Guid( " eff7b51b-fc88-4159-b63f-b5b9faff7d78" );
        public static Guid IdMsHeatFlowPhaseB = new Guid( " b709824e-28d1-4f7d-9a56-b938e5dc91cf" );
        public static Guid IdMsHeatFlowPhaseC = new Guid( " 87ac9f00-5600-4e8c-baa5-9c13bc78be5d" );
    }
}
