/*
 * Code-behind for a temperature-ramp flow view. It creates a flow view model from a results
 * document, scalar values, limit pools and the caller's instrument, then builds the XAML content.
 * ToString and the thumbnail label both defer to that view model.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using BaseViewEx = CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls.BaseViewEx;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
  /// <summary>
  /// Interaction logic for FlowTemperatureRampView.xaml
  /// </summary>
  public partial class FlowTemperatureRampView : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public FlowTemperatureRampView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public FlowTemperatureRampView(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
    {
      // This view uses the flow view model rather than the conditioning one, and it passes the
      // instrument through. The view model is assigned before InitializeComponent.
      ViewModel = new BaseAresFlowViewModel(doc, scalars, limits, instrument);
      InitializeComponent();
    }

    /// <summary>
    /// ToString
    /// </summary>
    public override string ToString()
    {
      return ViewModel.ToString();
    }

    /// <summary>
    /// GetThumbnailText
    /// </summary>
    public override string GetThumbnailText()
    {
      return ViewModel.ThumbnailString;
    }
  }
}
