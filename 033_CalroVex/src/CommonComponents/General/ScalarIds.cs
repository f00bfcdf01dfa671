using System;

namespace CalroVex.CommonComponents.General;

/// <summary>
/// Holds the fixed identifiers for single values stored with a run. Each value is read and written
/// by its Guid, so changing a string here breaks access to values already stored under the old one.
/// </summary>
public class ScalarIds
{
    /// <summary>
    /// Protected so the class holds only static identifiers yet can still be derived from.
    /// </summary>
    protected ScalarIds()
    {
    }


    //instrument general
    public static Guid Generic = new Guid(" 42246C57-92A3-470d-93E7-8602D70CCD2E");
    /// <summary>
    /// The string keeps a leading space. It parses the same as the trimmed form, since Guid parsing
    /// ignores surrounding white space.
    /// </summary>
    public static Guid GenericList = new Guid(" 07B2B877-A313-49b9-86D6-CA0C821B7A5E");
    public static Guid GenericBool = new Guid(" EF13451E-C301-4c85-A9F8-68702BD571D7");

    /// <summary>
    /// Stores an int: the index of the step within the procedure that the result zone belongs to.
    /// </summary>
    public static Guid ResultZoneStepIndex =
        new Guid(" f09f3d4a-ad76-4dec-8115-1d5541ae093f"); //int, index of the step in the procedure

