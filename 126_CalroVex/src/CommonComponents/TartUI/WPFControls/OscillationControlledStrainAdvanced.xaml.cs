using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  /// <summary>
  /// Interaction logic for OscillationControlledStrainAdvanced.xaml
  /// </summary>
  public partial class OscillationControlledStrainAdvanced : System.Windows.Controls.UserControl
  {
    public OscillationControlledStrainAdvanced()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns an empty string while the panel is hidden, so a collapsed strain panel adds nothing
    /// to the setup summary.
    /// </summary>
    public override string ToString()
    {
      if (this.IsVisible)
      {
        StringBuilder builder = new StringBuilder();
        builder.Append(StrainTypeCombo.ToString());
        // Index 2 of the strain type combo selects the motor-driven branch; any other index lists
        // the signal-control fields instead.
        if (StrainTypeCombo.SelectedIndex == 2) // motor driven
        {
          builder.Append(MotorBlock.ToString());
        }
        else // signal control
        {
          // The initial stress text ends in a line break, separating it from the lower
          // torque limit text.
          builder.Append(InitialStressCombo.ToString());
          builder.Append(LowerTorqueLimit.ToString());
          builder.AppendLine();
          builder.Append(NumOfTries.ToString());
          builder.AppendLine();
          builder.Append(InitTolerance.ToString());
          builder.AppendLine();
          builder.Append(StoreAllTries.ToString());
          builder.AppendLine();
        }
          return builder.ToString();
     }
     return string.Empty;
    }
  }
}
