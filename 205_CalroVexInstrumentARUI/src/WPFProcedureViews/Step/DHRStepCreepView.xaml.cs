namespace CalroVex.InstrumentARUI.WPFProcedureViews.Step
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;

    /// <summary>
    /// Interaction logic for DHRStepCreepView.xaml
    /// </summary>
    public partial class DHRStepCreepView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepCreepView"/> class.
        /// </summary>
        public DHRStepCreepView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRStepCreepView" /> class.
        /// </summary>
        /// <param name="doc">Results document</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        /// <param name="instrument">Instrument</param>
        /// <param name="isCreepRecovery">is a creep recovery</param>
        public DHRStepCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool isCreepRecovery = false)
        {
            // Assigned before InitializeComponent so bindings set up while loading see the view
            // model.
            this.ViewModel = new BaseDHRStepViewModel(doc, scalars, limits, instrument);

            // Fixed at construction; the property has no setter.
            this.IsCreepRecovery = isCreepRecovery;

            this.InitializeComponent();
        }

        /// <summary>
        /// converts this object to a string
        /// </summary>
        /// <returns>a string representation of this object</returns>
        public override string ToString()
        {
            // Separators come from AppendLine, so line breaks follow Environment.NewLine rather
            // than a bare "\n".
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(this.EnvironmentalBlock.ToString());
            stringBuilder.AppendLine();
            // No separator between the stress or torque choice and the total time, so the two run
            // together unless the controls end their own text with one.
            stringBuilder.Append(this.StressTorqueCombo.ToString());
            stringBuilder.Append(this.TotalTime.ToString());
            stringBuilder.AppendLine();

            // The recovery time row is summarised only while it is shown.
            if (this.RecoveryTime.IsVisible)
            {
                stringBuilder.Append(this.RecoveryTime.ToString());
                stringBuilder.AppendLine();
            }

            stringBuilder.Append(this.DataAcqBlock.ToString());

            if (this.UnlimitedModeParameters.IsVisible)
            {
                if (this.CreepChk.IsVisible)
                {
                    stringBuilder.Append(this.CreepChk.ToString());
                    stringBuilder.AppendLine();
                }

                // Steady state sensing is written whenever its panel is visible, whatever the
                // creep checkbox's visibility.
                stringBuilder.Append(this.StateSensingBlock.ToString());
                stringBuilder.AppendLine();
            }

            if (this.DataAcqExpressBlock.IsVisible)
            {
                stringBuilder.Append(this.DataAcqExpressBlock.ToString());
            }

            if (this.StepTerminationBlock.IsVisible)
            {
                stringBuilder.Append(this.StepTerminationBlock.ToString());
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// gets a value indicating whether DHR Step Creep should display as a Creep Recovery step
        /// </summary>
        public bool IsCreepRecovery { get; }
    }
}
