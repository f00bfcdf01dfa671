/*
 * Builds clipboard text for the auto range settings. It writes the title with the chosen mode,
 * then the min and max blocks of each panel that is visible on screen.
 */
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings.Controls
{
    /// <summary>
    /// Interaction logic for DMAAutoRangeMode.xaml
    /// </summary>
    public partial class DMAAutoRangeMode : UserControl
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public DMAAutoRangeMode()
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

            // When mode 1 is unchecked or its state is null, mode 2's label is reported. Append
            // adds no line break, so the first appended block follows on the same line.
            outputBuilder.Append($"{TitleLabel.Content.ToString()}: " +
                                (Link_ProcedureAutoRangeMode_1.IsChecked.GetValueOrDefault()
                                    ? Link_ProcedureAutoRangeMode_1.Content.ToString()
                                    : Link_ProcedureAutoRangeMode_2.Content.ToString()));

            if (AutoRangeModePanel.IsVisible)
            {
                // The two inner panels are tested separately, so both groups are written if both
                // are visible.
                if (AmplitudeOrStrainPanel.IsVisible)
                {
                    outputBuilder.AppendLine(MinForceBlock.ToString());
                    outputBuilder.AppendLine(MaxDisplacementBlock.ToString());
                }

                if (ForceOrStressCheckedPanel.IsVisible)
                {
                    outputBuilder.AppendLine(MinOscBlock.ToString());
                    outputBuilder.AppendLine(MaxForceBlock.ToString());
                }
            }

            // The enhanced panel is checked outside the auto range panel test, so its four blocks
            // are written whenever it is itself visible.
            if (EnhancedPanel.IsVisible)
            {
                outputBuilder.AppendLine(MinForceEnBlock.ToString());
                outputBuilder.AppendLine(MaxForceEnBlock.ToString());
                outputBuilder.AppendLine(MinOscEnBlock.ToString());
                outputBuilder.AppendLine(MaxOscEnBlock.ToString());
            }

            return outputBuilder.ToString();
        }
    }
}
