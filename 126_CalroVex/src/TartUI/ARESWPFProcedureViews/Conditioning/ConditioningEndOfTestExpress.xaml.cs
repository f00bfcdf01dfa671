/*
 * Code-behind for two end-of-test procedure views that are set up the same way. Each passes the
 * results document, scalar values, limit pools and instrument into an end-of-test view model, then
 * builds its XAML content. Both take their thumbnail label from that view model. Only the express
 * view also routes ToString through it.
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
  /// Interaction logic for ConditioningEndOfTestExpress.xaml
  /// </summary>
  public partial class ConditioningEndOfTestExpress : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningEndOfTestExpress()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningEndOfTestExpress(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
    {
      // Unlike the conditioning views that pass null, this one hands the caller's instrument on to
      // the view model. The view model is assigned before InitializeComponent, so it already
      // exists while the XAML content is created.
      ViewModel = new BaseAresEndOfTestViewModel(doc, scalars, limits, instrument);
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
  /// Interaction logic for ConditioningEndOfTest.xaml
  /// </summary>
  public partial class ConditioningEndOfTest : BaseViewEx
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ConditioningEndOfTest(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars, List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
    {
      // This class has no parameterless constructor, so it can only be created with a document,
      // scalars, limits and an instrument. It has no ToString override, so it uses the one
      // inherited from BaseViewEx.
      ViewModel = new BaseAresEndOfTestViewModel(doc, scalars, limits, instrument);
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
