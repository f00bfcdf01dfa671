/*
 * Declares moving values between WPF controls and data in both directions, with ControlToData
 * returning a bool, and setup of one control or a whole panel that takes a message and a
 * units-change flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Utils
{
  public interface IScalarFormControlHelper
  {
    void DataToControl(FrameworkElement control);
    bool ControlToData(FrameworkElement control);
    string InitializeControl(FrameworkElement control, string errorMessage, bool changingUnits);
    string GetToolTip(FrameworkElement control);
    string InitializeForm(Panel form, string errorMessage, bool changingUnits);
  }
}
