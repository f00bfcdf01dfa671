/*
 * Declares how a test settings form is set up from a scalar pool and limits, plus enable and
 * running-test flags.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    internal interface ITestSettingsInitialize
    {
        void InitializeForm(ScalarPool scalarPool, ILimitsPool limits);
        bool DoEnable { get; set; }
        bool IsRunningTest { get; set; }
    }
}
