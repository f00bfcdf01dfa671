using System;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// VariableConstants provides the Ids for the Variables that 
    /// are used in the Asphalt program. These are used to access
    /// the variables either through the app.variables, commongraph
    /// or other Variable interfaces. Never meant to be externally
    /// set.
    /// </summary>
    public static class AsphaltVariableConstants
    {
        /// <summary>
        /// The sample name.
        /// </summary>
        public static Guid AsphaltSampleName = new Guid(" {F7D0EAE7-403C-4BD3-A3F6-8F391C0D818D}");
        /// <summary>
        /// The operator.
        /// </summary>
        public static Guid AsphaltOperator = new Guid(" {C77CA65C-56F3-41A6-98F7-93130E854790}");
        /// <summary>
        /// The file name.
        /// </summary>
        public static Guid AsphaltFileName = new Guid(" {C643BC19-4313-405C-A669-1AEB52E57FE5}");
        /// <summary>
        /// The project.
        /// </summary>
        public static Guid AsphaltProject = new Guid(" {8AE46163-8EA8-4C5F-B63F-A563D9DBA607}");
        /// <summary>
        /// The notes.
        /// </summary>
        public static Guid AsphaltNotes = new Guid(" {4A65BEE5-FF65-45D1-BEE7-1727134200AD}");
        /// <summary>
        /// The number of tests type.
        /// </summary>
        public static Guid AsphaltNumberOfTestsType = new Guid(" {C926B3F4-D75D-4755-ACFC-4DC6920ADEB6}");
        /// <summary>
        /// The initial temperature.
        /// </summary>
        public static Guid AsphaltInitialTemperature = new Guid(" {5F687054-C5F9-4F86-AAB6-03E208F70C3C}");
        /// <summary>
        /// The asphalt loading temperature
        /// </summary>
        public static Guid AsphaltLoadingTemperature = new Guid(" {A9C41F1D-E89A-4A58-BF72-6B7AD3E3560E}");
        /// <summary>
        /// The additional temperature
        /// </summary>
        public static Guid AsphaltAdditionalTemperature = new Guid(" {BD159524-A8D5-4036-ADFB-DA1D9129EB4C}");
        /// <summary>
        /// The initial temperature show.
        /// </summary>
        public static Guid AsphaltInitialTemperatureShow = new Guid(" {D729834D-AEBD-49EE-B07D-3719C9ECC32D}");
        /// <summary>
        /// The reset temperature show.
        /// </summary>
        public static Guid AsphaltResetTemperatureShow = new Guid(" {E4B28EFC-1CFB-4292-BCDD-63C007921242}");
        /// <summary>
        /// The temperature step.
        /// </summary>
        public static Guid AsphaltTemperatureStep = new Guid(" {9E345077-1C53-4A5D-BD10-9DE0390D2C5E}");
        /// <summary>
        /// The temperature.
        /// </summary>
        public static Guid AsphaltTestTemperature = new Guid(" {AAF6E434-5F3E-4319-AD5D-53A9EC0769ED}");
        /// <summary>
        /// The reset temperature.
        /// </summary>
        public static Guid AsphaltResetTemperature = new Guid(" {D8EF0B80-1DE6-428A-87BD-DC2D3DFF899D}");
        /// <summary>
        /// Uses the same ID as AsphaltScalarIds.AsphaltEquilibrationTime, so both classes reach the
        /// same variable.
        /// </summary>
        public static Guid AsphaltEquilibrationTime = new Guid(" {79B4A6E5-6EAB-439A-9F27-D49AD271D9D7}");
        /// <summary>
        /// Matches AsphaltScalarIds.AsphaltTrimGapOffset. The two copies have to be changed
        /// together.
        /// </summary>
        public static Guid AsphaltTrimGapOffset = new Guid(" {87E95864-403D-4507-81D5-1181252AD2C9}");
        /// <summary>
        /// Asphalt loading temperature for pav samples
        /// </summary>
        public static Guid AsphaltPavLoadingTemperature = new Guid(" {FE9863BB-029D-44E0-889F-8736D270E3AF}");
        /// <summary>
        /// Whether or not to use the tooling for autocalibration that comes with the UHP-CalroVex prototype kit
        /// This kit includes an aluminum 8mm mating plate that limits peltier acceleration
        /// It also prevents the UHP from dipping.
        /// </summary>
        public static Guid AsphaltUseAutoCalibrationKit = new Guid(" {2B235440-CCD5-4E6F-AAA4-8388DB876D83}");

        /// <summary>
        /// The asphalt asphalt model description
        /// </summary>
        public static Guid AsphaltModelDescription = new Guid(" {329C8DCE-539B-45AE-81DE-6250E7492E16}");
        /// <summary>
        /// The asphalt asphalt bearing description
        /// </summary>
        public static Guid AsphaltBearingTypeDescription = new Guid(" {56A0055E-BC34-4BA1-BC0E-86143AD8D89E}");
        /// <summary>
        /// The asphalt asphalt temperature control description
        /// </summary>
        public static Guid AsphaltTemperatureControlDescription = new Guid(" {DDE9C8D2-0E0C-4410-B850-A33FDCE2F2E3}");
        /// <summary>
        /// The temperature set point
        /// </summary>
        public static Guid AsphaltTemperatureSetPoint = new Guid(" {621FBFF7-4AEB-4BC3-BDD4-178B233AC18C}");
        /// <summary>
        /// The asphalt asphalt temperature range
        /// </summary>
        public static Guid AsphaltTemperatureRange = new Guid(" {48BBF159-F646-4049-A1F6-E27D3A1035B6}");
        /// <summary>
        /// These IDs are repeated in AsphaltScalarIds. A change made in only one class would split
        /// the lookups.
        /// </summary>
        public static Guid AsphaltTemperatureRange1 = new Guid(" {E3388C24-4AC7-4502-9F8F-16B5814C3C63}");
        /// <summary>
        /// Must stay identical to AsphaltScalarIds.AsphaltTemperatureRange2.
        /// </summary>
        public static Guid AsphaltTemperatureRange2 = new Guid(" {1C5A1D3A-E46E-407D-A53C-C0A0E2789290}");

        /// <summary>
        /// The temperature reading.
        /// </summary>
        public static Guid AsphaltTemperatureReading = new Guid(" {026FA6DD-7505-4A9D-853D-4FF140978344}");

        /// <summary>
        /// The resistance reading.
        /// </summary>
        public static Guid AsphaltResistanceReading = new Guid(" {FE02EB58-2D6E-42A4-9114-61FB07F6FD85}");

        /// <summary>
        /// The check temperature.
        /// </summary>
        public static Guid AsphaltCheckTemperature = new Guid(" {66D1CF29-DD40-4B3C-8815-D769D424ED52}");

        /// <summary>
        /// The check equilibration time.
        /// </summary>
        public static Guid AsphaltCheckEquilibrationTime = new Guid(" {CA0BBD1A-BF63-4888-904A-1E22CF430AE3}");
       /// <summary>
       /// The file date time constant
       /// </summary>
        public static Guid AsphaltFileDateTime = new Guid(" {55746DC7-8E02-4CEC-B41A-F6915D29C6ED}");

        /// <summary>
        /// The asphalt analysis results
        /// </summary>
        public static Guid AsphaltAnalysisResults = new Guid(" {E4B0E907-A142-4D30-8717-6BEC557D2BD2}");

        /// <summary>
        /// The fail temperature value
        /// </summary>
        public static Guid AsphaltFailTemperature = new Guid(" {F60BD157-B7D2-4949-931B-2C0405820C39}");
        /// <summary>
        /// Has the same ID as AsphaltScalarIds.AsphaltFailGraph.
        /// </summary>
        public static Guid AsphaltFailGraph = new Guid(" {E7C7A5BC-EA23-4F9F-9C13-8120433028B3}");

        /// <summary>
        /// The asphalt mscr value table
        /// </summary>
        public static Guid AsphaltMSCRValueTable = new Guid(" {6E9B075B-AC56-4B0F-A9AF-10668A317EBA}");
        /// <summary>
        /// The asphalt test temperature values
        /// </summary>
        public static Guid AsphaltTemperatureValues = new Guid(" {E9732A7B-D18B-4762-B496-186336AB48C5}");
        

        /// <summary>
        /// The asphalt heading
        /// </summary>
        public static Guid AsphaltHeading = new Guid(" {6C60CD85-0B5A-4A72-A0F5-5F77D7DB97CF}");
    
        /// <summary>
        /// The Guid parser trims the leading space in the literal. A string that cannot be parsed
        /// would make the type initializer throw, and then every member of this class would fail.
        /// </summary>
        public static Guid AsphaltReportText=new Guid(" {85380C23-6778-437F-941D-423081097277}");
        /// <summary>
        /// Has the same ID as AsphaltScalarIds.AsphaltTemperatureCount, so both names resolve to
        /// one variable.
        /// </summary>
        public static Guid AsphaltInteger=new Guid(" {DA671A39-FB01-40CA-A142-C57D41C8847A}");
        /// <summary>
        /// Used by callers as the ID for a date and time value.
        /// </summary>
        public static Guid AsphaltDateTime=new Guid(" {36C64943-7825-4E9B-AB16-13F5B6351AD9}");
       /// <summary>
       /// Has the same ID as AsphaltScalarIds.AsphaltOldTemperatureSpan.
       /// </summary>
       public static Guid AsphaltTemperatureSpan=new Guid(" {4B0115B0-FDBA-4D7A-A718-1EA7A7958E73}");
       /// <summary>
       /// Has the same ID as AsphaltScalarIds.AsphaltOldTemperatureOffset.
       /// </summary>
       public static Guid AsphaltTemperatureOffset=new Guid(" {70D019AB-620A-4E0F-A54C-A17B46CE678C}");
       /// <summary>
       /// Must match AsphaltScalarIds.AsphaltSpanOffsetCorrelation.
       /// </summary>
       public static Guid AsphaltSpanOffsetCorrelation=new Guid(" {C77C0861-40D5-463F-9DFF-EC089EA17A90}");
       /// <summary>
       /// Also defined in AsphaltScalarIds. Both values must stay equal.
       /// </summary>
       public static Guid AsphaltGeometryDiameterFormat=new Guid(" {771AC4F7-547B-457D-B108-569303DD6109}");
       /// <summary>
       /// Also defined in AsphaltScalarIds with the same value.
       /// </summary>
       public static Guid AsphaltGeometryGapFormat=new Guid(" {B4C02AE0-52F2-4C50-94D5-D53013FDB16A}");
       /// <summary>
       /// Used by callers as an ID for a string.
       /// </summary>
       public static Guid AsphaltNoNameString=new Guid(" {98549B6F-78E9-4D45-9A19-00B12CABD59C}");
       /// <summary>
       /// Used by callers as an ID for a point number.
       /// </summary>
       public static Guid AsphaltPointNumber=new Guid(" {F639E7A0-7DAF-45D1-AE3F-9DD22D5A1745}");
       /// <summary>
       /// Has the same ID as AsphaltScalarIds.AsphaltPassFail.
       /// </summary>
       public static Guid AsphaltPassFail=new Guid(" {DD439682-86E1-4053-875F-A59A771A84C2}");
       /// <summary>
       /// This field is not declared in AsphaltScalarIds.
       /// </summary>
       public static Guid AsphaltMSCRStrain = new Guid(" {3026D443-3FB9-4758-9EDA-E3DCE2F7259F}");

       /// <summary>
       /// Must match the field of the same name in AsphaltScalarIds.
       /// </summary>
       public static Guid AsphaltLASTestUserPercentStrain = new Guid(" {8BE1213D-8A9F-4F97-92F0-BE839A5E5ADE}");

       /// <summary>
       /// Also defined in AsphaltScalarIds. AsphaltFatigueModelParameterB is only found there.
       /// </summary>
       public static Guid AsphaltFatigueModelParameterA = new Guid(" {C068B0FD-72DC-4A25-A335-8A8F22441E95}");
       /// <summary>
       /// These three must match their copies in AsphaltScalarIds.
       /// </summary>
       public static Guid AsphaltFatiguePerformanceParameterUser = new Guid(" {1B6A7AC6-E31C-4CFF-BA76-7A7E842972E9}");
       public static Guid AsphaltFatiguePerformanceParameter2Point5 = new Guid(" {B57D2D77-D115-411F-8DF1-6C90824E9D48}");
       public static Guid AsphaltFatiguePerformanceParameter5 = new Guid(" {62201972-9708-4635-BB3E-BB5E346252C5}");
        /// <summary>
        /// Must match AsphaltScalarIds.AsphaltFatigueModelAlpha.
        /// </summary>
        public static Guid AsphaltFatigueModelAlpha = new Guid(" {407BF53E-3066-4E0D-962C-40456CFCCCDB}");
        /// <summary>
        /// This field is not declared in AsphaltScalarIds.
        /// </summary>
        public static Guid AsphaltDamageIntensity = new Guid(" {5E356CD0-E1BC-4701-B10C-87CE6785D9EF}");
        /// <summary>
        /// This field is not declared in AsphaltScalarIds.
        /// </summary>
        public static Guid AsphaltGStarRatio = new Guid(" {6D2CED4C-1E86-42EA-9D94-B974647A8D52}");
        /// <summary>
        /// Must match AsphaltScalarIds.AsphaltMSCR100MPaCycles.
        /// </summary>
        public static Guid AsphaltMSCR100MPaCycles=new Guid(" {42D9F46D-D04C-4BD6-A84B-A5DF4D6AE795}");
    }
}
