/*
 * Code-behind for a DHR flow ramp procedure view. The full constructor builds a
 * DHRFlowRampViewModel from the results document, scalars, limits and instrument, records whether
 * the view is a thixotropic loop, and then loads the XAML controls. ToString walks those controls
 * in display order and joins each one's text into a single summary. It picks sections by the
 * sampling-rate radio, by control visibility and by the view model's ProcedureExpressMode flag.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;

    /// <summary>
    /// Interaction logic for DHRFlowRampView.xaml
    /// </summary>
    public partial class DHRFlowRampView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRFlowRampView"/> class.
        /// </summary>
        public DHRFlowRampView()
        {
            // Loads only the XAML controls: no view model is created here, and ThixotropicLoop
            // keeps its default of false.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRFlowRampView" /> class.
        /// </summary>
        /// <param name="doc">Results document</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        /// <param name="instrument">Instrument</param>
        /// <param name="thixotropicLoop">true if this is a thixotropic loop procedure, false otherwise</param>
        public DHRFlowRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool thixotropicLoop = false)
        {
            // The view model and the flag are assigned before InitializeComponent, so both are
            // already set when the XAML-declared controls are built.
            this.ViewModel = new DHRFlowRampViewModel(doc, scalars, limits, instrument);

            this.ThixotropicLoop = thixotropicLoop;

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
            stringBuilder.Append("\n");
            stringBuilder.Append(this.FreqBlock.ToString());

            stringBuilder.Append("\n");

            stringBuilder.Append(this.SamplingModeLabel.ToString());
            stringBuilder.Append(" ");

            // IsChecked is a nullable bool, and .Value needs it to be true or false. When the
            // seconds radio is not checked, the cycles radio is written instead, so one rate type
            // always appears.
            if (this.SamplingRateTypeSecondsRadio.IsChecked.Value)
            {
                stringBuilder.Append(this.SamplingRateTypeSecondsRadio.ToString());
            }
            else
            {
                stringBuilder.Append(this.SamplingRateTypeCyclesRadio.ToString());
            }

            stringBuilder.Append("\n");

            stringBuilder.Append(this.ProcedureSuper.ToString());
            // In WPF, IsVisible is true only when the element and all its ancestors are visible
            // and it is being displayed. A view that has never been shown therefore leaves out
            // every section guarded this way. The inner checks also drop a single checkbox that is
            // hidden inside a visible panel.
            if (this.InheritPanel.IsVisible)
            {
                if (this.InheritRateChk.IsVisible)
                {
                    stringBuilder.Append(this.InheritRateChk.ToString());
                    stringBuilder.Append("\n");
                }

                if (this.InheritDurationChk.IsVisible)
                {
                    stringBuilder.Append(this.InheritDurationChk.ToString());
                    stringBuilder.Append("\n");
                }
            }

            if (this.LinearSamplingPanel.IsVisible)
            {
                stringBuilder.Append(this.ProcedureSampleSuper.ToString());
            }

            if (this.LogSamplingPanel.IsVisible)
            {
                stringBuilder.Append(this.PointsPerDecade.ToString());
                stringBuilder.Append("\n");
            }

            // Express mode replaces the advanced, acquisition and termination sections with the
            // single express acquisition block. The indexer needs the ProcedureExpressMode key to
            // exist.
            if (!this.ViewModel.BooleanProperties["ProcedureExpressMode"].Value)
            {
                if (this.RateAdvanced.IsVisible)
                {
                    stringBuilder.Append(this.MotorBlock.ToString());
                    stringBuilder.Append(this.Oversampling.ToString());

                    stringBuilder.Append("\n");
                }

                if (this.StressAdvanced.IsVisible)
                {
                    stringBuilder.Append(this.Oversampling2.ToString());
                    stringBuilder.Append("\n");
                }

                if (this.DataAcq.IsVisible)
                {
                    // A thixotropic loop leaves out the end-of-step choice but still reports the
                    // image-saving option.
                    if (!this.ThixotropicLoop)
                    {
                        stringBuilder.Append(this.EndOfStepCombo.ToString());
                    }

                    if (this.SaveImage.IsVisible)
                    {
                        stringBuilder.Append(this.SaveImage.ToString());
                    }
                }

                if (this.StepTerminationBlock.IsVisible)
                {
                    stringBuilder.Append(this.StepTerminationBlock.ToString());
                    stringBuilder.Append("\n");
                }
            }
            else
            {
                if (this.DataAcqExpress.IsVisible)
                {
                    stringBuilder.Append(this.DataAcqExpress.ToString());
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// gets a value indicating whether DHR Flow Ramp should display as a Thixotropic loop
        /// </summary>
        public bool ThixotropicLoop { get; }
    }
}
