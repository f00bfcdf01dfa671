using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// Supplies the result a modal dialog of the thermal common UI returns when dialogs are not
    /// shown. It's up to the calling software to implement and check the DialogResult.
    /// </summary>
    public interface IThermal_Common_ThermalCommonUI_ModalDialogDefaultResultProvider
    {
        (DialogResult, Collection<Guid>) ThermalCommonUI_ResultsFileSaverUA_PromptVariableSelectForSaveForm();
    }
}
