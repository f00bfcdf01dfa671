/*
 * Hosts the iso-strain temperature ramp editor. It builds the same AresOtherIsoViewModel as the
 * iso-force view from the document, scalars, limits and instrument, before the XAML content is
 * loaded. The two overloads differ only in the G2 or G3 instrument interface. There is no
 * thumbnail override, and ToString returns the base result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherTemperatureRampIsoStrain.xaml
    /// </summary>
    public partial class OtherTemperatureRampIsoStrain
    {
        #region Constructors

        // to be used at runtime
        public OtherTemperatureRampIsoStrain(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Assigned before InitializeComponent so the view model exists when the XAML content
            // is created.
            ViewModel = new AresOtherIsoViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OtherTemperatureRampIsoStrain(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            // The same argument pass-through and order as the G2 overload.
            ViewModel = new AresOtherIsoViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
