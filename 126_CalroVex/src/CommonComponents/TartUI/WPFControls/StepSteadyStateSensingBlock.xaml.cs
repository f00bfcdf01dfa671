/*
 * Builds a summary of the steady-state settings starting with the check box text. While checked, a
 * line break follows it, then the three tolerance entries each on their own line.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for StepSteadyStateSensingBlock.xaml
  /// </summary>
  public partial class StepSteadyStateSensingBlock : System.Windows.Controls.UserControl
  {
    public StepSteadyStateSensingBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(SteadyStateChk.ToString());
      // When unchecked the result is the check box text alone with no trailing line break.
      if (SteadyStateChk.IsChecked.Value)
      {
        builder.AppendLine();
        builder.Append(PercentTolerance.ToString());
        builder.AppendLine();
        builder.Append(ToleranceOverTime.ToString());
        builder.AppendLine();
        builder.Append(ConsecutiveWithinTolerance.ToString());
        builder.AppendLine();
      }
      return builder.ToString();
    }
  }
}
