/*
 * Contract for an experiment tab in a dialog tree. It builds a panel together with its form
 * helper, enables the panel (optionally with child nodes), and validates the tab, returning a
 * message and an error code.
 */
using System.Windows.Controls;

using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace Trios.DocTabs
{
    #region Internal

    internal interface IExperimentTab
    {
        Panel GetPanelAndHelper(CDialogNode parentNode, out WPFScalarFormControlHelper helper);

        ExperimentTabEnableHelper TabHelper { get;}

        void EnablePanel(bool enable, CDialogNode parentNode, bool includeChildren);

        bool ValidateTab(bool doInformUser, out string message, out ushort errorCode);

        /// <summary>
        /// Reports through isStepModified whether the step changed, alongside the result and
        /// message.
        /// </summary>
        bool ValidateProcedureIfModified(IProcedure step, bool doInformUser, out string message, out bool isStepModified);
    } 

    #endregion
}
