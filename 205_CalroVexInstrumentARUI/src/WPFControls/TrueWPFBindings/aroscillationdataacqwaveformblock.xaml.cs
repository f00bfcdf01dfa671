/*
 * Summarises the waveform option. The checkbox text always appears on its own line, and the scalar
 * entry text follows on a second line only when the checkbox is checked.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationDataAcqWaveFormBlock.xaml
    /// </summary>
    public partial class ArOscillationDataAcqWaveFormBlock : UserControl
    {
      public ArOscillationDataAcqWaveFormBlock()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        StringBuilder strBuild = new StringBuilder();
        strBuild.Append( CheckBox.ToString() );
        strBuild.AppendLine();
        // An unchecked box leaves out the entry entirely, so the result has one line instead of
        // two.
        if ( CheckBox.IsChecked.Value )
        {
          strBuild.Append( ScalarEntry.ToString() );
          strBuild.AppendLine();
        }
        return strBuild.ToString();
      }
    }
}
