/*
 * Adds an InitializeForm overload that also takes a master procedure. Implementers must provide
 * both this and the inherited two-argument form.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    internal interface ITestSettingsInitializeWithMaster : ITestSettingsInitialize
    {
        void InitializeForm(ScalarPool stepScalars, ILimitsPool limits, IProcedure masterProcedure);
    }
}
