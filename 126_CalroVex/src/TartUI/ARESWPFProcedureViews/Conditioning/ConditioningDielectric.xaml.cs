/*
 * Code-behind for a conditioning procedure view that wraps a conditioning view model built from a
 * results document, scalar values and limit pools, with no instrument. The view model is created
 * before the XAML content is built, and the view's text and thumbnail label both come from it.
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
  /// Interaction logic for ConditioningDielectric.xaml
  /// </summary>
  public partial class ConditioningDielectric : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningDielectric()
    {
      // This overload builds only the XAML content and assigns no view model itself.
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningDielectric(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
    {
      // The instrument argument is null because this constructor does not take an instrument.
      ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, null);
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
