/*
 * Holds the trigger that starts a scan: the channel watched, a level and a band, and an integer
 * direction code, all stored as given.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class TriggerScanSetup
{
    public TriggerScanSetup(int triggerChannel, double triggerLevel, double triggerBand, int triggerDirection)
    {
        TriggerChannel = triggerChannel;
        TriggerLevel = triggerLevel;
        TriggerBand = triggerBand;
        TriggerDirection = triggerDirection;
    }

    public int TriggerChannel { get; }
    public double TriggerLevel { get; }
    public double TriggerBand { get; }
    public int TriggerDirection { get; }
}
