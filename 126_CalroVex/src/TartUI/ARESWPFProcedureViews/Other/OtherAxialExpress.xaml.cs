/*
 * Code-behind for a WPF procedure view that pairs its XAML with a BaseAresOtherViewModel created
 * with its last argument set to true. The full constructor assigns the view model before
 * InitializeComponent, so the view model already exists while the XAML elements are built. The
 * parameterless constructor builds the XAML alone. Both text outputs, the general ToString and the
 * thumbnail text, come straight from the view model with nothing added here.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
	/// <summary>
	/// Interaction logic for OtherAxialExpress.xaml
	/// </summary>
	public partial class OtherAxialExpress : BaseViewEx
	{
		public OtherAxialExpress()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public OtherAxialExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			// The trailing true is the only argument that differs from OtherDETADMA, which passes
			// false to the same constructor.
			this.ViewModel = new BaseAresOtherViewModel(doc, scalars, limits, instrument, true);

			InitializeComponent();
		}

		//*******************************************************************************

		public override string ToString()
		{
			return (ViewModel).ToString();
		}

		//*******************************************************************************

		public override string GetThumbnailText()
		{
			// Returns the view model's ThumbnailString as is, with no formatting added by the
			// view.
			return this.ViewModel.ThumbnailString;
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
