/*
 * Builds the express form of the temperature ramp iso-strain view. It is identical to
 * OtherTemperatureRampIsoStrain apart from passing true as a fifth argument to
 * BaseAresOtherViewModel. ToString and the thumbnail text come from that model.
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
    /// Interaction logic for OtherTemperatureRampIsoStrainExpress.xaml
    /// </summary>
    public partial class OtherTemperatureRampIsoStrainExpress : BaseViewEx
    {
        public OtherTemperatureRampIsoStrainExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {
            // The added true matches OtherTemperatureRampIsoForceExpress; the model exists before
            // the controls are built.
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
