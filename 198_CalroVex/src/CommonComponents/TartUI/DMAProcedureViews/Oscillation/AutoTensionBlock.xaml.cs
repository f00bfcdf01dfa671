using System.Text;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for AutoTensionBlock.xaml
    /// </summary>
    public partial class AutoTensionBlock : UserControl
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoTensionBlock()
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
            // When the auto-tension panel is hidden the result is an empty string, even if the
            // inner blocks are visible.
            if (AutoTensionPanel.IsVisible)
            {
                // Each inner block's text gets an extra line break, so a block that already ends
                // with one leaves a blank line.
                outputBuilder.AppendLine(AutoTensionPreloadBlock.ToString());
                outputBuilder.AppendLine(AutoTensionRSAModeBlock.ToString());
            }

            return outputBuilder.ToString();
        }
    }
}
