/*
 * Builds the express form of the temperature ramp iso-force view. It matches
 * OtherTemperatureRampIsoForce except that its BaseAresOtherViewModel is built with an extra true
 * argument after the instrument. ToString and GetThumbnailText read from that model.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherTemperatureRampIsoForceExpress.xaml
    /// </summary>
    public partial class OtherTemperatureRampIsoForceExpress : BaseViewEx
    {
        public OtherTemperatureRampIsoForceExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {
            // The trailing true is the only difference in model construction from the non-Express
            // view; the model is set before the XAML loads.
            this.ViewModel = new BaseAresOtherViewModel(doc, scalars, limits, instrument, true);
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
