using System;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    ///  This class is used to define the scalar ids for the Rheology Instrument.
    /// </summary>
    public class RheologyScalarIds
    {
        /// <summary>
        /// The constructor is protected, so this catalogue cannot be created directly from outside,
        /// but a derived class can still reach it. All ids are static fields, so no instance is
        /// needed to read them.
        /// </summary>
        protected RheologyScalarIds() { }

        /// <summary>
        /// Procedure variable id for the Oscillatory Wave Characterization Control Frequency
        /// </summary>
        public static Guid ProcedureOwchControlFrequency = new Guid(" F1A2B3C4-D5E6-47F8-9A0B-C1D2E3F4A5B6");

        /// <summary>
        /// Procedure variable id for the Oscillatory Wave Characterization Control Angular Frequency
        /// </summary>
        public static Guid ProcedureOwchControlAngularFrequency = new Guid(" 80C83218-CE67-4688-AE64-A58C928D7E50");

        /// <summary>
        /// Procedure variable id for the Oscillatory Wave Characterization Max Frequency Time Factor
        /// </summary>
        public static Guid ProcedureOwchMaxFrequencyTimeFactor = new Guid(" F5E6F7A8-B9C0-41D2-E3F4-A7B8C9D0E1F2");

        /// <summary>
        /// Procedure variable id for the Oscillatory Wave Characterization Phase Angle Shift
        /// </summary>
        public static Guid ProcedureOwchPhaseAngleShift = new Guid(" F6F7A8B9-C0D1-42E3-F4A5-B8C9D0E1F2A3");

        /// <summary>
        /// Procedure variable id for the Oscillatory Wave Characterization Correlation Variable
        /// </summary>
        public static Guid ProcedureOwchCorrelationVariable = new Guid(" F9C0D1E2-F3A4-45B6-C7D8-E1F2A3B4C5D6");

        /// <summary>
        /// Procedure variable id for the Phase Alternation checkbox setting
        /// </summary>
        public static Guid ProcedurePhaseAlternation = new Guid(" {81A45F72-08E0-458D-8452-3A73442FED7C}");

        /// <summary>
        /// Procedure variable id for the Phase Alternation Oscillatory Wave Characterization setting
        /// </summary>
        public static Guid ProcedureOwchSetAutostrainControlFrequency = new Guid(" B1C2D3E4-F5A6-4798-B012-C3D4E5F60718");

        /// <summary>
        /// Procedure variable id for the Oscillatory Strain in Radians
        /// </summary>
        public static Guid ProcedureOscillatoryStrain = new Guid(" 829A9BD9-5C61-4076-87A7-0879DA51C331");

        /// <summary>
        /// Procedure variable id for the Oscillatory Strain Percent
        /// </summary>
        public static Guid ProcedureOscillatoryStrainPercent = new Guid(" CDC6646C-170A-41cb-B202-C6D62108DFFC");

        /// <summary>
        /// Procedure variable id for the Manual Oscillatory Strain in Radians
        /// </summary>
        public static Guid ManualOscillatoryStrain = new Guid(" {4C16CE80-F614-4e18-852C-DF9B697F8C5D}");

        /// <summary>
        /// Procedure variable id for the Manual Oscillatory Strain Percent
        /// </summary>
        public static Guid ManualOscillatoryStrainPercent = new Guid(" {20A4661B-472D-41d2-BD76-EF80D89A5127}"); 

        /// <summary>
        /// Procedure variable id for the Oscillatory Strain Rate in Radians
        /// </summary>
        public static Guid ProcedureOscillatoryStrainRate = new Guid(" 05122FD9-7F34-4d12-99B9-470F06AD109F");

        /// <summary>
        /// Procedure variable id for the End Oscillatory Strain in Radians
        /// </summary>
        public static Guid ProcedureEndOscillatoryStrain = new Guid(" 9AB30AB3-5565-4dda-A2EF-0E36DC2D1A6F");

        /// <summary>
        /// Procedure variable id for the End Oscillatory Strain Percent 
        /// </summary>
        public static Guid ProcedureEndOscillatoryStrainPercent = new Guid(" 1423CE96-0B91-47ac-8E6B-FADF95EFFA32");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Strains in Radians
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryStrains = new Guid(" 72BA1444-A93F-46be-80DD-2772915F5887");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Strain Percents
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryStrainPercents = new Guid(" 9D65819C-A02A-4b9d-8A2F-682EA50683D7");

        /// <summary>
        /// Procedure variable id for the Oscillatory Strain Increment in Radians
        /// </summary>
        public static Guid ProcedureOscillatoryStrainIncrement = new Guid(" 5F64B0EE-11B9-4f81-84F0-51F44CF017D5");

        /// <summary>
        /// Procedure variable id for the Oscillatory Strain Increment Percent
        /// </summary>
        public static Guid ProcedureOscillatoryStrainPercentIncrement = new Guid(" BE7ADC8E-3B69-4c9c-A6BF-D3B54E7FE946");

        /// <summary>
        /// Procedure variable id for the Interval Strain in Radians 
        /// </summary>
        public static Guid ProcedureStrain = new Guid(" 146B6FA8-81F1-4a7d-9455-EB5C998682DD");

        /// <summary>
        /// Procedure variable id for the Interval End Strain in Radians
        /// </summary>
        public static Guid ProcedureEndStrain = new Guid(" 15EA319A-9C80-4a60-9B53-439278BAF9B6");

        /// <summary>
        /// Procedure variable id for the Interval Strain Percent
        /// </summary>
        public static Guid ProcedureStrainPercent = new Guid(" B9F617A7-6DFF-4816-A767-0C17B6DBF71D");

        /// <summary>
        /// Procedure variable id for the Strain Increment in Radians
        /// </summary>
        public static Guid ProcedureStrainIncrement = new Guid(" 5B7DBEFB-88B2-4ddc-ABCC-6C89B38F7F1F");

        /// <summary>
        /// Procedure variable id for the Strain Controlled Variable
        /// </summary>
        public static Guid ProcedureStrainControlledVariable = new Guid(" ACC5872A-CB77-46a4-8C3E-705F538136E9");

        /// <summary>
        /// Procedure variable id for the Amplitude Ramp Type
        /// </summary>
        public static Guid ProcedureAmplitudeRampType = new Guid(" A238C691-E02E-4f1c-AC9E-44F9C56EC646");

        /// <summary>
        /// Procedure variable id for the Angular Frequency
        /// </summary>
        public static Guid ProcedureAngularFrequency = new Guid(" FB45215A-4FAD-4f0d-8C8A-CCBD04EBC808");

        /// <summary>
        /// Procedure variable id for the End Angular Frequency
        /// </summary>
        public static Guid ProcedureEndAngularFrequency = new Guid(" 822FF9D3-404A-4887-99DD-6735AB9CCDB0");

        /// <summary>
        /// Procedure variable id for the Angular Frequency Increment
        /// </summary>
        public static Guid ProcedureAngularFrequencyIncrement = new Guid(" 91FBAE44-CE3F-4c42-9958-CA29E5295D72");

        /// <summary>
        /// Procedure variable id for the Frequency
        /// </summary>
        public static Guid ProcedureFrequency = new Guid(" 65D66B14-84D7-44e3-A10C-D93E1D4B68BE");

        /// <summary>
        /// Procedure variable id for the End Frequency
        /// </summary>
        public static Guid ProcedureEndFrequency = new Guid(" B3F8DFE8-711C-41ec-A7CB-AC41CA9F500D");

        /// <summary>
        /// Procedure variable id for the Frequency Type
        /// </summary>
        public static Guid ProcedureFrequencyType = new Guid(" 995AFF7D-C9A7-4e9e-A21F-E4E2D480DC7D");

        /// <summary>
        /// Procedure variable id for the Initial Type
        /// </summary>
        public static Guid ProcedureInitialType = new Guid(" 1117EFB9-3397-4941-BB86-C3AF432A59DB");

        /// <summary>
        /// Procedure variable id for the Final Type
        /// </summary>
        public static Guid ProcedureFinalType = new Guid(" A857EFB9-3397-4941-BB86-C3AF432A59DB");

        /// <summary>
        /// Procedure variable id for the Frequency Type Select
        /// </summary>
        public static Guid ProcedureFrequencyTypeSelect = new Guid(" 0A6EE319-E641-4515-A347-B0D56FDF2862");

        /// <summary>
        /// Procedure variable id for the Frequency Increment
        /// </summary>
        public static Guid ProcedureFrequencyIncrement = new Guid(" 2A53DC93-DE66-4428-B1CB-D08417911348");

        /// <summary>
        /// Procedure variable id for the Frequency Number Of Points
        /// </summary>
        public static Guid ProcedureFrequencyNumberOfPoints = new Guid(" F1BA80A4-1BD3-4543-B489-A05965E5B9D7");

        /// <summary>
        /// Procedure variable id for the Frequency Points Per Decade
        /// </summary>
        public static Guid ProcedureFrequencyPointsPerDecade = new Guid(" 33D0BE47-DE4A-4135-A1D8-A9700DDA0469");

        /// <summary>
        /// Procedure variable id for the Frequency Ramp Type
        /// </summary>
        public static Guid ProcedureFrequencyRampType = new Guid(" FB5358D9-3F5B-49d3-9860-22A3DFCB86B0");

        /// <summary>
        /// Procedure variable id for the Frequency Log Point Count Type
        /// </summary>
        public static Guid ProcedureFrequencyLogPointCountType = new Guid(" B85B520E-CDBB-4914-95F2-DC8AE0CE5192");

        /// <summary>
        /// Procedure variable id for the Frequency Linear Point Count Type
        /// </summary>
        public static Guid ProcedureFrequencyLinearPointCountType = new Guid(" 57221530-2F03-45f2-8AA0-9531AA4B3C7B");

        /// <summary>
        /// Procedure variable id for the Log Point Count Type
        /// </summary>
        public static Guid ProcedureLogPointCountType = new Guid(" E906FDE6-1B7F-4b62-A1C9-AAB364E980E8");

        /// <summary>
        /// Procedure variable id for the Linear Point Count Type
        /// </summary>
        public static Guid ProcedureLinearPointCountType = new Guid(" 6350E3C3-926D-46d7-BB4E-D973DBD7BDCF");

        /// <summary>
        /// Procedure variable id for the Rate Linear Point Count Type
        /// </summary>
        public static Guid ProcedureRateLinearPointCountType = new Guid(" 6C67C586-B4D1-4cdc-A534-F93E2B4A3A06");

        /// <summary>
        /// Procedure variable id for the Discrete Frequencies
        /// </summary>
        public static Guid ProcedureDiscreteFrequencies = new Guid(" CF836884-77F3-4e87-8A0A-0C2DEBEC63AD");

        /// <summary>
        /// Procedure variable id for the Discrete Angular Frequencies
        /// </summary>
        public static Guid ProcedureDiscreteAngularFrequencies = new Guid(" 1D6D018B-690B-4412-AF01-864F4FEEB46E");

        /// <summary>
        /// Procedure variable id for the Measurement Time
        /// </summary>
        public static Guid ProcedureMeasurementTime = new Guid(" D121CA17-7A1E-4468-842C-3BC43AE28918");

        /// <summary>
        /// Procedure variable id for the Total Time
        /// </summary>
        public static Guid ProcedureTotalTime = new Guid(" BC26DD45-B40C-4e8a-9984-8E488C2CC4CB");

        /// <summary>
        /// Procedure variable id for the Temperature
        /// </summary>
        public static Guid ProcedureTemperature = new Guid(" 65E55F55-E3C4-44f5-B010-6678E1C63D0A");

        /// <summary>
        /// Procedure variable id for the End Temperature
        /// </summary>
        public static Guid ProcedureEndTemperature = new Guid(" 6E4D7493-F9E6-4099-84E0-46C85FAE54D5");

        /// <summary>
        /// Procedure variable id for the wait For End Temperature
        /// </summary>
        public static Guid ProcedureWaitForEndTemperature = new Guid(" 6B74F59D-5442-4e95-9C50-3E841B2655D0");

        /// <summary>
        /// Procedure variable id for the Temperature Ramp Rate
        /// </summary>
        public static Guid ProcedureTemperatureRampRate = new Guid(" A91FD708-BF85-488f-BA90-C569F900190A");

        /// <summary>
        /// Procedure variable id for the Temperature Steps
        /// </summary>
        public static Guid ProcedureTemperatureSteps = new Guid(" CCEE9F78-57DF-4a9d-8F61-4A27E8C4F203");

        /// <summary>
        /// Procedure variable id for the Zone Number
        /// </summary>
        public static Guid ProcedureZoneNumber = new Guid(" 9731F207-09C8-4dd8-92C9-E985980262A6");

        /// <summary>
        /// Procedure variable id for the Oscillatory Stress in Pa
        /// </summary>
        public static Guid ProcedureOscillatoryStress = new Guid(" 898E8DA8-AAF7-4c7f-B03C-D28BDA2B2157");

        /// <summary>
        /// Procedure variable id for the Manual Oscillatory Stress in Pa
        /// </summary>
        public static Guid ManualOscillatoryStress = new Guid(" {DC0F0D79-EF6C-4c90-AFDD-65B8C53926D2}");

        /// <summary>
        /// Procedure variable id for the End Oscillatory Stress in Pa
        /// </summary>
        public static Guid ProcedureEndOscillatoryStress = new Guid(" 14877F9D-EFDB-44a4-A7B7-BF5D735B4BCB");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Stresses in Pa
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryStresses = new Guid(" B765DE87-395B-4553-BE21-2AD03AD3ACF2");

        /// <summary>
        /// Procedure variable id for the Oscillatory Stress Increment in Pa
        /// </summary>
        public static Guid ProcedureOscillatoryStressIncrement = new Guid(" 7667310D-F67B-4801-BC10-A00A087CAFF3");

        /// <summary>
        /// Procedure variable id for the Interval Stress in Pa
        /// </summary>
        public static Guid ProcedureStress = new Guid(" 52B9409A-F997-40eb-9E50-364726897DBA");

        /// <summary>
        /// Procedure variable id for the Interval End Stress in Pa
        /// </summary>
        public static Guid ProcedureEndStress = new Guid(" 7DF9263C-2292-48f9-8F21-12FC5D6F3CA5");

        /// <summary>
        /// Procedure variable id for the Discrete Stresses in Pa
        /// </summary>
        public static Guid ProcedureDiscreteStresses = new Guid(" 2F28769D-4726-47f3-AF4C-352D45ECBB4C");

        /// <summary>
        /// Procedure variable id for the Stress Increment in Pa
        /// </summary>
        public static Guid ProcedureStressIncrement = new Guid(" E58B86A4-4093-4489-8FAC-35088209D3E5");

        /// <summary>
        /// Procedure variable id for the Oscillatory Torque in uNm
        /// </summary>
        public static Guid ProcedureOscillatoryTorque = new Guid(" F823A0F8-BBE5-45cb-88BF-5497E93A27DB");

        /// <summary>
        /// Procedure variable id for the Manual Oscillatory Torque in uNm
        /// </summary>
        public static Guid ManualOscillatoryTorque = new Guid(" {9AED2DCA-1BD6-48b1-B0BB-153973B41566}");

        /// <summary>
        /// Procedure variable id for the End Oscillatory Torque in uNm
        /// </summary>
        public static Guid ProcedureEndOscillatoryTorque = new Guid(" 88A7CDCC-4F06-46a3-8C0E-7C08CAADFCB4");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Torques in uNm
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryTorques = new Guid(" 7844AE15-2CC5-4434-9986-86F21C715941");

        /// <summary>
        /// Procedure variable id for the Oscillatory Torque Increment in uNm
        /// </summary>
        public static Guid ProcedureOscillatoryTorqueIncrement = new Guid(" E5C7EEC9-3B2D-49c8-9DD2-2DA7EE1012B0");

        /// <summary>
        /// Procedure variable id for the Interval Torque in uNm
        /// </summary>
        public static Guid ProcedureTorque = new Guid(" 50018DFE-5F25-4eab-B2F9-25AE9676B692");

        /// <summary>
        /// Procedure variable id for the Interval End Torque in uNm
        /// </summary>
        public static Guid ProcedureEndTorque = new Guid(" 78960AD3-8BCC-45eb-A5F9-81AA2062D6C8");

        /// <summary>
        /// Procedure variable id for the Torque Increment in uNm
        /// </summary>
        public static Guid ProcedureTorqueIncrement = new Guid(" 16B0FFF7-8B32-46a1-9527-5033B23E278D");

        /// <summary>
        /// Procedure variable id for the Discrete Torques in uNm
        /// </summary>
        public static Guid ProcedureDiscreteTorques = new Guid(" {AE96D279-F8DC-4a6c-85CF-670EF0544C65}");

        /// <summary>
        /// Procedure variable id for the Oscillatory Displacement in Radians
        /// </summary>
        public static Guid ProcedureOscillatoryDisplacement = new Guid(" 3FC86D76-BE46-429a-A8BE-13C42222CE07");

        /// <summary>
        /// Procedure variable id for the Oscillatory Linear Displacement in mm
        /// </summary>
        public static Guid ProcedureOscillatoryLinearDisplacement = new Guid(" 5CBB96F1-885D-4BAE-B1CC-8DB847310DED");

        /// <summary>
        /// Procedure variable id for the Manual Oscillatory Displacement in units of Radians
        /// </summary>
        public static Guid ManualOscillatoryDisplacement = new Guid(" {AD7C560C-A121-45b7-9E0A-AFBA98C44A2A}");

        /// <summary>
        /// Procedure variable id for the End Oscillatory Displacement in units of Radians
        /// </summary>
        public static Guid ProcedureEndOscillatoryDisplacement = new Guid(" AE1CEB89-C1F5-4a41-974E-BB629CD85C5E");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Displacements in units of Radians
        /// </summary>
        public static Guid ProcedureDiscreteOscillatoryDisplacements = new Guid(" 65AFE77E-B167-4deb-BE65-D9B9CA70871C");

        /// <summary>
        /// Procedure variable id for the Oscillatory Displacement Increment in units of Radians
        /// </summary>
        public static Guid ProcedureOscillatoryDisplacementIncrement = new Guid(" 7B7ED82C-44C5-4dfd-9D5E-8CE01BDC9265");

        /// <summary>
        /// Procedure variable id for the Final Displacement 
        /// </summary>
        public static Guid ProcedureDisplacement = new Guid(" BA20C474-8218-437d-A852-260C1E009C49");

        /// <summary>
        /// Procedure variable id for the Interval Linear Displacement in mm
        /// </summary>
        public static Guid ProcedureLinearDisplacement = new Guid(" 9BFFD7D9-31E1-4A71-A817-2218D6F7182B");

        /// <summary>
        /// Procedure variable id for the Interval End Linear Displacement in mm
        /// </summary>
        public static Guid ProcedureEndLinearDisplacement = new Guid(" F6A4589D-A2CE-4c7c-BF73-3502C18E8F0C");

        /// <summary>
        /// Procedure variable id for the Linear Displacement Increment in mm
        /// </summary>
        public static Guid ProcedureLinearDisplacementIncr = new Guid(" A359ED26-AE19-4B32-A632-B7E543E0E6C7");

        /// <summary>
        /// Procedure variable id for the Displacement Increment in units of Radians
        /// </summary>
        public static Guid ProcedureDisplacementIncrement = new Guid(" E34A24CC-B1C0-4dfc-8504-0536699B8CE6");

        /// <summary>
        /// Procedure variable id for the Oscillation Controlled Variable
        /// </summary>
        public static Guid ProcedureOscillationControlledVariable = new Guid(" 5F432997-FBE4-4575-B2FC-9AA1789F607C");

        /// <summary>
        /// Procedure variable id for the Auto tension adjustment enabled flag
        /// </summary>
        public static Guid ProcedureAutoTensionAdjustment = new Guid(" CEC9C594-0381-4d5c-ABFD-FA5AC045CF16");

        /// <summary>
        /// Procedure variable id for the Auto tension sensitivity for properties
        /// </summary>
        public static Guid ProcedureAutoTensionSensitivity = new Guid(" D5592EE7-C3E7-4249-AABA-600C974B8ACC");

        /// <summary>
        /// Procedure variable id for the Auto tension commanded force in units of Newtons
        /// </summary>
        public static Guid ProcedureAutoTensionCommandedForce = new Guid(" A2676EF3-79A5-40f2-88D3-D92FF472190D");

        /// <summary>
        /// Procedure variable id for the Auto tension maximum gap in mm
        /// </summary>
        public static Guid ProcedureAutoTensionMaxGap = new Guid(" EB4BC2B9-A616-4d34-831C-C0E227654900");

        /// <summary>
        /// Procedure variable id for the Auto tension minimum gap in mm
        /// </summary>
        public static Guid ProcedureAutoTensionMinGap = new Guid(" D7F7E694-58DC-4610-ABC0-6F7CC2E789AA");

        /// <summary>
        /// Procedure variable id for the Initial static force in Newtons
        /// </summary>
        public static Guid ProcedureInitialStaticForce = new Guid(" BD01233D-3970-4266-BB91-C3FD747FDA96");

        /// <summary>
        /// Procedure variable id for the Auto tension adjustment direction
        /// </summary>
        public static Guid ProcedureAutoTensionDirection = new Guid(" FD1B099A-CAAC-4400-B6DC-C7E197195372");

        /// <summary>
        /// Procedure variable id for the Auto strain enabled flag
        /// </summary>
        public static Guid ProcedureAutoStrainEnabled = new Guid(" D9FC4B78-8E06-46aa-BF27-CAD06EF424D4");

        /// <summary>
        /// Procedure variable id for the Adjust Strain flag
        /// </summary>
        public static Guid ProcedureStrainAdjust = new Guid(" 9F99F08F-63F6-41b2-B826-995364171AE7");

        /// <summary>
        /// Procedure variable id for the Minimum strain (Radians) allowed 
        /// for auto strain control during autostrain. This Prop is created at the end of a Oscillation step
        /// </summary>
        public static Guid ProcedureMinStrain = new Guid(" 1837A57A-4A28-40ba-8D09-2015AAA2879F");

        /// <summary>
        /// Procedure variable id for the Maximum strain (Radians) allowed
        /// for auto strain control during autostrain. This Prop is created at the end of a Oscillation step
        /// </summary>
        public static Guid ProcedureMaxStrain = new Guid(" F60ADFF0-A58D-4d42-8F90-57F0D115279D");

        /// <summary>
        /// Procedure variable id for the Minimum strain (%) allowed for auto strain control during autostrain
        /// </summary>
        public static Guid ProcedureMinStrainPercent = new Guid(" DAFEEE20-743A-452C-8184-50669D2CD854");

        /// <summary>
        /// Procedure variable id for the Maximum strain (%) allowed for auto strain control during autostrain.
        /// </summary>
        public static Guid ProcedureMaxStrainPercent = new Guid(" D6BC4674-C3A4-49BD-8327-3328B47EDEB3");

        /// <summary>
        /// Procedure variable id for the Minimum torque (uN.m) allowed for auto strain control during autostrain
        /// </summary>
        public static Guid ProcedureMinTorque = new Guid(" A8132784-CA01-4b32-9B75-302DF072D793");

        /// <summary>
        /// Procedure variable id for the Maximum torque (uN.m) allowed for auto strain control during autostrain
        /// </summary>
        public static Guid ProcedureMaxTorque = new Guid(" B1FED0F3-19AA-48e3-AA3C-39781F4A27A7");

        /// <summary>
        /// Procedure variable id for the Minimum force (N) allowed for auto strain control during autostrain
        /// </summary>
        public static Guid ProcedureMinForce = new Guid(" 2744363A-6149-4bfa-8A92-7CE29A04CF08");

        /// <summary>
        /// Procedure variable id for the Maximum force (N) allowed for auto strain control during autostrain
        /// </summary>
        public static Guid ProcedureMaxForce = new Guid(" FC2896BE-3566-4087-82B4-8C050D5EF02A");

        /// <summary>
        /// Procedure variable id for the Sampling Rate Type
        /// </summary>
        public static Guid ProcedureSamplingRateType = new Guid(" F41DD317-D21E-4ba6-AC8C-69DCE844916A");

        /// <summary>
        /// Procedure variable id for the Samples Per Second
        /// </summary>
        public static Guid ProcedureSamplesPerSecond = new Guid(" DAD1C637-BF03-49d7-ACA9-6AF77CB5D0FB");

        /// <summary>
        /// Procedure variable id for the Seconds Per Sample
        /// </summary>
        public static Guid ProcedureSecondsPerSample = new Guid(" A273865F-7D8C-4e52-B214-01E018037795");

        /// <summary>
        /// Procedure variable id for the Sample Points
        /// </summary>
        public static Guid ProcedureSamplePoints = new Guid(" 84BD0F3F-4E4E-46a6-BA28-E0CA0157AD7D");

        /// <summary>
        /// Procedure variable id for the Save Waveform
        /// </summary>
        public static Guid ProcedureSaveWaveform = new Guid(" EA314F7B-323F-49a7-86D8-50C60142D124");

        /// <summary>
        /// Procedure variable id for the Save Image
        /// </summary>
        public static Guid ProcedureSaveImage = new Guid(" 74FC9CA0-708A-444b-A712-78663B845851");

        /// <summary>
        /// Procedure variable id for the Image Time is a procedure PROP 
        /// that indicates when an image should be captured and stored along with a result
        /// </summary>
        public static Guid ProcedureImageTime = new Guid(" 445CB5A7-A3EA-4cfc-AC28-AC64D140AE07");

        /// <summary>
        /// Procedure variable id for the Equilibration Time
        /// </summary>
        public static Guid ProcedureEquilibrationTime = new Guid(" 0D9C254A-A775-452b-9430-16134CDD2A44");

        /// <summary>
        /// Procedure variable id for the Equilibration Time at the End Temperature, Prop for Procedure.
        /// </summary>        
        public static Guid ProcedureEquilibrationTimeAtEnd = new Guid(" E2A020F7-389F-49b8-86F9-859597490025");

        /// <summary>
        /// Procedure variable id for the Inherit Rate
        /// </summary>
        public static Guid ProcedureInheritRate = new Guid(" 7fa59676-477f-4d67-b048-180fcf25e39a");

        /// <summary>
        /// Procedure variable id for the Inherit Duration
        /// </summary>
        public static Guid ProcedureInheritDuration = new Guid(" F52913EC-AC1D-4cc3-85C2-3B8DD3965881");

        /// <summary>
        /// Procedure variable id for the Inherit Temperature
        /// </summary>
        public static Guid ProcedureInheritTemperature = new Guid(" F1864B2B-3546-4fd5-B41C-B72CFA99689B");

        /// <summary>
        /// Procedure variable id for the Wait For Temperature
        /// </summary>
        public static Guid ProcedureWaitForTemperature = new Guid(" 13EB8AC3-A8F7-4b76-A2B8-488177410235");

        /// <summary>
        /// Procedure variable id for the Sampling Cycles
        /// </summary>
        public static Guid ProcedureSamplingCycles = new Guid(" D5A10951-7BE9-4e25-AF27-C0254566EB88");

        /// <summary>
        /// Procedure variable id for the full Sampling Cycles
        /// </summary>
        public static Guid ProcedureSamplingCyclesFull = new Guid(" {3E911D81-4101-40CE-98F4-156111D8F818}");

        /// <summary>
        /// Procedure variable id for the Show Harmonics
        /// </summary>
        public static Guid ProcedureShowHarmonics = new Guid(" 11CED7B5-BE22-4325-8E65-7E6B03189F4B");

        /// <summary>
        /// Procedure variable id for the Multiwave Type
        /// </summary>
        public static Guid ProcedureMultiwaveType = new Guid(" 7196E09B-11E2-4f9a-9DF5-03FFE4446C3E");

        /// <summary>
        /// Procedure variable id for the gShear Rate in 1/s
        /// </summary>
        public static Guid ProcedureShearRate = new Guid(" 01230D21-48B0-49ec-A4A8-E2B1D8F1F600");

        /// <summary>
        /// Procedure variable id for the Initial gShear Rate in 1/s
        /// </summary>
        public static Guid ProcedureInitialShearRate = new Guid(" 111E37CD-3DC1-4fa2-8D3C-88A66ADC67DC");

        /// <summary>
        /// Procedure variable id for the Final gShear Rate in 1/s
        /// </summary>
        public static Guid ProcedureFinalShearRate = new Guid(" B569E95B-3DC1-4fa2-8D3C-88A66ADC67DC");

        /// <summary>
        /// Procedure variable id for the End gShear Rate in 1/s
        /// </summary>
        public static Guid ProcedureEndShearRate = new Guid(" 0F0E37CD-48C5-4584-AED8-B00536B328D5");

        /// <summary>
        /// Procedure variable id for the Discrete gShear Rates in 1/s
        /// </summary>
        public static Guid ProcedureDiscreteShearRates = new Guid(" DEF36E6B-1FFF-49b6-BC4C-52F97A44C8DE");

        /// <summary>
        /// Procedure variable id for the gShear Rate Increment in 1/s
        /// </summary>
        public static Guid ProcedureShearRateIncrement = new Guid(" FCE3C871-3FAA-426c-ABF1-FD83C83AD586");

        /// <summary>
        /// Procedure variable id for the Angular velocity in rad/s
        /// </summary>
        public static Guid ProcedureAngularVelocity = new Guid(" DCC50766-FABB-42cf-B977-305ED4FCB0E3");

        /// <summary>
        /// Procedure variable id for the End Angular velocity in rad/s
        /// </summary>
        public static Guid ProcedureEndAngularVelocity = new Guid(" 87C26015-BE19-489c-9749-0C8D99D36619");

        /// <summary>
        /// Procedure variable id for the Discrete Angular velocities in rad/s
        /// </summary>
        public static Guid ProcedureDiscreteAngularVelocities = new Guid(" {4030F118-390D-466e-A0E0-B988873EF64D}");

        /// <summary>
        /// Procedure variable id for the Angular velocity Rate Increment in rad/s
        /// </summary>
        public static Guid ProcedureAngularVelocityIncrement = new Guid(" {32C1CF71-CA26-43a3-8296-67B374797A8A}");

        /// <summary>
        /// Procedure variable id for the Shear Rate Controlled Variable
        /// </summary>
        public static Guid ProcedureShearRateControlledVariable = new Guid(" FA97A4A6-98A6-4765-A9B9-19E2A8CEF33C");

        /// <summary>
        /// Procedure variable id for the Flow Controlled Variable
        /// </summary>
        public static Guid ProcedureFlowControlledVariable = new Guid(" 0037D690-1254-4324-81BA-9E2A13C806E0");

        /// <summary>
        /// Procedure variable id for the Flow Initial Strain
        /// </summary>
        public static Guid ProcedureInitialStrain = new Guid(" C57A0A5D-A02D-49b1-98CD-8DCC75D52D18");

        /// <summary>
        /// Procedure variable id for the Points Per Decade
        /// </summary>
        public static Guid ProcedurePointsPerDecade = new Guid(" D2FB79DC-92C3-4354-A9BA-F6FFC23597F2");

        /// <summary>
        /// Procedure variable id for the Number of Points
        /// </summary>
        public static Guid ProcedureNumberOfPoints = new Guid(" C44371F5-321E-46c0-95F1-B2B4DA16DBA1");

        /// <summary>
        /// Procedure variable id for the Total Points
        /// </summary>
        public static Guid ProcedureTotalPoints = new Guid(" D3106798-2CD4-4214-93B7-9432218D1E00");

        /// <summary>
        /// Procedure variable id for the Steady State Sensing
        /// </summary>
        public static Guid ProcedureSteadyStateSensing = new Guid(" 314B6407-C0C4-44c4-A5F2-F29328793B32");

        /// <summary>
        /// Procedure variable id for the Rotation Direction in Steady State Sensing
        /// </summary>
        public static Guid ProcedureRotationDirection = new Guid(" 3CE02E43-4277-4686-BA8B-0CE2A248D0BB");

        /// <summary>
        /// Procedure variable id for the Two Directions in Steady State Sensing
        /// </summary>
        public static Guid ProcedureSteadyTwoDirections = new Guid(" 66325EF1-CF86-43EB-A068-89525CFC70B0");

        /// <summary>
        /// Procedure variable id for the Steady Direction Type in Steady State Sensing
        /// </summary>
        public static Guid ProcedureSteadyDirectionType = new Guid(" 53216C76-9A84-4603-AFC7-3E79A21DE90C");

        /// <summary>
        /// Procedure variable id for the Acceptable Percent Tolerance in Steady State Sensing
        /// </summary>
        public static Guid ProcedurePercentTolerance = new Guid(" B8746090-5181-4a9f-AC16-2E7533E272D6");

        /// <summary>
        /// Procedure variable id for the Acceptable Percent Tolerance Over Time in Steady State Sensing
        /// </summary>
        public static Guid ProcedureToleranceOverTime = new Guid(" 184858F5-03C9-4a84-A679-91DE0E0CDCF7");

        /// <summary>
        /// Procedure to describe Window Time for Steady State Sensing. Window Time describes the 
        /// amount of time for which the data is collected for averaging. The smaller window time will have more transient 
        /// response and faster. The data needs to be in steady state for Steady State Sensing to finish
        /// </summary>
        public static Guid ProcedureStdyStateWindowTime = new Guid(" A5522749-8A09-4f9b-A19E-D23089044C15");

        /// <summary>
        /// Procedure to describe Window Time for Steady State Sensing in an Int32
        /// </summary>
        public static Guid ProcedureStdyStateWindowTimeInt = new Guid(" ADB47FA2-9049-46D1-8468-D6004F5D349A");

        /// <summary>
        /// Procedure to describe Window Count for Steady State Sensing. Window Count describes the 
        /// amount of points for which the data is collected for averaging. The smaller window count will have more transient 
        /// response and faster. The data needs to be in steady state for Steady State Sensing to finish
        /// </summary>
        public static Guid ProcedureStdyStateWindowCount = new Guid(" B9E31577-457D-4376-9540-E62520004101");

        /// <summary>
        /// Procedure variable id for the Flag indicates Relaxation or Recovery Selected
        /// </summary>
        public static Guid ProcedureRelaxationRecoverySelected = new Guid(" 7CF02E99-3B6B-481d-8FF6-30F4A51DC411");

        /// <summary>
        /// Procedure variable id for the Relaxation or Recovery
        /// </summary>
        public static Guid ProcedureRelaxationOrRecovery = new Guid(" F9A7F5C4-9CBD-4f91-B59D-FF63E8CF68EF");

        /// <summary>
        /// Procedure variable id for the Total Time
        /// </summary>
        public static Guid ProcedureTotalTimeRelaxation = new Guid(" 5F540AAC-81FE-4363-B74B-D693213EEB7A");

        /// <summary>
        /// Procedure variable id for the Initial Strain Relaxation
        /// </summary>
        public static Guid ProcedureInitialStrainRelaxation = new Guid(" 563371FB-5AAC-4772-9C97-F583BF88D1A7");

        /// <summary>
        /// Procedure variable id for the Motor Direction
        /// </summary>
        public static Guid ProcedureMotorDirection = new Guid(" B06EFE41-A056-4532-BF0A-9A3469AF8554");

        /// <summary>
        /// Procedure variable id for the Sampling Type
        /// </summary>
        public static Guid ProcedureSamplingType = new Guid(" 6104FE7E-0BD7-45de-84A8-A71A78349748");

        /// <summary>
        /// Procedure variable id for the Estimated Time
        /// </summary>
        public static Guid ProcedureEstimatedTime = new Guid(" 028FBB7E-BA8F-4841-81A6-FB0BE5C5DAE0");

        /// <summary>
        /// Procedure variable id for the Total Estimated Time for the Fatigue test
        /// </summary>
        public static Guid ProcedureFatigueEstimatedTime = new Guid(" 028FBB7E-DA8F-4841-81A6-FB0BE5C5DAE0");

        /// <summary>
        /// Procedure variable id for the Initial Stress in units of Pa
        /// </summary>
        public static Guid ProcedureInitialStress = new Guid(" 1118B68A-21C2-4df9-BBD1-4DC58C55970C");

        /// <summary>
        /// Procedure variable id for the Final Stress in units of Pa
        /// </summary>
        public static Guid ProcedureFinalStress = new Guid(" 48C8B68A-21C2-4df9-BBD1-4DC58C55970C");

        /// <summary>
        /// Procedure variable id for the Displacement Direction
        /// </summary>
        public static Guid ProcedureDisplacementDirection = new Guid(" 3A65C620-7CA5-41ea-A4A3-2AB78800227D");

        /// <summary>
        /// Procedure variable id for the Force Ramp
        /// </summary>
        public static Guid ProcedureForceRamp = new Guid(" 670C43CD-3F0A-4a55-B537-ABA0DD7812C2");

        /// <summary>
        /// Procedure variable id for the Stress Ramp
        /// </summary>
        public static Guid ProcedureStressRamp = new Guid(" ED335051-FC75-40d8-80BC-FD599C4D7A58");

        /// <summary>
        /// Procedure variable id for the Constant Force
        /// </summary>
        public static Guid ProcedureConstantForce = new Guid(" 4A3E78DC-6F7D-41b7-AA98-680E6381FC76");

        /// <summary>
        /// Procedure variable id for the Constant Stress
        /// </summary>
        public static Guid ProcedureConstantStress = new Guid(" 68874C12-36DD-4504-A3E5-2CB0AE556D5A");

        /// <summary>
        /// Procedure variable id for the Constant LinearRate
        /// </summary>
        public static Guid ProcedureConstantLinearRate = new Guid(" 715FF2FC-75AC-405b-A63A-10B21F48B260");

        /// <summary>
        /// Procedure variable to indicate Hencky Strain Rate
        /// </summary>
        public static Guid ProcedureHenckyStrainRate = new Guid(" 461E326A-8093-4507-A550-2E35DFEEDB8A");

        /// <summary>
        /// Procedure variable id for the Rim Shear
        /// </summary>
        public static Guid ProcedureRimShear = new Guid(" 6384CE9A-A73B-4419-8D99-B2DA550A327A");

        /// <summary>
        /// Procedure variable id for the Axial Controlled Variable
        /// </summary>
        public static Guid ProcedureAxialControlledVariable = new Guid(" 019D4365-784C-48b7-A528-763402957323");

        /// <summary>
        /// Procedure variable id for the Extensional Controlled Variable
        /// </summary>
        public static Guid ProcedureExtensionalControlledVariable = new Guid(" 4059FEBE-340B-4732-9D57-9119D1C077B7");

        /// <summary>
        /// Procedure variable id for the Preshear Enabled
        /// </summary>
        public static Guid ProcedurePreshearEnabled = new Guid(" F3575684-06DA-4d06-8101-D44D08D64DE0");

        /// <summary>
        /// Procedure variable id for the Delay After Preshear Enabled
        /// </summary>
        public static Guid ProcedureDelayAfterPreshearEnabled = new Guid(" FF575684-06DA-4d06-8101-D44D08D64DE0");

        /// <summary>
        /// Procedure variable id for the Temperature Enabled
        /// </summary>
        public static Guid ProcedureTemperatureEnabled = new Guid(" E5BA6ADA-3EE4-42de-AEBE-4D7239A3F2F3");

        /// <summary>
        /// Procedure variable id for the Preshear Time
        /// </summary>
        public static Guid ProcedurePreshearTime = new Guid(" 23D8FE8E-03A1-445d-9AD6-893ACB06358B");

        /// <summary>
        /// Procedure variable id for the Delay After Preshear Time
        /// </summary>
        public static Guid ProcedureDelayAfterPreshearTime = new Guid(" 23E8FE8E-03A1-445d-9AD6-893ACB06358B");

        /// <summary>
        /// Procedure variable id for the Preshear Variable Id
        /// </summary>
        public static Guid ProcedurePreshearVariable = new Guid(" C5EA6B76-E43F-4d0d-9EE5-AB69915F7DB8");

        /// <summary>
        /// Procedure variable id for the Preshear Rate
        /// </summary>
        public static Guid ProcedurePreshearRate = new Guid(" 22D9E342-811C-40c5-A065-A5EEE91017AD");

        /// <summary>
        /// Procedure variable id for the Preshear Velocity
        /// </summary>
        public static Guid ProcedurePreshearVelocity = new Guid(" 6D66319E-2B0D-40c8-99A1-76A127171906");

        /// <summary>
        /// Procedure variable id for the Preshear Stress
        /// </summary>
        public static Guid ProcedurePreshearStress = new Guid(" 02924BAF-0826-46a4-99E7-F6E983E3AD9B");

        /// <summary>
        /// Procedure variable id for the Preshear Torque
        /// </summary>
        public static Guid ProcedurePreshearTorque = new Guid(" 31F1AD26-2524-4dca-852C-483D2936900E");

        /// <summary>
        /// Procedure variable id for Auto tension commanded force with set initial value option.
        /// </summary>
        public static Guid ProcedureAutoTensionCommandedForceSetInitialValue = new Guid(" 504F445A-69AA-4858-996F-89A42C6A501F");

        /// <summary>
        /// Procedure variable id for Auto tension commanded force return functionality.
        /// </summary>
        public static Guid ProcedureAutoTensionCommandedForceReturnType = new Guid(" DAB9D425-8C0F-42d0-A14C-ECF8CA4B6F5B");

        /// <summary>
        /// Procedure variable id for Auto tension state type functionality
        /// </summary>
        public static Guid ProcedureAutoTensionStateType = new Guid(" 5F33AA84-6D80-4251-B2EF-CEFD3BA2D5F9");

        /// <summary>
        /// The scale delay procedure property.
        /// </summary>
        public static Guid ProcedureScaleDelay = new Guid(" 0D8D3435-D7C8-4d07-8B66-F2A157819F05");

        /// <summary>
        /// The time scaling factor procedure property.
        /// </summary>
        public static Guid ProcedureTimeScalingFactor = new Guid(" 7059A22D-9696-42f9-A819-C0CB712F5D6D");

        /// <summary>
        /// Procedure variable id for the solid density of the sample in grams/cc.
        /// </summary>
        public static Guid ProcedureSolidDensity = new Guid(" 286D9ADC-A4EF-4a4e-A73C-706700B5AAC0");

        /// <summary>
        /// Procedure variable id for the melt density of the sample in grams/cc.
        /// </summary>
        public static Guid ProcedureMeltDensity = new Guid(" 1EBD1C95-A998-4808-B6FF-04E641D11A9A");

        /// <summary>
        /// Procedure variable id for prestretching the tension specimen at a ramp rate.
        /// </summary>
        public static Guid ProcedurePreStretch = new Guid(" 7583DA11-6BE7-4518-BCE9-F91DC9779996");

        /// <summary>
        /// Procedure variable id for the prestretch rate.
        /// </summary>
        public static Guid ProcedurePrestretchRate = new Guid(" 3F9DD9EF-EEC0-407f-818C-00F5608A194F");

        /// <summary>
        /// Procedure variable id for the prestretch type parameter, and gets set 
        /// depending upon the radio button selected.
        /// </summary>
        public static Guid ProcedurePrestretchDetails = new Guid(" F67FBDED-87E5-4083-8A7F-B9CEC3450886");

        /// <summary>
        /// Procedure variable id for the prestretch length which needs to applied
        /// to the sample during prestretch.
        /// </summary>
        public static Guid ProcedurePrestretchLength = new Guid(" AE4D88F7-0FF2-4812-83AC-3E276616FB18");

        /// <summary>
        /// Procedure variable id for the prestretch time the sample is stretched.
        /// </summary>
        public static Guid ProcedurePrestretchTime = new Guid(" 7A9A5E37-BA04-4d71-9B5E-8C64E2C62887");

        /// <summary>
        /// Procedure variable id for the relaxation after prestretch, specifies whether to 
        /// relax for 30secs after prestretch before starting the test.
        /// </summary>
        public static Guid ProcedurePrestretchRelaxation = new Guid(" 1AA7237A-B42E-46f2-9B18-FC050C3D9613");

        /// <summary>
        /// Procedure variable id for the poststretch which when set to true will stretch the rubber like after 
        /// the failure of the sample.
        /// </summary>
        public static Guid ProcedurePostStretch = new Guid(" {FC68805D-D482-4dfb-BD34-04942AD85970}");

        /// <summary>
        /// Procedure variable id for the poststretch relaxation time which is the amount of time to relax the 
        /// sample after poststretch.
        /// </summary>
        public static Guid ProcedurePoststretchRelaxationTime = new Guid(" {E630BF36-494F-4b4e-B3A6-4CECF294E36F}");

        /// <summary>
        /// Procedure variable id for the velocity.
        /// </summary>
        public static Guid ProcedureExtensionalRate = new Guid(" AA7A971A-719B-4846-B6E4-A7167C9DB359");

        /// <summary>
        /// Procedure variable id for the torque.
        /// </summary>
        public static Guid ProcedureExtensionalTorque = new Guid(" {35586CB0-AC2E-427f-96B9-66B5F89A4226}");

        /// <summary>
        /// Procedure variable id for the stress.
        /// </summary>
        public static Guid ProcedureExtensionalStress = new Guid(" {31C3C022-1AAC-4ee1-83A3-2ACF37D95CDD}");

        /// <summary>
        /// Procedure variable id for the angular velocity per second.
        /// </summary>
        public static Guid ProcedureExtensionalAngularVelocity = new Guid(" {95F66333-0F9E-4cd0-8260-A32131A29BC2}");

        /// <summary>
        /// Procedure variable id for the strain.
        /// </summary>
        public static Guid ProcedureFinalStrain = new Guid(" 048D7B7D-30D5-4ab3-B552-0DBD471355C5");

        /// <summary>
        /// Procedure variable id for the preshear delay time.
        /// </summary>
        public static Guid ProcedureDelayAfterPreShear = new Guid(" 4F149098-9CF5-4bd0-8321-6674827AA689");

        /// <summary>
        /// Procedure variable id for the temperature equilibration.
        /// </summary>
        public static Guid ProcedureEquilibrationEnabled = new Guid(" 3482C5CD-A75E-4e28-87F0-B6C8998EBD7E");

        /// <summary>
        /// Geometry property id to return what kind of cone it is.
        /// </summary>
        public static Guid GeometryRectangularOrCylindrical = new Guid(" D675C722-0DBC-4b1e-8320-C206ABC87E5D");

        /// <summary>
        /// Geometry property id to return the dimensions of the geometry.
        /// </summary>
        public static Guid GeometryDimension = new Guid(" 63B6A669-219C-4bcc-A589-56CEA5858EDE");

        /// <summary>
        /// Geometry property id to return the Geometry factors.
        /// </summary>
        public static Guid GeometryFactor = new Guid(" 67581472-5469-4035-9A96-E242EF3F3429");

        /// <summary>
        /// Geometry property id to return miscellaneous Geometry information.
        /// </summary>
        public static Guid GeometryMiscellaneous = new Guid(" 6D49E47F-E521-4d8d-9A45-803BDE5AD8C9");

        /// <summary>
        /// Geometry property id to return NormalForceFactor.
        /// </summary>
        public static Guid NormalForceFactor = new Guid(" BD12ECE9-B39B-4ed1-B491-BB0B96277619");

        /// <summary>
        /// Geometry property id to return Inertia.
        /// </summary>
        public static Guid Inertia = new Guid(" 2DAD9EBD-BDAE-4839-9BD4-44C39E65F684");

        /// <summary>
        /// Geometry property id to return Compliance.
        /// </summary>
        public static Guid Compliance = new Guid(" 07D6E110-5154-48e7-9BE0-3CDBD8DF54DE");

        /// <summary>
        /// Geometry property id to return lower Compliance (property is properly called Geometry Compliance).
        /// </summary>
        public static Guid LowerCompliance = new Guid(" {544B2590-BAA6-47e6-9007-F3D10854D9B3}");

        /// <summary>
        /// Geometry property id to return GapTemperatureCompensation.
        /// </summary>
        public static Guid GapTemperatureCompensation = new Guid(" C2F474F1-C40D-44a4-9A8A-E34806C9C47D");

        /// <summary>
        /// Geometry property id to return PoissonsRatio.
        /// </summary>
        public static Guid PoissonsRatio = new Guid(" 3cf6c008-52b5-4283-8601-06fe538e2b22");

        /// <summary>
        /// Temporary Geometry property id to return Compliance.
        /// </summary>
        public static Guid TemporaryCompliance = new Guid(" 4672F2BA-7891-41f1-BB5B-B00D450CB780");

        /// <summary>
        /// Geometry property id to return GapTemperatureCompensationEnabled flag.
        /// </summary>
        public static Guid GapTemperatureCompensationEnabled = new Guid(" 579AFB93-2529-48cf-870C-0F13A4E24231");

        /// <summary>
        /// Geometry property id to return the SampleVolume.
        /// </summary>
        public static Guid SampleVolume = new Guid(" B76B4A92-F2AC-4f2e-AA60-C639DDAB18ED");

        /// <summary>
        /// Geometry property id to return the ReferenceVolume.
        /// </summary>
        public static Guid ReferenceVolume = new Guid(" 810A9BC0-5767-4215-A067-1B807C08B17D");

        /// <summary>
        /// Geometry property id to return the geometry backoff distance.
        /// </summary>
        public static Guid BackoffDistance = new Guid(" 7BBA8035-8AD8-4daa-8103-6FBD8EDB912E");

        /// <summary>
        /// Geometry property id to return the serial number of the geometry.
        /// </summary>
        public static Guid SerialNumber = new Guid(" CB8C0038-BCB8-499d-B834-E8C52ECE90AB");

        /// <summary>
        /// Flag used to indicate whether instrument serial number field should be exported
        /// by data expert.
        /// </summary>
        public static Guid ShowSerialNumber = new Guid(" A5E063C1-8AD7-407e-976E-554180A594CE");

        /// <summary>
        /// Geometry Diameter property id to a particular geometry.
        /// </summary>
        public static Guid Diameter = new Guid(" 7D093393-4244-4a4f-92C8-710640D67428");

        /// <summary>
        /// Geometry property id for the cup diameter.
        /// </summary>
        public static Guid GeometryCupDiameter = new Guid(" 66D63A78-8538-424e-AAD6-F0E477117D87");

        /// <summary>
        /// Geometry property id for the cup length.
        /// </summary>
        public static Guid GeometryCupLength = new Guid(" C31AA6B6-6645-4042-B476-56F692D60A5D");

        /// <summary>
        /// Geometry property id for the cup outer diameter.
        /// </summary>
        public static Guid GeometryBobDiameter = new Guid(" 04F3D481-7518-4d02-8CE2-B55BBD439BD6");

        /// <summary>
        /// Geometry property id for the cup length.
        /// </summary>
        public static Guid GeometryBobLength = new Guid(" 04BA7BE6-0196-4e69-B368-E9E2A6A70AB0");

        /// <summary>
        /// Geometry property id for the cup inside diameter.
        /// </summary>
        public static Guid GeometryCupInsideDiameter = new Guid(" 7CF517F0-4A91-40ef-8796-9FAB28BEDF76");

        /// <summary>
        /// Geometry property id for the bob inside diameter.
        /// </summary>
        public static Guid GeometryBobInsideDiameter = new Guid(" A1615290-1A5E-4408-8993-86E11F65DD2A");

        /// <summary>
        /// Geometry property id for the cup outside diameter.
        /// </summary>
        public static Guid GeometryCupOutsideDiameter = new Guid(" 89ACDA75-47DB-406a-972B-026FCAF2B060"); 

        /// <summary>
        /// Geometry property id for the bob outside diameter.
        /// </summary>
        public static Guid GeometryBobOutsideDiameter = new Guid(" 35AB8376-CE08-46a4-BE0C-AC6DA801242B");

        /// <summary>
        /// Geometry property id for the inner cylinder height.
        /// </summary>
        public static Guid GeometryInnerCylinderHeight = new Guid(" {56E07C40-EFF6-4c70-B0C4-EEB5B4033CDD}");

        /// <summary>
        /// Geometry Gap property id for geometry 
        /// </summary>
        public static Guid Gap = new Guid(" 6AC3CA17-134C-4827-9590-6CAC81C9AD07");

        /// <summary>
        /// Geometry Angle property id for a geometry
        /// </summary>
        public static Guid Angle = new Guid(" 8792DFD4-E9C6-40b3-B56B-18F6946A3D9E");

        /// <summary>
        /// Geometry Truncation property id for a geometry
        /// </summary>
        public static Guid Truncation = new Guid(" 2CB63BEB-4CA3-41f0-9401-6DD22900439C");

        /// <summary>
        /// Geometry Length property id for a geometry
        /// </summary>
        public static Guid Length = new Guid(" E6AF0CC3-2DE4-4d4c-978F-928A898657A2");

        /// <summary>
        /// Geometry Width property id for a geometry
        /// </summary>
        public static Guid Width = new Guid(" 8F04AA49-2BFB-40be-8891-9D1AD0C33C8C");

        /// <summary>
        /// Geometry Thickness property id for a geometry
        /// </summary>
        public static Guid Thickness = new Guid(" 6F162149-80EA-4f29-B447-79782566435B");

        /// <summary>
        /// Geometry drum diameter property id for a geometry
        /// </summary>
        public static Guid DrumDiameter = new Guid(" 0FFFDAAD-06E1-4e90-A02F-F137460DD745");

        /// <summary>
        /// Flag used to determine whether to display the drum diameter field when data expert opens a .tri.
        /// </summary>
        public static Guid ShowDrumDiameter = new Guid(" D4911C85-7906-4483-9B92-0564348A62A5");

        /// <summary>
        /// Flag used to determine whether the gap (if set) at the start of the test should be recorded to
        /// the result file.
        /// </summary>
        public static Guid GeometryReadGapAtStartOfTest = new Guid(" 3B7C746E-7CD0-4705-96D5-AB5CFD31A831");

        /// <summary>
        /// Geometry property id for Stress Constant Coefficient such that 
        /// the Stress Constant utilizes the following scale factor: Constant = 1.0 / Coefficient.  
        /// </summary>
        public static Guid StressConstant = new Guid(" E4FEA4E5-A210-4f38-B6B2-0A28B2137A9C");

        /// <summary>
        /// Geometry property id for Strain Constant Coefficient such that 
        /// the Strain Constant utilizes the following scale factor: Constant = 1.0 / Coefficient.  
        /// </summary>
        public static Guid StrainConstant = new Guid(" EDE68290-5170-4e8c-9A1C-2EF75318268A");

        /// <summary>
        /// Geometry property id for Linear Stress Constant Coefficient such that 
        /// the Linear Stress Constant utilizes the following scale factor: Constant = 1.0 / Coefficient.  
        /// </summary>
        public static Guid LinearStressConstant = new Guid(" 0F9B889A-A649-40c1-A6C2-5B227E936B55");

        /// <summary>
        /// Geometry property id for Linear Strain Constant Coefficient such that 
        /// the Linear Strain Constant utilizes the following scale factor: Constant = 1.0 / Coefficient.  
        /// </summary>
        public static Guid LinearStrainConstant = new Guid(" E5AA36F6-A44D-4ead-9ADA-6AA3298D31F9");

        /// <summary>
        /// Geometry property id for FluidDensityFactor Coefficient such that 
        /// the FluidDensityFactor Constant utilizes the following scale factor: Constant = Coefficient. 
        /// </summary>
        public static Guid FluidDensityFactor = new Guid(" A7AE72C0-3D8B-44b7-8E2C-9DDDE8CFA635");

        /// <summary>
        /// Geometry property id for MeasurementSystemFactor Coefficient such that 
        /// the MeasurementSystemFactor Constant utilizes the following scale factor: Constant = Coefficient. 
        /// </summary>
        public static Guid MeasurementSystemFactor = new Guid(" 8B4E8437-1156-4c68-9195-642BEEE584E2");

        /// <summary>
        /// Geometry string property id for StressConstant Units
        /// the StressConstant property unit
        /// </summary>
        public static Guid StressConstantDimension = new Guid(" {0A689004-C800-4B1A-BFE5-2A74A7A07836}");

        /// <summary>
        /// Guid property id for StrainConstant dimension
        /// </summary>
        public static Guid StrainConstantDimension = new Guid(" {750B2B70-38C1-4F74-A36D-912E678B6622}");

        /// <summary>
        /// Guid property id for LinearStressConstant dimension
        /// </summary>
        public static Guid LinearStressConstantDim = new Guid(" D75CB99A-AD8E-4314-AA60-91C0BF16F153");

        /// <summary>
        /// Guid property id for LinearStrainConstant dimension
        /// </summary>
        public static Guid LinearStrainConstantDim = new Guid(" 722A061C-1927-4140-B744-5B129C69B477");

        /// <summary>
        /// Guid property id for FluidDensityFactor dimension
        /// </summary>
        public static Guid FluidDensityFactorDimension = new Guid(" {09A8890C-0E40-4B11-BB18-8DC731EC1D36}");

        /// <summary>
        /// Flag to determine if fluid disposable in use.
        /// </summary>
        public static Guid Disposable = new Guid(" EA24C374-8FC3-4279-AD03-C5F817B3556F");

        /// <summary>
        /// Flag to determine if fluid disposable in use.
        /// </summary>
        public static Guid SolventTrap = new Guid(" E48DB467-421F-4F72-A4ED-C7B480E2278C");

        /// <summary>
        /// Flag used to determine whether disposable field should be exported by data expert.
        /// </summary>
        public static Guid ShowDisposable = new Guid(" EE681BCC-E9E0-4dc2-AD0F-38DC3D94EA89");

        /// <summary>
        /// Flag used to determine whether solvent trap field should be exported by data expert.
        /// </summary>
        public static Guid ShowSolventTrap = new Guid(" 61E5DC0B-310E-4C88-83C3-DE62FDEAEC85");

        /// <summary>
        /// Flag used to determine whether surface finish field should be exported by data expert.
        /// </summary>
        public static Guid ShowSurfaceFinish = new Guid(" 55221535-71C5-4D32-ADC2-0AEC43BEA895");

        /// <summary>
        /// Flag used to determine whether to check gap warning before starting the experiment
        /// </summary>
        public static Guid DoCheckGap = new Guid(" {CA689BD9-AB65-4f1f-92C7-9CF7E8293CE5}");

        /// <summary>
        /// Flag used to determine whether gap field should be exported by data expert.
        /// </summary>
        public static Guid ShowGap = new Guid(" CAFB1EFF-12AB-4908-B4D7-4EC47CBAA4FE");

        /// <summary>
        /// Flag used to determine whether gap warning should occur before starting the experiment
        /// </summary>
        public static Guid EnableGap = new Guid(" {E701B0B7-C8C1-40c7-A507-A1D3B3A26EA4}");

        /// <summary>
        /// Flag used to determine whether length field should be exported by data expert.
        /// </summary>
        public static Guid ShowLength = new Guid(" AA2C93E6-A054-4c89-9E5A-DEFC5822EAD1");

        /// <summary>
        /// Flag used to determine whether thickness field should be exported by data expert.
        /// </summary>
        public static Guid ShowThickness = new Guid(" {6BC5123C-F140-4e16-870E-BB55D94CF722}");

        /// <summary>
        /// Flag used to determine whether fluid material field should be exported by data expert.
        /// </summary>
        public static Guid ShowMaterial = new Guid(" 943865F6-A3FC-49d3-BAEF-10F3A1AD349A");

        /// <summary>
        /// Geometry created with this version (major,minor,build) of the program.
        /// </summary>
        public static Guid GeometryCreatedVersion = new Guid(" 0216916B-572C-4082-A99D-724156C68C0A");

        /// <summary>
        /// Procedure created with this version (major,minor,build) of the program.
        /// </summary>
        public static Guid ProcedureCreatedVersion = new Guid(" 6DA26A49-3915-4AC5-AB06-F27329F66EEA");

        /// <summary>
        /// Flag used to determine whether outside cup diameter should be exported by data expert.
        /// </summary>
        public static Guid ShowOutsideCupDiameter = new Guid(" B10CE861-D221-49c8-9E7A-1A8A91990086");

        /// <summary>
        /// Flag used to determine whether window type field should be exported by data expert.
        /// </summary>
        public static Guid ShowWindowType = new Guid(" 893DD4B6-E9EE-4c4e-BAEA-3A0B8D345703");

        /// <summary>
        /// Flag used to determine whether measurement system factor field should be exported 
        /// by data expert.
        /// </summary>
        public static Guid ShowMeasurementSystemFactor = new Guid(" C8E6E862-CED4-49ed-AE8E-EB14687E4EE6");

        /// <summary>
        /// Flag used to determine whether dielectric constant field should be exported by 
        /// data expert.
        /// </summary>
        public static Guid ShowDielectricConstant = new Guid(" CD1119A7-7E68-40a1-ACD1-1BED28858E7B");

        /// <summary>
        /// Flag used to determine whether linear constants field should be exported by data expert.
        /// </summary>
        public static Guid ShowLinearConstants = new Guid(" 229D9367-B874-4f41-A699-B91702E76D9E");

        /// <summary>
        /// Flag used to determine whether rotational constants field should be exported by 
        /// data expert.
        /// </summary>
        public static Guid ShowRotationalConstants = new Guid(" 5FD65B8E-7B37-494e-8A83-56FEFD122169");

        /// <summary>
        /// Flag used to determine whether fluid density constant field should be exported by 
        /// data expert.
        /// </summary>
        public static Guid ShowFluidDensityConstant = new Guid(" 1EAA7684-D458-4e73-92E3-9C299DD5F778");

        /// <summary>
        /// Flag used to determine whether normal force factor field should be exported by data expert.
        /// </summary>
        public static Guid ShowNormalForceFactor = new Guid(" 02C8BCA7-35A9-4894-AC78-96E75C63C42D");

        /// <summary>
        /// Flag used to determine whether thermal compensation mode field should be exported 
        /// by data expert.
        /// </summary>
        public static Guid ShowGeometryThermalCompMode = new Guid(" AAA44103-B300-4d8d-A706-5F3B0468D0B3");

        /// <summary>
        /// Flag used to determine whether inertia field should be exported by data expert.
        /// </summary>
        public static Guid ShowInertia = new Guid(" 29A0781C-E3F6-4203-BFC8-E0F94253B295");

        /// <summary>
        /// Flag used to determine whether compliance field should be exported by data expert.
        /// </summary>
        public static Guid ShowCompliance = new Guid(" 7596C3C7-F6D3-4451-9DCC-5B9F908A3F4D");

        /// <summary>
        /// Flag used to determine whether gap temperature compensation field should be exported 
        /// by data expert.
        /// </summary>
        public static Guid ShowGapTemperatureCompensation = new Guid(" 3C4ECD3F-F4A0-4224-B69D-FFDEF7CC823E");

        /// <summary>
        /// Flag used to determine whether gap temperature compensation enabled field should be 
        /// exported by data expert.
        /// </summary>
        public static Guid ShowGapTemperatureCompensationEnabled = new Guid(" EA31FDE9-5B1E-4136-9E44-5E6C49011730");

        /// <summary>
        /// Flag used to determine whether environmental system field should be exported by 
        /// data expert.
        /// </summary>
        public static Guid ShowEnvironmentalSystem = new Guid(" 0E4DF610-AF91-4a2f-B304-FDCA74664C1C");

        /// <summary>
        /// Material string property id.
        /// </summary>
        public static Guid MaterialName = new Guid(" 9D692231-F980-4866-A9B1-E53DDE3B38B0");

        /// <summary>
        /// Surface Finish Stringy Guid Name
        /// </summary>
        public static Guid SurfaceFinishName = new Guid(" B691514C-4D43-494A-AF59-1819DBD6804B");

        /// <summary>
        /// Surface Finish property id.
        /// </summary>
        public static Guid SurfaceFinish = new Guid(" DA1D8CBC-AEB9-40D8-9F44-577B3B890971");

        /// <summary>
        /// Geometry material  property id.
        /// </summary>
        public static Guid GeometryMaterial = new Guid(" 0AE52513-1016-4EE7-9099-23E62C08EFB3");

        // Control Ids

        /// <summary>
        /// Environmental system string property id.
        /// </summary>
        public static Guid EnvironmentalSystemName = new Guid(" F7D09004-081E-4df0-9620-B14DDD8DE734");

        /// <summary>
        /// Instrument string property id.
        /// </summary>
        public static Guid InstrumentInertia = new Guid(" 6594D858-7E8D-402c-8554-12377D9F33C0");    // Contains the configured instrument interia, inertia range, friction value.

        /// <summary>
        /// The ControlUserTempLimit property id.
        /// </summary>
        public static Guid ControlUserTempLimit = new Guid(" ef16ba67-4b0f-4efd-ab1c-7fd37e01ee73");

        /// <summary>
        /// The ControlTemperature property id.
        /// </summary>
        public static Guid ControlTemperature = new Guid(" 7b24b2ad-ce75-49a4-a1d4-ff380c146026");

        /// <summary>
        /// The ControlAutoTensionAdjustment property id.
        /// </summary>
        public static Guid ControlAutoTensionAdjustment = new Guid(" 8f3f26e7-34f9-48d8-8ce2-fe9de9257374");

        /// <summary>
        /// The ControlAutoTensionSensitivity property id.
        /// </summary>
        public static Guid ControlAutoTensionSensitivity = new Guid(" 53a2a625-82f4-47eb-9ea4-e0feeb1e6dfc");

        /// <summary>
        /// The ControlAutoTensionCommandedForce property id.
        /// </summary>
        public static Guid ControlAutoTensionCommandedForce = new Guid(" 02eb00da-8c69-4dec-9a41-87220a8b249d");

        /// <summary>
        /// The ControlAutoTensionMaxGap property id.
        /// </summary>
        public static Guid ControlAutoTensionMaxGap = new Guid(" a0cc7b68-6c9f-48a9-9d7b-2a76c931c8cc");

        /// <summary>
        /// The ControlAutoTensionMinGap property id.
        /// </summary>
        public static Guid ControlAutoTensionMinGap = new Guid(" 5f58f058-1ffe-4489-90ca-509f4fb42b8d");

        /// <summary>
        /// The ControlAutoTensionMode property id.
        /// </summary>
        public static Guid ControlAutoTensionMode = new Guid(" ca0511a9-b101-4ed4-962c-9ccf6d785c3d");

        /// <summary>
        /// The ControlGap property id.
        /// </summary>
        public static Guid ControlGap = new Guid(" B5F5D4F8-B995-4bd5-823D-4846BD251F4B");

        /// <summary>
        /// The ControlForce property id.
        /// </summary>
        public static Guid ControlForce = new Guid(" 60CA5871-03C6-4500-A544-A5A7F8C42BFA");

        /// <summary>
        /// The ControlMaxForce property id.
        /// </summary>
        public static Guid ControlMaxForce = new Guid(" A3CBCDA3-34F9-484e-AC15-7D06DFA83F11");

        /// <summary>
        /// The ControlBackoffDistance property id.
        /// </summary>
        public static Guid ControlBackoffDistance = new Guid(" 7A82F8F1-A621-4d2c-8632-5B42155FDE19");

        /// <summary>
        /// The ControlGapForce property id.
        /// </summary>
        public static Guid ControlGapForce = new Guid(" 24B4DF21-DB84-43c5-8915-5E9EC232C38D");

        /// <summary>
        /// The ControlGapMode property id.
        /// </summary>
        public static Guid ControlGapMode = new Guid(" 2CED7DE4-4606-4cfa-99BD-A437511C0FD5");

        /// <summary>
        /// The ControlGapSetInitial property id.
        /// </summary>
        public static Guid ControlGapSetInitial = new Guid(" 622269DE-E068-478f-8572-2DB573F7F384");

        /// <summary>
        /// The ControlAxialForce property id.
        /// </summary>
        public static Guid ControlAxialForce = new Guid(" A4516C22-1A79-4996-8C3D-8E89734E274A");

        /// <summary>
        /// The ControlAxialSensitivity property id.
        /// </summary>
        public static Guid ControlAxialSensitivity = new Guid(" 715CD811-5734-412a-84AB-9CB923F6FF71");
        
        /// <summary>
        /// The ControlGapMaxChangesUp property id.
        /// </summary>
        public static Guid ControlGapMaxChangesUp = new Guid(" 0E5A0F41-F455-4f3e-982C-ED9D4A8C02DC");

        /// <summary>
        /// The ControlGapMinChangesDown property id.
        /// </summary>
        public static Guid ControlGapMinChangesDown = new Guid(" 0E37B347-8A1E-4b38-A746-1493FAD95B48");
        
        /// <summary>
        /// The ControlGapStageSlew property id.
        /// </summary>
        public static Guid ControlGapStageSlew = new Guid(" 9C4477D5-0BF1-415b-B5A9-214A3B6445D7");

        /// <summary>
        /// The ControlGapStageStep property id.
        /// </summary>
        public static Guid ControlGapStageStep = new Guid(" 674BFEE4-3ED0-4a57-9E63-A76BA870AD9B");

        /// <summary>
        /// The ControlGapStageAccel property id.
        /// </summary>
        public static Guid ControlGapStageAccel = new Guid(" DAA66AA4-608E-4c4b-9A5C-5CDC0C36BFAD");

        /// <summary>
        /// The ControlGapReturnState property id.
        /// </summary>
        public static Guid ControlGapReturnState = new Guid(" 06993FF7-A8DC-4446-8F98-2504163C58ED");

        /// <summary>
        /// The ControlTorqueAutoRange property id.
        /// </summary>
        public static Guid ControlTorqueAutoRange = new Guid(" 60777768-40B8-4117-A764-0A89DE95DBB5");

        /// <summary>
        /// This control prop tells the servers to follow the Auto Tension state (See AutoTensionState.cs).
        /// </summary>
        public static Guid ControlTorqueState = new Guid(" 86D0AD03-BC11-4C9f-9142-B609B5DF5336");

        /// <summary>
        /// This control prop tells the servers to follow the Auto Tension state (See AutoTensionState.cs).
        /// </summary>
        public static Guid ControlGapState = new Guid(" 86D0AD03-BC1F-4a9f-9142-B609B4DF5236");

        /// <summary>
        /// This retrieves the commanded gap to the user who sets it in real time 
        /// </summary>
        public static Guid ControlCommandedGap = new Guid(" 8B9CE2DB-52D9-44df-AEAF-F91FE60D16C3");

        /// <summary>
        /// This control dictates the auto-tension state.
        /// </summary>
        public static Guid ControlAutoTensionStateType = new Guid(" dd8de072-d164-4e45-9eee-eca8b83d4c86");


        /// <summary>
        /// The Temperature compensation mode for the Gap.  Gap Servo 
        /// </summary>
        public static Guid GeometryThermalCompMode = new Guid(" 6960420C-FCC0-48c1-93D9-21174D92051C");

        /// <summary>
        /// The time to delay before starting a measurement for the procedure.
        /// </summary>
        public static Guid ProcedureDelayBeforeMeasure = new Guid(" ED4CDB3F-B49F-4157-8C73-D5C87DF1441F");

        /// <summary>
        /// The Temperature compensation mode for the Gap.  Gap Servo 
        /// </summary>
        public static Guid GeometryStressConstantFactor = new Guid(" {51974703-9930-4e33-B597-4AE0B260B7A3}");

        /// <summary>
        /// Flag indicating whether or not the StressConstant Factor is enabled.
        /// </summary>
        public static Guid ShowStressConstantFactor = new Guid(" {60683768-40B8-4117-A764-0A89DE95DBB5}");

        /// <summary>
        /// Flag indicating whether or not the StressConstant Factor is enabled.
        /// </summary>
        public static Guid EnableStressConstantFactor = new Guid(" {D64DC169-6FB6-4647-A254-9A5703BE054C}");

        /// <summary>
        /// Flag indicating whether or not the Orthogonal StressConstant Factor is enabled
        /// </summary>
        public static Guid ShowOrthogonalStressConstantFactor = new Guid(" {4df3d1ad-4fa2-418d-9c5b-56d4e9ef2312}");

        /// <summary>
        /// Procedure variable id for Interfacial bob.
        /// </summary>
        public static Guid InterfacialBobType = new Guid(" {CF8D6785-2CC5-423b-9F66-CC2CBAE089C4}");

        /// <summary>
        /// Geometry property id for Interfacial Stress Constant utilizes, Same as StressConstants 
        /// </summary>
        public static Guid InterfacialStressConstant = new Guid(" {3A82D8F4-5C3B-4e32-A3D7-1EB3577CA617}");

        /// <summary>
        /// Geometry property id for Interfacial Strain Constant utilizes, Same as StrainConstants 
        /// </summary>
        public static Guid InterfacialStrainConstant = new Guid(" {46CBB345-7484-4158-8924-6D4006F01568}");

        /// <summary>
        /// Control id for controlled variable for EFT method
        /// </summary>
        public static Guid ControlledVariableId = new Guid(" {E902AADA-7D6E-4113-89EC-0EE311AD2511}");

        /// <summary>
        /// Procedure variable id for the device ID of the DETA device
        /// </summary>
        public static Guid ProcedureDETADeviceID = new Guid(" CC033893-C5B8-46d3-B633-A4A0FB058CEB");

        /// <summary>
        /// Procedure variable id to indicate if the DETA unit is active.
        /// </summary>
        public static Guid ProcedureDETAActive = new Guid(" 7042956C-C228-48df-B5C4-0A88A74189F0");

        /// <summary>
        /// Procedure variable id to indicate if the DETA unit is active.
        /// </summary>
        public static Guid ProcedureDETAActiveAsInt = new Guid(" 3F2E2929-121C-4FC5-8CE5-799A29D12D63");

        /// <summary>
        /// Procedure variable id to indicate if the DETA unit controls the voltage.
        /// </summary>
        public static Guid ProcedureDETAVoltageMode = new Guid(" 6039637D-53F2-4ce4-9669-E269F69F924C");

        /// <summary>
        /// Procedure variable id to indicate the voltage of the DETA unit.
        /// </summary>
        public static Guid ProcedureDETAVoltage = new Guid(" 73560E05-F041-4f7a-A394-C5EC262CF7A0");

        /// <summary>
        /// Procedure variable id to indicate the frequency of the deta unit
        /// </summary>
        public static Guid ProcedureDETAFrequency = new Guid(" FEA452A8-AD0E-4837-A044-FCEC9FF5B53A");

        /// <summary>
        /// Procedure variable id to indicate a rms reading or average reading for the DETA unit.
        /// </summary>
        public static Guid ProcedureDETAAvgMode = new Guid(" 8586FDAD-0552-44dd-8F9A-A1B92E4A33C3");

        /// <summary>
        /// Procedure variable id to indicate the average mode of the HIOKI meter
        /// </summary>
        public static Guid ProcedureDETAAvgModeHiokiMeter = new Guid(" 6EAB0A56-F459-4409-9F66-4D54BE404676");

        /// <summary>
        /// Procedure variable id to indicate the meter to select from the client
        /// </summary>
        public static Guid ProcedureDETAMeter = new Guid(" AE275C07-9936-4297-B92E-A3BC9E5264EA");

        /// <summary>
        /// Procedure variable id to indicate the circuit mode for the HIOKI meter
        /// </summary>
        public static Guid ProcedureDETACircuitMode = new Guid(" 30F51925-5199-4d9f-B75B-BA07E6E2E162");

        /// <summary>
        /// Procedure variable id to indicate the maximum voltage of the DETA unit.
        /// </summary>
        public static Guid ProcedureDETAMaxVoltage = new Guid(" E79E0044-380F-49dd-8949-4060E97B8AC9");

        /// <summary>
        /// Procedure variable id to indicate the maximum frequency of the deta unit
        /// </summary>
        public static Guid ProcedureDETAMaxFrequency = new Guid(" 623FF4CC-9D6C-4b6e-B0B6-F66C57B0D7F7");

        /// <summary>
        /// Procedure variable id to indicate the minimum frequency of the deta unit
        /// </summary>
        public static Guid ProcedureDETAMinFrequency = new Guid(" 0B255D96-E9EA-4500-9E8E-52B306755ABA");

        /// <summary>
        /// Procedure variable id for the device ID of the ER device
        /// </summary>
        public static Guid ProcedureERDeviceID = new Guid(" 0DA971B1-7B9B-4ed4-8AA3-4E72D427F92C");

        /// <summary>
        /// Procedure variable id to indicate if the ER unit is active.
        /// </summary>
        public static Guid ProcedureERActive = new Guid(" AB5046E0-D23A-4aea-BB63-C2294FDB8170");

        /// <summary>
        /// Procedure variable id to indicate if the ER unit is active.
        /// </summary>
        public static Guid ProcedureERActiveInt = new Guid(" AB6873CA-4135-45A0-9A1F-1937276D9808");

        /// <summary>
        /// Procedure variable id to indicate the mode
        /// </summary>
        public static Guid ProcedureERMode = new Guid(" AA139F33-853C-46f7-8EDB-286920531B35");

        /// <summary>
        /// Procedure variable id to indicate the alternative mode
        /// </summary>
        public static Guid ProcedureERAltMode = new Guid(" 2167015B-97A1-4D0A-AA73-187117D76BD7");

        /// <summary>
        /// Procedure variable id to indicate the ramp type
        /// </summary>
        public static Guid ProcedureERRampType = new Guid(" FAB063A9-89F3-4469-AB40-D8EFF3997E8C");

        /// <summary>
        /// Procedure variable id to indicate the switch mode.
        /// </summary>
        public static Guid ProcedureERSwitchMode = new Guid(" 4EFC37AD-4EC2-4186-A74D-A5B8864989C7");

        /// <summary>
        /// The sub mode for the Field E, remember, this is stored as an int.
        /// </summary>
        public static Guid ProcedureERSubMode = new Guid(" 31E490EF-F620-4530-9BB3-0CA6B1630EFC");

        /// <summary>
        /// Procedure variable id to indicate if the ER AC unit is active.
        /// </summary>
        public static Guid ProcedureERACActive = new Guid(" F4B730A7-BEF3-41e3-A4C6-C2794B4A5C9F");

        /// <summary>
        /// Procedure variable used to indicate if the AC unit is active using an int.
        /// </summary>
        public static Guid ProcedureERACActiveInt = new Guid(" 2988A6E2-1947-4E0D-B57F-1F8C934D640D");

        /// <summary>
        /// Procedure variable id for the ER voltage.
        /// </summary>
        public static Guid ProcedureERVoltage = new Guid(" FBB6E901-D4BC-4871-840F-19D7BA9BB2AB");

        /// <summary>
        /// Procedure variable id for the ER End voltage.
        /// </summary>
        public static Guid ProcedureEREndVoltage = new Guid(" {6DE159A0-C824-4498-845E-465535E2A80D}");

        /// <summary>
        /// Procedure variable id for the ER current.
        /// </summary>
        public static Guid ProcedureERCurrent = new Guid(" BC90BA5A-19A4-4039-960F-7C00019290E9");

        /// <summary>
        /// Procedure variable id for the ER AC voltage.
        /// </summary>
        public static Guid ProcedureERACVoltage = new Guid(" D9932490-3774-42d0-B835-C007CC623C72");

        /// <summary>
        /// Procedure variable id for the ER AC Voltage.
        /// </summary>
        public static Guid ProcedureEREndACVoltage = new Guid(" {C07FB8D3-A3DD-44F4-A360-228F4DDFA616}");

        /// <summary>
        /// Procedure variable id for the ER AC current.
        /// </summary>
        public static Guid ProcedureERACCurrent = new Guid(" 756367C5-4F3B-416c-A966-527A7CA3F1CA");

        /// <summary>
        /// Procedure varible id for the ER freqeuncy.
        /// </summary>
        public static Guid ProcedureERFrequency = new Guid(" 8921AF07-B421-45d1-88E4-A2A43041A66F");

        /// <summary>
        /// Procedure varible id for the ER End freqeuncy when in Ramp mode.
        /// </summary>
        public static Guid ProcedureEREndFrequency = new Guid(" {1642E658-E59C-4CB1-9EC7-71079C4EB35C}");

        /// <summary>
        /// Procedure varible id for the ER Ramp Time.
        /// </summary>
        public static Guid ProcedureERRampTime = new Guid(" C04F652D-D4C5-4f34-9697-84599A5C1526");

        /// <summary>
        /// Procedure variable id for the total on time
        /// </summary>
        public static Guid ProcedureERTotalTime = new Guid(" 1CCE452A-B89E-489C-8621-C6C64B183C98");

        /// <summary>
        /// Procedure variable id for the hold time.
        /// </summary>
        public static Guid ProcedureERHoldTime = new Guid(" FD25874F-D462-4694-AA24-EBACCA39B7DC");

        /// <summary>
        /// The Maximum ER Volts.  This is chosen from the combobox.
        /// </summary>
        public static Guid ProcedureMaxERVolts = new Guid(" 67DABA54-9713-49c8-B317-7B9056BAF156");

        /// <summary>
        /// The Maximum ER Frequency.  This is chosen from the combobox.
        /// </summary>
        public static Guid ProcedureMaxERFreq = new Guid(" DFE24665-E705-44c7-8DA3-6895519E617E");

        /// <summary>
        /// The Minimum ER Frequency.  This is chosen from the combobox.
        /// </summary>
        public static Guid ProcedureMinERFreq = new Guid(" 2EFF41BB-8419-45f2-8613-DDAFBD9E81A8");

        /// <summary>
        /// The high voltage delay time.
        /// </summary>
        public static Guid ProcedureHVDelayTime = new Guid(" 2529F33E-0A78-4400-946C-EFF1A9548BD1");

        /// <summary>
        /// The high voltage on time.
        /// </summary>
        public static Guid ProcedureHVOnTime = new Guid(" E5295410-3E2F-43af-88B2-AFE00AA265D5");

        /// <summary>
        /// The new high voltage wait for motor trigger procedure prop.
        /// </summary>
        public static Guid ProcedureERWaitForMotorTrigger = new Guid(" {9408172F-F04F-4A53-A67F-36237AAB1BA8}");

        /// <summary>
        /// The variable to use with the burst test procedure.
        /// </summary>
        public static Guid ProcedureERTestType = new Guid(" {61AB4707-7529-4934-8F07-F64FFE39F1BA}");

        /// <summary>
        /// Procedure variable to indicate the burst delay time.
        /// </summary>
        public static Guid ProcedureERBurstDelay = new Guid(" {4F94010D-C5AC-46F5-B2A9-D4CF88D7E904}");

        /// <summary>
        /// Procedure variable to indicate the burst end voltage.
        /// </summary>
        public static Guid ProcedureERBurstEndVoltage = new Guid(" {2638EF3A-B312-4AD2-915E-C213B6D68026}");

        /// <summary>
        /// Procedure variable to store the user burst type selection.
        /// </summary>
        public static Guid ProcedureERBurstType = new Guid(" {65D69D1E-FE1C-40CC-A174-C8916FE1E83E}");

        /// <summary>
        /// Procedure variable to get the burst count.
        /// </summary>
        public static Guid ProcedureERBurstCount = new Guid(" {08A57DE2-3655-408E-BE57-F3BF93666723}");

        /// <summary>
        /// Procedure variable to get the duty cycle.
        /// </summary>
        public static Guid ProcedureERDutyCycle = new Guid(" {0B3CBA02-C6C5-4614-A253-7BB0EC0E5588}");

        /// <summary>
        /// Procedure variable to get the burst wave type.
        /// </summary>
        public static Guid ProcedureERWaveType = new Guid(" {A79C218B-F153-4F81-B51E-8FE574AAEA85}");

        /// <summary>
        /// Procedure variable id for the device ID of the UV device
        /// </summary>
        public static Guid ProcedureUVDeviceID = new Guid(" F53EDDA1-136A-40e1-9509-BE2B20012A36");

        /// <summary>
        /// Procedure variable id to indicate the UV shutter delay time.
        /// </summary>
        public static Guid ProcedureUVShutterDelayTime = new Guid(" BB2AB88F-E624-4431-A828-3C3A9E580B75");

        /// <summary>
        /// Procedure variable id to indicate the UV shutter ON time.
        /// </summary>
        public static Guid ProcedureUVShutterOpenTime = new Guid(" C2890941-5A92-42b8-9EEE-4BCFDD38E3C0");

        /// <summary>
        /// The scaling value for UV.  Not used in EUROSTER.
        /// </summary>
        public static Guid ProcedureUVScaling = new Guid(" 737B6E8D-3682-457c-A9B0-A8399FD01FEC");

        /// <summary>
        /// The offset value for UV. Not used in EUROSTER.
        /// </summary>
        public static Guid ProcedureUVOffset = new Guid(" E7C99507-C20C-4b6c-8DFD-0E5C972610B8");

        /// <summary>
        /// The UV command type.
        /// </summary>
        public static Guid ProcedureUVCmdType = new Guid(" 5A21389E-A27E-49bd-9B9C-EA1D1F02DC65");

        /// <summary>
        /// Result ScalarID for determining if the parallel plate correction formula has been applied
        /// or not.
        /// </summary>
        public static Guid ParallelPlateCorrectionApplied = new Guid(" 5705C141-6D47-434f-B647-02EA6241614A");

        /// <summary>
        /// Result ScalarID for determining if the fluid density correction formula has been applied
        /// or not.
        /// </summary>
        public static Guid FluidDensityCorrectionApplied = new Guid(" 06506B1D-E972-412d-A2CA-40DEBF36AC12");

        /// <summary>
        /// Result ScalarID flag to indicate whether the Torque result comes from a TRIOS application
        /// measured at the Torque transducer (false) or from a companion instrument, e.g., REMIX (true).
        /// </summary>
        public static Guid TorqueCorrectionApplied = new Guid(" {D76F89FC-0463-4A83-BDCA-65228381A691}");

        /// <summary>
        /// Transducer inertia in kg m^2
        /// </summary>
        public static Guid TransducerInertia = new Guid("e1de7826-c914-413d-a4c1-b8d9e1d5e4c8");

        /// <summary>
        /// Frame compliance in mm per N
        /// </summary>
        public static Guid FrameCompliance = new Guid("737ef49c-54e1-4fc4-88ee-56a79103a765");

        /// <summary>
        /// FRT shear compliance in Radians per uN*m
        /// </summary>
        public static Guid SPFrtShearCompliance = new Guid("4b5c29ff-0096-4e2f-8d7a-325fae09d265");

        /// <summary>
        /// Motor shear compliance in Radians per uN*m
        /// </summary>
        public static Guid SPMotorShearCompliance = new Guid("067df612-4425-408f-85bd-ee2758069770");

        /// <summary>
        /// FRT linear compliance in mm per N
        /// </summary>
        public static Guid SPFrtLinearCompliance = new Guid("A55B9BB8-D9E3-4d08-A549-E3CB757C8EAA");

        /// <summary>
        /// Motor linear compliance in mm per N
        /// </summary>
        public static Guid SPMotorLinearCompliance = new Guid("39316EDF-7AEF-40f1-8B61-88F5E224BED8");

        /// <summary>
        /// Constant for Geometry Sensor Mass
        /// </summary>
        public static Guid GeometryMass = new Guid(" 794313D3-9F45-4d31-A258-2C4A4083A6B8");

        /// <summary>
        /// Flag used to determine whether mass field should be exported by data expert.
        /// </summary>
        public static Guid ShowGeometryMass = new Guid(" 69D7C1F8-0A54-468f-8F03-F23D3BD3AC48");

        /// <summary>
        /// Constant for Geometry Sensor Orientation Angle
        /// </summary>
        public static Guid GeometryOrientationAngle = new Guid(" 34302729-5F8A-45AB-91E6-4ED86C98613F");

        /// <summary>
        /// Flag used to determine whether orientation angle field should be exported by data expert.
        /// </summary>
        public static Guid ShowGeometryOrientationAngle = new Guid(" D3DCEB4C-09C7-4BAD-A9BC-5BE11C57CCE0");

        /// <summary>
        /// Constant for friction factor scaling of the friction force
        /// </summary>
        public static Guid FrictionForceConstant = new Guid(" 5114F338-CC85-4E34-A1B5-F81AFD014D4F");

        /// <summary>
        /// Constant for friction factor scaling of the friction load force
        /// </summary>
        public static Guid FrictionLoadForceConstant = new Guid(" EC86B44D-9330-450C-B875-80EA5D0784EC");

        /// <summary>
        /// Constant for friction factor scaling of the friction sliding speed
        /// </summary>
        public static Guid FrictionSlidingSpeedConstant = new Guid(" 1A8DA0B4-13A4-45A9-BCE8-BB7DECAC410A");

        /// <summary>
        /// Flag used to determine whether to plot tribology constants in Sample View
        /// </summary>
        public static Guid ShowTribologyConstants = new Guid(" 894F03D9-2E0D-436C-B680-1E0F8F009F61");

        /// <summary>
        /// Tribology Geometry Type
        /// </summary>
        public static Guid TribologyGeometryType = new Guid(" E7F5FF34-093A-4AB4-ACE6-DF96FB98DB02");

        /// <summary>
        /// Tribology Geometry Inner Ring Diameter
        /// </summary>
        public static Guid TribologyInnerDiameter = new Guid(" ACEA13DA-0755-48B4-80D4-3697299B3478");

        /// <summary>
        /// Tribology Geometry Outer Ring Diameter
        /// </summary>
        public static Guid TribologyOuterDiameter = new Guid(" D5BF31BA-AFF1-44BF-86E6-1A50FF667221");

        /// <summary>
        /// Tribology Geometry Ring Type
        /// </summary>
        public static Guid TribologyRingType = new Guid(" BACD98B2-DE32-47A4-9759-8CF6CB852C2A");

        /// <summary>
        /// Tribology Geometry Cup Cone Angle
        /// </summary>
        public static Guid TribologyCupConeAngle = new Guid(" 9E7B5262-17EC-4F05-BA9B-09930051B5E9");

        /// <summary>
        /// Flag to indicate if a sphere or cone is attached to the lever
        /// </summary>
        public static Guid TribologySphereDiameter = new Guid(" B75F4883-E4C2-4DAD-8FC7-BD829EC7DE24");

        /// <summary>
        /// Tribology Geometry Alternate Sphere Diameter
        /// </summary>
        public static Guid TribologyAltSphereDiameter = new Guid(" 52ACF2B6-1C2C-48F8-AA9A-EE80B6BB974F");

        /// <summary>
        /// Tribology Geometry Surface Plate Count
        /// </summary>
        public static Guid TribologySurfacePlateCnt = new Guid(" 7DF9A4F1-18EF-4029-90D8-F3292AD978D3");

        /// <summary>
        /// Tribology Geometry Contact Points
        /// </summary>
        public static Guid TribologyContactPoints = new Guid(" 8AC5D7BD-1826-4A47-868B-6BD414DDAEC7");

        /// <summary>
        /// Tribology Geometry Distance From Center
        /// </summary>
        public static Guid TribologyDistanceFromCenter = new Guid(" 9B8F7BB9-90A5-41A8-A35C-7D9A959AF5BF");

        /// <summary>
        /// Tribology Geometry Lubricant Viscosity
        /// </summary>
        public static Guid TribologyLubricantViscosity = new Guid(" A517534A-0512-4422-9AA2-1775F9D664D0");

        /// <summary>
        /// Constant for friction factor scaling of the friction coefficient
        /// </summary>
        public static Guid FrictionCoefficientFactor = new Guid(" A51B58C0-8B69-45B4-9410-A3841F365F76");

        /// <summary>
        /// Constant for friction factor scaling of the Gumbel
        /// </summary>
        public static Guid FrictionGumbelFactor = new Guid(" E619A9EF-0B7A-4C50-BB39-8BB242ADA4FF");

        /// <summary>
        /// Procedure variable id for the Stiffening Parameter
        /// </summary>
        public static Guid StiffeningParameter = new Guid(" 2D764F10-7D6E-40cf-BBF3-7AF3CA7A5D1F");

        /// <summary>
        /// Procedure variable id for the Thickening Parameter
        /// </summary>
        public static Guid ThickeningParameter = new Guid(" 272BDB73-1B05-4bf5-873C-E7C583A1F202");

        /// <summary>
        /// The input stress for FT.
        /// </summary>
        public static Guid FTInputStress = new Guid(" F78EEE68-B3F4-4006-9CD2-852E958A6015");
        /// <summary>
        /// The time for the test to monitor as "experiment time" 
        /// </summary>
        public static Guid FTExperimentTime = new Guid(" 1BA090D4-2A78-4d82-B824-28215804106A");
        /// <summary>
        /// This variable holds the largest strain 
        /// </summary>
        public static Guid LargeStrainModulus = new Guid(" 360B1A4F-FE2A-4f35-AB4E-5D7990A6226D");
        /// <summary>
        /// This variable holds the minimum strain since last reset.
        /// </summary>
        public static Guid MinimumStrainModulus = new Guid(" 45FFFAC6-7F53-4ab2-B343-5BE7E2E9C756");
        /// <summary>
        /// This variable holds the large strain viscosity.
        /// </summary>
        public static Guid LargeStrainRateViscosity = new Guid(" A6C55591-EFDB-4a31-AB7D-F3EED3BB1E43");
        /// <summary>
        /// This variable holds the minimum strain viscosity.
        /// </summary>
        public static Guid MinimumStrainRateViscosity = new Guid(" 668B1442-C0B9-46c5-92D0-8B06449BD703");
        /// <summary>
        /// The power output variable for procedures.  This can either be power level or irradiation.
        /// </summary>
        public static Guid ProcedureUVPowerLevel = new Guid(" {42FB4C45-3371-4a9d-AF2A-472B736B591E}");

        /// <summary>
        /// Procedure variable to get the UV irradiation if applicable for the system.
        /// </summary>
        public static Guid ProcedureUVIrradiation = new Guid(" {97EC1752-91E5-4428-AF10-8D678DEB8A9B}");

        /// <summary>
        /// UV scale mode(either Irradiance or PowerLevel)
        /// </summary>
        public static Guid ProcedureUVMode = new Guid(" 9CB0BC71-12D0-464e-B696-CE4574B30287");

        /// <summary>
        /// UV scale factor
        /// </summary>
        public static Guid UVScaleFactor = new Guid(" acae6f03-1b2a-4b33-8c2d-0736cd435350");

        /// <summary>
        /// Offset for discrete UV steps
        /// </summary>
        public static Guid UVScaleOffset = new Guid(" ca5b8142-b75d-4aa2-ad27-7f5fb36a355d");

        /// <summary>
        /// Control id for the Dielectric Cal Open Result
        /// </summary>
        public static Guid ProcedureDEFreq = new Guid(" 164E578C-BADE-4037-B4F1-B21C9040842F");

        /// <summary>
        /// Control id for the Dielectric Cal Open Result
        /// </summary>
        public static Guid ProcedureEndDEFreq = new Guid(" C5D40AAD-4D50-4e17-95AE-6EA69977E38A");

        /// <summary>
        /// Control id for the Dielectric Cal Open Result
        /// </summary>
        public static Guid ProcedureDEFreqIncrement = new Guid(" 14DC8A13-6870-499a-A536-4253ED0CC651");

        /// <summary>
        /// Procedure variable id for the discrete dielectric frequency
        /// </summary>
        public static Guid ProcedureDiscreteDEFreq = new Guid(" 23B19475-5539-4516-8C38-5DCAD3984111");

        /// <summary>
        /// TCE per deg C
        /// </summary>
        public static Guid ThermalExpansionCoefficient = new Guid(" {7D246A41-617B-4e9f-8FD0-4287E032A035}");

        /// <summary>
        /// Flag used to determine whether to show gap warning dialogue when starting the procedure.
        /// Done through an extended PROP
        /// </summary>
        public static Guid ShowGapWarning = new Guid(" {36DFA92D-4DF8-4f67-9A4A-D9818047DD06}");

        /// <summary>
        /// The numeric limit of the gap checking. Set in geo_12.5_aluminum.
        /// </summary>
        public static Guid GapTolerance = new Guid(" {245540DB-C5AC-40ba-96FA-83D20D6F3580}");

        /// <summary>
        /// Used for generic purposes for the gap checking TAR.
        /// </summary>
        public static Guid NoneVariable = new Guid(" {EADCEC6B-6367-4200-A32A-7A499881148C}");

        /// <summary>
        /// Procedure variable to determine the comparison type for the Equilibrium Termination Criteria.
        /// </summary>
        public static Guid ProcedureTerminationComparisonType = new Guid(" {26E24858-B0C1-4d4e-B7F1-2560DD985425}");

        /// <summary>
        /// Procedure variable to determine the comparison value for the Equilibrium Termination Criteria.
        /// </summary>
        public static Guid ProcedureTerminationComparisonValue = new Guid(" {55878131-3750-474c-BE19-1540EAE41042}");

        /// <summary>
        /// Procedure variable to determine if the comparison is enabled for the Equilibrium Termination Criteria.
        /// </summary>
        public static Guid ProcedureTerminationComparisonEnabled = new Guid(" {846109E1-2CC2-4865-AC06-172B18029E2C}");

        /// <summary>
        /// Procedure variable to determine if the Equilibrium Termination Criteria is enabled.
        /// </summary>
        public static Guid ProcedureTerminationEquilibriumEnabled = new Guid(" {CAD22831-421F-415b-919A-8458CE897BA0}");

        /// <summary>
        /// Procedure variable to determine the tolerance for the Equilibrium Termination Criteria.
        /// </summary>
        public static Guid ProcedureTerminationEquilibriumTolerance = new Guid(" {0F97A7E1-CCC3-4a85-89DC-10AEB1F575B6}");

        /// <summary>
        /// Procedure variable to determine the tolerance consecute within for the Equilibrium Termination Criteria.
        /// </summary>
        public static Guid ProcedureTerminationEquilibriumConsecutiveWithin = new Guid(" {94D327B1-2354-490c-BE38-C7523EAC00DD}");

        /// <summary>
        /// Procedure variable id for oscillatory wave characterization(OWCh) mode (FFT or Chebychev)
        /// </summary>
        public static Guid ProcedureOscAcqMode = new Guid(" DB78A06A-FE6A-41e1-B195-DEC901A05BBA");

        /// <summary>
        /// Procedure variable id for OWCh Chebychev E3 intensity (sin = 1, tri = 2, square = 3)
        /// </summary>
        public static Guid ChebishevE3Intensity = new Guid(" 00B5B885-E979-4e50-976E-402B1453E411");

        /// <summary>
        /// Procedure variable id for OWCh Chebychev V3 intensity as the ratio of V3 magnitude to V1 magnitude percentage
        /// </summary>
        public static Guid ChebishevV3Intensity = new Guid(" 3BE0E48D-5656-4aa5-9298-4304AAF9BD80");

        /// <summary>
        /// Procedure variable id for FT use new PID response
        /// </summary>
        public static Guid FTSuppressHarmonicVariablesInFundamental = new Guid(" 9AF11506-479D-477f-887D-DEABD99C1FB1");

        /// <summary>
        /// Procedure variable id for FT use new PID response
        /// </summary>
        public static Guid FTSuppressModulusVariablesInHarmonics = new Guid(" 2ECF25F1-C293-4e9e-A389-8E0F20A33169");

        /// <summary>
        /// Status indicates when enabled that "Display Tactile Trim Gap Message" dialog is
        /// displayed after the test is complete.
        /// </summary>
        public static Guid TrimGap = new Guid(" {494A92B5-3DFB-4EC6-83CD-6FFA2537C455}");

        /// <summary>
        /// Result ScalarID for holding the Dielectric Constant value
        /// </summary>
        public static Guid DielectricConstant = new Guid(" E91EF8F1-8F77-43b5-89CA-CDABDEAD20A8");

        /// <summary>
        /// Result ScalarID for holding the Capacitance value
        /// </summary>
        public static Guid Capacitance = new Guid(" daa6d9b4-e188-4a27-9260-d7a104546e88");

        /// <summary>
        /// If the calibration procedure is automatic, the probe was open and these results are available. 
        /// The open results are available in the calibration table. 
        /// This is the success line and the pass fail swatch. 
        /// Note if manual, the value should be ignored and the Manual Control results used instead.
        /// </summary>
        public static Guid DielectricCalibrationOpenResult = new Guid(" {7ACFF613-C751-4FB0-BA32-B7E63C724E54}");

        /// <summary>
        /// Value should be NAN if the test has not been run or we are in manual mode. 
        /// This is the indicator status of the open test result.
        /// </summary>
        public static Guid DielectricCalibrationOpenResultOk = new Guid(" {A2C570A1-AF9B-45CB-8F6C-4B9816897290}");

        /// <summary>
        /// If the calibration procedure is automatic and has no errors, 
        /// then these results are available and should be displayed in table. 
        /// This is the success line and the pass fail swatch. 
        /// Note if manual, the value should be ignored and the Manual Control results used instead.
        /// </summary>
        public static Guid DielectricCalibrationShortResult = new Guid(" {BEAA4A24-162D-416C-A868-D95CE2F5A6A6}");

        /// <summary>
        /// Value should be NAN if the test has not been run or we are in manual mode. 
        /// This is the indicator status of the short test result.
        /// </summary>
        public static Guid DielectricCalibrationShortResultOk = new Guid(" {02475B2A-E65A-40FB-A2B1-FC9088B30C42}");

        /// <summary>
        /// If the calibration procedure is automatic and has no errors, then these results are available. 
        /// In the case of an error, not all results will be available. 
        /// This is the success line and the pass fail swatch. 
        /// Note if manual, the value should be ignored and the Manual Control results used instead.
        /// </summary>
        public static Guid DielectricCalibrationShortResultUncorrected = new Guid(" {5A00DBFE-C58D-4BE7-9667-A1A5E42D03E6}");

        /// <summary>
        /// Value should be NAN if the test has not been run or we are in manual mode. 
        /// This is the indicator status of the short test result.
        /// </summary>
        public static Guid DielectricCalibrationShortResultUncorrectedOk = new Guid(" {45AC23A3-8255-4A58-BF29-BA4A996D9C58}");

        /// <summary>
        /// If the calibration procedure is automatic and the open and short tests pass, then 
        /// these results are available and should be displayed in table. 
        /// This is the success line and the pass fail swatch. 
        /// Note if manual, the value should be ignored and the Manual Control results used instead.
        /// </summary>
        public static Guid DielectricCalibrationConfidenceCheckCapacitance = new Guid(" {F058F116-6416-4FB4-A263-E840CA9A7E38}");

        /// <summary>
        /// If the calibration procedure is automatic and the open and short tests pass, then 
        /// these results are available and should be displayed in table. 
        /// This is the success line and the pass fail swatch. 
        /// Note if manual, the value should be ignored and the Manual Control results used instead.
        /// </summary>
        public static Guid DielectricCalibrationConfidenceCheckLossTangent = new Guid(" {F08A6586-6E07-4864-8724-B5EE6F0145E5}");

        /// <summary>
        /// Value should be NAN if the test has not been run or we are in manual mode. 
        /// This is the indicator status of the confidence check test result for Capacitance.
        /// </summary>
        public static Guid DielectricCalibrationConfidenceCheckCapacitanceResultOk = new Guid(" {7542B5A2-AC07-4ACE-B862-394E9097978C}");

        /// <summary>
        /// Value should be NAN if the test has not been run or we are in manual mode. 
        /// This is the indicator status of the confidence check test result for Loss Tangent.
        /// </summary>
        public static Guid DielectricCalibrationConfidenceCheckLossTangentResultOk = new Guid(" {CEBADCAD-E912-4687-B826-BD105A05B750}");

        /// <summary>
        /// This indicated that the calibration data is not from an automatic calibration and not trustworthy. 
        /// </summary>
        public static Guid DielectricCalibrationIsManual = new Guid(" {7165454E-11F9-470F-85AE-534529EE813D}");

        /// <summary>
        /// Procedure variable to determine if the data should be split into individual results
        /// by frequency only for the Dielectric Split Data Terminator.
        /// </summary>
        public static Guid ProcedureSplitDataFrequencyOnly = new Guid(" {7749F212-664F-4835-9007-551CA82DEB81}");

        /// <summary>
        /// Procedure variable to determine if the data should be split into individual results
        /// by frequency and/or temperature for the dielectric split data terminator.
        /// </summary>
        public static Guid ProcedureSplitDataFrequencyOrTemperature = new Guid(" {317A1378-D4E2-4952-B330-6840DE33B4E4}");

        /// <summary>
        /// Tribology Load force applied
        /// </summary>
        public static Guid TribologyLoadForce = new Guid(" 67590992-A8D3-419C-9DCF-B9865F01F7DA");

        /// <summary>
        /// Tribology Friction force
        /// </summary>
        public static Guid TribologyFrictionForce = new Guid(" C97AEDFD-ADD4-499D-B045-69FA17E655A4");

        /// <summary>
        /// Tribology Sliding speed 
        /// </summary>
        public static Guid TribologySlidingSpeed = new Guid(" 20D448BB-B596-454F-A3E3-5A91C8AC2D42");

        /// <summary>
        /// Tribology Sliding distance 
        /// </summary>
        public static Guid TribologySlidingDistance = new Guid(" E4B8C3C0-0511-4D5E-9A29-F1323A14549C");

        /// <summary>
        /// Tribology Friction coefficient 
        /// </summary>
        public static Guid TribologyFrictionCoeff = new Guid(" 4EBFF5CB-CAA2-43DC-90C1-D184C1FD5AD9");

        /// <summary>
        /// Tribology Friction work 
        /// </summary>
        public static Guid TribologyFrictionWork = new Guid(" 7857F17F-5DF1-4690-90AB-D0D326A48C46");

        /// <summary>
        /// Tribology Friction work 
        /// </summary>
        public static Guid TribologyGumbelNumber = new Guid(" F412F627-629D-444E-9EAC-F330E57AF389");

        /// <summary>
        /// Procedure variable id to determine if SSF is using CVTs or Oscillation parameters.
        /// </summary>
        public static Guid ProcedureSimpleStepMode = new Guid(" {E1135321-441F-44AF-A3E1-473D3CA83687}");

        /// <summary>
        /// Procedure variable controls which setting is in use, Arbitrary or Preset.
        /// </summary>
        public static Guid SimpleStepGeomSet = new Guid(" EB095165-6BDF-40CA-ACEF-2E8C5AD464BA");

        /// <summary>
        /// Procedure variable controls which type of geometry setting, e.g. Cone&Plate
        public static Guid SimpleStepGeomType = new Guid(" BE5E9F2F-BC8B-481A-ADBC-E679F58BE383");

        /// <summary>
        /// Procedure variable controls which shape of geometry type, e.g. C20
        /// </summary>
        public static Guid SimpleStepGeomShape = new Guid(" A1F9D2DD-D33A-4949-9E95-334AE2B2938E");

        /// <summary>
        /// Fiber property id for the Denier of a sample.
        /// </summary>
        public static Guid FiberDenier = new Guid(" 700E8DEB-40A0-4071-A723-748757E1594F");

        /// <summary>
        /// Fiber property id for the Tex of a sample.
        /// </summary>
        public static Guid FiberTex = new Guid(" 72591DDD-D83F-4DB5-861C-D05684594A95");

        /// <summary>
        /// Fiber property id for the fiber measurement type.
        /// </summary>
        public static Guid FiberMeasurementType = new Guid(" 3348E5B2-AC93-4971-85EB-AD69C45594FF");

        /// <summary>
        /// Fiber property id for the Inner Diameter of a fiber sample.
        /// </summary>
        public static Guid InnerDiameter = new Guid(" 0899A16F-1C55-4576-A6B1-E90125E3FE1B");

        /// <summary>
        /// Fiber property id for the Outer Diameter of a fiber sample.
        /// </summary>
        public static Guid OuterDiameter = new Guid(" 1F010255-7758-4D59-913C-E2A1EA6CCDEE");

        /// <summary>
        /// Fiber property id for the Cross Section Area of a fiber sample.
        /// </summary>
        public static Guid CrossSectionArea = new Guid(" 2340BE99-A118-497D-BB3F-FFE22E006117");

        /// <summary>
        /// Fiber property id for the Bending Moment of a fiber sample.
        /// </summary>
        public static Guid BendingMoment = new Guid(" 96DD13DA-E2A2-4F8B-B8A2-348F664F14D3");

        /// <summary>
        /// Fiber Clamp constant volume mask.
        /// </summary>
        public static Guid ClampConstantVolume = new Guid(" C4D2399D-A869-4ED0-A022-CBB349EB8DD2");

        /// <summary>
        /// Fiber Clamp perpendicular tension flag.
        /// </summary>
        public static Guid ClampPreloadDirection = new Guid(" 35031363-53D8-4A96-91CC-0799689AB99C");

        /// <summary>
        /// Fiber Clamp'show' spacer flag.
        /// </summary>
        public static Guid ClampShowSpacer = new Guid(" B631A416-B892-4556-A4EF-7711161CF4F2");

        /// <summary>
        /// Fiber Clamp 'Show Film Compliance' flag.
        /// </summary>
        public static Guid ClampShowFilmCompliance = new Guid(" {F17C3970-F8A5-4FDA-9586-F5DFCA481291}");

        /// <summary>
        /// Fiber Clamp 'Show Zero Offset' flag.
        /// </summary>
        public static Guid ClampShowZeroOffset = new Guid(" {F6924D44-518D-4356-8462-EB35E1C5BA37}");

        /// <summary>
        /// Fiber Clamp motor direction in / out flag.
        /// </summary>
        public static Guid ClampMotorDirection = new Guid(" BB89348B-036E-45FF-BC2A-A1D90F1DEAE4");

        /// <summary>
        /// Fiber Film Show 'Show Reference Displacement' flag.
        /// </summary>
        public static Guid FilmShowRefDisplacement = new Guid(" B908629A-90A7-4AE3-9317-7A40AF0A10BD");

        /// <summary>
        /// FilmClamp Spacer Info Thickness
        /// </summary>
        public static Guid ClampSpacerThickness = new Guid(" 5D9B723A-2DFC-4563-9482-BBB6FB9C569D");

        /// <summary>
        /// FilmClamp Spacer Info width
        /// </summary>
        public static Guid ClampSpacerWidth = new Guid(" D476466D-A881-40F1-B87F-9A8B29716EAC");

        /// <summary>
        /// FilmClamp spacer info length
        /// </summary>
        public static Guid ClampSpacerLength = new Guid(" 84F5E797-813D-4A40-8587-C5DC299B7D24");
        
        /// <summary>
        /// FilmClamp Film Info Thickness
        /// </summary>
        public static Guid FilmShimThickness = new Guid(" 9D594DD9-B7A8-4893-841F-F53E7FCDE411");

        /// <summary>
        /// FilmClamp Film Info width
        /// </summary>
        public static Guid FilmShimWidth = new Guid(" 538886FD-DE55-43CB-9CAD-73BB310A258A");

        /// <summary>
        /// Fiber Clamp info reference displacement flag value.
        /// </summary>
        public static Guid ClampRefDisplacement = new Guid(" D1228911-1289-4FE1-AD4D-8C183CA98393");

        /// <summary>
        /// Fiber Film info reference displacement flag value.
        /// </summary>
        public static Guid FilmRefDisplacement = new Guid(" 93E446FB-7D5C-493A-8BC3-755BB2DBCA7F");

        /// <summary>
        /// The procedure for the linear geometry mode.
        /// </summary>
        public static Guid ProcedureLinearGeometryMode = new Guid(" A4D4A5B9-C997-4D18-9C67-493C47594B28");

        /// <summary>
        /// Procedure id for the auto tension mask mode. The leading space and the optional braces
        /// in these strings do not change the parsed Guid. Other parts look values up by this id,
        /// so changing it breaks the link to any value already stored under the old one.
        /// </summary>
        public static Guid ProcedureAutoTensionMaskMode = new Guid(" 23C1578E-3F8F-4DDF-8088-E8A62D4F98A6");

        /// <summary>
        /// Procedure id for the auto tension RSA mode. It sits with the other RSA auto tension ids
        /// next to it. Like every id here, it must stay unique in this class, because a lookup
        /// cannot tell two fields with the same Guid apart.
        /// </summary>
        public static Guid ProcedureAutoTensRSAMode = new Guid(" F96C6FB2-3B2F-4855-BB4E-9BAF2738CDD4");

        /// <summary>
        /// The minimum Force to apply when doing auto tension max force switch for RSA machines.
        /// </summary>
        public static Guid ProcedureMinForceAutoTension = new Guid(" 6686C923-1ABD-4703-AB60-9CADB9D74B11");

        /// <summary>
        /// The fraction of the Gap to go below when doing auto tension max force switch for RSA machines.
        /// </summary>
        public static Guid ProcedureMinAutoTensionFactor = new Guid(" 8BD8FAFA-3B6E-4DBA-A345-153624E14CF4");

        /// <summary>
        /// Procedure variable to disable max force swicthing once certain distance to go is reached.
        /// </summary>
        public static Guid ProcedureAutoTensionDisableGBelow = new Guid(" 362B0FCB-E3D5-429e-B00B-2E7F19DDAD2C");

        /// <summary>
        /// Procedure id for the auto tension priority. It belongs to the same auto tension group as
        /// the mask mode, RSA mode, minimum force, minimum factor and disable ids around it.
        /// </summary>
        public static Guid ProcedureAutoTensPriority = new Guid(" 302CE94D-4EA0-481e-AD22-E0D464DFA66B");

        /// <summary>
        /// Procedure id for the auto tension time out. It follows the same rule as the rest of the
        /// group: keep the value fixed once stored data refers to it.
        /// </summary>
        public static Guid ProcedureAutoTensTimeOut = new Guid(" 1720FFC3-CB32-4319-8163-58E1593F1A5A");

        /// <summary>
        /// Concentration of water vapor measured in ppm
        /// </summary>
        public static Guid HumidityMeasured = new Guid(" D29A4787-B1CD-4C4E-B6D0-CEC1EA0AC98C");
        /// <summary>
        /// Commanded humidity in ppm
        /// </summary>
        public static Guid ProcedureHumidityCmd = new Guid(" 53FCA692-CFB9-4FF2-8C2B-0452F3DC9F27");
        /// <summary>
        /// End commanded humidity in ppm
        /// </summary>
        public static Guid ProcedureEndHumidityCmd = new Guid(" {0C99BF9D-5535-4FC1-8757-8E818CB21382}");
        /// <summary>
        /// Humidity control commanded humidity in ppm.
        /// </summary>
        public static Guid ControlHumidityCmd = new Guid(" 12DF0AA6-55F0-463D-B2C3-2C7360E3B4F6");
        /// <summary>
        /// Humidity in %RH.
        /// </summary>
        public static Guid HumiditySetPoint = new Guid(" AB89B2C5-68B2-4B87-AFB9-A0B929A68861");

        /// <summary>
        /// Procedure variable id for the INstrumentType.  In most instances, it is an empty string.
        /// </summary>
        public static Guid ProcedureInstrumentType = new Guid(" 8CB7AA8F-FE45-401A-AB32-C29DA409F7E8");


        /// <summary>
        /// Procedure variable id for the Axial Strain in Radians
        /// </summary>
        public static Guid ProcedureAxialStrain = new Guid(" 0B3533C3-8EAF-4FE0-9D63-E70A30EBCEDC");

        /// <summary>
        /// Procedure variable id for the Axial Strain Percent
        /// </summary>
        public static Guid ProcedureAxialStrainPercent = new Guid(" 9CD4DFD4-066A-471E-BFD0-BCD6F0AA946C");
        
        /// <summary>
        /// The maximum gap the gap can change during a DMA segment.
        /// </summary>
        public static Guid ProcedureMaxGapChng = new Guid(" 0E53FF62-EB43-4fec-A0F9-874AEE7A32F3");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave1 = new Guid(" 608A3D5B-ACF0-4f9f-ADAE-F7F43128E93C");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave1Equation = new Guid(" 015CBBF3-3D3F-4a95-9FFA-CC7EEBD7E674");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave1Time = new Guid(" E4BE635B-A483-4af6-A59D-6EA796431712");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave2 = new Guid(" ADEE9D7D-A95E-4803-A67C-567C5C86AC80");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave2Equation = new Guid(" 48BBC298-1F2D-4b0a-8A2C-CF4F37FD5657");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave2Time = new Guid(" 65E3855B-2C9F-4173-8F4B-6795AC155BAF");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave3 = new Guid(" A39493AB-E158-4573-BD96-16DBCD7FE834");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave3Equation = new Guid(" 06EDCF82-F8D1-41d7-9208-FF6CA5BCEBA4");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave3Time = new Guid(" E335981B-EDA1-419c-A2D0-6183AE66F384");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave4 = new Guid(" CF616ED2-5E70-463d-8DAE-25DB25A25302");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave4Equation = new Guid(" 80D4C86D-0F49-4b54-8ECC-BA5C09523F6D");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave4Time = new Guid(" 0BBD4F77-8344-4f50-AFBC-C02484FB0097");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave5 = new Guid(" c0a98f66-435d-4613-a1aa-2b6ab66113f1");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave5Equation = new Guid(" d0d1e486-43d9-4fd9-ba9c-39c8e1fddf11");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave5Time = new Guid(" 500058d9-eb46-4a0d-bb38-06a008448906");

        /// <summary>
        /// A waveform equation.
        /// </summary>
        public static Guid ProcedureWave6 = new Guid(" d3a47b47-415f-4ad3-a1ba-9e32b7f14c6f");

        /// <summary>
        /// The Arbitrary waveform equation
        /// </summary>
        public static Guid ProcedureWave6Equation = new Guid(" e58c14ae-789e-42d9-a11b-662099e32315");

        /// <summary>
        /// The Time at which to stop this waveform, overrides the step time.
        /// </summary>
        public static Guid ProcedureWave6Time = new Guid(" 464297ac-9a2f-4773-9696-58c36e82568e");

        /// <summary>
        /// A Prop for the Wave 1 equation error text.        
        /// </summary>
        public static Guid ProcedureWave1EquationErrorText = new Guid(" 015CBBF3-3D3F-4a95-9FFA-CC7EEBD7E6AA");

        /// <summary>
        /// A Prop for the Wave 2 equation error text
        /// </summary>
        public static Guid ProcedureWave2EquationErrorText = new Guid(" 015CBBF3-3D3F-4a95-9FFA-CC7EEBD7E6AB");

        /// <summary>
        /// A Prop for the Wave 3 equation error text
        /// </summary>
        public static Guid ProcedureWave3EquationErrorText = new Guid(" 015CBBF3-3D3F-4a95-9FFA-CC7EEBD7E6AC");

        /// <summary>
        /// A Prop for the Wave 4 equation error text
        /// </summary>
        public static Guid ProcedureWave4EquationErrorText = new Guid(" 015CBBF3-3D3F-4a95-9FFA-CC7EEBD7E6AD");

        /// <summary>
        /// A prop for the Wave 5 error text.
        /// </summary>
        public static Guid ProcedureWave5EquationErrorText = new Guid(" 013a17df-7262-4f42-8d67-ba88ef4da6d6");

        /// <summary>
        /// A Prop for the Wave 6 error text.
        /// </summary>
        public static Guid ProcedureWave6EquationErrorText = new Guid(" afb2f134-6de7-420f-b8a6-97cbeaf571df");

        /// <summary>
        /// The class variable for waveforms 1-4.  This allows the initial textbox equation to be 1000 or so chars long.
        /// </summary>
        public static Guid ProcedureWaveMax = new Guid(" DC6059F1-3EEA-402b-9AD3-C7CD875EE8FF");

        /// <summary>
        /// Hidden prop to hold the string for the waveform image overview description.  This is so the overview
        /// description can override the instructions when a certain waveform equation selected is used.
        /// </summary>
        public static Guid ProcedureArbyWaveImageText = new Guid(" 73549D2A-1066-4b75-A2BB-644AE1BF36FF");

        /// <summary>
        /// The constant value A for arbitrary waveform generator
        /// </summary>
        public static Guid ProcedureWaveConstantA = new Guid(" 969F1B01-8170-48E6-80DB-2CE126D5B62C");

        /// <summary>
        /// The constant value B for arbitrary waveform generator
        /// </summary>
        public static Guid ProcedureWaveConstantB = new Guid(" 5D699FAE-7969-4D4B-B922-727F2929F0CF");

        /// <summary>
        /// The constant value C for arbitrary waveform generator
        /// </summary>
        public static Guid ProcedureWaveConstantC = new Guid(" 0C71E7A9-548D-4CE2-89F6-0FD55C5F3A49");

        /// <summary>
        /// The constant value D for arbitrary waveform generator
        /// </summary>
        public static Guid ProcedureWaveConstantD = new Guid(" 7A0D1DD3-4F1A-46F5-BE5A-F5954E064EBE");

        /// <summary>
        /// The method used in the gap close, Gap Rate or Rate with Target Force.
        /// </summary>
        public static Guid ProcedureGapCloseMode = new Guid(" 701C2431-47D6-4912-9F14-B516229C1D3A");

        /// <summary>
        /// The servo is ready to run the procedure, so the amount
        /// in the event queue is no longer an estimate, but the actual distance to go.
        /// </summary>
        public static Guid ProcedureGapStart = new Guid(" BF2A76B3-9B83-42E1-94B6-61A39BCFDC70");

        /// <summary>
        /// The ending gap.  When in rate mode, the rate goes until the gap is reached.
        /// </summary>
        public static Guid ProcedureGapEnd = new Guid(" CC7D880A-1F13-4554-BF31-A7BBB13FB94B");

        /// <summary>
        /// The rate to set when doing a gap close.
        /// </summary>
        public static Guid ProcedureGapRate = new Guid(" 05E1F269-F9FF-4A1A-8FB8-1ECD954073BF");

        /// <summary>
        /// The Hencky gap rate.
        /// </summary>
        public static Guid ProcedureGapHenckyRate = new Guid(" B88417A5-3A7F-4275-B2DE-0BA8904FDBC2");

        /// <summary>
        /// The force to set when doing a gap close with a target force.
        /// </summary>
        public static Guid ProcedureGapForceCmd = new Guid(" E1DF1B81-4DFB-4AFE-9D9F-E0ED3773DE64");

        /// <summary>
        /// The maximum rate allowed in this procedure's max load time.  If over maxload, the servo runs at 60% of max load per
        /// second.
        /// </summary>
        public static Guid ProcedureGapMaxRate = new Guid(" 16C0406F-2358-4D06-B09E-5351E2D0E8C9");

        /// <summary>
        /// The maximum force in Newtons allowed to be reached before servo runs at the limit.
        /// </summary>
        public static Guid ProcedureGapMaxForce = new Guid(" 825A5374-9ECC-44D7-BA90-566BC6F0AF9E");

        /// <summary>
        /// An estimation of the load time.
        /// </summary>
        public static Guid ProcedureGapLoadTime = new Guid(" 8491FAEF-E5EF-4DA2-A0B3-F086FC74C7F8");

        /// <summary>
        /// An estimation of the maximum time when gap reaches the target.
        /// </summary>
        public static Guid ProcedureGapMaxTime = new Guid(" D53C8205-0861-443C-BB5A-B3885CC6F39A");

        /// <summary>
        /// An estimation of the time when gap reaches the force limit.
        /// </summary>
        public static Guid ProcedureGapTimeMaxForce = new Guid(" F4B8A245-BEB8-40D9-AD9B-512CF991A4EE");

        /// <summary>
        /// An estimation of the distance to go when the servo is close to the end.  It is 
        /// the "last mile" in Vivid.
        /// </summary>
        public static Guid ProcedureGapCloseDistance = new Guid(" 0A4573F4-8BB7-4138-873E-DB96AF819A47");

        /// <summary>
        /// In Gap trim, approximate distance before we get to the initial position.
        /// </summary>
        public static Guid ProcedureGapTrimDistance = new Guid(" CB4E0024-0004-44D0-81F4-AFC60435412E");

        /// <summary>
        /// Display prompt text at the end of the procedure.  This prompt is crystal reportable.
        /// </summary>
        public static Guid ProcedureGapPromptFlag = new Guid(" 6C4913EF-87FB-4B90-80F5-DE03584C0ACB");

        /// <summary>
        /// The text to display at the end of the procedure.  Also used in crystal report.  The flag
        /// above has to be set.
        /// </summary>
        public static Guid ProcedureGapPromptText = new Guid(" 96DAA507-1A4E-4DE7-BB67-DE95FDFDA69B");

        /// <summary>
        /// Flag used to allow a procedure to assume that acquisition is done because the message has to turn off by itself, then we
        /// assume we can start the next segment.
        /// </summary>
        public static Guid ProcedureGapAcqOn = new Guid(" 075060D1-AE5B-408D-8840-282EA0E0A881");

        /// <summary>
        /// Pause the procedure while waiting for the user.  Only in gap close.
        /// </summary>
        public static Guid ProcedureGapPausePrompt = new Guid(" 5786843C-DDFC-4157-9EDA-4EDA035B6B61");

        /// <summary>
        /// Indicates the type of Gap Procedure - "Close" or "Hencky".
        /// </summary>
        public static Guid ProcedureGapGapType = new Guid(" 100F2EB8-5A71-4227-8943-7E4C08548D2E");

        /// <summary>
        /// For Steady with Oscillation test segment, this value indicates whether the oscillation will ON and occur simultaneously.  
        /// </summary>
        public static Guid ProcedureStdyOscOn = new Guid(" 3A1B7643-04F0-41be-9DD5-24EA49E91AB9");

        /// <summary>
        /// The number of times to repeat a step.
        /// </summary>
        public static Guid ProcedureStepRepeatCnt = new Guid(" 3172B387-F808-4916-9F79-B4BBE707797B");

        /// <summary>
        /// On for step repeating.  If on, the step repeat count is relevant and updated as the
        /// user runs the test.
        /// </summary>
        public static Guid ProcedureStepRepeatOn = new Guid(" C078562B-21A8-4145-B506-5743A8277ADD");

        /// <summary>
        /// What number step repeat the test is on.
        /// </summary>
        public static Guid ProcedureStepRepeatIndex = new Guid(" 949739DB-7E96-49E5-95FA-F4610D425A31");

        /// <summary>
        /// The number of times to repeat a range.
        /// </summary>
        public static Guid ProcedureRangeRepeatCnt = new Guid(" 8771B0CC-D462-48A9-813C-B2F060E671F7");

        /// <summary>
        /// On for range repeating.  If on, the range repeat count is relevant and updated as the
        /// user runs the test.
        /// </summary>
        public static Guid ProcedureRangeRepeatOn = new Guid(" 30312FFE-52FD-4B2D-A60F-29343044A6F6");

        /// <summary>
        /// What number range repeat the test is on.
        /// </summary>
        public static Guid ProcedureRangeRepeatIndex = new Guid(" EFCE3357-F42A-4CE9-9A4A-29EF5657BC31");

        /// <summary>
        /// Flag used in Sweep operation for stime to set the wait for normal force starting point.
        /// </summary>
        public static Guid ProcedureWaitForNormalForceEnabled = new Guid(" 65DE8C16-EFBE-40F3-AECC-2961B27FB360");

        /// <summary>
        /// A flag indicating the Normal Force variable is active or NONE.
        /// </summary>
        public static Guid ProcedureNormalForceVariable = new Guid(" 26528CE2-6D66-482A-B47D-5D6B4CAA8B16");

        /// <summary>
        /// The normal force value if not none when used in sweep operation for stime.
        /// </summary>
        public static Guid ProcedureNormalForce = new Guid(" 2F79BAE4-7C38-4197-B737-8E1C7CED01F1");

        /// <summary>
        /// The normal stress value if not none when used in sweep operation for stime.
        /// </summary>
        public static Guid ProcedureNormalStress = new Guid(" 101432F7-379B-47CE-9938-25A1056E4D90");

        /// <summary>
        /// Describes the operation to perform when the repeat test starts a new repeat. 
        /// The operations include add, subtract, multiply, and divide.
        /// </summary>
        public static Guid TartProcRepeatOpType = new Guid(" 33D1528E-00EA-4579-B0F2-BF4816F92CFC");

        /// <summary>
        /// The value to use in the repeat operation, with the type of operation specified by 
        /// opType. Literally, you could multiple the step commanded stress by 2 by setting 
        /// opType to multiply and this opVal to 2.0. 
        /// </summary>
        public static Guid TartProcRepeatOpValue = new Guid(" 964E25C3-A42A-468E-9885-A14B0C15EEEF");

        /// <summary>
        /// Normal force calibration is enabled.  This is a control PROP.
        /// </summary>
        public static Guid CalibrateEnabled = new Guid(" {8D4F9E41-0B72-407D-BFE0-AFF1C445DCAB}");

        /// <summary>
        /// The value of the head alignment position.
        /// </summary>
        public static Guid CellPressure = new Guid(" 9eb65df3-04f9-4588-8451-f601d36eccf6");

        /// <summary>
        /// The value of the head alignment position.
        /// </summary>
        public static Guid HeadAlignmentPosition = new Guid(" 8a7b3ecd-8cd0-423a-bad6-e99b6c6aeb78");

        /// <summary>
        /// The date of the last head alignment procedure.
        /// </summary>
        public static Guid LastHeadAlignmentDate = new Guid(" 2eb9e0af-e9fc-4977-8bf4-fbee269e4c69");

        // Procedure constants

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain in Radians
        /// </summary>
        public static Guid ProcedureOrthoStrain = new Guid(" 909AEA2C-4B7D-41B8-B07C-A42B5C51B9E1");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Percent
        /// </summary>
        public static Guid ProcedureOrthoStrainPercent = new Guid(" CBFEFE8C-BDF7-4E6E-90BE-35C96C08ADDD");

        /// <summary>
        /// Procedure variable id for the Orthogonal Displacement
        /// </summary>
        public static Guid ProcedureOrthoDisplacement = new Guid(" 79C2960C-F646-41B1-842D-4F2894A7F094");

        /// <summary>
        /// Procedure variable id for the End Orthogonal Strain in Radians
        /// </summary>
        public static Guid ProcedureEndOrthoStrain = new Guid(" 99974969-EA51-471D-BC50-DFFBA4D06DEC");

        /// <summary>
        /// Procedure variable id for the End Orthogonal Strain Percent 
        /// </summary>
        public static Guid ProcedureEndOrthoStrainPercent = new Guid(" 2EEAD984-228A-4EBA-9F83-FC6218862109");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Increment in Radians
        /// </summary>
        public static Guid ProcedureOrthoStrainIncrement = new Guid(" 7BEC0052-9326-49A8-A75A-40FC07E6C858");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Increment Percent
        /// </summary>
        public static Guid ProcedureOrthoStrainPercentIncrement = new Guid(" 180AB8EC-B9B8-42B1-8D51-1A032803796F");

        /// <summary>
        /// Procedure variable id for the End Orthogonal Displacement
        /// </summary>
        public static Guid ProcedureEndOrthoDisplacement = new Guid(" 54C22902-6116-4637-9D7B-1025E4DC1875");
        /// <summary>
        /// Procedure variable id for the Orthogonal Displacement Increment in Radians
        /// </summary>
        public static Guid ProcedureOrthoDisplacementIncrement = new Guid(" 6A07F785-FF08-4B7C-BC6C-026EC6183D71");

        /// <summary>
        /// Procedure variable id for the Discrete Oscillatory Strains in Pa
        /// Procedure variable id for the Discrete Orthogonal Displacement in Radians
        /// Procedure variable id for the Discrete Orthogonal Strains in Radians
        /// Procedure variable id for the Discrete Orthogonal Strain Percents
        /// </summary>
        public static Guid ProcedureDiscreteOrthoDisplacements = new Guid(" B644C0C1-8497-48BB-AD0E-F5C01DE8D50E");
        /// <summary>
        /// Id for the Discrete Orthogonal Strains in Radians, as listed in the summary above. It is
        /// one of three discrete orthogonal ids that share that summary.
        /// </summary>
        public static Guid ProcedureDiscreteOrthoStrains = new Guid(" 807CE6F3-9B22-4C1F-B558-8D131ECD7B7B");
        /// <summary>
        /// Id for the Discrete Orthogonal Strain Percents, as listed in the summary above. It is
        /// the percent form that matches the radians id on the line before.
        /// </summary>
        public static Guid ProcedureDiscreteOrthoStrainPercents = new Guid(" 2568F313-6176-4ADD-B379-4DD823BDFAD7");

        /// <summary>
        /// Procedure variable id for the Alternate Orthogonal Strain in Radians
        /// </summary>
        public static Guid ProcedureAltOrthoStrain = new Guid(" 3367DAE4-84D6-43D3-8BAC-85D8A7E05850");

        /// <summary>
        /// Procedure variable id for the Alternate Orthogonal Strain Percent
        /// </summary>
        public static Guid ProcedureAltOrthoStrainPercent = new Guid(" 85E810BD-AE85-441C-9439-BEFBB49B0767");

        /// <summary>
        /// Procedure variable id for the Angular OSP Frequency
        /// </summary>
        public static Guid ProcedureAngularOspFreq = new Guid(" {17180A71-78B1-46DA-BC99-CE7AFEF237A2}");

        /// <summary>
        /// Procedure variable id for the End Angular OSP Frequency
        /// </summary>
        public static Guid ProcedureEndAngularOspFreq = new Guid(" {A3A05074-F5C5-4ECD-9157-43CCC8BD7671}");
       
        /// <summary>
        /// Procedure variable id for the Angula OSP Frequency Increment
        /// </summary>
        public static Guid ProcedureAngularOspFreqIncrement = new Guid(" {3D28A27A-47E6-4767-8045-F1C714E7E793}");

        /// <summary>
        /// Procedure variable id for the OSP Frequency
        /// </summary>
        public static Guid ProcedureOspFreq = new Guid(" {3BD0248B-1E29-45F7-87A7-B72E9DE7630D}");

        /// <summary>
        /// Procedure variable id for the End OSP Frequency
        /// </summary>
        public static Guid ProcedureEndOspFreq = new Guid(" {F2B753BB-3BD7-4680-8F31-CB971304038F}");
       
        /// <summary>
        /// Procedure variable id for the OSP Frequency Increment
        /// </summary>
        public static Guid ProcedureOspFreqIncrement = new Guid(" {4A6352A4-71BD-4183-BE19-764C8EDEAD43}");

        /// <summary>
        /// Procedure variable id for the discrete OSP Frequency
        /// </summary>
        public static Guid ProcedureDiscreteOspFreqs = new Guid(" {2F268A40-E2CA-4530-A003-AB74BC11130E}");

        /// <summary>
        /// Procedure variable id for the Discreate Angular OSP Frequency
        /// </summary>
        public static Guid ProcedureDiscreteAngularOspFreqs = new Guid(" {CA3F8E50-56F0-45B2-9C81-3D64C8E82A0B}");

        /// <summary>
        /// Procedure variable id for the Resultant Strain in Radians
        /// </summary>
        public static Guid ProcedureResultantStrain = new Guid(" 65F8F1AC-482C-467E-A51E-9366D8B24600");

        /// <summary>
        /// Procedure variable id for the Resultant Strain Percent
        /// </summary>
        public static Guid ProcedureResultantStrainPercent = new Guid(" B4D78A7C-F678-4261-A0E2-19AF94B1DA5E");

        /// <summary>
        /// Procedure variable id for the Resultant Displacement
        /// </summary>
        public static Guid ProcedureResultantDisplacement = new Guid(" E86A7610-7315-4643-9B67-0D37A6CCC435");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio
        /// </summary>
        public static Guid ProcedureOrthoStrainRatio = new Guid(" 71E963E8-670B-415F-B02A-CC7736E2FE3C");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Percent
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioPercent = new Guid(" F4DC4116-EFFC-4C58-891A-C44FE5F79860");

        /// <summary>
        /// Procedure variable id for the Orthogonal Shear Discrete Strain Ratio
        /// </summary>
        public static Guid ProcedureOrthoDiscreteStrainRatio = new Guid(" 418CE981-B5A5-4338-AC63-846A2A83F1C6");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Percent Final
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioPercentFinal = new Guid(" 16914EFB-12F6-42A2-B922-A66D1942F38A");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Percent Incr
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioPercentIncr = new Guid(" 6AF23EA7-846B-4E5C-933B-85F06C06266C");

        /// <summary>
        /// Procedure variable id for the Mode of the Shear/Normal motor in use by OSP test.  This will say either Normal or Shear.
        /// </summary>
        public static Guid ProcedureOSPShearMode = new Guid(" 85C98911-801A-42FD-9DFD-3EE27A3DC0AD");
        
        /// <summary>
        /// Procedure variable id for which of the three amplitudes to use, either small, med or large.  The Med and Large
        /// are assigned an actual strain value in ProcedureOrthoStrainRatio.
        /// </summary>
        public static Guid ProcedureOSPAmplMode = new Guid(" 74A50056-0239-422C-B2C0-5D4D559BD382");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Initial for OSP.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioInit = new Guid(" 9BF9F1A1-096B-4BF4-87E7-5A3B04793FA3");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Final for OSP.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioFinal = new Guid(" 65511A3A-9945-4617-97F1-EC79704ECFE0");

        /// <summary>
        /// Procedure variable id for the Orthogonal Strain Ratio Increment for OSP.
        /// </summary>
        public static Guid ProcedureOrthoStrainRatioIncr = new Guid(" F440B7FB-AAD5-49FD-BDD8-18A8869799D9");

        /// <summary>
        /// Procedure variable id for the weather the OSP test will have two strain motions in parrallel
        /// </summary>
        public static Guid ProcedureOSPStrainMode = new Guid(" 0E0ADADC-5206-4645-A71B-D5ACE9E6C5C1");

        /// <summary>
        /// This variable holds the phase difference when in parrallel mode
        /// </summary>
        public static Guid ProcedureOSPPhaseOffset = new Guid(" 496B3C75-E87D-44C8-99A4-315532276268");

        /// <summary>
        /// The OSP procedure has the ability to delay for a period of time at the start to allow for the sample to become in steady
        /// state
        /// </summary>
        public static Guid ProcedureOSPStdyDelay = new Guid(" 66B7404B-B205-4F24-95AB-741FDB4640C5");

        /// <summary>
        /// The initial oscillation amplitude in radians for the an Oscillatory Strain Percent Sweep Test
        /// </summary>
        public static Guid ProcedureOscStrainZero = new Guid(" 2B675CE3-D725-4C00-BF33-7364984380E5");

        /// <summary>
        /// The initial oscillation amplitude in percent for the an Oscillatory Strain Percent Sweep Test
        /// </summary>
        public static Guid ProcedureOscStrainZeroPercent = new Guid(" 1F207F9E-B8B8-4A0C-B334-53FF0489A080");

        /// <summary>
        /// The constant gap shear rate. This is the other shear and it is assumed not to change while a procedure is running.
        /// </summary>
        public static Guid ProcedureStdyOscRate = new Guid(" 1ADB2886-0DCC-472f-9F05-3DCF0CB18326");

        /// <summary>
        /// The initial oscillation amplitude in radians for the an Oscillatory Displacement Sweep Test
        /// </summary>
        public static Guid ProcedureDisplacementZero = new Guid(" 6B0E74F4-CC20-4CB8-993A-A7B51C1EFEA7");

        /// <summary>
        /// The initial oscillation amplitude in radians for the an Oscillatory Displacement Sweep Test
        /// </summary>
        public static Guid ProcedureEndDisplacementZero = new Guid(" 08333C1D-FA15-4878-B20A-017D69A38A79");

        /// <summary>
        /// Geometry property id for Linear Stress Constant Factor such that 
        /// the Linear Stress Constant utilizes the following scale factor: Constant = 1.0 / Factor.  
        /// </summary>
        public static Guid GeometryLinearStressConstantFactor = new Guid(" {48E8063A-D834-40AA-91FD-DF7ABB22C6DE}");

        /// <summary>
        /// Flag indicating whether or not the Linear StressConstant Factor is enabled.
        /// </summary>
        public static Guid ShowLinearStressConstantFactor = new Guid(" {5AC7F10D-4A82-4CEE-9D57-7F67008911D7}");

        /// <summary>
        /// Flag indicating whether or not the Linear StressConstant Factor is enabled.
        /// </summary>
        public static Guid EnableLinearStressConstantFactor = new Guid(" {B24C7064-1A16-4C95-8DEB-AE3AF5A0EEA7}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureOSPShearOscDisplacement = new Guid(" {3EE8D270-81C8-4222-9099-695CD75E69EF}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureEndOSPShearOscDisplacement = new Guid(" {1B1F2C34-BAAF-4A59-A232-8971D68E01B4}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureOSPShearOscDisplacementIncrement = new Guid(" {960A73D4-0A38-4CBB-82E3-589D6C78A75E}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction discrete Displacements
        /// </summary>
        public static Guid ProcedureDiscreteOSPShearOscDisplacements = new Guid(" {E56A7BEC-F2A0-45F2-8D99-2EE848A620B0}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureEndOSPShearOscStrain = new Guid(" {512697BA-F29E-49F1-951A-1BC8DBEBDFB8}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureOSPShearOscStrainIncrement = new Guid(" {DEF62969-5C64-4B1B-A71C-864A717D654C}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction discrete strains
        /// </summary>
        public static Guid ProcedureDiscreteOSPShearOscStrains = new Guid(" {4408F31E-6588-4ED9-881F-3A9BC2EBEFEA}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureEndOSPShearOscStrainPercent = new Guid(" {8501FE12-A5AD-44D6-8970-9B079293F788}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction should be normal or shear
        /// </summary>
        public static Guid ProcedureOSPShearOscStrainPercentIncrement = new Guid(" {F9C0D6B0-0650-4850-901A-9FE843D9CFBD}");

        /// <summary>
        /// Flag used to determine whether the mode when OSP motor direction discrete strainpercents
        /// </summary>
        public static Guid ProcedureDiscreteOSPShearOscStrainPercents = new Guid(" {885A67B3-8A23-4E01-85EA-E80DD3BC382E}");

        /// <summary>
        /// Fiber property id for the Flow Cell Powder Geometry Helix Angle.
        /// </summary>
        public static Guid FlowCellPowderGeometryHelixAngle = new Guid(" 656669BB-6066-4999-85C2-8496915D7C23");

        /// <summary>
        /// Flow Cell Powder Geometry Show Helix Angle.
        /// </summary>
        public static Guid PowderGeometryShowHelixAngle = new Guid(" D0FBB425-0F55-4539-A51F-6B659EB94E02");

        /// <summary>
        /// Automatic Trimmer first geometry (pre-test) trim procedure properties.
        /// </summary>
        public static Guid ProcedureAutoTrimGap1 = new Guid(" afc9a5bc-2d02-4e91-8e06-d689d9409b38");
        /// <summary>
        /// Gap mode for the first (pre-test) trim. Each id ending in 1 has a matching id ending in
        /// 2 for the second (post-test) trim, so a change to one usually needs the same change to
        /// its partner.
        /// </summary>
        public static Guid ProcedureAutoTrimGapMode1 = new Guid(" 3E1D66AE-BCBA-4AFD-9212-54F85A16D19E");
        /// <summary>
        /// Wait-for-relaxation flag for the first (pre-test) trim. It pairs with
        /// ProcedureAutoTrimWaitForRelaxation2.
        /// </summary>
        public static Guid ProcedureAutoTrimWaitForRelaxation1 = new Guid(" 8cd5dbe8-b5dc-4595-90b7-e3e76d6d6919");
        /// <summary>
        /// Relaxation time for the first (pre-test) trim. It pairs with
        /// ProcedureAutoTrimRelaxationTime2.
        /// </summary>
        public static Guid ProcedureAutoTrimRelaxationTime1 = new Guid(" 8deff6c4-10e0-4407-b6ce-0519f1e0e869");

        /// <summary>
        /// Automatic Trimmer second geometry (post-test) trim procedure properties.
        /// </summary>
        public static Guid ProcedureAutoTrimGap2 = new Guid(" 4f824a79-811d-4dbe-9383-dc9a113f1da2");
        /// <summary>
        /// Gap mode for the second (post-test) trim. It is the counterpart of
        /// ProcedureAutoTrimGapMode1.
        /// </summary>
        public static Guid ProcedureAutoTrimGapMode2 = new Guid(" E4782C72-564B-4E29-B5B1-5BE5CB4D4DB5");
        /// <summary>
        /// Wait-for-relaxation flag for the second (post-test) trim. It is the counterpart of
        /// ProcedureAutoTrimWaitForRelaxation1.
        /// </summary>
        public static Guid ProcedureAutoTrimWaitForRelaxation2 = new Guid(" 7d29f478-1da7-4f2d-ab1a-eaf4ab8ed1d8");
        /// <summary>
        /// Relaxation time for the second (post-test) trim. It is the counterpart of
        /// ProcedureAutoTrimRelaxationTime1.
        /// </summary>
        public static Guid ProcedureAutoTrimRelaxationTime2 = new Guid(" 7382684a-0bb7-4d7a-bdf5-b74e52e6f3f6");
        /// <summary>
        /// Automatic Trimmer second geometry (post-test/relaxation) trim procedure properties.
        /// </summary>
        public static Guid ProcedureAutoTrimRelaxationAxialForce2 = new Guid(" 2444c954-2a92-4cd4-bd64-26b012967a41");
        /// <summary>
        /// Relaxation mode for the second (post-test/relaxation) trim. Unlike the ids above, it has
        /// no first-trim counterpart; it shares its summary with
        /// ProcedureAutoTrimRelaxationAxialForce2.
        /// </summary>
        public static Guid ProcedureAutoTrimRelaxationMode2 = new Guid(" e0fe600a-f358-4ed8-95a8-2fa118f0497b");

        /// <summary>
        /// Automatic trimmer state property id.
        /// </summary>
        public static Guid AutoTrimmerOperatingState = new Guid(" f0ef23e9-5f89-4935-9670-fc4c1f217585");

        /// <summary>
        /// Automatic trimmer command state id. It sits beside AutoTrimmerOperatingState and is a
        /// separate key, so a value stored under one cannot be read under the other.
        /// </summary>
        public static Guid AutoTrimmerCommandState = new Guid(" dbabc137-5a20-4978-bcee-7a0f114dcc86");

        /// <summary>
        /// Automatic Trimmer move distance up after procedure property id.
        /// </summary>
        public static Guid ProcedureAutoTrimMoveUpAfterProcedure = new Guid(" 4F4B5777-1300-493F-9D52-086E9AB4BB9D");

        /// <summary>
        /// Automatic Trimmer enable motor lock after procedure property id.
        /// </summary>
        public static Guid ProcedureAutoTrimEnableMotorLock = new Guid(" 63859A9E-E889-46EA-9835-35A7E5CFD898");

        #region End of test params
        /// <summary>
        /// At the end of the test, the gap (or geometry separation) will be moved to the value in ProcedureEndOfTestTargetGap gap target.
        /// </summary>
        public static Guid ProcedureEndOfTestGoToGap = new Guid(" F57717D5-7BD6-48D8-9C36-B41D9B7B5A9D");
        /// <summary>
        /// At the end of the test, the gap (or geometry separation) will be moved to the value in ProcedureEndOfTestTargetGap.
        /// </summary>
        public static Guid ProcedureEndOfTestTargetGap = new Guid(" 0751CA81-E7A6-4267-B711-46272E8580F5");
        #endregion end of test params

        /// <summary>
        /// Rheo Impedance Parallel Plate Electrode Spacing <seealso cref="CalroVex.Device.Rheology.SRVariables.IMPRPPSpacing"/>
        /// </summary>
        public static Guid RheoImpedanceParallelPlateElectrodeSpacing = new Guid(" {BE97C723-B734-4A84-9FA8-45D1895E1B8E}");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the OWCh/FFT total length of signal (TLS)
        /// </summary>
        public static Guid ProcedureTotalLengthOfSignal = new Guid(" D0133306-E68C-42ED-BE00-E9FDC3FD6733");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the OWCh/FFT wait time -- ideally the maximum relaxation time in the material's
        /// relaxation spectrum.
        /// </summary>
        public static Guid ProcedureWaitingTime = new Guid(" CC6B7114-1DF2-46C2-867B-E45D9C56FDAA");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the OWCh/FFT tapering parameter.
        /// </summary>
        public static Guid ProcedureTaperingParameter = new Guid(" BA44B0FD-03CE-4E44-A08A-DE4866EBBFCF");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the OWCh/FFT playback interval.
        /// </summary>
        public static Guid ProcedurePlaybackInterval = new Guid(" 3F9B1570-360B-4A99-BA2C-3D9A619948FC");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the number of samples per second on the OWCh/FFT signal.
        /// </summary>
        public static Guid ProcedureOWChSamplesPerSecond = new Guid(" 4FD94F35-801C-45D4-9FDB-2E313208F89C");

        /// <summary>
        /// OWCh: Procedure variable id for the OWCh baseline step number.
        /// </summary>
        public static Guid ProcedureBaselineStep = new Guid(" 868BDF85-2B56-40A2-9F84-8002716E6C76");

        /// <summary>
        /// FFT: Procedure variable id for the FFT oversampling factor.
        /// </summary>
        public static Guid ProcedureOversamplingFactor = new Guid(" A1165677-E992-4DC1-A35F-D13FE91CB2D6");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the OWCh/FFT Override Settings.
        /// </summary>
        public static Guid ProcedureOWChOverrideSettings = new Guid(" 3E8942AC-0470-4D1E-A8FA-72F0D50062C0");

        /// <summary>
        /// OWCh/FFT: Procedure variable id for the flag combining high-frequency bins in an OWCh/FFT
        /// </summary>
        public static Guid ProcedureOWChFftCombineHighFreqBins = new Guid(" AA11BB22-CC33-4455-A667-8899AABBCC01");
    }
}
