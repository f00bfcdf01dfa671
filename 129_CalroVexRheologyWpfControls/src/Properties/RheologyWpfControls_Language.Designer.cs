namespace CalroVex.RheologyWpfControls.Properties {
    using System;
    
    
    public partial class RheologyWpfControls {
        
        /// <summary>
        ///   Looks up a localized string similar to Inherit setpoint.
        /// </summary>
        public static string AR_AROscillationFastRamp_Inheritsetpoint_3 {
            get {
                return ResourceManager.GetString("AR_AROscillationFastRamp_Inheritsetpoint_3", resourceCulture);
            }
        }
        
        public static string AR_AROscillationFastRamp_Isothermal_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationFastRamp_Isothermal_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ramp.
        /// </summary>
        public static string AR_AROscillationFastRamp_Ramp_2 {
            get {
                return ResourceManager.GetString("AR_AROscillationFastRamp_Ramp_2", resourceCulture);
            }
        }
        
        public static string AR_AROscillationFrequency_Strainrate_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationFrequency_Strainrate_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controlled variable.
        /// </summary>
        public static string AR_AROscillationManual_Controlledvariable_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationManual_Controlledvariable_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stress.
        /// </summary>
        public static string AR_AROscillationManual_Sress_2 {
            get {
                return ResourceManager.GetString("AR_AROscillationManual_Sress_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize number of points.
        /// </summary>
        public static string AR_AROscillationTemperatureRamp_Maximizenumberofpoints_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationTemperatureRamp_Maximizenumberofpoints_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string AR_AROscillationTemperatureRamp_None_4 {
            get {
                return ResourceManager.GetString("AR_AROscillationTemperatureRamp_None_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single point.
        /// </summary>
        public static string AR_AROscillationTemperatureRamp_Singlepoint_3 {
            get {
                return ResourceManager.GetString("AR_AROscillationTemperatureRamp_Singlepoint_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split data.
        /// </summary>
        public static string AR_AROscillationTemperatureRamp_Splitdata_2 {
            get {
                return ResourceManager.GetString("AR_AROscillationTemperatureRamp_Splitdata_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature step.
        /// </summary>
        public static string AR_AROscillationTemperatureSweep_Temperaturestep_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationTemperatureSweep_Temperaturestep_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discrete.
        /// </summary>
        public static string AR_AROscillationTime_Discrete_1 {
            get {
                return ResourceManager.GetString("AR_AROscillationTime_Discrete_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust time between points.
        /// </summary>
        public static string AR_AROtherAxial_Adjusttimebetweenpoints_7 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Adjusttimebetweenpoints_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angular velocity.
        /// </summary>
        public static string AR_AROtherAxial_AngularVelocity_4 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_AngularVelocity_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance.
        /// </summary>
        public static string AR_AROtherAxial_Distance_1 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Distance_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap speed.
        /// </summary>
        public static string AR_AROtherAxial_Gapspeed_3 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Gapspeed_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial time between samples.
        /// </summary>
        public static string AR_AROtherAxial_Initialtimebetweensamples_5 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Initialtimebetweensamples_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Motor direction.
        /// </summary>
        public static string AR_AROtherAxial_Motordirection_2 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Motordirection_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Num point before time change.
        /// </summary>
        public static string AR_AROtherAxial_Numberofpointsbeforetimechange_6 {
            get {
                return ResourceManager.GetString("AR_AROtherAxial_Numberofpointsbeforetimechange_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inherit.
        /// </summary>
        public static string AR_AROtherDETA_Inherit_5 {
            get {
                return ResourceManager.GetString("AR_AROtherDETA_Inherit_5", resourceCulture);
            }
        }
        
        public static string AR_AROtherDETA_ptss_2 {
            get {
                return ResourceManager.GetString("AR_AROtherDETA_ptss_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sampling rate.
        /// </summary>
        public static string AR_AROtherDETA_Samplingrate_1 {
            get {
                return ResourceManager.GetString("AR_AROtherDETA_Samplingrate_1", resourceCulture);
            }
        }
        
        public static string AR_AROtherDETA_Single_3 {
            get {
                return ResourceManager.GetString("AR_AROtherDETA_Single_3", resourceCulture);
            }
        }
        
        public static string AR_AROtherDETA_Step_4 {
            get {
                return ResourceManager.GetString("AR_AROtherDETA_Step_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delay time.
        /// </summary>
        public static string AR_AROtherEvent_Delaytime_1 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Delaytime_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event 1.
        /// </summary>
        public static string AR_AROtherEvent_Event1_10 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Event1_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event 2.
        /// </summary>
        public static string AR_AROtherEvent_Event2_11 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Event2_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event duration.
        /// </summary>
        public static string AR_AROtherEvent_Eventduration_3 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Eventduration_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event enabled.
        /// </summary>
        public static string AR_AROtherEvent_Eventenabled_14 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Eventenabled_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event timer start.
        /// </summary>
        public static string AR_AROtherEvent_Eventtimerstart_7 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Eventtimerstart_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Immediate.
        /// </summary>
        public static string AR_AROtherEvent_Immediate_12 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Immediate_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Irradiation.
        /// </summary>
        public static string AR_AROtherEvent_Irradiation_5 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Irradiation_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power level.
        /// </summary>
        public static string AR_AROtherEvent_Powerlevel_4 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Powerlevel_4", resourceCulture);
            }
        }
        
        public static string AR_AROtherEvent_Synchronizetonextsetcommand_13 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Synchronizetonextsetcommand_13", resourceCulture);
            }
        }
        
        public static string AR_AROtherEvent_Timing_8 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Timing_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string AR_AROtherEvent_Unit_2 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Unit_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UV system.
        /// </summary>
        public static string AR_AROtherEvent_UVSystem_9 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_UVSystem_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Which event in the instrument.
        /// </summary>
        public static string AR_AROtherEvent_Whicheventintheinstrument_6 {
            get {
                return ResourceManager.GetString("AR_AROtherEvent_Whicheventintheinstrument_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension rate.
        /// </summary>
        public static string AR_AROtherExtensional_Extensionrate_9 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Extensionrate_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension velocity.
        /// </summary>
        public static string AR_AROtherExtensional_Extensionvelocity_10 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Extensionvelocity_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final strain.
        /// </summary>
        public static string AR_AROtherExtensional_Finalstrain_8 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Finalstrain_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string AR_AROtherExtensional_Length_5 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Length_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Melt density.
        /// </summary>
        public static string AR_AROtherExtensional_Meltdensity_2 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Meltdensity_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post stretch relaxation.
        /// </summary>
        public static string AR_AROtherExtensional_Poststretchrelaxation_14 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Poststretchrelaxation_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre stretch.
        /// </summary>
        public static string AR_AROtherExtensional_Prestretch_13 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Prestretch_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre stretch details.
        /// </summary>
        public static string AR_AROtherExtensional_Prestretchdetails_4 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Prestretchdetails_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre stretch rate.
        /// </summary>
        public static string AR_AROtherExtensional_Prestretchrate_3 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Prestretchrate_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relaxation after pre stretch.
        /// </summary>
        public static string AR_AROtherExtensional_Relaxationafterprestretch_7 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Relaxationafterprestretch_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relaxation after test.
        /// </summary>
        public static string AR_AROtherExtensional_Relaxationaftertest_12 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Relaxationaftertest_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sampling.
        /// </summary>
        public static string AR_AROtherExtensional_Sampling_11 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Sampling_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid density.
        /// </summary>
        public static string AR_AROtherExtensional_Soliddensity_1 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Soliddensity_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string AR_AROtherExtensional_Time_6 {
            get {
                return ResourceManager.GetString("AR_AROtherExtensional_Time_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consecutive within tolerance.
        /// </summary>
        public static string AR_ARStepCreep_Consecutivewithintolerance_3 {
            get {
                return ResourceManager.GetString("AR_ARStepCreep_Consecutivewithintolerance_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creep braking.
        /// </summary>
        public static string AR_ARStepCreep_Creepbraking_5 {
            get {
                return ResourceManager.GetString("AR_ARStepCreep_Creepbraking_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not shown.
        /// </summary>
        public static string AR_ARStepCreep_Notshown_4 {
            get {
                return ResourceManager.GetString("AR_ARStepCreep_Notshown_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over time period.
        /// </summary>
        public static string AR_ARStepCreep_Overtimeperiod_2 {
            get {
                return ResourceManager.GetString("AR_ARStepCreep_Overtimeperiod_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance.
        /// </summary>
        public static string AR_ARStepCreep_Tolerance_1 {
            get {
                return ResourceManager.GetString("AR_ARStepCreep_Tolerance_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creep time.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Creeptime_3 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Creeptime_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Every n repeats.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Everynrepeats_2 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Everynrepeats_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiply value by.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Multiplyvalueby_1 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Multiplyvalueby_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of repeats.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Numberofrepeats_5 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Numberofrepeats_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recovery time.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Recoverytime_4 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Recoverytime_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value multiplication.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Valuemultiplication_6 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Valuemultiplication_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero displacement at the start of the first repeat.
        /// </summary>
        public static string AR_ARStepRepeatedCreep_Zerodisplacementatthestartofthefirstrepeat_7 {
            get {
                return ResourceManager.GetString("AR_ARStepRepeatedCreep_Zerodisplacementatthestartofthefirstrepeat_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strain rise time.
        /// </summary>
        public static string AR_ARStepStressRelaxation_Strainrisetime_1 {
            get {
                return ResourceManager.GetString("AR_ARStepStressRelaxation_Strainrisetime_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string AR_Custom {
            get {
                return ResourceManager.GetString("AR_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame size.
        /// </summary>
        public static string AR_DhrGeometry3PointBending_Framesize_1 {
            get {
                return ResourceManager.GetString("AR_DhrGeometry3PointBending_Framesize_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp.
        /// </summary>
        public static string AR_DhrGeometryClampedBending_Clamp_1 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryClampedBending_Clamp_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual cantilever.
        /// </summary>
        public static string AR_DhrGeometryClampedBending_Dualcantilever_3 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryClampedBending_Dualcantilever_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single cantilever.
        /// </summary>
        public static string AR_DhrGeometryClampedBending_Singlecantilever_2 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryClampedBending_Singlecantilever_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylindrical.
        /// </summary>
        public static string AR_DhrGeometryCompressionFixture_Cylindrical_2 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryCompressionFixture_Cylindrical_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangular.
        /// </summary>
        public static string AR_DhrGeometryCompressionFixture_Rectangular_1 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryCompressionFixture_Rectangular_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strain constant linear.
        /// </summary>
        public static string AR_DhrGeometryLinearManual_Strainconstantlinear_2 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryLinearManual_Strainconstantlinear_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stress constant linear.
        /// </summary>
        public static string AR_DhrGeometryLinearManual_Stressconstantlinear_1 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryLinearManual_Stressconstantlinear_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual.
        /// </summary>
        public static string AR_DhrGeometryMixedClampBending_Dual_1 {
            get {
                return ResourceManager.GetString("AR_DhrGeometryMixedClampBending_Dual_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner diameter.
        /// </summary>
        public static string Ar_GeometryAnnularRingAndPlate_Innerdiameter_1 {
            get {
                return ResourceManager.GetString("Ar_GeometryAnnularRingAndPlate_Innerdiameter_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outer diameter.
        /// </summary>
        public static string Ar_GeometryAnnularRingAndPlate_Outerdiameter_2 {
            get {
                return ResourceManager.GetString("Ar_GeometryAnnularRingAndPlate_Outerdiameter_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear.
        /// </summary>
        public static string AR_Powder1stPreshear {
            get {
                return ResourceManager.GetString("AR_Powder1stPreshear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Duration.
        /// </summary>
        public static string AR_Powder1stPreshearDuration {
            get {
                return ResourceManager.GetString("AR_Powder1stPreshearDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Normal Stress.
        /// </summary>
        public static string AR_Powder1stPreshearNormalStress {
            get {
                return ResourceManager.GetString("AR_Powder1stPreshearNormalStress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Velocity.
        /// </summary>
        public static string AR_Powder1stPreshearVelocity {
            get {
                return ResourceManager.GetString("AR_Powder1stPreshearVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angular Speed.
        /// </summary>
        public static string AR_PowderAngularSpeed {
            get {
                return ResourceManager.GetString("AR_PowderAngularSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration (s).
        /// </summary>
        public static string AR_PowderDurationHeaderTemplate {
            get {
                return ResourceManager.GetString("AR_PowderDurationHeaderTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axial Speed.
        /// </summary>
        public static string AR_PowderFlowabilityAxialSpeed {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityAxialSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axial Speed Down.
        /// </summary>
        public static string AR_PowderFlowabilityAxialSpeedDown {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityAxialSpeedDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axial Speed Up.
        /// </summary>
        public static string AR_PowderFlowabilityAxialSpeedUp {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityAxialSpeedUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conditioning Parameters.
        /// </summary>
        public static string AR_PowderFlowabilityConditioningParamsHeader {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityConditioningParamsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confined Parameters.
        /// </summary>
        public static string AR_PowderFlowabilityConfinedParamsHeader {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityConfinedParamsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Collection On During Conditioning.
        /// </summary>
        public static string AR_PowderFlowabilityDataCollectionOnDuringConditioning {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityDataCollectionOnDuringConditioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Position.
        /// </summary>
        public static string AR_PowderFlowabilityEndPosition {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityEndPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hilex Angle.
        /// </summary>
        public static string AR_PowderFlowabilityHilexAngle {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityHilexAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hilex Angle Down.
        /// </summary>
        public static string AR_PowderFlowabilityHilexAngleDown {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityHilexAngleDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hilex Angle Up.
        /// </summary>
        public static string AR_PowderFlowabilityHilexAngleUp {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityHilexAngleUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Position.
        /// </summary>
        public static string AR_PowderFlowabilityStartPosition {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityStartPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Range Parameters.
        /// </summary>
        public static string AR_PowderFlowabilityTestRangeHeader {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityTestRangeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip Speed.
        /// </summary>
        public static string AR_PowderFlowabilityTipSpeed {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityTipSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip Speed Down.
        /// </summary>
        public static string AR_PowderFlowabilityTipSpeedDown {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityTipSpeedDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip Speed Up.
        /// </summary>
        public static string AR_PowderFlowabilityTipSpeedUp {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityTipSpeedUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unconfined Parameters.
        /// </summary>
        public static string AR_PowderFlowabilityUnconfinedParamsHeader {
            get {
                return ResourceManager.GetString("AR_PowderFlowabilityUnconfinedParamsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal Stress (Pa).
        /// </summary>
        public static string AR_PowderNormalStressHeaderTemplate {
            get {
                return ResourceManager.GetString("AR_PowderNormalStressHeaderTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peak Detection.
        /// </summary>
        public static string AR_PowderPeakDetection {
            get {
                return ResourceManager.GetString("AR_PowderPeakDetection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear.
        /// </summary>
        public static string AR_PowderPreshear {
            get {
                return ResourceManager.GetString("AR_PowderPreshear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Duration.
        /// </summary>
        public static string AR_PowderPreshearDuration {
            get {
                return ResourceManager.GetString("AR_PowderPreshearDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Normal Stress.
        /// </summary>
        public static string AR_PowderPreshearNormalStress {
            get {
                return ResourceManager.GetString("AR_PowderPreshearNormalStress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-shear Velocity.
        /// </summary>
        public static string AR_PowderPreshearVelocity {
            get {
                return ResourceManager.GetString("AR_PowderPreshearVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repeated Initial Pre-shear.
        /// </summary>
        public static string AR_PowderRepeatInitialPreshear {
            get {
                return ResourceManager.GetString("AR_PowderRepeatInitialPreshear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear.
        /// </summary>
        public static string AR_PowderShear {
            get {
                return ResourceManager.GetString("AR_PowderShear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Consolidating Stress.
        /// </summary>
        public static string AR_PowderShearConsolidatingStressLabel {
            get {
                return ResourceManager.GetString("AR_PowderShearConsolidatingStressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Duration.
        /// </summary>
        public static string AR_PowderShearDuration {
            get {
                return ResourceManager.GetString("AR_PowderShearDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Max Step Duration.
        /// </summary>
        public static string AR_PowderShearMaxStepDuration {
            get {
                return ResourceManager.GetString("AR_PowderShearMaxStepDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Normal Stress.
        /// </summary>
        public static string AR_PowderShearNormalStress {
            get {
                return ResourceManager.GetString("AR_PowderShearNormalStress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Test Mode.
        /// </summary>
        public static string AR_PowderShearTestMode {
            get {
                return ResourceManager.GetString("AR_PowderShearTestMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuning.
        /// </summary>
        public static string AR_PowderShearTuning {
            get {
                return ResourceManager.GetString("AR_PowderShearTuning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1st Preshear.
        /// </summary>
        public static string AR_PowderShearTuning1stPreshear {
            get {
                return ResourceManager.GetString("AR_PowderShearTuning1stPreshear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Velocity.
        /// </summary>
        public static string AR_PowderShearVelocity {
            get {
                return ResourceManager.GetString("AR_PowderShearVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Steady State Detection.
        /// </summary>
        public static string AR_PowderSteadyStateDetection {
            get {
                return ResourceManager.GetString("AR_PowderSteadyStateDetection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Velocity (um/s).
        /// </summary>
        public static string AR_PowderVelocityHeaderTemplate {
            get {
                return ResourceManager.GetString("AR_PowderVelocityHeaderTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero speed after preshear.
        /// </summary>
        public static string AR_ZeroSpeedAfterPreshear_1 {
            get {
                return ResourceManager.GetString("AR_ZeroSpeedAfterPreshear_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero velocity threshold.
        /// </summary>
        public static string AR_ZeroVelocityThreshold_1 {
            get {
                return ResourceManager.GetString("AR_ZeroVelocityThreshold_1", resourceCulture);
            }
        }
        
        public static string Ares_AcquisitionMode {
            get {
                return ResourceManager.GetString("Ares_AcquisitionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constants.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Constants_7 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Constants_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame size.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Framesize_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Framesize_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Length_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Length_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3 point bending loading gap.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Loadinggap_6 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Loadinggap_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Notes_8 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Notes_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Thickness_5 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Thickness_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Unit_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Unit_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string Ares_AresG2Geometry3PointBending_Width_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2Geometry3PointBending_Width_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp.
        /// </summary>
        public static string Ares_AresG2GeometryClampedBending_Clamp_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryClampedBending_Clamp_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual cantilever.
        /// </summary>
        public static string Ares_AresG2GeometryClampedBending_Dualcantilever_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryClampedBending_Dualcantilever_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single cantilever.
        /// </summary>
        public static string Ares_AresG2GeometryClampedBending_Singlecantilever_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryClampedBending_Singlecantilever_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinderical.
        /// </summary>
        public static string Ares_AresG2GeometryCompressionFixture_Cylindrical_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCompressionFixture_Cylindrical_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diameter.
        /// </summary>
        public static string Ares_AresG2GeometryCompressionFixture_Diameter_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCompressionFixture_Diameter_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap.
        /// </summary>
        public static string Ares_AresG2GeometryCompressionFixture_Gap_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCompressionFixture_Gap_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangular.
        /// </summary>
        public static string Ares_AresG2GeometryCompressionFixture_Rectangular_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCompressionFixture_Rectangular_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material.
        /// </summary>
        public static string Ares_AresG2GeometryConeAndPlate_Material_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryConeAndPlate_Material_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial number.
        /// </summary>
        public static string Ares_AresG2GeometryConeAndPlate_Serialnumber_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryConeAndPlate_Serialnumber_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryConeAndPlate_und_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryConeAndPlate_und_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bob material.
        /// </summary>
        public static string Ares_AresG2GeometryCouette_Bobmaterial_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCouette_Bobmaterial_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIN.
        /// </summary>
        public static string Ares_AresG2GeometryCouette_DIN_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCouette_DIN_3", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryCouette_Minimumsamplevolumeis_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCouette_Minimumsamplevolumeis_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recessed (standard).
        /// </summary>
        public static string Ares_AresG2GeometryCouette_RecessedStandard_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCouette_RecessedStandard_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vane.
        /// </summary>
        public static string Ares_AresG2GeometryCouette_Vane_5 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryCouette_Vane_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Immersed height.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Immersedheight_6 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Immersedheight_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner cylinder height.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Innercylinderheight_5 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Innercylinderheight_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside bob diameter.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Insidebobdiameter_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Insidebobdiameter_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside cup diameter.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Insidecupdiameter_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Insidecupdiameter_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating gap.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Operatinggap_7 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Operatinggap_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside bob diameter.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Outsidebobdiameter_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Outsidebobdiameter_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside cup diameter.
        /// </summary>
        public static string Ares_AresG2GeometryDoubleConcentricCylinders_Outsidecupdiameter_4 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryDoubleConcentricCylinders_Outsidecupdiameter_4", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryExtensionalFixture_Drumdiameter_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryExtensionalFixture_Drumdiameter_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EVF.
        /// </summary>
        public static string Ares_AresG2GeometryExtensionalFixture_EVF_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryExtensionalFixture_EVF_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SER2.
        /// </summary>
        public static string Ares_AresG2GeometryExtensionalFixture_SER2_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryExtensionalFixture_SER2_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 point.
        /// </summary>
        public static string Ares_AresG2GeometryFreeBending_1point_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryFreeBending_1point_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 point.
        /// </summary>
        public static string Ares_AresG2GeometryFreeBending_2point_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryFreeBending_2point_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3 point.
        /// </summary>
        public static string Ares_AresG2GeometryFreeBending_3point_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryFreeBending_3point_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DWR.
        /// </summary>
        public static string Ares_AresG2GeometryInterfacial_DWR_3 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryInterfacial_DWR_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner ring diameter.
        /// </summary>
        public static string Ares_AresG2GeometryInterfacial_Insideringdiameter_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryInterfacial_Insideringdiameter_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outer ring diameter.
        /// </summary>
        public static string Ares_AresG2GeometryInterfacial_Outsideringdiameter_2 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryInterfacial_Outsideringdiameter_2", resourceCulture);
            }
        }
        
        public static string Ares_AresG2GeometryLinear3PtBending_Backoffdistance_1 {
            get {
                return ResourceManager.GetString("Ares_AresG2GeometryLinear3PtBending_Backoffdistance_1", resourceCulture);
            }
        }
    }
}
