/*
 * Summarises steady-state sensing as text. When the box is unchecked, this is the checkbox text
 * alone. When it is checked, a line break follows, then the percent tolerance, tolerance over time
 * and consecutive count, each on its own line.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArStepSteadyStateSensingBlock.xaml
    /// </summary>
    public partial class ArStepSteadyStateSensingBlock : UserControl
    {
      public ArStepSteadyStateSensingBlock()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        StringBuilder strBuild = new StringBuilder();
        // No line break follows the checkbox text when it is unchecked, so the result then ends
        // without a newline, unlike the checked case.
        strBuild.Append( SteadyStateChk.ToString() );
        if ( SteadyStateChk.IsChecked.Value )
        {
          strBuild.AppendLine();
          strBuild.Append( PercentTolerance.ToString() );
          strBuild.AppendLine();
          strBuild.Append( ToleranceOverTime.ToString() );
          strBuild.AppendLine();
          strBuild.Append( ConsecutiveWithinTolerance.ToString() );
          strBuild.AppendLine();
        }
        return strBuild.ToString();
      }
    }
}
