/*
 * Supplies preset outcomes for the user model panel's modal dialogs, so callers can obtain a
 * DialogResult and any accompanying path or model list without showing a dialog.
 */
#region Using

using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI;

#endregion

namespace CalroVex.Common.UDAnalysisModelsManagementUI
{
    /// <summary>
    /// Each tuple member pairs a DialogResult with a nullable value, so a result can come back with
    /// no path or models.
    /// </summary>
    public interface ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider
    {
        #region Common.General.ModalDialogSentinel

        (DialogResult result, string? filePath) Common_General_ModalDialogSentinel_UserModelPanel_GetSaveFileName(string importDirectory);

        #endregion

        #region CommonComponents.UDAnalysisModelsManagementUI

        /// <summary>
        /// Returns a bare DialogResult, with no path or models attached.
        /// </summary>
        DialogResult CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetDialogResult();

        (DialogResult result, string? filePath) CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetOpenFilePath();

        #endregion

        #region Common.General.ModalDialogSentinel

        (DialogResult result, List<AnalysisUserModelRepresentation>? models) Common_General_ModalDialogSentinel_UserModelPanel_GetModels();

        #endregion
    }
}
