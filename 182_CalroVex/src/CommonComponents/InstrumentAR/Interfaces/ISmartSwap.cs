/*
 * Smart-swap enabled flag, set directly or toggled, plus read-only support, status and view flags.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface ISmartSwap
    {
        bool SmartSwapEnabled { get; set; }
        bool SupportsSmartSwap { get; }
        string Status { get; }
        bool CanViewGeometry { get; }

        void ToggleSmartSwapEnabled();
    }
}
