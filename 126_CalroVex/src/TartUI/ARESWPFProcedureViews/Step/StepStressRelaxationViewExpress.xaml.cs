/*
 * Code-behind for a WPF step procedure view that takes the same four inputs as
 * StepStressRelaxationView and builds the same BaseAresStepViewModel type from them. Its
 * constructor assigns the view model before InitializeComponent, so the view model is already in
 * place while the XAML elements are created. The parameterless constructor only builds the XAML.
 * All text this view produces, both ToString and the thumbnail text, is read from the view model.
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

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
	/// <summary>
	/// Interaction logic for StepStressRelaxationViewExpress.xaml
	/// </summary>
	public partial class StepStressRelaxationViewExpress : BaseViewEx
	{
		public StepStressRelaxationViewExpress()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public StepStressRelaxationViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			// Assigned ahead of InitializeComponent so the view model already exists when the XAML
			// elements are built.
			this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);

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
			// Returns the view model's ThumbnailString without change.
			return this.ViewModel.ThumbnailString;
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
