/*
 * Code-behind for a WPF procedure view backed by an AresOtherOWChirpViewModel built from the
 * results document, scalar bucket, limits pools and instrument. The constructor keeps a typed
 * local reference to the view model, assigns it to ViewModel, builds the XAML, and only then calls
 * SetOWChirpEquation on it. That last step therefore runs after the view's elements exist. Text
 * for ToString and for the thumbnail is taken from the view model.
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
	/// Interaction logic for OtherOWCh.xaml
	/// </summary>
	public partial class OtherOWCh : BaseViewEx
	{
		public OtherOWCh()
		{
			InitializeComponent();
		}
		//*******************************************************************************

		public OtherOWCh(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
            // Held in a typed local because SetOWChirpEquation is called on the concrete type
            // after InitializeComponent; the ViewModel property is not used for that call.
            AresOtherOWChirpViewModel viewModel = new AresOtherOWChirpViewModel(doc, scalars, limits, instrument);
            this.ViewModel = viewModel;

            InitializeComponent();
            // Called last, once the view model is assigned and the XAML elements have been built.
            viewModel.SetOWChirpEquation();
		}

		//*******************************************************************************
		public override string ToString()
		{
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
