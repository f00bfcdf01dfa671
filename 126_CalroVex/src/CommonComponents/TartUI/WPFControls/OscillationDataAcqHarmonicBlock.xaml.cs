/*
 * Builds a multi-line summary of the harmonic settings, each entry followed by a line break. The
 * additional-harmonics check box line is always written. Only when it is checked are the
 * multi-wave and analysis-only groups considered. Each group is written independently, so both
 * appear, multi-wave first, when both are checked.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationDataAcqHarmonicBlock.xaml
  /// </summary>
  public partial class OscillationDataAcqHarmonicBlock : System.Windows.Controls.UserControl
  {
    public OscillationDataAcqHarmonicBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(UseAdditionalHarmonicsChkBox.ToString());
      builder.AppendLine();
      // Reading IsChecked.Value requires each check box here to hold true or false; a null
      // (indeterminate) state would throw.
      if (UseAdditionalHarmonicsChkBox.IsChecked.Value)
      {
        if (MultiWave.IsChecked.Value)
        {
          builder.Append(MultiWave.ToString());
          builder.AppendLine();
          builder.Append(MultiWaveGrid.ToString());
          builder.AppendLine();
          builder.Append(Multiplier.ToString());
          builder.AppendLine();
        }
        if (AnalysisOnly.IsChecked.Value)
        {
          builder.Append(AnalysisOnly.ToString());
          builder.AppendLine();
          builder.Append(AnalysisGrid.ToString());
          builder.AppendLine();
        }
      }
      return builder.ToString();
    }
  }
}