    public static Guid GenericLong = new Guid(" 375B0F7B-FB62-4319-A79C-E4450604DCDF");
    public static Guid GenericDouble = new Guid(" E76FFC51-782C-48cb-9DF8-545C11AD95F3");
    public static Guid GenericFloat = new Guid(" B93802B6-C0DD-458a-9BCC-92E25A0F21A7");
    public static Guid GenericString = new Guid(" 4D01D286-D1EC-4864-AD68-ACC19AB8F9ED");
    public static Guid GenericDateTime = new Guid(" 7FA0A1F3-E7CB-4f0a-A871-17D5FDCA16CE");
    public static Guid GenericGuid = new Guid(" 21AEA541-77A2-40d2-985C-535EAD6F1969");
    public static Guid GenericInt = new Guid(" 92E92A0B-D9EA-4190-995C-14C8CBDF0637");
    public static Guid GenericShort = new Guid(" 8AA0112A-C6A4-49e7-89D0-A6D733064348");
    public static Guid Name = new Guid(" D467ABCA-26C2-4afa-8CE7-23E95909709D");
    public static Guid Notes = new Guid(" C5727366-B7D8-4ccd-BDE0-3C83BF0D1EFA");
    /// <summary>
    /// Differs from Notes in only one group of digits, so it is a distinct identifier. Copying one
    /// over the other would make both names refer to the same stored value.
    /// </summary>
    public static Guid Summary = new Guid(" C5727366-A7D9-4ccd-BDE0-3C83BF0D1EFA");
    public static Guid InstrumentType = new Guid(" 92E4A661-EA7B-4a78-BAFD-147F03932791"); //InstrumentTypes
    /// <summary>
    /// Braces around the digits are one of the accepted Guid formats, so this parses to the same
    /// value as the bare form.
    /// </summary>
    public static Guid InstrumentTypeName = new Guid(" {EC21CC7F-9815-443C-8B92-54CA83E897A7}");
    public static Guid ProcedureType = new Guid(" 9E370798-ED4D-45cb-B724-97EC673BC48B"); //ProcedureType
    public static Guid ProcedureStepId = new Guid(" A0D176B6-B0FB-45a3-97AA-A705A8B67FEA");
    public static Guid RampType = new Guid(" 45056DE6-23F0-4707-8FC7-1C3CB692C6A2"); //RampType
    public static Guid GeometryType = new Guid(" C88E18A2-D589-444a-8258-2E6EE1B2925F"); //GeometryType
    public static Guid GeometryTypeName = new Guid(" 84CA9998-3E52-4380-B5B7-F42D4C20E124");
    public static Guid Id = new Guid(" 5B7E2EF1-4227-4f99-9744-D741B6008135");
    public static Guid Operator = new Guid(" 2F4D9EBB-D597-436f-B878-1EE99F69FFDE");
    public static Guid RunNumber = new Guid(" 05D7AA06-7EA4-42ec-AA47-C6F31C68C067");
    public static Guid Directory = new Guid(" 2CA76FC3-FCC2-4bf4-94DE-EF512C376D7D");
    /// <summary>
    /// Holds a bool, per the type notes in this file's comments. The other notes on the right of
    /// these lines give the type or enum a reader should expect back.
    /// </summary>
    public static Guid UseSampleName = new Guid(" A1F5E48F-2B42-44a1-85E5-6B231541226D"); //bool
    public static Guid SampleDensity = new Guid(" 3C22244B-8DED-4642-9584-B89A66DB4341"); //Double
    public static Guid SampleFluidDensity = new Guid(" A58EB6FE-2446-4e34-B59F-47D56D2461D4"); //Double
    public static Guid SamplePoissonsRatio = new Guid(" 0E06EED7-7C24-4fed-8DBC-DE49FD7AD363"); //double
    public static Guid ElapsedTimeAtStart = new Guid(" 8A482CD4-C121-4dfb-B8C4-BED5FB8F6713");
    public static Guid ClockTimeAtStart = new Guid(" 30406F84-6A2E-4299-BC79-B2285D11EF42");
    public static Guid RunTimeAtStart = new Guid(" 3B9560A4-2AB9-4e0c-A7A9-260D925B0417");
    public static Guid GraphLegendFileName = new Guid(" 0F383089-FB51-4aac-B85C-D3E3650A1AC5");
    public static Guid GraphTextFullFileName = new Guid(" {791402D5-773E-44AA-A885-B45F9ADF0C54}"); //string
    public static Guid GraphLegendZoneName = new Guid(" DECEA585-E9CC-4019-BAC3-2992829251C5");
    public static Guid GraphLegendOperator = new Guid(" 490F65FA-EB5D-47cc-BA5B-2209E608792B");
    public static Guid GraphLegendProject = new Guid(" {01E1BBC6-021D-4A64-ABED-445ACF5BDBEF}");
    public static Guid GraphLegendGeometryName = new Guid(" A26A2BD6-CD50-44d0-A0D9-0232409FA945");
    public static Guid GraphLegendProcedureName = new Guid(" 67083697-3FD4-4d42-BCF7-B91291B3939F");
    public static Guid GraphLegendMethodName = new Guid(" {63F0CEA3-DF22-4F0E-B019-48AE5B29DF72}");
    public static Guid GraphLegendProcedureStepName = new Guid(" AE37843C-6441-4dc1-9455-F4A9915B8F9D");
    public static Guid GraphLegendSampleName = new Guid(" 5A6B724C-2D5B-4149-93C2-6508B2143686");
    public static Guid GraphLegendSampleNotes = new Guid(" {F720FE6A-1D66-4942-94A9-B2B7E047ECC1}");
    public static Guid GraphLegendRunDate = new Guid(" {FA403A29-A7BA-4BC5-9AB8-A7424965AE84}");
    public static Guid GraphLegendInstrumentType = new Guid(" {54D5CF58-0199-4D75-BDCF-0B5D6FF66EB9}");
    public static Guid GraphLegendInstrumentNameAndRunDate = new Guid(" {8660E55C-2AA0-414C-A345-0280D88D5E14}");
    public static Guid GraphLegendInstrumentName = new Guid(" {A3EEE168-C971-42DD-A890-EAB2E0D83DA2}");
    public static Guid GraphLegendInstrumentId = new Guid(" {22433690-1547-491F-8301-008813163F79}");
    public static Guid GraphLegendVariableName = new Guid(" {20B8333B-FC14-4E08-8698-652D26B64D59}");
    public static Guid GraphLegendMultiplexSignal = new Guid(" {94CA473A-2A8B-4570-85C5-4380C9A27717}");
    public static Guid ObjectType = new Guid(" 6EC39E02-0E8D-4457-A91D-3510E7246271");
    public static Guid SamplePath = new Guid(" FC287A0A-E53E-4891-87DF-2BE5A2AA581A");
    /// <summary>
    /// SamplePath, SamplePathClear, PathLookupButton and TextFileLoadButton share most of their
    /// digits but differ in a middle group, so each remains a separate key.
    /// </summary>
    public static Guid SamplePathClear = new Guid(" FC287A0A-E53E-4999-87DF-2BE5A2AA581A");
    public static Guid PathLookupButton = new Guid(" FC287A0A-E53E-4992-87DF-2BE5A2AA581A");
    /// <summary>
    /// Differs from PathLookupButton only in its first group.
    /// </summary>
    public static Guid TextFileLoadButton = new Guid(" FD297A0A-E53E-4992-87DF-2BE5A2AA581A");
    public static Guid SampleFileName = new Guid(" 0D7FFF40-C524-41fe-B71A-2435EFA20C32");
    public static Guid SampleTemplate = new Guid(" FBECA978-84A3-4b8d-8170-D47101319A88");
    public static Guid SampleResetRunNumber = new Guid(" C75416E0-EE63-46c2-9DA7-3897B1201BD2");
    public static Guid SampleAutoSave = new Guid(" 011676D8-917F-4a32-B40E-BC5D1FC4EF1C");
    public static Guid SampleMergeZones = new Guid(" 58695619-66B3-4093-97CB-32394D6E39EF");
    public static Guid Project = new Guid(" 26A9B8A0-11CC-4758-B54E-DEDF3C0F1C94");
    public static Guid ScalarsPlaceholder = new Guid(" D6424492-7005-4f0b-9067-62569A20BFA3");

