/*
 * Builds a text summary of an amplitude sweep block by collecting the text of whichever child
 * inputs are currently visible, one per line. It checks two groups in turn. The first is the
 * non-discrete panel with its strain, strain-percent, displacement, log-point and linear-point
 * controls. The second is the discrete panel with its three grid editors.
 */
using System;
using System.Text;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;


namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspAxialAmplitudeSweepShearModeBlock.xaml
    /// </summary>
    public partial class OspAxialAmplitudeSweepShearModeBlock : UserControl
    {
        public OspAxialAmplitudeSweepShearModeBlock()
        {
            InitializeComponent();
        }

        #region override ToString
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();

            // WPF's IsVisible is false when any ancestor is hidden, so a collapsed group also
            // hides its children.
            if (NoneDiscretePanel.IsVisible)
            {
                if (Strain.IsVisible)
                    s.AppendLine(Strain.ToString());

                if (StrainPercent.IsVisible)
                    s.AppendLine(StrainPercent.ToString());

                if (Displacement.IsVisible)
                    s.AppendLine(Displacement.ToString());

                if (LogPointControl.IsVisible)
                    s.AppendLine(LogPointControl.ToString());

                if (LinearPointControl.IsVisible)
                    s.AppendLine(LinearPointControl.ToString());
            }

            // The discrete group is checked separately rather than with an else, so if both panels
            // are visible their entries appear in sequence.
            if (DiscretePanel.IsVisible)
            {
                if (AxialStrainGridEdit.IsVisible)
                    s.AppendLine(AxialStrainGridEdit.ToString());

                if (AxialStrainPercentridEdit.IsVisible)
                    s.AppendLine(AxialStrainPercentridEdit.ToString());

                if (AxialDisplacementGridEdit.IsVisible)
                    s.AppendLine(AxialDisplacementGridEdit.ToString());
            }

            // Trim drops the last newline left by AppendLine; with nothing visible the result is
            // an empty string.
            return s.ToString().Trim();
        }
        #endregion
    }
}
