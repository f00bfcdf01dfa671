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
    /// Interaction logic for OscillationTemperatureRampView.xaml
    /// </summary>
    public partial class OscillationTemperatureRampView : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationTemperatureRampView"/> class. 
        /// Initializes a new instance of the OscillationTemperatureRampView class.
        /// </summary>
        /// <param name="doc">Procedure Document</param>
        /// <param name="procedure">Procedure</param>
        /// <param name="limits">Limit Pools</param>
        public OscillationTemperatureRampView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent so that the XAML bindings can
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
            // Append is used, not AppendLine, because the parameter block's text already ends in
            // line breaks from its own AppendLine calls.
            builder.Append(this.ParamBlock.ToString());
            builder.AppendLine(this.FreqScalar.ToString());
            // Humidity is listed only when its block is visible, which keeps it out of the summary
            // whenever it is hidden.
            if (this.HumidityBlock.IsVisible)
            {
                builder.AppendLine(this.HumidityBlock.ToString());
            }

            builder.AppendLine(this.RampFrom.ToString());
            builder.AppendLine(this.RampRate.ToString());
            // The start temperature is optional in the report and follows its visibility, while
            // the end temperature is always written.
            if (this.StartTemperature.IsVisible) 
                builder.AppendLine(this.StartTemperature.ToString());
            builder.AppendLine(this.EndTemperature.ToString());
            // The estimate goes last with Append, so the text ends without an extra blank line.
            builder.Append(this.EstimatedBlock.ToString());

            return builder.ToString();
        } // ToString()
    }
}
