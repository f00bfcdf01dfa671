using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;


namespace CalroVex.InstrumentARUI.WPFProcedureViews.Powder
{
    /// <summary>
    /// Interaction logic for DHRPowderShearView.xaml
    /// </summary>
    public partial class DHRPowderShearView : BaseView
    {

        #region Construction
        /// <summary>
        /// Constructor is public to allow the XAML to use it
        /// Constructs a new DHRPowderShear user control
        /// </summary>
        public DHRPowderShearView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Constructs the view with a new view model.
        /// </summary>
        /// <param name="doc">a results document</param>
        /// <param name="scalars">all of the currently returned scalars</param>
        /// <param name="limits">a list of all the limits</param>
        /// <param name="instrument">an instance of the current instrument</param>
        public DHRPowderShearView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent so that it already exists when
            // the XAML content is loaded and its bindings are set up.
            this.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        #endregion

        #region Public Overridden

        /// <summary>
        /// Simple overridden function that will return a string representation of all the controls 
        /// on the current view
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Builds the summary in on-screen order: environment, the parameter table, then the
            // option check boxes, then any values that depend on those options.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(this.EnvironmentalBlock.ToString());

            sb.AppendLine(this.ParamTable.ToString());

            sb.AppendLine(this.RepeatCheckBox.ToString());
            sb.AppendLine(this.SteadyStateCheckBox.ToString());
            sb.AppendLine(this.PeakDetectionCheckBox.ToString());
            sb.AppendLine(this.SaveImageCheckBox.ToString());

            // The image time is reported only while image saving is selected, so the summary omits
            // a setting that has no effect.
            if (this.SaveImageCheckBox.IsChecked.Value)
            {
                sb.AppendLine(this.ImageTime.ToString());
            }

            // The tuning entries follow the expander's visibility rather than a check box, so they
            // are listed only when the user can see them.
            if (this.PeakDetectionTuningParamsExpander.IsVisible)
            {
                sb.AppendLine(this.Tuning1Entry.ToString());
                sb.AppendLine(this.Tuning2Entry.ToString());
            }

            return sb.ToString();
        }
        #endregion
    }
}