    public static Guid InstrumentSerialNumber =
        new Guid(" 3cefbe1b-9c6e-4df4-ad90-2c94066b61eb"); //used to store serial number for instruments 
    /// <summary>
    /// Its note says the value is not replicated with a procedure, unlike most values here.
    /// </summary>
    public static Guid InstrumentName = new Guid(" efbdd4eb-20b0-4f5b-8c4c-fc447b67bef9"); //not replicated

    /// <summary>
    /// Its note says it is not replicated and may not be stored at all, so readers should allow for
    /// its absence.
    /// </summary>
    public static Guid InstrumentLocation =
        new Guid(" f38bcf9d-605b-4a11-8cb9-34b927962b38"); //not replicated, may not store it

    /// <summary>
    /// Holds the disabled flag as a single stored value.
    /// </summary>
    public static Guid Disabled = new Guid(" C0F00015-F8E0-419f-B7A2-D16C2D9044A1");

    //TTS data efficiency stuff
    public static Guid TTSShiftVariable = new Guid(" E8189414-8878-4071-B612-D2DBB0105081");
    /// <summary>
    /// The TTS identifiers hold the variables and shift rules for time-temperature superposition on
    /// the data.
    /// </summary>
    public static Guid TTSXVariable = new Guid(" CF24BD5A-DEC0-47a0-9563-DC7EEBB68CDF");
    public static Guid TTSYVariables = new Guid(" C4A1FF15-8FE3-48e4-8442-EB2B1D3B825E");
    public static Guid TTSYVariablesCalculated = new Guid(" 2505634E-09B9-42f3-8342-EA525EEA0741");
    public static Guid TTSReferenceZone = new Guid(" A4081F8E-53FA-483e-802A-2B75D2C1E824");
    public static Guid TTSYShiftRules = new Guid(" 5167195C-CD79-482e-BB6A-C6369C31D8E0");
    public static Guid TTSXShiftRule = new Guid(" DF5234C3-E49D-4ba8-8019-85A5CC84C90E");


    //migrated release 6.0 - DSC/MTDSC
    public static Guid DSCSampleWeight = new Guid("B0DFA0E8-DEF3-4ce6-AE32-E5986A512C2D"); //double
    /// <summary>
    ///     Obsolete: T0. Usage of getting reference temperature from here is obsolete .Scalars are retrieved from GeometryParameters under StorageScalarOrder.Removed.GeometryParameterOrder.Removed.Internal
    /// </summary>
    public static Guid ReferenceTemperature = new Guid(" 218c2941-ceef-446a-96e3-1b95dd7c5221"); //filled in at data capture
    /// <summary>
    /// Obsolete:  C1:  Usage of getting C1 value from here is obsolete . All scalars are retrieved from  GeometryParameters under StorageScalarOrder.Removed .
    /// </summary>
    public static Guid C1 = new Guid(" 3da62fb6-7048-47a7-a2d8-9f172141b2bd");
    /// <summary>
    /// Obsolete: C2: Usage of getting C2 value from here is obsolete . All scalars are retrieved from  GeometryParameters under StorageScalarOrder.Removed .
    /// </summary>
    public static Guid C2 = new Guid(" fce57654-6e70-4dac-b484-290f909bc1d4");

