/*
 * Summarises the harmonic acquisition options as text. The additional-harmonics checkbox text is
 * always written on the first line. Only when that box is checked are the two option groups
 * considered, and each is included independently when its own box is checked. The multi-wave group
 * adds three lines (checkbox, grid, multiplier), and the analysis-only group adds two (checkbox,
 * grid).
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationDataAcqHarmonicBlock.xaml
    /// </summary>
    public partial class ArOscillationDataAcqHarmonicBlock : UserControl
    {
      public ArOscillationDataAcqHarmonicBlock()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        StringBuilder strBuild = new StringBuilder();
        strBuild.Append( UseAdditionalHarmonicsChkBox.ToString() );
        strBuild.AppendLine();
        // IsChecked.Value needs a definite checked state; reading Value on a null, indeterminate
        // state throws InvalidOperationException.
        if ( UseAdditionalHarmonicsChkBox.IsChecked.Value )
        {
          if ( MultiWave.IsChecked.Value )
          {
            strBuild.Append( MultiWave.ToString() );
            strBuild.AppendLine();
            strBuild.Append( MultiWaveGrid.ToString() );
            strBuild.AppendLine();
            strBuild.Append( Multiplier.ToString() );
            strBuild.AppendLine();
          }
          if ( AnalysisOnly.IsChecked.Value )
          {
            strBuild.Append( AnalysisOnly.ToString() );
            strBuild.AppendLine();
            strBuild.Append( AnalysisGrid.ToString() );
            strBuild.AppendLine();
          }
        }
        return strBuild.ToString();
      }
    }
}
