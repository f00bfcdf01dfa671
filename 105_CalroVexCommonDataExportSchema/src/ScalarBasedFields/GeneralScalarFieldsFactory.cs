/*
 * Merges a fixed catalogue of general scalar fields into a caller's map from scalar Guid to
 * IField, then rejects the merged map if any field name belongs to more than one id. The public
 * method parses each hard-coded Guid, builds a Field<T> keyed by a Keyword interned under the
 * caller's namespace, passes all pairs to Associate on the caller's map, and hands the result to
 * the private checker. The checker groups ids by keyword name, then counts the names that have two
 * or more ids while writing them into a message. A nonzero count throws ArgumentException;
 * otherwise the merged map is returned.
 */
using System;
using System.Linq;
using System.Text;
using Immutable2;

namespace CalroVex.Common.DataExportSchema.ScalarBasedFields {
	/// <summary>
	/// Has no fields and keeps nothing between calls, so every call repeats all Guid parsing and
	/// field construction. The checker is private and is reached only through the public method, so
	/// the general fields can't be merged without the name check running over the whole merged map,
	/// the caller's entries included.
	/// </summary>
	public static class GeneralScalarFieldsFactory {
		/// <summary>
		/// namespaceToUse goes to every Keyword.Intern call below, so all general fields share that
		/// one namespace, while the scalar Guids stay the same whatever namespace is passed. The
		/// Associate call is evaluated before the checker runs, so the check sees the caller's
		/// entries and the general ones together. If the check fails, the ArgumentException
		/// propagates and no map is returned, because nothing here catches it.
		/// </summary>
		public static IImmutableDictionary<Guid, IField> AddGeneralScalarFieldsAndValidateForUniqueness(IImmutableDictionary<Guid, IField> existingFieldIdByScalarIds,
				string namespaceToUse) {
			// Associate receives the catalogue as alternating arguments, a Guid key followed by
			// its IField value, repeated to the end of the list. The type argument of each
			// Field<T> fixes the value type exported for that scalar; string, double, int, bool,
			// short, Guid, DateTime, float and long all occur. Guid.Parse runs on every call, and
			// a malformed literal would throw FormatException before the check is reached. When
			// adding an entry, its keyword name must differ from every other name left in the
			// merged map, or the check throws. The check compares names only, so a repeated Guid
			// depends on how Associate treats a repeated key.
			return EnsureAllFieldNamesAreUnique(
					existingFieldIdByScalarIds.Associate(
						Guid.Parse("704af001-7f29-4c8d-9944-1af37188a5ac"), new Field<string>(Keyword.Intern(namespaceToUse, "StatusText2")),
						Guid.Parse("1e847d4a-8026-4913-8e03-ee361c8814b9"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestPhysicalPercentage")),
						Guid.Parse("0e0eacfe-02cb-4d7c-b236-704adf5142a2"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope5")),
						Guid.Parse("ae37843c-6441-4dc1-9455-f4a9915b8f9d"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendProcedureStepName")),
						Guid.Parse("c723324f-36b6-402b-b9b1-384769415a04"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope5C")),
						Guid.Parse("823dc95d-4427-43aa-aa33-f9afcafa6e17"), new Field<string>(Keyword.Intern(namespaceToUse, "StatusText3")),
						Guid.Parse("0f383089-fb51-4aac-b85c-d3e3650a1ac5"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendFileName")),
						Guid.Parse("86345487-c169-47d7-bb83-ef67b0364470"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusPointNumberOfCount")),
						Guid.Parse("d8148854-74ef-47f1-918e-412cf15396c5"), new Field<int>(Keyword.Intern(namespaceToUse, "UpdateTickCnt")),
						Guid.Parse("a48dfc66-3c98-435e-ab0d-cf3c778961d8"), new Field<double>(Keyword.Intern(namespaceToUse, "RelaxationG")),
						Guid.Parse("fcfc3303-e805-489e-a608-1ba83bfeb17d"), new Field<bool>(Keyword.Intern(namespaceToUse, "HasBatching")),
						Guid.Parse("a132f08c-0be6-481f-ab31-3cfb53cc5c12"), new Field<double>(Keyword.Intern(namespaceToUse, "HeatingRate")),
						Guid.Parse("6ea560fc-2edb-429f-bc62-4f65d2a3d662"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusPointsLeft")),
						Guid.Parse("17f38cb8-7e3f-4e0c-8744-a5970ce8fcf5"), new Field<double>(Keyword.Intern(namespaceToUse, "LinearDisplacementAtStart")),
						Guid.Parse("fc287a0a-e53e-4891-87df-2be5a2aa581a"), new Field<string>(Keyword.Intern(namespaceToUse, "SamplePath")),
						Guid.Parse("9d314b7d-f592-40e9-bed4-7aa64ce784b5"), new Field<double>(Keyword.Intern(namespaceToUse, "AreaUnsigned")),
						Guid.Parse("9377fdbf-3a7b-4ef2-a9e8-3a332377962c"), new Field<int>(Keyword.Intern(namespaceToUse, "ThermalReferencePanNumber")),
						Guid.Parse("ed6fea85-481a-41f3-acac-9d5bf88f23f7"), new Field<string>(Keyword.Intern(namespaceToUse, "TriosVersionNumber")),
						Guid.Parse("f1865b2b-2546-3fd5-b41c-a72cfa99689c"), new Field<bool>(Keyword.Intern(namespaceToUse, "ProcedureMergeSimiliar")),
						Guid.Parse("d8bc8dd1-918d-48ba-9e6d-69e9b0de9fe9"), new Field<bool>(Keyword.Intern(namespaceToUse, "ApplyAnalysisTemplate")),
						Guid.Parse("fc287a0a-e53e-4992-87df-2be5a2aa581a"), new Field<string>(Keyword.Intern(namespaceToUse, "PathLookupButton")),
						Guid.Parse("fd297a0a-e53e-4992-87df-2be5a2aa581a"), new Field<string>(Keyword.Intern(namespaceToUse, "TextFileLoadButton")),
						Guid.Parse("b0dfa0e8-def3-4ce6-ae32-e5986a512c2d"), new Field<double>(Keyword.Intern(namespaceToUse, "DSCSampleWeight")),
						Guid.Parse("a1f5e48f-2b42-44a1-85e5-6b231541226d"), new Field<bool>(Keyword.Intern(namespaceToUse, "UseSampleName")),
						Guid.Parse("ab20948e-ed2c-4d89-913c-4f390a1c2984"), new Field<bool>(Keyword.Intern(namespaceToUse, "FromIgnoreBreaksInData")),
						Guid.Parse("45056de6-23f0-4707-8fc7-1c3cb692c6a2"), new Field<short>(Keyword.Intern(namespaceToUse, "RampType")),
						Guid.Parse("a26a2bd6-cd50-44d0-a0d9-0232409fa945"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendGeometryName")),
						Guid.Parse("5a6b724c-2d5b-4149-93c2-6508b2143686"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendSampleName")),
						Guid.Parse("8660e55c-2aa0-414c-a345-0280d88d5e14"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendInstrumentNameAndRunDate")),
						Guid.Parse("dcb4060c-227a-4a27-b9f6-7a5888d7094f"), new Field<double>(Keyword.Intern(namespaceToUse, "ShearRate")),
						Guid.Parse("ec21cc7f-9815-443c-8b92-54ca83e897a7"), new Field<string>(Keyword.Intern(namespaceToUse, "InstrumentTypeName")),
						Guid.Parse("e8189414-8878-4071-b612-d2dbb0105081"), new Field<Guid>(Keyword.Intern(namespaceToUse, "TTSShiftVariable")),
						Guid.Parse("6ec39e02-0e8d-4457-a91d-3510e7246271"), new Field<short>(Keyword.Intern(namespaceToUse, "ObjectType")),
						Guid.Parse("fa189102-89f7-4723-860d-82df3fd58ce5"), new Field<double>(Keyword.Intern(namespaceToUse, "AngularFrequency")),
						Guid.Parse("3cefbe1b-9c6e-4df4-ad90-2c94066b61eb"), new Field<string>(Keyword.Intern(namespaceToUse, "InstrumentSerialNumber")),
						Guid.Parse("f9ada45b-aff0-43f4-b34d-44f993dd340b"), new Field<double>(Keyword.Intern(namespaceToUse, "MN")),
						Guid.Parse("8aa0112a-c6a4-49e7-89d0-a6d733064348"), new Field<short>(Keyword.Intern(namespaceToUse, "GenericShort")),
						Guid.Parse("37b22c37-1530-4967-ad32-97aeeb964f55"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestVirtualPercentage")),
						Guid.Parse("cf24bd5a-dec0-47a0-9563-dc7eebb68cdf"), new Field<Guid>(Keyword.Intern(namespaceToUse, "TTSXVariable")),
						Guid.Parse("58695619-66b3-4093-97cb-32394d6e39ef"), new Field<bool>(Keyword.Intern(namespaceToUse, "SampleMergeZones")),
						Guid.Parse("72056273-ac38-44db-ac44-53c33021964d"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusNumberOfPoints")),
						Guid.Parse("df5234c3-e49d-4ba8-8019-85a5cc84c90e"), new Field<int>(Keyword.Intern(namespaceToUse, "TTSXShiftRule")),
						Guid.Parse("c3179905-1bb6-4e07-83e6-3b77410a98a7"), new Field<string>(Keyword.Intern(namespaceToUse, "AdditionalFileInformation1")),
						Guid.Parse("156d59d0-1f4b-42fb-b51e-13f932cd93ce"), new Field<string>(Keyword.Intern(namespaceToUse, "AnalysisTemplatePath")),
						Guid.Parse("a06e353f-c41a-4527-9595-9ad77929f13e"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryGap")),
						Guid.Parse("79503a35-4f44-4768-87dd-46dfa97aabfb"), new Field<short>(Keyword.Intern(namespaceToUse, "DataRampType")),
						Guid.Parse("5ad20ee9-1de5-4827-a7ec-d4e12f573bc8"), new Field<Guid>(Keyword.Intern(namespaceToUse, "AnalysisModelTypeId")),
						Guid.Parse("c6440f27-c6fb-4ed9-b08a-d5eaf8fa4f99"), new Field<string>(Keyword.Intern(namespaceToUse, "LoggedInUserAtRunStart")),
						Guid.Parse("bc7ca905-9ac7-47de-afe2-d29ea32c423c"), new Field<double>(Keyword.Intern(namespaceToUse, "QValue")),
						Guid.Parse("68a6b8fa-f83c-4ed4-8ae6-f8295e47f2c9"), new Field<bool>(Keyword.Intern(namespaceToUse, "FTRecastHarmonicsApplied")),
						Guid.Parse("92e4a661-ea7b-4a78-bafd-147f03932791"), new Field<short>(Keyword.Intern(namespaceToUse, "InstrumentType")),
						Guid.Parse("ebf8371d-cc47-4674-ac3c-f257eb7f0421"), new Field<double>(Keyword.Intern(namespaceToUse, "GapAtZoneStart")),
						Guid.Parse("fa403a29-a7ba-4bc5-9ab8-a7424965ae84"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendRunDate")),
						Guid.Parse("0ef19498-1eb5-4ecd-98e9-f23ccdb8ea5d"), new Field<string>(Keyword.Intern(namespaceToUse, "ThermalPanType")),
						Guid.Parse("b0e64263-e1ce-4c0f-a05a-46e9ba359144"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestTimeToAddZoneAndVariables")),
						Guid.Parse("3c22244b-8ded-4642-9584-b89a66db4341"), new Field<double>(Keyword.Intern(namespaceToUse, "SampleDensity")),
						Guid.Parse("11bba7c8-0ca1-4182-860f-1df7764ec6a2"), new Field<double>(Keyword.Intern(namespaceToUse, "NV")),
						Guid.Parse("679a7c50-f00e-4cbb-94ae-a29518aa18a2"), new Field<bool>(Keyword.Intern(namespaceToUse, "IsLinear")),
						Guid.Parse("e76ffc51-782c-48cb-9df8-545c11ad95f3"), new Field<double>(Keyword.Intern(namespaceToUse, "GenericDouble")),
						Guid.Parse("fa268270-d11c-46fb-8d08-d498f77b2a22"), new Field<string>(Keyword.Intern(namespaceToUse, "ControlChartPath")),
						Guid.Parse("992944ad-dc9f-413a-9489-e21287ca48fe"), new Field<double>(Keyword.Intern(namespaceToUse, "SolventViscosity")),
						Guid.Parse("e723e701-2c79-463b-ab63-93978ad7f353"), new Field<string>(Keyword.Intern(namespaceToUse, "Material")),
						Guid.Parse("55f7932b-132f-426b-805f-b4ea81a60089"), new Field<double>(Keyword.Intern(namespaceToUse, "EnthalpyNormalized")),
						Guid.Parse("efbdd4eb-20b0-4f5b-8c4c-fc447b67bef9"), new Field<string>(Keyword.Intern(namespaceToUse, "InstrumentName")),
						Guid.Parse("6d6e2171-d83d-46b8-b209-3b5db7a3e380"), new Field<double>(Keyword.Intern(namespaceToUse, "RelaxationH")),
						Guid.Parse("fc287a0a-e53e-4999-87df-2be5a2aa581a"), new Field<string>(Keyword.Intern(namespaceToUse, "SamplePathClear")),
						Guid.Parse("f720fe6a-1d66-4942-94a9-b2b7e047ecc1"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendSampleNotes")),
						Guid.Parse("2ca76fc3-fcc2-4bf4-94de-ef512c376d7d"), new Field<string>(Keyword.Intern(namespaceToUse, "Directory")),
						Guid.Parse("2f4d9ebb-d597-436f-b878-1ee99f69ffde"), new Field<string>(Keyword.Intern(namespaceToUse, "OperatorName")),
						Guid.Parse("218c2941-ceef-446a-96e3-1b95dd7c5221"), new Field<double>(Keyword.Intern(namespaceToUse, "TTSReferenceTemperature")),
						Guid.Parse("20b8333b-fc14-4e08-8698-652d26b64d59"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendVariableName")),
						Guid.Parse("1ac6b687-898c-4bb0-bb24-cb9314093fdd"), new Field<bool>(Keyword.Intern(namespaceToUse, "IsExothermDown")),
						Guid.Parse("aad15d75-a7b3-475d-82fa-d8a265dbe9a2"), new Field<string>(Keyword.Intern(namespaceToUse, "AdditionalFileInformation2")),
						Guid.Parse("67083697-3fd4-4d42-bcf7-b91291b3939f"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendProcedureName")),
						Guid.Parse("d4e17b9f-d8e6-48e6-82e9-92ce371f8113"), new Field<double>(Keyword.Intern(namespaceToUse, "ElasticModulus")),
						Guid.Parse("eeef434f-429d-40b0-a83f-d1f4a7518c55"), new Field<double>(Keyword.Intern(namespaceToUse, "GE")),
						Guid.Parse("4d0ae5ab-a6d4-4e7b-887e-6797f0aecd1a"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestTimeToFinishZoneCreationTransaction")),
						Guid.Parse("c0f00015-f8e0-419f-b7a2-d16c2d9044a1"), new Field<bool>(Keyword.Intern(namespaceToUse, "Disabled")),
						Guid.Parse("791402d5-773e-44aa-a885-b45f9adf0c54"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphTextFullFileName")),
						Guid.Parse("a0de95d2-a8e2-4385-93bf-c15a4aaf413c"), new Field<double>(Keyword.Intern(namespaceToUse, "ConversionDerivative")),
						Guid.Parse("766d0c25-fe45-4ec8-9635-9a6aa868e646"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope4C")),
						Guid.Parse("2d9f7fe9-db79-4390-9f61-059ede992e75"), new Field<double>(Keyword.Intern(namespaceToUse, "DeltaCPUnsigned")),
						Guid.Parse("34e52ecb-0fbe-4e0a-a388-9a8259a010ed"), new Field<string>(Keyword.Intern(namespaceToUse, "AdditionalFileInformation3")),
						Guid.Parse("3da62fb6-7048-47a7-a2d8-9f172141b2bd"), new Field<double>(Keyword.Intern(namespaceToUse, "C1")),
						Guid.Parse("5fe76f47-3642-4ea9-8d6e-eed9657b44e2"), new Field<string>(Keyword.Intern(namespaceToUse, "QSParameters")),
						Guid.Parse("ef13451e-c301-4c85-a9f8-68702bd571d7"), new Field<bool>(Keyword.Intern(namespaceToUse, "GenericBool")),
						Guid.Parse("276f21e3-5964-486f-9d1b-f325ec3157e0"), new Field<bool>(Keyword.Intern(namespaceToUse, "HideSampleMergeZones")),
						Guid.Parse("6cc337b4-5a16-4ed1-96df-ac7481bea809"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusPointNumber")),
						Guid.Parse("df670aa5-f846-4b29-b7da-ca3d78b90320"), new Field<double>(Keyword.Intern(namespaceToUse, "TorqueAtStart")),
						Guid.Parse("341efec8-2868-4711-9c6f-2d70298f9f35"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestPages")),
						Guid.Parse("ed21759d-d07b-4f84-a8f2-e062fc27f975"), new Field<double>(Keyword.Intern(namespaceToUse, "DeltaCP")),
						Guid.Parse("9634f8e9-93db-4a37-93ee-4d3ae8c81952"), new Field<double>(Keyword.Intern(namespaceToUse, "J0")),
						Guid.Parse("0d7fff40-c524-41fe-b71a-2435efa20c32"), new Field<string>(Keyword.Intern(namespaceToUse, "SampleFileName")),
						Guid.Parse("fce57654-6e70-4dac-b484-290f909bc1d4"), new Field<double>(Keyword.Intern(namespaceToUse, "C2")),
						Guid.Parse("26a9b8a0-11cc-4758-b54e-dedf3c0f1c94"), new Field<string>(Keyword.Intern(namespaceToUse, "Project")),
						Guid.Parse("92e92a0b-d9ea-4190-995c-14c8cbdf0637"), new Field<int>(Keyword.Intern(namespaceToUse, "GenericInt")),
						Guid.Parse("ad4f52a3-84e2-4d04-9c6c-e706d7685e6b"), new Field<double>(Keyword.Intern(namespaceToUse, "ThermalReferencePanMass")),
						Guid.Parse("2ca58d2d-8f4c-4671-9f13-0dde1064a0b0"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusTimeTaken")),
						Guid.Parse("6ed6123b-0a4d-4604-a8e5-09996ac43972"), new Field<double>(Keyword.Intern(namespaceToUse, "EnthalpyNormalizedUnsigned")),
						Guid.Parse("f317613f-b42d-41ac-a75c-47e2073728fe"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope3")),
						Guid.Parse("05d7aa06-7ea4-42ec-aa47-c6f31c68c067"), new Field<int>(Keyword.Intern(namespaceToUse, "RunNumber")),
						Guid.Parse("01e1bbc6-021d-4a64-abed-445acf5bdbef"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendProject")),
						Guid.Parse("528d14eb-2ead-45ef-8bab-8466a5cf0c89"), new Field<double>(Keyword.Intern(namespaceToUse, "OnsetCalSlope")),
						Guid.Parse("d467abca-26c2-4afa-8ce7-23e95909709d"), new Field<string>(Keyword.Intern(namespaceToUse, "Name")),
						Guid.Parse("271ef7e8-c910-452c-a067-249997e78809"), new Field<double>(Keyword.Intern(namespaceToUse, "ThermalSamplePanMass")),
						Guid.Parse("613989e3-1631-4b00-96f2-d2f996e7640e"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestBytesAllocated")),
						Guid.Parse("1cbd8a1f-ea8e-4902-903e-9a130e490c10"), new Field<string>(Keyword.Intern(namespaceToUse, "ThermalInstrumentMode")),
						Guid.Parse("407b0fc2-6921-44aa-bcab-49406967fe65"), new Field<string>(Keyword.Intern(namespaceToUse, "ReportTemplatePath")),
						Guid.Parse("95ce1c60-d42b-4b66-a6c0-b4e4f43fc56b"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryTorque")),
						Guid.Parse("64b36c47-bb05-48a8-8d5a-b37e4c5fd481"), new Field<double>(Keyword.Intern(namespaceToUse, "RetardationTime")),
						Guid.Parse("988870ec-6d69-4f38-aa1c-f019ba3edb5a"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope2")),
						Guid.Parse("7188d0ca-43ac-40cb-ba15-83873d4fa1ee"), new Field<int>(Keyword.Intern(namespaceToUse, "RealTimeRampType")),
						Guid.Parse("c0e55c81-d744-493d-9a32-57cfdbaec7f3"), new Field<double>(Keyword.Intern(namespaceToUse, "NonRecoverableStrain")),
						Guid.Parse("f5296d31-1b66-44e3-86a3-b90e336c993d"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope2C")),
						Guid.Parse("4d01d286-d1ec-4864-ad68-acc19ab8f9ed"), new Field<string>(Keyword.Intern(namespaceToUse, "GenericString")),
						Guid.Parse("239ee3f3-ec28-4084-a38c-54445870e038"), new Field<double>(Keyword.Intern(namespaceToUse, "MZ")),
						Guid.Parse("c4a1ff15-8fe3-48e4-8442-eb2b1d3b825e"), new Field<Guid>(Keyword.Intern(namespaceToUse, "TTSYVariables")),
						Guid.Parse("4a59d4d8-2151-48ce-86a7-eaf712a7bf86"), new Field<int>(Keyword.Intern(namespaceToUse, "BgdmGas4Type")),
						Guid.Parse("c75416e0-ee63-46c2-9da7-3897b1201bd2"), new Field<bool>(Keyword.Intern(namespaceToUse, "SampleResetRunNumber")),
						Guid.Parse("07b2b877-a313-49b9-86d6-ca0c821b7a5e"), new Field<double>(Keyword.Intern(namespaceToUse, "GenericList")),
						Guid.Parse("239eb6cd-b3a9-4039-9c8f-d51815ee09e4"), new Field<double>(Keyword.Intern(namespaceToUse, "Enthalpy")),
						Guid.Parse("44ed3865-ed7d-4ed9-8588-0e36cb0009cc"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryLinearDisplacement")),
						Guid.Parse("fb352d99-695a-4762-91d2-cad8a274184b"), new Field<double>(Keyword.Intern(namespaceToUse, "DisplacementAtStart")),
						Guid.Parse("4e859b87-4ad8-48c1-8bec-68ff42924f36"), new Field<int>(Keyword.Intern(namespaceToUse, "TempCntrlCameraLightCmdG")),
						Guid.Parse("d4f75df3-dd8c-4eca-889f-98a6d09503a9"), new Field<double>(Keyword.Intern(namespaceToUse, "EnthalpyUnsigned")),
						Guid.Parse("75817b44-562d-488a-a12a-3b294c0ed53e"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestCPUPercent")),
						Guid.Parse("f93c006d-daf8-40c8-92d9-910d8504fcb4"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope3B")),
						Guid.Parse("f224d370-befa-47f4-970e-275945ea1c35"), new Field<int>(Keyword.Intern(namespaceToUse, "TempCntrlCameraLightG")),
						Guid.Parse("6ccf1cc4-f6f9-4041-be5a-8cb82340af34"), new Field<double>(Keyword.Intern(namespaceToUse, "StatusRequiredValue")),
						Guid.Parse("5015fb2b-754c-4600-8613-f5ad76b0cd3a"), new Field<double>(Keyword.Intern(namespaceToUse, "ThermalReferenceSize")),
						Guid.Parse("c5727366-b7d8-4ccd-bde0-3c83bf0d1efa"), new Field<string>(Keyword.Intern(namespaceToUse, "Notes")),
						Guid.Parse("c5727366-a7d9-4ccd-bde0-3c83bf0d1efa"), new Field<string>(Keyword.Intern(namespaceToUse, "Summary")),
						Guid.Parse("4220c5e2-e72d-4286-9cef-55e8291a8315"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope3C")),
						Guid.Parse("6e3a28a5-c695-4710-9e5e-9057df7860c4"), new Field<double>(Keyword.Intern(namespaceToUse, "Je")),
						Guid.Parse("5167195c-cd79-482e-bb6a-c6369c31d8e0"), new Field<int>(Keyword.Intern(namespaceToUse, "TTSYShiftRules")),
						Guid.Parse("2c4b6eb9-fda7-4faa-802e-465430223da1"), new Field<double>(Keyword.Intern(namespaceToUse, "ThermalSampleSize")),
						Guid.Parse("08baaaf1-e7ee-44e7-bc75-dd1be29a8844"), new Field<double>(Keyword.Intern(namespaceToUse, "RetardationJ")),
						Guid.Parse("52146511-ef26-4a08-b623-5617b43504eb"), new Field<bool>(Keyword.Intern(namespaceToUse, "ApplyReportTemplate")),
						Guid.Parse("594ffd97-8b4b-427e-9e2d-5e7543dca31b"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryForce")),
						Guid.Parse("c8634134-20f4-456e-9d05-bb54e69cc7e9"), new Field<double>(Keyword.Intern(namespaceToUse, "PolymericViscosity")),
						Guid.Parse("f38bcf9d-605b-4a11-8cb9-34b927962b38"), new Field<string>(Keyword.Intern(namespaceToUse, "InstrumentLocation")),
						Guid.Parse("54d5cf58-0199-4d75-bdcf-0b5d6ff66eb9"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendInstrumentType")),
						Guid.Parse("42246c57-92a3-470d-93e7-8602d70ccd2e"), new Field<double>(Keyword.Intern(namespaceToUse, "Generic")),
						Guid.Parse("a4081f8e-53fa-483e-802a-2b75d2c1e824"), new Field<Guid>(Keyword.Intern(namespaceToUse, "TTSReferenceZone")),
						Guid.Parse("e8270994-7644-4f83-98bd-b73b38407c22"), new Field<bool>(Keyword.Intern(namespaceToUse, "SendResultsToControlChart")),
						Guid.Parse("3b0a300d-0d84-4413-9f9c-fd6ee637d688"), new Field<string>(Keyword.Intern(namespaceToUse, "OriginalFileName")),
						Guid.Parse("011676d8-917f-4a32-b40e-bc5d1fc4ef1c"), new Field<bool>(Keyword.Intern(namespaceToUse, "SampleAutoSave")),
						Guid.Parse("90f1a3f6-5d3b-4937-8242-f1eef505e7f7"), new Field<double>(Keyword.Intern(namespaceToUse, "MolecularWeight")),
						Guid.Parse("2d63bea0-f499-483c-9ba8-3772872052ca"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope1C")),
						Guid.Parse("7b7d75d6-1364-46b9-9a57-f43d22a76ad9"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope4")),
						Guid.Parse("0add7f47-f6e8-4801-aa7b-1bd6b48080b0"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope4B")),
						Guid.Parse("22433690-1547-491f-8301-008813163f79"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendInstrumentId")),
						Guid.Parse("25a223d1-0d2d-4379-846a-1f8484f1b0ff"), new Field<double>(Keyword.Intern(namespaceToUse, "OnsetTemperature")),
						Guid.Parse("c88e18a2-d589-444a-8258-2e6ee1b2925f"), new Field<short>(Keyword.Intern(namespaceToUse, "GeometryType")),
						Guid.Parse("947457e9-0f89-4fef-a07a-ec24eef6e3f1"), new Field<double>(Keyword.Intern(namespaceToUse, "ForceAtStart")),
						Guid.Parse("470b469e-ba78-4bed-b52a-8e1c93114a64"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryStress")),
						Guid.Parse("ff15516b-8f19-4c16-8823-bfff3c0b0e8a"), new Field<string>(Keyword.Intern(namespaceToUse, "StepName")),
						Guid.Parse("7fa0a1f3-e7cb-4f0a-a871-17d5fdca16ce"), new Field<DateTime>(Keyword.Intern(namespaceToUse, "GenericDateTime")),
						Guid.Parse("a3eee168-c971-42dd-a890-eab2e0d83da2"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendInstrumentName")),
						Guid.Parse("c45ef436-79a5-4b54-a399-5af90842aaf5"), new Field<DateTime>(Keyword.Intern(namespaceToUse, "RunDateTime")),
						Guid.Parse("85c660be-f110-434c-bdc3-a0863348eb05"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope1")),
						Guid.Parse("8c08c258-ac0b-42ee-b04e-97b2985043ee"), new Field<double>(Keyword.Intern(namespaceToUse, "Thixotropy")),
						Guid.Parse("9e370798-ed4d-45cb-b724-97ec673bc48b"), new Field<int>(Keyword.Intern(namespaceToUse, "ProcedureType")),
						Guid.Parse("d154714c-0697-46a9-8ab2-417a4da0387d"), new Field<double>(Keyword.Intern(namespaceToUse, "StatusCurrentValue")),
						Guid.Parse("f09f3d4a-ad76-4dec-8115-1d5541ae093f"), new Field<int>(Keyword.Intern(namespaceToUse, "ResultZoneStepIndex")),
						Guid.Parse("38b5b1c4-6a4d-4921-9c14-71528e2b957c"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryStrain")),
						Guid.Parse("0e06eed7-7c24-4fed-8dbc-de49fd7ad363"), new Field<double>(Keyword.Intern(namespaceToUse, "SamplePoissonsRatio")),
						Guid.Parse("decea585-e9cc-4019-bac3-2992829251c5"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendZoneName")),
						Guid.Parse("fc49f253-29e1-40d2-a1a4-9012d101c8f8"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope5B")),
						Guid.Parse("8759311f-abd2-4530-a177-c29fa453aa75"), new Field<double>(Keyword.Intern(namespaceToUse, "NormalizedThixotropy")),
						Guid.Parse("78ae24d1-304c-45d8-9af6-cdf6daff4813"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestAvailable")),
						Guid.Parse("21aea541-77a2-40d2-985c-535ead6f1969"), new Field<Guid>(Keyword.Intern(namespaceToUse, "GenericGuid")),
						Guid.Parse("a650fafc-ce85-484c-b8f5-982d2efb31ea"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope2B")),
						Guid.Parse("d6424492-7005-4f0b-9067-62569a20bfa3"), new Field<double>(Keyword.Intern(namespaceToUse, "ScalarsPlaceholder")),
						Guid.Parse("d51ccb9a-3c5f-4abe-910b-9d35939cac5f"), new Field<bool>(Keyword.Intern(namespaceToUse, "ShowSampleFluidDensity")),
						Guid.Parse("73a20fed-2b29-461e-8d1d-7e5e68939c48"), new Field<int>(Keyword.Intern(namespaceToUse, "ThermalSamplePanNumber")),
						Guid.Parse("b93802b6-c0dd-458a-9bcc-92e25a0f21a7"), new Field<float>(Keyword.Intern(namespaceToUse, "GenericFloat")),
						Guid.Parse("58d9f649-6c77-46e1-bc5c-2694453bfd34"), new Field<double>(Keyword.Intern(namespaceToUse, "RelaxationTime")),
						Guid.Parse("8a482cd4-c121-4dfb-b8c4-bed5fb8f6713"), new Field<double>(Keyword.Intern(namespaceToUse, "ElapsedTimeAtStart")),
						Guid.Parse("2505634e-09b9-42f3-8342-ea525eea0741"), new Field<bool>(Keyword.Intern(namespaceToUse, "TTSYVariablesCalculated")),
						Guid.Parse("83dc6cef-629a-4a7f-b564-478c573c4c8c"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusTimeLeft")),
						Guid.Parse("84ca9998-3e52-4380-b5b7-f42d4c20e124"), new Field<string>(Keyword.Intern(namespaceToUse, "GeometryTypeName")),
						Guid.Parse("7cb6bd06-3bc5-4953-9782-dea807c7bd68"), new Field<double>(Keyword.Intern(namespaceToUse, "KCellOnsetSlope1B")),
						Guid.Parse("375b0f7b-fb62-4319-a79c-e4450604dcdf"), new Field<long>(Keyword.Intern(namespaceToUse, "GenericLong")),
						Guid.Parse("f79c919e-6fa6-4856-92f8-6e5868f792f5"), new Field<double>(Keyword.Intern(namespaceToUse, "Temperature")),
						Guid.Parse("d355639f-651b-4e64-a72d-bd5b25db3ba6"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryDisplacement")),
						Guid.Parse("5b7e2ef1-4227-4f99-9744-d741b6008135"), new Field<Guid>(Keyword.Intern(namespaceToUse, "Id")),
						Guid.Parse("490f65fa-eb5d-47cc-ba5b-2209e608792b"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendOperator")),
						Guid.Parse("10bdb87a-c24c-4a74-8abe-1051ea8fa133"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoveryTimeOffset")),
						Guid.Parse("94ca473a-2a8b-4570-85c5-4380c9a27717"), new Field<Guid>(Keyword.Intern(namespaceToUse, "GraphLegendMultiplexSignal")),
						Guid.Parse("2440d558-b86a-4739-9f71-9e6f2caa013c"), new Field<double>(Keyword.Intern(namespaceToUse, "Area")),
						Guid.Parse("a482e3ca-d038-412e-8414-d35d62dd4999"), new Field<double>(Keyword.Intern(namespaceToUse, "RecoverableStrain")),
						Guid.Parse("fbeca978-84a3-4b8d-8170-d47101319a88"), new Field<string>(Keyword.Intern(namespaceToUse, "SampleTemplate")),
						Guid.Parse("d0ac71f9-f013-4a4c-b30b-235f74537868"), new Field<string>(Keyword.Intern(namespaceToUse, "CompanyName")),
						Guid.Parse("f8549248-3ae5-4d68-b4f5-f874b6ef4edd"), new Field<double>(Keyword.Intern(namespaceToUse, "ConversionNormalized")),
						Guid.Parse("a58eb6fe-2446-4e34-b59f-47d56d2461d4"), new Field<double>(Keyword.Intern(namespaceToUse, "SampleFluidDensity")),
						Guid.Parse("922e411a-534a-4c1a-9e53-619dc3ed853e"), new Field<string>(Keyword.Intern(namespaceToUse, "FullFileName")),
						Guid.Parse("08b0db78-a841-42f3-bc04-027321192c55"), new Field<double>(Keyword.Intern(namespaceToUse, "J")),
						Guid.Parse("4946e1cb-4cf9-4274-9312-238d9f935cc1"), new Field<int>(Keyword.Intern(namespaceToUse, "RealTimeProcTypeG")),
						Guid.Parse("18111c32-cd35-4b6a-99ff-82c85a1382c6"), new Field<string>(Keyword.Intern(namespaceToUse, "StatusText1")),
						Guid.Parse("9e915be6-df56-4ffd-81a2-5f5f298ea924"), new Field<double>(Keyword.Intern(namespaceToUse, "RetardationL")),
						Guid.Parse("30406f84-6a2e-4299-bc79-b2285d11ef42"), new Field<DateTime>(Keyword.Intern(namespaceToUse, "ClockTimeAtStart")),
						Guid.Parse("644f9195-6430-4cc4-acff-7fbc3b230f0e"), new Field<double>(Keyword.Intern(namespaceToUse, "Eta0")),
						Guid.Parse("63f0cea3-df22-4f0e-b019-48ae5b29df72"), new Field<string>(Keyword.Intern(namespaceToUse, "GraphLegendMethodName")),
						Guid.Parse("283dece7-9c48-4a64-b3be-3a12105d1e9c"), new Field<bool>(Keyword.Intern(namespaceToUse, "ShowSamplePoissonsRatio")),
						Guid.Parse("57d85127-00dd-4342-a8ed-4a7195bd961a"), new Field<double>(Keyword.Intern(namespaceToUse, "SpeedTestTimeToStartZoneCreationTransaction")),
						Guid.Parse("3b9560a4-2ab9-4e0c-a7a9-260d925b0417"), new Field<double>(Keyword.Intern(namespaceToUse, "RunTimeAtStart")),
						Guid.Parse("3815644b-b3d4-4bcf-87cf-7a75baecb5fb"), new Field<bool>(Keyword.Intern(namespaceToUse, "ProcedureExpressMode")),
						Guid.Parse("20a30338-db6f-4898-b30c-25f773b0d73f"), new Field<int>(Keyword.Intern(namespaceToUse, "StatusWhatToDisplay")),
						Guid.Parse("a0d176b6-b0fb-45a3-97aa-a705a8b67fea"), new Field<Guid>(Keyword.Intern(namespaceToUse, "ProcedureStepId"))
					)
			);
		}

		/// <summary>
		/// Validates by keyword name only. The map's Guid keys are distinct by construction, so the
		/// only clash it can find is two or more ids whose fields carry the same Name. An empty map
		/// gives an empty grouping and a count of zero, and is returned at once. On failure the
		/// exception message names every clashing name with all of its ids, not just the first
		/// conflict found.
		/// </summary>
		private static IImmutableDictionary<Guid, IField> EnsureAllFieldNamesAreUnique(IImmutableDictionary<Guid, IField> fieldByScalarId) {
			// Two chained Aggregate passes. The first starts from ImmutableDictionary.Empty's
			// transient collection and folds every entry into a grouping from name to a set of
			// ids. CreatePersistentCollection then turns that grouping back into a persistent map
			// for the second pass, which folds it into the (count, StringBuilder) tuple
			// deconstructed here. The builder is seeded with a header line, so whenever the
			// message is used it starts with that header.
			var (countOfFieldNameMatches, messageBuilder) =
				fieldByScalarId.Aggregate(ImmutableDictionary.Empty.CreateTransientCollection(),
						(dict, kvp) => {
							// The grouping key is the Name of the field's key read as a Keyword,
							// which for general fields is the second argument given to
							// Keyword.Intern above. Caller-supplied fields are read the same way,
							// so a caller field whose name matches a general field's name, such as
							// Notes, is reported alongside it.
							var name = kvp.Value.GetKeyInstanceAs<Keyword>().Name;
							// Get falls back to ImmutableSet.Empty, so the first id seen for a
							// name starts a new set and later ids join that set. Example: ids A
							// then B, both named Notes, give Notes -> {A} after A and Notes -> {A,
							// B} after B. Since the source map's keys are distinct, each id lands
							// in exactly one name's set.
							return dict.Associate(name, dict.Get<IImmutableSet>(name, ImmutableSet.Empty).Add(kvp.Key));
						}
				).CreatePersistentCollection().Aggregate((0, new StringBuilder("The following names are used by more than one scalar id:" + Environment.NewLine)),
						(tuple, kvp) => {
							// The accumulator holds the running clash count and one shared
							// StringBuilder. StringBuilder.Append changes that builder in place
							// and returns it, so the tuple passed from step to step always carries
							// the same builder, not a copy.
							var (count, builder) = tuple;
							// The cast recovers the set the first pass built for this name. Its
							// elements are the scalar Guid keys from the source map, which
							// Cast<Guid>() below relies on when formatting them.
							var ids = (IImmutableSet)kvp.Value;

							// A set of one id means the name is unique. Only sets with two or more
							// ids count, and the count rises once per clashing name, not once per
							// id: name X with 2 ids and name Y with 3 ids give a count of 2 and
							// two message lines.
							if (ids.Count > 1) {
								// Builds one line per clashing name: the name, then " [", then a
								// space and the id in "d" format for each id, then " ]" and a
								// newline. For Notes with ids A and B the line reads Notes [ A B
								// ], each id as 32 hex digits in hyphen-separated groups. The
								// inner Aggregate starts from the builder once the name is written
								// and returns that same builder, so AppendLine closes the line on
								// it. Neither ids nor names are sorted; their order is whatever
								// the set and the grouping enumerate.
								return (
										count + 1,
										ids.Cast<Guid>().Aggregate(builder
												.Append(kvp.Key.ToString())
												.Append(" ["), (sb, id) => sb.Append(" ").Append(id.ToString("d"))
										)
												.AppendLine(" ]")
								);
							}

							// Unique names pass the incoming tuple through unchanged, so neither
							// the count nor the builder gains anything for them.
							return tuple;
						}
				);

			// Any clash fails the whole call; duplicates are neither dropped nor renamed, so a
			// name must change or an entry must go before the merged map is accepted. Example: if
			// the caller's map already holds a field named Name under another Guid, the merged map
			// has two ids for Name, the count is 1, and this branch throws.
			if (countOfFieldNameMatches > 0) {
				// The message is the header followed by one line per clashing name, so a single
				// failure shows every conflict at once, with all the ids involved in each.
				throw new ArgumentException(messageBuilder.ToString());
			}

			// Returns the same map instance it was given. The grouping and the builder are
			// discarded, and when no name clashes the header-only message is never used.
			return fieldByScalarId;
		}
	}
}
