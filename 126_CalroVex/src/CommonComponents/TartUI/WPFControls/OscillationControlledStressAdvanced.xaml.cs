/*
 * Builds a summary of the advanced controlled-stress settings from the stress type combo. A hidden
 * control, including one not yet shown, contributes an empty string instead.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationControlledStressAdvanced.xaml
  /// </summary>
  public partial class OscillationControlledStressAdvanced : System.Windows.Controls.UserControl
  {
    public OscillationControlledStressAdvanced()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      if (this.IsVisible)
      {
        return StressTypeCombo.ToString();
      }
      return string.Empty;
    }
  }
}
