/*
 * Declares flags that show or hide groups of test settings. The measure flag sits in its own base
 * interface, so code can depend on it alone.
 */
using Divelements.SandRibbon;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    public interface ITestSettingsMeasure
    {
        bool ShowMeasure { get; set; }
    }


    /// <summary>
    /// Anything taking an ITestSettings also has ShowMeasure, inherited from ITestSettingsMeasure.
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
