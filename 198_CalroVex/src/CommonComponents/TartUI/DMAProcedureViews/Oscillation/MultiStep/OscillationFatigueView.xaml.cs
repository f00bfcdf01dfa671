/*
 * Shows the settings of a multi-step oscillation fatigue procedure and renders them as text. The
 * constructor wraps the results document, procedure and limit pools in a BaseDMAProcedureViewModel
 * before building the XAML content. ToString then reads the named controls in screen order,
 * keeping only the visible sampling fields and the checked sampling mode.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.MultiStep
{
    using System.Collections.Generic;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonViewModels;
    using CalroVex.VelroLio.SupportClasses.ViewModels;
    using TestSettings;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for OscillationFatigueView.xaml
    /// </summary>
    public partial class OscillationFatigueView : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationFatigueView"/> class. 
        /// Initializes a new instance of the OscillationFatigueView class.
        /// </summary>
        /// <param name="doc">Procedure Document</param>
        /// <param name="procedure">Procedure</param>
        /// <param name="limits">Limit Pools</param>
        public OscillationFatigueView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // Set before InitializeComponent, so the view model exists when the XAML's named
            // controls are created.
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            this.InitializeComponent();
        }

        /// <summary>
        ///  String representation
        /// </summary>
        /// <returns>string representation</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Append, not AppendLine: the block's own text must end its line, or the frequency
            // value joins that line.
            builder.Append(this.ParamBlock.ToString());
            builder.AppendLine(this.FrequencyScalar.ToString());
            builder.AppendLine(this.TotalCycles.ToString());
            // The label line stays open for the checked radio's caption. An unset (null) check
            // counts as unchecked, and if no radio is checked the next field runs onto this line.
            builder.Append(this.SamplingModeLabel.Content.ToString() + ": ");
            if (this.SamplingRateTypeSecondsRadio.IsChecked.GetValueOrDefault())
                builder.AppendLine(this.SamplingRateTypeSecondsRadio.Content.ToString());

            if (this.SamplingRateTypeCyclesRadio.IsChecked.GetValueOrDefault())
                builder.AppendLine(this.SamplingRateTypeCyclesRadio.Content.ToString());

            if (this.SamplingRateTypeTotalPointsRadio.IsChecked.GetValueOrDefault())
                builder.AppendLine(this.SamplingRateTypeTotalPointsRadio.Content.ToString());

            // IsVisible is also false while the view is not being shown, so these fields are left
            // out then.
            if (this.SamplingInterval.IsVisible)
                builder.AppendLine(this.SamplingInterval.ToString());

            if (this.DataRate.IsVisible)
                builder.AppendLine(this.DataRate.ToString());

            if (this.SamplePoints.IsVisible)
                builder.AppendLine(this.SamplePoints.ToString());

            builder.AppendLine(this.TestSettingsBlock.ToString());
            return builder.ToString();
        } // ToString()
    }
}
