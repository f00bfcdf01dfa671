/*
 * Builds this block's summary text from the motor mode combo alone. Unlike the stress block it
 * does not check visibility, so it returns the combo's text even when hidden.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for MotorModeBlock.xaml
  /// </summary>
  public partial class MotorModeBlock : System.Windows.Controls.UserControl
  {
    public MotorModeBlock()
    {
      InitializeComponent();
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append(MotorModeCombo.ToString());
      return builder.ToString();
    }
  }
}
