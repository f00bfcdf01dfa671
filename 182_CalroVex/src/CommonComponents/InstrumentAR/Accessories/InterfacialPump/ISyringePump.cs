/*
 * Commands for a syringe pump, each returning an ActualCommsError. Readings come back through out
 * parameters: the flow rate, its minimum and maximum, and a status request that returns text,
 * InterfacialPumpFlags and the infused volume together. Flow direction is a settable property
 * rather than a command.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    using CalroVex.InstrumentARComms;

    public interface ISyringePump
    {
        bool StartCommandSent { get; }

        ActualCommsError Clear();
        ActualCommsError SetFlowRate(double rate);
        ActualCommsError GetFlowRate(out double rate);
        ActualCommsError GetFlowRateRange(out double rateMin, out double rateMax);
        ActualCommsError SetTime(double time);
        ActualCommsError SetDiameter(double diameter);
        ActualCommsError SetTargetVolume(double volume);
        ActualCommsError SetSyringeCount(int syringeCount);
        ActualCommsError RequestStatus(out string pumpStatus, out InterfacialPumpFlags pumpFlags, out double infusedVolume);

        PumpFlowDirection Direction { get; set; }

        ActualCommsError Start();
        ActualCommsError Stop();
    }
}
