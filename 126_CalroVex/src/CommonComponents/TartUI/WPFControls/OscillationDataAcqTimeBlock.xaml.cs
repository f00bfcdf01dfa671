/*
 * Builds a summary by joining the condition type combo text directly to the sampling type combo
 * text. No separator or line break is added between or after them.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationDataAcqTimeBlock.xaml
  /// </summary>
  public partial class OscillationDataAcqTimeBlock : System.Windows.Controls.UserControl
  {
    public OscillationDataAcqTimeBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(ConditionTypeCombo.ToString());
      builder.Append(SamplingTypeCombo.ToString());
      return builder.ToString();
    }
  }
}
