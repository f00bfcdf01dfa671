/*
 * Code-behind for a WPF procedure view backed by BaseAresOtherViewModel with its last argument set
 * to false. The constructor first passes the scalar bucket to
 * AresG3ProcedureFactory.EnsureOtherDetaDmaCorrelationAcqMode. It then creates the view model from
 * that same bucket and finally builds the XAML. ToString and the thumbnail text both come from the
 * view model.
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
	/// Interaction logic for OtherDETADMA.xaml
	/// </summary>
	public partial class OtherDETADMA : BaseViewEx
	{
		public OtherDETADMA()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public OtherDETADMA(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
            // Runs before the view model is constructed, so whatever this call sets in scalars is
            // already in the bucket when that bucket is handed over on the next line.
            AresG3ProcedureFactory.EnsureOtherDetaDmaCorrelationAcqMode(scalars);

            // False here and true in OtherAxialExpress; apart from that flag, both views build the
            // same view model type from the same arguments.
            this.ViewModel = new BaseAresOtherViewModel(doc, scalars, limits, instrument, false);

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
			// Passes the view model's ThumbnailString through unchanged.
			return this.ViewModel.ThumbnailString;
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
