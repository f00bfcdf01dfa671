/*
 * Code-behind for a UV cure conditioning view. A conditioning view model is made from the
 * document, scalars and limits, with a null instrument, before the XAML is created. ToString and
 * the thumbnail label both defer to that view model.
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
  /// Interaction logic for ConditioningUVCure.xaml
  /// </summary>
  public partial class ConditioningUVCure : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningUVCure()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningUVCure(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
    {
      // No instrument is passed to this view model. It is set before InitializeComponent runs.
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
