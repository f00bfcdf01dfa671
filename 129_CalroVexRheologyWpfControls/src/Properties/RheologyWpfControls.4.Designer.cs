namespace CalroVex.RheologyWpfControls.Properties {
    public partial class RheologyWpfControls {
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Normalstrain_9 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Normalstrain_9", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Phaseoffset_8 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Phaseoffset_8", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Rotation_23 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Rotation_23", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Samplingcycles_14 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Samplingcycles_14", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Strain_40 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Strain_40", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Strainfactor_4 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Strainfactor_4", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_3 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_3", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_7 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_7", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Transient_27 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Transient_27", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Useadditionalharmonics_31 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Useadditionalharmonics_31", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPFreqSwp_Variablemagnitude_25 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPFreqSwp_Variablemagnitude_25", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_2DfixedNormalvaryShearstrain_6 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_2DfixedNormalvaryShearstrain_6", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_2DfixedRotationalshearvaryNormalstrain_8 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_2DfixedRotationalshearvaryNormalstrain_8", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_2DfixedShearvaryNormalstrain_7 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_2DfixedShearvaryNormalstrain_7", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_2DfixedStrainmagnitude_5 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_2DfixedStrainmagnitude_5", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_Closedloopstressmode_9 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_Closedloopstressmode_9", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_NormalStrain_4 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_NormalStrain_4", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_Shearstrainvalues_2 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_Shearstrainvalues_2", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPStrnSwp_Strainfactorvalues_1 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPStrnSwp_Strainfactorvalues_1", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPTempRamp_Isothermal_3 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPTempRamp_Isothermal_3", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPTempRamp_Ramp_4 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPTempRamp_Ramp_4", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPTempRamp_Singlepoint_2 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPTempRamp_Singlepoint_2", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPTempRamp_Step_5 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPTempRamp_Step_5", resourceCulture);
            }
        }
        
        public static string Ares_OrthogonalOscOSPTempRamp_Temperaturestep_1 {
            get {
                return ResourceManager.GetString("Ares_OrthogonalOscOSPTempRamp_Temperaturestep_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationAmplitude_Superimposesteadyshearrate_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationAmplitude_Superimposesteadyshearrate_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Cycles_3 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Cycles_3", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_cyclespt_7 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_cyclespt_7", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Datasamplingmode_5 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Datasamplingmode_5", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_FatigueTest_4 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_FatigueTest_4", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Measureevery_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Measureevery_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_secondspt_6 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_secondspt_6", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Totalcycles_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Totalcycles_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Totalpoints_8 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Totalpoints_8", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFatigue_Usecurrenttemperature_9 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFatigue_Usecurrenttemperature_9", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAFrequency_FrequencySweep_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAFrequency_FrequencySweep_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_Amplitude_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_Amplitude_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_Discrete_6 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_Discrete_6", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_Logarithmic_5 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_Logarithmic_5", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_NumberofSweeps_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_NumberofSweeps_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_StrainSweep_3 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_StrainSweep_3", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStrainSweep_SweepMode_4 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStrainSweep_SweepMode_4", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStressSweep_Force_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStressSweep_Force_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMAStressSweep_StressSweep_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMAStressSweep_StressSweep_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_atEndTemperature_6 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_atEndTemperature_6", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_atStartTemperature_5 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_atStartTemperature_5", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_Current_9 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_Current_9", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_Rampfrom_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_Rampfrom_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_RampRate_3 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_RampRate_3", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_Ramptofinaltemperature_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_Ramptofinaltemperature_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_Soaktimes_4 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_Soaktimes_4", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureRamp_TemperatureRamp_7 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureRamp_TemperatureRamp_7", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureSweep_Sweepfrom_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureSweep_Sweepfrom_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureSweep_TemperatureIncrement_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureSweep_TemperatureIncrement_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATemperatureSweep_TemperatureSweep_3 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATemperatureSweep_TemperatureSweep_3", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATempFreqRamp {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATempFreqRamp", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATempFreqSweep_TTSSweep_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATempFreqSweep_TTSSweep_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationDMATime_TimeSweep_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationDMATime_TimeSweep_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationFatigue_Terminatesteponmoduluschange_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationFatigue_Terminatesteponmoduluschange_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationFatigue_Terminatewhenmoduluschangeexceeds_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationFatigue_Terminatewhenmoduluschangeexceeds_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationFrequency_Displacement_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationFrequency_Displacement_1", resourceCulture);
            }
        }
        
        public static string Ares_OscillationFrequency_OscillatoryForce_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationFrequency_OscillatoryForce_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_100thHarmonic_6 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_100thHarmonic_6", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_10thHarmonic_2 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_10thHarmonic_2", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_128thHarmonic_7 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_128thHarmonic_7", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_16thHarmonic_3 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_16thHarmonic_3", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_256thHarmonic_8 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_256thHarmonic_8", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_32ndHarmonic_4 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_32ndHarmonic_4", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_64thHarmonic_5 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_64thHarmonic_5", resourceCulture);
            }
        }
        
        public static string Ares_OscillationMultiwave_PhaseOffset_1 {
            get {
                return ResourceManager.GetString("Ares_OscillationMultiwave_PhaseOffset_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_FinalTemperature_2 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_FinalTemperature_2", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Imagesperstep_3 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Imagesperstep_3", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave1_4 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave1_4", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave2_5 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave2_5", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave3_6 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave3_6", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave4_7 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave4_7", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave5 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave5", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_Wave6 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_Wave6", resourceCulture);
            }
        }
        
        public static string Ares_OtherArbitraryWave_WaveEquation_1 {
            get {
                return ResourceManager.GetString("Ares_OtherArbitraryWave_WaveEquation_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Constantforce_2 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Constantforce_2", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Constantlinearrate_4 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Constantlinearrate_4", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Constantstress_3 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Constantstress_3", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Henckystrainrate_5 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Henckystrainrate_5", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Maximumgapchange_6 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Maximumgapchange_6", resourceCulture);
            }
        }
        
        public static string Ares_OtherAxial_Motordirection_1 {
            get {
                return ResourceManager.GetString("Ares_OtherAxial_Motordirection_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Extensionrate_9 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Extensionrate_9", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Finalstrain_8 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Finalstrain_8", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Length_5 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Length_5", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Meltdensity_2 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Meltdensity_2", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Prestretch_10 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Prestretch_10", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Prestretchdetails_4 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Prestretchdetails_4", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Prestretchrate_3 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Prestretchrate_3", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Relaxationafterprestretch_7 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Relaxationafterprestretch_7", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Soliddensity_1 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Soliddensity_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherExtensional_Time_6 {
            get {
                return ResourceManager.GetString("Ares_OtherExtensional_Time_6", resourceCulture);
            }
        }
        
        public static string Ares_OtherTMAForce_Constantaxialforce_1 {
            get {
                return ResourceManager.GetString("Ares_OtherTMAForce_Constantaxialforce_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherTMAForce_Constantaxialstress_2 {
            get {
                return ResourceManager.GetString("Ares_OtherTMAForce_Constantaxialstress_2", resourceCulture);
            }
        }
        
        public static string Ares_OtherTMAForce_Constantnormalforce_1 {
            get {
                return ResourceManager.GetString("Ares_OtherTMAForce_Constantnormalforce_1", resourceCulture);
            }
        }
        
        public static string Ares_OtherTMAForce_Constantnormalstress_2 {
            get {
                return ResourceManager.GetString("Ares_OtherTMAForce_Constantnormalstress_2", resourceCulture);
            }
        }
        
        public static string Ares_OWCh_FftCombineHighFreqBins {
            get {
                return ResourceManager.GetString("Ares_OWCh_FftCombineHighFreqBins", resourceCulture);
            }
        }
        
        public static string Ares_OWCh_FrequencySweep_FFT {
            get {
                return ResourceManager.GetString("Ares_OWCh_FrequencySweep_FFT", resourceCulture);
            }
        }
        
        public static string Ares_OWCh_TaperingParameter {
            get {
                return ResourceManager.GetString("Ares_OWCh_TaperingParameter", resourceCulture);
            }
        }
        
        public static string Ares_OWCh_TotalLengthOfSignal {
            get {
                return ResourceManager.GetString("Ares_OWCh_TotalLengthOfSignal", resourceCulture);
            }
        }
        
        public static string Ares_OWCh_WaitingTime {
            get {
                return ResourceManager.GetString("Ares_OWCh_WaitingTime", resourceCulture);
            }
        }
        
        public static string Ares_Sample_AddToken_11 {
            get {
                return ResourceManager.GetString("Ares_Sample_AddToken_11", resourceCulture);
            }
        }
        
        public static string Ares_Sample_FileName_1 {
            get {
                return ResourceManager.GetString("Ares_Sample_FileName_1", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Fluiddensity_6 {
            get {
                return ResourceManager.GetString("Ares_Sample_Fluiddensity_6", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Mergesimilarsteps_9 {
            get {
                return ResourceManager.GetString("Ares_Sample_Mergesimilarsteps_9", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Name_2 {
            get {
                return ResourceManager.GetString("Ares_Sample_Name_2", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Notes_5 {
            get {
                return ResourceManager.GetString("Ares_Sample_Notes_5", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Operator_3 {
            get {
                return ResourceManager.GetString("Ares_Sample_Operator_3", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Poissonsratio_7 {
            get {
                return ResourceManager.GetString("Ares_Sample_Poissonsratio_7", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Project_4 {
            get {
                return ResourceManager.GetString("Ares_Sample_Project_4", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Resetrunnumberwhensaved_10 {
            get {
                return ResourceManager.GetString("Ares_Sample_Resetrunnumberwhensaved_10", resourceCulture);
            }
        }
        
        public static string Ares_Sample_Template_8 {
            get {
                return ResourceManager.GetString("Ares_Sample_Template_8", resourceCulture);
            }
        }
        
        public static string Ares_ScriptISESource_FileContents_1 {
            get {
                return ResourceManager.GetString("Ares_ScriptISESource_FileContents_1", resourceCulture);
            }
        }
        
        public static string Ares_ScriptISESource_Scriptfilepath_2 {
            get {
                return ResourceManager.GetString("Ares_ScriptISESource_Scriptfilepath_2", resourceCulture);
            }
        }
        
        public static string Ares_StepCreep_Periodswithintolerance_2 {
            get {
                return ResourceManager.GetString("Ares_StepCreep_Periodswithintolerance_2", resourceCulture);
            }
        }
        
        public static string Ares_StepCreep_Tolerance_1 {
            get {
                return ResourceManager.GetString("Ares_StepCreep_Tolerance_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_Creep_2 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_Creep_2", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_Creeptime_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_Creeptime_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_HenckyStrain_3 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_HenckyStrain_3", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_StrainRamp_4 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_StrainRamp_4", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_StressRamp_5 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_StressRamp_5", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreep_StressRelax_6 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreep_StressRelax_6", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreepRecov_CreepRecovery_2 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreepRecov_CreepRecovery_2", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreepRecov_Recoverytime_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreepRecov_Recoverytime_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMACreepTTS_CreepTTS_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMACreepTTS_CreepTTS_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAIsoStrain_IsoStrain_2 {
            get {
                return ResourceManager.GetString("Ares_StepDMAIsoStrain_IsoStrain_2", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAIsoStrain_Relaxationtime_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAIsoStrain_Relaxationtime_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAIsoStress_IsoStress_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAIsoStress_IsoStress_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStepStrain_StressRelaxation_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStepStrain_StressRelaxation_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStepStrainTTS_StressRelaxationTTS_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStepStrainTTS_StressRelaxationTTS_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_Displacementrate_2 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_Displacementrate_2", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_GoToMaxDisplacement_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_GoToMaxDisplacement_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_GoToMaxStrain_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_GoToMaxStrain_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_RamptofinalHenckystrain_4 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_RamptofinalHenckystrain_4", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_StartingDisplacement {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_StartingDisplacement", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_startingStrain {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_startingStrain", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStrainRamp_StrainRamp_5 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStrainRamp_StrainRamp_5", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStressRamp_RampTo_4 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStressRamp_RampTo_4", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStressRamp_StartingForce_1 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStressRamp_StartingForce_1", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStressRamp_StartingStress_2 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStressRamp_StartingStress_2", resourceCulture);
            }
        }
        
        public static string Ares_StepDMAStressRamp_StressRamp_3 {
            get {
                return ResourceManager.GetString("Ares_StepDMAStressRamp_StressRamp_3", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_Cyclebased_7 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_Cyclebased_7", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_Datacollection_1 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_Datacollection_1", resourceCulture);
            }
        }
    }
}
