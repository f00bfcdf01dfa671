/*
 * Builds the extensional view in the "Other" group on a four-argument BaseAresOtherViewModel.
 * Unlike OtherAxial and OtherDETA, it has no parameterless constructor, so a view model is always
 * set before the XAML loads. ToString and the thumbnail text read from that model.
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
    /// Interaction logic for OtherExtensional.xaml
    /// </summary>
    public partial class OtherExtensional : BaseViewEx
    {
        public OtherExtensional(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {
            // The view model is created first so it exists when InitializeComponent builds the
            // controls.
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