    //status Page
    public static Guid StatusWhatToDisplay = new Guid(" 20A30338-DB6F-4898-B30C-25F773B0D73F");
    /// <summary>
    /// The Status identifiers back the fields shown on the status readout while a run is in
    /// progress.
    /// </summary>
    public static Guid StatusPointNumber = new Guid(" 6CC337B4-5A16-4ed1-96DF-AC7481BEA809");
    public static Guid StatusPointNumberOfCount = new Guid(" {86345487-C169-47D7-BB83-EF67B0364470}");
    public static Guid StatusNumberOfPoints = new Guid(" 72056273-AC38-44db-AC44-53C33021964D");
    public static Guid StatusText1 = new Guid(" 18111C32-CD35-4b6a-99FF-82C85A1382C6");
    public static Guid StatusText2 = new Guid(" 704AF001-7F29-4c8d-9944-1AF37188A5AC");
    public static Guid StatusText3 = new Guid(" 823DC95D-4427-43aa-AA33-F9AFCAFA6E17");
    public static Guid StatusRequiredValue = new Guid(" 6CCF1CC4-F6F9-4041-BE5A-8CB82340AF34");
    public static Guid StatusCurrentValue = new Guid(" D154714C-0697-46a9-8AB2-417A4DA0387D");
    public static Guid StatusTimeTaken = new Guid(" 2CA58D2D-8F4C-4671-9F13-0DDE1064A0B0");
    public static Guid StatusTimeLeft = new Guid(" 83DC6CEF-629A-4a7f-B564-478C573C4C8C");
    public static Guid StatusPointsLeft = new Guid(" {6EA560FC-2EDB-429f-BC62-4F65D2A3D662}");

    //Recovery stuff
    public static Guid RecoveryTorque = new Guid(" 95CE1C60-D42B-4b66-A6C0-B4E4F43FC56B");
    public static Guid RecoveryDisplacement = new Guid(" D355639F-651B-4e64-A72D-BD5B25DB3BA6");
    public static Guid RecoveryGap = new Guid(" A06E353F-C41A-4527-9595-9AD77929F13E");
    public static Guid RecoveryForce = new Guid(" 594FFD97-8B4B-427e-9E2D-5E7543DCA31B");
    public static Guid RecoveryLinearDisplacement = new Guid(" 44ED3865-ED7D-4ed9-8588-0E36CB0009CC");
    /// <summary>
    /// Holds a tick count in the recovery group, per the name.
    /// </summary>
    public static Guid UpdateTickCnt = new Guid(" D8148854-74EF-47f1-918E-412CF15396C5");
    public static Guid ShearRate = new Guid(" dcb4060c-227a-4a27-b9f6-7a5888d7094f");
    public static Guid RecoverableStrain = new Guid(" A482E3CA-D038-412e-8414-D35D62DD4999");
    public static Guid NonRecoverableStrain = new Guid(" C0E55C81-D744-493d-9A32-57CFDBAEC7F3");
    public static Guid RecoveryStrain = new Guid(" 38B5B1C4-6A4D-4921-9C14-71528E2B957C");
    public static Guid RecoveryStress = new Guid(" 470B469E-BA78-4bed-B52A-8E1C93114A64");
    public static Guid RecoveryTimeOffset = new Guid(" 10BDB87A-C24C-4a74-8ABE-1051EA8FA133");
    public static Guid EquilibriumCompliance = new Guid(" 6e3a28a5-c695-4710-9e5e-9057df7860c4");

    /// <summary>
    /// The AtStart values record instrument readings captured when the run begins, and pair with
    /// the Recovery values above.
    /// </summary>
    public static Guid DisplacementAtStart = new Guid(" FB352D99-695A-4762-91D2-CAD8A274184B");
    public static Guid LinearDisplacementAtStart = new Guid(" 17F38CB8-7E3F-4e0c-8744-A5970CE8FCF5");
    public static Guid TorqueAtStart = new Guid(" DF670AA5-F846-4b29-B7DA-CA3D78B90320");
    public static Guid ForceAtStart = new Guid(" 947457E9-0F89-4fef-A07A-EC24EEF6E3F1");
    public static Guid GapAtStart = new Guid(" EBF8371D-CC47-4674-AC3C-F257EB7F0421");
    /// <summary>
    /// Its note says it holds a ProcedureType value.
    /// </summary>
    public static Guid RealTimeProcTypeG = new Guid(" 4946E1CB-4CF9-4274-9312-238D9F935CC1"); //ProcedureType
    public static Guid RealTimeRampType = new Guid(" {7188D0CA-43AC-40cb-BA15-83873D4FA1EE}");


