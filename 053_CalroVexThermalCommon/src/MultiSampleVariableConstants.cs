/*
 * Holds a fixed catalog of Guid identifiers, one per named variable, as public static fields that
 * other code can read or compare against without an instance. Each field is built once, when the
 * type is first initialized, by parsing the text that follows it. No value depends on another, so
 * the order of the fields carries no meaning. Most names form families that repeat for the letters
 * A, B and C, some with an R member, and each family adds variants marked by suffixes such as
 * Uncal, Unfilt, Unc, or a Normalized prefix. Nothing here reads or computes the variables
 * themselves; the class only supplies their keys.
 */
using System;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// An ordinary, non-static class, so it can be inherited. A derived class can name these fields
    /// without the class prefix, while other callers reach them as
    /// MultiSampleVariableConstants.FieldName.
    /// </summary>
    public class MultiSampleVariableConstants
    {
        #region Constructor

        /// <summary>
        /// Protected, so only this type and its subclasses can call it, and it is the constructor a
        /// derived class chains to. An instance would carry no state, since every member shown is
        /// static.
        /// </summary>
        protected MultiSampleVariableConstants()
        {
        }

        #endregion Constructor

        #region Construction

        /// <summary>
        /// Every initializer passes a string that begins with a space. The Guid string constructor
        /// trims surrounding whitespace before parsing, so the space does not change the value. A
        /// string that still fails to parse throws FormatException inside the static initializer,
        /// and this surfaces as TypeInitializationException the first time any member is touched,
        /// which makes every id in the class unavailable, not just the bad one.
        /// </summary>
        public static Guid HeatCapacityCalFactorA = new Guid
            (" a414b820-c799-41aa-a92c-acf754f2a1e9");
        /// <summary>
        /// The A, B and C members are separate fields, with no array or dictionary tying them
        /// together here, so code that picks one by letter must map each letter to its own field.
        /// </summary>
        public static Guid HeatCapacityCalFactorB = new Guid
            (" 21450456-b52c-4443-8383-ac85bac5a665");
        public static Guid HeatCapacityCalFactorC = new Guid
            (" 062fded8-26b5-4bc2-a80e-d542a0f0e777");

        /// <summary>
        /// Among the coefficient ids, the Cr and Rr entries end in R, the Cs and Rs entries run
        /// through the lower-case letters, and Garvanex stands alone with no letter. A new
        /// coefficient needs a field with fresh Guid text, since two fields built from the same
        /// text would compare equal and could not be told apart.
        /// </summary>
        public static Guid IdCoefficientCrR = new Guid
            (" 292f7b61-0f8a-47d5-9983-7830b983d089");
        public static Guid IdCoefficientCsa = new Guid
            (" 7c101c57-f7f3-4b67-a057-b19567cb1a6a");
        public static Guid IdCoefficientCsb = new Guid
            (" 6bcc6532-b145-44f4-8e04-495d97a3601f");
        public static Guid IdCoefficientGarvanex = new Guid
            (" dd5b3db3-769a-4efd-8ac8-fcdcb2326a1f");
        public static Guid IdCoefficientRrR = new Guid
            (" 95dc91f7-6aab-4fdc-afe5-89251f23f863");
        public static Guid IdCoefficientRsa = new Guid
            (" edcad967-e305-49dc-8bdf-2b1a94f87f96");
        public static Guid IdCoefficientRsb = new Guid
            (" 50da8c81-b3e2-459d-9935-e0af6a01e014");
        public static Guid IdCoefficientRsc = new Guid
            (" debbeff1-3525-45bb-9439-c6efbd30238d");

        /// <summary>
        /// DeltaT0 gives each letter five ids: a C form, a uV form, and uV variants with Unc, with
        /// Unfilt, and with both suffixes. B and C below repeat the same five-member shape, so a
        /// change to one letter's set needs the matching change in the other two to keep the
        /// families parallel.
        /// </summary>
        public static Guid IdDeltaT0AC = new Guid
            (" 23d33af6-b277-4506-ad36-ebb6839c216d");
        public static Guid IdDeltaT0AuV = new Guid
            (" 05d1197e-ba33-4178-97a6-c18577163115");
        public static Guid IdDeltaT0AuVUnc = new Guid
            (" b6c14f63-b5aa-450f-a8a1-6baab9b97578");
        public static Guid IdDeltaT0AuVUncUnfilt = new Guid
            (" d2c721f6-e5ad-4a90-a56e-f6722fe5ccf3");
        public static Guid IdDeltaT0AuVUnfilt = new Guid
            (" a6229147-9a2a-4ea2-80c1-0701f3ad38b1");

        public static Guid IdDeltaT0BC = new Guid
            (" 270ced14-1435-4b74-a100-192f8af0c586");
        public static Guid IdDeltaT0BuV = new Guid
            (" 00d88559-cf5e-4483-b563-f5fce288ad8b");
        public static Guid IdDeltaT0BuVUnc = new Guid
            (" ddc92701-f020-45af-be9a-6dab5f72e1ef");
        public static Guid IdDeltaT0BuVUncUnfilt = new Guid
            (" 18e78ae2-84b9-44c7-b317-6d500f836dd7");
        public static Guid IdDeltaT0BuVUnfilt = new Guid
            (" 3cd25c51-3611-4d75-b622-374e26611967");

        public static Guid IdDeltaT0CC = new Guid
            (" 6cfb3017-3258-4246-aba7-9416937c804f");
        public static Guid IdDeltaT0CuV = new Guid
            (" db169d4d-e49e-4ca2-98fd-a9b6ebb49f48");
        public static Guid IdDeltaT0CuVUnc = new Guid
            (" 4c49c26a-3715-4159-aaf3-a75e36e8f2c2");
        public static Guid IdDeltaT0CuVUncUnfilt = new Guid
            (" 5f28b6c0-f097-4f84-add1-d1fbd906fcb0");
        public static Guid IdDeltaT0CuVUnfilt = new Guid
            (" cfcce707-02e8-4d31-82f7-2eb937e11cdb");

        /// <summary>
        /// The R family differs from A, B and C. It has the same five members and also adds
        /// RCUncal, giving six ids, while the A, B and C families have no Uncal member on their C
        /// form.
        /// </summary>
        public static Guid IdDeltaT0RC = new Guid
            (" 3494afcc-fc11-42a5-80a2-855e1128c895");
        public static Guid IdDeltaT0RCUncal = new Guid
            (" 2a079d65-baa8-4c7c-be66-8dc4bbfb845b");
        public static Guid IdDeltaT0RuV = new Guid
            (" 22e28cf3-e1e9-4783-b90e-6669d366b391");
        public static Guid IdDeltaT0RuVUnc = new Guid
            (" beceb479-7f2f-4a18-a9dc-9d1db76aaef4");
        public static Guid IdDeltaT0RuVUncUnfilt = new Guid
            (" a4927194-ea45-4611-a242-4b145b906982");
        public static Guid IdDeltaT0RuVUnfilt = new Guid
            (" 8d88850e-8cf2-4bc5-acaf-76b3c0fd1b0f");

        /// <summary>
        /// Without the 0, the DeltaT ids follow another shape. Each letter gets a C form with a
        /// CUncal partner, then four uV forms (Unc, Uncal, UncUnfilt, Unfilt). There is no plain uV
        /// id and no R member.
        /// </summary>
        public static Guid IdDeltaTAC = new Guid
            (" 01b276a5-4f39-4acf-846a-d2ee6d2e1d2a");
        public static Guid IdDeltaTACUncal = new Guid
            (" 9f049fa5-a857-4483-a7d5-25e42b0ab376");

        /// <summary>
        /// Unc and Uncal are distinct suffixes, each with its own Guid, so IdDeltaTAuVUnc and
        /// IdDeltaTAuVUncal are two different keys and code must use the exact name.
        /// </summary>
        public static Guid IdDeltaTAuVUnc = new Guid
            (" 51d0657d-2711-4120-b9d2-d74c7ea6f572");
        public static Guid IdDeltaTAuVUncal = new Guid
            (" 25cd4473-882a-4747-a2f2-64ae1153b916");
        public static Guid IdDeltaTAuVUncUnfilt = new Guid
            (" 60c0adaa-398a-4ed0-85aa-f299de9df94a");
        public static Guid IdDeltaTAuVUnfilt = new Guid
            (" 1deb9d42-8b1b-41ca-ba2d-e4824445ff1d");

        public static Guid IdDeltaTBC = new Guid
            (" fee49561-c568-4361-9c03-6c80416bdcf1");
        public static Guid IdDeltaTBCUncal = new Guid
            (" a68b7e18-a406-4dac-a17c-fc352e53705f");

        public static Guid IdDeltaTBuVUnc = new Guid
            (" 8cda6014-d21e-4028-af8e-3d01df00d5ea");
        public static Guid IdDeltaTBuVUncal = new Guid
            (" 2314cd50-90cd-46d5-a85e-7e0a2ba1c5f6");
        public static Guid IdDeltaTBuVUncUnfilt = new Guid
            (" 29257d9b-489f-49a4-b690-ee33aaa23004");
        public static Guid IdDeltaTBuVUnfilt = new Guid
            (" a7cdf56d-6211-49bc-8605-5cf23d90da62");

        /// <summary>
        /// These complete the A, B, C set for DeltaT. The letter comes first and the C form second,
        /// so the C channel's field reads IdDeltaTCC, just as A's reads IdDeltaTAC.
        /// </summary>
        public static Guid IdDeltaTCC = new Guid
            (" 1f86309a-7831-48e3-86ba-af346f8c060c");
        public static Guid IdDeltaTCCUncal = new Guid
            (" fc2ebfdf-2236-4e04-b171-b34cd61eb43e");

        public static Guid IdDeltaTCuVUnc = new Guid
            (" d8d44036-91a3-4042-94bb-51554c67bd04");
        public static Guid IdDeltaTCuVUncal = new Guid
            (" 240c6391-ea6d-41ff-be44-1447e9c9492b");
        public static Guid IdDeltaTCuVUncUnfilt = new Guid
            (" 353d7e10-e970-4e5a-b614-ab5a23bf4567");
        public static Guid IdDeltaTCuVUnfilt = new Guid
            (" a8da5d8e-f03c-4fbf-b1b0-f3fef2cf3d8f");

        /// <summary>
        /// Filter-constant ids come in four groups, T1, T4, T4P and T4Px. Each group has one Uncal
        /// id per letter A, B and C, and this block has no id without the Uncal suffix.
        /// </summary>
        public static Guid IdDeltaTFilterConstT1HeatFlowAUncal = new Guid
            (" 2a7707fe-0ea9-42b2-9521-98191649d78c");
        public static Guid IdDeltaTFilterConstT1HeatFlowBUncal = new Guid
            (" c55214b6-f7b3-48e9-aef5-42c54c23abc9");
        public static Guid IdDeltaTFilterConstT1HeatFlowCUncal = new Guid
            (" 62fe23a3-680d-4420-9cfb-affba435e40b");

        public static Guid IdDeltaTFilterConstT4HeatFlowAUncal = new Guid
            (" 36dae6a7-7b6a-49c9-8d61-5e3f2ef091ec");
        public static Guid IdDeltaTFilterConstT4HeatFlowBUncal = new Guid
            (" 4fa5f335-b3e8-4abf-a5bc-d24e8463042b");
        public static Guid IdDeltaTFilterConstT4HeatFlowCUncal = new Guid
            (" c7fec8e7-0d70-4814-b0cf-81f5cf1bcaa7");

        public static Guid IdDeltaTFilterConstT4PHeatFlowAUncal = new Guid
            (" 3b6487a2-bfff-4df8-8889-60c7d119ac89");
        public static Guid IdDeltaTFilterConstT4PHeatFlowBUncal = new Guid
            (" 21418aaa-ec53-4770-8e5e-939f8c58bc99");
        public static Guid IdDeltaTFilterConstT4PHeatFlowCUncal = new Guid
            (" 17ec1aa3-4a24-4fc9-a814-6409e58166df");

        /// <summary>
        /// This Px group lines up letter by letter with the IdT4PxHeatFlow ids further down and
        /// uses the same Px casing as those Id fields.
        /// </summary>
        public static Guid IdDeltaTFilterConstT4PxHeatFlowAUncal = new Guid
            (" 68ef053b-13e3-4dc8-8a52-0ecb400fe081");
        public static Guid IdDeltaTFilterConstT4PxHeatFlowBUncal = new Guid
            (" 11b84370-4988-422e-8db5-45681835e5d5");
        public static Guid IdDeltaTFilterConstT4PxHeatFlowCUncal = new Guid
            (" b739bdb4-5da3-4936-86e7-de61b81eaf8c");

        /// <summary>
        /// For each letter this block interleaves three ids: the Id form, a Normalized form and the
        /// Uncal form. The Normalized forms of the Uncal ids are declared apart, further down with
        /// the other Normalized fields.
        /// </summary>
        public static Guid IdDirectHeatCapacityA = new Guid
            (" a5d086a6-c1aa-44e3-a9f7-e2503f2e4d96");
        public static Guid NormalizedDirectHeatCapacityA = new Guid
            (" 35fb3124-305f-40dc-b407-097838a0fda1");
        public static Guid IdDirectHeatCapacityAUncal = new Guid
            (" 0d6035bc-6399-45a1-9947-82d9184f9d61");
        public static Guid IdDirectHeatCapacityB = new Guid
            (" e6a3d82b-cc3d-494e-b881-3248fb5c8282");
        public static Guid NormalizedDirectHeatCapacityB = new Guid
            (" 83a0bff3-8697-4b93-ab33-3552d04af419");
        public static Guid IdDirectHeatCapacityBUncal = new Guid
            (" bc51be64-ae33-46a2-a7b3-20d271751519");
        public static Guid IdDirectHeatCapacityC = new Guid
            (" 3232a40e-0e7f-41f6-b577-a3dae85fe341");
        public static Guid NormalizedDirectHeatCapacityC = new Guid
            (" 446c03e0-1876-4d40-ba2f-d0f1171da487");
        public static Guid IdDirectHeatCapacityCUncal = new Guid
            (" 112cf47b-3799-49b3-97ed-2d420c197fc0");

        /// <summary>
        /// These are plain heat-flow ids for A, B and C. The Sample, T1, T4, T4P, T4Px, Normalized
        /// and Uncalibrated families below also pair HeatFlow with a letter, each under its own
        /// Guid, so the text HeatFlowA alone does not single out one field.
        /// </summary>
        public static Guid IdHeatFlowA = new Guid
            (" b9d8cd4d-c1ef-47f4-9390-fbbc37215d30");
        public static Guid IdHeatFlowB = new Guid
            (" d1cd5c56-2c99-41c7-80e5-3a916740c582");
        public static Guid IdHeatFlowC = new Guid
            (" 0f91e56f-f44e-4e38-8a4e-ed299b6f2eb1");

        /// <summary>
        /// Interpan heat-exchange ids cover all four letters, A, B, C and R, unlike the heat-flow
        /// trio just above, which has no R member.
        /// </summary>
        public static Guid IdInterpanHeatExchangeA = new Guid
            (" c4a98782-4168-46cd-9067-fee590aa9a6c");
        public static Guid IdInterpanHeatExchangeB = new Guid
            (" bd3163d0-fe3b-4a6e-9813-fe0a9d9e6600");
        public static Guid IdInterpanHeatExchangeC = new Guid
            (" e1259f45-0c9d-4ef8-b7b3-d6898e7546c2");
        public static Guid IdInterpanHeatExchangeR = new Guid
            (" 2bf557e6-d66b-4ff5-ac2f-157e2cfb2e22");

        /// <summary>
        /// The MS-prefixed ids carry no channel letter. There is one each for pan resistance,
        /// reference heat flow and common reference temperature, plus ReferencePanTC in plain, Rate
        /// and Uncal forms.
        /// </summary>
        public static Guid IdMSPanResistance = new Guid
            (" 4fc5ebba-e87f-4add-9d45-b200ede41626");
        public static Guid IdMSReferenceHeatFlow = new Guid
            (" 6ba7d5cd-c3ed-499e-8090-c53a96c9066e");
        public static Guid IdMSReferencePanTC = new Guid
            (" 89396e36-9ee5-417f-8472-2d32d63f29f7");
        public static Guid IdMSReferenceTemperatureCommon = new Guid
            (" 77ff6779-9701-403b-9284-621abfee30d4");
        public static Guid IdMSReferencePanTCRate = new Guid
            (" 30797899-6787-47e3-bc53-2a7e3aac3861");
        public static Guid IdMSReferencePanTCUncal = new Guid
            (" fe4f9869-e1e8-4007-acfb-4109c5a491f4");

        /// <summary>
        /// Rate-ratio ids, one per pan letter A, B and C; there is no R entry.
        /// </summary>
        public static Guid IdPanARateRatio = new Guid
            (" 1949c6e9-7887-4ce1-b89f-744fe63c1b54");
        public static Guid IdPanBRateRatio = new Guid
            (" 5808345f-1bc6-4058-95e5-504fea38c63b");
        public static Guid IdPanCRateRatio = new Guid
            (" 6876e494-1371-4619-aa57-09133a678fec");

        /// <summary>
        /// A single averaged reference heat-flow id, which exists only for R.
        /// </summary>
        public static Guid IdReferenceHeatFlowAverageR = new Guid
            (" a06fab3e-c319-4b39-bc9e-72dd3c4316ec");

        /// <summary>
        /// Reference TrC ids come in plain, Rate and Unc forms. The suffix here is Unc rather than
        /// Uncal, so the form of each suffix has to be read from the field name, not carried over
        /// from another family.
        /// </summary>
        public static Guid IdReferenceTrC = new Guid
            (" abb93d0c-c7ff-4887-bc1e-f1195a67ee9e");
        public static Guid IdReferenceTrCRate = new Guid
            (" 07156a5f-a116-4497-a331-5c7e1f790768");
        public static Guid IdReferenceTrCUnc = new Guid
            (" ffd93941-dd79-4ae8-94c5-61b6e5becfba");

        /// <summary>
        /// Sample heat-flow ids, one per letter, kept as keys separate from IdHeatFlowA,
        /// IdHeatFlowB and IdHeatFlowC above.
        /// </summary>
        public static Guid IdSampleHeatFlowA = new Guid
            (" 3878c4aa-aa04-446d-9360-36ecd443441a");
        public static Guid IdSampleHeatFlowB = new Guid
            (" e80e0572-222c-46a8-a81e-f1efa76c79bd");
        public static Guid IdSampleHeatFlowC = new Guid
            (" 884cf194-5b6a-4927-83eb-6a29c402fc32");

        /// <summary>
        /// Each sample pan letter has four ids: TC, TCRate, TCRateAverage and TCUncal. B and C
        /// below follow the same four-member layout.
        /// </summary>
        public static Guid IdSamplePanATC = new Guid
            (" 02b521b6-abdb-4926-9474-9c9972f0b442");
        public static Guid IdSamplePanATCRate = new Guid
            (" d2785b73-cd23-463c-9721-f9b6a250ad0d");
        public static Guid IdSamplePanATCRateAverage = new Guid
            (" 5a0edafb-f928-4062-9c59-414901fac5a7");
        public static Guid IdSamplePanATCUncal = new Guid
            (" d6f0dcb4-316a-4e71-9004-dc9af0ba47e6");

        public static Guid IdSamplePanBTC = new Guid
            (" edc60830-bdec-4445-af7c-fa8162b817e6");
        public static Guid IdSamplePanBTCRate = new Guid
            (" d9d778de-18ab-433b-8f1e-10d59a1db6e2");
        public static Guid IdSamplePanBTCRateAverage = new Guid
            (" 2bebad9b-abde-4d4d-89ff-e784ebcc5f43");
        public static Guid IdSamplePanBTCUncal = new Guid
            (" b44d3380-ed99-4d2d-829c-7976844d0462");

        public static Guid IdSamplePanCTC = new Guid
            (" 1a6ef26f-52cf-4b22-905f-7ce65f034a9f");
        public static Guid IdSamplePanCTCRate = new Guid
            (" 57ad529a-4bfb-4733-b0f5-eaba0e4b0cc3");
        public static Guid IdSamplePanCTCRateAverage = new Guid
            (" 9756abd1-01d3-4af4-aa57-3bc652e80fa0");
        /// <summary>
        /// The C letter's Uncal field is spelled IdSamplePancTCUncal, with a lowercase c. C# names
        /// are case sensitive, so references must use that exact spelling.
        /// </summary>
        public static Guid IdSamplePancTCUncal = new Guid
            (" 649df7fe-133e-48d7-977d-3d7517ad0c31");

        /// <summary>
        /// Sample temperature ids use a lowercase letter, in three forms per letter. Here the Uncal
        /// marker sits before the trailing C (TaUncalC), while in the DeltaT families Uncal follows
        /// the C, so the names do not follow one template.
        /// </summary>
        public static Guid IdSampleTaC = new Guid
            (" 9a205085-b9b9-4857-a424-9243b3a429cb");
        public static Guid IdSampleTaCRate = new Guid
            (" 51aa70e8-4c1b-404a-8baf-291a5829c65a");
        public static Guid IdSampleTaUncalC = new Guid
            (" db49289f-2587-4f22-bdf9-1a42246e876b");

        public static Guid IdSampleTbC = new Guid
            (" 3af118ed-63d6-49dd-b954-24c7105af43f");
        public static Guid IdSampleTbCRate = new Guid
            (" d4635f32-dfa1-4551-9f7b-990d2e6a4b4a");
        public static Guid IdSampleTbUncalC = new Guid
            (" 1d7304ba-b888-4ea2-9f18-c4ec9d637ba5");

        public static Guid IdSampleTcC = new Guid
            (" 161b0553-920f-4901-99cc-f5c2767e90e8");
        public static Guid IdSampleTcCRate = new Guid
            (" 1141cc2f-c7c3-4b82-acab-754b7b6e9679");
        public static Guid IdSampleTcUncalC = new Guid
            (" ecd173ab-0745-4728-a481-3a550a2af578");

        /// <summary>
        /// T1 DeltaT0 ids exist only for R and only in four forms: C, CUncal, uV and uVUnfilt.
        /// Unlike the DeltaT0 families above, there are no A, B or C members and no Unc variants.
        /// </summary>
        public static Guid IdT1DeltaT0RC = new Guid
            (" 0a259bfd-27e3-446f-8905-8661f4cca51b");
        public static Guid IdT1DeltaT0RCUncal = new Guid
            (" 618fa23b-9d02-479a-b202-ef59c8e09ab0");
        public static Guid IdT1DeltaT0RuV = new Guid
            (" d2bc8d10-7447-45b9-beec-ac5b0848f391");
        public static Guid IdT1DeltaT0RuVUnfilt = new Guid
            (" 3640f231-b764-46bc-915e-9cc11fa498e6");

        /// <summary>
        /// T1 DeltaT ids give each letter a C form and a CUncal form, then three uV forms (Unc,
        /// Uncal, Unfilt). Compared with the plain DeltaT family there is no UncUnfilt member.
        /// </summary>
        public static Guid IdT1DeltaTAC = new Guid
            (" 5cc0a1a9-58f8-4c7f-8ee0-0f3686772bc4");
        public static Guid IdT1DeltaTACUncal = new Guid
            (" 43e69870-2f86-4351-b463-4eb1376da5c8");

        public static Guid IdT1DeltaTAuVUnc = new Guid
            (" 21f96993-2594-4bc7-b72f-3cfd03030b8f");
        public static Guid IdT1DeltaTAuVUncal = new Guid
            (" 7f93e98a-e34c-44eb-8bd8-62eebd5c5772");
        public static Guid IdT1DeltaTAuVUnfilt = new Guid
            (" f9454399-434e-4aad-bf7c-1c2a0a7fb2cb");

        public static Guid IdT1DeltaTBC = new Guid
            (" 7d585e85-4cb3-4065-addc-bbc2de570df3");
        public static Guid IdT1DeltaTBCUncal = new Guid
            (" 223d93ab-9b36-4ffd-8dce-c43011ee88fe");

        public static Guid IdT1DeltaTBuVUnc = new Guid
            (" 10fe72d0-735e-4aeb-9be8-a078fcbe2a92");
        public static Guid IdT1DeltaTBuVUncal = new Guid
            (" 2de98e4d-d3c3-4637-8676-1d2cb1fda98b");
        public static Guid IdT1DeltaTBuVUnfilt = new Guid
            (" 66040ea7-9a81-4afe-afc4-89611f481456");

        public static Guid IdT1DeltaTCC = new Guid
            (" 5893b95c-0934-41bb-8e89-2864535f5765");
        public static Guid IdT1DeltaTCCUncal = new Guid
            (" 5f8a2c21-93aa-449e-9dff-65a27ffad5b7");

        public static Guid IdT1DeltaTCuVUnc = new Guid
            (" 02c8b236-f918-4a32-bc1d-b093b28c639f");
        public static Guid IdT1DeltaTCuVUncal = new Guid
            (" a09c3920-bcb0-4147-acb9-2512b991964f");
        public static Guid IdT1DeltaTCuVUnfilt = new Guid
            (" 2ab30297-4613-49a2-913c-5a09190891cd");

        /// <summary>
        /// T1 heat-flow ids come per letter as plain, Uncal and UncalUnfilt. Their Normalized Uncal
        /// forms are declared further down, and the class has no Normalized form of the plain id.
        /// </summary>
        public static Guid IdT1HeatFlowA = new Guid
            (" efd760b4-4f0c-4bfb-81a3-49336326f5e0");
        public static Guid IdT1HeatFlowAUncal = new Guid
            (" 6769dbeb-7a80-4f12-a573-e48fb51e7488");
        public static Guid IdT1HeatFlowAUncalUnfilt = new Guid
            (" ffe10853-2a11-43a7-a0b6-02be4e31cc0e");

        public static Guid IdT1HeatFlowB = new Guid
            (" c9693194-cf19-4134-bdc7-4986deddb240");
        public static Guid IdT1HeatFlowBUncal = new Guid
            (" d32f715b-99d3-4ca9-92c0-ff4f94c3876a");
        public static Guid IdT1HeatFlowBUncalUnfilt = new Guid
            (" 5de76f44-a04e-44bb-83e0-744fc1106b6b");

        public static Guid IdT1HeatFlowC = new Guid
            (" 4d70d600-d45c-4d82-ae64-611e739fb80e");
        public static Guid IdT1HeatFlowCUncal = new Guid
            (" 2abe6868-9428-4c06-9510-01759dd599f8");
        public static Guid IdT1HeatFlowCUncalUnfilt = new Guid
            (" 8fc9f5b8-87c4-4479-8d02-e60153cc5f3c");

        /// <summary>
        /// T4, T4P and T4Px each give a letter five ids: plain, Normalized, Uncal, Normalized Uncal
        /// and an unfiltered form. Here the Normalized ids sit right beside their partners rather
        /// than in the later Normalized block.
        /// </summary>
        public static Guid IdT4HeatFlowA = new Guid
            (" 87aef35a-0d64-4351-b8e9-e827dc6dcb73");
        public static Guid NormalizedT4HeatFlowA = new Guid
            (" 98d95b8b-bd6a-4997-9fc7-c9a54e53437b");
        public static Guid IdT4HeatFlowAUncal = new Guid
            (" de19cd8e-5efd-4086-b3ec-473e8d440a1e");
        public static Guid NormalizedT4HeatFlowAUncal = new Guid
            (" 2f9c6dc0-4a06-47bf-91d0-eaeae2daf3b3");
        public static Guid IdT4HeatFlowAUncalUnfilt = new Guid
            (" 89c79cf4-a9b1-4ac9-8df3-250b221c6dc8");

        public static Guid IdT4HeatFlowB = new Guid
            (" b89fcba3-73af-4c90-a97d-27ba8a50d811");
        public static Guid NormalizedT4HeatFlowB = new Guid
            (" 28c395f6-468d-41c0-9136-a1989ff0bdf9");
        public static Guid IdT4HeatFlowBUncal = new Guid
            (" 41c5a561-4082-4d99-8f19-a5bb83255a73");
        public static Guid NormalizedT4HeatFlowBUncal = new Guid
            (" 8c00840b-eef0-4542-842a-1988a30d1ad2");
        public static Guid IdT4HeatFlowBUncalUnfilt = new Guid
            (" 9d72b692-a985-4740-9478-24264f172c15");

        public static Guid IdT4HeatFlowC = new Guid
            (" 5dff75d3-4af7-4317-8a3a-2fe01a473722");
        public static Guid NormalizedT4HeatFlowC = new Guid
            (" b72e88db-689c-4827-baf0-10dd460d3c69");
        public static Guid IdT4HeatFlowCUncal = new Guid
            (" 4382687f-3a70-4235-b94c-0c55922b2694");
        public static Guid NormalizedT4HeatFlowCUncal = new Guid
            (" f3f30540-dd79-4e33-acbf-46cafdb2616b");
        public static Guid IdT4HeatFlowCUncalUnfilt = new Guid
            (" b0bf683e-033d-47f3-b16a-00a08e44d917");

        /// <summary>
        /// T4P repeats the T4 layout, but its last member ends in UncUnfilt, not UncalUnfilt, so
        /// that field's name does not follow the T4 pattern.
        /// </summary>
        public static Guid IdT4PHeatFlowA = new Guid
            (" ddadb319-f01b-4577-adae-bbca13ce868c");
        public static Guid NormalizedT4PHeatFlowA = new Guid
            (" 9179de13-d373-4f51-a527-a3f535ee2120");
        public static Guid IdT4PHeatFlowAUncal = new Guid
            (" 5152de37-b3eb-4735-a7d0-1e913c357a68");
        public static Guid NormalizedT4PHeatFlowAUncal = new Guid
            (" 29fb7ce0-99fa-42f0-8bc7-8c2453aad061");
        public static Guid IdT4PHeatFlowAUncUnfilt = new Guid
            (" 97c9db03-1704-4c77-a847-e526f0f979d0");

        public static Guid IdT4PHeatFlowB = new Guid
            (" a33eb878-a492-4eaf-8a76-936d966fbac1");
        public static Guid NormalizedT4PHeatFlowB = new Guid
            (" df909ed6-e804-40bc-8c7f-72c3e0568a47");
        public static Guid IdT4PHeatFlowBUncal = new Guid
            (" 2c556845-e3db-432f-8f5b-9e89f5a8dcc9");
        public static Guid NormalizedT4PHeatFlowBUncal = new Guid
            (" 8d0a03b3-65f4-44ad-809f-c09d456ed64d");
        public static Guid IdT4PHeatFlowBUncUnfilt = new Guid
            (" d0ba9ef6-9b60-46ef-87e2-02eca3db622d");

        public static Guid IdT4PHeatFlowC = new Guid
            (" cec595ff-d3d4-4732-9720-356baa3146e2");
        public static Guid NormalizedT4PHeatFlowC = new Guid
            (" 891635e2-b7c5-4d48-82d2-b47cc0a50901");
        public static Guid IdT4PHeatFlowCUncal = new Guid
            (" 7a26fb3a-fd33-4a49-9974-fc0ffa987cbc");
        public static Guid NormalizedT4PHeatFlowCUncal = new Guid
            (" c3f24067-47f3-4c87-bb62-510188124fab");
        public static Guid IdT4PHeatFlowCUncUnfilt = new Guid
            (" 56f7baa5-a781-4809-b602-38b2e23dbf24");

        /// <summary>
        /// T4Px repeats the same five-member layout. The Id fields spell Px while their Normalized
        /// partners spell PX, so code must use the exact casing of each field.
        /// </summary>
        public static Guid IdT4PxHeatFlowA = new Guid
            (" ae882c28-b10d-437a-bc0f-5db0a98b7140");
        public static Guid NormalizedT4PXHeatFlowA = new Guid
            (" 1b998b4b-09a6-4630-9e3d-7fe2f460215a");
        public static Guid IdT4PxHeatFlowAUncal = new Guid
            (" e49099c7-5244-436d-b3ea-19206e177e79");
        public static Guid NormalizedT4PXHeatFlowAUncal = new Guid
            (" 48dcd840-35d9-429e-9594-aba4735c9929");
        public static Guid IdT4PxHeatFlowAUncUnfilt = new Guid
            (" 75959f1d-656a-4525-8c6e-910750508e26");

        public static Guid IdT4PxHeatFlowB = new Guid
            (" cd1474c2-6374-491a-adc5-7bc5ba88ce22");
        public static Guid NormalizedT4PXHeatFlowB = new Guid
            (" 00eafb2b-f6ce-4f24-b148-99461fd022b1");
        public static Guid IdT4PxHeatFlowBUncal = new Guid
            (" 7c375eb3-f7ef-4dda-bd71-9ce98da7f66b");
        public static Guid NormalizedT4PXHeatFlowBUncal = new Guid
            (" b2b28127-db4d-481b-9267-c71fd82c0c06");
        public static Guid IdT4PxHeatFlowBUncUnfilt = new Guid
            (" d5f1e523-261e-4c9c-a730-36bee0732e3a");

        public static Guid IdT4PxHeatFlowC = new Guid
            (" 3c124264-64cb-48e9-a713-ba7bc841c07c");
        public static Guid NormalizedT4PXHeatFlowC = new Guid
            (" e0f27385-768c-4c50-a1a9-9151484d3e8f");
        public static Guid IdT4PxHeatFlowCUncal = new Guid
            (" 3c9a013a-e959-44c8-aeca-5048d3e98473");
        public static Guid NormalizedT4PXHeatFlowCUncal = new Guid
            (" 21e0cc25-e813-49e3-952f-85d0a13413c6");
        public static Guid IdT4PxHeatFlowCUncUnfilt = new Guid
            (" b003521d-f0c6-4738-9773-589e31decd40");

        /// <summary>
        /// Temperature ids come in two forms per letter. This family spells out Uncalibrated in
        /// full while others use Uncal, so the suffix cannot be carried from one family to the
        /// next.
        /// </summary>
        public static Guid IdTemperatureA = new Guid
            (" 7fda751e-ef0b-4ed5-a229-d4c6da954b0e");
        public static Guid IdTemperatureAUncalibrated = new Guid
            (" df907e8c-f4c6-4144-ad3f-053071ae065c");

        public static Guid IdTemperatureB = new Guid
            (" b1ee0fb3-b3f2-4411-a660-e00577fc6190");
        public static Guid IdTemperatureBUncalibrated = new Guid
            (" a691179b-f7da-4aef-b5e1-3950ed3743a5");

        public static Guid IdTemperatureC = new Guid
            (" 8e42823a-8301-4139-bbd6-3940e455b9b9");
        public static Guid IdTemperatureCUncalibrated = new Guid
            (" 326b37fb-650f-47bd-b3aa-fa89c836f9ed");

        /// <summary>
        /// The Normalized block gathers the Normalized forms not declared beside their partners
        /// above: DirectHeatCapacity Uncal forms, HeatCapStd, plain HeatFlow, T1 HeatFlow Uncal and
        /// uncalibrated heat flow, each as a trio for A, B and C.
        /// </summary>
        public static Guid NormalizedDirectHeatCapacityAUncal = new Guid
            (" 3d759144-dac6-4135-b2f3-752590d55d3b");
        public static Guid NormalizedDirectHeatCapacityBUncal = new Guid
            (" 9b33acb8-ac19-4fae-974b-369c16808f1c");
        public static Guid NormalizedDirectHeatCapacityCUncal = new Guid
            (" 314ed67f-f6ac-40cf-9cc4-a1a31705dd6d");

        /// <summary>
        /// HeatCapStd ids exist only in Normalized form; no Id-prefixed field by that name appears
        /// in this class.
        /// </summary>
        public static Guid NormalizedHeatCapStdA = new Guid
            (" 22ad43c8-1b6e-4a14-9032-77e77f170c3c");
        public static Guid NormalizedHeatCapStdB = new Guid
            (" ada1cf94-fd0a-4d6f-a00d-3cca31658d4f");
        public static Guid NormalizedHeatCapStdC = new Guid
            (" 7fdf2be3-991d-4fbf-92e3-d903ff9ba2df");

        public static Guid NormalizedHeatFlowA = new Guid
            (" 6861286f-ae3b-4118-9cd9-87c2f9a539f0");
        public static Guid NormalizedHeatFlowB = new Guid
            (" d6721dd2-01c8-449c-ba43-a22f148fd4fc");
        public static Guid NormalizedHeatFlowC = new Guid
            (" ffccd304-ebbf-4697-aacf-4f32c0487466");

        public static Guid NormalizedT1HeatFlowAUncal = new Guid
            (" 7d6c81c9-f775-4ee5-a7a6-2098ecb0c0e1");
        public static Guid NormalizedT1HeatFlowBUncal = new Guid
            (" 4c3e8b4a-9f3e-44bd-9009-854da2172c20");
        public static Guid NormalizedT1HeatFlowCUncal = new Guid
            (" 163bbae9-2387-4c22-9330-7057ef6a216e");

        /// <summary>
        /// Normalized forms of uncalibrated heat flow per letter. These are keys distinct from
        /// NormalizedHeatFlowA, NormalizedHeatFlowB and NormalizedHeatFlowC above.
        /// </summary>
        public static Guid NormalizedUncalibratedHeatFlowA = new Guid
            (" bb50a1a1-f7d3-4d3c-8e30-af0c53a177a7");
        public static Guid NormalizedUncalibratedHeatFlowB = new Guid
            (" af9e07e6-d5eb-4d6f-9dd8-11118c3e1559");
        public static Guid NormalizedUncalibratedHeatFlowC = new Guid
            (" 828ae2bd-a8e6-4ce2-97cd-8e1a10c37df6");

        /// <summary>
        /// The last trio uses the Uncalibrated prefix with no Id prefix. Like every field here,
        /// each is set once by its initializer, and nothing in this class assigns it again.
        /// </summary>
        public static Guid UncalibratedHeatFlowA = new Guid
            (" 82f64f96-8e29-47e1-b79c-303c7e379316");
        public static Guid UncalibratedHeatFlowB = new Guid
            (" d8f66150-bc0e-42b8-8261-c4c8ed4a3a2d");
        public static Guid UncalibratedHeatFlowC = new Guid
            (" b9ab476f-a103-4a44-995a-5e3bf4c32232");

        #endregion Construction

    }
}
