using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;



namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
	/// <summary>
	/// Interaction logic for FlowSweepView.xaml
	/// </summary>
	public partial class FlowSweepView : BaseViewEx
	{
        #region CONSTRUCTORS
        /// <summary>
        /// This constructor is only for xaml support
        /// </summary>
        public FlowSweepView()
        {
            // Parameterless constructor for the XAML designer; it leaves ViewModel unset.
            InitializeComponent();
        }

        /// <summary>
        /// run-time constructor
        /// </summary>
        public FlowSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Can't do following call from XAML because of constructor parameters
            ViewModel = new AresFlowSweepViewModel(doc, scalars, limits, instrument);
            // Runs after the sweep view model is assigned so bindings resolve against it during
            // load.
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public FlowSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            ViewModel = new AresFlowSweepViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }
        #endregion CONSTRUCTORS

        /// <summary>
        /// No thumbnail override here, so the summary comes from the base view.
        /// </summary>
        public override string ToString() => base.ToString();
    }
}
