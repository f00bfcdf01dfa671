/*
 * Code-behind for two options views, an express one and a plain one, with identical code. Each has
 * a parameterless constructor that only builds the XAML, and a constructor that first creates a
 * conditioning view model from the document, scalars and limits with a null instrument. ToString
 * and the thumbnail label are both delegated to that view model.
 */
using System.Collections.Generic;
using BaseViewEx = CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls.BaseViewEx;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
  /// <summary>
  /// Interaction logic for ConditioningOptionsExpress.xaml
  /// </summary>
  public partial class ConditioningOptionsExpress : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningOptionsExpress()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningOptionsExpress(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
    {
      // The instrument is passed as null. The view model is assigned before the XAML is created.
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


  /// <summary>
  /// Interaction logic for ConditioningOptions.xaml
  /// </summary>
  public partial class ConditioningOptions : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningOptions()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningOptions(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
    {
      // This constructor matches the express view's constructor line for line, with the same null
      // instrument and the same ordering.
      ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, null);
      InitializeComponent();
    }

    /// <summary>
    /// ToString
    /// </summary>
    public override string ToString()
    {
      // The view's text is whatever the view model reports.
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
