using System;
using System.ComponentModel;

namespace CalroVex.Utils
{
  public interface IToolWindowHost
  {
    /// <summary>
    /// The key identifies the tool window, as in IToolWindowProvider.
    /// </summary>
    Boolean ToolWindowPresent([Localizable(false)] string key);

    //viewstate is a bit of a bad name. Toggle the windows open or close state
    void ToggleToolWindowViewState([Localizable(false)] string key);

    /// <summary>
    /// Unlike the other members, this key parameter lacks the Localizable(false) attribute, but it
    /// is the same window key.
    /// </summary>
    void ShowToolWindow(string key);

    void HideToolWindow([Localizable(false)] string key);
  }
}