    /// <summary>
    /// "Similiar" is spelled this way in the member name. Renaming it changes every reference,
    /// though the Guid stays the same.
    /// </summary>
    public static Guid ProcedureMergeSimiliar = new Guid(" F1865B2B-2546-3fd5-B41C-A72CFA99689C");

    public static Guid TempCntrlCameraLightG =
        new Guid(" F224D370-BEFA-47f4-970E-275945EA1C35"); //used for bit mask back from instrument

    public static Guid TempCntrlCameraLightCmdG =
        new Guid(" 4E859B87-4AD8-48c1-8BEC-68FF42924F36"); //only use this one to send commands

    //DMA SCALARS

    public static Guid Eta0 = new Guid(" 644f9195-6430-4cc4-acff-7fbc3b230f0e");
    /// <summary>
    /// The DMA scalars hold fitted model values from dynamic mechanical analysis.
    /// </summary>
    public static Guid J0 = new Guid(" 9634f8e9-93db-4a37-93ee-4d3ae8c81952");

    public static Guid RetardationJ = new Guid(" 08baaaf1-e7ee-44e7-bc75-dd1be29a8844");
    /// <summary>
    /// Its note says it is stored in the optimized short form, as are the others marked the same
    /// way below.
    /// </summary>
    public static Guid RetardationL = new Guid(" 9e915be6-df56-4ffd-81a2-5f5f298ea924"); //optimized short
    public static Guid RetardationTime = new Guid(" 64b36c47-bb05-48a8-8d5a-b37e4c5fd481"); //optimized short

    public static Guid RelaxationG = new Guid(" a48dfc66-3c98-435e-ab0d-cf3c778961d8");
    public static Guid RelaxationTime = new Guid(" 58d9f649-6c77-46e1-bc5c-2694453bfd34"); //optimized short
    public static Guid Ge = new Guid(" eeef434f-429d-40b0-a83f-d1f4a7518c55");
    public static Guid RelaxationH = new Guid(" 6d6e2171-d83d-46b8-b209-3b5db7a3e380"); //optimized short

    public static Guid Temperature = new Guid(" f79c919e-6fa6-4856-92f8-6e5868f792f5"); //optimized short
    public static Guid AngularFrequency = new Guid(" fa189102-89f7-4723-860d-82df3fd58ce5"); //optimized short


    /// <summary>
    /// These flags control whether the matching sample fields are shown. The values themselves use
    /// SampleFluidDensity and SamplePoissonsRatio.
    /// </summary>
    public static Guid ShowSampleFluidDensity = new Guid(" {D51CCB9A-3C5F-4abe-910B-9D35939CAC5F}");
    public static Guid ShowSamplePoissonsRatio = new Guid(" {283DECE7-9C48-4a64-B3BE-3A12105D1E9C}");

    //Startup, monitor, initial values, etc values for the general procedures

    //GPC relevant start-up and initial values
    public static Guid Mz = new Guid(" 239ee3f3-ec28-4084-a38c-54445870e038");
    /// <summary>
    /// The GPC start-up values, with Mz, Mn and Mw under their usual molecular weight names.
    /// </summary>
    public static Guid Mn = new Guid(" f9ada45b-aff0-43f4-b34d-44f993dd340b");
    public static Guid Mw = new Guid(" 90f1a3f6-5d3b-4937-8242-f1eef505e7f7");
    public static Guid Material = new Guid(" E723E701-2C79-463b-AB63-93978AD7F353");


    //DSC/MDSC scalars 
    /// <summary>
    ///     True if we have a linear ramp conditioning in the Proc used for this data
    /// </summary>
    public static Guid IsLinear = new Guid(" 679A7C50-F00E-4cbb-94AE-A29518AA18A2");

