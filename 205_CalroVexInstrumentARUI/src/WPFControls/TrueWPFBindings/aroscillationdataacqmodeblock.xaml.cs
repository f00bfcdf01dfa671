/*
 * Produces a one-line acquisition mode summary only when the transient-support checkbox is
 * checked; otherwise it returns an empty string. The line is the mode text, followed directly by
 * the content text of each checked mode radio, correlation before transient, with no separator
 * between them.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationDataAcqModeBlock.xaml
    /// </summary>
    public partial class ArOscillationDataAcqModeBlock : UserControl
    {
      public ArOscillationDataAcqModeBlock()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        StringBuilder strBuild = new StringBuilder();
        if ( TransientSupported.IsChecked.Value )
        {
          strBuild.Append( AcqMode.Text );
          if ( AcqModeCorrelation.IsChecked.Value == true )
          {
            strBuild.Append( AcqModeCorrelation.Content.ToString() );
          }
          if ( AcqModeTransient.IsChecked.Value == true )
          {
            strBuild.Append( AcqModeTransient.Content.ToString() );
          }
          strBuild.AppendLine();
        }
        return strBuild.ToString();
      }
    }
}
