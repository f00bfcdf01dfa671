/*
 * Extends IInstrumentGeometry with rheometer geometry queries: the current and selected
 * RheologyGeometry, smart-swap support and status, support checks for a geometry or a geometry
 * type, and a settable rotational-mapping prompt flag.
 */
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArInstrumentGeometry : IInstrumentGeometry
    {
        bool SupportsGeometrySmartSwap { get; }
        bool SupportsProgramGeometrySmartSwap { get; }
        RheologyGeometry CurrentGeometry { get; }
        RheologyGeometry SelectedGeometry { get; }
        string SmartSwapStatus { get; }

        void ViewCurrentGeometry(string sectionToOpen);

        bool IsGeometrySupported(IGeometry geometry);
        bool IsGeometryTypeSupported(GeometryType type, bool checkTemperatureSystem);

        bool DoPromptRotationalMapping { get; set; }

        bool IsLinearGeometry { get; }
    }
}
