/*
 * Code-behind for a setup view whose run-time constructors build a BaseAresOrthogonalViewModel for
 * an ARES-G2 or ARES-G3 instrument, then load the XAML; ToString comes from the base class.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Orthogonal
{
	/// <summary>
	/// Interaction logic for OSPTempRampView.xaml
	/// </summary>
	public partial class OSPTempRampView : BaseViewEx
	{
		/// <summary>
		/// The XAML-support path creates no view model.
		/// </summary>
		public OSPTempRampView()
		{
			InitializeComponent();
		}

		public OSPTempRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			// Set ahead of InitializeComponent so the view model exists when the XAML controls are
			// constructed.
			ViewModel = new BaseAresOrthogonalViewModel(doc, scalars, limits, instrument);
			InitializeComponent();
		}

		/// <summary>
		/// The same for the ARES-G3 instrument.
		/// </summary>
		public OSPTempRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
		{
			// Same view model type as the G2 overload; only the instrument interface differs.
			ViewModel = new BaseAresOrthogonalViewModel(doc, scalars, limits, instrument);
			InitializeComponent();
		}

		public override string ToString() => base.ToString();
	}
}