    public static Guid Enthalpy = new Guid(" 239EB6CD-B3A9-4039-9C8F-D51815EE09E4");
    /// <summary>
    /// The Unsigned variants are separate keys beside the signed values, so signed and unsigned
    /// results are stored side by side.
    /// </summary>
    public static Guid EnthalpyNormalized = new Guid(" 55F7932B-132F-426B-805F-B4EA81A60089");
    public static Guid EnthalpyUnsigned = new Guid(" D4F75DF3-DD8C-4ECA-889F-98A6D09503A9");
    public static Guid EnthalpyNormalizedUnsigned = new Guid(" 6ED6123B-0A4D-4604-A8E5-09996AC43972");
    public static Guid OnsetTemperature = new Guid(" 25A223D1-0D2D-4379-846A-1F8484F1B0FF");
    public static Guid OnsetCalSlope = new Guid(" 528D14EB-2EAD-45EF-8BAB-8466A5CF0C89");
    public static Guid ConversionNormalized = new Guid(" F8549248-3AE5-4D68-B4F5-F874B6EF4EDD");
    public static Guid ConversionDerivative = new Guid(" A0DE95D2-A8E2-4385-93BF-C15A4AAF413C");
    public static Guid FullFileName = new Guid(" {922E411A-534A-4C1A-9E53-619DC3ED853E}");
    public static Guid OriginalFileName = new Guid(" {3B0A300D-0D84-4413-9F9C-FD6EE637D688}");
    public static Guid RunDateTime = new Guid(" {C45EF436-79A5-4B54-A399-5AF90842AAF5}");
    public static Guid Area = new Guid(" 2440d558-b86a-4739-9f71-9e6f2caa013c");
    public static Guid AreaUnsigned = new Guid(" 9D314B7D-F592-40E9-BED4-7AA64CE784B5");

    /// <summary>
    /// Its note says it holds the company from the customer's additional information.
    /// </summary>
    public static Guid CompanyName =
        new Guid(" {D0AC71F9-F013-4A4C-B30B-235F74537868}"); //Customer Additional Information - Company.

    /// <summary>
    /// The SpeedTest identifiers record timing and memory readings as separate stored values.
    /// </summary>
    public static Guid SpeedTestTimeToAddZoneAndVariables = new Guid(" {B0E64263-E1CE-4C0F-A05A-46E9BA359144}");
    public static Guid SpeedTestTimeToFinishZoneCreationTransaction = new Guid(" {4D0AE5AB-A6D4-4E7B-887E-6797F0AECD1A}");
    public static Guid SpeedTestTimeToStartZoneCreationTransaction = new Guid(" {57D85127-00DD-4342-A8ED-4A7195BD961A}");
    public static Guid SpeedTestAvailable = new Guid(" {78AE24D1-304C-45D8-9AF6-CDF6DAFF4813}");
    public static Guid SpeedTestPages = new Guid(" {341EFEC8-2868-4711-9C6F-2D70298F9F35}");
    public static Guid SpeedTestBytesAllocated = new Guid(" {613989E3-1631-4B00-96F2-D2F996E7640E}");
    public static Guid SpeedTestPhysicalPercentage = new Guid(" {1E847D4A-8026-4913-8E03-EE361C8814B9}");
    public static Guid SpeedTestVirtualPercentage = new Guid(" {37B22C37-1530-4967-AD32-97AEEB964F55}");
    public static Guid SpeedTestCPUPercent = new Guid(" {75817B44-562D-488A-A12A-3B294C0ED53E}");


    //Analysis model
    public static Guid AnalysisModelTypeId = new Guid(" {5AD20EE9-1DE5-4827-A7EC-D4E12F573BC8}");

    public static Guid HeatingRate = new Guid(" A132F08C-0BE6-481F-AB31-3CFB53CC5C12");
    public static Guid ThermalInstrumentMode = new Guid(" 1CBD8A1F-EA8E-4902-903E-9A130E490C10");
    public static Guid ThermalPanType = new Guid(" {0EF19498-1EB5-4ECD-98E9-F23CCDB8EA5D}");
    public static Guid ThermalReferencePanMass = new Guid(" AD4F52A3-84E2-4D04-9C6C-E706D7685E6B");
    public static Guid ThermalReferencePanNumber = new Guid(" 9377FDBF-3A7B-4EF2-A9E8-3A332377962C");
    public static Guid ThermalSamplePanMass = new Guid(" 271EF7E8-C910-452C-A067-249997E78809");
    public static Guid ThermalSamplePanNumber = new Guid(" 73A20FED-2B29-461E-8D1D-7E5E68939C48");
    public static Guid ThermalSampleSize = new Guid(" 2C4B6EB9-FDA7-4FAA-802E-465430223DA1");
    /// <summary>
    /// This identifier and the next have no leading space, unlike most here. That makes no
    /// difference to the parsed value.
    /// </summary>
    public static Guid CoinCellCapacityMah = new Guid("C0E1F2A3-B4C5-46D7-8E9F-0A1B2C3D4E5F");
    /// <summary>
    /// Holds the capacity as it stood at run time, kept apart from CoinCellCapacityMah.
    /// </summary>
    public static Guid CoinCellCapacityMahAtRun = new Guid("D1F2E3A4-C5D6-47E8-9F0A-1B2C3D4E5F06");
    public static Guid ThermalReferenceSize = new Guid(" 5015FB2B-754C-4600-8613-F5AD76B0CD3A");
    public static Guid StepName = new Guid(" {FF15516B-8F19-4C16-8823-BFFF3C0B0E8A}");
    /// <summary>
    /// Its note gives the analysis bucket type as its storage location.
    /// </summary>
    public static Guid TriosVersionNumber = new Guid(" {ED6FEA85-481A-41F3-ACAC-9D5BF88F23F7}"); //BucketType: analysis


