/*
 * Loads the XAML-defined oscillation data acquisition layout through InitializeComponent and adds
 * no summary text of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationDataAcq.xaml
  /// </summary>
  public partial class OscillationDataAcq : System.Windows.Controls.UserControl
  {
    public OscillationDataAcq()
    {
      InitializeComponent();
    }
  }
}
