using Divelements.SandRibbon;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.DataManager;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep.Patterns;
using IProcTypes = CalroVex.CommonComponents.InstrumentAresG2.Geometries.AresG2IConstants.ProcedureSubtype;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    /// <summary>
    /// Kept apart so a panel showing only the measure option can implement it alone.
    /// </summary>
    public interface ITestSettingsMeasure
    {
        bool ShowMeasure { get; set; }
    }


    /// <summary>
    /// Visibility switches for the groups of a test-settings panel.
    /// </summary>
    public interface ITestSettings : ITestSettingsMeasure
    {
        bool ShowDataSamplingMode { get; set; }
        bool ShowStrain { get; set; }
        bool ShowStress { get; set; }
        bool ShowAutoRangeMode { get; set; }
        bool ShowEnableDirectStrain { get; set; }
    }
}
