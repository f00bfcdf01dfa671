/*
 * Builds the lookup tables that map scalar ids to typed, namespaced export fields for three
 * separate export buckets. Three fixed bucket ids each select a namespace string, and
 * CreateFieldByScalarId turns one bucket id into a dictionary from scalar id to field. The scalar
 * ids, keyword names and value types in that dictionary are the same for every bucket; only the
 * namespace passed to Keyword.Intern changes. So one scalar id gives a different keyword in each
 * bucket but always the same value type. The static fields must be initialized before the
 * namespace table that refers to them, and the method relies on that table.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema.ScalarBasedFields
{
#pragma warning disable format
    // comments are intentionally not indented to make it easier to locate where the names of fields begin
    public static class TartScalarFields
    {
        /// <summary>
        /// Bucket id that selects the "InstrumentConfigurationVersions" namespace. Callers pass it
        /// to CreateFieldByScalarId. These three ids are declared above
        /// NamespaceToUseByFakeScalarBucketId on purpose. C# runs static field initializers in the
        /// order they appear in the text. If the table were moved above them, it would read these
        /// fields while they still held Guid.Empty. All three keys would then be equal, and no
        /// lookup by the real ids would match.
        /// </summary>
        public static readonly Guid VersionDataExportFakeScalarBucketId             = new Guid("a33c5a06-0d24-4e50-ad0c-3e13c46e6123");
        /// <summary>
        /// Bucket id that selects the "Calibration" namespace. Its scalar ids and value types are
        /// the same as in the other two buckets; only the keyword namespace differs.
        /// </summary>
        public static readonly Guid CalibrationDataExportFakeScalarBucketId         = new Guid("01539c0d-79c9-433b-b3a7-93bf6ce2f18b");
        /// <summary>
        /// Bucket id that selects the "InstrumentConfiguration" namespace. Like the other two ids,
        /// it is static readonly, so it is fixed once the type is initialized and cannot be
        /// reassigned by callers.
        /// </summary>
        public static readonly Guid InstrumentConfigurationDataExportFakeScalarBucketId = new Guid("bb63bf8b-fee0-454c-8271-dd5388abdbc6");

        /// <summary>
        /// Maps each of the three bucket ids to its namespace string. The arguments to Create
        /// alternate between key and value, so the three ids become three entries. Guid is a value
        /// type, so the table holds copies of the id values read at initialization time.
        /// CreateFieldByScalarId reads this table to pick the namespace. Adding a new bucket means
        /// adding a new id field above this line and a new key/value pair here.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, string> NamespaceToUseByFakeScalarBucketId = ImmutableDictionary<Guid, string>.Create(
            VersionDataExportFakeScalarBucketId, "InstrumentConfigurationVersions",
            CalibrationDataExportFakeScalarBucketId, "Calibration",
            InstrumentConfigurationDataExportFakeScalarBucketId, "InstrumentConfiguration"
            );

        /// <summary>
        /// Returns a new dictionary for one bucket, keyed by scalar id. The value for each key is a
        /// Field&lt;T&gt; whose type argument fixes the value type for that scalar: double, string,
        /// int, bool, Guid or DateTime. Every call builds the dictionary again and constructs new
        /// Field objects, so callers that need the table repeatedly can keep the result. Trace:
        /// passing CalibrationDataExportFakeScalarBucketId gives ns = "Calibration". The entry for
        /// scalar id 786af99e-2bdc-4acc-81dc-25ed9f0edaf7 then becomes a Field&lt;double&gt; built
        /// from Keyword.Intern("Calibration", "ControlGapRate").
        /// </summary>
        public static IImmutableDictionary<Guid, IField> CreateFieldByScalarId(Guid fakeScalarBucketId)
        {
            // Resolves the namespace for the requested bucket from the table above. The result is
            // used as the first argument of every Keyword.Intern call below. The three known ids
            // resolve to "InstrumentConfigurationVersions", "Calibration" and
            // "InstrumentConfiguration". For any other id, the outcome depends on what Get does
            // with a missing key; this method does not check for that case itself.
            var ns = NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);


            // Arguments alternate between scalar id and field, the same way as in the namespace
            // table. The order of entries carries no meaning here; lookups go only by scalar id.
            // The trailing comments give the unit of the stored value, such as C, s, um or N/m2.
            // They are not enforced by the code. To add a scalar, add a new Guid key and a
            // Field<T> whose T matches the exported value. Build its keyword with
            // Keyword.Intern(ns, name) so the same scalar id takes the correct namespace in every
            // bucket. Changing an existing Guid changes the key that callers must look up.
            return ImmutableDictionary<Guid, IField>.Create(
            new Guid("20274457-af50-40b7-ad63-98ba00a6bfe0"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorFreqCmdG")),            // Hz
            new Guid("d3de68a5-438d-4c5d-b3ac-fa4a05f304f8"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscStrainDiscrete")),
            new Guid("e7b38951-7f71-4515-abab-0c17053ad564"), new Field<string>      (Keyword.Intern(ns, "ProcedureArbitraryWaveType")),
            new Guid("aa7f5b30-c4ae-4b23-a2c1-a40f7a902db3"), new Field<double>      (Keyword.Intern(ns, "TempControlLN2DnTemp")),          // C
            new Guid("c3057953-f28a-4175-9e75-457a0e9e2ce6"), new Field<string>      (Keyword.Intern(ns, "CntrlMotorStdyModeCmdG ")),
            new Guid("82fd4beb-ffb9-4a58-ac1b-52f1ad61c8b3"), new Field<double>      (Keyword.Intern(ns, "ControlGapMaxRate")),             // um/min
            new Guid("5ae9d891-234f-41bd-afe9-384cad237f2c"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent5")),    // %
            new Guid("b095840a-82f3-4d15-b0bd-91283d15b03f"), new Field<double>      (Keyword.Intern(ns, "GapZeroSetback")),                // um
            new Guid("24308ff7-98d2-4eae-af03-307b2f9a8139"), new Field<double>      (Keyword.Intern(ns, "ControlMotorAngle")),             // deg
            new Guid("5677b840-ba59-49c8-8456-5838b71dfb08"), new Field<int>         (Keyword.Intern(ns, "ProcedureControlledStrainVariable")),
            new Guid("61d1550b-eecc-48ec-8747-f4975bc5fa27"), new Field<double>      (Keyword.Intern(ns, "DynFreqData101")),
            new Guid("a3ac194c-182f-44e1-b75c-4e3348e7d96d"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorCurrDispG")),            // mA
            new Guid("37cd5928-3aa1-48a7-adff-c072d0e1c76f"), new Field<string>      (Keyword.Intern(ns, "ProcedureAutoStressMode")),
            new Guid("48aede16-c364-4c8d-9b30-a5a4c9491d9b"), new Field<double>      (Keyword.Intern(ns, "ProcedureAxialStress")),          // N/m2
            new Guid("47b657f3-ff1f-4555-8afd-c563bd624a86"), new Field<string>      (Keyword.Intern(ns, "ProcedureOscStrainCntrlParameter")),
            new Guid("37bfddd9-fa00-478a-869d-27f2c78c8373"), new Field<string>      (Keyword.Intern(ns, "ProcedureRSAMotorLockState")),
            new Guid("dd0f38fb-fe05-4a48-9493-cffb96859ed3"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ5")),    // s
            new Guid("fe6e6bf0-f344-402c-bb78-0276b8775afc"), new Field<string>      (Keyword.Intern(ns, "ProcedureISEScriptContents")),
            new Guid("91a11b6c-2cdd-44c5-a0c8-b62361f694e9"), new Field<string>      (Keyword.Intern(ns, "CntrlXducerTqMode")),
            new Guid("4c243c30-0d4f-47c5-b104-23733b619c95"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent15")),
            new Guid("7471fa34-9dc5-4187-8b6c-29089d3a3533"), new Field<int>         (Keyword.Intern(ns, "TartProcExtEquilVars")),
            new Guid("1ee45818-cb9e-4b11-b5a3-14a1368885c9"), new Field<bool>        (Keyword.Intern(ns, "ProcedureDMADisplMode")),
            new Guid("a37c8916-c960-4a78-81b9-d441078a8bae"), new Field<string>      (Keyword.Intern(ns, "EOTMotorLockState")),
            new Guid("4aebe86e-9eec-4b9b-8c98-cd2118b9e415"), new Field<double>      (Keyword.Intern(ns, "ProcedureStrainRate")),           //1/s
            new Guid("f1a8801c-a4c0-4484-a6ad-af9130cbaad9"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryLinearDisp")),    // um
            new Guid("b922fa4c-0709-4ab9-946e-e645136d3474"), new Field<double>      (Keyword.Intern(ns, "ControlMotorSetStrain")),
            new Guid("54fc7f83-16ea-4acf-9e2e-c5c78edc88cd"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ2")),
            new Guid("dd438e16-568b-4f17-ab97-899d269c8d80"), new Field<string>      (Keyword.Intern(ns, "GeometryWindowTypeLower")),
            new Guid("61e22e93-ac5c-4fb0-9b75-0d29b45262e2"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic4")),
            new Guid("c8b395c5-c63d-48ce-8b9c-a3bfee2972ea"), new Field<string>      (Keyword.Intern(ns, "ProcedureTempEqType")),
            new Guid("a1754bac-ee0b-452f-b090-02bfd6ce3182"), new Field<string>      (Keyword.Intern(ns, "ControlDMAOscMode")),
            new Guid("0ba17c2a-af04-4e0c-b230-8b224843d227"), new Field<string>      (Keyword.Intern(ns, "ProcedureMultiwaveControlledVariable")),
            new Guid("5f5c3403-222e-4292-822c-47f5dd025e90"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic9")),
            new Guid("6d8a58e9-bec0-4ad9-a924-6e85402da011"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ5")),     // C
            new Guid("83c27e9f-22f6-486d-9053-eb19f4ad8bb3"), new Field<int>         (Keyword.Intern(ns, "TartProcFlowRepeatVars")),
            new Guid("19c2a60a-04a9-44d8-92e7-6426718a3993"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress6")),
            new Guid("08de8a90-413c-4439-940f-571ca73fd968"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent14")),
            new Guid("5ba97f99-f93c-49f2-8a92-c566a26ac38a"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent7")),
            new Guid("95934bfb-533b-4407-a826-9962faa0e0dd"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ6")),    // C/m
            new Guid("5d0ac958-b923-4634-9233-fdbc9d07514d"), new Field<DateTime>    (Keyword.Intern(ns, "GeometryToolAlignmentCalDate")),
            new Guid("00a0bcb9-eca1-432e-94a6-5291ad9a54b6"), new Field<string>      (Keyword.Intern(ns, "AresG2ConcentricCylinderBobType")),
            new Guid("1cf9bc5e-5639-4b78-93f6-9f354a5c3da7"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic10")),
            new Guid("13264c75-1e25-4b95-b9d5-55b2900b2141"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl02")),
            new Guid("0bfb1a56-754b-4965-9d26-1880181d07f2"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic3")),
            new Guid("11c72542-4b20-4673-8619-cde841b848d0"), new Field<bool>        (Keyword.Intern(ns, "ProcedureFurnacePurgeOn")),
            new Guid("033787f0-6082-4fe5-a0f0-a595507e2a57"), new Field<double>      (Keyword.Intern(ns, "ProcedureEOTEndModulusAbove")),    // N/m2
            new Guid("0915b54f-f871-49d9-b13a-3b84770744f4"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain14")),     // strain units
            new Guid("44d15877-5d70-4ca0-afec-dd8d5c360f15"), new Field<double>      (Keyword.Intern(ns, "ControlGapLoadTime")),            // s
            new Guid("2078de31-f561-4ae7-b02a-1b16d44cdf34"), new Field<string>      (Keyword.Intern(ns, "SampleCustomTemplateText")),
            new Guid("fe093eab-16e7-4f98-9568-5996032a0451"), new Field<bool>        (Keyword.Intern(ns, "ProcedureManageEOTTemp")),
            new Guid("664eae57-3bd0-4f82-ad6e-68d46e432357"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTTempActionCmd")),
            new Guid("2cee89a3-b7f0-4c25-9132-ed7d85719624"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransducerAcqZeroTime")),
            new Guid("6977bbb5-a2b9-4a84-8ea2-d36fc7a7f8f3"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorMagCmdG")),
            new Guid("d8158575-2ed4-4f30-9f71-dbc4616a6c47"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ6")),     // C
            new Guid("225cc88e-df90-4a46-a78d-809f200cd5aa"), new Field<double>      (Keyword.Intern(ns, "ProcedureHumidityIncrement")),    // %
            new Guid("a75e3a6a-a10d-40cf-9f05-a2a979a3b127"), new Field<double>      (Keyword.Intern(ns, "CntrlDMAAxialForceDisplay")),
            new Guid("2aea373b-d71b-4599-99d9-df5826cd9000"), new Field<double>      (Keyword.Intern(ns, "ProcedureDisplacementRate")),
            new Guid("d26db909-d26e-4f0d-ab76-4bc58ac6a8a6"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ4")),
            new Guid("c7a839f0-ae27-47e7-8392-3ee2195efdb5"), new Field<double>      (Keyword.Intern(ns, "ProcedureGeomStiffness")),
            new Guid("6a72ea1b-99f1-44ba-8e31-c1e5b24aa463"), new Field<string>      (Keyword.Intern(ns, "ClampedBendingType")),
            new Guid("cfc091c6-0006-47d3-baa0-d4c3710ff0f7"), new Field<double>      (Keyword.Intern(ns, "ControlGapForceCmd")),
            new Guid("7804d51d-770a-4643-b1c1-97abec3f345c"), new Field<int>         (Keyword.Intern(ns, "ProcedureControlledStressVariable")),
            new Guid("fc9c330c-6e58-446c-bb07-d05129d9dd62"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ3")), // C/m
            new Guid("cebf8a2a-3f4b-41bd-9b65-4cd9632ac9b5"), new Field<double>      (Keyword.Intern(ns, "StdyModulusCalc")),
            new Guid("0ed0a046-3268-4b55-9231-abc5e21d8b51"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryAxialStrainPercent")), // %
            new Guid("49173319-ba4d-4051-ad2f-e5923e04ad2a"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEOTAutoEndModulus")),
            new Guid("48b0355f-c5ba-4e62-9f5b-7a0ee3513c5f"), new Field<double>      (Keyword.Intern(ns, "ProcedureGCALn2FillLevel")),      // %
            new Guid("24fe08e5-781f-43cf-bf9e-4f6c6f916da8"), new Field<string>      (Keyword.Intern(ns, "ProcedurePositGapSwitch")),
            new Guid("f02bb47d-c93d-474a-9957-b5f5ab80bab5"), new Field<int>         (Keyword.Intern(ns, "TartProcStepTermVars")),
            new Guid("4f92d24a-61e7-4e3c-94e8-9ecce517d235"), new Field<double>      (Keyword.Intern(ns, "ProcedureEventTime")),
            new Guid("f1865b2b-2546-3fd5-b41c-a72cfa99689d"), new Field<bool>        (Keyword.Intern(ns, "ProcedureAutoTensionThroughMeasurements")),
            new Guid("38983bcf-c718-4716-1111-0da197a6a25a"), new Field<string>      (Keyword.Intern(ns, "ProcedureAutoStrainMode")),
            new Guid("38983bcf-c718-4716-93c1-0da197a6a25a"), new Field<string>      (Keyword.Intern(ns, "ProcedureAutoTensionMode")),
            new Guid("a822c8a1-29a7-4172-ae99-6147ef634450"), new Field<double>      (Keyword.Intern(ns, "DynCalcTandelta")),
            new Guid("d25bf71b-4d1c-49c9-a0f7-6aa34e6d63f1"), new Field<bool>        (Keyword.Intern(ns, "ProcedureNoComplianceCorr")),
            new Guid("343516b2-dd56-4c20-b844-54e48542c131"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl01")),
            new Guid("373ce7d5-fdc7-4d2e-b3d1-d8de85b30938"), new Field<bool>        (Keyword.Intern(ns, "DMACollectWhenStable")),
            new Guid("c8b07806-d176-4306-95f2-5d8327524b43"), new Field<Guid>        (Keyword.Intern(ns, "TartProcStepEquilVarId")),
            new Guid("3137b76e-c209-48a4-87ff-f475759ace89"), new Field<string>      (Keyword.Intern(ns, "ProcedureOscCorrMode")),
            new Guid("ee706b6c-fd64-409a-88db-a1ddcfd9bf95"), new Field<string>      (Keyword.Intern(ns, "AresG2LowerFixtureCup")),
            new Guid("68f7f3ec-7874-4086-a755-23085563b5c9"), new Field<double>      (Keyword.Intern(ns, "DynCalcStrn")),                    // strain units
            new Guid("ab657620-a51a-4db4-8eab-134467f89437"), new Field<double>      (Keyword.Intern(ns, "ProcedureAxialForce")),
            new Guid("cf189524-35ff-4d47-afe3-5e847d368a47"), new Field<DateTime>    (Keyword.Intern(ns, "GeometryToolExpanCalDate")),
            new Guid("07caa383-dff0-4bdb-9620-c6de343ecdbc"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAChillerAccessory")),
            new Guid("a4ad61b3-deea-40e4-9b4a-940fafc86073"), new Field<double>      (Keyword.Intern(ns, "DynStrainMagData148")),
            new Guid("65684668-afd6-4fcf-abfc-9829fdd23a03"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorStrainCmdG")),
            new Guid("c5be4307-f322-45a8-b89e-fe7028d338ab"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaDmaTermVars")),
            new Guid("c825c402-704c-4a51-b70c-87fc640a5d57"), new Field<int>         (Keyword.Intern(ns, "ProcedureOscStressCntrlParameter")),
            new Guid("a8c1db9a-769a-4db1-8dee-bb1f2ead70af"), new Field<double>      (Keyword.Intern(ns, "FilmCompliance")),
            new Guid("2379de06-f86b-4017-b396-3b47c5b33bf5"), new Field<Guid>        (Keyword.Intern(ns, "TartProcOscRepeatVarId")),
            new Guid("921b73b6-364c-4463-825b-367ab753e191"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryForce")),     // N
            new Guid("b296ac32-051a-43df-8694-d2350c364949"), new Field<string>      (Keyword.Intern(ns, "ProcedureTweakXducerMode")),
            new Guid("691b2b81-b7ba-4447-bb61-a7b9aa183922"), new Field<double>      (Keyword.Intern(ns, "RTSGCALn2Pressure")),              // psi
            new Guid("c925ba39-f39c-4ef0-8472-32f1074c66cc"), new Field<string>      (Keyword.Intern(ns, "ProcedureStrainType")),
            new Guid("364eac00-743f-44b7-ace8-c858fe5b26f2"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ3")),        // C
            new Guid("fd801622-9c48-4ac7-96da-df6fae579480"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaEquilVarId")),
            new Guid("f1865b2b-2546-3fd5-b41c-a72cfa99689b"), new Field<bool>        (Keyword.Intern(ns, "ProcedureChangeFilterConstrants")),
            new Guid("9cd3b3e3-a4ae-47ed-a0aa-7bc10c0553cb"), new Field<string>      (Keyword.Intern(ns, "ProcedureCollectionType")),
            new Guid("7e696492-e641-4dfc-8983-aef287d2694b"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransducerTorqueSelection")),
            new Guid("5e39d200-cf1e-4f69-acb9-73dec302512c"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain1")),
            new Guid("d60d5cf5-fc11-41e2-bddd-7b98cb7a8c52"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ3")),     // C
            new Guid("fb6989c6-b1e0-4c30-b9c9-4b17a29f1993"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorCurrVelG")),            // 1/rad/s
            new Guid("d05dc887-efbd-41d7-8757-d961fb3e63f5"), new Field<double>      (Keyword.Intern(ns, "ControlGapTimeMaxForce")),          // s
            new Guid("f679e407-a5fb-4555-95af-99a403e0b3f7"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl13")),
            new Guid("3a34237a-46ce-4e9a-8559-8e7c135c6f45"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent8")),    // %
            new Guid("0e93cb61-a832-46c5-8128-1606a3411961"), new Field<double>      (Keyword.Intern(ns, "ProcedureDMAMotorPosition")),     // num
            new Guid("61a6720e-ba33-44bd-a7b5-e64708a80fb6"), new Field<string>      (Keyword.Intern(ns, "GeometryWindowTypeUpper")),
            new Guid("97cbbf17-0601-41fc-b228-f77dacced0ae"), new Field<double>      (Keyword.Intern(ns, "ControlDMAForceTrack")),
            new Guid("6fe904be-5466-4add-8bd4-66a0ace9f9c6"), new Field<bool>        (Keyword.Intern(ns, "ProcedureGCAFill")),
            new Guid("a2eb2f22-b9c1-4837-b790-67b68d6e4b70"), new Field<bool>        (Keyword.Intern(ns, "ProcedureFrequencyCorrelation")),
            new Guid("786af99e-2bdc-4acc-81dc-25ed9f0edaf7"), new Field<double>      (Keyword.Intern(ns, "ControlGapRate")),                 // um/min
            new Guid("aec7e77a-36ae-485f-b7d5-e342c1e6d4e0"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent4")),    // %
            new Guid("06338fad-54a7-4b3a-8c8e-266a8959e351"), new Field<int>         (Keyword.Intern(ns, "ProcedureCorrelationDelayCyclesFull")),
            new Guid("c09f8f27-8a5e-4f15-a739-d1179057e9d4"), new Field<string>      (Keyword.Intern(ns, "ControlDMAFreqMode")),
            new Guid("4706870a-336e-4aa1-9e52-9c1f7acdadad"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent1")),    // %
            new Guid("6e470251-d955-47ce-a659-d1929ffbb3b9"), new Field<double>      (Keyword.Intern(ns, "DynCalcDamping")),
            new Guid("a60f67eb-7d78-4e26-8b73-8d660e83428b"), new Field<string>      (Keyword.Intern(ns, "ProcedureCreepPreTestMode")),
            new Guid("afc1ef8f-570a-4252-a3a8-5eb1d257cbbb"), new Field<int>         (Keyword.Intern(ns, "VelocityOrShearRateEntered")),
            new Guid("dd0569f6-2f72-448c-a738-2004046b58fc"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorCurrPosG")),             // mA
            new Guid("6044c451-e1d9-49d4-a76d-9d9f6d03bf43"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscStrainIncr")),         // %
            new Guid("371ff424-7f1d-418b-818c-f747ed14ad69"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorCurrFreqG")),            // Hz
            new Guid("a4871153-0961-4c53-be87-e225222268e6"), new Field<Guid>        (Keyword.Intern(ns, "TartProcFlowRepeatVarId")),
            new Guid("af4745ca-b9ca-4b84-a136-f1acb2964748"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ6")),
            new Guid("46acb5d5-c4e6-4725-8914-c72a085fe9b6"), new Field<double>      (Keyword.Intern(ns, "RTSRunTime")),                     // s
            new Guid("d2ce5062-c9ed-42e2-8d4f-35952d084306"), new Field<double>      (Keyword.Intern(ns, "StdyCreepComplCalc")),
            new Guid("59a1d6f9-7e99-44f6-9f01-f7a2f190c289"), new Field<bool>        (Keyword.Intern(ns, "ControlDMADisplMode")),
            new Guid("37aeaca8-3da1-4a77-8291-5f69fbcf6719"), new Field<Guid>        (Keyword.Intern(ns, "TartProcExtRepeatVarId")),
            new Guid("4deefd1f-dfe0-42ea-a827-a22cb26c96f3"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl03")),
            new Guid("3945fed3-76d4-4d85-8b71-22706df96510"), new Field<double>      (Keyword.Intern(ns, "CntrlDMAForceDisplay")),
            new Guid("f223f5bc-e5c0-46c0-9a85-a0c788a3ee3a"), new Field<double>      (Keyword.Intern(ns, "StdyStressCalc")),
            new Guid("c526b735-57c1-443f-ad53-577d537ab16c"), new Field<int>         (Keyword.Intern(ns, "ProcedureMultiWaveSetIndex")),
            new Guid("51df9388-ab7c-4314-83a9-d335dd073a9b"), new Field<string>      (Keyword.Intern(ns, "TempCntrlStatG")),
            new Guid("ad153afc-be48-4610-a438-66c0de3db2eb"), new Field<bool>        (Keyword.Intern(ns, "ProcedureATModComp")),
            new Guid("1ad564c2-e248-4471-9f64-12234dc096f4"), new Field<string>      (Keyword.Intern(ns, "ProcedureRSAEOTTransducerRange")),
            new Guid("b8696696-addc-4a09-92ac-115d571710d8"), new Field<double>      (Keyword.Intern(ns, "RTSStiffness")),
            new Guid("6c986215-4754-42d0-9edc-6a67a5663162"), new Field<double>      (Keyword.Intern(ns, "ControlGapCloseDistance")),
            new Guid("574d737f-65e3-4240-a63a-f59c5cd17218"), new Field<int>         (Keyword.Intern(ns, "TransducerTareBits")),
            new Guid("f1824e9c-1a32-4ffb-b3cb-a7ac484935e0"), new Field<bool>        (Keyword.Intern(ns, "ProcedureATStiffnessComp")),
            new Guid("c10a6e18-0ec7-474b-a1da-5bfead9128d4"), new Field<string>      (Keyword.Intern(ns, "ProcedureOscCntrlParameter")),
            new Guid("cea46b5f-19a9-4635-9b39-e1fbcb02caed"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ3")), // s
            new Guid("819b8373-c704-4688-bb58-95bbbce9267c"), new Field<double>      (Keyword.Intern(ns, "ProcedureTempRampRateZone4")),     // C/min
            new Guid("28219673-c307-4326-bc3d-6afdb4c0a592"), new Field<double>      (Keyword.Intern(ns, "TempEqWindow")),                   // C
            new Guid("e3688bae-c98b-421f-bf41-c10eb2dc1b56"), new Field<double>      (Keyword.Intern(ns, "InertiaLower")),
            new Guid("b0969f61-c561-49e3-a79d-89e9eedced85"), new Field<bool>        (Keyword.Intern(ns, "ProcedureManageXducerMode")),
            new Guid("295bca15-6516-4cc2-99c7-7aacc0b2e290"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaDmaRepeatVars")),
            new Guid("48fcc899-079c-4efa-a539-9adaeb901004"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTempZone3")),          // C
            new Guid("b0fd76ff-f7ea-41ca-bccf-240f58277732"), new Field<double>      (Keyword.Intern(ns, "ProcedureMinAngDisplacement")),
            new Guid("b1f9856a-dae9-42aa-9a4b-32b3c7f782c7"), new Field<double>      (Keyword.Intern(ns, "DiscreteCalForce")),
            new Guid("bebe7387-ce7d-4c46-abe5-1dddd546b5e6"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ5")),    // C
            new Guid("75021015-9208-4f3a-b5d1-32e88933e508"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ2")),    // C
            new Guid("fc1395a5-862a-4199-bae4-d936c290ea54"), new Field<double>      (Keyword.Intern(ns, "SpacerCompliance")),
            new Guid("b0972fe6-ad0d-4f12-9d2a-88ea54858c3c"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl05")),
            new Guid("1087229e-8c81-464d-9f43-af427ce3721b"), new Field<string>      (Keyword.Intern(ns, "FreeBendingFrame")),
            new Guid("f01811f0-34dd-4130-8cc2-9edb2c48a628"), new Field<bool>        (Keyword.Intern(ns, "ControlDMAUpdateFlag")),
            new Guid("a71792c0-68c5-4750-8230-121cadc949b8"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ6")),         // C
            new Guid("03a26b8c-75b0-4a87-90be-1cea7b9368e3"), new Field<double>      (Keyword.Intern(ns, "ProcedureRecoveryTime")),          // s
            new Guid("ca97ac71-56b7-42d5-a341-c3c759460f8c"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic13")),
            new Guid("7b36fdae-2c4e-43bd-8163-ebfad5f71d9b"), new Field<int>         (Keyword.Intern(ns, "ProcedureFatigueDataRate")),
            new Guid("ecc73b58-7c94-4d04-871a-4d56f01f85f4"), new Field<int>         (Keyword.Intern(ns, "ProcedureOscCylePts")),
            new Guid("2f11e9bc-16fe-4b75-9b07-893ee3c67721"), new Field<double>      (Keyword.Intern(ns, "TempCntrlSampleTempG")),           // C
            new Guid("606006d8-90ad-4ccb-a58e-ed738b6ccdfb"), new Field<double>      (Keyword.Intern(ns, "ProcedureATProgExtAlpha")),
            new Guid("90629de9-abde-4249-8a37-e9150b0a8ca8"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTerminateOn")),
            new Guid("06c5be8b-493e-4d77-99ae-2fab753e5dd4"), new Field<double>      (Keyword.Intern(ns, "GeometryDiameterLower")),          // m
            new Guid("b348dbbd-8dc3-40d9-a132-248ddea01c2c"), new Field<double>      (Keyword.Intern(ns, "TempCntrlRampCmdG")),              // C/m
            new Guid("b407ee56-5a9e-494d-b602-d9bc5aa7db53"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent16")),
            new Guid("bf418aa6-fd5f-4d19-a9a3-dd8b8ebfdb17"), new Field<double>      (Keyword.Intern(ns, "LinearLowerCompliance")),
            new Guid("4f5d3811-857e-4b1d-898d-ea1cfd8663a4"), new Field<double>      (Keyword.Intern(ns, "ProcedureMaxShearStress")),
            new Guid("8b918a7b-0657-41aa-9316-711c5ad4f619"), new Field<string>      (Keyword.Intern(ns, "EOTXducerMode")),
            new Guid("4748d85a-f62e-48bc-b7ba-e270099122ef"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain7")),       // strain units
            new Guid("c3d278f1-2934-408e-8e73-d37ec2a07d56"), new Field<bool>        (Keyword.Intern(ns, "EnableOSPFlag")),
            new Guid("06eca32a-69a7-4f75-9014-ed8775297476"), new Field<bool>        (Keyword.Intern(ns, "ProcedureAutoStressEnabled")),
            new Guid("4b62dfb9-66bb-4fa8-a8ed-e5e61bafa578"), new Field<string>      (Keyword.Intern(ns, "OptionDSPCmdLog")),
            new Guid("b2cb64c6-5582-406a-b9da-ffabe9928605"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent11")), // %
            new Guid("b7a08f15-b941-4eda-98f4-8737e9b5a686"), new Field<double>      (Keyword.Intern(ns, "ProcedureTenthsSecondsPerSample")),    // s
            new Guid("52314afe-3cdf-43cc-9961-574344b2fcbb"), new Field<string>      (Keyword.Intern(ns, "ProcedureISEScriptPath")),
            new Guid("714d373d-0528-4242-89b9-0d7224b2a1f6"), new Field<string>      (Keyword.Intern(ns, "ProcedureCreepFileContents")),
            new Guid("248ec6ba-8117-4b64-88f2-f2f014a8b617"), new Field<string>      (Keyword.Intern(ns, "CntrlXducerStatG")),
            new Guid("ddd5eca8-a28f-4dfa-84c1-d04e0e060d9b"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaDmaTermVarId")),
            new Guid("7bb97f66-3c27-4596-9063-3614c21a25f9"), new Field<bool>        (Keyword.Intern(ns, "ProcedureModulesONOFF")),
            new Guid("57525d19-bb40-4b8d-837b-4b116368691d"), new Field<double>      (Keyword.Intern(ns, "RelativeCalDisp")),
            new Guid("a83850d6-dea4-4af7-80fa-23c5002c4aa8"), new Field<string>      (Keyword.Intern(ns, "ProcedureStrainRampCntrlParameter")),
            new Guid("b4e4fad8-1af7-48d5-88f0-e8931ff26bc4"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTClampMode")),
            new Guid("394e5094-b3ff-4fa1-be58-39186a22a71c"), new Field<double>      (Keyword.Intern(ns, "ProcedureMaxAngDisplacement")),
            new Guid("d7957478-6fc0-43ce-b669-4944b90476df"), new Field<double>      (Keyword.Intern(ns, "ProcedureMinRampTemp")),           // C
            new Guid("67a2cd2d-9ae4-4649-927f-257f77a4f9ad"), new Field<string>      (Keyword.Intern(ns, "ProcedureCreepFileSavePath")),
            new Guid("73a9a284-66d5-4591-831e-562603e01cfc"), new Field<double>      (Keyword.Intern(ns, "ProcedureAdjStrainTol")),          // strain units
            new Guid("65d1c8f9-c16e-489d-81a5-b5867c82946e"), new Field<DateTime>    (Keyword.Intern(ns, "GeometryToolMassCalDate")),
            new Guid("a50c201c-0d38-4879-b705-3a41cd70e80f"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset11")),      // um
            new Guid("d92ed89e-906e-441a-971c-8da0ba93ce2e"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic6")),
            new Guid("a4d12e56-2bbe-42f7-a6ca-f7cb917d136b"), new Field<Guid>        (Keyword.Intern(ns, "TartProcOscTermVarId")),
            new Guid("d0691475-a875-4c37-bc59-ff0da19bb9a8"), new Field<string>      (Keyword.Intern(ns, "AresG2ParallelPlateMaterialUpper")),
            new Guid("cf01ed38-2ba3-4896-9fd3-0caaaecc8484"), new Field<string>      (Keyword.Intern(ns, "InfoVerSpare17")),
            new Guid("15e2ad6f-c432-488f-afe0-071327fd59ca"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset9")),       // um
            new Guid("4fb2dec5-1bd9-433a-a20d-29d1ac5a7535"), new Field<double>      (Keyword.Intern(ns, "ProcedureMotPid1in")),
            new Guid("9c24ef94-4565-4a18-b5bb-017e85875446"), new Field<double>      (Keyword.Intern(ns, "AngularEntered")),                 // rad
            new Guid("e6a86781-ac83-4a3f-aa6f-9a24ab4e2774"), new Field<int>         (Keyword.Intern(ns, "ProcedureOscillationAxialControlledVariable")), // ord
            new Guid("db8cb49f-ecfd-4d35-9f07-3e8f2761ef40"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ1")), // C/m
            new Guid("472803cf-c87b-4109-9558-489e8adc6eec"), new Field<double>      (Keyword.Intern(ns, "ProcedureClosedLoopStressTol")),   // %
            new Guid("73549d2a-1066-4b75-a2bb-633ae1bf3675"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent9")), // %
            new Guid("73549d2a-1066-4b75-a2bb-644ae1bf3675"), new Field<string>      (Keyword.Intern(ns, "ProcedureHarmonicStrainImageText")),
            new Guid("b9b92513-9c67-4fc1-879f-411d765e0c98"), new Field<double>      (Keyword.Intern(ns, "DynCalcPhaseResidual")),
            new Guid("21c9daf9-ba23-4874-a9e3-e183a4e85d07"), new Field<int>         (Keyword.Intern(ns, "TartProcExtTermVars")),
            new Guid("47cfdb37-fb73-4573-a40f-63adc03664ce"), new Field<double>      (Keyword.Intern(ns, "ProcedurePidDTerm")),
            new Guid("3c85ff53-5ecc-481b-9d93-a64881dcc102"), new Field<string>      (Keyword.Intern(ns, "CntrlMotorStateG")),
            new Guid("eb5f4514-2514-465b-ba34-7f352d23f425"), new Field<string>      (Keyword.Intern(ns, "DMATempSplineMode")),
            new Guid("96797f19-2fd4-4c18-a05a-be2bf47fd56b"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ1")),
            new Guid("05f327b8-e355-445a-8424-66dca2b78b88"), new Field<string>      (Keyword.Intern(ns, "ControlGapPromptText")),
            new Guid("20fc2924-f541-4e91-bdfb-ef5c1b8d5b1f"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAAcqZeroMode")),
            new Guid("e0437e71-d535-4d9b-abc1-caae2791ad20"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent12")), // %
            new Guid("33143843-7a2a-4772-bda4-4542911b43fb"), new Field<double>      (Keyword.Intern(ns, "ProcedureStepTimeEstimate")),
            new Guid("1e673e49-6f98-4144-9a06-a7f838e758c7"), new Field<double>      (Keyword.Intern(ns, "GapMaxForceGoToPos")),             // m
            new Guid("d9769510-224d-49d6-b32c-b0c7b95952cd"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorStdyRateCmdG")),         // mrad/s
            new Guid("aa19953f-acfb-4d3a-871d-94949c15f92e"), new Field<int>         (Keyword.Intern(ns, "ProcedureFatigueCycles")),
            new Guid("1e5d7a90-5b2c-420e-bcb5-a5b066fe6bd5"), new Field<int>         (Keyword.Intern(ns, "TartProcGapRepeatVars")),
            new Guid("85d2e756-370f-4fef-ae8f-cd4b0f993ed2"), new Field<int>         (Keyword.Intern(ns, "TartProcGapTermVars")),
            new Guid("56ca69bd-6571-4dd2-b412-2a469f482cc4"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl15")),
            new Guid("2fc55c2c-7533-4d17-9783-2399a55345b0"), new Field<double>      (Keyword.Intern(ns, "ControlMotorRateCmd")),
            new Guid("62699aa2-65a3-4f23-b1d5-1d4fe49c2d0a"), new Field<string>      (Keyword.Intern(ns, "EOTTempActionCmd")),
            new Guid("b65cddfb-3e8e-4021-b2b0-d7b53ee3f911"), new Field<string>      (Keyword.Intern(ns, "ProcedureOscCntrlProxy")),
            new Guid("710c171e-23f6-45fc-890b-1994e6fc6fc9"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress3")),
            new Guid("967607b5-2ede-4963-80f4-122fe18cb59d"), new Field<int>         (Keyword.Intern(ns, "TartProcOscTermVars")),
            new Guid("954d6953-16ad-4bf5-a410-343fb1784fcd"), new Field<double>      (Keyword.Intern(ns, "FreeBendingClampSize")),
            new Guid("ef88dda1-fce6-4b32-8dc6-7e8949bb1e58"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTMotorLockState")),
            new Guid("aeecf169-bef4-4396-80a0-d49604df0914"), new Field<int>         (Keyword.Intern(ns, "ProcedureNumberOfTemperatures")),
            new Guid("7020198d-e83b-4b66-89eb-38a88882ee00"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAIterStressMode")),
            new Guid("9a2abb9d-68fb-4084-8a8c-259badfc3712"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain10")),      // strain units
            new Guid("969e942f-38e4-4762-8619-a34d70e77e06"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain6")),       // strain units
            new Guid("8371f9f3-d1bc-46a0-a69d-bccf70e0b6d8"), new Field<double>      (Keyword.Intern(ns, "ProcedureAxialStressIncrement")),   // N/m2
            new Guid("89261f40-e10a-4fc9-9324-1c511bb0cbc5"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ4")), // s
            new Guid("4d6a31c7-ac2b-4914-9fd8-c8e3e8674abf"), new Field<double>      (Keyword.Intern(ns, "ProcedureStressAdjust")),          // N/m2
            new Guid("e61311e7-7405-4552-b95b-e2b4de0f8239"), new Field<int>         (Keyword.Intern(ns, "TartProcStepRepeatVars")),
            new Guid("c36762ea-e3a8-4a5e-ae2b-8f5508d4ba18"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ3")),    // C
            new Guid("f7a24b26-497b-477e-955c-46038c7d2ab4"), new Field<int>         (Keyword.Intern(ns, "ProcedureMotorLockState")),
            new Guid("6623f0e3-f0dc-4cc8-8101-48c7f746ccc7"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ1")),         // C
            new Guid("918b0db0-664d-413c-b479-142f0f61ad60"), new Field<double>      (Keyword.Intern(ns, "StdyStrainCalc")),
            new Guid("ce12578e-e1d5-4edb-9379-53e178b93b39"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain3")),       // strain units
            new Guid("593a2c46-9689-4d91-ae0e-c44c51b2531b"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaTermVars")),
            new Guid("6f1a3cc3-c72c-4211-95c0-00d8607ee4de"), new Field<double>      (Keyword.Intern(ns, "EOTTemperatureCmd")),
            new Guid("da110321-c03c-4d39-9f44-af9429998a74"), new Field<double>      (Keyword.Intern(ns, "ProcedureCorrelationDelayCycles")),
            new Guid("13f1ae03-c726-4c68-b8d9-883de4a76407"), new Field<double>      (Keyword.Intern(ns, "ProcedureBetaFilter")),
            new Guid("ade88615-1d86-4c72-80c2-96414fb77dab"), new Field<int>         (Keyword.Intern(ns, "StrainOrAngularEnteredOsc")),
            new Guid("4937a5e9-fad7-4edc-b263-50f223d56359"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransducerRangeSelection")),
            new Guid("4784970c-e6c3-48dc-b6ee-0ac7ed325a5c"), new Field<Guid>        (Keyword.Intern(ns, "TartProcGapEquilVarId")),
            new Guid("1cab093e-0621-4e1a-a872-81eb4fad99c8"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorStrainRateCmdG")),       // um/m
            new Guid("26d526ef-ac6b-4651-8750-8b93e52a43b3"), new Field<DateTime>    (Keyword.Intern(ns, "GeometryDMAFilmComplianceCalDate")),
            new Guid("77e13e9f-d1de-4e50-aea3-dc67bbc606c2"), new Field<double>      (Keyword.Intern(ns, "ProcedureEOTEndModulusBelow")),    // N/m2
            new Guid("6060bd7c-869f-41ff-9c18-7654d117ea8e"), new Field<Guid>        (Keyword.Intern(ns, "TartProcExtEquilVarId")),
            new Guid("4808f697-d5c8-4ecf-992b-052352059e75"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset7")),       // um
            new Guid("f880ebd5-cd01-4ff9-b32c-c423f6aa2461"), new Field<string>      (Keyword.Intern(ns, "ProcedureTweakEOTXducerMode")),
            new Guid("8bb64fd9-f531-4776-8a21-a342bcab5062"), new Field<double>      (Keyword.Intern(ns, "AresG2ExtensionalDirectionFactor")),
            new Guid("fdd57bec-68fa-4f1d-a4ac-2fc45cefb11c"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ4")),    // C
            new Guid("9cbd2fcd-1435-4afb-ac68-4e07ff3e927b"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic14")),
            new Guid("80318ba7-bac7-4efb-a05e-ffebd38aa831"), new Field<double>      (Keyword.Intern(ns, "StdyStepDispl")),                  // m
            new Guid("0d470bdf-3601-4275-8980-5d78c956d4c7"), new Field<bool>        (Keyword.Intern(ns, "ProcedureATMaintain")),
            new Guid("b273236a-d81b-42df-beea-c2d062e59518"), new Field<string>      (Keyword.Intern(ns, "AresG2CylinderMaterialLower")),
            new Guid("ad5fb531-0447-47d7-bda0-6974dc4f35eb"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaEquilVars")),
            new Guid("f56a628e-7b7e-4c10-8a0c-099bc8cdebf3"), new Field<double>      (Keyword.Intern(ns, "ControlMotorVelocity")),
            new Guid("13f1ae03-c726-4c68-b8d9-883de4a76406"), new Field<double>      (Keyword.Intern(ns, "ProcedureVelocityFilter")),
            new Guid("1c019f77-6d4a-4938-94a7-0ab216b036c2"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransVarType")),
            new Guid("0bdf0204-afbb-4d98-a637-dd94cdb653b1"), new Field<double>      (Keyword.Intern(ns, "DynCalcGp")),
            new Guid("35bd0af7-6d4c-49c1-ad74-0348221c255b"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ2")),   // s
            new Guid("37ca3969-b836-4e4d-a80e-2400953a6a89"), new Field<int>         (Keyword.Intern(ns, "ProcedureArbyWaveSetIndex")),
            new Guid("258753c5-a93d-4ba5-a1eb-f38336025e4e"), new Field<double>      (Keyword.Intern(ns, "ProcedureJumpTime")),              // s
            new Guid("1c45ce73-de1a-4aa1-9b09-db94d02a289c"), new Field<double>      (Keyword.Intern(ns, "ProcedurePidITerm")),
            new Guid("cc5069a1-88a4-45f9-9d45-05b1fec43df6"), new Field<double>      (Keyword.Intern(ns, "CntrlXducerTorqueMeasG ")),
            new Guid("e992bf9e-d9da-4b05-be66-4fdc09c24035"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent2")),    // %
            new Guid("aafbd994-d355-4068-88f6-a39e58ea7bb2"), new Field<int>         (Keyword.Intern(ns, "ProcedureDelayCycles")),
            new Guid("19F7FBF6-B139-48CF-940A-BFA1546D9F37"), new Field<double>      (Keyword.Intern(ns, "ProcedureDelayCyclesFloat")),
            new Guid("c1a403db-c8a2-4674-9c06-958deb76de41"), new Field<string>      (Keyword.Intern(ns, "FreeBendingClamp")),
            new Guid("d034ee59-9c16-444b-a83b-7996a4bd5f7c"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic2")),
            new Guid("058e9fe3-4b5b-4563-97a3-e941a6f2c8ee"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic8")),
            new Guid("13f1ae03-c726-4c68-b8d9-883de4a76405"), new Field<double>      (Keyword.Intern(ns, "ProcedureStrainFilter")),
            new Guid("d2003f36-0b8c-41c8-b51b-2360e0288c90"), new Field<double>      (Keyword.Intern(ns, "LinearEnteredOsc")),               // m
            new Guid("0641f883-81f6-4e48-b734-9d00a20a2865"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ2")), // C/m
            new Guid("470dd45a-cbd6-420f-824b-16ccde2fc6bb"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaDmaEquilVarId")),
            new Guid("a89d8d21-d8c2-4b71-aab6-c925d6d5b9be"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTransducerEnabled")),
            new Guid("64635d33-4b7a-42a1-804f-eca2724393bc"), new Field<double>      (Keyword.Intern(ns, "GapTemperatureCompensationLower")), // um/C
            new Guid("b2c418dc-f122-4344-b40b-0fed280a09b6"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTransducerZeroNormalForce")),
            new Guid("467987fd-57ed-4037-841e-a4aed9f28984"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ1")),    // C
            new Guid("8456ecd6-a5a9-4fc6-9a28-f7a54cd2fa9e"), new Field<double>      (Keyword.Intern(ns, "DynModulus")),
            new Guid("19df8c9a-a182-4f44-961e-436ab0f9ee50"), new Field<Guid>        (Keyword.Intern(ns, "TartProcGapRepeatVarId")),
            new Guid("8e5da72e-3247-4426-b22b-69e1d5816f86"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic7")),
            new Guid("06aeccff-2451-4356-ab6c-6ca6c2f03b07"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset5")),       // um
            new Guid("860a7d25-aa51-4ec0-93b4-65fd938fd32b"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl12")),
            new Guid("c4318900-79c0-4e5f-b6ff-5de3301992b1"), new Field<string>      (Keyword.Intern(ns, "ProcedureAutoTensionType")),
            new Guid("c7f8d39e-52aa-4704-8ea6-b45d3c642d95"), new Field<string>      (Keyword.Intern(ns, "GraphLegendDMASampleSize")),
            new Guid("d25ecb40-6af6-47b5-8142-6e0e3d509b3a"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent13")), // %
            new Guid("ee774fed-639f-4e96-9e08-fa8bbab4cd74"), new Field<string>      (Keyword.Intern(ns, "ProcedureTorqueXducerMode")),
            new Guid("9378e5a7-a849-406f-8f14-e47a72cd2ee7"), new Field<string>      (Keyword.Intern(ns, "CntrlXducerTqModeCmd")),
            new Guid("603d4395-7d88-4a68-89fc-6a92d63d64b2"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ4")), // C/m
            new Guid("ba3d1ef6-01e1-4f9a-b6ca-c15744fcd783"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaTermVarId")),
            new Guid("5d66d175-9ab9-4f73-8d69-cc738fac9e29"), new Field<double>      (Keyword.Intern(ns, "StdyRecvStrainCalc")),
            new Guid("13f1ae03-c726-4c68-b8d9-883de4a76404"), new Field<double>      (Keyword.Intern(ns, "ProcedureTorqueFilter")),
            new Guid("875296cb-e10d-440c-a8bb-b7b745db4508"), new Field<double>      (Keyword.Intern(ns, "ControlGapMaxTime")),              // s
            new Guid("31b9c1c3-7c05-43a5-ba73-897a2b156089"), new Field<string>      (Keyword.Intern(ns, "DMAOscillationControlMode")),
            new Guid("68a61180-e472-4352-be1a-061a69c49c3d"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl10")),
            new Guid("b1b8efb2-464e-48a5-9349-2d59d8b39c18"), new Field<double>      (Keyword.Intern(ns, "DynTorquePhaseData147")),
            new Guid("1865c089-92f7-4b86-8bea-fd7bba51a5a0"), new Field<int>         (Keyword.Intern(ns, "TartProcGapEquilVars")),
            new Guid("939f3798-e5d7-48b4-a98b-0934afc962c3"), new Field<bool>        (Keyword.Intern(ns, "ProcedureGotoMax")),
            new Guid("e3171809-faf9-483e-b485-c87e1a1b7b87"), new Field<int>         (Keyword.Intern(ns, "ControlGCAFill")),
            new Guid("eef9e2a2-63d5-4a4b-b01b-2ab309cb2d19"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAMotorLockState")),
            new Guid("2563f99e-8b0b-445c-bb96-6476d5861fd2"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTempZone4")),          // C
            new Guid("e8229613-76d3-4f18-a687-d3315094461b"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ1")),      // C
            new Guid("b8898dc9-7c4c-449b-829b-1c5fada55302"), new Field<double>      (Keyword.Intern(ns, "ControlGapStart")),                // um
            new Guid("eead4c14-26fa-4140-b6d1-40fe29896824"), new Field<int>         (Keyword.Intern(ns, "ProcedureStepPointEstimate")),
            new Guid("27728c95-eb5e-4dc1-8d9b-1036ae93d824"), new Field<double>      (Keyword.Intern(ns, "ClampedBendingClampSize")),
            new Guid("d0e28c4a-9015-45eb-b015-a4b959aeaed1"), new Field<int>         (Keyword.Intern(ns, "ProcedureClosedLoopStressCnt")),
            new Guid("c26650a6-f393-41ab-b045-01be74b5419d"), new Field<int>         (Keyword.Intern(ns, "ProcedureTemperatureRampTimeType")),
            new Guid("3c1d5a91-4b6b-4b1d-83fd-bc372a82b63c"), new Field<Guid>        (Keyword.Intern(ns, "TartProcStepRepeatVarId")),
            new Guid("dd9c4187-5b26-4bcc-ab61-4884ccd87c5b"), new Field<double>      (Keyword.Intern(ns, "DynDispMagData")),
            new Guid("6551b466-d6bf-4675-958a-03e94662bb23"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ3")), // s
            new Guid("a5032b33-0952-4de6-958b-8cdea5785005"), new Field<double>      (Keyword.Intern(ns, "TempCntrlTimeOnEquil")),           // s
            new Guid("1f925a34-47df-4d2e-9574-7bd677e6b5aa"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEquilEnabled")),
            new Guid("4947b936-9afb-4ed1-8a42-1245e85b1457"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ1")),
            new Guid("3c20c07c-fe49-43a5-a5cc-4e103841ba09"), new Field<int>         (Keyword.Intern(ns, "BitflagsData138")),
            new Guid("879a9673-9507-4a5e-9efb-47271377531c"), new Field<string>      (Keyword.Intern(ns, "ControlEndOfTestActionSelection")),
            new Guid("e8b6f0e1-a236-4c87-a7a4-c5ccdf489ef7"), new Field<double>      (Keyword.Intern(ns, "ControlDMAFreqRadSec")),
            new Guid("fdee15a7-d324-45ca-b842-fbfa55f234bc"), new Field<bool>        (Keyword.Intern(ns, "ControlGapPromptFlag")),
            new Guid("65b79fbd-aaa7-4e13-acf2-8448fe894fff"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ3")),
            new Guid("cfaa158e-584e-4051-a76a-6a75c3bddc4e"), new Field<int>         (Keyword.Intern(ns, "CntrlMotorPowerG")),               // W
            new Guid("43e962d8-2d8a-4ca6-b939-7dbfa0a3106f"), new Field<double>      (Keyword.Intern(ns, "ControlDMAFreqHz")),               // Hz
            new Guid("1b38d60d-876c-4c65-8d2f-7868c8129439"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ4")),         // C
            new Guid("b3387a38-aaf0-400d-8389-70f2c4694a64"), new Field<double>      (Keyword.Intern(ns, "DynCalcEtaStar")),
            new Guid("45320094-7a8c-4207-99c8-6ed3e6e4a402"), new Field<bool>        (Keyword.Intern(ns, "ProcedureDataStorageOn")),
            new Guid("c38566b4-69a1-48fd-9936-f0d7f94d7cf8"), new Field<string>      (Keyword.Intern(ns, "SteadyModeToggle")),
            new Guid("c14ae104-c46c-4fd4-b4d7-ce3dd5458761"), new Field<double>      (Keyword.Intern(ns, "ControlDMAStress")),
            new Guid("c5422b7e-c44c-4586-9ef2-a19ea58d8649"), new Field<double>      (Keyword.Intern(ns, "DynForceMagData")),
            new Guid("3745d7d6-9387-4570-b1d1-11fcabb55b77"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransducerNormalSelection")),
            new Guid("25b791c7-350c-431f-9771-853e345dab09"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscStrainEnd")),
            new Guid("6f4a2a3b-9431-4c75-9cfc-ec7a5096d69f"), new Field<double>      (Keyword.Intern(ns, "ControlMotorAmplitude")),
            new Guid("0db02da5-b666-4aec-9084-33085f13b858"), new Field<double>      (Keyword.Intern(ns, "RTSRemainingTime")),               // s
            new Guid("405d39eb-50b3-4e09-81e4-43772e1d5df3"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorStdyTorqCmdG")),         // Nm
            new Guid("b5934677-0376-4d14-8867-8c9221353932"), new Field<double>      (Keyword.Intern(ns, "StdyShearRateCalc")),
            new Guid("35de9e83-c9e5-41d9-b0ae-75f496285e0b"), new Field<string>      (Keyword.Intern(ns, "ProcedureCreepFilePath")),
            new Guid("16f93480-8541-4718-a9f4-4f1ab13ab4c9"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaDmaEquilVars")),
            new Guid("59b77784-c723-4807-b783-e284f127a012"), new Field<double>      (Keyword.Intern(ns, "CorrectedCalForce")),
            new Guid("5963c909-53f6-4e6d-812c-e366b2d038b5"), new Field<string>      (Keyword.Intern(ns, "ClampedBendingClamp")),
            new Guid("265fec4e-47bc-4f66-a824-3c088cb612d9"), new Field<string>      (Keyword.Intern(ns, "GapPanelStatus2")),
            new Guid("a8f71e5b-c412-41b2-8de5-5e2ab1620e18"), new Field<string>      (Keyword.Intern(ns, "ProcedureAxialTestType")),
            new Guid("d6b5258e-9144-491e-956d-b391197dace2"), new Field<Guid>        (Keyword.Intern(ns, "TartProcStepTermVarId")),
            new Guid("c2a88997-2f3e-4103-a838-3260d75d0546"), new Field<double>      (Keyword.Intern(ns, "ControlDMAForce")),
            new Guid("2cd40943-7015-49bc-acc1-78fa068bdd0d"), new Field<double>      (Keyword.Intern(ns, "LinearUpperCompliance")),
            new Guid("6d7c3bcc-4dca-46be-b3aa-ce7c01eeb160"), new Field<double>      (Keyword.Intern(ns, "ControlGapMaxForce")),
            new Guid("11713bf2-a3ee-4241-a30d-e4ae54e8ad81"), new Field<Guid>        (Keyword.Intern(ns, "TartProcFlowEquilVarId")),
            new Guid("0192e149-3413-4400-a3f8-23e6fa42fb3b"), new Field<string>      (Keyword.Intern(ns, "TempCntrlCmdG")),
            new Guid("1c2bcbc2-be17-4e92-be1e-a0fb123e4ae2"), new Field<double>      (Keyword.Intern(ns, "TempCntrlRampRateG")),
            new Guid("ec415556-1a92-4483-acc1-64d18d232567"), new Field<double>      (Keyword.Intern(ns, "ClampCompliance")),
            new Guid("e9bbe5c1-f0af-48ce-bb5a-8be0dffb50fd"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryDispIncrement")),
            new Guid("eeac9e00-7bc4-4071-b2de-17f69a7cbc63"), new Field<string>      (Keyword.Intern(ns, "ProcedureSetOrIncrement")),
            new Guid("bdec0a40-4d69-4ca4-af87-1f6f80722976"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ2")),
            new Guid("adfce56e-23ab-4fe9-a4b9-75e86478a935"), new Field<double>      (Keyword.Intern(ns, "RTSHeaterPower")),
            new Guid("f9a4a174-3730-4793-ba22-3706bee6a115"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic11")),
            new Guid("9a7ffbad-0cca-40e0-8f31-f0a7fad7745f"), new Field<Guid>        (Keyword.Intern(ns, "TartProcExtTermVarId")),
            new Guid("a4395478-c1b6-4ba6-aee4-698f90c3ef8c"), new Field<string>      (Keyword.Intern(ns, "AresG2LowerFixtureDoubleCup")),
            new Guid("d6044e45-377c-491d-9fbf-8d54c9b7a4ca"), new Field<bool>        (Keyword.Intern(ns, "ProcedureOverridePID")),
            new Guid("25b4a762-d0bc-4063-9713-acf8fd09e793"), new Field<double>      (Keyword.Intern(ns, "CntrlXducerNormalMeaseG")),
            new Guid("f4f8ac26-96d2-4384-8820-47dcfd3b3530"), new Field<double>      (Keyword.Intern(ns, "CntrlDSPTorqueMeasG")),
            new Guid("2d385b37-2b31-4848-883f-70b78e7857ad"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTTransducerRange")),
            new Guid("179c018c-c707-4920-a258-44b8ea4439bf"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTransientStrain")),    // strain units
            new Guid("d6097892-d527-444f-bdf1-0a953197eb4e"), new Field<int>         (Keyword.Intern(ns, "ProcedureAdjStrainMaxCnt")),
            new Guid("761d4cbc-85aa-4cf6-8482-e2874db8a9f9"), new Field<int>         (Keyword.Intern(ns, "ScriptVersionId")),
            new Guid("e59264a9-4f56-46ce-82f8-9663d2472174"), new Field<bool>        (Keyword.Intern(ns, "ProcedureAdjAvgTimeOn")),
            new Guid("2c5a352f-bb02-4bf4-b08e-af9673ef98c8"), new Field<string>      (Keyword.Intern(ns, "ProcedureCondMode")),
            new Guid("a1c57f52-d741-45f5-894b-feab45cf46d4"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset1")),       // um
            new Guid("ea12fdb4-ed91-43c5-b6ad-82c2dfdd82c2"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTAutoTensionMode")),
            new Guid("40a81a0d-89c8-44a4-9700-be856e94f05a"), new Field<double>      (Keyword.Intern(ns, "ProcedureEOTTemperature")),        // C
            new Guid("d0db3285-61ac-4918-a3c3-e951c1d53d8e"), new Field<string>      (Keyword.Intern(ns, "ClampedBendingFrame")),
            new Guid("ab06c3dc-c912-4834-865b-abaa2f4e8edb"), new Field<string>      (Keyword.Intern(ns, "ProcedureAutoRangeMode")),
            new Guid("f66de32e-ea4a-4871-a046-6af11158616c"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorCurrMagG")),             // A
            new Guid("0616e706-3e23-4011-a38b-b99eb5cfd364"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain11")),      // strain units
            new Guid("8019632b-a080-48e5-8d43-7eaa5191c35d"), new Field<string>      (Keyword.Intern(ns, "CntrlXducerNormalMode")),
            new Guid("cab8b7d1-41a7-4c9e-bd94-1dcac57042dc"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorPosCmdG")),              // rad
            new Guid("32608ac0-e5fa-4ddc-b58f-ff9bb6b0dcaf"), new Field<double>      (Keyword.Intern(ns, "RTSDrivePosition")),
            new Guid("3e67b462-fde0-47bf-ab08-92f7ab729a2e"), new Field<string>      (Keyword.Intern(ns, "AresG2LowerFixturePlate")),
            new Guid("941cfff7-9b73-4be9-8938-30fff926778a"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset10")),      // um
            new Guid("f8a6f32d-bc9a-4bb7-a2f2-0cb38983930e"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset8")),       // um
            new Guid("e9eb1320-761e-4f83-91e7-1d9d9162d637"), new Field<double>      (Keyword.Intern(ns, "StrainEntered")),                  // strain units
            new Guid("d2204a9d-e79e-4f79-8183-20534a513bf0"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset3")),       // um
            new Guid("72a6a708-0eb6-427b-86b4-3073fd058247"), new Field<double>      (Keyword.Intern(ns, "ProcedurePidPTerm")),
            new Guid("372b3f9a-ea1f-4262-a258-8691f5b3d4ac"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTempZone1")),          // C
            new Guid("d985ab64-2d31-4235-b524-ea21c37fc625"), new Field<string>      (Keyword.Intern(ns, "ProcedureRSATransducerRangeSelection")),
            new Guid("d02c9556-4d5f-40ed-8758-da472a66032f"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent10")), // %
            new Guid("3430e3a6-1633-421c-b07b-41b5670f266e"), new Field<string>      (Keyword.Intern(ns, "TartStepTermination")),
            new Guid("3c1b4c0c-712c-45ee-b149-795dee6c6416"), new Field<int>         (Keyword.Intern(ns, "TartProcStepEquilVars")),
            new Guid("de175ac9-67e0-4b29-ad8e-baa70705f414"), new Field<double>      (Keyword.Intern(ns, "DynFreqDataHz")),
            new Guid("dc6059f1-3eea-402b-9ad3-c7cd875ee82e"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain9")),        // strain units
            new Guid("bcd3985a-a486-4977-b7f7-868368635bd9"), new Field<double>      (Keyword.Intern(ns, "DynCalcPhase")),                    // deg
            new Guid("7e039e20-6e35-4f54-a9db-ca0b372fe980"), new Field<bool>        (Keyword.Intern(ns, "ProcedureAdjStrainCmd")),
            new Guid("f0df31f5-7a81-40c0-a278-97f819defcc1"), new Field<string>      (Keyword.Intern(ns, "DMACollectOnlyWhenStable")),
            new Guid("941079d8-250a-4777-85c6-f4f7782ea5bb"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEOTGCAAutoFill")),
            new Guid("7407479a-6ea8-4155-acf7-dbbe5376fbbb"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset13")),      // um
            new Guid("1a9e3e50-a8bc-48b4-a7ab-8fe09564f590"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress4")),
            new Guid("62eb9d62-8fff-4b55-bff0-842b7e142ba3"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset16")),      // um
            new Guid("077c2f2d-ae56-4545-ad27-67bf7a2b079c"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryForceIncrement")), // N
            new Guid("ef21e7f0-fe22-40b3-8553-7efcbbad7217"), new Field<string>      (Keyword.Intern(ns, "ProcedureTransVarTypeProxy")),
            new Guid("88888c38-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "TransducerPanelStatus2")),
            new Guid("a74006fc-d5a3-49f9-b41b-4cef84a46b91"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAEventMode")),
            new Guid("57bfb260-9fae-45c5-a303-861307632231"), new Field<string>      (Keyword.Intern(ns, "ControlDMAForceTrackMode")),
            new Guid("c06a5bd5-d21c-4cd2-b31c-b8fa6a03eed3"), new Field<string>      (Keyword.Intern(ns, "ProcedureTMAMode")),
            new Guid("ec44eb1b-f444-48ba-a9de-4a262a900d75"), new Field<double>      (Keyword.Intern(ns, "ControlDMAStrain")),
            new Guid("1ab80f81-3ea6-477e-8160-b798ad1bd4ea"), new Field<double>      (Keyword.Intern(ns, "ProcedureMinStress")),             // N/m2
            new Guid("c870cb09-0ad9-4770-bdd5-c53bebd66b4c"), new Field<double>      (Keyword.Intern(ns, "ControlDMAAmplitude")),             // N
            new Guid("cb5fbddb-4719-495c-a04c-567c7d446412"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl08")),
            new Guid("8a526451-f0ae-4c7c-b0d2-4e179a416098"), new Field<int>         (Keyword.Intern(ns, "TartProcOscEquilVars")),
            new Guid("18fe1cc1-7231-4cab-b280-cda1840ec6bf"), new Field<double>      (Keyword.Intern(ns, "InstrumentComplianceLowerAres")),
            new Guid("2036f668-b4fe-4246-bf73-901b3687e8db"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic5")),
            new Guid("dc6059f1-3eea-402b-9ad3-c7cd875ee82f"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainMax")),     // strain units
            new Guid("e5445e27-5cbd-4318-92d9-8a08a7f593ca"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscStrain")),
            new Guid("3220e337-65cd-4906-8412-aa5a51deda04"), new Field<string>      (Keyword.Intern(ns, "ProcedureMotorPIDSet")),
            new Guid("cca7577d-2c11-4d51-98f4-0c2504be00b9"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic1")),
            new Guid("d99d4561-4c71-4353-9f1e-b5f37002b9e7"), new Field<int>         (Keyword.Intern(ns, "ControlMotorLockState")),
            new Guid("621eec2d-be12-4a6b-8183-be807657a6b3"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain2")),       // strain units
            new Guid("4eb54dee-9b95-4a4c-b258-6fffe85b6f97"), new Field<double>      (Keyword.Intern(ns, "ProcedureCorrelationDelayTime")),   // s
            new Guid("fc130438-0a26-4bd4-a118-ecb16daed6b9"), new Field<bool>        (Keyword.Intern(ns, "ProcedureClosedLoopStress")),
            new Guid("98999c39-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "TransducerPanelStatus")),
            new Guid("6f4252a5-acd0-4a65-9a16-ff659ecd0896"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent6")),  // %
            new Guid("6ede3167-c4bd-4dca-96ac-15e421eaac7b"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTempZone2")),          // C
            new Guid("d848a589-313a-40d8-91b3-1e7602824b07"), new Field<double>      (Keyword.Intern(ns, "LowerGeometryMass")),              // kg
            new Guid("c349be96-ac3e-4b52-b5e2-671d27ce5052"), new Field<double>      (Keyword.Intern(ns, "ProcedureCreepPreTestGain")),
            new Guid("5735bf2e-f771-467e-a167-5d8fc356c8c6"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset15")),       // um
            new Guid("ff63b6f9-75d5-4c6f-baf5-0f8ddf85c480"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ1")), // s
            new Guid("1f963743-b367-45b5-b1c7-02a98edacaa0"), new Field<bool>        (Keyword.Intern(ns, "ProcedureShowHumidity")),
            new Guid("37d8577b-209f-4973-8b3f-53d269cd009e"), new Field<string>      (Keyword.Intern(ns, "EOTRSAXducerCmd")),
            new Guid("7b4372d9-6f77-441e-ac1d-c689ed12ee71"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ3")),
            new Guid("7c839306-cbc9-4c1f-9e7a-2c585f3b502f"), new Field<bool>        (Keyword.Intern(ns, "ProcedureZeroDispAtStart")),
            new Guid("39f66885-097c-4f6d-93d1-03347de5dbbe"), new Field<double>      (Keyword.Intern(ns, "ProcedureDiscreteOscillatoryForces")), // N
            new Guid("daa0592a-9c5e-4ef8-a07b-7a465abc9f04"), new Field<double>      (Keyword.Intern(ns, "ProcedureMinShearStress")),
            new Guid("60ccdb12-90e7-47df-b480-41aeab29a3da"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain8")),       // strain units
            new Guid("aa728168-f6d7-4976-90ee-939a638f6949"), new Field<string>      (Keyword.Intern(ns, "MixedClampBendingType")),
            new Guid("156526c8-99f3-4eb3-abe3-3ee0055088cc"), new Field<bool>        (Keyword.Intern(ns, "ProcedureDMAManageMotorMode")),
            new Guid("874864c5-9b40-4ced-abca-ee3c697a40ff"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain13")),       // strain units
            new Guid("db7ed5cd-330e-48c2-b5ea-514cdd47e118"), new Field<double>      (Keyword.Intern(ns, "ControlGapHenckyRate")),
            new Guid("8d32d994-490d-4c0d-aa78-c543c1558fae"), new Field<bool>        (Keyword.Intern(ns, "GapUseDefaults")),
            new Guid("1ee6fa0d-a1c8-477c-8862-fb2328ab2646"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl09")),
            new Guid("a0b7f8c7-1238-4d35-98ff-6d591ecdc665"), new Field<double>      (Keyword.Intern(ns, "ProcedureMaxDisplacement")),       // m
            new Guid("7b2f5c6a-571a-41f6-ae1e-7605e9e5db2b"), new Field<int>         (Keyword.Intern(ns, "ProcedureMeasurementCycles")),
            new Guid("a8236e13-3989-4376-af9f-1ee67605c5d2"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset14")),       // um
            new Guid("0712cd4a-fcdd-435e-9fbf-f4f3492fb903"), new Field<int>         (Keyword.Intern(ns, "TartProcExtRepeatVars")),
            new Guid("ddd67790-8883-4183-a411-14cbb3382324"), new Field<double>      (Keyword.Intern(ns, "ProcedureJamStrain")),             // strain units
            new Guid("c3784dd2-c573-475a-b4b4-d66c74186aff"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ2")),      // C
            new Guid("0062a805-4eb9-4a7d-9035-8baca97f42ef"), new Field<double>      (Keyword.Intern(ns, "ProcedureGapCommand")),
            new Guid("6f423e62-d06f-4cd8-bb48-1aa0d606982d"), new Field<double>      (Keyword.Intern(ns, "ProcedureRSAMotorPosition")),
            new Guid("b3324d39-f01f-439a-ab41-fbf53b404614"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain12")),       // strain units
            new Guid("b29268a8-c4e9-4639-b9a1-01daad2f7726"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilForceRate")),
            new Guid("258a43b9-aeeb-41e9-9303-301aea48f4a7"), new Field<string>      (Keyword.Intern(ns, "ProcedureTemperatureActionSelection")),
            new Guid("4abb11e2-cccd-4ae2-8db8-2064dd6ef517"), new Field<double>      (Keyword.Intern(ns, "TempCntrlSetPtCmdG")),             // C
            new Guid("e4a7a9d1-28c5-4ac1-862c-9e32100d6747"), new Field<double>      (Keyword.Intern(ns, "ProcedureMeasurementDelay")),
            new Guid("6342ea88-da7d-4150-bd3f-12bf899a3c6f"), new Field<double>      (Keyword.Intern(ns, "ControlGapTrimDistance")),         // um
            new Guid("31ea839d-3571-4404-b20f-4899e3e7022e"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress7")),
            new Guid("a900d0ab-076e-4773-93a8-30ab76c03e0f"), new Field<string>      (Keyword.Intern(ns, "ControlGapCloseMode")),
            new Guid("e2c2adf5-9f45-4e6d-abe5-d2db86795b4f"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic16")),
            new Guid("2cda3ce1-16c4-44c2-911a-e4d5074b753b"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress9")),
            new Guid("a4eda60a-7582-42f9-ab3d-3b86da43eacb"), new Field<string>      (Keyword.Intern(ns, "CntrlMotorLockToggle ")),
            new Guid("8ba7f3e1-9487-4715-8ccb-038261020c4c"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain15")),      // strain units
            new Guid("c0d84eee-e973-4ecc-b3d0-b3ec5df969fa"), new Field<double>      (Keyword.Intern(ns, "AngularEnteredOsc")),
            new Guid("8d08ea3d-4624-4b9c-8c49-0cb699b22399"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrainPercent3")), // %
            new Guid("07d3919f-6e58-48c3-ab2c-cd588001ea64"), new Field<string>      (Keyword.Intern(ns, "AresG2ConePlateMaterial")),
            new Guid("9935f0d6-97ff-456b-a2bc-43335916a1c5"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl11")),
            new Guid("398c531d-ac99-465c-8862-bd25304747f9"), new Field<string>      (Keyword.Intern(ns, "ProcedureFatigueMode")),
            new Guid("e0def8a4-f81b-494e-b257-1e4a26c01e32"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ2")),         // C
            new Guid("503dfd65-f1d2-4063-9ddf-2b9a7d6e9dde"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ6")),
            new Guid("4ddb19f7-f0b0-44f4-97a6-3c111fd8a9db"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ5")),   // s
            new Guid("15ed38b1-6301-4dea-9b19-da1103551ca3"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMAMotorMode")),
            new Guid("f70af8a0-3deb-428d-a40a-a2cf27e1ce75"), new Field<double>      (Keyword.Intern(ns, "ProcedureMaxRampTemp")),           // C
            new Guid("cbaafb1d-6abc-4df7-bec9-2a2e2fab4892"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureZ5")),         // C
            new Guid("cb07e686-f8ad-44d1-86e3-942007a806af"), new Field<bool>        (Keyword.Intern(ns, "ControlDMADataLog")),
            new Guid("7d048db9-79fd-4627-a82c-ac9438660986"), new Field<int>         (Keyword.Intern(ns, "ProcedureImagesPerStep")),
            new Guid("48444c34-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "MotorPanelStatus")),
            new Guid("886d2e40-310a-496d-886a-ed01300d11b5"), new Field<double>      (Keyword.Intern(ns, "ProcedureTransientStrain")),       // strain units
            new Guid("11a811b5-8d40-4640-9144-4c653e49800d"), new Field<double>      (Keyword.Intern(ns, "ProcedureTransientStrainIncr")),   // strain units
            new Guid("d622bee9-fd7f-4909-9a69-c559ada16c18"), new Field<double>      (Keyword.Intern(ns, "RTSStaticForce")),
            new Guid("9483a360-69f1-4b5f-a5af-2b3215510f66"), new Field<double>      (Keyword.Intern(ns, "ReferenceDisplacementOffset")),
            new Guid("9135179e-63b6-42a1-b44f-bae001983d06"), new Field<double>      (Keyword.Intern(ns, "ProcedureEventDelayTime")),
            new Guid("0e23b959-c59c-4821-8522-5e8e2d225121"), new Field<double>      (Keyword.Intern(ns, "RTSPosition")),
            new Guid("9e0ca8fd-3feb-49a2-a482-13bc2f2a7fc6"), new Field<bool>        (Keyword.Intern(ns, "ProcedureWaitForHumidity")),
            new Guid("f355aa13-25ff-43d2-b148-e974e08e6318"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ1")),   // s
            new Guid("7ca0e463-ac25-461d-ba79-083f2bd4f307"), new Field<string>      (Keyword.Intern(ns, "ProcedureTweakXducerRange")),
            new Guid("9d90b987-c405-4b88-83f3-7d264375d776"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ2")), // s
            new Guid("040ee6f6-983e-4475-8b2c-7558bb2e387a"), new Field<double>      (Keyword.Intern(ns, "ProcedureTempRampRateZone1")),     // C/min
            new Guid("8d29e3a7-d96b-40bb-bc06-2e426cb1e425"), new Field<double>      (Keyword.Intern(ns, "ProcedureATExponent")),
            new Guid("d6732cc6-f504-4bab-b581-0baf1be2fb54"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic12")),
            new Guid("6366a067-4ba4-4733-ae91-7a58945d450d"), new Field<string>      (Keyword.Intern(ns, "CntrlXducerNormalModeCmd")),
            new Guid("58555c35-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "MotorPanelStatus2")),
            new Guid("97844fc9-9928-4428-896f-e8e13c0f2358"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTransducerAutoRange")),
            new Guid("97844fc9-9728-4428-836f-e8e13c0f4358"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTransducerZeroTorque")),
            new Guid("c262a8b0-56ac-4be6-a273-4addedcf508f"), new Field<double>      (Keyword.Intern(ns, "ReferencePreloadDirection")),
            new Guid("5cfa6117-2bdb-427a-b4bf-d862116a9b94"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaDmaRepeatVarId")),
            new Guid("00b684d9-ae1a-40ad-9318-c00426647d4e"), new Field<int>         (Keyword.Intern(ns, "FatigueCycles")),
            new Guid("8140687b-2a9b-4c97-b302-4fac83fa69b6"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress2")),
            new Guid("5c51418e-3bd6-4967-bdd7-ef447edfef53"), new Field<int>         (Keyword.Intern(ns, "TartProcDetaRepeatVars")),
            new Guid("4fb2dec5-1bd9-422a-a20d-29d1ac5a7535"), new Field<double>      (Keyword.Intern(ns, "TempControlLN2UpTemp")),           // C
            new Guid("d75e8ddf-a7a9-4987-bfa3-e3b84e5c03a2"), new Field<double>      (Keyword.Intern(ns, "GCALn2FillLevel")),
            new Guid("69038f44-e74c-4272-81ae-cd08da651f0c"), new Field<string>      (Keyword.Intern(ns, "AresGapHandling")),
            new Guid("78cfa9b8-81fe-4887-b809-3b4b3b880145"), new Field<string>      (Keyword.Intern(ns, "SampleDelimiter")),
            new Guid("9597d8b6-ebf4-45fa-8b6b-083aea928bd6"), new Field<double>      (Keyword.Intern(ns, "ProcedureAvgTime")),
            new Guid("0279f27f-9825-4761-bf98-7947782592c4"), new Field<string>      (Keyword.Intern(ns, "AresG2ExtensionalFixtureType")),
            new Guid("64db20ea-9a9a-4e96-8cd1-f7abc7851726"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl06")),
            new Guid("a06b01db-023e-4373-9051-6f7814017212"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset4")),       // um
            new Guid("4538022a-696b-4137-825a-99ff0fb80307"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ5")),
            new Guid("81264dac-053b-4a25-b30c-ec3829274af3"), new Field<string>      (Keyword.Intern(ns, "ActiveOptionID")),
            new Guid("68666c36-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "TemperaturePanelStatus")),
            new Guid("8d80d6fb-f918-4139-9b91-6dc359c72c18"), new Field<double>      (Keyword.Intern(ns, "RTSStepTime")),                    // s
            new Guid("32bb245e-9c49-47f6-a196-8ab54ffc8972"), new Field<string>      (Keyword.Intern(ns, "ProcedureTorqueFilterSettings")),
            new Guid("32bb245e-8c49-47f6-a196-8db54ffc8972"), new Field<string>      (Keyword.Intern(ns, "ProcedureEndOfTestActionSelection")),
            new Guid("1cfeea4b-9343-4e1d-a0af-8502a3859e6d"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureRampRateZ5")), // C/min
            new Guid("b926daad-2aee-4ec4-ad2a-7fe673e13332"), new Field<double>      (Keyword.Intern(ns, "DynStrainPhaseData149")),
            new Guid("994bcc81-be4f-40ef-8900-f05fd2d0d315"), new Field<Guid>        (Keyword.Intern(ns, "TartProcGapTermVarId")),
            new Guid("c852e124-c944-4550-9dd4-a18679bcd8af"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain4")),       // strain units
            new Guid("d91b00f1-d66f-480f-b586-31e21f344225"), new Field<double>      (Keyword.Intern(ns, "ProcedureCreepPreTestPhase")),
            new Guid("fb4b22ab-c127-4b23-a37f-0c3c667183b3"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ6")),    // s
            new Guid("c5c32679-c8cf-4fe5-b8e3-1bb463f55b27"), new Field<double>      (Keyword.Intern(ns, "ProcedureTerminateModChng")),
            new Guid("9802c2c1-d293-4f98-9b27-152873d5ae82"), new Field<double>      (Keyword.Intern(ns, "NormalizedCalForce")),             // N
            new Guid("a7941c7d-fd38-46b9-8a5b-571e447a0c5f"), new Field<double>      (Keyword.Intern(ns, "DynTorqueMagData146")),
            new Guid("22c2c190-715c-4f08-beea-6c25fd132643"), new Field<int>         (Keyword.Intern(ns, "CntrlXducerPowerG")),
            new Guid("419227b7-88c8-4862-899f-2ba4a8b9f1ce"), new Field<string>      (Keyword.Intern(ns, "AresG2ParallelPlateMaterialLower")),
            new Guid("78777c37-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "TemperaturePanelStatus2")),
            new Guid("e43a136e-8840-43b0-8c87-45c0f71b02c2"), new Field<int>         (Keyword.Intern(ns, "ProcedureManageXducerRange")),
            new Guid("683a280a-12a6-4411-a91e-b48bbb764507"), new Field<string>      (Keyword.Intern(ns, "FilmClampScrewType")),
            new Guid("9f634e73-6366-4eb2-b419-2a94ee961e9d"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEnableZ4")),
            new Guid("e4f5937f-b1bc-47c9-850a-51ef9cfc73ea"), new Field<string>      (Keyword.Intern(ns, "ShearSandwichSpacer")),
            new Guid("35c63a4b-c472-4200-9e06-446f15a76997"), new Field<string>      (Keyword.Intern(ns, "ProcedureEOTTempMode")),
            new Guid("bde59d8e-06b2-4976-a817-16fc267cb204"), new Field<string>      (Keyword.Intern(ns, "DMABearingGas")),
            new Guid("d2c1e7bc-8051-42e8-85ba-13c53d660848"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryAxialDisplacement")), // um
            new Guid("c21d8164-3cb6-44d8-a896-e712b7c56ea0"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl07")),
            new Guid("210e622d-9ce0-47ca-adaa-ef70c203709b"), new Field<double>      (Keyword.Intern(ns, "DynCalcGpp")),
            new Guid("6e420776-8e6e-42ed-8097-d2a23f297307"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeZ4")),    // s
            new Guid("3d2dce49-59eb-4ff7-8d6b-27ff070d1c42"), new Field<bool>        (Keyword.Intern(ns, "ProcedureMeasureAgainAfterEquil")),
            new Guid("6ff233e5-c512-4678-a9e1-f2424f932261"), new Field<double>      (Keyword.Intern(ns, "DynStrainCmdData144")),
            new Guid("41408bc6-7118-49c0-995a-da63c6ffb55a"), new Field<double>      (Keyword.Intern(ns, "StdyRecvComplCalc")),
            new Guid("ef8db065-e967-4e97-a1dc-7f668b8e95ae"), new Field<Guid>        (Keyword.Intern(ns, "TartProcFlowTermVarId")),
            new Guid("63179ada-cb67-4486-9efa-aa957a690cc0"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset6")),       // um
            new Guid("c322d32c-33c4-4de3-bba3-a3895d096073"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscillatoryAxialStrain")), // strain units
            new Guid("ad691637-d607-44f4-923b-5917648f971f"), new Field<string>      (Keyword.Intern(ns, "EOTXducerCmd")),
            new Guid("c3952f4b-a1dd-449d-a3db-9fda52f376ca"), new Field<double>      (Keyword.Intern(ns, "StdyEtaCalc")),
            new Guid("d71752ea-abfb-496f-84c6-b489de0f2ab9"), new Field<string>      (Keyword.Intern(ns, "AresStepperVer")),
            new Guid("37bcf1ce-ad59-42fc-8b04-0dca6e457c4e"), new Field<int>         (Keyword.Intern(ns, "ProcedureOscillationSamplingRateType")),
            new Guid("e04b804c-c5f0-4b81-bd27-753e2ce635b1"), new Field<double>      (Keyword.Intern(ns, "GapMaxForceGoToPos_Old")),         // m
            new Guid("0b07193f-e78b-4670-ba9b-55545c2fc833"), new Field<double>      (Keyword.Intern(ns, "ReferenceForceOffset")),
            new Guid("034f32a9-f9d9-4514-81d5-bb1582e2f5c1"), new Field<int>         (Keyword.Intern(ns, "StatusStatMode")),
            new Guid("b9e812bc-736f-49ff-800b-b700c7ec299f"), new Field<string>      (Keyword.Intern(ns, "ProcedureStressRampCntrlParameter")),
            new Guid("1f83dcf7-1638-400c-9aa1-55c707afd6e6"), new Field<double>      (Keyword.Intern(ns, "ProcedureTemperatureStepsZ6")),    // C
            new Guid("04a73bdb-6b50-47ea-a956-2895b3fa5a0c"), new Field<double>      (Keyword.Intern(ns, "DynCalcStress")),
            new Guid("7f292473-4db9-4008-bd2a-d1538d4c9d26"), new Field<string>      (Keyword.Intern(ns, "OptionTDBSave")),
            new Guid("f02b8b4c-fb85-4f35-82ac-36c7316a40e4"), new Field<string>      (Keyword.Intern(ns, "TempCntrlDeviceG")),
            new Guid("a78d931c-9cd8-4fad-96bc-0bb08db56f6c"), new Field<Guid>        (Keyword.Intern(ns, "TartProcOscEquilVarId")),
            new Guid("5a7459f4-b1c3-44a3-8b2a-270813f21a0a"), new Field<bool>        (Keyword.Intern(ns, "ProcedureTempSoakOn")),
            new Guid("e22178db-8f28-457b-879a-3edb81c745dd"), new Field<string>      (Keyword.Intern(ns, "MotorControlCmd")),
            new Guid("b41eba94-aad9-4b9b-b635-368a2fa5a472"), new Field<int>         (Keyword.Intern(ns, "ControlPositGapSwitch")),
            new Guid("5462d88a-8dc6-417c-beb0-d9bdacd59a2b"), new Field<double>      (Keyword.Intern(ns, "ProcedureTempRampRateZone3")),     // C/min
            new Guid("718a8478-50d3-4e0f-98e2-30b17e830c6a"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain5")),       // strain units
            new Guid("c8b48cdf-efc8-4274-b746-4961fd6b37b6"), new Field<double>      (Keyword.Intern(ns, "CntrlMotorRSACurrPosG")),
            new Guid("487c56c2-0d5f-4c91-a968-1ffae0a65f6e"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl14")),
            new Guid("44d40e8d-c870-4824-8e8c-07ce3515a394"), new Field<double>      (Keyword.Intern(ns, "ProcedureMaxStress")),             // N/m2
            new Guid("95b9c607-5096-4419-844d-6ccde657d583"), new Field<bool>        (Keyword.Intern(ns, "ProcedureEOTPurge")),
            new Guid("db9e49ca-344b-4b1b-a1cb-e9f2d1b6626c"), new Field<bool>        (Keyword.Intern(ns, "ProcedureInheritTemperatureZ5")),
            new Guid("f7981bd6-95cb-4900-8d7b-730bb5a28a6b"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset2")),       // um
            new Guid("aa03c7de-b588-4806-b0e4-9d495862e5c5"), new Field<string>      (Keyword.Intern(ns, "TempOffsetTbl04")),
            new Guid("c6789f1c-8bd8-4ce8-a9f3-33f5032e43e9"), new Field<double>      (Keyword.Intern(ns, "MeasAgainOffset")),
            new Guid("e2ca365f-786c-45a3-8518-3fbe0ab761e1"), new Field<double>      (Keyword.Intern(ns, "DeltaLengthData109")),
            new Guid("413d459d-7dc2-4a7a-a6c7-e731129adada"), new Field<int>         (Keyword.Intern(ns, "OSPShearMode")),
            new Guid("3572da82-6954-499e-907e-136071267821"), new Field<int>         (Keyword.Intern(ns, "ProcedureLN2Fill")),
            new Guid("f4f7e5df-680f-4291-9e10-6561d44ea073"), new Field<double>      (Keyword.Intern(ns, "ControlMotorSetFrequency")),
            new Guid("b401a69a-6728-4d28-b9dd-0b676d1fadef"), new Field<double>      (Keyword.Intern(ns, "ShearRateEntered")),               // 1/s
            new Guid("a2eb2f22-b9c1-4837-b790-67b68d6e4b88"), new Field<bool>        (Keyword.Intern(ns, "ProcedureSaveCreepFile")),
            new Guid("ec14c573-573a-4595-b9c5-55c9d6c38fd8"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicOffset12")),       // um
            new Guid("c3bef5ca-58bd-490d-bcf2-e39e5ed84559"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndOscillatoryForce")),   // N
            new Guid("18e05968-f1be-4da2-90de-b25bad427d74"), new Field<bool>        (Keyword.Intern(ns, "ProcedureSampleOn")),
            new Guid("e874bdef-f3e4-4df7-9871-5f5fde752da6"), new Field<int>         (Keyword.Intern(ns, "TartProcOscRepeatVars")),             // count
            new Guid("c725c42e-0671-4029-85e7-3fd00903b5d9"), new Field<bool>        (Keyword.Intern(ns, "ProcedureDMAManageMotorPosn")),
            new Guid("d5dbb991-052d-4d5b-8182-13719ed7d014"), new Field<double>      (Keyword.Intern(ns, "DMAStressStrainAccuracy")),
            new Guid("9e5f7675-1052-4e17-95cd-7fe26139ce9c"), new Field<double>      (Keyword.Intern(ns, "ProcedureMotPid1kn")),
            new Guid("5c505e8e-9a58-4b8a-a1d9-fc4df654fd3a"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndOscillatoryLinearDisp")), // um
            new Guid("a9fa1009-1a6f-49d0-b526-0b42a39c01a7"), new Field<string>      (Keyword.Intern(ns, "ProcedureNormalXducerMode")),
            new Guid("372ab108-e601-405d-baba-99e116e41dab"), new Field<DateTime>    (Keyword.Intern(ns, "GeometryDMAComplianceCalDate")),
            new Guid("3ecf40aa-7ae2-4e2a-9b30-8a2b3767489e"), new Field<double>      (Keyword.Intern(ns, "ControlGapEnd")),
            new Guid("390c0c72-0aca-4e4e-a284-9c66570cc702"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress1")),
            new Guid("d3518367-8937-4d91-b7aa-8fea6f7ab3c8"), new Field<string>      (Keyword.Intern(ns, "ProcedureDMATweakMotorMode")),
            new Guid("70d21dd6-d91c-4fc5-ab98-f9098dfa2b4d"), new Field<int>         (Keyword.Intern(ns, "TartProcFlowEquilVars")),
            new Guid("6f4beda2-6512-473d-9e44-4ef1d6c30c21"), new Field<double>      (Keyword.Intern(ns, "TempCntrlSetPtTempG")),
            new Guid("1b108cc2-3b0d-4aa4-896e-1c70e62111d8"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilibrationTimeAtEndZ6")), // s
            new Guid("2b10989b-838d-4a6e-9c71-82b21bc9002b"), new Field<double>      (Keyword.Intern(ns, "ProcedureTempRampRateZone2")),     // C/min
            new Guid("d62b23e0-5b76-4d26-8374-4fda7371bd38"), new Field<double>      (Keyword.Intern(ns, "ProcedureMinDisplacement")),       // m
            new Guid("606e8232-d7bb-41ea-b7d4-e3a69c5a9ae6"), new Field<int>         (Keyword.Intern(ns, "ProcedureAltOscillationControlledVariable")), // ord
            new Guid("64acd118-d9e8-46de-ad22-47fb6818d1b8"), new Field<bool>        (Keyword.Intern(ns, "ProcedureDMAManageAcqZero")),
            new Guid("f58750ba-4bce-4b04-a686-b2aa294439c0"), new Field<string>      (Keyword.Intern(ns, "ProcedureCreepTqFilter")),
            new Guid("252cb1d2-9f18-4616-89ab-e9537cdde3ba"), new Field<string>      (Keyword.Intern(ns, "MotorLockToggle")),
            new Guid("63f83c44-7822-4b95-81e1-ce925ee7f2af"), new Field<double>      (Keyword.Intern(ns, "StrainEnteredOsc")),
            new Guid("28222c32-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "AxialPanelStatus")),
            new Guid("d2025fa1-f356-44ad-be11-6fdf97d1bcb2"), new Field<string>      (Keyword.Intern(ns, "EOTGasSourceCmd")),
            new Guid("5003a53b-395d-4a1d-a49a-f1c061af8bd8"), new Field<int>         (Keyword.Intern(ns, "ProcedureTemperatureIncrementType")),
            new Guid("9a4f367b-045b-4a66-870d-a59329723242"), new Field<double>      (Keyword.Intern(ns, "ToolExpansionCalc")),
            new Guid("ae5f5ab3-195c-4ac5-b24b-4f4e4e89c6a9"), new Field<double>      (Keyword.Intern(ns, "ProcedureOscLinearDispDiscrete")), // um
            new Guid("d42f3092-ff2d-4046-82d6-4b420f10490b"), new Field<double>      (Keyword.Intern(ns, "VelocityEntered")),                // m/s
            new Guid("f1696d98-f8b5-4d30-8e86-a505847ec857"), new Field<int>         (Keyword.Intern(ns, "StrainOrAngularEntered")),
            new Guid("b9212c81-4474-40ca-8da7-30cb717342b4"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress8")),
            new Guid("8c22e8fc-f354-4562-bb7d-c9e0f7a8fbe1"), new Field<string>      (Keyword.Intern(ns, "AresG2CylinderMaterialUpper")),
            new Guid("f7fbb9ed-1929-44b1-abd2-bc4d5a6edb83"), new Field<Guid>        (Keyword.Intern(ns, "TartProcDetaRepeatVarId")),
            new Guid("24f0da0a-194a-40eb-87a5-d62f2062f2fe"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStress5")),
            new Guid("b354625e-4e63-4090-bac7-b22f1a0980d1"), new Field<double>      (Keyword.Intern(ns, "ProcedureEndTemperatureZ4")),      // C
            new Guid("a0c186c6-1074-408d-8e80-a7fcefc7dc54"), new Field<double>      (Keyword.Intern(ns, "ProcedureAxialForceIncrement")),   // N
            new Guid("0b8e3450-2d91-4a98-9022-4b40678c6bf7"), new Field<bool>        (Keyword.Intern(ns, "ProcedureHarmonic15")),
            new Guid("63fb123e-27ac-4c72-8c2b-af0c040e7033"), new Field<string>      (Keyword.Intern(ns, "TemperatureOption")),
            new Guid("f78bb32f-9e2c-49d6-8a6d-7e0470e3ff66"), new Field<double>      (Keyword.Intern(ns, "ProcedureEquilDisplRate")),
            new Guid("63a0d4a0-1d82-47cb-9708-376ac8886754"), new Field<int>         (Keyword.Intern(ns, "TartProcFlowTermVars")),
            new Guid("c07c8287-fcc1-4d47-9637-afde5ca0ed5f"), new Field<string>      (Keyword.Intern(ns, "ProcedureTempDevice")),
            new Guid("38333c33-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>      (Keyword.Intern(ns, "GapPanelStatus")),
            new Guid("ba0203bd-e7cf-445a-a785-dbbe5d958c58"), new Field<double>      (Keyword.Intern(ns, "ControlDMAAxialForce")),
            new Guid("af50b17f-66cf-4a0f-bb59-84e682da22af"), new Field<double>      (Keyword.Intern(ns, "ProcedureHarmonicStrain16")),       // strain units
            new Guid("51200740-31e3-44de-9329-239f530543c0"), new Field<string>      (Keyword.Intern(ns, "MainEmbeddedKernel")),
            new Guid("5d11bb20-b2ee-41eb-94b3-c3a0e8ba839e"), new Field<string>      (Keyword.Intern(ns, "CodeImageLoader")),
            new Guid("64dfc9d2-b147-4b34-9962-115498016873"), new Field<string>      (Keyword.Intern(ns, "PowerBoard")),
            new Guid("004b3eb8-6929-474d-8f54-3adf43e01c9c"), new Field<string>      (Keyword.Intern(ns, "LinearEncoderBoard")),
            new Guid("d71752ea-abfb-496f-84c6-b489de0f2ab9"), new Field<string>      (Keyword.Intern(ns, "StepperRearPanelBoard")),
            new Guid("571b39b8-9de8-4c50-bbb0-c1c87098b351"), new Field<string>      (Keyword.Intern(ns, "MotorPRTBoard")),
            new Guid("b60bf169-2156-4414-a5e3-177a08354865"), new Field<string>      (Keyword.Intern(ns, "TransducerPRTBoard")),
            new Guid("ecfe76c7-1cea-458a-a41c-a4498eee8b94"), new Field<string>      (Keyword.Intern(ns, "PhaseFireBoard")),
            new Guid("f0a2bb79-6e75-41be-8e17-86c5aaab5185"), new Field<string>      (Keyword.Intern(ns, "EnvironmentalPeltierEHPBoard")),
            new Guid("c8195f49-1bf9-4d15-85a1-79f5e17d73b6"), new Field<string>      (Keyword.Intern(ns, "FCOPRTBoard")),
            new Guid("b4150d2a-9467-4d4e-8d73-a64c466bd31d"), new Field<string>      (Keyword.Intern(ns, "GPIBInterfaceBoard")),
            new Guid("0c6000d3-3a9b-4173-9ee4-fb5cf630fe3c"), new Field<string>      (Keyword.Intern(ns, "ExternalPRTBox0")),
            new Guid("9ef05b9e-0d75-4e72-b4d7-b66d3ef873ad"), new Field<string>      (Keyword.Intern(ns, "ExternalPRTBox1")),
            new Guid("0feafe48-8425-40c0-9af8-d96f8d7b1cb9"), new Field<string>      (Keyword.Intern(ns, "ExternalPRTBox2")),
            new Guid("9d7a2f5a-7e57-42d4-b5a3-c95fc592a545"), new Field<string>      (Keyword.Intern(ns, "ExternalPRTBox3")),
            new Guid("93bf8fb1-f998-4e9e-a4ad-d6d013a6146d"), new Field<string>      (Keyword.Intern(ns, "DMAInterfaceBoard")),
            new Guid("5f937e1d-d261-4a57-ad55-b23bfc8bff8b"), new Field<string>      (Keyword.Intern(ns, "DMAPowerBoard")),
            new Guid("1beab182-0d0a-41e0-94e1-9cc06ea2c6b1"), new Field<string>      (Keyword.Intern(ns, "DMAGasCoolingAccessory")),
            new Guid("c33b470d-2ec6-49c2-bdeb-4ece8f36399a"), new Field<DateTime>    (Keyword.Intern(ns, "MotorCommutationAngleCalibration")),
            new Guid("d5506dfe-0ead-46eb-bb30-4ad36b1d348d"), new Field<DateTime>    (Keyword.Intern(ns, "EncoderImpairmentsCalibration")),
            new Guid("b1f1fa75-8fe5-4a80-8475-f9da2398b53d"), new Field<DateTime>    (Keyword.Intern(ns, "EncoderMappingCalibration")),
            new Guid("f866b37c-1510-4bf9-ac59-07d0339bb9df"), new Field<DateTime>    (Keyword.Intern(ns, "MotorResidualTorqueCalibration")),
            new Guid("c054d0f9-5acb-442d-be08-c1a4cf640042"), new Field<DateTime>    (Keyword.Intern(ns, "TransducerStaticTorqueCalibration")),
            new Guid("e9892b60-997c-4725-8cd6-0a9d5436be67"), new Field<DateTime>    (Keyword.Intern(ns, "TransducerStaticNormalCalibration")),
            new Guid("60738de5-2219-4f2b-99c8-d6f1aadf05a5"), new Field<DateTime>    (Keyword.Intern(ns, "FilterLagCorrectionCalibration")),
            new Guid("e983afaa-ea93-4812-a86e-99bec57afba3"), new Field<DateTime>    (Keyword.Intern(ns, "PhaseAngleCorrectionCalibration")),
            new Guid("4c0428d4-ee8d-41d7-967c-6ae20390026d"), new Field<DateTime>    (Keyword.Intern(ns, "TransducerComplianceScalingCalibration")),
            new Guid("3faf15ad-cad4-4561-9904-7229f02b65b9"), new Field<DateTime>    (Keyword.Intern(ns, "MotorTorque_MotorForceConstantCalibration")),
            new Guid("238faa5b-76ee-40cc-8e73-060e23a58bc1"), new Field<DateTime>    (Keyword.Intern(ns, "ActuatorDeflectionScaleConstantCalibration")),
            new Guid("aa2bfaaf-1f58-49c0-9da1-27a6d2393dba"), new Field<DateTime>    (Keyword.Intern(ns, "MagnetTemperatureScalingFactorCalibration")),
            new Guid("a2b9c33b-8cef-4052-9e9a-fb78117cd59c"), new Field<DateTime>    (Keyword.Intern(ns, "ProgrammableGainAmplifierCalibration")),
            new Guid("99c4a84a-1c27-4fb1-9f66-8d0c08b9507d"), new Field<DateTime>    (Keyword.Intern(ns, "OSPInertiaDampingFactorCalibration")),
            new Guid("9d114708-5a2a-4f05-96c0-9d9ea9cc3582"), new Field<DateTime>    (Keyword.Intern(ns, "OSPForceVersusPositionCorrectionCalibration")),
            new Guid("5424cccd-ed08-4959-8565-806f9ed2c7b9"), new Field<DateTime>    (Keyword.Intern(ns, "OSPPhaseAngleCorrectionCalibration")),
            new Guid("cd5c9f75-ba6f-4ea6-af94-db10aa44aa48"), new Field<DateTime>    (Keyword.Intern(ns, "DMAInertiaPhaseCalibration")),
            new Guid("d2d25045-2a42-4519-a555-67a330624e6b"), new Field<DateTime>    (Keyword.Intern(ns, "DMAPowerAmplifierOffsetCalibration")),
            new Guid("e0d379e7-8145-4baa-9f5a-deee055249d9"), new Field<DateTime>    (Keyword.Intern(ns, "DMAInertiaMassCalibration")),
            new Guid("c81068da-baee-4afa-b342-3377e47c9f18"), new Field<DateTime>    (Keyword.Intern(ns, "DMAShaftMassCalibration")),
            new Guid("c889b4c6-dfa5-41df-a00e-a7aee99d8a21"), new Field<DateTime>    (Keyword.Intern(ns, "DMAForceVersusPositionCorrectionCalibration")),
            new Guid("657068a0-6d29-4478-ad85-d0c272091df5"), new Field<DateTime>    (Keyword.Intern(ns, "DMAEncoderCorrectionCalibration")),
            new Guid("601ce3e7-eff9-4c6f-b8f5-0364939b27a3"), new Field<DateTime>    (Keyword.Intern(ns, "DMAInstallationStabilityVerification")),
            new Guid("8a45315c-d3d5-4686-b6b5-97ecab900a73"), new Field<DateTime>    (Keyword.Intern(ns, "DMATemperatureOffsetCalibration")),
            new Guid("2a715215-8d86-4bbf-8475-1315974f0a3e"), new Field<DateTime>    (Keyword.Intern(ns, "DMAThermocoupleCalibration")),
            new Guid("19a8da09-2469-4b45-a9f2-97b2ab9bd14a"), new Field<DateTime>    (Keyword.Intern(ns, "DMAPowerAmpOffsetCalibration")),
            new Guid("98dbdda6-a770-42de-a229-a605601d28b2"), new Field<DateTime>    (Keyword.Intern(ns, "DMALCDResistanceCalibration")),
            new Guid("40484b9b-2fa4-4c13-a816-90486bba9f2d"), new Field<int>         (Keyword.Intern(ns, "OSS_OSM_MaximumNumberOfIteration")),
            new Guid("6deb3a1b-c990-42c1-99d3-2551ee0e9264"), new Field<double>      (Keyword.Intern(ns, "ConvergenceTolerance")),
            new Guid("31339cd8-ee6d-4579-a350-dd790341f9f8"), new Field<int>         (Keyword.Intern(ns, "TargetDisplacement_SampleIs0MotorIs1")),
            new Guid("46b6e276-1f7e-467d-bce9-80cc58e2c572"), new Field<int>         (Keyword.Intern(ns, "DisablePointRejectionInOSS_OSM")),
            new Guid("78a0c441-5432-4480-b2ba-57d2c18edde5"), new Field<double>      (Keyword.Intern(ns, "SampleThermocoupleMeasured")),
            new Guid("9b228fa4-2d66-4189-8a0d-592b5b0b88e3"), new Field<double>      (Keyword.Intern(ns, "SampleThermocoupleOffset")),
            new Guid("63c5d355-574f-4ea1-8109-cb8e7a5d1c90"), new Field<double>      (Keyword.Intern(ns, "Immersion_AirThermocouple measured")),
            new Guid("e4e81c07-f3fa-408d-9011-9f0573795c50"), new Field<double>      (Keyword.Intern(ns, "Immersion_AirThermocoupleOffset")),
            new Guid("e86422bc-83bf-4fc6-bdc3-714d520a6309"), new Field<double>      (Keyword.Intern(ns, "TransducerFullScale")),
            new Guid("2f1f32be-93ff-4843-93f9-734dee9ac82a"), new Field<string>      (Keyword.Intern(ns, "EnvironmentalSystem"))
         );}




    }
#pragma warning restore // formatting
}
