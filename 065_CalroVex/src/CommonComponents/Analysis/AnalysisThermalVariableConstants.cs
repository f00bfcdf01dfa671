using System;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// This class has a listing of Thermal analysis std variable Ids. Variable Ids should always be searched
	/// for using std query methods, on the front method
	/// </summary>
	public class AnalysisThermalVariableConstants
	{
		// this constructor is prevents the class being instantiated
		protected AnalysisThermalVariableConstants(){}

		/// <summary>
		/// Source zone Id for the results
		/// </summary>
		public static Guid SourceZoneId = new Guid(" 3b6371a3-8ec9-41be-a739-c5842fcad0ab");
		/// <summary>
		/// Reciprocal Absolute Max Temp
		/// </summary>
		public static Guid OneOverPeakMaxTemp = new Guid(" 566111e2-b414-4ca5-a664-534dced628ff");

		/// <summary>
		/// Reciprocal Absolute Onset Temp
		/// </summary>
		public static Guid OneOverOnsetTemp = new Guid(" 31a23747-7066-47bf-8447-a0de9da2e8f9");

		/// <summary>
		/// Reciprocal Absolute Conversion Temp
		/// </summary>
		public static Guid OneOverConversionTemp = new Guid(" ded4bbf9-ff0e-4ba3-b3d3-e4d5521e8cd2");

		/// <summary>
		/// Preexponential Factor
		/// </summary>
		public static Guid PreExpFactor = new Guid(" 78db3ccb-9af3-48fb-986a-bf996581e098");

		/// <summary>
		/// Natural Logarithm of the Preexponential Factor
		/// </summary>
		public static Guid LnPreExpFactor = new Guid(" b29cafdc-b0d8-482e-97f7-beb126f5027c");

		/// <summary>
		/// Common Logarithm of Preexponential Factor
		/// </summary>
		public static Guid LogPreExpFactor = new Guid(" cd0f80fd-fb1d-494f-abd0-c1951141bab1");

		/// <summary>
		/// Half Life
		/// </summary>
		public static Guid HalfLife = new Guid(" cdae0115-cd17-4165-b0dc-11ebf366ad03");

		/// <summary>
		/// Characteristic Rate Kinetics
		/// </summary>
		public static Guid CharacteristicRateKinetics = new Guid(" 002f662f-0a23-489e-9c30-4cf563b33998");

		/// <summary>
		/// Half Life at 60 minutes
		/// </summary>
		public static Guid HalfLife60MinTemp = new Guid(" d73b93e4-ab2d-4cef-96da-42141e514fb4");

		/// <summary>
		/// Maximum Reaction Time
		/// </summary>
		public static Guid ReactionTimeMax = new Guid(" 4cce3aa5-2649-49ba-8248-c1b4cbcb6b0d");

		/// <summary>
		/// Minimum value of conversion
		/// </summary>
		public static Guid ConversionMin = new Guid(" efbb1048-70a4-4ab9-bf89-f712f87a32f5");

		/// <summary>
		/// Maximum value of conversion
		/// </summary>
		public static Guid ConversionMax = new Guid(" fa18b8f9-4786-443e-8cb1-11f93cf0ab1e");

		/// <summary>
		/// Type of conversion range - absolute, FC%, Rate
		/// </summary>
		public static Guid ConvRangeType = new Guid(" 92d3a855-9576-4c31-be1c-a66181063a0f");

		/// <summary>
		/// Minimum Range value
		/// </summary>
		public static Guid ConvRangeMin = new Guid(" 69901121-7cd7-4a11-8529-8b6dcdb805e4");

		/// <summary>
		/// Maximum Range Value
		/// </summary>
		public static Guid ConvRangeMax = new Guid(" 699096fd-57e5-4c09-872e-5422de99d728");

		/// <summary>
		/// Rate Constant
		/// </summary>
		public static Guid RateConstant = new Guid(" 67a7ea54-ba87-449a-83de-31a4110c2fbe");

		/// <summary>
		/// Ln( rate constant )
		/// </summary>
		public static Guid LnRateConstant = new Guid(" fde8c3c7-2014-4853-a0fb-123f244ede2b");

		/// <summary>
		/// Ln(-ln(1 - conversion fraction))
		/// </summary>
		public static Guid LnMFKParameter = new Guid(" 7b076e4a-22a7-49f7-bec6-4a88b2893d8e");

		/// <summary>
		/// Maximum feasible value for Kinetic Model (A prime in the M&F Kinetic Model).
		/// </summary>
		public static Guid MFKAPrime = new Guid(" 9cfd0798-b163-4999-89b6-e3ceec965c4b");

		/// <summary>
		/// Natural log of the Maximum feasible value for Kinetic Model (Ln(A prime in the M&F Kinetic Model)).
		/// </summary>
		public static Guid LnMFKAPrime = new Guid(" 269cd353-4098-4e5d-8c9d-41e8a0680704");

		/// <summary>
		/// Lower Temperature limit for Kinetics
		/// </summary>
		public static Guid KineticsTempLower = new Guid(" e68d8287-1201-4bc6-a44d-9eb6976d67c3");

		/// <summary>
		/// Upper Temperature limit for Kinetics
		/// </summary>
		public static Guid KineticsTempUpper = new Guid(" 415bdcb6-93b9-42cc-9091-cb5a3b6abcbd");

		/// <summary>
		/// Reference Conversion
		/// </summary>
		public static Guid ReferenceConversion = new Guid(" c6dea2b5-0884-4d9d-a60a-8d7e5f59ed1b");

		/// <summary>
		/// Conversion
		/// </summary>
		public static Guid ReactionConversion = new Guid(" b3683e9c-790f-4052-9587-9f2c932ed320");

		/// <summary>
		/// Unreacted
		/// </summary>
		public static Guid ReactionUnreacted = new Guid(" 554fc0b5-f4d5-415e-a2fb-8983d67c2982");

		/// <summary>
		/// Reaction Rate
		/// </summary>
		public static Guid ReactionRate = new Guid(" 3f454814-d0d7-41fe-8233-61a92b4c9dc7");

		/// <summary>
		/// Reaction Order
		/// </summary>
		public static Guid ReactionOrder = new Guid(" eeacd4d5-5c62-4c95-bd74-57285476ce73");

		/// <summary>
		/// Reaction Time
		/// </summary>
		public static Guid ReactionTime = new Guid(" 8bc8e043-1a51-419d-9a32-89c28b146147");

		/// <summary>
		/// Conversion Time
		/// </summary>
		public static Guid ConversionTime = new Guid(" 64d4b53a-18b9-4d5b-8c43-2f3b1accd3ca");

		/// <summary>
		/// Conversion Temperature
		/// </summary>
		public static Guid ConversionTemperature = new Guid(" 0a6071e7-c25c-41b2-acbb-e4687bb76e6c");

		/// <summary>
		/// Conversion Heating Rate
		/// </summary>
		public static Guid ConversionHeatingRate = new Guid(" 2515004c-24af-464c-9251-4f6f863102c4");

		/// <summary>
		/// Onset or Endset
		/// </summary>
		public static Guid ConversionLimitType = new Guid(" a3fdda68-38e0-4fac-b6dd-f563bd8d22e3");

		/// <summary>
		/// TGA Conversion Limit Type
		/// </summary>
		public static Guid ConversionTGALimitType = new Guid(" E08D79C5-F299-4990-A4C0-8448FE611521");

		/// <summary>
		/// Reaction Enthalpy
		/// </summary>
		public static Guid ReactionEnthalpy = new Guid(" 19aef670-6af7-4bd0-b8c8-68327165eaa2");

		/// <summary>
		/// Reaction Final
		/// </summary>
		public static Guid ReactionFinal = new Guid(" 57fd3944-9f14-4aea-98e6-c8915219b9c1");

		/// <summary>
		/// Reaction Initial
		/// </summary>
		public static Guid ReactionInitial = new Guid(" 6c6d04ca-0001-481f-8483-80ea7e2610f8");

		/// <summary>
		/// Onset or Endset
		/// </summary>
		public static Guid EnthalpyLimitType = new Guid(" fa6737a1-6a14-4ea0-b8d1-5da541866a6c");

		/// <summary>
		/// Fractional Crystallinity
		/// </summary>
		public static Guid FractionalCrystallinity = new Guid(" ea900cd0-b37a-48dd-9f29-58830ef14937" );

		/// <summary>
		/// Crystallinity
		/// </summary>
		public static Guid Crystallinity = new Guid(" 542385f1-1421-48c4-bbcd-12122f0a352c");

		/// <summary>
		/// Crystallinity Maximum
		/// </summary>
		public static Guid CrystallinityMaximum = new Guid(" 575f81ae-6035-4a50-aeb3-b982fdb8cbfa" );

		/// <summary>
		/// Crystallinity Minimum
		/// </summary>
		public static Guid CrystallinityMinimum = new Guid(" 61bd06fd-ed9a-4fbf-aef8-2830425c55cd" );

		/// <summary>
		/// Crystallization Enthalpy
		/// </summary>
		public static Guid CrystallizationEnthalpy = new Guid(" 5afdae6b-5d32-426e-a4be-3a97602d3b69");

		/// <summary>
		/// Crystallization Calculation mode
		/// </summary>
		public static Guid CrystallizationCalcMode = new Guid(" 1c572ef1-fc08-4998-8a1f-46718dbe54c9");

		/// <summary>
		/// ConversionStep zone type
		/// </summary>
		public static Guid ConversionStepType = new Guid(" 2e8a2926-96ce-4908-88eb-26c469473f08");

		/// <summary>
		/// The temperature used in the IsoConversions calculation
		/// </summary>
		public static Guid IsoThermTemperature = new Guid(" 9c17be90-fecb-4056-a302-ffb6562b7d6a");

		/// <summary>
		/// Kinetics Temperature Type
		/// </summary>
		public static Guid KineticsTempType = new Guid(" 64a387db-d267-47a2-82b7-2d245746ca5c");

		/// <summary>
		/// Temperature Lag
		/// </summary>
		public static Guid TemperatureLag = new Guid(" ce741a89-6be9-4751-b3e7-44bef80626d2");

		/// <summary>
		/// Reference rate for linear temperature lag
		/// </summary>
		public static Guid TempLagRefRate = new Guid(" 1457fe3f-0cbf-4bf1-8306-9910aacde8c0");

		/// <summary>
		/// slope for linear temperature lag 
		/// </summary>
		public static Guid TempLagSlope = new Guid(" 66e9486c-8729-4493-a92b-45e65ffa6650");

		/// <summary>
		/// offset for linear temperature lag
		/// </summary>
		public static Guid TempLagOffset = new Guid(" 6d806fc5-80e4-4bb8-a594-2418e71d6fc8");

		/// <summary>
		/// ThermalResistance
		/// </summary>
		public static Guid ThermalResistance = new Guid(" d33e4019-d270-4c88-9264-8bc6f712b57b");

		#region Purity Variables
		/// <summary>
		/// Purity_MW
		/// </summary>
		public static Guid Purity_MW = new Guid(" A902999D-AC8C-4DC4-B1EA-E0CADD0D39A5");
		/// <summary>
		/// Purity_DeltaH
		/// </summary>
		public static Guid Purity_DeltaH = new Guid(" 3DA83BB4-D3B4-49DB-A8BA-5D0FF9F18D5F");
		/// <summary>
		/// Purity_TM
		/// </summary>
		public static Guid Purity_TM = new Guid(" 36A35426-0089-4D53-98E6-93DA65CBFF05" );
		/// <summary>
		/// Purity_TM - Calc
		/// </summary>
		public static Guid Purity_TMCalc = new Guid(" FF7E480E-6A31-45E9-B11B-5CCBEFDB9679");
		/// <summary>
		/// Purity_TM - Pure
		/// </summary>
		public static Guid Purity_TMPure = new Guid(" 303DAC72-51D1-41AD-8D3A-EB552D309B9F");
		/// <summary>
		/// Purity_NumAreas Count
		/// </summary>
		public static Guid Purity_NumAreas = new Guid(" 35DD0094-94D9-4C70-95B3-72D95F2DA42C");
		/// <summary>
		/// Purity_PeakHt - Start
		/// </summary>
		public static Guid Purity_PeakHtStart = new Guid(" 02325524-19ED-4D9F-8D3F-8F59B0CEA175");
		/// <summary>
		/// Purity_PeakHt - End
		/// </summary>
		public static Guid Purity_PeakHtEnd = new Guid(" E4592041-E17A-4D04-A8BE-736F29E85A2F");
		/// <summary>
		/// Purity_MinPartial - Fraction
		/// </summary>
		public static Guid Purity_MinPeakFrac = new Guid(" 50A3733A-38E4-408E-AD40-51C52CABA22E");
		/// <summary>
		/// Purity_MaxPartial - Fraction
		/// </summary>
		public static Guid Purity_MaxPeakFrac = new Guid(" 5CF635C0-EA2E-4F5F-93C9-513F39FC20F8");
		/// <summary>
		/// Purity_Constrain - Correlation
		/// </summary>
		public static Guid Purity_ContrainCorr = new Guid(" 2B9C563F-EDEE-43E0-990B-224103B1F0EB");
		/// <summary>
		/// Purity_Min - Area Correction
		/// </summary>
		public static Guid Purity_MinAreaCorr = new Guid(" 35753898-D86B-49BD-84F9-224CA363764A");
		/// <summary>
		/// Purity_Max - Area Correction
		/// </summary>
		public static Guid Purity_MaxAreaCorr = new Guid(" 13478E24-47A2-4439-992A-C54FFF1D1E60");
		/// <summary>
		/// Purity_Method - Type - either Calculate TM or Calculate pure Tm
		/// </summary>
		public static Guid Purity_MethodType = new Guid(" BDF57670-C16F-4B45-8B7F-E07DF6BE5056");
		/// <summary>
		/// Purity_Use Delta H
		/// </summary>
		public static Guid Purity_UseDeltaH = new Guid(" E60E04B6-DD8F-41C2-8A8A-2397B4DC7B7F");
		/// <summary>
		/// Purity_Use TMelt
		/// </summary>
		public static Guid Purity_UseTMelt = new Guid(" 17DB811A-82EB-4CB6-AE05-8300E88CFEE2");
		/// <summary>
		/// Purity_Reciprocal Area Fraction
		/// </summary>
		public static Guid ReciprocalAreaFraction = new Guid(" FC6AF929-AB35-47BF-ABA0-FD82C2F7F0D1");
		/// <summary>
		/// Purity_Reciprocal ARea Fraction - uncorrected
		/// </summary>
		public static Guid ReciprocalAreaFractionUncorr = new Guid(" 533F9410-5B3A-40E6-8AEE-29EF53E67E4D");
		/// <summary>
		/// Percentage purity
		/// </summary>
		public static Guid Purity_Percent = new Guid(" 25A6C836-C531-4E7E-9F61-1B2A0451FCB9");
		/// <summary>
		/// Purity_Molar Impurity
		/// </summary>
		public static Guid Purity_MolarImpurity = new Guid(" 8934763D-CB5B-488A-BE7C-01A881EA784C");
		/// <summary>
		/// Purity_Area Correction
		/// </summary>
		public static Guid Purity_AreaCorr = new Guid(" 40A01AA2-474D-491B-A5DE-7A8AD349516C");
		/// <summary>
		/// Purity_TM Depression
		/// </summary>
		public static Guid Purity_TMeltDepression = new Guid( " 5D78B832-E0A2-40FD-BA27-FC03D1DB8FD0" );
		#endregion // Purity Variables

		#region BrownDeck_Kinetics_Variables
		/// <summary>
		/// BrownDeck Kinetics number of intervals
		/// </summary>
		public static Guid BDKin_NumIntervals = new Guid(" D8951644-4AC3-4669-A002-8E1F1120246B");
		/// <summary>
		/// BrownDeck Kinetics Mode - either fixed, or allow to vary
		/// </summary>
		public static Guid BDKin_RxnMode = new Guid(" A3B8CF68-F04B-4B8B-B3A4-E74B9D49C615");
		/// <summary>
		/// BrownDeck Kinetics Mode - fixed reaction order
		/// </summary>
		public static Guid BDKin_RxnOrderFixed = new Guid(" FAC8E6B8-EFFC-4F8A-9A43-F19613C16A6F");
		#endregion // BrownDeck_Kinetics_Variables

		#region AstmKinetics
		/// <summary>
		/// Thermal resistance value from the creation UI
		/// </summary>
		public static Guid ASTMKin_ThermalRes = new Guid(" 526F4855-486B-44B0-BC18-E9717E6E51BA");
		/// <summary>
		/// Create Circuit Method, actually used for ASTM
		/// </summary>
		public static Guid ASTMKin_CalcMethod = new Guid(  " E8F2636E-53E7-4B7F-B9FA-A8C7364EEF8A");
		/// <summary>
		/// Create Kinetics Temperature Type - either Glass Transition or Reaction
		/// </summary>
		public static Guid ASTMKin_KineticsTempType = new Guid(" 45ACF0F6-8638-4ABD-8EA1-36D81CCDE033");
		#endregion // AstmKinetics

		#region IsoConversions
		/// <summary>
		/// These ids carry braces inside the string while the rest of the catalogue does not; Guid
		/// parsing accepts both forms, so the stored value is the same either way and only the
		/// textual style differs.
		/// </summary>
		public static Guid IsoArr_K = new Guid(" {5A992996-3BA5-4F12-BF8C-AEC74D65EDC1}");
		public static Guid IsoArr_M = new Guid(" {DE8FFFFA-1AAF-4621-B550-C4CA5169A696}");
		public static Guid IsoArr_N = new Guid(" {EF3784E5-82B1-4653-B727-E7FA5AD3FFEB}");
		public static Guid IsoArr_Model = new Guid(" {7AE36244-484F-42E6-AD85-B0ABBC2FE6C9}");
		public static Guid IsoArr_EqnIndex = new Guid(" {467A0A74-99C8-4969-A6C8-4437A5875CA3}");
		public static Guid IsoArr_Adjust = new Guid(" {4801B4E1-E4A5-46A8-A6ED-17F48B009FE2}");

		/// <summary>
		/// Avrami fit parameters share the IsoConversions region; each id must stay distinct from
		/// every other field here, since a duplicate would make two results indistinguishable when
		/// looked up by id.
		/// </summary>
		public static Guid Avrami_K = new Guid(" 09DE89E1-8071-4A8F-AACB-0BEAB7F88C9F");
		public static Guid Avrami_K_min = new Guid(" FC8B7C3F-74A1-48D3-A426-09886F58E1AD");
		public static Guid Avrami_N = new Guid(" FB4E1F3A-1AED-4B8A-B76E-7EFAA20DC92D");

		/// <summary>
		/// Kamal model constants, one id per fitted coefficient; adding a coefficient means adding
		/// a new id, never reusing one.
		/// </summary>
		public static Guid Kamal_K1 = new Guid(" CFD1F96D-6018-4B1E-946F-5AD8C7CFF45C");
		public static Guid Kamal_K2 = new Guid(" DFA58A7E-4651-42BA-B94B-449944283F2C");
		public static Guid Kamal_N = new Guid(" EC26AC9E-2636-4476-AD53-65F6E87FA84D");
		public static Guid Kamal_M = new Guid(" 32C21D9F-8216-4929-A53B-51C1AB4222C8");

		/// <summary>
		/// Malkin model constants, grouped with the other isoconversion fits.
		/// </summary>
		public static Guid Malkin_C0 = new Guid(" 016A34F9-EAE4-4D95-A5DC-9121F5969F5A");
		public static Guid Malkin_C1 = new Guid(" AE39BC92-2181-47DF-AF59-FED15BDB9AB2");
		#endregion // IsoConversions

		#region IsoKinetics
		/// <summary>
		/// IsoKinetics ids mirror the IsoArr set name for name but are separate values, so a result
		/// stored under one family is never found by a query on the other.
		/// </summary>
		public static Guid IsoKin_K = new Guid(" B574C03C-0296-46BA-B545-37A0796B5149");
		public static Guid IsoKin_M = new Guid(" 24CF9488-0716-4FC0-9B5A-8BABA3D656DD");
		public static Guid IsoKin_N = new Guid(" EE09E218-054F-41B7-8CA0-AFECDF3E890C");
		public static Guid IsoKin_Model = new Guid(" D55EABEF-D164-4894-88E4-3F19B5BF0D85");
		public static Guid IsoKin_EqnIndex = new Guid(" 4C637E52-C6CF-4FB9-9E32-FCFB7B89ADA9");
		public static Guid IsoKin_Adjust = new Guid(" 9D0B1E78-C7D8-4D62-8558-7A329F5A0F30");

		/// <summary>
		/// Kept in the IsoKinetics region alongside the model parameters it is computed with.
		/// </summary>
		public static Guid NegOneOverIsoTempR = new Guid(" 618883F4-9ED1-4163-A52F-4931F97229D0");
		#endregion // IsoKinetics

		#region ArrheniusKinetics
		/// <summary>
		/// Separate from PreExpFactor above; the two ids are not interchangeable even though the
		/// names are close.
		/// </summary>
		public static Guid ArrheniusPreExpFactor = new Guid(" 9549CB94-9B42-4BDB-A139-C45BE94C26BA" );

		// LnK is a create circuit variable - value is in percent - values range 0% - 99%
		public static Guid ArrheniusLnK = new Guid(" 94012186-ee58-4b4b-8cf1-65825e35c53c");

		// index of the selected reaction model -
		// 0 - power law
		// 1 - 1st order
		// 2 - 2nd order
		// 3 - nth order
		public static Guid ArrheniusReactionModel = new Guid(" 893dd828-8fcb-45ab-ae33-0b1dc8d6833f");

		/// <summary>
		/// A second LnK id, distinct from ArrheniusLnK, which the comment above describes as a
		/// percentage in 0% to 99%; do not assume this one shares that range.
		/// </summary>
		public static Guid ArrheniusLnK1 = new Guid(" 5856a30f-8ad2-488c-8484-a97ac8b3d52f");
		/// <summary>
		/// Grouped with the Arrhenius ids; the fields are public static and not readonly, so any
		/// code could reassign them, and every lookup relies on them never changing at run time.
		/// </summary>
		public static Guid LogHeatingRate = new Guid(" fdd29872-c7d3-499d-8fdb-4fe8d6499f8a" );
		#endregion // Arrhenius Kinetics
	}
}