    public static Guid Thixotropy = new Guid(" 8c08c258-ac0b-42ee-b04e-97b2985043ee");
    public static Guid NormalizedThixotropy = new Guid(" 8759311f-abd2-4530-a177-c29fa453aa75");
    public static Guid AdditionalFileInformation1 = new Guid(" {C3179905-1BB6-4E07-83E6-3B77410A98A7}");
    public static Guid AdditionalFileInformation2 = new Guid(" {AAD15D75-A7B3-475D-82FA-D8A265DBE9A2}");
    public static Guid AdditionalFileInformation3 = new Guid(" {34E52ECB-0FBE-4E0A-A388-9A8259A010ED}");
    public static Guid DeltaCPUnsigned = new Guid(" {2D9F7FE9-DB79-4390-9F61-059EDE992E75}");
    public static Guid DeltaCP = new Guid(" {ED21759D-D07B-4F84-A8F2-E062FC27F975}");
    public static Guid QValue = new Guid(" BC7CA905-9AC7-47de-AFE2-D29EA32C423C");
    public static Guid FTRecastHarmonicsApplied = new Guid(" 68A6B8FA-F83C-4ed4-8AE6-F8295E47F2C9");

    public static Guid ElasticModulus = new Guid(" d4e17b9f-d8e6-48e6-82e9-92ce371f8113");
    public static Guid SolventViscosity = new Guid(" 992944ad-dc9f-413a-9489-e21287ca48fe");
    public static Guid PolymericViscosity = new Guid(" c8634134-20f4-456e-9d05-bb54e69cc7e9");
    public static Guid NV = new Guid(" 11bba7c8-0ca1-4182-860f-1df7764ec6a2");
    public static Guid J = new Guid(" 08b0db78-a841-42f3-bc04-027321192c55");

    public static Guid QSParameters = new Guid(" {5FE76F47-3642-4EA9-8D6E-EED9657B44E2}");

    //Hidden off sample scalars

    public static Guid HideSampleMergeZones = new Guid(" {276F21E3-5964-486F-9D1B-F325EC3157E0}"); //Bool - not replicated

    /// <summary>
    /// Each KCellOnsetSlope number comes as a set: the base key is a relative location, B is the
    /// location on the first side relative to the data, and C holds the curve values. Keep all
    /// three together when adding a slope.
    /// </summary>
    public static Guid KCellOnsetSlope1 = new Guid(" 85c660be-f110-434c-bdc3-a0863348eb05"); //A relative location.

    public static Guid KCellOnsetSlope1B =
        new Guid(" 7cb6bd06-3bc5-4953-9782-dea807c7bd68"); //The location on the first side relative to the data. 

    public static Guid KCellOnsetSlope1C = new Guid(" 2d63bea0-f499-483c-9ba8-3772872052ca"); //Values for the curve 1

    public static Guid KCellOnsetSlope2 = new Guid(" 988870ec-6d69-4f38-aa1c-f019ba3edb5a"); //A relative location.

    public static Guid KCellOnsetSlope2B =
        new Guid(" a650fafc-ce85-484c-b8f5-982d2efb31ea"); //The location on the first side relative to the data. 

    public static Guid KCellOnsetSlope2C = new Guid(" f5296d31-1b66-44e3-86a3-b90e336c993d"); //Values for the curve 2

    public static Guid KCellOnsetSlope3 = new Guid(" f317613f-b42d-41ac-a75c-47e2073728fe"); //A relative location.

    public static Guid KCellOnsetSlope3B =
        new Guid(" f93c006d-daf8-40c8-92d9-910d8504fcb4"); //The location on the first side relative to the data. 

    public static Guid KCellOnsetSlope3C = new Guid(" 4220c5e2-e72d-4286-9cef-55e8291a8315"); // "Values for the curve 3"

