/*
 * Describes the fixed-magnitude parameters as text. The first line holds the OscCtrlVarCombo text
 * and the checked magnitude radio button. Each visible group then adds its lines: strain, strain
 * percent, displacement and Rotation.
 */
using System.Windows.Controls;
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOrthoFixedMagnitudeParamBlock.xaml
    /// </summary>
    public partial class ArOrthoFixedMagnitudeParamBlock : UserControl
    {
        public ArOrthoFixedMagnitudeParamBlock()
        {
            this.InitializeComponent();

        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The combo text and a trailing space open the first line, so the checked radio's text
            // follows on that same line.
            sb.Append(this.OscCtrlVarCombo.ToString());
            sb.Append(" ");

            // IsChecked is a nullable bool, and reading Value throws InvalidOperationException
            // when it is null.
            if (FixMagRadio.IsChecked.Value)
                sb.AppendLine(this.FixMagRadio.ToString());

            if(VarMagRadio.IsChecked.Value)
                sb.AppendLine(this.VarMagRadio.ToString());

            // Each visible panel adds three lines in the order shear, axial, resultant. The panels
            // are tested independently, so every visible panel is written.
            if (StrainControlPanel.IsVisible)
            {
                sb.AppendLine(this.ShearStrain.ToString());
                sb.AppendLine(this.AxialStrain.ToString());
                sb.AppendLine(this.ResultantStrain.ToString());
            }

            if (StrainPercentControlPanel.IsVisible)
            {
                sb.AppendLine(this.ShearStrainPercent.ToString());
                sb.AppendLine(this.AxialStrainPercent.ToString());
                sb.AppendLine(this.ResultantStrainPercent.ToString());
            }

            if (DisplacementControlPanel.IsVisible)
            {
                sb.AppendLine(this.ShearDisplacement.ToString());
                sb.AppendLine(this.AxialDisplacement.ToString());
                sb.AppendLine(this.ResultantDisplacement.ToString());
            }

            // The Rotation group adds the axial control variable, the steady shear choice and the
            // delay time, one per line.
            if (Rotation.IsVisible)
            {
                sb.AppendLine(this.AxialCtrlVarCombo.ToString());
                sb.AppendLine(this.SteadyShearCombo.ToString());
                sb.AppendLine(this.DelayTime.ToString());
            }
            // Trim removes the last line break and the space after the combo text when no radio is
            // checked and no group is visible.
            return sb.ToString().Trim();
        }
    }
}
