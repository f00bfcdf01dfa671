/*
 * Builds a sampling summary that starts with the label text, a space, then the chosen mode on the
 * same line. The second radio button writes only its own line. The first adds the time-between
 * entry and optional sample-count lines.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for StepDataAcq.xaml
  /// </summary>
  public partial class StepDataAcq : System.Windows.Controls.UserControl
  {
    public StepDataAcq()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(SamplingLabel.ToString());
      builder.Append(" ");
      if (SamplingModeRadio0.IsChecked.Value)
      {
        builder.Append(SamplingModeRadio0.ToString());
        builder.AppendLine();
        builder.Append(TimeBetween.ToString());
        builder.AppendLine();
        // The check box text is written only while it is visible, but the point count below
        // depends only on its checked state, so it can appear without the box's own line.
        if (SampleChk.IsVisible)
        {
          builder.Append(SampleChk.ToString());
          builder.AppendLine();
        }
        if (SampleChk.IsChecked.Value)
        {
        builder.Append(NumberPoints.ToString());
        builder.AppendLine();
        }
      }
      else
      {
        builder.Append(SamplingModeRadio1.ToString());
        builder.AppendLine();
      }
      return builder.ToString();
    }
  }
}
