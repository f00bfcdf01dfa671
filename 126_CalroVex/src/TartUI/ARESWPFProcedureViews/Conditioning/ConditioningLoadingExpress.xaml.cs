/*
 * Code-behind for two loading views, an express one and a plain one. Both build a conditioning
 * view model from a results document, scalar values, limit pools and the caller's instrument, and
 * both take their thumbnail label from it. The express view also has a parameterless constructor
 * and routes ToString through the view model. The plain one keeps the inherited ToString.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using BaseViewEx = CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls.BaseViewEx;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
  /// <summary>
  /// Interaction logic for ConditioningLoadingExpress.xaml
  /// </summary>
  public partial class ConditioningLoadingExpress : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningLoadingExpress()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningLoadingExpress(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
    {
      // Unlike the other conditioning views shown, this view passes the real instrument instead of
      // null. The view model is set before InitializeComponent, so it is in place while the XAML
      // content is built.
      ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, instrument);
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


  /// <summary>
  /// Interaction logic for ConditioningLoading.xaml
  /// </summary>
  public partial class ConditioningLoading : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningLoading(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
    {
      // This is the same setup as the express view. There is no parameterless overload, so an
      // instrument, which may itself be null, must always be supplied.
      ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, instrument);
      InitializeComponent();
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
