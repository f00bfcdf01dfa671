/*
 * Code-behind for a DHR repeated creep step view. The full constructor builds a
 * BaseDHRStepViewModel from the results document, scalars, limits and instrument before loading
 * the XAML controls. ToString writes the controls' text one per line in display order. Most
 * sections are written every time; only the multiplier settings and the step termination depend on
 * control state.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Step
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;

    /// <summary>
    /// Interaction logic for DHRStepRepeatedCreepView.xaml
    /// </summary>
    public partial class DHRStepRepeatedCreepView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepRepeatedCreepView"/> class.
        /// </summary>
        public DHRStepRepeatedCreepView()
        {
            // Loads the controls without creating a view model.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepRepeatedCreepView" /> class.
        /// </summary>
        /// <param name="doc">Results document</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        /// <param name="instrument">Instrument</param>
        public DHRStepRepeatedCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            this.ViewModel = new BaseDHRStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// converts this object to a string
        /// </summary>
        /// <returns>a string representation of this object</returns>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(this.EnvironmentalBlock.ToString());
            stringBuilder.AppendLine();
            stringBuilder.Append(this.TorqueStressCombo.ToString());

            stringBuilder.Append(this.MultiplicationChk.ToString());
            stringBuilder.AppendLine();
            // The multiplier value and its repeat count are listed only while the multiplication
            // checkbox is ticked. IsChecked is nullable, and .Value needs it to be set.
            if (this.MultiplicationChk.IsChecked.Value)
            {
                stringBuilder.Append(this.ValueMultiplier.ToString());
                stringBuilder.AppendLine();

                stringBuilder.Append(this.MultiplyNumRepeats.ToString());
                stringBuilder.AppendLine();
            }

            // Creep, recovery, repeat count and displacement-start settings are always written,
            // each followed by a line break.
            stringBuilder.Append(this.ProcedureCreep.ToString());
            stringBuilder.AppendLine();

            stringBuilder.Append(this.RecoveryTime.ToString());
            stringBuilder.AppendLine();

            stringBuilder.Append(this.NumberRepeats.ToString());
            stringBuilder.AppendLine();

            stringBuilder.Append(this.DisplacementStartChk.ToString());
            stringBuilder.AppendLine();

            // The termination text ends without a trailing line break. It is left out when the
            // block is not visible, which includes any time before the view is displayed.
            if (this.StepTerminationBlock.IsVisible)
            {
                stringBuilder.Append(this.StepTerminationBlock.ToString());
            }

            return stringBuilder.ToString();
        }
    }
}
