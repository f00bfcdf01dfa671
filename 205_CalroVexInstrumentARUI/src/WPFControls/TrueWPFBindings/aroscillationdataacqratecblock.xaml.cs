/*
 * Summarises the acquisition rate as one line: the label content, a space, then the combo text,
 * ending in a bare "\n" rather than Environment.NewLine.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationDataAcqRateBlock.xaml
    /// </summary>
    public partial class ArOscillationDataAcqRateBlock : UserControl
    {
      public ArOscillationDataAcqRateBlock()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        return Label.Content.ToString() + " " + Combo.ToString() + "\n";
      }
    }
}
