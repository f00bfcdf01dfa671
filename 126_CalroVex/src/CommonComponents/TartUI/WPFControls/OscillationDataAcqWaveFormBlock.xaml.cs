/*
 * Builds a summary starting with the check box text on its own line. The scalar entry line follows
 * only while the box is checked, so unchecked yields one line.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationDataAcqWaveFormBlock.xaml
  /// </summary>
  public partial class OscillationDataAcqWaveFormBlock : System.Windows.Controls.UserControl
  {
    public OscillationDataAcqWaveFormBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(CheckBox.ToString());
      builder.AppendLine();
      if (CheckBox.IsChecked.Value)
      {
        builder.Append(ScalarEntry.ToString());
        builder.AppendLine();
      }
      return builder.ToString();
    }
  }
}
