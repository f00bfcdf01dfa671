/*
 * Code-behind for a WPF procedure view. It builds an AresOtherArbitraryWaveViewModel from the
 * results document, scalar bucket, limits pools and instrument, then feeds it values taken from
 * controls declared in the XAML. The full constructor keeps a fixed order. First it creates and
 * assigns the view model. Then InitializeComponent builds the named elements. Only after that are
 * the signal length, the expander's Tag text and the image control's guid text pushed into the
 * view model. ToString hands off to the view model's own text.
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
using System.Text;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
	/// <summary>
	/// Interaction logic for OtherArbitraryWave.xaml
	/// </summary>
	public partial class OtherArbitraryWave : BaseViewEx
	{
		/// <summary>
		/// Builds only the XAML; no view model is created on this path.
		/// </summary>
		public OtherArbitraryWave()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public OtherArbitraryWave(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			var viewModel = new AresOtherArbitraryWaveViewModel(doc, scalars, limits, instrument);
			this.ViewModel = viewModel;

			// Must run before the three calls below. expander1 and qpo are fields that
			// InitializeComponent fills in, and they are null before it runs.
			InitializeComponent();
            viewModel.SetTotalLengthOfSignal();
            // The Tag is cast directly to string. A Tag holding any other type throws
            // InvalidCastException, while a null Tag passes through as null.
            viewModel.SetTextScalar((string)expander1.Tag);
            viewModel.SetImageTextScalar(qpo.ImageGuidText);

        }

		//*******************************************************************************

		public override string ToString()
		{
			return (ViewModel).ToString();
		}


		//*******************************************************************************

		public override string GetThumbnailText()
		{
			var b = new ThumbBuilder(this.ViewModel, ", ");
			StringBuilder returnString = new StringBuilder();
			returnString.Append(string.Empty);
			return returnString.ToString();
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
