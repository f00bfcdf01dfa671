/*
 * Holds several hundred fixed Guid identifiers as public static fields of one class that has no
 * methods and no instance state. The Guid(string) constructor builds each field from a string
 * literal when the type is first initialised, so a field gives the same 128-bit value in every
 * run. No initialiser refers to another field, so declaration order only sets the order in which
 * the literals are parsed. Guid is a struct, so each read hands the caller its own copy. The
 * protected constructor leaves the fields to be reached through the class name.
 */
using System;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /*Protected class creation*/
    public class RheologyVariableConstants
    {
        /*Protected class creation*/
        protected RheologyVariableConstants()
        {
        }


        #region Procedure_Variables
        //OWCh
        public static Guid ProcedureOwchControlFrequency = new Guid( " F1A2B3C4-D5E6-47F8-9A0B-C1D2E3F4A5B6" );
        /// <summary>
        /// Every literal in the class goes through the Guid(string) constructor. It trims leading
        /// and trailing white space and reads hex digits without regard to case, so neither the
        /// space inside the quotes nor the mix of upper and lower case changes any stored value. A
        /// literal that fails to parse throws FormatException inside the static initialiser. The
        /// runtime then raises TypeInitializationException on that access and on every later use of
        /// any field of the class.
        /// </summary>
        public static Guid ProcedureOwchControlAngularFrequency = new Guid( " 80C83218-CE67-4688-AE64-A58C928D7E50" );
        public static Guid ProcedureOwchMaxFrequencyTimeFactor = new Guid( " F5E6F7A8-B9C0-41D2-E3F4-A7B8C9D0E1F2" );
        public static Guid ProcedureOwchPhaseAngleShift = new Guid( " F6F7A8B9-C0D1-42E3-F4A5-B8C9D0E1F2A3" );
        public static Guid ProcedureOwchCorrelationVariable = new Guid( " F9C0D1E2-F3A4-45B6-C7D8-E1F2A3B4C5D6" );
        /// <summary>
        /// The braced literal is accepted by the same constructor and yields the same sixteen bytes
        /// as the plain hyphenated form, so the braces carry no meaning. Guid.ToString() with no
        /// format renders lowercase hyphenated text without braces or the leading space. Any text
        /// comparison against these values therefore has to go through parsing or Guid equality
        /// rather than matching the literal as written.
        /// </summary>
        public static Guid ProcedurePhaseAlternation = new Guid( " {81A45F72-08E0-458D-8452-3A73442FED7C}" );
        /// <summary>
        /// This key's name contains ProcedureOwchControlFrequency, but the two values are unrelated
        /// 128-bit numbers. Nothing in the class ties a key to another key whose name it extends,
        /// so the two never compare equal.
        /// </summary>
        public static Guid ProcedureOwchSetAutostrainControlFrequency = new Guid( " B1C2D3E4-F5A6-4798-B012-C3D4E5F60718" );

        // oscillatory - strain
        public static Guid ProcedureOscillatoryStrain = new Guid( " 829a9bd9-5c61-4076-87a7-0879da51c331" );
        /// <summary>
        /// The oscillatory strain keys come in pairs, an absolute form and a Percent form, for the
        /// start value, end value, discrete list and increment. The two members of a pair are
        /// separate keys that never compare equal. The class keeps no factor that links the two
        /// forms, so any conversion between them belongs to the code that reads the values.
        /// </summary>
        public static Guid ProcedureOscillatoryStrainPercent = new Guid( " cdc6646c-170a-41cb-b202-c6d62108dffc" );
        public static Guid ProcedureOscillatoryStrainRate = new Guid( " 05122fd9-7f34-4d12-99b9-470f06ad109f" );
        public static Guid ProcedureEndOscillatoryStrain = new Guid( " 9ab30ab3-5565-4dda-a2ef-0e36dc2d1a6f" );
        public static Guid ProcedureEndOscillatoryStrainPercent = new Guid( " 1423ce96-0b91-47ac-8e6b-fadf95effa32" );
        /// <summary>
        /// The Discrete keys have plural names and sit beside the range keys for start, end and
        /// increment. The class gives no rule on whether a discrete list and a range may both be
        /// set, so that choice rests with whoever reads these keys.
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryStrains = new Guid( " 72ba1444-a93f-46be-80dd-2772915f5887" );
        public static Guid ProcedureDiscreteOscillatoryStrainPercents = new Guid( " 9d65819c-a02a-4b9d-8a2f-682ea50683d7" );
        public static Guid ProcedureOscillatoryStrainIncrement = new Guid( " 5f64b0ee-11b9-4f81-84f0-51f44cf017d5" );
        public static Guid ProcedureOscillatoryStrainPercentIncrement = new Guid( " be7adc8e-3b69-4c9c-a6bf-d3b54e7fe946" );
        /// <summary>
        /// ProcedureStrain and the keys after it drop the Oscillatory prefix yet sit under the
        /// oscillatory strain header. The // headers are layout only and the compiler attaches no
        /// field to them, so moving a field between groups changes nothing at run time.
        /// </summary>
        public static Guid ProcedureStrain = new Guid( " 146b6fa8-81f1-4a7d-9455-eb5c998682dd" ); 
        public static Guid ProcedureEndStrain = new Guid( " 15ea319a-9c80-4a60-9b53-439278baf9b6" );
        public static Guid ProcedureStrainPercent = new Guid( " b9f617a7-6dff-4816-a767-0c17b6dbf71d" );
        public static Guid ProcedureEndStrainPercent = new Guid( " 6a62d6d8-08f0-4f09-90b9-6c88a9dd55e5" );
        public static Guid ProcedureStrainIncrement = new Guid( " 5b7dbefb-88b2-4ddc-abcc-6c89b38f7f1f" );
        /// <summary>
        /// Min and Max keys exist for both the absolute and the Percent strain forms, four distinct
        /// values in all. The class states no ordering between a minimum and a maximum, so any
        /// check that one does not exceed the other has to happen where the values are used.
        /// </summary>
        public static Guid ProcedureMinStrain = new Guid( " 1837a57a-4a28-40ba-8d09-2015aaa2879f" );
        public static Guid ProcedureMaxStrain = new Guid( " f60adff0-a58d-4d42-8f90-57f0d115279d" );
        public static Guid ProcedureMinStrainPercent = new Guid( " DAFEEE20-743A-452C-8184-50669D2CD854" );
        public static Guid ProcedureMaxStrainPercent = new Guid( " D6BC4674-C3A4-49BD-8327-3328B47EDEB3" );
        public static Guid ProcedureStrainAdjust = new Guid( " 9f99f08f-63f6-41b2-b826-995364171ae7" );

        // oscillatory - stress
        public static Guid ProcedureOscillatoryStress = new Guid( " 898e8da8-aaf7-4c7f-b03c-d28bda2b2157" );
        /// <summary>
        /// The stress group follows the strain layout of start, end, discrete list and increment,
        /// in both oscillatory and plain form. It has no Percent variants, so a Percent strain key
        /// has no stress counterpart to look up.
        /// </summary>
        public static Guid ProcedureEndOscillatoryStress = new Guid( " 14877f9d-efdb-44a4-a7b7-bf5d735b4bcb" );
        public static Guid ProcedureDiscreteOscillatoryStresses = new Guid( " b765de87-395b-4553-be21-2ad03ad3acf2" );
        public static Guid ProcedureOscillatoryStressIncrement = new Guid( " 7667310d-f67b-4801-bc10-a00a087caff3" );
        public static Guid ProcedureStress = new Guid( " 52b9409a-f997-40eb-9e50-364726897dba" );
        /// <summary>
        /// The literals of ProcedureInitialStress and ProcedureFinalStress differ only in their
        /// first group and share the other four. Guid equality compares all sixteen bytes, so they
        /// are distinct keys. An edit to either literal still has to keep them apart, because two
        /// fields holding one value could not be told from each other.
        /// </summary>
        public static Guid ProcedureInitialStress = new Guid( " 1118b68a-21c2-4df9-bbd1-4dc58c55970c" );
        public static Guid ProcedureFinalStress = new Guid( " 48c8b68a-21c2-4df9-bbd1-4dc58c55970c" );
        /// <summary>
        /// ProcedureEndStress is a separate key from ProcedureFinalStress. The class defines no
        /// relation between an End value and a Final value, so each is looked up on its own.
        /// </summary>
        public static Guid ProcedureEndStress = new Guid( " 7df9263c-2292-48f9-8f21-12fc5d6f3ca5" );
        public static Guid ProcedureDiscreteStresses = new Guid( " 2f28769d-4726-47f3-af4c-352d45ecbb4c" );
        public static Guid ProcedureStressIncrement = new Guid( " e58b86a4-4093-4489-8fac-35088209d3e5" );


        // oscillatory - torque
        public static Guid ProcedureOscillatoryTorque = new Guid( " f823a0f8-bbe5-45cb-88bf-5497e93a27db" );
        /// <summary>
        /// Torque keys repeat the oscillatory and plain pattern of start, end, discrete list and
        /// increment used for strain and stress. The plain torque keys list increment before
        /// discrete, which only changes reading order.
        /// </summary>
        public static Guid ProcedureEndOscillatoryTorque = new Guid( " 88a7cdcc-4f06-46a3-8c0e-7c08caadfcb4" );
        public static Guid ProcedureDiscreteOscillatoryTorques = new Guid( " 7844ae15-2cc5-4434-9986-86f21c715941" );
        public static Guid ProcedureOscillatoryTorqueIncrement = new Guid( " e5c7eec9-3b2d-49c8-9dd2-2da7ee1012b0" );
        public static Guid ProcedureTorque = new Guid( " 50018dfe-5f25-4eab-b2f9-25ae9676b692" );
        public static Guid ProcedureEndTorque = new Guid( " 78960ad3-8bcc-45eb-a5f9-81aa2062d6c8" );
        public static Guid ProcedureTorqueIncrement = new Guid( " 16b0fff7-8b32-46a1-9527-5033b23e278d" );
        public static Guid ProcedureDiscreteTorques = new Guid( " ae96d279-f8dc-4a6c-85cf-670ef0544c65" );
        /// <summary>
        /// Min and Max torque are followed by Min and Max force in the same group. The header names
        /// only torque, but grouping has no effect on the values, and the force pair has no
        /// oscillatory or increment keys beside it.
        /// </summary>
        public static Guid ProcedureMinTorque = new Guid( " a8132784-ca01-4b32-9b75-302df072d793" );
        public static Guid ProcedureMaxTorque = new Guid(" b1fed0f3-19aa-48e3-aa3c-39781f4a27a7");
        public static Guid ProcedureMinForce = new Guid(" 2744363a-6149-4bfa-8a92-7ce29a04cf08");
        public static Guid ProcedureMaxForce = new Guid(" fc2896be-3566-4087-82b4-8c050d5ef02a");
        // oscillatory - displacement
        public static Guid ProcedureOscillatoryDisplacement = new Guid( " 3fc86d76-be46-429a-a8be-13c42222ce07" );
        /// <summary>
        /// Displacement keys exist with and without the Linear qualifier, and with and without
        /// Oscillatory, as distinct values. A Linear key never equals its unqualified namesake, so
        /// a reader that picks one form gets nothing stored under the other.
        /// </summary>
        public static Guid ProcedureOscillatoryLinearDisplacement = new Guid( " 5CBB96F1-885D-4BAE-B1CC-8DB847310DED" );
        public static Guid ProcedureEndOscillatoryDisplacement = new Guid( " ae1ceb89-c1f5-4a41-974e-bb629cd85c5e" );
        public static Guid ProcedureDiscreteOscillatoryDisplacements = new Guid( " 65afe77e-b167-4deb-be65-d9b9ca70871c" );
        public static Guid ProcedureOscillatoryDisplacementIncrement = new Guid( " 7b7ed82c-44c5-4dfd-9d5e-8ce01bdc9265" );
        public static Guid ProcedureDisplacement = new Guid( " ba20c474-8218-437d-a852-260c1e009c49" );
        public static Guid ProcedureLinearDisplacement = new Guid(" 9BFFD7D9-31E1-4A71-A817-2218D6F7182B" );
        public static Guid ProcedureEndLinearDisplacement = new Guid( " f6a4589d-a2ce-4c7c-bf73-3502c18e8f0c" );
        /// <summary>
        /// ProcedureLinearDisplacementIncr shortens the suffix that ProcedureDisplacementIncrement
        /// and most other increment keys spell out in full. ProcedureOrthoStrainRatioPercentIncr
        /// and ProcedureOrthoStrainRatioIncr do the same, so a search for increment keys by name
        /// must match both Incr and Increment.
        /// </summary>
        public static Guid ProcedureLinearDisplacementIncr = new Guid( " A359ED26-AE19-4B32-A632-B7E543E0E6C7" );
        public static Guid ProcedureDisplacementIncrement = new Guid( " e34a24cc-b1c0-4dfc-8504-0536699b8ce6" );


        /// <summary>
        /// These three time keys carry no header and follow the displacement block directly.
        /// ProcedureMeasurementTime, ProcedureDelayBeforeMeasure and ProcedureTotalTime are
        /// independent values, and the class computes no total from the other two.
        /// </summary>
        public static Guid ProcedureMeasurementTime = new Guid(" d121ca17-7a1e-4468-842c-3bc43ae28918");
        public static Guid ProcedureDelayBeforeMeasure = new Guid( " ed4cdb3f-b49f-4157-8c73-d5c87df1441f" );
        public static Guid ProcedureTotalTime = new Guid( " bc26dd45-b40c-4e8a-9984-8e488c2cc4cb" );

        //oscillatory - frequency
        public static Guid ProcedureFrequency = new Guid( " 746bfb70-3f07-4806-aa87-652caf60bd86" );
        /// <summary>
        /// Frequency keys exist in plain and Angular form, each with start, end, discrete list and
        /// increment. The class holds no conversion factor between them, such as the 2π that
        /// relates angular to cyclic frequency, so any conversion happens where the values are
        /// used.
        /// </summary>
        public static Guid ProcedureEndFrequency = new Guid( " 7ee9ff96-74d8-4258-963e-7277290df90f" );
        public static Guid ProcedureDiscreteFrequencies = new Guid( " cf836884-77f3-4e87-8a0a-0c2debec63ad" );
        public static Guid ProcedureDiscreteAngularFrequencies = new Guid( " 1d6d018b-690b-4412-af01-864f4feeb46e" );
        public static Guid ProcedureAngularFrequency = new Guid( " fb45215a-4fad-4f0d-8c8a-ccbd04ebc808" );
        public static Guid ProcedureEndAngularFrequency = new Guid( " 1330be7e-9513-499d-9f65-28824eae9ca6" );
        /// <summary>
        /// ProcedureFrequencyType sits beside ProcedureFrequencyTypeSelect, declared further down,
        /// as a separate key. The class declares no enumeration for either, so the values they may
        /// hold are not listed here.
        /// </summary>
        public static Guid ProcedureFrequencyType = new Guid( " 995aff7d-c9a7-4e9e-a21f-e4e2d480dc7d" );
        public static Guid ProcedureFinalType = new Guid( " a857efb9-3397-4941-bb86-c3af432a59db" );
        /// <summary>
        /// ProcedureInitialType and ProcedureFinalType share every group of their literals except
        /// the first. They still compare unequal, because Guid equality covers all sixteen bytes,
        /// and they are separate from ProcedureInitialStress and ProcedureFinalStress, whose
        /// literals follow a similar pattern.
        /// </summary>
        public static Guid ProcedureInitialType = new Guid( " 1117efb9-3397-4941-bb86-c3af432a59db" );
        
       
        /// <summary>
        /// The two frequency increment keys are declared after the Type keys rather than with the
        /// other frequency keys. No initialiser reads another field, so this placement affects only
        /// reading order.
        /// </summary>
        public static Guid ProcedureAngularFrequencyIncrement = new Guid( " 86760d87-b045-44e2-8bb4-6c761c4c2d90" );
        public static Guid ProcedureFrequencyIncrement = new Guid( " e1519729-8d57-4da3-b2f6-caf53b557fa1" );

        //time
        public static Guid ControlTemperature = new Guid(" 7b24b2ad-ce75-49a4-a1d4-ff380c146026");
        /// <summary>
        /// ProcedureTemperature and ProcedureEndTemperature form a start and end pair, and
        /// ProcedureTemperatureRampRate is a third, independent key. The class derives no duration
        /// from these, and ProcedureTemperatureSteps further down is another separate key.
        /// </summary>
        public static Guid ProcedureTemperature = new Guid( " 65e55f55-e3c4-44f5-b010-6678e1c63d0a" );
        public static Guid ProcedureEndTemperature = new Guid( " 6e4d7493-f9e6-4099-84e0-46c85fae54d5" );
        public static Guid ProcedureTemperatureRampRate = new Guid(" a91fd708-bf85-488f-ba90-c569f900190a");
        /// <summary>
        /// Equilibration time has two keys, one plain and one with the AtEnd suffix.
        /// ProcedureEquilibrationEnabled, declared much later, is a third key with no link to
        /// either beyond its name.
        /// </summary>
        public static Guid ProcedureEquilibrationTime = new Guid( " 7973e0a2-024d-4ff2-a4b1-2a86d0cbd5bb" );
        public static Guid ProcedureEquilibrationTimeAtEnd = new Guid( " e2a020f7-389f-49b8-86f9-859597490025" );
        /// <summary>
        /// The three Inherit keys are named after a rate, a duration and a temperature. Each is its
        /// own value and none is derived from the others.
        /// </summary>
        public static Guid ProcedureInheritRate = new Guid( " 7fa59676-477f-4d67-b048-180fcf25e39a" );
        public static Guid ProcedureInheritDuration = new Guid( " f52913ec-ac1d-4cc3-85c2-3b8dd3965881" );
        public static Guid ProcedureInheritTemperature = new Guid( " 301dd1f5-f34f-4163-bf1e-3e2647bb3935" );
        /// <summary>
        /// ProcedureWaitForTemperature has a namesake, ProcedureWaitForEndTemperature, declared
        /// after the sampling keys. The two are distinct values.
        /// </summary>
        public static Guid ProcedureWaitForTemperature = new Guid( " 0ec7d2bc-a6ea-4393-9730-8434448c60cc" );

        /// <summary>
        /// Point-count keys come in two families: frequency-specific ones prefixed
        /// ProcedureFrequency, and general ones without that word, plus a Rate variant for the
        /// linear type. ProcedureLogPointCountType and ProcedureFrequencyLogPointCountType are
        /// different values, so a lookup under one finds nothing stored under the other.
        /// </summary>
        public static Guid ProcedureFrequencyPointsPerDecade = new Guid( " 203807ce-c8f1-4447-8666-f8daee7d2336" );
        public static Guid ProcedureFrequencyNumberOfPoints = new Guid( " e16b12f3-dbc3-4c38-9626-f436a9fbc687" );
        public static Guid ProcedureFrequencyLogPointCountType = new Guid( " b85b520e-cdbb-4914-95f2-dc8ae0ce5192" );
        public static Guid ProcedureFrequencyLinearPointCountType = new Guid( " 57221530-2f03-45f2-8aa0-9531aa4b3c7b" );
        public static Guid ProcedureLogPointCountType = new Guid( " e906fde6-1b7f-4b62-a1c9-aab364e980e8" );
        public static Guid ProcedureLinearPointCountType = new Guid( " 6350e3c3-926d-46d7-bb4e-d973dbd7bdcf" );
        public static Guid ProcedureRateLinearPointCountType = new Guid( " 6c67c586-b4d1-4cdc-a534-f93e2b4a3a06" );

       

        //main transducer
        public static Guid ProcedureSaveWaveform = new Guid( " ea314f7b-323f-49a7-86d8-50c60142d124" );
        // solids analyzer...
        public static Guid ProcedureSaveImage = new Guid( " 74fc9ca0-708a-444b-a712-78663b845851" );
        /// <summary>
        /// ProcedureImageTime follows ProcedureSaveImage under its header. The header is a plain
        /// comment and creates no grouping the compiler or any reflection over the class would see.
        /// </summary>
        public static Guid ProcedureImageTime = new Guid( " 445cb5a7-a3ea-4cfc-ac28-ac64d140ae07" );

        /// <summary>
        /// ProcedureSamplesPerSecond and ProcedureSecondsPerSample are separate keys. The class
        /// does not make one the reciprocal of the other. ProcedureOWChSamplesPerSecond near the
        /// end of the class is a third, unrelated value.
        /// </summary>
        public static Guid ProcedureFastDataSampling = new Guid( " 2027a157-d8d4-434c-ae12-9b0cdc399783" );
        public static Guid ProcedureSamplingRateType = new Guid( " f41dd317-d21e-4ba6-ac8c-69dce844916a");
        public static Guid ProcedureSamplesPerSecond = new Guid( " dad1c637-bf03-49d7-aca9-6af77cb5d0fb" );
        public static Guid ProcedureSecondsPerSample = new Guid( " a273865f-7d8c-4e52-b214-01e018037795" );
        public static Guid ProcedureSamplePoints = new Guid( " 364a9093-a1e3-4f90-86fb-bdf1325a0e92" );

        /// <summary>
        /// The conditioning delay has a Type key plus one amount key in Cycles and one in Seconds.
        /// Both amount keys exist side by side, and nothing here selects between them.
        /// </summary>
        public static Guid ProcedureConditioningDelayType = new Guid( " 6985185a-68dd-4ae9-96c8-a0fca79afb8c" );
        public static Guid ProcedureConditioningDelayCycles = new Guid( " ed553af6-d710-4191-9a44-ded1f9036bbf" );
        public static Guid ProcedureConditioningDelaySeconds = new Guid( " 9a72b145-9fae-4492-8193-2c64c5b0d294" );
        public static Guid ProcedureSamplingCycles = new Guid( " 5b99cf42-f125-44c9-9cd6-5b83ddc1c1b5" );
        /// <summary>
        /// ProcedureSamplingCyclesFull uses the braced literal and ProcedureSamplingCycles the
        /// plain one. Both parse the same way, and the two keys are unrelated values.
        /// </summary>
        public static Guid ProcedureSamplingCyclesFull = new Guid( " {3E911D81-4101-40CE-98F4-156111D8F818}" );
        public static Guid ProcedureShowHarmonics = new Guid( " 11ced7b5-be22-4325-8e65-7e6b03189f4b" );

        /// <summary>
        /// This literal is written in uppercase hex, unlike its neighbours. The constructor reads
        /// hex case-insensitively, and the value prints in lowercase, so the case written here
        /// never shows up in output.
        /// </summary>
        public static Guid ProcedureWaitForEndTemperature = new Guid( " 6B74F59D-5442-4E95-9C50-3E841B2655D0" );

        //adjust
        public static Guid ProcedureDoAdjustCommandStrain = new Guid( " ce740fef-76d8-4000-90ff-d84737f91a8c" );
        public static Guid ProcedureAdjustCommandStrainPercent = new Guid( " 25c1b0b0-efe7-468c-b849-cd68168e8930" );

        //autoten
        public static Guid ControlAutoTensionAdjustment = new Guid( " 8f3f26e7-34f9-48d8-8ce2-fe9de9257374" );
        /// <summary>
        /// Six auto-tension settings have both a Procedure key and a Control key: Adjustment,
        /// Sensitivity, CommandedForce, MaxGap, MinGap and StateType. The Procedure keys for
        /// StateType and its siblings sit under a later header. Each Procedure key and its Control
        /// namesake are different values, so one never stands in for the other.
        /// </summary>
        public static Guid ProcedureAutoTensionAdjustment = new Guid( " cec9c594-0381-4d5c-abfd-fa5ac045cf16" );
        public static Guid ProcedureAutoStrainEnabled = new Guid( " d9fc4b78-8e06-46aa-bf27-cad06ef424d4" );
        public static Guid ProcedureAutoTensionDirection = new Guid( " fd1b099a-caac-4400-b6dc-c7e197195372" );
        public static Guid ProcedureInitalStaticForce = new Guid( " bd01233d-3970-4266-bb91-c3fd747fda96" );
        public static Guid ProcedureAutoTensionSensitivity = new Guid( " d5592ee7-c3e7-4249-aaba-600c974b8acc" );
        public static Guid ProcedureAutoTensionCommandedForce = new Guid( " a2676ef3-79a5-40f2-88d3-d92ff472190d" );
        public static Guid ProcedureAutoTensionMaxGap = new Guid( " eb4bc2b9-a616-4d34-831c-c0e227654900" );
        public static Guid ProcedureAutoTensionMinGap = new Guid( " d7f7e694-58dc-4610-abc0-6f7cc2e789aa" );

        //superpose
        public static Guid ProcedureDoSuperposeFlow = new Guid( " 82e5d1aa-0013-4e7a-ae53-6f4ea68335ea" );
        public static Guid ProcedureSuperposeFlowType = new Guid( " ceff756e-c8cc-47d4-9bfe-5fe625c28c90" );
        public static Guid ProcedureSuperposeFlowRate = new Guid(" 225f227a-8817-42ba-9993-2bfcabdaaa6c");
        public static Guid ProcedureSuperposeFlowStress = new Guid(" 19316106-0976-406e-bb4b-b5004b502b5b");

        /// <summary>
        /// ProcedureOscillationControlledVariable and ProcedureStrainControlledVariable start a
        /// family that continues with the ShearRate, Flow, Axial and Extensional ControlledVariable
        /// keys further down. Each member is a separate value with no ordering among them.
        /// </summary>
        public static Guid ProcedureOscillationControlledVariable = new Guid( " 5f432997-fbe4-4575-b2fc-9aa1789f607c");
        public static Guid ProcedureStrainControlledVariable = new Guid( " acc5872a-cb77-46a4-8c3e-705f538136e9" );
        public static Guid ProcedureFrequencyVariable = new Guid(  " 1c174c6b-fa40-4038-8bbf-1f867f7999dd" );
        /// <summary>
        /// ProcedureName and ProcedureNotes sit among numeric settings. A Guid key carries no type
        /// information, so nothing in the class tells text keys from numeric ones.
        /// </summary>
        public static Guid ProcedureName = new Guid( " 73422437-5ad5-429c-85a2-b3e375d30b5a" );
        public static Guid ProcedureNotes = new Guid( " c5727366-b7d8-4ccd-bde0-3c83bf0d1efa" );
        public static Guid ProcedureFrequencyRampType = new Guid( " fb5358d9-3f5b-49d3-9860-22a3dfcb86b0");
        public static Guid ProcedureFrequencyTypeSelect = new Guid( " 0a6ee319-e641-4515-a347-b0d56fdf2862" );
        public static Guid ProcedureAmplitudeRampType = new Guid( " a238c691-e02e-4f1c-ac9e-44f9c56ec646" );
        public static Guid ProcedureMultiwaveType = new Guid( " 7196e09b-11e2-4f9a-9df5-03ffe4446c3e" );
        /// <summary>
        /// Shear rate has plain, End, Initial and Final keys as four distinct values, plus a
        /// discrete key and an increment key. ProcedureDiscreteShearRate has a singular name while
        /// most other discrete keys are plural, which matters only to name searches.
        /// </summary>
        public static Guid ProcedureShearRate = new Guid( " 01230d21-48b0-49ec-a4a8-e2b1d8f1f600" );
        public static Guid ProcedureInitialShearRate = new Guid(" 111e37cd-3dc1-4fa2-8d3c-88a66adc67dc");
        /// <summary>
        /// ProcedureFinalShearRate shares the last four literal groups with
        /// ProcedureInitialShearRate and differs only in the first. The two compare unequal, and
        /// neither equals ProcedureEndShearRate.
        /// </summary>
        public static Guid ProcedureFinalShearRate = new Guid(" b569e95b-3dc1-4fa2-8d3c-88a66adc67dc");
        public static Guid ProcedureEndShearRate = new Guid(" 0f0e37cd-48c5-4584-aed8-b00536b328d5");
        public static Guid ProcedureDiscreteShearRate = new Guid(" def36e6b-1fff-49b6-bc4c-52f97a44c8de");
        public static Guid ProcedureShearRateIncrement = new Guid(" fce3c871-3faa-426c-abf1-fd83c83ad586");
        /// <summary>
        /// Angular velocity has its own start, end, discrete list and increment keys. They are
        /// distinct from the shear-rate keys above, and the class keeps no factor relating the two.
        /// </summary>
        public static Guid ProcedureAngularVelocity = new Guid(" dcc50766-fabb-42cf-b977-305ed4fcb0e3");
        public static Guid ProcedureEndAngularVelocity = new Guid(" 87c26015-be19-489c-9749-0c8d99d36619");
        public static Guid ProcedureDiscreteAngularVelocities = new Guid(" 4030f118-390d-466e-a0e0-b988873ef64d");
        public static Guid ProcedureAngularVelocityIncrement = new Guid( " 32c1cf71-ca26-43a3-8296-67b374797a8a");
        
        public static Guid ProcedureShearRateControlledVariable = new Guid( " fa97a4a6-98a6-4765-a9b9-19e2a8cef33c");
        public static Guid ProcedureFlowControlledVariable = new Guid(" 0037d690-1254-4324-81ba-9e2a13c806e0");
        /// <summary>
        /// ProcedureInitialStrain is separate from ProcedureStrain,
        /// ProcedureInitialStrainRelaxation and ProcedureFinalStrain. Each of these strain-named
        /// keys is its own value.
        /// </summary>
        public static Guid ProcedureInitialStrain = new Guid(" c57a0a5d-a02d-49b1-98cd-8dcc75d52d18");

        //flow
        public static Guid ProcedurePointsPerDecade = new Guid(" d2fb79dc-92c3-4354-a9ba-f6ffc23597f2");
        public static Guid ProcedureTotalPoints = new Guid(" d3106798-2cd4-4214-93b7-9432218d1e00");
        public static Guid ProcedureNumberOfPoints = new Guid(" c44371f5-321e-46c0-95f1-b2b4da16dba1");
        public static Guid ProcedureSteadyStateSensing = new Guid( " 314b6407-c0c4-44c4-a5f2-f29328793b32" );
        /// <summary>
        /// ProcedureRotationDirection, ProcedureSteadyTwoDirections and
        /// ProcedureSteadyDirectionType are three direction-related keys. ProcedureMotorDirection,
        /// ProcedureDisplacementDirection and ProcedureAutoTensionDirection elsewhere add more,
        /// each with its own value.
        /// </summary>
        public static Guid ProcedureRotationDirection = new Guid(" 3ce02e43-4277-4686-ba8b-0ce2a248d0bb");
        public static Guid ProcedureSteadyTwoDirections = new Guid( " 66325ef1-cf86-43eb-a068-89525cfc70b0" );
        public static Guid ProcedureSteadyDirectionType = new Guid( " 53216c76-9a84-4603-afc7-3e79a21de90c" );
        public static Guid ProcedurePercentTolerance = new Guid(" b8746090-5181-4a9f-ac16-2e7533e272d6");
        public static Guid ProcedureToleranceOverTime = new Guid(" 184858f5-03c9-4a84-a679-91de0e0cdcf7");
        public static Guid ProcedureStdyStateWindowTime = new Guid( " a5522749-8a09-4f9b-a19e-d23089044c15" );
        /// <summary>
        /// ProcedureStdyStateWindowTimeInt is a separate key from ProcedureStdyStateWindowTime. The
        /// Int suffix changes only the name, and nothing here converts between the two.
        /// </summary>
        public static Guid ProcedureStdyStateWindowTimeInt = new Guid(" ADB47FA2-9049-46D1-8468-D6004F5D349A");
        public static Guid ProcedureStdyStateWindowCount = new Guid(" b9e31577-457d-4376-9540-e62520004101");

        //relax
        public static Guid ProcedureRelaxationRecoverySelected = new Guid("7cf02e99-3b6b-481d-8ff6-30f4a51dc411");
        /// <summary>
        /// ProcedureTotalTimeRelaxation is distinct from ProcedureTotalTime, and
        /// ProcedureInitialStrainRelaxation from ProcedureInitialStrain. The Relaxation suffix
        /// marks separate keys, not aliases.
        /// </summary>
        public static Guid ProcedureTotalTimeRelaxation = new Guid(" 5f540aac-81fe-4363-b74b-d693213eeb7a");
        public static Guid ProcedureInitialStrainRelaxation = new Guid(" 563371fb-5aac-4772-9c97-f583bf88d1a7");

        /// <summary>
        /// The motor keys cover a direction, a sampling type and a lock state. ClampMotorDirection,
        /// declared later, is a separate key from ProcedureMotorDirection.
        /// </summary>
        public static Guid ProcedureMotorDirection = new Guid( " b06efe41-a056-4532-bf0a-9a3469af8554" );
        public static Guid ProcedureSamplingType = new Guid(" 6104fe7e-0bd7-45de-84a8-a71a78349748");
        public static Guid ProcedureMotorLockState = new Guid( " f7a24b26-497b-477e-955c-46038c7d2ab4" );

        //steadystatefrequencysweep
        public static Guid ProcedureTemperatureSteps = new Guid(" ccee9f78-57df-4a9d-8f61-4a27e8c4f203");

        public static Guid ProcedureEstimatedTime = new Guid( " 028fbb7e-ba8f-4841-81a6-fb0be5c5dae0" );
        /// <summary>
        /// The literals of ProcedureEstimatedTime and ProcedureFatigueEstimatedTime differ in a
        /// single hex digit of the second group. One digit is enough for Guid equality to keep them
        /// apart, but an edit that made them equal would merge the two keys.
        /// </summary>
        public static Guid ProcedureFatigueEstimatedTime = new Guid(" 028fbb7e-da8f-4841-81a6-fb0be5c5dae0");

        public static Guid ProcedureDisplacementDirection = new Guid( " 3a65c620-7ca5-41ea-a4a3-2ab78800227d" );
        /// <summary>
        /// ProcedureForceRamp, ProcedureStressRamp, ProcedureConstantForce and the keys after them
        /// carry no type or unit. The class does not show whether each holds a flag, a selector or
        /// an amount.
        /// </summary>
        public static Guid ProcedureForceRamp = new Guid( " 670c43cd-3f0a-4a55-b537-aba0dd7812c2" );
        public static Guid ProcedureStressRamp = new Guid( " ed335051-fc75-40d8-80bc-fd599c4d7a58" );
        public static Guid ProcedureConstantForce = new Guid( " 4a3e78dc-6f7d-41b7-aa98-680e6381fc76" );
        public static Guid ProcedureConstantStress = new Guid( " 68874c12-36dd-4504-a3e5-2cb0ae556d5a" );
        public static Guid ProcedureConstantLinearRate = new Guid( " 715ff2fc-75ac-405b-a63a-10b21f48b260" );
        public static Guid ProcedureHenckyStrainRate = new Guid( " 461e326a-8093-4507-a550-2e35dfeedb8a" );
        public static Guid ProcedureRimShear = new Guid( " 6384ce9a-a73b-4419-8d99-b2da550a327a" );

        //axial...
        public static Guid ProcedureAxialControlledVariable = new Guid( " 019d4365-784c-48b7-a528-763402957323" );
        public static Guid ProcedureExtensionalControlledVariable = new Guid( " 4059febe-340b-4732-9d57-9119d1c077b7" );

        //preshear
        public static Guid ProcedurePreshearEnabled = new Guid(" f3575684-06da-4d06-8101-d44d08d64de0");
        /// <summary>
        /// ProcedureDelayAfterPreshearEnabled differs from ProcedurePreshearEnabled in one hex
        /// digit of the first group. ProcedureDelayAfterPreshearTime likewise differs from
        /// ProcedurePreshearTime in one digit. Each pair still compares unequal, but the two pairs
        /// must not drift into equality when edited.
        /// </summary>
        public static Guid ProcedureDelayAfterPreshearEnabled = new Guid(" ff575684-06da-4d06-8101-d44d08d64de0");
        /// <summary>
        /// ProcedureTemperatureEnabled sits inside the preshear block. Nothing but its position
        /// links it to the preshear keys.
        /// </summary>
        public static Guid ProcedureTemperatureEnabled = new Guid(" e5ba6ada-3ee4-42de-aebe-4d7239a3f2f3");
        public static Guid ProcedurePreshearTime = new Guid( " 23d8fe8e-03a1-445d-9ad6-893acb06358b" );
        public static Guid ProcedureDelayAfterPreshearTime = new Guid(" 23e8fe8e-03a1-445d-9ad6-893acb06358b");
        /// <summary>
        /// ProcedurePreshearVariable is followed by four amount keys, for rate, velocity, stress
        /// and torque. All four exist at once, and the class does not tie any of them to a given
        /// value of the variable key.
        /// </summary>
        public static Guid ProcedurePreshearVariable = new Guid( " c5ea6b76-e43f-4d0d-9ee5-ab69915f7db8" );
        public static Guid ProcedurePreshearRate = new Guid(" 22d9e342-811c-40c5-a065-a5eee91017ad");
        public static Guid ProcedurePreshearVelocity = new Guid(" 6d66319e-2b0d-40c8-99a1-76a127171906");
        public static Guid ProcedurePreshearStress = new Guid( " 02924baf-0826-46a4-99e7-f6e983e3ad9b" );
        public static Guid ProcedurePreshearTorque = new Guid(" 31f1ad26-2524-4dca-852c-483d2936900e");

        //time
        public static Guid ProcedureAutoTensionCommandedForceReturnType = new Guid( " dab9d425-8c0f-42d0-a14c-ecf8ca4b6f5b" );
        public static Guid ProcedureAutoTensionStateType = new Guid( " 5f33aa84-6d80-4251-b2ef-cefd3ba2d5f9" );
        /// <summary>
        /// ProcedureAutoTensionCommandedForceSetInitialValue and
        /// ProcedureAutoTensionCommandedForceReturnType extend the name of
        /// ProcedureAutoTensionCommandedForce but hold unrelated values.
        /// </summary>
        public static Guid ProcedureAutoTensionCommandedForceSetInitialValue = new Guid( " 504f445a-69aa-4858-996f-89a42c6a501f" );

        //sweep time
        public static Guid ProcedureScaleDelay = new Guid( " 0d8d3435-d7c8-4d07-8b66-f2a157819f05" );
        public static Guid ProcedureTimeScalingFactor = new Guid( " 7059a22d-9696-42f9-a819-c0cb712f5d6d" );

        //autot
        public static Guid ProcedureSolidDensity = new Guid(" 286d9adc-a4ef-4a4e-a73c-706700b5aac0");
        public static Guid ProcedureMeltDensity = new Guid( " 1ebd1c95-a998-4808-b6ff-04e641d11a9a" );

        /// <summary>
        /// ProcedurePreStretch capitalises Stretch while the Prestretch keys after it do not. C#
        /// identifiers are case-sensitive, so each must be written exactly as declared.
        /// </summary>
        public static Guid ProcedurePreStretch = new Guid(" 7583da11-6be7-4518-bce9-f91dc9779996");
        public static Guid ProcedurePrestretchRate = new Guid(" 3f9dd9ef-eec0-407f-818c-00f5608a194f");
        public static Guid ProcedurePrestretchDetails = new Guid(" f67fbded-87e5-4083-8a7f-b9cec3450886");
        public static Guid ProcedurePrestretchLength = new Guid(" ae4d88f7-0ff2-4812-83ac-3e276616fb18");
        public static Guid ProcedurePrestretchTime = new Guid(" 7a9a5e37-ba04-4d71-9b5e-8c64e2c62887");
        public static Guid ProcedurePrestretchRelaxation = new Guid(" 1aa7237a-b42e-46f2-9b18-fc050c3d9613");
        /// <summary>
        /// ProcedurePostStretch and ProcedurePostStretchRelaxationTime mirror the Prestretch keys
        /// only by name. There is no post-stretch rate or length key in the class.
        /// </summary>
        public static Guid ProcedurePostStretch = new Guid(" fc68805d-d482-4dfb-bd34-04942ad85970");
        public static Guid ProcedurePostStretchRelaxationTime = new Guid(" e630bf36-494f-4b4e-b3a6-4cecf294e36f");

        /// <summary>
        /// The extensional keys give rate, torque, stress and angular velocity amounts, each
        /// separate from the shear keys of similar name.
        /// </summary>
        public static Guid ProcedureExtensionalRate = new Guid(" aa7a971a-719b-4846-b6e4-a7167c9db359");
        public static Guid ProcedureExtensionalTorque = new Guid(" 35586cb0-ac2e-427f-96b9-66b5f89a4226");
        public static Guid ProcedureExtensionalStress = new Guid(" 31c3c022-1aac-4ee1-83a3-2acf37d95cdd");
        public static Guid ProcedureExtensionalAngularVelocity = new Guid(" 95f66333-0f9e-4cd0-8260-a32131a29bc2");
        public static Guid ProcedureFinalStrain = new Guid(" 048d7b7d-30d5-4ab3-b552-0dbd471355c5");
        /// <summary>
        /// ProcedureEquilibrationEnabled is the last field of the Procedure_Variables region.
        /// Regions are editor markers and do not limit where a field with a given prefix may
        /// appear.
        /// </summary>
        public static Guid ProcedureEquilibrationEnabled = new Guid(" 3482c5cd-a75e-4e28-87f0-b6c8998ebd7e");

        #endregion

        #region Control_Variables

        //geometry - manual
        public static Guid DensityFactor = new Guid(" bc923860-51fb-452d-9d6f-c0d93721e772");
        public static Guid MeasurementSystemFactor = new Guid(" 8cfeafd3-3407-47ef-bca5-3fb05ba29e90");
        public static Guid NormalForceFactor = new Guid(" 0e6b39c9-00ba-484b-bcc0-ed65d87b7d1e");
        public static Guid StressConstant = new Guid(" 643ce93e-7298-4b51-985a-7bfa032f5f31");
        public static Guid StrainConstant = new Guid(" c083cc7d-269b-4b5d-ac26-26a5ea545ddb");

        public static Guid LinearStressConstant = new Guid( " 805a5fa1-db32-4db9-9358-2601faba3ade" );
        public static Guid LinearStrainConstant = new Guid( " f7647c8c-72c9-494d-a5ed-169e85bb7fa6" );


        /// <summary>
        /// Geometry keys mix names with and without the Geometry prefix, such as GeometryDiameter
        /// beside ConeAngle, Length, Width and Thickness. A search by prefix therefore misses some
        /// of them.
        /// </summary>
        public static Guid GeometryRectangularOrCylindrical = new Guid(" d675c722-0dbc-4b1e-8320-c206abc87e5d");
        public static Guid GapTemperatureCompensation = new Guid(" 71e796fb-b86b-458c-a1f0-e65c347a8e3c");
        /// <summary>
        /// Inertia, InstrumentInertia and TransducerInertia, declared later, are three distinct
        /// keys. The class does not combine them.
        /// </summary>
        public static Guid Inertia = new Guid(" c65a774f-58a4-4df6-8c33-1c12cf0a1c9e");
        public static Guid InstrumentInertia = new Guid(" 6594d858-7e8d-402c-8554-12377d9f33c0");
        public static Guid ConeAngle = new Guid(" 387113ba-b721-498e-bbaa-3de3da5c5e87");
        public static Guid GeometryDiameter = new Guid(" ad729dec-389f-4b4b-ae74-da9969ee5f31");
        /// <summary>
        /// ElectrodeSpacing uses uppercase hex. It parses the same as lowercase.
        /// </summary>
        public static Guid ElectrodeSpacing = new Guid(" BE97C723-B734-4A84-9FA8-45D1895E1B8E");
        public static Guid ConeTruncation = new Guid(" a91d36e5-b886-4295-a694-58f3ea7cd519");
        public static Guid GeometryStatorInnerRadius = new Guid(" dc216f32-b594-403c-bbd9-0baf66ca14c4");
        public static Guid GeometrySizeConcentricCylinders = new Guid(" ddaffbd1-eaa3-4215-b518-884f30572124");
        public static Guid GeometryStatorOuterRadius = new Guid(" 169fbc49-71a5-4b6f-b03b-7bd943eea57b");
        /// <summary>
        /// SampleVolume and ReferenceVolume are separate keys. No ratio or difference between them
        /// is defined here.
        /// </summary>
        public static Guid SampleVolume = new Guid(" 1e2ca331-893a-4bef-bd06-c599510cf53e");
        public static Guid ReferenceVolume = new Guid(" 810A9BC0-5767-4215-A067-1B807C08B17D");
        public static Guid Length = new Guid(" e6af0cc3-2de4-4d4c-978f-928a898657a2");
        public static Guid Width = new Guid(" 8f04aa49-2bfb-40be-8891-9d1ad0c33c8c");
        public static Guid Thickness = new Guid(" 6f162149-80ea-4f29-b447-79782566435b");
        public static Guid DrumDiameter = new Guid(" 0fffdaad-06e1-4e90-a02f-f137460dd745");
        /// <summary>
        /// InstrumentComplianceAres and LowerCompliance are compliance keys of the control region.
        /// FrameCompliance and the four SP compliance keys further down are distinct values of the
        /// same kind.
        /// </summary>
        public static Guid InstrumentComplianceAres = new Guid(" 4fd9afd9-9892-4c6d-93b8-edc8ff9a5373");
        public static Guid LowerCompliance = new Guid(" 544b2590-baa6-47e6-9007-f3d10854d9b3");
        /// <summary>
        /// GeometryReadGapAtStartOfTest, DisposableGeometry, SolventTrapGeometry and DoCheckGap sit
        /// among dimensional keys. A key alone does not say whether it holds a flag or a number.
        /// </summary>
        public static Guid GeometryReadGapAtStartOfTest = new Guid(" 3b7c746e-7cd0-4705-96d5-ab5cfd31a831");
        public static Guid DisposableGeometry = new Guid(" 2b2686d1-ee2f-45bf-8e6b-2d76e4d7ae39");
        public static Guid SolventTrapGeometry = new Guid(" e48db467-421f-4f72-a4ed-c7b480e2278c");
        public static Guid DoCheckGap = new Guid(" ca689bd9-ab65-4f1f-92c7-9cf7e8293ce5");
        /// <summary>
        /// MaterialName and SurfaceFinishName sit beside SurfaceFinish and GeometryMaterial. The
        /// Name keys and their unsuffixed neighbours are separate values.
        /// </summary>
        public static Guid MaterialName = new Guid(" f5e4b63e-d12b-42ae-8bd3-f643f5348650");
        public static Guid SurfaceFinishName = new Guid(" b691514c-4d43-494a-af59-1819dbd6804b");
        public static Guid SurfaceFinish = new Guid(" da1d8cbc-aeb9-40d8-9f44-577b3b890971");
        public static Guid GeometryMaterial = new Guid(" 0ae52513-1016-4ee7-9099-23e62c08efb3");
        public static Guid EnvironmentalSystemName = new Guid(" f7d09004-081e-4df0-9620-b14ddd8de734");
        /// <summary>
        /// BackoffDistance is separate from ControlBackoffDistance in the transducer block. The
        /// Control prefix again marks a distinct key.
        /// </summary>
        public static Guid BackoffDistance = new Guid(" 7bba8035-8ad8-4daa-8103-6fbd8edb912e");




        // transducer
        public static Guid ControlGap = new Guid(" b5f5d4f8-b995-4bd5-823d-4846bd251f4b");
        public static Guid ControlCommandedGap = new Guid(" 8b9ce2db-52d9-44df-aeaf-f91fe60d16c3");
        public static Guid ControlGapStageSlew = new Guid( " 9c4477d5-0bf1-415b-b5a9-214a3b6445d7" );
        public static Guid ControlGapStageStep = new Guid( " 674bfee4-3ed0-4a57-9e63-a76ba870ad9b" );
        public static Guid ControlGapStageAccel = new Guid( " daa66aa4-608e-4c4b-9a5c-5cdc0c36bfad" );
        /// <summary>
        /// ControlForce, ControlMaxForce, ControlGapForce and ControlAxialForce are four force
        /// keys. The class does not order them or bound one by another.
        /// </summary>
        public static Guid ControlForce = new Guid(" 60ca5871-03c6-4500-a544-a5a7f8c42bfa");
        public static Guid ControlMaxForce = new Guid(" a3cbcda3-34f9-484e-ac15-7d06dfa83f11");
        public static Guid ControlBackoffDistance = new Guid(" 7a82f8f1-a621-4d2c-8632-5b42155fde19");
        public static Guid ControlGapForce = new Guid(" 24b4df21-db84-43c5-8915-5e9ec232c38d");
        public static Guid ControlGapMode = new Guid(" 2ced7de4-4606-4cfa-99bd-a437511c0fd5");
        public static Guid ControlGapSetInitial = new Guid(" 622269de-e068-478f-8572-2db573f7f384");
        public static Guid ControlAxialForce = new Guid(" a4516c22-1a79-4996-8c3d-8e89734e274a");
        public static Guid ControlAxialSensitivity = new Guid(" 715cd811-5734-412a-84ab-9cb923f6ff71");

        /// <summary>
        /// ControlGapMaxChangesUp and ControlGapMinChangesDown are independent keys.
        /// ProcedureMaxGapChng, declared later, is a third and unrelated value.
        /// </summary>
        public static Guid ControlGapMaxChangesUp = new Guid(" 0e5a0f41-f455-4f3e-982c-ed9d4a8c02dc");
        public static Guid ControlGapMinChangesDown = new Guid(" 0e37b347-8a1e-4b38-a746-1493fad95b48");
        public static Guid ControlGapReturnState = new Guid(" 06993ff7-a8dc-4446-8f98-2504163c58ed");
        public static Guid ControlTorqueState = new Guid(" 86d0ad03-bc11-4c9f-9142-b609b5df5336");
        /// <summary>
        /// ControlGapState has a literal close to that of ControlTorqueState, differing in a few
        /// hex digits across three groups. Guid equality still keeps the two apart.
        /// </summary>
        public static Guid ControlGapState = new Guid(" 86d0ad03-bc1f-4a9f-9142-b609b4df5236");
        /// <summary>
        /// ControlUserTempLimit is the only temperature limit key in the class. It is separate from
        /// ControlTemperature.
        /// </summary>
        public static Guid ControlUserTempLimit = new Guid(" ef16ba67-4b0f-4efd-ab1c-7fd37e01ee73");

        //autoten
        public static Guid ControlAutoTensionMode = new Guid(" ca0511a9-b101-4ed4-962c-9ccf6d785c3d");
        public static Guid ControlAutoTensionSensitivity = new Guid(" 53a2a625-82f4-47eb-9ea4-e0feeb1e6dfc");
        public static Guid ControlAutoTensionCommandedForce = new Guid(" 02eb00da-8c69-4dec-9a41-87220a8b249d");
        public static Guid ControlAutoTensionMaxGap = new Guid(" a0cc7b68-6c9f-48a9-9d7b-2a76c931c8cc");
        public static Guid ControlAutoTensionMinGap = new Guid(" 5f58f058-1ffe-4489-90ca-509f4fb42b8d");
        public static Guid ControlAutoTensionStateType = new Guid(" dd8de072-d164-4e45-9eee-eca8b83d4c86" ); 

        /// <summary>
        /// The five waveform keys name an x value, torque, displacement, normal force and normal
        /// displacement. They are separate from ProcedureSaveWaveform, which is another key
        /// entirely.
        /// </summary>
        public static Guid WaveformX = new Guid( " 1c3ec86c-66f3-48c1-bc75-00d129bae301" );
        public static Guid WaveformTorque = new Guid( " d8dd41df-6cb8-4a1c-9e80-f0426024ee4f" );
        public static Guid WaveformDisplacement = new Guid( " a7d59e19-6071-4b24-9120-5f2389e8ba5b" );
        public static Guid WaveformNormalForce = new Guid( " c135bd74-b9fc-40f8-9af9-31b4a74b9797" );
        public static Guid WaveformNormalDisplacement = new Guid( " 7f7d6057-5f58-4d34-abb5-074ff8247b9f" );


        /// <summary>
        /// SerialNumber and GeometryThermalCompMode share this block. GeometryThermalCompMode
        /// differs from GapTemperatureCompensation and GapTemperatureCompensationEnabled.
        /// </summary>
        public static Guid SerialNumber = new Guid(" cb8c0038-bcb8-499d-b834-e8c52ece90ab");
        public static Guid GeometryThermalCompMode = new Guid(" 6960420c-fcc0-48c1-93d9-21174d92051c");

        //geom tool
        public static Guid GeometryStressConstantFactor = new Guid(" 51974703-9930-4e33-b597-4ae0b260b7a3");
        public static Guid ShowGeometryStressConstantFactor = new Guid(" 60683768-40b8-4117-a764-0a89de95dbb5");
        public static Guid EnableGeometryStressConstantFactor = new Guid(" d64dc169-6fb6-4647-a254-9a5703be054c");
        public static Guid ShowOrthogonalGeometryStressConstantFactor = new Guid(" 4df3d1ad-4fa2-418d-9c5b-56d4e9ef2312");
        /// <summary>
        /// InterfacialBobType and the interfacial stress and strain constants are separate from the
        /// plain StressConstant and StrainConstant keys.
        /// </summary>
        public static Guid InterfacialBobType = new Guid(" cf8d6785-2cc5-423b-9f66-cc2cbae089c4");
        public static Guid InterfacialStressConstant = new Guid(" 3a82d8f4-5c3b-4e32-a3d7-1eb3577ca617");
        public static Guid InterfacialStrainConstant = new Guid(" 46cbb345-7484-4158-8924-6d4006f01568");
        //deta
        public static Guid ProcedureDETADeviceID = new Guid(" cc033893-c5b8-46d3-b633-a4a0fb058ceb");
        /// <summary>
        /// ProcedureDETAActive and ProcedureDETAActiveAsInt are separate keys, and nothing in the
        /// class keeps them in step. The ER block uses the suffix Int, not AsInt, for its
        /// counterparts.
        /// </summary>
        public static Guid ProcedureDETAActive = new Guid(" 7042956c-c228-48df-b5c4-0a88a74189f0");
        public static Guid ProcedureDETAActiveAsInt = new Guid(" 3F2E2929-121C-4FC5-8CE5-799A29D12D63");

        public static Guid ProcedureDETAVoltageMode = new Guid(" 6039637d-53f2-4ce4-9669-e269f69f924c");
        public static Guid ProcedureDETAVoltage = new Guid(" 73560e05-f041-4f7a-a394-c5ec262cf7a0");
        public static Guid ProcedureDETAFrequency = new Guid(" fea452a8-ad0e-4837-a044-fcec9ff5b53a");
        /// <summary>
        /// ProcedureDETAAvgMode and ProcedureDETAAvgModeHiokiMeter are distinct keys, and
        /// ProcedureDETAMeter is a third.
        /// </summary>
        public static Guid ProcedureDETAAvgMode = new Guid(" 8586fdad-0552-44dd-8f9a-a1b92e4a33c3");
        public static Guid ProcedureDETAAvgModeHiokiMeter = new Guid(" 6EAB0A56-F459-4409-9F66-4D54BE404676");
        public static Guid ProcedureDETAMeter = new Guid(" AE275C07-9936-4297-B92E-A3BC9E5264EA");

        public static Guid ProcedureDETACircuitMode = new Guid(" 30f51925-5199-4d9f-b75b-ba07e6e2e162");
        /// <summary>
        /// The DETA Max and Min keys bound nothing by themselves. The class states no rule that the
        /// minimum frequency is below the maximum.
        /// </summary>
        public static Guid ProcedureDETAMaxVoltage = new Guid(" e79e0044-380f-49dd-8949-4060e97b8ac9");
        public static Guid ProcedureDETAMaxFrequency = new Guid(" 623ff4cc-9d6c-4b6e-b0b6-f66c57b0d7f7");
        public static Guid ProcedureDETAMinFrequency = new Guid(" 0b255d96-e9ea-4500-9e8e-52b306755aba");

        //er
        public static Guid ProcedureERDeviceID = new Guid(" 0da971b1-7b9b-4ed4-8aa3-4e72d427f92c");
        public static Guid ProcedureERActive = new Guid(" ab5046e0-d23a-4aea-bb63-c2294fdb8170");
        public static Guid ProcedureERActiveInt = new Guid(" AB6873CA-4135-45A0-9A1F-1937276D9808");
        public static Guid ProcedureERMode = new Guid(" aa139f33-853c-46f7-8edb-286920531b35");
        public static Guid ProcedureERAltMode = new Guid(" 2167015b-97a1-4d0a-aa73-187117d76bd7");
        public static Guid ProcedureERRampType = new Guid(" fab063a9-89f3-4469-ab40-d8eff3997e8c");
        public static Guid ProcedureERSwitchMode = new Guid(" 4efc37ad-4ec2-4186-a74d-a5b8864989c7");
        public static Guid ProcedureERSubMode = new Guid(" 31e490ef-f620-4530-9bb3-0ca6b1630efc");

        /// <summary>
        /// ER values come in DC-named and AC-named pairs, each with start and end forms where an
        /// End key exists. ProcedureERACActiveInt mirrors ProcedureERActiveInt only by name.
        /// </summary>
        public static Guid ProcedureERACActive = new Guid(" f4b730a7-bef3-41e3-a4c6-c2794b4a5c9f");
        public static Guid ProcedureERACActiveInt = new Guid(" 2988A6E2-1947-4E0D-B57F-1F8C934D640D");
        public static Guid ProcedureERVoltage = new Guid(" fbb6e901-d4bc-4871-840f-19d7ba9bb2ab");
        public static Guid ProcedureEREndVoltage = new Guid(" 6de159a0-c824-4498-845e-465535e2a80d");
        public static Guid ProcedureERCurrent = new Guid(" bc90ba5a-19a4-4039-960f-7c00019290e9");
        public static Guid ProcedureERACVoltage = new Guid(" d9932490-3774-42d0-b835-c007cc623c72");
        public static Guid ProcedureEREndACVoltage = new Guid(" c07fb8d3-a3dd-44f4-a360-228f4ddfa616");
        public static Guid ProcedureERACCurrent = new Guid(" 756367c5-4f3b-416c-a966-527a7ca3f1ca");
        public static Guid ProcedureERFrequency = new Guid(" 8921af07-b421-45d1-88e4-a2a43041a66f");
        public static Guid ProcedureEREndFrequency = new Guid(" 1642e658-e59c-4cb1-9ec7-71079c4eb35c");
        public static Guid ProcedureERRampTime = new Guid(" c04f652d-d4c5-4f34-9697-84599a5c1526");
        public static Guid ProcedureERTotalTime = new Guid(" 1cce452a-b89e-489c-8621-c6c64b183c98");
        public static Guid ProcedureERHoldTime = new Guid(" fd25874f-d462-4694-aa24-ebacca39b7dc");
        /// <summary>
        /// ProcedureMaxERVolts, ProcedureMaxERFreq and ProcedureMinERFreq put Max or Min before ER,
        /// unlike the DETA keys, which put them after. Name searches need both orders.
        /// </summary>
        public static Guid ProcedureMaxERVolts = new Guid(" 67daba54-9713-49c8-b317-7b9056baf156");
        public static Guid ProcedureMaxERFreq = new Guid(" dfe24665-e705-44c7-8da3-6895519e617e");
        public static Guid ProcedureMinERFreq = new Guid(" 2eff41bb-8419-45f2-8613-ddafbd9e81a8");
        public static Guid ProcedureERWaitForMotorTrigger = new Guid(" 9408172f-f04f-4a53-a67f-36237aab1ba8");
        public static Guid ProcedureERTestType = new Guid(" 61ab4707-7529-4934-8f07-f64ffe39f1ba");
        /// <summary>
        /// The burst keys give delay, type, count and end voltage. ProcedureERBurstEndVoltage is
        /// distinct from ProcedureEREndVoltage and ProcedureEREndACVoltage.
        /// </summary>
        public static Guid ProcedureERBurstDelay = new Guid(" 4f94010d-c5ac-46f5-b2a9-d4cf88d7e904");
        public static Guid ProcedureERBurstType = new Guid(" 65d69d1e-fe1c-40cc-a174-c8916fe1e83e");
        public static Guid ProcedureERBurstCount = new Guid(" 08a57de2-3655-408e-be57-f3bf93666723");
        public static Guid ProcedureERBurstEndVoltage = new Guid(" 2638ef3a-b312-4ad2-915e-c213b6d68026");
        public static Guid ProcedureERDutyCycle = new Guid(" 0b3cba02-c6c5-4614-a253-7bb0ec0e5588");
        public static Guid ProcedureERWaveType = new Guid(" a79c218b-f153-4f81-b51e-8fe574aaea85");

        //uv
        public static Guid ProcedureUVDeviceID = new Guid(" f53edda1-136a-40e1-9509-be2b20012a36");
        public static Guid ProcedureUVShutterDelayTime = new Guid(" bb2ab88f-e624-4431-a828-3c3a9e580b75");
        public static Guid ProcedureUVShutterOpenTime = new Guid(" c2890941-5a92-42b8-9eee-4bcfdd38e3c0");
        public static Guid ProcedureHVDelayTime = new Guid(" 2529f33e-0a78-4400-946c-eff1a9548bd1");
        public static Guid ProcedureHVOnTime = new Guid(" e5295410-3e2f-43af-88b2-afe00aa265d5");
        public static Guid ProcedureUVScaling = new Guid(" 737b6e8d-3682-457c-a9b0-a8399fd01fec");
        public static Guid ProcedureUVOffset = new Guid(" e7c99507-c20c-4b6c-8dfd-0e5c972610b8");
        public static Guid ProcedureUVCmdType = new Guid(" 5a21389e-a27e-49bd-9b9c-ea1d1f02dc65");

        //instru compliance
        public static Guid TransducerInertia = new Guid(" e1de7826-c914-413d-a4c1-b8d9e1d5e4c8");
        /// <summary>
        /// FrameCompliance and GeometryOrientationAngle have no leading space in their literals.
        /// Trimming makes this irrelevant to the stored value.
        /// </summary>
        public static Guid FrameCompliance = new Guid("737ef49c-54e1-4fc4-88ee-56a79103a765");
        /// <summary>
        /// The four SP compliance keys split into Frt and Motor, each in shear and linear form,
        /// four distinct values.
        /// </summary>
        public static Guid SPFrtShearCompliance = new Guid(" 4b5c29ff-0096-4e2f-8d7a-325fae09d265");
        public static Guid SPMotorShearCompliance = new Guid(" 067df612-4425-408f-85bd-ee2758069770");
        public static Guid SPFrtLinearCompliance = new Guid(" a55b9bb8-d9e3-4d08-a549-e3cb757c8eaa");
        public static Guid SPMotorLinearCompliance = new Guid(" 39316edf-7aef-40f1-8b61-88f5e224bed8");
        public static Guid GeometryMass = new Guid(" 794313d3-9f45-4d31-a258-2c4a4083a6b8");
        public static Guid GeometryOrientationAngle = new Guid("34302729-5f8a-45ab-91e6-4ed86c98613f");

        //fric
        public static Guid FrictionForceConstant = new Guid(" 5114f338-cc85-4e34-a1b5-f81afd014d4f");
        public static Guid FrictionLoadForceConstant = new Guid(" ec86b44d-9330-450c-b875-80ea5d0784ec");
        public static Guid FrictionSlidingSpeedConstant = new Guid(" 1a8da0b4-13a4-45a9-bce8-bb7decac410a");
        /// <summary>
        /// Tribology geometry keys name a type, inner and outer diameters, ring type, cup cone
        /// angle, sphere diameter, plate count, contact points, distance from centre and lubricant
        /// viscosity. InnerDiameter and OuterDiameter in the fiber block are different keys.
        /// </summary>
        public static Guid TribologyGeometryType = new Guid(" e7f5ff34-093a-4ab4-ace6-df96fb98db02");
        public static Guid TribologyInnerDiameter = new Guid(" acea13da-0755-48b4-80d4-3697299b3478");
        public static Guid TribologyOuterDiameter = new Guid(" d5bf31ba-aff1-44bf-86e6-1a50ff667221");
        public static Guid TribologyRingType = new Guid(" bacd98b2-de32-47a4-9759-8cf6cb852c2a");
        public static Guid TribologyCupConeAngle = new Guid(" 9e7b5262-17ec-4f05-ba9b-09930051b5e9");
        public static Guid TribologySphereDiameter = new Guid(" b75f4883-e4c2-4dad-8fc7-bd829ec7de24");
        public static Guid TribologySurfacePlateCnt = new Guid(" 7df9a4f1-18ef-4029-90d8-f3292ad978d3");
        public static Guid TribologyContactPoints = new Guid(" 8ac5d7bd-1826-4a47-868b-6bd414ddaec7");
        public static Guid TribologyDistanceFromCenter = new Guid(" 9b8f7bb9-90a5-41a8-a35c-7d9a959af5bf");
        public static Guid TribologyLubricantViscosity = new Guid(" a517534a-0512-4422-9aa2-1775f9d664d0");
        //tribology stuff?
        public static Guid FrictionCoefficientFactor = new Guid(" a51b58c0-8b69-45b4-9410-a3841f365f76");
        public static Guid FrictionGumbelFactor = new Guid(" e619a9ef-0b7a-4c50-bb39-8bb242ada4ff");
        public static Guid HarmonicPhase = new Guid(" 7c288d06-f630-4c67-91bb-1a0ca7903514");
        public static Guid StiffeningParameter = new Guid(" 2d764f10-7d6e-40cf-bbf3-7af3ca7a5d1f");
        public static Guid ThickeningParameter = new Guid(" 272bdb73-1b05-4bf5-873c-e7c583a1f202");

        /// <summary>
        /// The four unnumbered Chebishev keys stand apart from the numbered ones further down.
        /// Those cover odd orders 3, 5, 7 and 9 only, with no unnumbered key counted among them.
        /// </summary>
        public static Guid ChebishevE = new Guid( " 4ce628bd-0bb8-4cbc-8df1-47cfb2ad18f6" );
        public static Guid ChebishevV = new Guid(" ac8233c5-c9b3-4240-ac56-76588593f5d2");
        public static Guid ChebishevEIntensity = new Guid( " 2f6486db-d7c4-4100-8b80-4380aa9f9cd0" );
        public static Guid ChebishevVIntensity = new Guid(" 9d7a7c0a-8a97-4605-a20c-a3dd77d89483");

        //SAOS
        public static Guid FTInputStress = new Guid(" f78eee68-b3f4-4006-9cd2-852e958a6015" );

        /// <summary>
        /// The large-strain and minimum-strain keys come in modulus and viscosity pairs, four keys
        /// in all.
        /// </summary>
        public static Guid LargeStrainModulus = new Guid( " 360b1a4f-fe2a-4f35-ab4e-5d7990a6226d" );
        public static Guid MinimumStrainModulus = new Guid( " 45fffac6-7f53-4ab2-b343-5be7e2e9c756" );
        public static Guid LargeStrainRateViscosity = new Guid( " a6c55591-efdb-4a31-ab7d-f3eed3bb1e43" );
        public static Guid MinimumStrainRateViscosity = new Guid( " 668b1442-c0b9-46c5-92d0-8b06449bd703" );

        //uv
        public static Guid ProcedureUVPowerLevel = new Guid(" 42fb4c45-3371-4a9d-af2a-472b736b591e");
        public static Guid ProcedureUVIrradiation = new Guid(" 97ec1752-91e5-4428-af10-8d678deb8a9b");
        public static Guid ProcedureUVMode = new Guid(" 9cb0bc71-12d0-464e-b696-ce4574b30287");

        public static Guid UVScaleFactor = new Guid(" acae6f03-1b2a-4b33-8c2d-0736cd435350");
        public static Guid UVScaleOffset = new Guid(" ca5b8142-b75d-4aa2-ad27-7f5fb36a355d");

        //de
        public static Guid ProcedureDEFreq = new Guid(" 164e578c-bade-4037-b4f1-b21c9040842f");
        public static Guid ProcedureEndDEFreq = new Guid(" c5d40aad-4d50-4e17-95ae-6ea69977e38a");
        public static Guid ProcedureDEFreqIncrement = new Guid(" 14dc8a13-6870-499a-a536-4253ed0cc651");
        public static Guid ProcedureDiscreteDEFreq = new Guid(" 23b19475-5539-4516-8c38-5dcad3984111" );
        /// <summary>
        /// ThermalExpansionCoefficient, ShowGapWarning, GapTolerance and
        /// GapTemperatureCompensationEnabled follow under the DE header, which is again only
        /// layout.
        /// </summary>
        public static Guid ThermalExpansionCoefficient = new Guid(" 7d246a41-617b-4e9f-8fd0-4287e032a035");
        public static Guid ShowGapWarning = new Guid(" 36dfa92d-4df8-4f67-9a4a-d9818047dd06" );
        public static Guid GapTolerance = new Guid(" 245540db-c5ac-40ba-96fa-83d20d6f3580" );
        public static Guid GapTemperatureCompensationEnabled = new Guid(" 579afb93-2529-48cf-870c-0f13a4e24231" );

        /// <summary>
        /// NoneVariable is a specific non-zero value, not default(Guid). Code testing for it must
        /// compare against this field, and an uninitialised Guid will not match it.
        /// </summary>
        public static Guid NoneVariable = new Guid(" eadcec6b-6367-4200-a32a-7a499881148c");


        /// <summary>
        /// The termination keys cover a comparison type, value and enabled flag, and an equilibrium
        /// enabled flag, tolerance and consecutive count. ProcedureThen closes the block as a
        /// separate key.
        /// </summary>
        public static Guid ProcedureTerminationComparisonType = new Guid(" 26e24858-b0c1-4d4e-b7f1-2560dd985425");
        public static Guid ProcedureTerminationComparisonValue= new Guid(" 55878131-3750-474c-be19-1540eae41042");
        public static Guid ProcedureTerminationComparisonEnabled = new Guid(" 846109e1-2cc2-4865-ac06-172b18029e2c");
        public static Guid ProcedureTerminationEquilibriumEnabled = new Guid(" cad22831-421f-415b-919a-8458ce897ba0");
        public static Guid ProcedureTerminationEquilibriumTolerance = new Guid(" 0f97a7e1-ccc3-4a85-89dc-10aeb1f575b6");
        public static Guid ProcedureTerminationEquilibriumConsecutiveWithin = new Guid(" 94d327b1-2354-490c-be38-c7523eac00dd");
        public static Guid ProcedureThen = new Guid(" 281324cb-cf00-4efb-93c3-ad54370df356" );
        #endregion

        #region Variables

        /// <summary>
        /// The numbered oscillatory torque series runs from 2 to 9, eight fields. The class has no
        /// field named OscillatoryTorque1 or OscillatoryTorque with no suffix, so
        /// ProcedureOscillatoryTorque is the nearest unnumbered name.
        /// </summary>
        public static Guid OscillatoryTorque2 = new Guid( " 22843318-988d-49bf-b1fb-6d025ec90307" );
        public static Guid OscillatoryTorque3 = new Guid( " b2a15e5a-304c-4cfd-9585-eb7df02f8ae0" );
        public static Guid OscillatoryTorque4 = new Guid( " 54b4531d-97f5-448e-8af9-967216cd1e02" );
        public static Guid OscillatoryTorque5 = new Guid( " 4c9e7a7d-f292-4e6e-b010-1454b7009151" );
        public static Guid OscillatoryTorque6 = new Guid( " 1f754761-27e1-4a95-a2fa-ed236da1e5fa" );
        public static Guid OscillatoryTorque7 = new Guid( " 7c55bf76-2140-44ee-aa42-9d952f99f101" );
        public static Guid OscillatoryTorque8 = new Guid( " 910b47d5-f70b-4da4-8524-72197fd25991" );
        public static Guid OscillatoryTorque9 = new Guid( " 6f3f819c-a8a4-4607-85c1-83aa04dc23c7" );

        /// <summary>
        /// The oscillatory displacement series also runs from 2 to 9, eight fields, each an
        /// unrelated value. Nothing about the numbers appears in the literals.
        /// </summary>
        public static Guid OscillatoryDisplacement2 = new Guid( " 2bf51ac8-209c-4697-8eae-d68fa8686378" );
        public static Guid OscillatoryDisplacement3 = new Guid( " 74ee1660-bee3-45f3-ac0d-9a4a2ff6b812" );
        public static Guid OscillatoryDisplacement4 = new Guid( " d1912039-ab78-4791-9070-828bd458594b" );
        public static Guid OscillatoryDisplacement5 = new Guid( " cc05d483-d971-4bfa-8097-38b4251263b9" );
        public static Guid OscillatoryDisplacement6 = new Guid( " 9f483920-abcf-4f65-85ad-6411023653c9" );
        public static Guid OscillatoryDisplacement7 = new Guid( " c9091423-bad0-4c0c-8283-120deafa52a4" );
        public static Guid OscillatoryDisplacement8 = new Guid( " fc47dd6b-0e71-4a0c-960b-dfb233d3af31" );
        public static Guid OscillatoryDisplacement9 = new Guid( " 47098485-a4fe-4e7f-bcf7-d21bcf4befb8" );

        /// <summary>
        /// The raw phase torque and raw phase displacement series each have an unnumbered field
        /// followed by 2 to 9, nine fields per series.
        /// </summary>
        public static Guid RawPhaseTorque = new Guid(" 8c8478c9-8a7a-417b-8c1f-8a1d9c0f44a6");
        public static Guid RawPhaseTorque2 = new Guid(" 06752c4b-4965-4415-a542-7869ece287d7");
        public static Guid RawPhaseTorque3 = new Guid(" 341c1166-6128-4daa-9ef7-a185213beec9");
        public static Guid RawPhaseTorque4 = new Guid(" d1c3d01d-735a-4174-8aa6-8c8bce9faf44");
        public static Guid RawPhaseTorque5 = new Guid( " e3fbab16-9942-48c5-a4d9-58aeaabed649" );
        public static Guid RawPhaseTorque6 = new Guid( " 92b87d60-53a1-4ff5-b812-24f72d644004" );
        public static Guid RawPhaseTorque7 = new Guid( " 795f4b39-3547-44f9-8b12-8f9f112a500b" );
        public static Guid RawPhaseTorque8 = new Guid( " b92121c5-2b9e-4cf6-acaa-df432615caf6" );
        public static Guid RawPhaseTorque9 = new Guid( " 78a9c620-c677-4614-9bea-eb50a5cb0b9f" );
        public static Guid RawPhaseDisplacement = new Guid( " 6fe044d7-b845-4118-8b96-e97be97fe9f1" );
        public static Guid RawPhaseDisplacement2 = new Guid( " 83ca9ec5-7370-4f20-8ab6-88e7eae05d6c" );
        public static Guid RawPhaseDisplacement3 = new Guid( " 0b36d6d6-ba21-4774-b599-76f8ed03a459" );
        public static Guid RawPhaseDisplacement4 = new Guid( " c10c584d-81f9-49d6-adb5-d07919969cf1" );
        public static Guid RawPhaseDisplacement5 = new Guid( " a6b0bffd-4235-4b48-932a-96cf49866bcc" );
        public static Guid RawPhaseDisplacement6 = new Guid( " 5e30541a-25ca-45f2-b52b-38db0c33c91b" );
        public static Guid RawPhaseDisplacement7 = new Guid( " 04320970-d09e-453d-b022-871ddf01336e" );
        public static Guid RawPhaseDisplacement8 = new Guid( " a9d49223-9a3b-4ac0-9a75-81db7cfc8f8a" );
        public static Guid RawPhaseDisplacement9 = new Guid( " ff7d120d-b65d-4df8-8ac2-2e9301e3264f" );

        /// <summary>
        /// GPrime and GDoublePrime each run from 2 to 9, eight fields apiece. They differ from
        /// GPrimeHidden, GDoublePrimeHidden, GPrimeInterfacial and the Osp G keys.
        /// </summary>
        public static Guid GPrime2 = new Guid(" 03a5f7b0-20eb-4589-b7bf-630c83b8eaf0");
        public static Guid GPrime3 = new Guid(" 960ecbc8-571c-46f7-8e13-f189d1a20388");
        public static Guid GPrime4 = new Guid(" 495e0120-8e21-4625-8a88-c1a82ee87df8");
        public static Guid GPrime5 = new Guid(" d2802e3f-4e66-4bba-b2ca-266d3a7741d1");
        public static Guid GPrime6 = new Guid(" 9899b5cc-cbdb-4f08-9d43-180afc2e9d5e");
        public static Guid GPrime7 = new Guid(" 66527104-dab3-4dea-995c-558e6005bb44");
        public static Guid GPrime8 = new Guid(" b2d62197-4bd3-4d31-a03d-b719b84ae55b");
        public static Guid GPrime9 = new Guid(" 1bf5c68e-d94d-4733-bffc-594223767576");

        public static Guid GDoublePrime2 = new Guid(" 03465a1e-92c9-4bca-a6f0-182085befa34");
        public static Guid GDoublePrime3 = new Guid(" b3ec4a37-e0ab-4f72-aff0-aed9d9da6a69");
        public static Guid GDoublePrime4 = new Guid(" 6a5e58db-e01e-471d-b181-316544732a8c");
        public static Guid GDoublePrime5 = new Guid(" 2ec5a030-4d75-4298-8a15-4e1f6a91f769");
        public static Guid GDoublePrime6 = new Guid(" 6b884f1a-88e1-4cdd-ad49-89ae280970cb");
        public static Guid GDoublePrime7 = new Guid(" 7bd3ccc7-6eeb-452b-ac2e-ec2811147ccc");
        public static Guid GDoublePrime8 = new Guid(" 01faee15-c05b-40fd-9f59-cbd1d83eea01");
        public static Guid GDoublePrime9 = new Guid(" d473231d-2a1b-4b65-a3ad-4bbc1135ebec");

        /// <summary>
        /// The numbered Chebishev keys exist only for odd orders 3, 5, 7 and 9, in E and V form,
        /// eight fields. A loop that builds names for even orders will find no field.
        /// </summary>
        public static Guid ChebishevE3 = new Guid(" 5abcb7e2-6a1e-4462-a40d-c2fa3612d82d");
        public static Guid ChebishevV3 = new Guid(" d642e5ae-8f80-4173-9e3f-86853889d8cb");
        public static Guid ChebishevE5 = new Guid(" 071ce466-5f5d-46bb-a5e7-1bf240e268cd");
        public static Guid ChebishevV5 = new Guid(" 60eb05e3-10a9-41ee-82cc-2e7acf9a6600");
        public static Guid ChebishevE7 = new Guid(" 3e2edc88-e8cd-4fa0-8da5-b0b62de1dc9c");
        public static Guid ChebishevV7 = new Guid(" a858af53-5710-40f9-99e1-7d40737c018d");
        public static Guid ChebishevE9 = new Guid(" d275945f-3f3f-4f21-a9b3-caae2b5d537f");
        public static Guid ChebishevV9 = new Guid(" 561cc55c-285d-45df-b852-80f274ecd769");

        /// <summary>
        /// The Intensity series repeats the same four odd orders in E and V form, eight more
        /// fields. Each is distinct from the unsuffixed numbered key of the same order.
        /// </summary>
        public static Guid ChebishevE3Intensity = new Guid( " 00b5b885-e979-4e50-976e-402b1453e411" );
        public static Guid ChebishevV3Intensity = new Guid( " 3be0e48d-5656-4aa5-9298-4304aaf9bd80" );
        public static Guid ChebishevE5Intensity = new Guid( " 92c144f5-7454-45ad-bc1c-4a4177b05b5b" );
        public static Guid ChebishevV5Intensity = new Guid( " 1cd47bce-c178-468c-909c-00cd5448b7b5" );
        public static Guid ChebishevE7Intensity = new Guid( " 64997e08-2904-4a88-bce5-f18fbb0ced2c" );
        public static Guid ChebishevV7Intensity = new Guid( " 3ee1419f-5f9c-40d4-aa96-126a92520523" );
        public static Guid ChebishevE9Intensity = new Guid( " 52ee459c-f2e0-4f3a-b141-f920acb7c06a" );
        public static Guid ChebishevV9Intensity = new Guid( " 2e8a1fee-dea6-4ed3-8f38-adf47d9fac70" );

        /// <summary>
        /// EPrime and EDoublePrime each run from 2 to 9, eight fields apiece. They parallel the G
        /// series by name only.
        /// </summary>
        public static Guid EPrime2 = new Guid(" f9410ea5-8a67-4d46-a175-831555f1ea47");
        public static Guid EPrime3 = new Guid(" fce5ec84-b7c7-471f-9a17-9e7eca2b9c1c");
        public static Guid EPrime4 = new Guid(" 1e66688e-e633-4b88-a8dc-e3af3d4da4d2");
        public static Guid EPrime5 = new Guid(" 523d03cb-169d-4b42-a801-a04a89bcfd1b");
        public static Guid EPrime6 = new Guid(" b9c33ec1-1e66-4f65-a86e-2cb969e647de");
        public static Guid EPrime7 = new Guid(" 119f02ea-83b9-4dd0-bd04-f7946cdae3b8");
        public static Guid EPrime8 = new Guid(" 249f8138-a26e-4e8a-8b12-1d2f936846a2");
        public static Guid EPrime9 = new Guid(" 620667d7-d767-4f54-983a-b83e1d42ceea");

        public static Guid EDoublePrime2 = new Guid(" dc2ad8bb-885f-4e56-b9ce-66be7e75e138");
        public static Guid EDoublePrime3 = new Guid(" d5691a6d-b273-4ca5-9914-60e5a2a4198e");
        public static Guid EDoublePrime4 = new Guid(" 4c59fbd2-1996-482d-9acc-925af17ba2a4");
        public static Guid EDoublePrime5 = new Guid(" bf62cf6d-1597-4985-8d6b-b771d20bc561");
        public static Guid EDoublePrime6 = new Guid(" c8ab9442-dc16-4cbb-bae4-db28bf958983");
        public static Guid EDoublePrime7 = new Guid(" 604e827c-fe2b-4311-b0fe-1088ae2d7f0f");
        public static Guid EDoublePrime8 = new Guid(" 6ec80886-4959-4a63-8b68-a3b2ff355989");
        public static Guid EDoublePrime9 = new Guid(" 80647489-85e9-4e17-8b47-b68f55b2f28a");

        /// <summary>
        /// OscForce and OscTorque ratio keys put the number before Ratio, as in OscForce2Ratio,
        /// unlike the other numbered series where the number ends the name. Each runs from 2 to 9.
        /// </summary>
        public static Guid OscForce2Ratio = new Guid(" 3fcd13c5-96d6-4da2-86da-cef9c0d74b1b");
        public static Guid OscForce3Ratio = new Guid(" defd6b94-09b0-4df4-b038-5256aab5d49e");
        public static Guid OscForce4Ratio = new Guid(" 258c7be2-d7c7-42ac-b89a-1e6fc7917984");
        public static Guid OscForce5Ratio = new Guid(" 49839da5-1ac3-41f7-9156-36d4077fc951");
        public static Guid OscForce6Ratio = new Guid(" 8f7e26c6-d421-4130-8360-a5b33232ec41");
        public static Guid OscForce7Ratio = new Guid(" 62b8f48f-e3b4-4814-99c6-14c6c65707a8");
        public static Guid OscForce8Ratio = new Guid(" 119211e6-3726-4e29-95fb-7c0e4a70f1b9");
        public static Guid OscForce9Ratio = new Guid(" 34d3f402-ac6a-4ed9-aa54-40075b73e8f0");

        /// <summary>
        /// HarmonicPhaseAngle runs from 2 to 9, eight fields, and has no unnumbered member. The
        /// unnumbered HarmonicPhase key in the control region is a different value.
        /// </summary>
        public static Guid HarmonicPhaseAngle2 = new Guid(" 6023d02c-3110-4143-9546-eaf509fff702");
        public static Guid HarmonicPhaseAngle3 = new Guid(" 2c73c741-840c-4990-90b8-9e4c0a8d5bce");
        public static Guid HarmonicPhaseAngle4 = new Guid(" ac1a439e-4186-48e2-b953-51bf5451f454");
        public static Guid HarmonicPhaseAngle5 = new Guid(" e65eb57a-d870-42c6-81bc-21b0f5762094");
        public static Guid HarmonicPhaseAngle6 = new Guid(" a1e4093a-39b1-4bcf-ba94-1e6c02e234f7");
        public static Guid HarmonicPhaseAngle7 = new Guid(" 59966472-e086-498a-8b5a-afc4b4b186b4");
        public static Guid HarmonicPhaseAngle8 = new Guid(" c5e18744-dccc-4fd2-acb2-8c98b036fe6c");
        public static Guid HarmonicPhaseAngle9 = new Guid(" c8b0192e-ad7f-4f31-8207-1143eddfaf99");

        public static Guid OscTorque2Ratio = new Guid(" 77ee2fd7-a893-42f4-bfd8-e139fc9f92e3");
        public static Guid OscTorque3Ratio = new Guid(" be88c268-0408-4b8b-8c33-02f9ed12e2de");
        public static Guid OscTorque4Ratio = new Guid(" e343e769-9d30-49df-af24-ec9ffccf83c7");
        public static Guid OscTorque5Ratio = new Guid(" 5ba7fda5-6552-4f2e-bc10-4817470a3da9");
        public static Guid OscTorque6Ratio = new Guid(" ccd6ea8e-c386-43ae-b87b-7220ba242c91");
        public static Guid OscTorque7Ratio = new Guid(" 5f7fc8f3-ad89-4bc4-abcf-4bfccc6fdfa8");
        public static Guid OscTorque8Ratio = new Guid(" 16c00056-b775-46d4-9f67-01b94c05920c");
        public static Guid OscTorque9Ratio = new Guid(" 9a6b392e-c40f-44a8-8e49-de2449313716");

        /// <summary>
        /// ProcedureOscAcqMode, TrimGap and DetaSetupBits close the Variables region as three
        /// unrelated keys.
        /// </summary>
        public static Guid ProcedureOscAcqMode = new Guid(" db78a06a-fe6a-41e1-b195-dec901a05bba" );

        public static Guid TrimGap = new Guid( " 494a92b5-3dfb-4ec6-83cd-6ffa2537c455" );

        public static Guid DetaSetupBits = new Guid(" 44a477cd-9c35-4696-b0ee-848e3c98961d");
        #endregion

        #region Other_Procedure_Variables
        //aliases
        public static Guid DEBridgeModeText = new Guid(" aaf5ed9b-8df9-45f9-93b8-057575bb94d4");
        public static Guid DielectricCalibrationOpenResult = new Guid(" 7acff613-c751-4fb0-ba32-b7e63c724e54");
        public static Guid DielectricCalibrationShortResult = new Guid(" beaa4a24-162d-416c-a868-d95ce2f5a6a6");
        public static Guid DielectricCalibrationShortResultUncorrected = new Guid(" 5a00dbfe-c58d-4be7-9667-a1a5e42d03e6");
        public static Guid DielectricCalibrationConfidenceCheckCapacitance = new Guid(" f058f116-6416-4fb4-a263-e840ca9a7e38");
        public static Guid DielectricCalibrationConfidenceCheckLossTangent = new Guid(" f08a6586-6e07-4864-8724-b5ee6f0145e5");

        //interfacial...
        public static Guid ShearStressInterfacial = new Guid(" 9982f6fd-06da-4815-8e7c-3eabdbe7c1a7");
        public static Guid ShearStressZoneInterfacial = new Guid(" 3318254e-30de-440b-b891-8c53b6a679f1");
        public static Guid OscillatoryStressInterfacial = new Guid(" bf2ccee4-f74a-4477-a2f3-1ee1d1f3372f");
        public static Guid OscillatoryStressCommandedInterfacial = new Guid(" 4a73d84d-0f4d-48b6-850d-c7bb6dd7e415");
        public static Guid GPrimeInterfacial = new Guid(" 48b1cd15-5eac-47dc-8bb8-9a2ab269e292");
        public static Guid GDoublePrimeInterfacial = new Guid(" b56613f1-6aab-40b8-80d6-2627f8cb470b");
        public static Guid GStarInterfacial = new Guid(" d8a1c38c-bc9d-43e2-a92d-7f2f5146e13f");
        public static Guid ModulusInterfacial = new Guid(" 42f329b0-efc7-4ef8-bc2d-11b74595103a");
        public static Guid ModulusZoneInterfacial = new Guid(" 7b09957a-08d5-4400-ba6e-681fea951bc3");
        public static Guid JPrimeInterfacial = new Guid(" 59d6fa2b-03aa-4c9e-a064-b1283e681cf9");
        public static Guid JDoublePrimeInterfacial = new Guid(" f12ba35b-6653-42fd-ad03-2a594ec23268");
        public static Guid JStarInterfacial = new Guid(" 5fd6be98-9c07-4cf0-9c60-637aab4ede5f");
        public static Guid ViscosityInterfacial = new Guid(" 9d4b4f6a-31f4-44e6-9572-beb6494045c7");
        public static Guid TransientViscosityInterfacial = new Guid(" ab8f7111-3d98-4541-92b0-434a12920fd4");
        public static Guid EtaPrimeInterfacial = new Guid(" ada33299-dd1f-44aa-a131-b5d6dbf5cf59");
        public static Guid EtaDoublePrimeInterfacial = new Guid(" ce4214ff-cd4a-457f-b6c3-0d0180abde76");
        public static Guid EtaStarInterfacial = new Guid(" 7681469a-63bc-414a-a91d-53a14b78f804");
        public static Guid ComplianceInterfacial = new Guid(" 2b13c3da-9659-4f54-8a73-52d3218ac28f");
        public static Guid RecoverableComplianceInterfacial = new Guid(" fadd009e-fe0b-46fb-a28c-2dbaa64b6353");

        /// <summary>
        /// ProcedureSplitDataFrequencyOnly and ProcedureSplitDataFrequencyOrTemperature are two
        /// distinct keys. Nothing in the class makes them exclusive.
        /// </summary>
        public static Guid ProcedureSplitDataFrequencyOnly = new Guid(" 7749f212-664f-4835-9007-551ca82deb81");
        public static Guid ProcedureSplitDataFrequencyOrTemperature = new Guid(" 317a1378-d4e2-4952-b330-6840de33b4e4");

        //tribology
        public static Guid TribologyLoadForce = new Guid(" 67590992-a8d3-419c-9dcf-b9865f01f7da");
        public static Guid TribologyFrictionForce = new Guid(" c97aedfd-add4-499d-b045-69fa17e655a4");
        public static Guid TribologySlidingSpeed = new Guid(" 20d448bb-b596-454f-a3e3-5a91c8ac2d42");
        public static Guid TribologySlidingDistance = new Guid(" e4b8c3c0-0511-4d5e-9a29-f1323a14549c");
        public static Guid TribologyFrictionCoeff = new Guid(" 4ebff5cb-caa2-43dc-90c1-d184c1fd5ad9");
        public static Guid TribologyFrictionWork = new Guid(" 7857f17f-5df1-4690-90ab-d0d326a48c46");
        public static Guid TribologyFrictionStress = new Guid(" 65613485-17df-464a-b4e9-f5b47f1b7b53");
        public static Guid TribologyLoadStress = new Guid(" 54e3ea2a-d1a4-46bd-9c64-627903f844e7");
        public static Guid TribologyGumbelNumber = new Guid(" f412f627-629d-444e-9eac-f330e57af389");

        //SAOS step detection..
        public static Guid ProcedureSimpleStepMode = new Guid(" {E1135321-441F-44AF-A3E1-473D3CA83687}");
        public static Guid SimpleStepGeomSet = new Guid(" EB095165-6BDF-40CA-ACEF-2E8C5AD464BA");
        public static Guid SimpleStepGeomType = new Guid(" BE5E9F2F-BC8B-481A-ADBC-E679F58BE383");
        public static Guid SimpleStepGeomShape = new Guid(" A1F9D2DD-D33A-4949-9E95-334AE2B2938E");

        //fiber, clamp and film geometry
        public static Guid FiberDenier = new Guid(" 700E8DEB-40A0-4071-A723-748757E1594F");
        public static Guid FiberTex = new Guid(" 72591DDD-D83F-4DB5-861C-D05684594A95");
        public static Guid FiberMeasurementType = new Guid(" 3348E5B2-AC93-4971-85EB-AD69C45594FF");
        public static Guid InnerDiameter = new Guid(" 0899A16F-1C55-4576-A6B1-E90125E3FE1B");
        public static Guid OuterDiameter = new Guid(" 1F010255-7758-4D59-913C-E2A1EA6CCDEE");
        public static Guid CrossSectionArea = new Guid(" 2340BE99-A118-497D-BB3F-FFE22E006117");
        public static Guid BendingMoment = new Guid(" 96DD13DA-E2A2-4F8B-B8A2-348F664F14D3");
        public static Guid ClampConstantVolume = new Guid(" C4D2399D-A869-4ED0-A022-CBB349EB8DD2");
        public static Guid ClampPreloadDirection = new Guid(" 35031363-53D8-4A96-91CC-0799689AB99C");
        public static Guid ClampShowSpacer = new Guid(" B631A416-B892-4556-A4EF-7711161CF4F2");
        public static Guid ClampShowFilmCompliance = new Guid(" {F17C3970-F8A5-4FDA-9586-F5DFCA481291}");
        public static Guid ClampShowZeroOffset = new Guid(" {F6924D44-518D-4356-8462-EB35E1C5BA37}");
        public static Guid ClampMotorDirection = new Guid(" BB89348B-036E-45FF-BC2A-A1D90F1DEAE4");
        public static Guid FilmShowRefDisplacement = new Guid(" B908629A-90A7-4AE3-9317-7A40AF0A10BD");
        /// <summary>
        /// The clamp spacer and film shim dimensions are separate keys from Thickness, Width and
        /// Length in the geometry block. ClampRefDisplacement and FilmRefDisplacement are likewise
        /// separate from each other.
        /// </summary>
        public static Guid ClampSpacerThickness = new Guid(" 5D9B723A-2DFC-4563-9482-BBB6FB9C569D");
        public static Guid ClampSpacerWidth = new Guid(" D476466D-A881-40F1-B87F-9A8B29716EAC");
        public static Guid ClampSpacerLength = new Guid(" 84F5E797-813D-4A40-8587-C5DC299B7D24");
        public static Guid FilmShimThickness = new Guid(" 9D594DD9-B7A8-4893-841F-F53E7FCDE411");
        public static Guid FilmShimWidth = new Guid(" 538886FD-DE55-43CB-9CAD-73BB310A258A");
        public static Guid ClampRefDisplacement = new Guid(" D1228911-1289-4FE1-AD4D-8C183CA98393");
        public static Guid FilmRefDisplacement = new Guid(" 93E446FB-7D5C-493A-8BC3-755BB2DBCA7F");

        //Auto tension
        public static Guid ProcedureLinearGeometryMode = new Guid(" a4d4a5b9-c997-4d18-9c67-493c47594b28");

        /// <summary>
        /// ProcedureAutoTensionMaskMode and ProcedureAutoTensRSAMode use two spellings of the
        /// auto-tension stem, as do ProcedureAutoTensPriority and ProcedureAutoTensTimeOut. Name
        /// searches must allow for both.
        /// </summary>
        public static Guid ProcedureAutoTensionMaskMode = new Guid(" 23C1578E-3F8F-4DDF-8088-E8A62D4F98A6");
        public static Guid ProcedureAutoTensRSAMode = new Guid(" f96c6fb2-3b2f-4855-bb4e-9baf2738cdd4");
        /// <summary>
        /// ProcedureMinForceAutoTension and ProcedureMinAutoTensionFactor are distinct from
        /// ProcedureMinForce in the torque block.
        /// </summary>
        public static Guid ProcedureMinForceAutoTension = new Guid(" 6686c923-1abd-4703-ab60-9cadb9d74b11");
        public static Guid ProcedureMinAutoTensionFactor = new Guid(" 8bd8fafa-3b6e-4dba-a345-153624e14cf4");
        public static Guid ProcedureAutoTensionDisableGBelow = new Guid(" 362b0fcb-e3d5-429e-b00b-2e7f19ddad2c");

        public static Guid ProcedureAutoTensPriority = new Guid(" 302ce94d-4ea0-481e-ad22-e0d464dfa66b");
        public static Guid ProcedureAutoTensTimeOut = new Guid(" 1720ffc3-cb32-4319-8163-58e1593f1a5a");

        /// <summary>
        /// The humidity keys include a procedure start and end command, a control command, a set
        /// point and a measured value, five distinct keys. ProcedureEndHumidityCmd is written in
        /// braced form.
        /// </summary>
        public static Guid ProcedureHumidityCmd = new Guid(" 53FCA692-CFB9-4FF2-8C2B-0452F3DC9F27");
        public static Guid ProcedureEndHumidityCmd = new Guid(" {0C99BF9D-5535-4FC1-8757-8E818CB21382}");
        public static Guid ControlHumidityCmd = new Guid(" 12DF0AA6-55F0-463D-B2C3-2C7360E3B4F6");
        public static Guid HumiditySetPoint = new Guid(" AB89B2C5-68B2-4B87-AFB9-A0B929A68861");
        /// <summary>
        /// ProcedureInstrumentType sits inside the humidity block, but nothing beyond its position
        /// ties it to humidity.
        /// </summary>
        public static Guid ProcedureInstrumentType = new Guid(" 8CB7AA8F-FE45-401A-AB32-C29DA409F7E8");
        public static Guid HumidityMeasured = new Guid(" D29A4787-B1CD-4C4E-B6D0-CEC1EA0AC98C");


        /// <summary>
        /// OscForceCmd is separate from the OscForce series that follows. That series has an
        /// unnumbered field and then 2 to 9, nine fields.
        /// </summary>
        public static Guid OscForceCmd = new Guid(" 14401B75-97C6-4BE6-A647-574895CE3892");

        public static Guid OscForce = new Guid(" 01676a4d-0959-4fe3-8613-eb5f44bf9339" );
        public static Guid OscForce2 = new Guid(" 89b9ea2f-cb40-449f-9c08-9318d62164d9" );
        public static Guid OscForce3 = new Guid(" ba2b118d-a0cf-47c5-953b-f8028578ae1e" );
        public static Guid OscForce4 = new Guid(" ac5bc855-1550-4631-af90-b7ec289896a3" );
        public static Guid OscForce5 = new Guid(" 1736bb2f-5e6d-4248-8348-4a4189b075b0" );
        public static Guid OscForce6 = new Guid(" da518012-6f8e-4e24-ac8e-911e3339bff6" );
        public static Guid OscForce7 = new Guid(" 5994d152-6a08-44f9-a68e-223e473970cd" );
        public static Guid OscForce8 = new Guid(" 7b727831-b824-4cd2-aca2-6f4dd875051b" );
        public static Guid OscForce9 = new Guid(" 35dd59a9-6a92-40ca-9ed3-91b484bf580f" );

        /// <summary>
        /// OscAxialDisp, RawPhaseOscForce and RawPhaseAxialDisp each have an unnumbered field plus
        /// 2 to 9, nine fields per series.
        /// </summary>
        public static Guid OscAxialDisp = new Guid(" bc4c41c1-0a12-4601-b2af-bcf9a50307c4" );
        public static Guid OscAxialDisp2 = new Guid(" c5734613-009b-4693-8e41-46dc0af3897b" );
        public static Guid OscAxialDisp3 = new Guid(" e1e5ee68-2826-48b9-b756-0c552256e0fb" );
        public static Guid OscAxialDisp4 = new Guid(" e7d77187-9492-46af-90a0-78d49f9ff00c" );
        public static Guid OscAxialDisp5 = new Guid(" 9ce0a8c6-6a51-4c47-bb80-32f3c5b816a5" );
        public static Guid OscAxialDisp6 = new Guid(" 741efbf9-a189-47cd-b5ec-f8b3a5f210d2" );
        public static Guid OscAxialDisp7 = new Guid(" 4eae2a82-4ab8-407b-bf49-6ca9226b0ece" );
        public static Guid OscAxialDisp8 = new Guid(" 03dfae84-b951-473a-90f9-c117c1bfb574" );
        public static Guid OscAxialDisp9 = new Guid(" 790c93ba-3e57-4eb5-b905-2256ea9db7b1" );

        public static Guid RawPhaseOscForce = new Guid(" 8ebd5b08-3291-4df5-bf19-5702e4ec184e");
        public static Guid RawPhaseOscForce2 = new Guid(" 75b1a0ea-aa4a-42f7-8256-dd446d973d84");
        public static Guid RawPhaseOscForce3 = new Guid(" 1d7de03a-6aa2-4085-91fd-45d1d4d3160a");
        public static Guid RawPhaseOscForce4 = new Guid(" ee7306a1-2dfa-45ad-9ad7-534045771aa5");
        public static Guid RawPhaseOscForce5 = new Guid(" 08bce58e-877b-4799-a424-37ad436efce7");
        public static Guid RawPhaseOscForce6 = new Guid(" 2cc84ba2-e061-4680-8b3a-df4f76509b5b");
        public static Guid RawPhaseOscForce7 = new Guid(" 79cf6265-b9f0-4eec-b4cb-c2d38b9ade7c");
        public static Guid RawPhaseOscForce8 = new Guid(" 3554d60d-1b92-4c27-be05-c5647c9b5d5d");
        public static Guid RawPhaseOscForce9 = new Guid(" d8af1ef6-62bd-4b3e-b1f0-853be74a3d6b");

        public static Guid RawPhaseAxialDisp = new Guid(" 68c53eea-2027-45b8-aea4-6a8522e84f7c");
        public static Guid RawPhaseAxialDisp2 = new Guid(" 8e6993f5-4fd6-475e-ba10-bdf4d3e14ba9" );
        public static Guid RawPhaseAxialDisp3 = new Guid(" d9c3e5cf-7595-4333-90e2-9f924b5b5451" );
        public static Guid RawPhaseAxialDisp4 = new Guid(" eb5dc366-02e3-4724-a510-f3ae6604f56c" );
        public static Guid RawPhaseAxialDisp5 = new Guid(" 8ac2d451-bf69-4a4f-901c-e03a22bd6537" );
        public static Guid RawPhaseAxialDisp6 = new Guid(" 72ebc592-293b-448e-be0b-1aeb9369df2d" );
        public static Guid RawPhaseAxialDisp7 = new Guid(" 6b7aba73-64f8-44c6-b1b5-d41032bb44fc" );
        public static Guid RawPhaseAxialDisp8 = new Guid(" 4341550b-13b5-4f11-9558-0339565b1728" );
        public static Guid RawPhaseAxialDisp9 = new Guid(" 2f91480e-68de-48b7-b180-79ad61fc9f05" );


        /// <summary>
        /// GPrimeHidden and GDoublePrimeHidden use braced literals and are distinct from GPrime2
        /// and GDoublePrime2.
        /// </summary>
        public static Guid GPrimeHidden = new Guid(" {77280D49-2DFB-4ED9-A0DF-74D5CC852307}");
        public static Guid GDoublePrimeHidden = new Guid(" {10F98C28-ACA6-4C00-B367-0DEDFA1763F4}");

        /// <summary>
        /// ProcedureAxialStrain and ProcedureAxialStrainPercent form another absolute and Percent
        /// pair with no increment or end keys.
        /// </summary>
        public static Guid ProcedureAxialStrain = new Guid(" 0b3533c3-8eaf-4fe0-9d63-e70a30ebcedc");
        public static Guid ProcedureAxialStrainPercent = new Guid(" 9cd4dfd4-066a-471e-bfd0-bcd6f0aa946c");

        public static Guid ProcedureMaxGapChng = new Guid( " 0e53ff62-eb43-4fec-a0f9-874aee7a32f3" );

        /// <summary>
        /// DynDispStrainCmdData and DynDispStressCmdData are followed by ZonePointIndex and
        /// ZoneIndex, two separate index keys.
        /// </summary>
        public static Guid DynDispStrainCmdData = new Guid( " e9a490ee-74ca-4f96-9f76-a141611fdf25" );
        public static Guid DynDispStressCmdData = new Guid( " 852cbbd3-c073-4f47-ad76-b7fd471deed5" );
        public static Guid ZonePointIndex = new Guid( " 3cee7d50-a70f-4ad5-b772-459202424bd0" );
        public static Guid ZoneIndex = new Guid( " BF824207-D276-4AF1-A942-D561F18758F5" );

        //empirically...
        public static Guid ProcedureWave1 = new Guid( " 608a3d5b-acf0-4f9f-adae-f7f43128e93c" );
        public static Guid ProcedureWave1Equation = new Guid( " 015cbbf3-3d3f-4a95-9ffa-cc7eebd7e674" );
        public static Guid ProcedureWave1Time = new Guid( " e4be635b-a483-4af6-a59d-6ea796431712" );
        public static Guid ProcedureWave2 = new Guid( " adee9d7d-a95e-4803-a67c-567c5c86ac80" );
        public static Guid ProcedureWave2Equation = new Guid( " 48bbc298-1f2d-4b0a-8a2c-cf4f37fd5657" );
        public static Guid ProcedureWave2Time = new Guid( " 65e3855b-2c9f-4173-8f4b-6795ac155baf" );
        public static Guid ProcedureWave3 = new Guid( " a39493ab-e158-4573-bd96-16dbcd7fe834" );
        public static Guid ProcedureWave3Equation = new Guid( " 06edcf82-f8d1-41d7-9208-ff6ca5bceba4" );
        public static Guid ProcedureWave3Time = new Guid( " e335981b-eda1-419c-a2d0-6183ae66f384" );
        public static Guid ProcedureWave4 = new Guid( " cf616ed2-5e70-463d-8dae-25db25a25302" );
        public static Guid ProcedureWave5 = new Guid( " c0a98f66-435d-4613-a1aa-2b6ab66113f1" );
        public static Guid ProcedureWave5Equation = new Guid( " d0d1e486-43d9-4fd9-ba9c-39c8e1fddf11" );
        public static Guid ProcedureWave5Time = new Guid( " 500058d9-eb46-4a0d-bb38-06a008448906" );
        public static Guid ProcedureWave6 = new Guid( " d3a47b47-415f-4ad3-a1ba-9e32b7f14c6f" );
        public static Guid ProcedureWave6Equation = new Guid( " e58c14ae-789e-42d9-a11b-662099e32315" );
        public static Guid ProcedureWave6Time = new Guid( " 464297ac-9a2f-4773-9696-58c36e82568e" );
        /// <summary>
        /// The error-text keys for waves 1 to 4 share their first thirty hex digits with
        /// ProcedureWave1Equation and differ only in the last two. Guid equality still separates
        /// all five, but an edit to any of them must keep that last pair unique.
        /// </summary>
        public static Guid ProcedureWave1EquationErrorText = new Guid(" 015cbbf3-3d3f-4a95-9ffa-cc7eebd7e6aa");
        public static Guid ProcedureWave2EquationErrorText = new Guid(" 015cbbf3-3d3f-4a95-9ffa-cc7eebd7e6ab");
        public static Guid ProcedureWave3EquationErrorText = new Guid(" 015cbbf3-3d3f-4a95-9ffa-cc7eebd7e6ac");
        public static Guid ProcedureWave4EquationErrorText = new Guid(" 015cbbf3-3d3f-4a95-9ffa-cc7eebd7e6ad");
        /// <summary>
        /// The error-text keys for waves 5 and 6 have unrelated literals, unlike the four before
        /// them. Only equality matters for keys, so the pattern break has no effect.
        /// </summary>
        public static Guid ProcedureWave5EquationErrorText = new Guid(" 013a17df-7262-4f42-8d67-ba88ef4da6d6");
        public static Guid ProcedureWave6EquationErrorText = new Guid( " afb2f134-6de7-420f-b8a6-97cbeaf571df" );
        public static Guid ProcedureWave4Equation = new Guid(" 80d4c86d-0f49-4b54-8ecc-ba5c09523f6d");
        public static Guid ProcedureWave4Time = new Guid(" 0bbd4f77-8344-4f50-afbc-c02484fb0097");
        /// <summary>
        /// ProcedureWaveMax and ProcedureArbyWaveImageText close the wave list. The class does not
        /// tie ProcedureWaveMax to the count of six wave keys.
        /// </summary>
        public static Guid ProcedureWaveMax = new Guid(" dc6059f1-3eea-402b-9ad3-c7cd875ee8ff");
        public static Guid ProcedureArbyWaveImageText = new Guid( " 73549d2a-1066-4b75-a2bb-644ae1bf36ff" );

        /// <summary>
        /// ProcedureWaveConstantA through ProcedureWaveConstantD are four separate keys. The class
        /// evaluates no equation and does not link them to any Equation key.
        /// </summary>
        public static Guid ProcedureWaveConstantA = new Guid(" 969F1B01-8170-48E6-80DB-2CE126D5B62C");
        public static Guid ProcedureWaveConstantB = new Guid(" 5D699FAE-7969-4D4B-B922-727F2929F0CF");
        public static Guid ProcedureWaveConstantC = new Guid(" 0C71E7A9-548D-4CE2-89F6-0FD55C5F3A49");
        public static Guid ProcedureWaveConstantD = new Guid(" 7A0D1DD3-4F1A-46F5-BE5A-F5954E064EBE");

        //gap close
        public static Guid ProcedureGapCloseMode = new Guid(" 701c2431-47d6-4912-9f14-b516229c1d3a" );
        public static Guid ProcedureGapStart = new Guid(" bf2a76b3-9b83-42e1-94b6-61a39bcfdc70");
        public static Guid ProcedureGapEnd = new Guid(" cc7d880a-1f13-4554-bf31-a7bbb13fb94b");
        public static Guid ProcedureGapRate = new Guid(" 05e1f269-f9ff-4a1a-8fb8-1ecd954073bf");
        public static Guid ProcedureGapHenckyRate = new Guid(" b88417a5-3a7f-4275-b2de-0ba8904fdbc2");
        public static Guid ProcedureGapForceCmd = new Guid(" e1df1b81-4dfb-4afe-9d9f-e0ed3773de64");
        public static Guid ProcedureGapMaxRate = new Guid(" 16c0406f-2358-4d06-b09e-5351e2d0e8c9");
        public static Guid ProcedureGapMaxForce = new Guid(" 825a5374-9ecc-44d7-ba90-566bc6f0af9e");
        public static Guid ProcedureGapLoadTime = new Guid(" 8491faef-e5ef-4da2-a0b3-f086fc74c7f8");
        public static Guid ProcedureGapMaxTime = new Guid(" d53c8205-0861-443c-bb5a-b3885cc6f39a");
        public static Guid ProcedureGapTimeMaxForce = new Guid(" f4b8a245-beb8-40d9-ad9b-512cf991a4ee");
        public static Guid ProcedureGapPromptFlag = new Guid(" 6c4913ef-87fb-4b90-80f5-de03584c0acb" );
        public static Guid ProcedureGapPromptText = new Guid(" 96daa507-1a4e-4de7-bb67-de95fdfda69b" );
        public static Guid ProcedureGapAcqOn = new Guid(" 075060d1-ae5b-408d-8840-282ea0e0a881" );
        public static Guid ProcedureGapPausePrompt = new Guid(" 5786843c-ddfc-4157-9eda-4eda035b6b61" );
        //gap trim
        public static Guid ProcedureGapGapType = new Guid( " 100f2eb8-5a71-4227-8943-7e4c08548d2e" );
        public static Guid ProcedureGapCloseDistance = new Guid( " 0a4573f4-8bb7-4138-873e-db96af819a47" );
        public static Guid ProcedureGapTrimDistance = new Guid( " cb4e0024-0004-44d0-81f4-afc60435412e" );
        public static Guid ProcedureGapCommand = new Guid( " 0062A805-4EB9-4A7D-9035-8BACA97F42EF" );
        public static Guid ProcedureStdyOscOn = new Guid(" 3a1b7643-04f0-41be-9dd5-24ea49e91ab9");
        //repeat steps
        public static Guid ProcedureStepRepeatCnt = new Guid( " 3172b387-f808-4916-9f79-b4bbe707797b" );
        public static Guid ProcedureStepRepeatOn = new Guid(" c078562b-21a8-4145-b506-5743a8277add");
        public static Guid ProcedureStepRepeatIndex = new Guid(" 949739DB-7E96-49E5-95FA-F4610D425A31");
        public static Guid ProcedureRangeRepeatCnt = new Guid( " 8771B0CC-D462-48A9-813C-B2F060E671F7" );
        public static Guid ProcedureRangeRepeatOn = new Guid(" 30312FFE-52FD-4B2D-A60F-29343044A6F6");
        public static Guid ProcedureRangeRepeatIndex = new Guid(" EFCE3357-F42A-4CE9-9A4A-29EF5657BC31");
        public static Guid TartProcRepeatOpType = new Guid( " 33d1528e-00ea-4579-b0f2-bf4816f92cfc" );
        public static Guid TartProcRepeatOpValue = new Guid( " 964e25c3-a42a-468e-9885-a14b0c15eeef" );
        //sweep oscillatory
        public static Guid CellPressure = new Guid(" 9eb65df3-04f9-4588-8451-f601d36eccf6");



        //normal force override
        public static Guid ProcedureWaitForNormalForceEnabled = new Guid(" 65DE8C16-EFBE-40F3-AECC-2961B27FB360");
        public static Guid ProcedureNormalForceVariable = new Guid(" 26528CE2-6D66-482A-B47D-5D6B4CAA8B16");
        public static Guid ProcedureNormalForce = new Guid(" 2F79BAE4-7C38-4197-B737-8E1C7CED01F1");
        public static Guid ProcedureNormalStress = new Guid(" 101432F7-379B-47CE-9938-25A1056E4D90");

        //solids analyzer stuff... start orthogonal...
        public static Guid ProcedureOrthoStrain = new Guid(" 909aea2c-4b7d-41b8-b07c-a42b5c51b9e1");
        public static Guid ProcedureOrthoStrainPercent = new Guid(" cbfefe8c-bdf7-4e6e-90be-35c96c08addd");
        public static Guid ProcedureOrthoDisplacement = new Guid(" 79C2960C-F646-41B1-842D-4F2894A7F094");
        public static Guid ProcedureDiscreteOrthoDisplacements = new Guid(" B644C0C1-8497-48BB-AD0E-F5C01DE8D50E");

        public static Guid ProcedureEndOrthoStrain = new Guid(" 99974969-ea51-471d-bc50-dffba4d06dec");
        public static Guid ProcedureEndOrthoStrainPercent = new Guid(" 2eead984-228a-4eba-9f83-fc6218862109");
        public static Guid ProcedureOrthoStrainIncrement = new Guid(" 7bec0052-9326-49a8-a75a-40fc07e6c858");
        public static Guid ProcedureEndOrthoDisplacement = new Guid(" 54C22902-6116-4637-9D7B-1025E4DC1875");
        public static Guid ProcedureOrthoDisplacementIncrement = new Guid(" 6A07F785-FF08-4B7C-BC6C-026EC6183D71");
        public static Guid ProcedureOrthoStrainPercentIncrement = new Guid(" 180ab8ec-b9b8-42b1-8d51-1a032803796f");

        public static Guid ProcedureDiscreteOrthoStrains = new Guid( " 807ce6f3-9b22-4c1f-b558-8d131ecd7b7b" );
        public static Guid ProcedureDiscreteOrthoStrainPercents = new Guid( " 2568f313-6176-4add-b379-4dd823bdfad7" );

        /// <summary>
        /// ProcedureAltOrthoStrain and ProcedureAltOrthoStrainPercent are separate from the plain
        /// ortho keys of the same stem.
        /// </summary>
        public static Guid ProcedureAltOrthoStrain = new Guid( " 3367dae4-84d6-43d3-8bac-85d8a7e05850" );
        public static Guid ProcedureAltOrthoStrainPercent = new Guid( " 85e810bd-ae85-441c-9439-befbb49b0767" );

        /// <summary>
        /// Osp frequency keys exist in plain and Angular form with start, end, increment and
        /// discrete keys. They are separate from the main frequency keys, and no conversion factor
        /// is kept here.
        /// </summary>
        public static Guid ProcedureAngularOspFreq = new Guid( " 17180a71-78b1-46da-bc99-ce7afef237a2"  );
        public static Guid ProcedureEndAngularOspFreq = new Guid( " a3a05074-f5c5-4ecd-9157-43ccc8bd7671" );
        public static Guid ProcedureAngularOspFreqIncrement = new Guid( " 3d28a27a-47e6-4767-8045-f1c714e7e793" );
        public static Guid ProcedureOspFreq = new Guid( " 3bd0248b-1e29-45f7-87a7-b72e9de7630d" );
        public static Guid ProcedureEndOspFreq = new Guid( " f2b753bb-3bd7-4680-8f31-cb971304038f" );
        public static Guid ProcedureOspFreqIncrement = new Guid( " 4a6352a4-71bd-4183-be19-764c8edead43" );

        public static Guid ProcedureDiscreteOspFreqs = new Guid( " 2f268a40-e2ca-4530-a003-ab74bc11130e" );
        public static Guid ProcedureDiscreteAngularOspFreqs = new Guid( " ca3f8e50-56f0-45b2-9c81-3d64c8e82a0b" );

        /// <summary>
        /// The resultant keys give strain, Percent strain and displacement, three distinct values.
        /// </summary>
        public static Guid ProcedureResultantStrain = new Guid( " 65f8f1ac-482c-467e-a51e-9366d8b24600" );
        public static Guid ProcedureResultantStrainPercent = new Guid( " b4d78a7c-f678-4261-a0e2-19af94b1da5e" );
        public static Guid ProcedureResultantDisplacement = new Guid(" E86A7610-7315-4643-9B67-0D37A6CCC435" );

        /// <summary>
        /// The ortho strain ratio keys come in several overlapping forms: plain and Percent, Init,
        /// Final and Incr, plus a discrete key. Each combination is its own value, and nothing here
        /// keeps them consistent.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatio = new Guid(" 71e963e8-670b-415f-b02a-cc7736e2fe3c");
        public static Guid ProcedureOrthoStrainRatioPercent = new Guid(" f4dc4116-effc-4c58-891a-c44fe5f79860");

        public static Guid ProcedureOrthoDiscreteStrainRatio = new Guid(" 418ce981-b5a5-4338-ac63-846a2a83f1c6");

        public static Guid ProcedureOrthoStrainRatioPercentFinal = new Guid( " 16914efb-12f6-42a2-b922-a66d1942f38a" );
        public static Guid ProcedureOrthoStrainRatioPercentIncr = new Guid(" 6af23ea7-846b-4e5c-933b-85f06c06266c");

        /// <summary>
        /// ProcedureOSPShearMode, ProcedureOSPAmplMode and ProcedureOSPStrainMode are three
        /// selector keys, declared apart from each other.
        /// </summary>
        public static Guid ProcedureOSPShearMode = new Guid( " 85c98911-801a-42fd-9dfd-3ee27a3dc0ad" );
        public static Guid ProcedureOSPAmplMode = new Guid( " 74a50056-0239-422c-b2c0-5d4d559bd382" );

        public static Guid ProcedureOrthoStrainRatioInit = new Guid(" 9bf9f1a1-096b-4bf4-87e7-5a3b04793fa3");
        public static Guid ProcedureOrthoStrainRatioFinal = new Guid(" 65511a3a-9945-4617-97f1-ec79704ecfe0");
        public static Guid ProcedureOrthoStrainRatioIncr = new Guid(" f440b7fb-aad5-49fd-bdd8-18a8869799d9");

        public static Guid ProcedureOSPStrainMode = new Guid( " 0e0adadc-5206-4645-a71b-d5ace9e6c5c1" );

        /// <summary>
        /// The Osp phase offset, steady delay, strain zero, Percent strain zero and steady rate
        /// keys are five independent values.
        /// </summary>
        public static Guid ProcedureOSPPhaseOffset = new Guid( " 496b3c75-e87d-44c8-99a4-315532276268" );
        public static Guid ProcedureOSPStdyDelay = new Guid( " 66b7404b-b205-4f24-95ab-741fdb4640c5" );
        public static Guid ProcedureOscStrainZero = new Guid( " 2b675ce3-d725-4c00-bf33-7364984380e5" );
        public static Guid ProcedureOscStrainZeroPercent = new Guid( " 1f207f9e-b8b8-4a0c-b334-53ff0489a080" );
        public static Guid ProcedureStdyOscRate = new Guid( " 1adb2886-0dcc-472f-9f05-3dcf0cb18326" );

        /// <summary>
        /// The Osp data keys name magnitude and phase pairs for displacement and force, commands, a
        /// transverse magnitude, a steady rate and a frequency command.
        /// </summary>
        public static Guid OspDynDispMagData = new Guid( " cbb75e4d-d1c6-4fd1-9b38-025b1cf06db7" );
        public static Guid OspDynDispPhaseData = new Guid( " 99354270-a8b1-44bb-96f3-95cbb2e3134a" );
        public static Guid OspDynForceMagData = new Guid( " 4ffa039d-460e-4a25-a7d8-d3e89d48feca" );
        public static Guid OspDynForcePhaseData = new Guid( " 647f8ef5-1896-48a8-a737-e0a1be051fb7" );
        public static Guid OspStrnCmdData = new Guid( " e776a909-2386-4710-a8a1-84d663ba6e44" );
        public static Guid OspStrnPhaseCmdData = new Guid( " 2daadbf0-bc0c-4b83-8c7e-3b1973b8e8dc" );
        public static Guid OspTransDispMagData = new Guid( " 6d2360c7-cf40-43a0-9865-8dca7133226d" );
        public static Guid OspStdyRateData = new Guid( " d6ecc28b-ffa7-4a06-90fb-65821141d56c" );
        public static Guid OspFreqCmdData = new Guid( " 6f928cc8-84cb-4179-980b-e723d7106e7f" );
        /// <summary>
        /// The Osp result keys repeat the G, E and eta family in shear and extensional form, and
        /// the 2D keys from OspOscillatoryStrain2D onward add a second set. Every one is distinct
        /// from the non-Osp keys of the same stem.
        /// </summary>
        public static Guid OspOscillatoryStrain = new Guid( " a186fde8-1103-4db4-94c2-5da0455698c0" );
        public static Guid OspExtensionalOscillatoryStrain = new Guid( " 9a187882-1c73-4b12-9be3-1e53ab59a698" );
        public static Guid OspOscillatoryStress = new Guid( " 5890cf9e-12ca-4e13-b0a2-06576844c206" );
        public static Guid OspExtensionalOscillatoryStress = new Guid( " 53b0159d-b9cc-406a-a8a4-509512ec5bfe" );
        public static Guid OspGStar = new Guid( " 4e08f9ce-29bc-4070-b7ff-8a45af5a84f0" );
        public static Guid OspGPrime = new Guid( " 1b350dbc-0ab9-478c-a311-3adb47057b2f" );
        public static Guid OspGDoublePrime = new Guid( " 9c222cbd-9fa5-4762-baa9-01e197cdf948" );
        public static Guid OspEtaStar = new Guid( " 077c3311-7897-4231-ab7b-4c50b121cf2a" );
        public static Guid OspEStar = new Guid( " 57bb4819-2941-45af-80b1-9a8166ddb3f6" );
        public static Guid OspEPrime = new Guid( " dc54b206-cffd-46e5-a86d-e209eadda558" );
        public static Guid OspEDoublePrime = new Guid( " 1fed04cd-f6e3-490d-b81e-483dd30a3dca" );
        public static Guid OspExtensionalEtaStar = new Guid( " eb22cebb-55c0-4c1d-9056-8d4ac5df6dd7" );
        public static Guid OspDelta = new Guid( " 584f6c8e-2c4f-451f-9548-fd7bd182c50a" );
        public static Guid OspTanDelta = new Guid( " d6db38e1-e1d0-4aac-8b40-ef9a4b8590d8" );

        public static Guid OspOscillatoryStrain2D = new Guid( " 3591876d-e90e-47a7-895c-e21253968dfa" );
        public static Guid OspOscillatoryStress2D = new Guid( " ebcb7eb7-1989-4e27-b196-fd27e042fc69" );
        public static Guid OspOrientationAngle = new Guid( " 9c3f16dc-8dd5-4ea5-a917-d3f4e10d08d4" );
        public static Guid OspDelta2D = new Guid( " 922ce818-fae2-4af6-9da8-566a1ccabed5" );
        public static Guid OspTanDelta2D = new Guid( " f342c0ae-8b5c-403f-8394-fbdcf983e5a6" );
        public static Guid OspGStar2D = new Guid( " e2a1be70-3229-4ed8-a4d7-96ff05c05ddd" );
        public static Guid OspGPrime2D = new Guid( " 16cc1c73-7e59-4202-ab2d-cd2904aa32d5" );
        public static Guid OspGDoublePrime2D = new Guid( " 296fecd7-0c83-4633-a292-8b5d63f7d8d2" );
        public static Guid OspEtaStar2D = new Guid( " a2155313-a520-4448-8fa7-be441f869234" );

        /// <summary>
        /// ProcedureDisplacementZero and ProcedureEndDisplacementZero form a start and end pair.
        /// The three linear stress constant keys after them mirror the GeometryStressConstantFactor
        /// set by name.
        /// </summary>
        public static Guid ProcedureDisplacementZero = new Guid(" 6B0E74F4-CC20-4CB8-993A-A7B51C1EFEA7");
        public static Guid ProcedureEndDisplacementZero = new Guid(" 08333C1D-FA15-4878-B20A-017D69A38A79");
        public static Guid GeometryLinearStressConstantFactor = new Guid(" 48e8063a-d834-40aa-91fd-df7abb22c6de");
        public static Guid ShowLinearStressConstantFactor = new Guid(" 5ac7f10d-4a82-4cee-9d57-7f67008911d7");
        public static Guid EnableLinearStressConstantFactor = new Guid(" b24c7064-1a16-4c95-8deb-ae3af5a0eea7");


        /// <summary>
        /// The OSP shear oscillatory keys cover displacement, strain and Percent strain. The
        /// displacement form has start, end, increment and discrete keys, while strain and Percent
        /// strain have end, increment and discrete keys only.
        /// </summary>
        public static Guid ProcedureOSPShearOscDisplacement = new Guid(" 3EE8D270-81C8-4222-9099-695CD75E69EF");
        public static Guid ProcedureEndOSPShearOscDisplacement = new Guid(" 1B1F2C34-BAAF-4A59-A232-8971D68E01B4");
        public static Guid ProcedureOSPShearOscDisplacementIncrement = new Guid( " 960A73D4-0A38-4CBB-82E3-589D6C78A75E" );
        public static Guid ProcedureDiscreteOSPShearOscDisplacements = new Guid(" E56A7BEC-F2A0-45F2-8D99-2EE848A620B0");

        public static Guid ProcedureEndOSPShearOscStrain = new Guid(" 512697BA-F29E-49F1-951A-1BC8DBEBDFB8");
        public static Guid ProcedureOSPShearOscStrainIncrement = new Guid(" DEF62969-5C64-4B1B-A71C-864A717D654C");
        public static Guid ProcedureDiscreteOSPShearOscStrains = new Guid(" 4408F31E-6588-4ED9-881F-3A9BC2EBEFEA");

        public static Guid ProcedureEndOSPShearOscStrainPercent = new Guid(" 8501FE12-A5AD-44D6-8970-9B079293F788");
        public static Guid ProcedureOSPShearOscStrainPercentIncrement = new Guid( " F9C0D6B0-0650-4850-901A-9FE843D9CFBD");
        public static Guid ProcedureDiscreteOSPShearOscStrainPercents = new Guid(" 885A67B3-8A23-4E01-85EA-E80DD3BC382E");

        /// <summary>
        /// OspRawForceMagData and OspRawForcePhaseData differ from OspDynForceMagData and
        /// OspDynForcePhaseData. OspStress and OspStrain are distinct from the oscillatory Osp
        /// keys.
        /// </summary>
        public static Guid OspRawForceMagData = new Guid(" 963d5bb9-72b0-45c2-861a-cf16bbf83588");
        public static Guid OspRawForcePhaseData = new Guid(" 8c620360-2411-4c38-88c3-ed8a0c319403");
        public static Guid OspStress = new Guid(" fcbd22b4-d05e-4874-98ee-fde373544e83");
        public static Guid OspStrain = new Guid(" 5e481641-62ba-426c-9ebe-6fd6eb27596b");


        /// <summary>
        /// The powder and helix keys are followed by two auto trim gap mode keys and a braced
        /// DielectricConstant. ProcedureTaperingParameter closes the region.
        /// </summary>
        public static Guid FlowCellPowderGeometryHelixAngle = new Guid(" 656669BB-6066-4999-85C2-8496915D7C23");
        public static Guid PowderFlowabilityHelixAngle = new Guid(" 1320F4AF-20D4-49A4-88AC-F58167EB8275");
        public static Guid PowderFlowabilityTipSpeed = new Guid(" 28EBBCBD-1C00-44C8-BCA6-25A827179B02");
        public static Guid ProcedureAutoTrimGapMode1 = new Guid(" 3E1D66AE-BCBA-4AFD-9212-54F85A16D19E");
        public static Guid ProcedureAutoTrimGapMode2 = new Guid(" E4782C72-564B-4E29-B5B1-5BE5CB4D4DB5");
        public static Guid DielectricConstant = new Guid(" {9704A9BA-ED51-42A2-AA71-08682FC7D207}");
        public static Guid ProcedureTaperingParameter = new Guid(" BA44B0FD-03CE-4E44-A08A-DE4866EBBFCF");


        #endregion

        #region OWCh IPC 3
        /// <summary>
        /// The last region holds six OWCh keys for playback interval, samples per second, baseline
        /// step, oversampling, override settings and FFT bin combining.
        /// ProcedureOWChSamplesPerSecond differs from ProcedureSamplesPerSecond.
        /// </summary>
        public static Guid ProcedurePlaybackInterval = new Guid(" 3F9B1570-360B-4A99-BA2C-3D9A619948FC" );
        public static Guid ProcedureOWChSamplesPerSecond = new Guid(" 4FD94F35-801C-45D4-9FDB-2E313208F89C" );
        public static Guid ProcedureBaselineStep = new Guid(" 868BDF85-2B56-40A2-9F84-8002716E6C76" );
        public static Guid ProcedureOversamplingFactor = new Guid(" A1165677-E992-4DC1-A35F-D13FE91CB2D6" );
        public static Guid ProcedureOWChOverrideSettings = new Guid(" 3E8942AC-0470-4D1E-A8FA-72F0D50062C0" );
        public static Guid ProcedureOWChFftCombineHighFreqBins = new Guid(" AA11BB22-CC33-4455-A667-8899AABBCC01" );
        #endregion

        /// <summary>
        /// PoissonsRatio lies outside every region. Regions affect only editor folding, so this
        /// field is initialised like all the others.
        /// </summary>
        public static Guid PoissonsRatio = new Guid(" 3cf6c008-52b5-4283-8601-06fe538e2b22");
    }
}
