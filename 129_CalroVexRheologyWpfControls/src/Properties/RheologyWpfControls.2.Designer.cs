namespace CalroVex.RheologyWpfControls.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class RheologyWpfControls {
        
        public static string Ares_AresG2GeometryLinearManual_Strainconstantlinear_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryLinearManual_Strainconstantlinear_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryLinearManual_Stressconstantlinear_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryLinearManual_Stressconstantlinear_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryManual_Normalstressconstant_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryManual_Normalstressconstant_3", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryManual_Strainconstant_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryManual_Strainconstant_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryManual_Stressconstant_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryManual_Stressconstant_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryMixedClampBending_Dual_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryMixedClampBending_Dual_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryMixedClampBending_Single_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryMixedClampBending_Single_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryShearSandwich_05mm_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryShearSandwich_05mm_4", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryShearSandwich_1mm_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryShearSandwich_1mm_3", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryShearSandwich_2mm_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryShearSandwich_2mm_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryShearSandwich_Other_5 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryShearSandwich_Other_5", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryShearSandwich_Spacer_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryShearSandwich_Spacer_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometrySolidSample_Cylinder_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometrySolidSample_Cylinder_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometrySolidSample_Rectangle_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometrySolidSample_Rectangle_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_3BallsonPlate_12 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_3BallsonPlate_12", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_4Balls_13 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_4Balls_13", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Balldiameter_6 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Balldiameter_6", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Ballon3Plates_11 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Ballon3Plates_11", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Cupconeangle_5 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Cupconeangle_5", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Distancefromcenter_8 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Distancefromcenter_8", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_FixtureType_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_FixtureType_3", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_ForceConstants_14 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_ForceConstants_14", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Fullring_15 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Fullring_15", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Halfring_16 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Halfring_16", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Innerdiameter_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Innerdiameter_1", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Lubricantviscosity_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Lubricantviscosity_4", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Numberofcontactpoints_9 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Numberofcontactpoints_9", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Numberofsurfaceplates_7 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Numberofsurfaceplates_7", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_Outerdiameter_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_Outerdiameter_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryTribology_RingonPlate_10 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryTribology_RingonPlate_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_1000rads_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_1000rads_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_200rads_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_200rads_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_3142rads_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_3142rads_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Changefilterconstants_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Changefilterconstants_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Default_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Default_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Hardwarefilterselection_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Hardwarefilterselection_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Mergesimiliarstepsintosinglezone_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Mergesimiliarstepsintosinglezone_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_NormalForcefilter_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_NormalForcefilter_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_pts_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_pts_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Strainfilter_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Strainfilter_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Torquefilter_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Torquefilter_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningAdvanced_Velocityfilter_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningAdvanced_Velocityfilter_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Dataacquisition_19 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Dataacquisition_19", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_EnvironmentalControl_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_EnvironmentalControl_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Gainterm_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Gainterm_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Inheritsetpoint_14 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Inheritsetpoint_14", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Integralterm_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Integralterm_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_LoadFile_20 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_LoadFile_20", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_LoadPrecomputed_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_LoadPrecomputed_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_MotorPIDset_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_MotorPIDset_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_RunandCalculate_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_RunandCalculate_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_SaveFile_21 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_SaveFile_21", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Saveimage_18 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Saveimage_18", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_SavestresscontrolPIDfile_16 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_SavestresscontrolPIDfile_16", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Savewaveform_17 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Savewaveform_17", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Soaktime_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Soaktime_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Strain_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Strain_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Strain_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Strain_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Strainrate_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Strainrate_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_StresscontrolPIDfilepath_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_StresscontrolPIDfilepath_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Temperature_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Temperature_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_TestParameters_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_TestParameters_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningCreepPreTest_Waitfortemperature_15 {
            get {
                return ResourceManager.GetString("Ares_ConditioningCreepPreTest_Waitfortemperature_15", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Averagingtime_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Averagingtime_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_DielectricAnalysis_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_DielectricAnalysis_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_DielectricFrequency_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_DielectricFrequency_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_DielectricMeasurement_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_DielectricMeasurement_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Disabled_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Disabled_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Enabled_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Enabled_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_EquivalentCircuit_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_EquivalentCircuit_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Fast_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Fast_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Medium_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Medium_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Parallel_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Parallel_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Series_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Series_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Slow_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Slow_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Slower {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Slower", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDielectric_Voltage_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDielectric_Voltage_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningDIO_PlaceholderforDigitalIOformthisisintentionallyBlank_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningDIO_PlaceholderforDigitalIOformthisisintentionallyBlank_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Active_14 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Active_14", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Axialforce_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Axialforce_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_AxialForceAdjustment_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_AxialForceAdjustment_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Compression_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Compression_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_FCOGasSource_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_FCOGasSource_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_MaintainLN2fill_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_MaintainLN2fill_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Mode_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Mode_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Motorlock_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Motorlock_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_NormalTransducerMode_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_NormalTransducerMode_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Override_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Override_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_TemperatureControl_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_TemperatureControl_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_Tension_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_Tension_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_TransducerMotor_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_TransducerMotor_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningEndOfTest_TransducerRange_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningEndOfTest_TransducerRange_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_ACMode_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_ACMode_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_AppliedACVoltage_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_AppliedACVoltage_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_AppliedDCVoltage_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_AppliedDCVoltage_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Commandzerovolts_21 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Commandzerovolts_21", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Delaybeforevoltageapplied_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Delaybeforevoltageapplied_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Disableamplifier_20 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Disableamplifier_20", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Doubleramp_24 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Doubleramp_24", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Electrorheology_17 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Electrorheology_17", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_ElectrorheologyFrequency_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_ElectrorheologyFrequency_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_ElectrorheologyMeasurement_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_ElectrorheologyMeasurement_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_FinalVoltage_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_FinalVoltage_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_InitialVoltage_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_InitialVoltage_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Measurementtype_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Measurementtype_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_RampHold_23 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_RampHold_23", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Singleramp_22 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Singleramp_22", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Totaltime_15 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Totaltime_15", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Undefined_16 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Undefined_16", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Voltageappliedtime_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Voltageappliedtime_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Voltageholdtime_14 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Voltageholdtime_14", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_VoltageRamp_19 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_VoltageRamp_19", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Voltageramptime_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Voltageramptime_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_VoltageStep_18 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_VoltageStep_18", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Wavetype_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Wavetype_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningHighVoltage_Zerovoltagemode_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningHighVoltage_Zerovoltagemode_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Advanced_17 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Advanced_17", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Angularvelocity_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Angularvelocity_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Closuredistance_3 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Closuredistance_3", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Closureprofile_11 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Closureprofile_11", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Datacollectionon_15 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Datacollectionon_15", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Displaypromptselection_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Displaypromptselection_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Numberofpoints_9 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Numberofpoints_9", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Pauseforuserinteractionwhencompleted_14 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Pauseforuserinteractionwhencompleted_14", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_ptss_6 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_ptss_6", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Samplinginterval_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Samplinginterval_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Samplingrate_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Samplingrate_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Saveimageevery_12 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Saveimageevery_12", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Setgap_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Setgap_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_spts_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_spts_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_StageControl_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_StageControl_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Steptermination_18 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Steptermination_18", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Superimposemotorrotation_16 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Superimposemotorrotation_16", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningLoading_Targetgaptype_1 {
            get {
                return ResourceManager.GetString("Ares_ConditioningLoading_Targetgaptype_1", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Adjustmenttimeout_10 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Adjustmenttimeout_10", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Autostrainadjustment_19 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Autostrainadjustment_19", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Axialforceadjustment_18 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Axialforceadjustment_18", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_AxialForceDynamicForce_4 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_AxialForceDynamicForce_4", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Compensateformodulus_26 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Compensateformodulus_26", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Compensateforstiffnesschanges_25 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Compensateforstiffnesschanges_25", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Compensationscalingfactor_2 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Compensationscalingfactor_2", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Datasampling_22 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Datasampling_22", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Forcecontrol_23 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Forcecontrol_23", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Inherit_27 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Inherit_27", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Maxgapchangedown_8 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Maxgapchangedown_8", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Maxgapchangeup_7 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Maxgapchangeup_7", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Maximumforce_17 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Maximumforce_17", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Maximumstrain_13 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Maximumstrain_13", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Maximumtorque_15 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Maximumtorque_15", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Minimumaxialforce_5 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Minimumaxialforce_5", resourceCulture);
            }
        }
        
        public static string Ares_ConditioningOptions_Minimumforce_16 {
            get {
                return ResourceManager.GetString("Ares_ConditioningOptions_Minimumforce_16", resourceCulture);
            }
        }
    }
}
