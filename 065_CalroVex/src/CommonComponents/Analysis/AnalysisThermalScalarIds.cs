/*
 * Holds a fixed table of Guid keys, one public static field per named thermal-analysis scalar,
 * grouped under comment headings. Each key is built by the Guid(string) constructor when the type
 * is first used, so a string that failed to parse would surface as a TypeInitializationException
 * on the first access to any field of the class. No field reads another, so the order of
 * declarations has no effect on any value. Guid compares by value, so a key matches the same way
 * whether its source text used upper- or lowercase hex, braces or no braces.
 */
using System;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// All members are static, so an instance would carry no state of its own.
    /// </summary>
    public class AnalysisThermalScalarIds
    {
        /// <summary>
        /// Being protected, this blocks creating instances from outside the class hierarchy while
        /// still letting a derived class be constructed; the static keys are also reachable through
        /// a derived class's name.
        /// </summary>
        protected AnalysisThermalScalarIds()
        {
        }

        #region Scalar IDs

        /// <summary>
        /// Each string starts with a space; the Guid(string) parser trims surrounding whitespace
        /// before reading the digits, so the space does not change the resulting value.
        /// </summary>
        public static Guid ActivationEnergy = new Guid(" 9B5ECDB9-309E-49A0-9067-D03D2179C6DB");
        public static Guid PreExpFactor = new Guid(" 78DB3CCB-9AF3-48FB-986A-BF996581E098");
        /// <summary>
        /// PreExpFactor, LnPreExpFactor and LogPreExpFactor each get their own key, and nothing in
        /// this class links the three values to one another.
        /// </summary>
        public static Guid LnPreExpFactor = new Guid(" B29CAFDC-B0D8-482E-97F7-BEB126F5027C");
        public static Guid LogPreExpFactor = new Guid(" CD0F80FD-FB1D-494F-ABD0-C1951141BAB1");
        public static Guid HalfLife = new Guid(" CDAE0115-CD17-4165-B0DC-11EBF366AD03");
        public static Guid CharacteristicRateKinetics = new Guid(" 002F662F-0A23-489E-9C30-4CF563B33998");
        public static Guid HalfLife60MinTemp = new Guid(" D73B93E4-AB2D-4CEF-96DA-42141E514FB4");
        public static Guid ReactionTimeMax = new Guid(" 4CCE3AA5-2649-49BA-8248-C1B4CBCB6B0D");

        // Conversion limits.

        public static Guid ConversionMin = new Guid(" EFBB1048-70A4-4AB9-BF89-F712F87A32F5");
        public static Guid ConversionMax = new Guid(" FA18B8F9-4786-443E-8CB1-11F93CF0AB1E");

        // Conversion Range

        public static Guid ConvRangeType = new Guid(" 92D3A855-9576-4C31-BE1C-A66181063A0F");
        /// <summary>
        /// ConvRangeMin and ConvRangeMax are different keys from ConversionMin and ConversionMax
        /// above, so a value stored under one pair is not found under the other.
        /// </summary>
        public static Guid ConvRangeMin = new Guid(" 69901121-7CD7-4A11-8529-8B6DCDB805E4");
        public static Guid ConvRangeMax = new Guid(" 699096FD-57E5-4C09-872E-5422DE99D728");

        // Rate constant

        public static Guid RateConstant = new Guid(" 67A7EA54-BA87-449A-83DE-31A4110C2FBE");
        /// <summary>
        /// RateConstant and LnRateConstant are separate keys; neither is derived from the other
        /// here.
        /// </summary>
        public static Guid LnRateConstant = new Guid(" FDE8C3C7-2014-4853-A0FB-123F244EDE2B");

        // Kinetics temperature range.

        public static Guid KineticsTempLower = new Guid(" E68D8287-1201-4BC6-A44D-9EB6976D67C3");
        /// <summary>
        /// The lower and upper bounds are two independent keys; nothing in this class keeps them in
        /// order.
        /// </summary>
        public static Guid KineticsTempUpper = new Guid(" 415BDCB6-93B9-42CC-9091-CB5A3B6ABCBD");

        // Reaction point results.

        public static Guid ReferenceConversion = new Guid(" C6DEA2B5-0884-4D9D-A60A-8D7E5F59ED1B");
        public static Guid ReactionConversion = new Guid(" B3683E9C-790F-4052-9587-9F2C932ED320");
        public static Guid ReactionUnreacted = new Guid(" 554FC0B5-F4D5-415E-A2FB-8983D67C2982");
        public static Guid ReactionRate = new Guid(" 3F454814-D0D7-41FE-8233-61A92B4C9DC7");
        public static Guid ReactionOrder = new Guid(" EEACD4D5-5C62-4C95-BD74-57285476CE73");
        public static Guid ConversionTime = new Guid(" 64D4B53A-18B9-4D5B-8C43-2F3B1ACCD3CA");
        public static Guid ConversionTemperature = new Guid(" 0A6071E7-C25C-41B2-ACBB-E4687BB76E6C");
        public static Guid ConversionHeatingRate = new Guid(" 2515004C-24AF-464C-9251-4F6F863102C4");

        // Limiting value type for USP Conversion Analysis.

        public static Guid ConversionLimitType = new Guid(" A3FDDA68-38E0-4FAC-B6DD-F563BD8D22E3");
        /// <summary>
        /// ConversionTGALimitType has its own key, separate from ConversionLimitType on the
        /// previous line.
        /// </summary>
        public static Guid ConversionTGALimitType = new Guid(" E08D79C5-F299-4990-A4C0-8448FE611521");

        // Enthalpy results.

        public static Guid ReactionEnthalpy = new Guid(" 19AEF670-6AF7-4BD0-B8C8-68327165EAA2");
        public static Guid ReactionFinal = new Guid(" 57FD3944-9F14-4AEA-98E6-C8915219B9C1");
        public static Guid ReactionInitial = new Guid(" 6C6D04CA-0001-481F-8483-80EA7E2610F8");

        // Limiting value type for USP enthalpy Analysis.

        public static Guid EnthalpyLimitType = new Guid(" FA6737A1-6A14-4EA0-B8D1-5DA541866A6C");

        // Crystallization results.

        public static Guid FractionalCrystallinity = new Guid(" EA900CD0-B37A-48DD-9F29-58830EF14937");
        public static Guid Crystallinity = new Guid(" 542385F1-1421-48C4-BBCD-12122F0A352C");
        public static Guid CrystallinityMaximum = new Guid(" 575F81AE-6035-4A50-AEB3-B982FDB8CBFA");
        public static Guid CrystallinityMinimum = new Guid(" 61BD06FD-ED9A-4FBF-AEF8-2830425C55CD");
        public static Guid CrystallizationEnthalpy = new Guid(" 5AFDAE6B-5D32-426E-A4BE-3A97602D3B69");
        public static Guid CrystallizationCalcMode = new Guid(" 1C572EF1-FC08-4998-8A1F-46718DBE54C9");


        // Conversion step type.

        public static Guid ConversionStepType = new Guid(" 2E8A2926-96CE-4908-88EB-26C469473F08");

        // Other temperature.

        public static Guid IsoThermTemperature = new Guid(" 9C17BE90-FECB-4056-A302-FFB6562B7D6A");

        // Kinetics temperature type.

        public static Guid KineticsTempType = new Guid(" 64A387DB-D267-47A2-82B7-2D245746CA5C");

        // Temperature lag.

        public static Guid TempLagRefRate = new Guid(" 1457FE3F-0CBF-4BF1-8306-9910AACDE8C0");
        public static Guid TempLagSlope = new Guid(" 66E9486C-8729-4493-A92B-45E65FFA6650");
        public static Guid TempLagOffset = new Guid(" 6D806FC5-80E4-4BB8-A594-2418E71D6FC8");
        /// <summary>
        /// This is a separate key from ASTMKin_ThermalRes in the ASTM 698 group, so the two values
        /// are stored and looked up independently.
        /// </summary>
        public static Guid ThermalResistance = new Guid(" D33E4019-D270-4C88-9264-8BC6F712B57B");

        // Purity parameters.

        public static Guid Purity_MW = new Guid(" A902999D-AC8C-4DC4-B1EA-E0CADD0D39A5");
        public static Guid Purity_DeltaH = new Guid(" 3DA83BB4-D3B4-49DB-A8BA-5D0FF9F18D5F");
        /// <summary>
        /// Purity_DeltaH and Purity_DeltaHCalc are distinct keys, as are Purity_TM, Purity_TMCalc
        /// and Purity_TMPure below, so the plain and Calc variants never overwrite each other.
        /// </summary>
        public static Guid Purity_DeltaHCalc = new Guid(" BBC5B47B-84E6-4343-826A-15B1DE78CB07");
        public static Guid Purity_TM = new Guid(" 36A35426-0089-4D53-98E6-93DA65CBFF05");
        public static Guid Purity_TMCalc = new Guid(" FF7E480E-6A31-45E9-B11B-5CCBEFDB9679");
        public static Guid Purity_TMPure = new Guid(" 303DAC72-51D1-41AD-8D3A-EB552D309B9F");
        public static Guid Purity_NumAreas = new Guid(" 35DD0094-94D9-4C70-95B3-72D95F2DA42C");
        public static Guid Purity_PeakHtStart = new Guid(" 02325524-19ED-4D9F-8D3F-8F59B0CEA175");
        public static Guid Purity_PeakHtEnd = new Guid(" E4592041-E17A-4D04-A8BE-736F29E85A2F");
        public static Guid Purity_MinPeakFrac = new Guid(" 50A3733A-38E4-408E-AD40-51C52CABA22E");
        public static Guid Purity_MaxPeakFrac = new Guid(" 5CF635C0-EA2E-4F5F-93C9-513F39FC20F8");
        public static Guid Purity_ContrainCorr = new Guid(" 2B9C563F-EDEE-43E0-990B-224103B1F0EB");
        public static Guid Purity_MinAreaCorr = new Guid(" 35753898-D86B-49BD-84F9-224CA363764A");
        public static Guid Purity_MaxAreaCorr = new Guid(" 13478E24-47A2-4439-992A-C54FFF1D1E60");
        public static Guid Purity_MethodType = new Guid(" BDF57670-C16F-4B45-8B7F-E07DF6BE5056");
        public static Guid Purity_UseDeltaH = new Guid(" E60E04B6-DD8F-41C2-8A8A-2397B4DC7B7F");
        public static Guid Purity_UseTMelt = new Guid(" 17DB811A-82EB-4CB6-AE05-8300E88CFEE2");

        /// <summary>
        /// Purity_Percent through Purity_TMeltDepression continue the purity group without a
        /// heading of their own.
        /// </summary>
        public static Guid Purity_Percent = new Guid(" 25A6C836-C531-4E7E-9F61-1B2A0451FCB9");
        public static Guid Purity_MolarImpurity = new Guid(" 8934763D-CB5B-488A-BE7C-01A881EA784C");
        public static Guid Purity_AreaCorr = new Guid(" 40A01AA2-474D-491B-A5DE-7A8AD349516C");
        public static Guid Purity_TMeltDepression = new Guid(" 5D78B832-E0A2-40FD-BA27-FC03D1DB8FD0");

        // Brown Duswalt Kinetics

        public static Guid BDKin_ConvMin = new Guid(" 9E896954-5154-4888-B64D-41EF6CB155F6");
        public static Guid BDKin_ConvMax = new Guid(" 0AFA974C-6AAB-41F9-94A6-65BA99947234");
        public static Guid BDKin_NumIntervals = new Guid(" D8951644-4AC3-4669-A002-8E1F1120246B");
        /// <summary>
        /// BDKin_RxnMode and BDKin_RxnOrderFixed use the brace-wrapped form, which the Guid(string)
        /// constructor accepts just like the bare hyphenated form used by the other BDKin_ keys.
        /// </summary>
        public static Guid BDKin_RxnMode = new Guid(" {A3B8CF68-F04B-4B8B-B3A4-E74B9D49C615}");
        public static Guid BDKin_RxnOrderFixed = new Guid(" {FAC8E6B8-EFFC-4F8A-9A43-F19613C16A6F}");

        // ASTM 698 Kinetics

        public static Guid ASTMKin_ThermalRes = new Guid(" 526F4855-486B-44B0-BC18-E9717E6E51BA");
        public static Guid ASTMKin_CalcMethod = new Guid(" E8F2636E-53E7-4B7F-B9FA-A8C7364EEF8A");
        /// <summary>
        /// This is a different key from KineticsTempType in the kinetics temperature type group, so
        /// the ASTM setting is kept apart from the general one.
        /// </summary>
        public static Guid ASTMKin_KineticsTempType = new Guid(" 45ACF0F6-8638-4ABD-8EA1-36D81CCDE033");

        // Iso Eq Arr.

        public static Guid IsoArr_K = new Guid(" {5A992996-3BA5-4F12-BF8C-AEC74D65EDC1}");
        /// <summary>
        /// Every IsoArr_ key is written in brace-wrapped form; this has no effect on the parsed
        /// value.
        /// </summary>
        public static Guid IsoArr_M = new Guid(" {DE8FFFFA-1AAF-4621-B550-C4CA5169A696}");
        public static Guid IsoArr_N = new Guid(" {EF3784E5-82B1-4653-B727-E7FA5AD3FFEB}");
        public static Guid IsoArr_Ea = new Guid(" {2BE6F5BD-43E3-43A6-98D8-A356A5BE1D9E}");
        public static Guid IsoArr_Model = new Guid(" {7AE36244-484F-42E6-AD85-B0ABBC2FE6C9}");
        public static Guid IsoArr_EqnIndex = new Guid(" {467A0A74-99C8-4969-A6C8-4437A5875CA3}");
        public static Guid IsoArr_Adjust = new Guid(" {4801B4E1-E4A5-46A8-A6ED-17F48B009FE2}");

        // Avrami
        public static Guid Avrami_K = new Guid(" 09DE89E1-8071-4A8F-AACB-0BEAB7F88C9F");
        /// <summary>
        /// Avrami_K_min is brace-wrapped while its neighbours are not; both forms parse to a Guid
        /// in the same way.
        /// </summary>
        public static Guid Avrami_K_min = new Guid(" {FC8B7C3F-74A1-48D3-A426-09886F58E1AD}");
        public static Guid Avrami_N = new Guid(" FB4E1F3A-1AED-4B8A-B76E-7EFAA20DC92D");


        // Kamal
        public static Guid Kamal_K1 = new Guid(" CFD1F96D-6018-4B1E-946F-5AD8C7CFF45C");
        public static Guid Kamal_K2 = new Guid(" DFA58A7E-4651-42BA-B94B-449944283F2C");
        public static Guid Kamal_N = new Guid(" EC26AC9E-2636-4476-AD53-65F6E87FA84D");
        public static Guid Kamal_M = new Guid(" 32C21D9F-8216-4929-A53B-51C1AB4222C8");

        // Malkin
        public static Guid Malkin_C0 = new Guid(" 016A34F9-EAE4-4D95-A5DC-9121F5969F5A");
        public static Guid Malkin_C1 = new Guid(" AE39BC92-2181-47DF-AF59-FED15BDB9AB2");

        /// <summary>
        /// The IsoKin_ keys repeat the IsoArr_ suffixes except Ea, and each has a different Guid
        /// value, so the two groups never share a key.
        /// </summary>
        public static Guid IsoKin_K = new Guid(" B574C03C-0296-46BA-B545-37A0796B5149");
        public static Guid IsoKin_M = new Guid(" 24CF9488-0716-4FC0-9B5A-8BABA3D656DD");
        public static Guid IsoKin_N = new Guid(" EE09E218-054F-41B7-8CA0-AFECDF3E890C");
        public static Guid IsoKin_Model = new Guid(" D55EABEF-D164-4894-88E4-3F19B5BF0D85");
        public static Guid IsoKin_EqnIndex = new Guid(" 4C637E52-C6CF-4FB9-9E32-FCFB7B89ADA9");
        public static Guid IsoKin_Adjust = new Guid(" 9D0B1E78-C7D8-4D62-8558-7A329F5A0F30");


        // Others.

        public static Guid NegOneOverIsoTempR = new Guid(" 618883F4-9ED1-4163-A52F-4931F97229D0");
        /// <summary>
        /// The lowercase hex in this group parses to the same kind of value as uppercase, because
        /// Guid hex parsing ignores letter case.
        /// </summary>
        public static Guid ArrheniusLnK = new Guid(" 94012186-ee58-4b4b-8cf1-65825e35c53c");
        public static Guid ArrheniusReactionModel = new Guid(" 893dd828-8fcb-45ab-ae33-0b1dc8d6833f");
        public static Guid ArrheniusLnK1 = new Guid(" 5856a30f-8ad2-488c-8484-a97ac8b3d52f");


        // TGA conversion levels
        public static Guid TGAConversionLevel1 = new Guid(" 5fc8be5a-1f69-411f-ae29-8213aa5e588a");
        /// <summary>
        /// TGAConversionLevels sits between Level1 and Level2; since no field depends on another,
        /// its position only affects reading order.
        /// </summary>
        public static Guid TGAConversionLevels = new Guid(" ff46539e-eef4-45dd-9dc1-5526596923f8");
        public static Guid TGAConversionLevel2 = new Guid(" f63070bd-69f6-44d9-a2b9-e514a4923114");
        public static Guid TGAConversionLevel3 = new Guid(" 45745f54-4802-4f50-93ad-5c7d98ec5dcd");
        public static Guid TGAConversionLevel4 = new Guid(" 461cf9cd-a708-4ea1-b366-5bad9a6d2e0d");
        public static Guid TGAConversionLevel5 = new Guid(" 67136c82-0ed6-435e-9205-878d89619220");

        #endregion
    }
}
