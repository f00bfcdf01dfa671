/*
 * Gas node contract for this instrument, adding flow rates, mass-flow state, test method, standby
 * humidity and two wear counters to the shared GDM contract. The action calls and counter resets
 * return bool, and GetStandbyHumidity returns nothing.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.InstrumentMercury;

namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes
{
    public interface IMercurySaGdm:IMercuryGDM
    {

        float TotalVolumetricFlowRate { get; set; }
        float BalanceFlowRate { get; set; }
        bool OnPulseMakeupPump();
        bool VenturiStateEnable { get; set; }
        MassFlowStatesEnum  MassFlowState { get;set;}
        TestMethodEnum TestMethod { get; set; }
        float StandbyHumidity { get; set; }
        bool OnSetGasType();
        bool OnStartMassFlowCalibration();
        uint MakeupWearCounter { get; set; }
        uint DryingWearCounter { get; set; }
        bool ResetMakeupCounter();
        bool ResetDryingCounter();
        void GetStandbyHumidity();
    }
    
    /// <summary>
    /// Backed by uint with explicit values, Disable 0 and Enable 1.
    /// </summary>
    public enum MakeupPumpEnableEnum : uint
    { 
        Disable = 0,
        Enable = 1
    }
    
}
