/*
 * Combines the general geometry manager and command consumer contracts with smart swap state,
 * notifications when calibration starts and ends, sending of DHR geometry data, and geometry
 * selection.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArGeometryManager : IGeometryManager, ICmdConsumer
    {
        bool SupportsSmartSwap { get; }
        bool SmartSwapEnabled { get; set; }
        void OnCalibrationStarted(RheologyGeometry geometry);
        void OnCalibrationCompleted(RheologyGeometry geometry);
        /// <summary>
        /// The flags default to None, so callers may leave them out.
        /// </summary>
        ActualCommsError SendDhrGeometryData(CommsRequestFlags flags = CommsRequestFlags.None);
        void SelectGeometry(IGeometry geometry);
    }
}
