namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Ramp kind stored in a results zone of a TMA / TMA-RH test so the plot can be chosen from the
    /// zone. Unknown is 0; the time ramp must be non-zero so the zone label is not shown as
    /// "ramp end and/or abort mode". Values are our own, numbered in order.
    /// </summary>
    public enum ResultsRampType
    {
        RF_RampType_Unknown = 0,
        RF_RampType_Time_TMA,
        RF_RampType_Expansion_TMA,
        RF_RampType_Penetration_TMA,
        RF_RampType_ConstantForce_TMA,
        RF_RampType_StressRelaxation_TMA,
        RF_RampType_Tensile_TMA,
        RF_RampType_ModulatedExpansion_TMA,
        RF_RampType_ModulatedPenetration_TMA,
        RF_RampType_DynamicForce_TMA,
        RF_RampType_DynamicStrain_TMA,
        RF_RampType_SorptionSlowTmaRH,
        RF_RampType_SorptionFastTmaRH,
        RF_RampType_QuasiStaticThermomechanicalAnalysis_TMA,
        RF_RampType_Creep_TMA,
        RF_RampType_MultiStrain_TMA,
        RF_RampType_MultiFrequencyStrain_TMA,
        RF_RampType_StressStrain_TMA,
    }
}
