/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace CalroVex.TartUI.WPFControls
{
  public partial class DetaDmaStepTerminationRepeat : UserControl
  {
    public DetaDmaStepTerminationRepeat() => this.InitializeComponent();
  }
}