    public static Guid KCellOnsetSlope4 = new Guid(" 7b7d75d6-1364-46b9-9a57-f43d22a76ad9"); // "A relative location."

    public static Guid KCellOnsetSlope4B =
        new Guid(" 0add7f47-f6e8-4801-aa7b-1bd6b48080b0"); // "The location on the first side relative to the data. "

    public static Guid KCellOnsetSlope4C = new Guid(" 766d0c25-fe45-4ec8-9635-9a6aa868e646"); //"Values for the curve 4"

    public static Guid KCellOnsetSlope5 = new Guid(" 0e0eacfe-02cb-4d7c-b236-704adf5142a2"); //"A relative location." 

    public static Guid KCellOnsetSlope5B =
        new Guid(" fc49f253-29e1-40d2-a1a4-9012d101c8f8"); // "The location on the first side relative to the data. "

    public static Guid KCellOnsetSlope5C = new Guid(" c723324f-36b6-402b-b9b1-384769415a04"); //"Values for the curve 5"

    //Batching 

    /// <summary>
    ///     True if we have a batch x-axis
    /// </summary>
    public static Guid HasBatching = new Guid("fcfc3303-e805-489e-a608-1ba83bfeb17d");

    #region AutoAnalysis scalars

    /// <summary>
    /// True if the user wishes to have an analysis template is applied to their file.
    /// </summary>
    public static Guid ApplyAnalysisTemplate = new Guid(" d8bc8dd1-918d-48ba-9e6d-69e9b0de9fe9");

    /// <summary>
    /// True if the user wishes to have a report template is applied to their file.
    /// </summary>
    public static Guid ApplyReportTemplate = new Guid(" 52146511-ef26-4a08-b623-5617b43504eb");

    /// <summary>
    /// True if a record of the Modulated command is required in the control chart database.
    /// </summary>
    public static Guid SendResultsToControlChart = new Guid(" e8270994-7644-4f83-98bd-b73b38407c22");

    /// <summary>
    /// Path for the analysis templace applied to your run file.
    /// </summary>
    public static Guid AnalysisTemplatePath = new Guid(" 156d59d0-1f4b-42fb-b51e-13f932cd93ce");

    /// <summary>
    /// Path for the report template applied to your run file.
    /// </summary>
    public static Guid ReportTemplatePath = new Guid(" 407b0fc2-6921-44aa-bcab-49406967fe65");

    /// <summary>
    /// Path for the control chart database that you want your results sent to.
    /// Null if no storage is required.
    /// </summary>
    public static Guid ControlChartPath = new Guid(" fa268270-d11c-46fb-8d08-d498f77b2a22");

    #endregion AutoAnalysis scalars

    /// <summary>
    /// True if a procedure is in express mode when being replicated. Used to know what list of conditions to use later in the analysis.
    /// </summary>
    public static Guid ProcedureExpressMode = new Guid("3815644b-b3d4-4bcf-87cf-7a75baecb5fb");

    /// <summary>
    /// Temp Exotherm is down scalar, True if the exotherm direction is down, False if the exotherm direction is up
    /// </summary>
    public static Guid IsExothermDown = new Guid("1AC6B687-898C-4BB0-BB24-CB9314093FDD");

    /// <summary>
    /// The login user performing Run or Modulate at the time of run start.
    /// </summary>
    public static Guid LoggedInUserAtRunStart = new Guid("{C6440F27-C6FB-4ED9-B08A-D5EAF8FA4F99}");

    /// <summary>
    /// From/IgnoreBreaks setting saved at run start for display purposes.
    /// </summary>
    public static Guid FromIgnoreBreaksInData = new Guid(" AB20948E-ED2C-4D89-913C-4F390A1C2984");

    /// <summary>
    /// Per-file summary ramp type from a TGA/SDT data file (Constant Ramp, Step-Iso, etc.).
    /// </summary>
    public static Guid DataRampType = new Guid(" 79503a35-4f44-4768-87dd-46dfa97aabfb");

    /// <summary>
    /// BGDM gas 4 type.
    /// </summary>
    public static Guid BgdmGas4Type = new Guid(" 4a59d4d8-2151-48ce-86a7-eaf712a7bf86");

    /// <summary>
    /// Xplore zone progress percentage.
    /// </summary>
    public static Guid PercentProgress = new Guid(" {64671A8E-CC61-494A-8DCC-D63500758599}");
}
