/*
 * A user control for the data acquisition settings of a DMA oscillation procedure, rendered as
 * text by ToString. The title takes the caption of the checked, visible correction mode option.
 * The stabilization and collection cycle blocks follow when visible, and the text always ends with
 * True/False lines for measuring again after equilibration and for saving the waveform.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DMADataAcquisition.xaml
    /// </summary>
    public partial class DMADataAcquisition : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMADataAcquisition"/> class. 
        /// Initializes a new instance of the DMADataAcquisition class.
        /// </summary>
        public DMADataAcquisition()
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
            builder.Append(this.TitleLabel.Content.ToString() + ": ");

            // A checked option that is hidden is not written. If no visible option is checked, the
            // next text written ends the title line.
            if (this.Link_ProcedureOscCorrMode_0.IsVisible)
            {
                if (this.Link_ProcedureOscCorrMode_0.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCorrMode_0.Content.ToString());
            }

            if (this.Link_ProcedureOscCorrMode_1.IsVisible)
            {
                if (this.Link_ProcedureOscCorrMode_1.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCorrMode_1.Content.ToString());
            }

            if (this.Link_ProcedureOscCorrMode_2.IsVisible)
            {
                if (this.Link_ProcedureOscCorrMode_2.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCorrMode_2.Content.ToString());
            }

            if (this.Link_ProcedureOscCorrMode_3.IsVisible)
            {
                if (this.Link_ProcedureOscCorrMode_3.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCorrMode_3.Content.ToString());
            }

            // Each cycle block uses its own ToString and is written only while it is shown.
            if (this.StabilizationCyclesBlock.IsVisible)
            {
                builder.AppendLine(this.StabilizationCyclesBlock.ToString());
            }

            if (this.CollectionCyclesBlock.IsVisible)
            {
                builder.AppendLine(this.CollectionCyclesBlock.ToString());
            }

            // Written regardless of visibility. Because ": " is followed by " True", the result
            // has two spaces, as in "caption:  True", unlike the single space used in
            // DMAControlledTestParameter.
            builder.AppendLine(this.Link_ProcedureMeasureAgainAfterEquil_D.Content.ToString() + ": " + (this.Link_ProcedureMeasureAgainAfterEquil_D.IsChecked.GetValueOrDefault() ? " True" : " False"));
            builder.AppendLine(this.Link_ProcedureSaveWaveform_D.Content.ToString() + ": " + (this.Link_ProcedureSaveWaveform_D.IsChecked.GetValueOrDefault() ? " True" : " False"));

            return builder.ToString();
        }
    }
}
