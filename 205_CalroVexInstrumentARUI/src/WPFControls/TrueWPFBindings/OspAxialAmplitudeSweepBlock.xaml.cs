/*
 * Builds a multi-line summary of the axial amplitude sweep from whichever child controls are
 * visible. Each visible child adds one line, in a fixed order. The non-discrete panel's children
 * come first, then the discrete panel's grid editors.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    using System.Text;

    public partial class OspAxialAmplitudeSweepBlock
    {
        public OspAxialAmplitudeSweepBlock()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Each child is also tested for visibility on its own, so only the inputs currently
            // shown appear in the summary.
            if (this.NoneDiscretePanel.IsVisible)
            {
                if (Strain.IsVisible)
                {
                    sb.AppendLine(Strain.ToString());
                }

                if (StrainPercent.IsVisible)
                {
                    sb.AppendLine(StrainPercent.ToString());
                }

                if (Displacement.IsVisible)
                {
                    sb.AppendLine(Displacement.ToString());
                }

                if (LogPointControl.IsVisible)
                {
                    sb.AppendLine(LogPointControl.ToString());
                }

                if (LinearPointControl.IsVisible)
                {
                    sb.AppendLine(LinearPointControl.ToString());
                }
            }

            // This is a separate test, not an else, so both panels contribute if both report
            // visible.
            if (this.DiscretePanel.IsVisible)
            {
                if (AxialStrainGridEdit.IsVisible)
                {
                    sb.AppendLine(AxialStrainGridEdit.ToString());
                }

                if (AxialStrainPercentridEdit.IsVisible)
                {
                    sb.AppendLine(AxialStrainPercentridEdit.ToString());
                }

                if (AxialDisplacementGridEdit.IsVisible)
                {
                    sb.AppendLine(AxialDisplacementGridEdit.ToString());
                }
            }

            // Trim removes the final newline, and the result is an empty string when nothing is
            // visible.
            return sb.ToString().Trim();
        }
    }
}
