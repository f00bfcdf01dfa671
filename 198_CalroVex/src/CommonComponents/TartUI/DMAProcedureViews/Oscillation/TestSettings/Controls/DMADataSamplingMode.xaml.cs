namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DMADataSamplingMode.xaml
    /// </summary>
    public partial class DMADataSamplingMode : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMADataSamplingMode"/> class. 
        /// Initializes a new instance of the DMADataSamplingMode class.
        /// </summary>
        public DMADataSamplingMode()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///  String representation
        /// </summary>
        /// <returns>string representation</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The summary is only the interval block's text followed by a line break; this control
            // adds no title of its own.
            builder.AppendLine(this.IntervalBlock.ToString());

            return builder.ToString();
        }
    }
}
