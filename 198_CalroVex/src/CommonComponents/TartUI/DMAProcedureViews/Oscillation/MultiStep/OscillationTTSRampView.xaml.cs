namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.MultiStep
{
    using System.Collections.Generic;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonViewModels;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;
    using TestSettings;

    /// <summary>
    /// Interaction logic for OscillationTTSRampView.xaml
    /// </summary>
    public partial class OscillationTTSRampView : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationTTSRampView"/> class. 
        /// Initializes a new instance of the OscillationTTSRampView class.
        /// </summary>
        /// <param name="doc">Procedure Document</param>
        /// <param name="procedure">Procedure</param>
        /// <param name="limits">Limit Pools</param>
        public OscillationTTSRampView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model must exist before InitializeComponent so that the XAML bindings
            // resolve against it.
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
            // The parameter, soak and frequency blocks are joined with Append because their own
            // text is expected to end in a line break.
            builder.Append(this.ParamBlock.ToString());
            // Humidity is written only when its control is visible; the other entries are always
            // written.
            if (this.Humidity.IsVisible) 
                builder.AppendLine(this.Humidity.ToString());
            builder.AppendLine(this.RampFrom.ToString());
            builder.AppendLine(this.RampRate.ToString());
            builder.Append(this.SoakBlock.ToString());
            builder.Append(this.FreqBlock.ToString());
            builder.AppendLine(this.TimeBlock.ToString());
            builder.AppendLine(this.TestSettingsBlock.ToString());

            return builder.ToString();
        } // ToString()
    }
}
