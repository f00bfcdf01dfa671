/*
 * Builds the axial procedure view. The parameterless constructor only loads the XAML. The other
 * constructors, one for each instrument interface, wrap the results document, scalars, limits and
 * instrument in an AresOtherAxialViewModel and set it as ViewModel before loading the XAML.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherAxial.xaml
    /// </summary>
    public partial class OtherAxial
    {
        public OtherAxial()
        {
            InitializeComponent();
        }

        public OtherAxial(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CommonComponents.InstrumentAresG2.ITartInstrument instrument)
        {
            // ViewModel is assigned before InitializeComponent, so it is already in place while
            // the XAML elements are created.
            ViewModel = new AresOtherAxialViewModel(doc, scalars, limits, instrument);

            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OtherAxial(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            ViewModel = new AresOtherAxialViewModel(doc, scalars, limits, instrument);

            InitializeComponent();
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
