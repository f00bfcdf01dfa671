/*
 * Callbacks a step node uses: the summary format, procedure and ramp combo changes by selected
 * index, setting up a modal subform, and the active document.
 */
using System.Windows;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface ISimpleStepConsumer
  {
    string GetSummaryFormatString();
    void OnProcedureTypeComboChng(CDialogNode node, int selectedIndex);
    void OnRampTypeCombosChng(CDialogNode node, int selectedIndex);
    bool InitializeSubForm(IModalOptionForm modalForm);

    IAppDoc ActiveDoc { get; }
  }
}
