using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A pan that can be chosen for taring.
    /// </summary>
    public interface ITareablePan : IThermalPan
    {
        bool SelectedForTare { get; set; }
        double Tare { get; set; }
        MercuryTareState TareState { get; set; }
    }
}
