namespace CalroVex.InstrumentARUI.WPFProcedureViews.Step
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;

    /// <summary>
    /// Interaction logic for DHRStepStressGrowthView.xaml
    /// </summary>
    public partial class DHRStepStressGrowthView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepStressGrowthView"/> class.
        /// </summary>
        public DHRStepStressGrowthView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepStressGrowthView" /> class.
        /// </summary>
        /// <param name="doc">Results document</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        /// <param name="instrument">Instrument</param>
        public DHRStepStressGrowthView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // Assigned before InitializeComponent so bindings set up while loading see the view
            // model.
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
            stringBuilder.Append(this.TotalTime.ToString());
            stringBuilder.AppendLine();
            // No line break after the controlled-variable choice, so its text runs straight into
            // the data acquisition summary.
            stringBuilder.Append(this.ControlledCombo.ToString());
            stringBuilder.Append(this.StepDataAcq.ToString());
            // Steady state sensing appears only while the unlimited-mode panel is visible.
            if (this.UnlimitedModeParameters.IsVisible)
            {
                stringBuilder.Append(this.SteadyStateBlock.ToString());
                stringBuilder.AppendLine();
            }

            // Motor mode is summarised when the Advanced expander is visible, whether or not it is
            // expanded.
            if (this.Advanced.IsVisible)
            {
                stringBuilder.Append(this.MotorBlock.ToString());
            }

            // Express data acquisition and termination are each appended only while visible, with
            // no separator after either.
            if (this.DataExpress.IsVisible)
            {
                stringBuilder.Append(this.DataExpress.ToString());
            }

            if (this.TerminationBlock.IsVisible)
            {
                stringBuilder.Append(this.TerminationBlock.ToString());
            }

            return stringBuilder.ToString();
        }
    }
}
