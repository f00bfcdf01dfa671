using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    ///     The asphalt scalar global ids.
    /// </summary>
    public static class AsphaltScalarIds
    {
        #region Static Fields

        /// <summary>
        ///     The asphalt sample name.
        /// </summary>
        public static Guid AsphaltSampleName = new Guid(" {F7D0EAE7-403C-4BD3-A3F6-8F391C0D818D}");

        /// <summary>
        ///     The asphalt operator.
        /// </summary>
        public static Guid AsphaltOperator = new Guid(" {C77CA65C-56F3-41A6-98F7-93130E854790}");

        /// <summary>
        ///     The asphalt file name.
        /// </summary>
        public static Guid AsphaltFileName = new Guid(" {C643BC19-4313-405C-A669-1AEB52E57FE5}");

        /// <summary>
        ///     The asphalt project.
        /// </summary>
        public static Guid AsphaltProject = new Guid(" {8AE46163-8EA8-4C5F-B63F-A563D9DBA607}");

        /// <summary>
        ///     The asphalt notes.
        /// </summary>
        public static Guid AsphaltNotes = new Guid(" {4A65BEE5-FF65-45D1-BEE7-1727134200AD}");

        /// <summary>
        ///     The asphalt number of tests.
        /// </summary>
        public static Guid AsphaltNumberOfTests = new Guid(" {1C68CC22-6886-48A1-A33C-FCAF54419185}");

        /// <summary>
        ///     The asphalt number of tests type.
        /// </summary>
        public static Guid AsphaltNumberOfTestsType = new Guid(" {C926B3F4-D75D-4755-ACFC-4DC6920ADEB6}");

        /// <summary>
        ///     The asphalt initial temperature.
        /// </summary>
        public static Guid AsphaltInitialTemperature = new Guid(" {5F687054-C5F9-4F86-AAB6-03E208F70C3C}");

        /// <summary>
        ///     The asphalt assphalt loading temperature
        /// </summary>
        public static Guid AsphaltLoadingTemperature = new Guid(" {A9C41F1D-E89A-4A58-BF72-6B7AD3E3560E}");

        /// <summary>
        ///     The asphalt additional temperatures
        /// </summary>
        public static Guid AsphaltAdditionalTemperature = new Guid(" {BD159524-A8D5-4036-ADFB-DA1D9129EB4C}");

        /// <summary>
        ///     The asphalt temperature step.
        /// </summary>
        public static Guid AsphaltTemperatureStep = new Guid(" {9E345077-1C53-4A5D-BD10-9DE0390D2C5E}");

        /// <summary>
        ///     The asphalt test temperature.
        /// </summary>
        public static Guid AsphaltTestTemperature = new Guid(" {AAF6E434-5F3E-4319-AD5D-53A9EC0769ED}");

        /// <summary>
        ///     The asphalt reset temperature.
        /// </summary>
        public static Guid AsphaltResetTemperature = new Guid(" {D8EF0B80-1DE6-428A-87BD-DC2D3DFF899D}");

        /// <summary>
        ///     The asphalt equilibration time.
        /// </summary>
        public static Guid AsphaltEquilibrationTime = new Guid(" {79B4A6E5-6EAB-439A-9F27-D49AD271D9D7}");

        /// <summary>
        ///     The asphalt trim gap offset.
        /// </summary>
        public static Guid AsphaltTrimGapOffset = new Guid(" {87E95864-403D-4507-81D5-1181252AD2C9}");

        /// <summary>
        ///     The asphalt number of tests show.
        /// </summary>
        public static Guid AsphaltNumberOfTestsShow = new Guid(" {0D52B8D6-6A01-41FF-9D66-358343C82549}");

        /// <summary>
        ///     The asphalt prompt number of tests.
        /// </summary>
        public static Guid AsphaltPromptNumberOfTests = new Guid(" {90442E7A-F7B7-4D23-993C-13235C11CC58}");

        /// <summary>
        ///     The asphalt initial temperature show.
        /// </summary>
        public static Guid AsphaltInitialTemperatureShow = new Guid(" {D729834D-AEBD-49EE-B07D-3719C9ECC32D}");

        /// <summary>
        ///     The asphalt reset temperature show.
        /// </summary>
        public static Guid AsphaltResetTemperatureShow = new Guid(" {E4B28EFC-1CFB-4292-BCDD-63C007921242}");

        /// <summary>
        ///     The asphalt equilibration time use common.
        /// </summary>
        public static Guid AsphaltEquilibrationTimeUseCommon = new Guid(" {BAE56BEB-1E00-4B46-8423-2B39620AE2DC}");

        /// <summary>
        ///     The asphalt trim gap offset use common.
        /// </summary>
        public static Guid AsphaltTrimGapOffsetUseCommon = new Guid(" {54A1DAEE-EA39-4C87-8D07-B15A6825CC63}");


        /// <summary>
        ///     The asphalt prompt for additional temperatures.
        /// </summary>
        public static Guid AsphaltPromptForAdditionalTemperatures = new Guid(" {B0C181CE-155A-4351-B36E-B98D748069E9}");


        /// <summary>
        ///     The asphalt prompt for Linearity Check.
        /// </summary>
        public static Guid AsphaltPromptForLinearityCheck = new Guid(" {2C9791EC-1BBF-4859-9053-2F5AE563C885}");


        /// <summary>
        ///     The asphalt number of cycles.
        /// </summary>
        public static Guid AsphaltNumberOfCycles = new Guid(" {43C5092C-4C4E-4237-B69C-CE09D14BF1CA}");

        /// <summary>
        ///     Asphalt loading temperature for pav samples
        /// </summary>
        public static Guid AsphaltPavLoadingTemperature = new Guid(" {FE9863BB-029D-44E0-889F-8736D270E3AF}");


        /// <summary>
        /// Whether or not to use the cannon thermistor for calibration checks
        /// </summary>
        public static Guid AsphaltUseCannonThermistor = new Guid(" {A9D9AF29-4943-4318-BB06-8B81CBE0539C}");

        /// <summary>
        /// Whether or not to use the tooling for autocalibration that comes with the UHP-CalroVex prototype kit
        /// This kit includes an aluminum 8mm mating plate that limits peltier acceleration
        /// It also prevents the UHP from dipping.
        /// </summary>
        public static Guid AsphaltUseAutoCalibrationKit = new Guid(" {2B235440-CCD5-4E6F-AAA4-8388DB876D83}");


        /// <summary>
        ///     The asphalt do print.
        /// </summary>
        public static Guid AsphaltDoPrint = new Guid(" {061997A9-13F7-4607-AE6E-DA5E7E2B5BFF}");

        /// <summary>
        ///     The asphalt last result available.
        /// </summary>
        public static Guid AsphaltLastResultAvailable = new Guid(" {A462583B-30A2-47B9-B553-DA76E6364A12}");

        /// <summary>
        ///     Whether or not to show the last result table.
        /// </summary>
        public static Guid AsphaltShowLastResultTable = new Guid(" {EC309B01-9F5F-4C28-B9A6-3228BBA67870}");

        /// <summary>
        ///     The asphalt pass fail.
        /// </summary>
        public static Guid AsphaltPassFail = new Guid(" {DD439682-86E1-4053-875F-A59A771A84C2}");

        /// <summary>
        ///     The asphalt pass text.
        /// </summary>
        public static Guid AsphaltPassText = new Guid(" {7AD7E598-BE5E-4EE8-A64F-EB7B116ABCAB}");

        /// <summary>
        ///     The asphalt fail text.
        /// </summary>
        public static Guid AsphaltFailText = new Guid(" {82EBBBC5-BC49-48FB-ABD1-239692EE4C66}");

        /// <summary>
        ///     The asphalt last result title.
        /// </summary>
        public static Guid AsphaltLastResultTitle = new Guid(" {A1398B67-AC68-490D-9648-E34A8950A0ED}");

        /// <summary>
        ///     Wheter or not there is a last result to display
        /// </summary>
        public static Guid AsphaltHasLastResult = new Guid(" {57DE9106-C64A-42F9-91F1-2590A4C5C999}");

        /// <summary>
        /// Whether or not to zero the gap with the geometry immersed
        /// </summary>
        public static Guid AsphaltZeroGapWithGeometryImmersed = new Guid(" {76F52EF0-B07F-464E-9113-A6F20B236DFF}");

        /// <summary>
        ///     Whether or not to print the report after the results
        /// </summary>
        public static Guid AsphaltPrintoutAfterCompletion = new Guid(" {9B08D6EC-5B9B-4F88-AD7D-2CCA463AE941}");

        /// <summary>
        ///     Whether or not to save a pdf version of the report after the results
        /// </summary>
        public static Guid AsphaltGeneratePdf = new Guid(" {039EE159-189A-46CC-81F1-AC81A1AFF381}");

        /// <summary>
        ///     The asphalt asphalt model description
        /// </summary>
        public static Guid AsphaltModelDescription = new Guid(" {329C8DCE-539B-45AE-81DE-6250E7492E16}");

        /// <summary>
        ///     The asphalt asphalt bearing description
        /// </summary>
        public static Guid AsphaltBearingTypeDescription = new Guid(" {56A0055E-BC34-4BA1-BC0E-86143AD8D89E}");

        /// <summary>
        ///     The asphalt temperature control description
        /// </summary>
        public static Guid AsphaltTemperatureControlDescription = new Guid(" {DDE9C8D2-0E0C-4410-B850-A33FDCE2F2E3}");

        /// <summary>
        ///     The asphalt temperature set point
        /// </summary>
        public static Guid AsphaltTemperatureSetPoint = new Guid(" {621FBFF7-4AEB-4BC3-BDD4-178B233AC18C}");

        /// <summary>
        ///     The asphalt asphalt temperature range
        /// </summary>
        public static Guid AsphaltTemperatureRange = new Guid(" {48BBF159-F646-4049-A1F6-E27D3A1035B6}");

        /// <summary>
        /// The ranges are split into a base range and two numbered ranges, each with its own ID.
        /// The same values appear in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltTemperatureRange1 = new Guid(" {E3388C24-4AC7-4502-9F8F-16B5814C3C63}");

        /// <summary>
        /// Must stay identical to AsphaltVariableConstants.AsphaltTemperatureRange2.
        /// </summary>
        public static Guid AsphaltTemperatureRange2 = new Guid(" {1C5A1D3A-E46E-407D-A53C-C0A0E2789290}");

        /// <summary>
        /// The asphalt temperature reading.
        /// </summary>
        public static Guid AsphaltTemperatureReading = new Guid(" {026FA6DD-7505-4A9D-853D-4FF140978344}");

        /// <summary>
        /// The resistance reading.
        /// </summary>
        public static Guid AsphaltResistanceReading = new Guid(" {FE02EB58-2D6E-42A4-9114-61FB07F6FD85}");

        /// <summary>
        /// The asphalt temperature check temperature.
        /// </summary>
        public static Guid AsphaltCheckTemperature = new Guid(" {66D1CF29-DD40-4B3C-8815-D769D424ED52}");

        /// <summary>
        /// The asphalt temperature check equilibration time.
        /// </summary>
        public static Guid AsphaltCheckEquilibrationTime = new Guid(" {CA0BBD1A-BF63-4888-904A-1E22CF430AE3}");

        /// <summary>
        /// Holds its own ID. There is no copy of it in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltUpdateOffsetIfInRange = new Guid(" {5DF5D858-D86B-4EE7-91CC-649F5B621B47}");

        /// <summary>
        ///     The geometry diameter.
        /// </summary>
        public static Guid AsphaltGeometryDiameter = new Guid(" {0D4FBD63-5E9E-4737-9D8C-599DDD1ABFC1}");

        /// <summary>
        ///     The geometry diameter format.
        /// </summary>
        public static Guid AsphaltGeometryDiameterFormat = new Guid(" {771AC4F7-547B-457D-B108-569303DD6109}");

        /// <summary>
        ///     The Asphalt geometry gap.
        /// </summary>
        public static Guid AsphaltGeometryGap = new Guid(" {DA6B129D-64BA-427F-ABC4-B840808F08F2}");

        /// <summary>
        ///     The geometry gap format.
        /// </summary>
        public static Guid AsphaltGeometryGapFormat = new Guid(" {B4C02AE0-52F2-4C50-94D5-D53013FDB16A}");

        /// <summary>
        ///     The asphalt file date time.
        /// </summary>
        public static Guid AsphaltFileDateTime = new Guid(" {55746DC7-8E02-4CEC-B41A-F6915D29C6ED}");

        /// <summary>
        ///     The asphalt mscr value table
        /// </summary>
        public static Guid AsphaltMSCRValueTable = new Guid(" {6E9B075B-AC56-4B0F-A9AF-10668A317EBA}");

        /// <summary>
        ///     The asphalt sample temperature
        /// </summary>
        public static Guid AsphaltTemperatureValues = new Guid(" {E9732A7B-D18B-4762-B496-186336AB48C5}");

        /// <summary>
        /// One ID for each test temperature slot, 1 to 8. A ninth slot would need a new field here.
        /// </summary>
        public static Guid AsphaltTemperature1Values = new Guid(" {C81C085F-B135-4B06-821B-59F63D01EF8E}");


        /// <summary>
        /// Second temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature2Values = new Guid(" {680AABDF-E8C0-4B75-8D9C-288D3A0FA0E9}");


        /// <summary>
        /// Third temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature3Values = new Guid(" {7F004E81-12AC-45F2-934F-816861799305}");


        /// <summary>
        /// Fourth temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature4Values = new Guid(" {F54CFA85-60B5-4355-A76B-1454349CB68C}");

        /// <summary>
        /// Fifth temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature5Values = new Guid(" {BC7AAA2A-0622-4285-927A-FED51B85FF36}");


        /// <summary>
        /// Sixth temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature6Values = new Guid(" {E1908B71-EDA9-47EB-BAC6-3C94C401AA82}");


        /// <summary>
        /// Seventh temperature slot.
        /// </summary>
        public static Guid AsphaltTemperature7Values = new Guid(" {6E5EC91A-8ACE-498F-9FD2-DB82C7FA0C6C}");


        /// <summary>
        /// Eighth temperature slot, the last one defined.
        /// </summary>
        public static Guid AsphaltTemperature8Values = new Guid(" {1D558FFF-47F9-4F28-963A-20D0248F9057}");

        /// <summary>
        ///     The asphalt analysis results
        /// </summary>
        public static Guid AsphaltAnalysisResults = new Guid(" {E4B0E907-A142-4D30-8717-6BEC557D2BD2}");


        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltFailTemperature.
        /// </summary>
        public static Guid AsphaltFailTemperature = new Guid(" {F60BD157-B7D2-4949-931B-2C0405820C39}");


        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltFailGraph.
        /// </summary>
        public static Guid AsphaltFailGraph = new Guid(" {E7C7A5BC-EA23-4F9F-9C13-8120433028B3}");

        /// <summary>
        /// Holds its own ID, separate from the fail graph and fail temperature IDs.
        /// </summary>
        public static Guid AsphaltShowFailureInformation = new Guid(" {80A24EF7-6652-4B91-8E58-7050358A5975}");

        /// <summary>
        ///     The asphalt page number.
        /// </summary>
        public static Guid AsphaltPageNumber = new Guid(" {5512BE6A-454E-43BD-910F-09D0A3325435}");

        /// <summary>
        ///     The asphalt heading.
        /// </summary>
        public static Guid AsphaltHeading = new Guid(" {6C60CD85-0B5A-4A72-A0F5-5F77D7DB97CF}");

        /// <summary>
        ///     The asphalt test information.
        /// </summary>
        public static Guid AsphaltTestTemperatureInformation = new Guid(" {CFAF3E7D-13CD-4BA3-ACBA-5D95CF58027D}");

        /// <summary>
        ///     The asphalt temperature value.
        /// </summary>
        public static Guid AsphaltTestTemperatureValue = new Guid(" {8E80E62B-F9DC-4F41-AC6E-267323C72B85}");

        /// <summary>
        /// The "1" and "2" sets each have their own IDs. The Difference pair below also has
        /// separate IDs of its own.
        /// </summary>
        public static Guid AsphaltAveragePercentRecovery1 = new Guid(" {DEAF2E47-426F-4F09-B443-76F90D258D3D}");
        public static Guid AsphaltNonRecoverableCompliance1 = new Guid(" {FF6393B4-E130-4A59-A558-E6EC03AD6042}");

        /// <summary>
        /// Second set of results. Its IDs are separate from the first set.
        /// </summary>
        public static Guid AsphaltAveragePercentRecovery2 = new Guid(" {E8924AC5-FB0D-468C-96D0-DB276ECAEBD4}");
        public static Guid AsphaltNonRecoverableCompliance2 = new Guid(" {0EAA2EAD-37B3-4F74-90CC-FEDC684175FC}");

        /// <summary>
        /// Separate IDs for the differences between set 1 and set 2.
        /// </summary>
        public static Guid AsphaltAveragePercentRecoveryDifference = new Guid(" {94594B53-DF9E-40DD-AD83-0210915AB5BD}");
        public static Guid AsphaltNonRecoverableComplianceDifference = new Guid(" {79B00E3A-91BA-4F45-A6F6-74848A97C9FD}");

        /// <summary>
        /// Holds its own ID.
        /// </summary>
        public static Guid AsphaltRepeatCount = new Guid(" {B430EE20-E9EB-493D-9E7F-F99B937D295C}");
        public static Guid AsphaltTestName = new Guid(" {1EB91BA7-E895-4ECB-96B4-D42B87F3EDCF}");

        /// <summary>
        /// Holds its own ID, apart from the three temperature range IDs above.
        /// </summary>
        public static Guid AsphaltTemperatureRangeCalibrated = new Guid(" {2EDD7751-1842-4EF6-AD6E-04AAE3AAFDD8}");

        /// <summary>
        /// Has the same ID as AsphaltVariableConstants.AsphaltInteger, so the two names reach one
        /// variable.
        /// </summary>
        public static Guid AsphaltTemperatureCount = new Guid(" {DA671A39-FB01-40CA-A142-C57D41C8847A}");

        /// <summary>
        /// Has the same ID as AsphaltVariableConstants.AsphaltTemperatureSpan. The "New" span uses
        /// a different ID.
        /// </summary>
        public static Guid AsphaltOldTemperatureSpan = new Guid(" {4B0115B0-FDBA-4D7A-A718-1EA7A7958E73}");

        /// <summary>
        /// Has no copy in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltNewTemperatureSpan = new Guid(" {0E74054E-6F2F-405B-AB41-0990E172CE61}");

        /// <summary>
        /// Has the same ID as AsphaltVariableConstants.AsphaltTemperatureOffset. The "New" offset
        /// below uses a different ID.
        /// </summary>
        public static Guid AsphaltOldTemperatureOffset = new Guid(" {70D019AB-620A-4E0F-A54C-A17B46CE678C}");
        public static Guid AsphaltNewTemperatureOffset = new Guid(" {A55CFF3B-E407-41FE-A858-C15E52013E3E}");
        /// <summary>
        /// The prompt ID is different from the correlation ID on the field below.
        /// </summary>
        public static Guid AsphaltSpanOffsetCorrelationPrompt = new Guid(" {994959D7-B157-49DF-B088-9D421937F701}");

        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltSpanOffsetCorrelation.
        /// </summary>
        public static Guid AsphaltSpanOffsetCorrelation = new Guid(" {C77C0861-40D5-463F-9DFF-EC089EA17A90}");

        /// <summary>
        /// This flag has its own ID, separate from the correlation value.
        /// </summary>
        public static Guid AsphaltDoShowSpanOffsetCorrelation = new Guid(" {03892BA6-6982-49F6-99D0-9AEB4F03E014}");

        /// <summary>
        /// The calibration date and the verification date are stored under separate IDs.
        /// </summary>
        public static Guid AsphaltTemperatureRangeCalibrationDate = new Guid(" {5B7B58E2-994E-4536-AA63-192CC53E1C88}");

        /// <summary>
        /// The literal is lower case. Guid parsing ignores case, so the ID is the same as the
        /// upper-case form.
        /// </summary>
        public static Guid AsphaltTemperatureRangeVerificationDate = new Guid(" {e121ad37-a8de-4744-9196-97a57a758ec0}");

        /// <summary>
        /// Diameter ID for the 8mm plate. The 25mm plate below has a separate ID.
        /// </summary>
        public static Guid Asphalt8mmParallelPlateDiameter = new Guid(" {3E03407F-F7B6-42B0-8A59-43C366700C51}");

        public static Guid Asphalt25mmParallelPlateDiameter = new Guid(" {E2155069-6458-4D44-A59B-785C16427983}");

        /// <summary>
        /// One backoff distance for each temperature system. Each has its own ID.
        /// </summary>
        public static Guid AsphaltBackoffDistanceEtc = new Guid(" {B1C15531-E337-4991-9CD5-7B131398F31A}");

        public static Guid AsphaltBackoffDistanceUhp = new Guid(" {CA7DD35A-4738-4740-9B29-5EAABD8CB5CB}");

        public static Guid AsphaltBackoffDistancePeltierPlate = new Guid(" {8F8050B3-2357-4C4D-A516-96FB2CB69DB7}");

        /// <summary>
        /// Holds its own ID.
        /// </summary>
        public static Guid AsphaltMSCRResultAcceptable = new Guid(" {9398B7F6-F954-4D80-9ACE-AD4D1F7E5CF4}");

        /// <summary>
        /// Additional information that may be sent over lab view
        /// </summary>
        public static Guid AsphaltAdditionalInformation = new Guid(" {99AA34C8-A945-4599-A119-055B8848CC8D}");


        /// <summary>
        /// The IDs for the optional procedure all start with AsphaltOptionalProcedure.
        /// </summary>
        public static Guid AsphaltOptionalProcedureFileName = new Guid(" {8925C159-22BF-4AD0-A63E-4D5C049D6124}");
        public static Guid AsphaltOptionalProcedureTemperature = new Guid(" {7381B00B-AA06-4B39-9A95-3F44583652D3}");

        public static Guid AsphaltOptionalProcedureFrequency = new Guid(" {7DFF6C05-C58E-4AEB-9B37-F2E967EF5588}");

        public static Guid AsphaltOptionalProcedureGraph = new Guid(" {100E2A74-F5AC-4C04-9597-8F4C11604FC1}");

        public static Guid AsphaltOptionalProcedureValues = new Guid(" {BEE2BDAE-6A20-4239-A3DF-4472C95275CC}");

        public static Guid AsphaltOptionalProcedureResult = new Guid(" {A82FC3C9-5B99-4D31-A132-40A4AA594B95}");

        /// <summary>
        /// Holds its own ID.
        /// </summary>
        public static Guid AsphaltSecondaryPrompt = new Guid(" {4C7724DE-A2A3-4A8F-B6E0-CC0EA9F77845}");

        /// <summary>
        /// The current gradient calibration values. The "Old" variants below use separate IDs.
        /// </summary>
        public static Guid AsphaltUHPGradientCalibrationOffset = new Guid(" {718D9C44-D6C5-4254-85B3-A64A5B11FDD0}");


        public static Guid AsphaltUHPGradientCalibrationSpan = new Guid(" {956EBDC4-4E13-40DD-8F8E-39212A4F723B}");

        /// <summary>
        /// Both "...Old" and "AsphaltOld..." names exist for the offset and the span. All four have
        /// different IDs.
        /// </summary>
        public static Guid AsphaltUHPGradientCalibrationOffsetOld = new Guid(" {E2AB83DA-8540-424B-B8A5-73D04A6803FB}");


        public static Guid AsphaltUHPGradientCalibrationSpanOld = new Guid(" {B265C3A2-8687-4064-A2A5-B41BA8B12A1B}");


        /// <summary>
        /// Its ID is different from AsphaltUHPGradientCalibrationOffsetOld.
        /// </summary>
        public static Guid AsphaltOldUHPGradientCalibrationOffset = new Guid(" {8D3DF7FF-3A34-4AAA-8629-CDFBAF4E49C5}");

        public static Guid AsphaltOldUHPGradientCalibrationSpan = new Guid(" {C206DB70-C2E6-471E-A9C9-3A4A86C6FE93}");

        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltLASTestUserPercentStrain.
        /// </summary>
        public static Guid AsphaltLASTestUserPercentStrain = new Guid(" {8BE1213D-8A9F-4F97-92F0-BE839A5E5ADE}");

        /// <summary>
        /// Must match the copy in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltFatigueModelParameterA = new Guid(" {C068B0FD-72DC-4A25-A335-8A8F22441E95}");

        /// <summary>
        /// This field is not declared in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltFatigueModelParameterB = new Guid(" {5EEC58F4-5CEE-485C-B47C-51F7858974C0}");


        /// <summary>
        /// These three must match their copies in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltFatiguePerformanceParameterUser = new Guid(" {1B6A7AC6-E31C-4CFF-BA76-7A7E842972E9}");
        public static Guid AsphaltFatiguePerformanceParameter2Point5 = new Guid(" {B57D2D77-D115-411F-8DF1-6C90824E9D48}");
        public static Guid AsphaltFatiguePerformanceParameter5 = new Guid(" {62201972-9708-4635-BB3E-BB5E346252C5}");


        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltFatigueModelAlpha.
        /// </summary>
        public static Guid AsphaltFatigueModelAlpha = new Guid(" {407BF53E-3066-4E0D-962C-40456CFCCCDB}");

        /// <summary>
        /// This field is not declared in AsphaltVariableConstants.
        /// </summary>
        public static Guid AsphaltDamageGraph = new Guid(" {2E84D0BC-4DDC-4A4A-A6A8-8FEEF5C27E5B}");

        /// <summary>
        /// Must match AsphaltVariableConstants.AsphaltMSCR100MPaCycles.
        /// </summary>
        public static Guid AsphaltMSCR100MPaCycles = new Guid(" {42D9F46D-D04C-4BD6-A84B-A5DF4D6AE795}");

        #endregion
    }
}
