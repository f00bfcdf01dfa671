using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;


namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for FlowRampLoopView.xaml
    /// </summary>
    public partial class FlowRampLoopView : BaseViewEx
    {
        #region CONSTRUCTORS
        /// <summary>
        /// This constructor is only for xaml support
        /// </summary>
        public FlowRampLoopView()
        {
            // Parameterless constructor for the XAML designer; ThixotropicLoop keeps its default
            // of false.
            InitializeComponent();
        }

        /// <summary>
        /// run-time constructor
        /// </summary>
        public FlowRampLoopView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool thixotropicLoop = false)
        {
            // Can't do following call from XAML because of constructor parameters
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            // ThixotropicLoop is get-only, so it can be set only here and must be set before
            // InitializeComponent for bindings to see it.
            ThixotropicLoop = thixotropicLoop;
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public FlowRampLoopView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool thixotropicLoop = false)
        {
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            ThixotropicLoop = thixotropicLoop;
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// The summary text comes unchanged from the base view.
        /// </summary>
        public override string ToString() => base.ToString();
        /// <summary>Whether this is a thixotropic loop</summary>
        public bool ThixotropicLoop { get; }
}
}
