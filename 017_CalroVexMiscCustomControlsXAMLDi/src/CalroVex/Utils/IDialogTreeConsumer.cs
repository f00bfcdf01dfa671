/*
 * Callbacks a dialog tree makes into its owner: reporting single and dual combo selection changes,
 * asking it to confirm a node's stage change, delete, move or copy, and fetching settings such as
 * a data path and language.
 */
namespace CalroVex.Utils
{
  public interface IDialogTreeConsumer
  {
    void OnSingleComboSelectionChanged(object node, object objectSelected);
    void OnDualComboSelectionChanged(object node, int indexOne, int indexTwo);
    /// <summary>
    /// Returns the choices for a second combo, based on the string selected in the first.
    /// </summary>
    string[] GetSecondComboStringsFromFirstComboSelection(string selectedString);
    bool ConfirmChangeNodeStage(object node, int position);
    bool ConfirmDeleteNode(object node, int position);
    bool ConfirmMoveNode(object node, int position, int positionTo);
    bool ConfirmCopyNode(object node, int position);
    string GetXAMLDataFilePath();
    string GetLanguage();
    string GetSummaryFormatString();
    bool CanEnableButton(object node, int buttonType, int position);
  }
}
