/*
 * Hosts the extensional procedure editor. Each constructor creates an
 * AresOtherExtensionalViewModel from the document, scalars, limits and instrument before the XAML
 * content is built, and the two overloads differ only in the G2 or G3 instrument interface. There
 * is no parameterless constructor and no thumbnail override.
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
    public partial class OtherExtensional
    {
        #region Constructors

        public OtherExtensional(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // The view model is set first so it is present when InitializeComponent creates the
            // XAML-defined content.
            ViewModel = new AresOtherExtensionalViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OtherExtensional(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            ViewModel = new AresOtherExtensionalViewModel(doc, scalars, limits, instrument);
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
