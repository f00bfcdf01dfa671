/*
 * Declares adding and removing option items, listing them, and showing the dialog by panel name.
 */
using System.Collections.Generic;

namespace CalroVex.Utils
{
  public interface IOptionsHost
  {
    void AddOptionItem(IOptionItem itemToAdd);
    void RemoveOptionItem(IOptionItem itemToRemove);
    void ShowOptionsDialog(string panelToDisplay);
    List<IOptionItem> OptionList { get; }
  }
}
