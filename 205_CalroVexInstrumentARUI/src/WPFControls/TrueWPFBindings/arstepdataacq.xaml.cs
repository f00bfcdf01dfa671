using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArStepDataAcq.xaml
    /// </summary>
    public partial class ArStepDataAcq : UserControl
    {
      public ArStepDataAcq()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        StringBuilder strBuild = new StringBuilder();
        strBuild.Append( SamplingLabel.ToString() );
        strBuild.Append( " " );
        // If the first radio is unchecked the second is assumed chosen and is reported without
        // checking it.
        if ( SamplingModeRadio0.IsChecked.Value )
        {
          strBuild.Append( SamplingModeRadio0.ToString() );
          strBuild.AppendLine();
          strBuild.Append( TimeBetween.ToString() );
          strBuild.AppendLine();
          // The checkbox text is only shown while visible, and the point count is only added
          // when the box is both visible and checked.
          if ( SampleChk.IsVisible )
          {
            strBuild.Append( SampleChk.ToString() );
            strBuild.AppendLine();
          }
          if ( SampleChk.IsVisible && SampleChk.IsChecked.Value )
          {
            strBuild.Append( NumberPoints.ToString() );
            strBuild.AppendLine();
          }
        }
        else
        {
          strBuild.Append( SamplingModeRadio1.ToString() );
          strBuild.AppendLine();
        }
        return strBuild.ToString();
      }
    }
}
