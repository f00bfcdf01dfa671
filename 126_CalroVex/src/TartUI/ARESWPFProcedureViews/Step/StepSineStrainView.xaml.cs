/*
 * Code-behind for a WPF step procedure view that attaches a BaseAresStepViewModel, built from the
 * results document, scalar bucket, limits pools and instrument, to its XAML. The view model is
 * assigned before InitializeComponent, so it already exists while the XAML elements are built. The
 * parameterless constructor builds the XAML without one. The view holds no state or logic of its
 * own: ToString and the thumbnail text are both read from the view model.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using System.Windows;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
	/// <summary>
	/// Interaction logic for StepSineStrainView.xaml
	/// </summary>
	public partial class StepSineStrainView : BaseViewEx
	{
		public StepSineStrainView()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public StepSineStrainView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);

			InitializeComponent();
		}

		//*******************************************************************************

		public override string ToString()
		{
			// Delegates entirely to the view model, so changing what this view reports means
			// changing BaseAresStepViewModel.ToString, which other step views here also call.
			return (ViewModel).ToString();
		}

		//*******************************************************************************

		public override string GetThumbnailText()
		{
			// Returns the view model's ThumbnailString unchanged.
			return this.ViewModel.ThumbnailString;
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
