using System;
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// For nodes that can use more than one heat flow sensor type.
    /// </summary>
    public interface IMercurySupportsHeatFlowType
    {
        /// <summary>
        /// used to notify when a different sensor has been selected
        /// this can cause changes in the system sub-state pages displayed
        /// </summary>
        event EventHandler<MercuryHeatFlowType> HeatFlowTypeChanged;

        /// <summary>
        /// Changing it raises HeatFlowTypeChanged.
        /// </summary>
        MercuryHeatFlowType HeatFlowType { get; set; }

    }
}
