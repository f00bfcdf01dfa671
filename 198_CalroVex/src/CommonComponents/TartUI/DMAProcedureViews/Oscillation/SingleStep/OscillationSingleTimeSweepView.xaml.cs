/*
 * Code-behind for a single-step oscillation time sweep form. The constructor creates a
 * BaseDMAProcedureViewModel from the results document, procedure and limit pools. ToString renders
 * the form's blocks as text and names the selected sampling mode. It writes the sampling interval
 * and point-count blocks only when they are visible.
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
    /// Interaction logic for OscillationSingleTimeSweepView.xaml
    /// </summary>
    public partial class OscillationSingleTimeSweepView
    {
        #region Constructor

        public OscillationSingleTimeSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            StringBuilder content = new StringBuilder();
            content.Append(ParamBlock.ToString());
            content.AppendLine(FreqBlock.ToString());
            content.AppendLine(Duration.ToString());
            content.Append(AutoTensionBlock.ToString());
            // The sampling-mode line is the title's content, then ": ", then the content of
            // whichever of the two sampling options is taken as selected.
            content.Append(SamplingModeTitle.Content.ToString() + ": ");
            // IsChecked is a nullable bool, so only an explicit true selects option 0. False and
            // null (indeterminate) both report option 1.
            if (Link_ProcedureSamplingRateType_0.IsChecked == true)
            {
                content.AppendLine(Link_ProcedureSamplingRateType_0.Content.ToString());
            }
            else
                content.AppendLine(Link_ProcedureSamplingRateType_1.Content.ToString());

            // Each of these two blocks is added only when IsVisible is true, which also requires
            // the view itself to be displayed.
            if (SamplingIntervalBlock.IsVisible)
                content.AppendLine(SamplingIntervalBlock.ToString());
            if (NumberOfPointsBlock.IsVisible)
                content.AppendLine(NumberOfPointsBlock.ToString());
            
            content.AppendLine(ClickButtonPanel.ToString());

            return content.ToString();
        }
        #endregion 
    }
}
