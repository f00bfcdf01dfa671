/*
 * Declares a contract that supplies preset DialogResult values for the confirmations and dialogs
 * the panel raises, with a file name paired to the result in two members.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalroVex.Common.GuardianUI
{
  /// <summary>
  /// Provides specific default values for modal dialogs instantiated by GuardianUI (namely  GuardianPanel)
  /// </summary>
  public interface ICommon_GuardianUI_ModalDialogDefaultResultProvider
  {
    DialogResult Common_GuardianUI_GetDeleteUserConfirmation( );
    DialogResult Common_GuardianUI_GetSignatureDeleteConfirmation( );
    DialogResult Common_GuardianUI_GetCurrentAccountNoAdminAccessIsThisOK( );
    DialogResult Common_GuardianUI_GetLightListDeleteUserConfirmation( );
    ( DialogResult, string ) Common_GuardianUI_GuardianPanel_GetFileName( );
    (DialogResult, string) Common_GuardianUI_GuardianPanel_GetFileNameToImport( );
    DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForSignaturesButton( );
    DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForSettingsControl( );
    DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForLevelsButton( );
    DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForUserButton( );
    /// <summary>
    /// Receives the printer settings, so an implementation can read or change them alongside
    /// choosing its result.
    /// </summary>
    DialogResult Common_GuardianUI_GuardianPanel_GetDialogResult( PrinterSettings printerSettings );
  }
}
