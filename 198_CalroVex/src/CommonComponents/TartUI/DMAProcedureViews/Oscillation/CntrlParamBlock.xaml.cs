using System.Text;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for CntrlParamBlock.xaml
    /// </summary>
    public partial class CntrlParamBlock : UserControl
    {

        /// <summary>
        /// Creates the control parameter block from its XAML.
        /// </summary>
        public CntrlParamBlock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Provides a string of all the data values visible from this control and down.
        /// </summary>
        /// <returns>Component details as a string for clipboard</returns>
        public override string ToString()
        {
            StringBuilder outputBuilder = new StringBuilder();
            // Each scalar is checked on its own, so any combination of amplitude, strain, force
            // and stress can appear, and with none visible the result is empty.
            if (AmplititudeScalar.IsVisible)
            {
                outputBuilder.AppendLine(AmplititudeScalar.ToString());
            }
            if (StrainScalar.IsVisible)
            {
                outputBuilder.AppendLine(StrainScalar.ToString());
            }
            if (ForceScalar.IsVisible)
            {
                outputBuilder.AppendLine(ForceScalar.ToString());
            }
            if (StressScalar.IsVisible)
            {
                outputBuilder.AppendLine(StressScalar.ToString());
            }

            return outputBuilder.ToString();
        }

    }
}
