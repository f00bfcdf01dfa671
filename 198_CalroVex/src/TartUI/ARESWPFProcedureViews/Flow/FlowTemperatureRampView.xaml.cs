using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
	/// <summary>
	/// Interaction logic for FlowTemperatureRampView.xaml
	/// </summary>
	public partial class FlowTemperatureRampView : BaseViewEx
	{
		/// <summary>
		/// REQUIRED -for XAML expression generator use only (no other use!)
		/// </summary>
		public FlowTemperatureRampView()
		{
			// Builds the visual tree only; no ViewModel is set here, so bindings stay unresolved
			// until one is assigned.
			this.InitializeComponent();
		}

		/// <summary>
		/// Constructor from business model data
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="scalars">the scalar value collection object</param>
		/// <param name="limits"></param>
		/// <param name="instrument"></param>
		public FlowTemperatureRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			// The view model is assigned before InitializeComponent so that bindings created while
			// the XAML loads see it rather than a null ViewModel.
			this.ViewModel = new AresWPFProcedureViewModels.BaseAresFlowViewModel(doc, scalars, limits, instrument);
			this.InitializeComponent();
		}

		/// <summary>
		/// The same for the ARES-G3 instrument.
		/// </summary>
		public FlowTemperatureRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
		{
			this.ViewModel = new AresWPFProcedureViewModels.BaseAresFlowViewModel(doc, scalars, limits, instrument);
			this.InitializeComponent();
		}

		/// <summary>
		/// Overrides only to defer to the base class and adds no text of its own.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}
	}
}
