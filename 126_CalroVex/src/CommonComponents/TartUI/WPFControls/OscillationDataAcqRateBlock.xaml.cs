/*
 * Builds one summary line of the label content, a space, then the combo text.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationDataAcqRateBlock.xaml
  /// </summary>
  public partial class OscillationDataAcqRateBlock : System.Windows.Controls.UserControl
  {
    public OscillationDataAcqRateBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      // This ends with "\n", unlike the AppendLine used by the sibling blocks, which writes
      // Environment.NewLine.
      return Label.Content.ToString() + " " + Combo.ToString() + "\n" ;
    }
  }
}
