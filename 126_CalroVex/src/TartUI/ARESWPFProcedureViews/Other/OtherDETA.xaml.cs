/*
 * Builds the DETA view in the "Other" group around a BaseAresOtherViewModel made from the
 * document, scalars, limits pools and instrument. Its ToString and thumbnail text are taken
 * straight from the view model, as in OtherAxial.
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
    /// Interaction logic for OtherDETA.xaml
    /// </summary>
    public partial class OtherDETA : BaseViewEx
    {
        /// <summary>
        /// Loads the XAML without setting a view model; the text overrides dereference ViewModel.
        /// </summary>
        public OtherDETA() { InitializeComponent(); }
        public OtherDETA(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {
            // The four-argument view model is assigned before InitializeComponent runs.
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
