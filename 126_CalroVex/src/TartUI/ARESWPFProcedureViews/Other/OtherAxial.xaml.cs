/*
 * Builds an axial view in the "Other" procedure group on a BaseAresOtherViewModel. The constructor
 * takes the results document, scalars, limits pools and instrument, and the view's text comes from
 * that model. The same pattern is repeated in OtherDETA, OtherExtensional and the temperature ramp
 * views.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.Misc;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherAxial.xaml
    /// </summary>
    public partial class OtherAxial : BaseViewEx
    {
        /// <summary>
        /// Only loads the XAML; no view model is set, so ToString and GetThumbnailText rely on one
        /// being assigned later.
        /// </summary>
        public OtherAxial() { InitializeComponent(); }
        public OtherAxial(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {
            // Uses the four-argument BaseAresOtherViewModel constructor and assigns it before
            // InitializeComponent.
            this.ViewModel = new BaseAresOtherViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        public override string ToString()
        {
            return this.ViewModel.ToString();
        }
        public override string GetThumbnailText()
        {
            return this.ViewModel.ThumbnailString;
        }
    }
}
