/*
 * Code-behind for a single-step oscillation temperature ramp form. The constructor builds a
 * BaseDMAProcedureViewModel from the results document, procedure and limit pools. ToString turns
 * the form's named blocks into a text summary in a fixed order, including some blocks only when
 * they are currently visible.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleTemperatureRampView.xaml
    /// </summary>
    public partial class OscillationSingleTemperatureRampView
    {
        #region Constructor

        public OscillationSingleTemperatureRampView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML elements are created.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            StringBuilder content = new StringBuilder();
            // This method adds no line break after a block written with Append, so the next
            // block's text follows directly unless the block's own text ends in one.
            content.Append(ParamBlock.ToString());
            content.AppendLine(FreqBlock.ToString());
            content.Append(AutoTensionBlock.ToString());
            if (HumidityBlock.IsVisible)
                content.AppendLine(HumidityBlock.ToString());
            // The ramp rate is written only together with the ramp-from block. IsVisible is false
            // for a hidden or collapsed element, and also whenever the view itself is not
            // displayed.
            if (RampFromBlock.IsVisible)
            {
                content.AppendLine(RampFromBlock.ToString());
                content.AppendLine(RampRateBlock.ToString());
            }
            if (StartTempBlock.IsVisible)
                content.AppendLine(StartTempBlock.ToString());
            content.AppendLine(RampEndTemp.ToString());
            content.Append(TimeBlock.ToString());
            content.AppendLine(ClickButtonPanel.ToString());
            
            return content.ToString();
        }
        #endregion
    }
}
