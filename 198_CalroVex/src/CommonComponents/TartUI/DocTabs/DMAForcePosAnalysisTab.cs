/*
 * Builds a dockable tab holding a force/position analysis panel, and as soon as the tab is created
 * it passes the running instrument and the document's results to that panel. The constructor lays
 * out the controls first and then calls initCalculate, so the panel has its data when first shown.
 * The Exit button removes this view from its document.
 */
using System;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DocTabs {
    public partial class DMAForcePosAnalysisTab : DocTabBase, ISpecialDispose {
        private ITartInstrument instr;

        public DMAForcePosAnalysisTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings) {
            InitializeComponent();
            Image = Properties.Resources.scalers16;
            Title = "DMAForcePositionCal";

            initCalculate();
        }

        /// <summary>
        /// Runs the panel's analysis only when the application exposes an ITartInstrument and the
        /// document is an IResults; otherwise the panel is left untouched. Both paths return false,
        /// and the constructor discards the value.
        /// </summary>
        private bool initCalculate() {
            if (MainApp.App is IHasInstrument) {
                if ((MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults) {
                    instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    IResultsFile rf = (Doc as IResults).Results;
                    dmaForcePosAnalysisPanel1.DoAnalysis(instr, rf);
                }
            }
            return false;
        }


        #region SpecialDispose methods

        public void SpecialDispose(bool disposing) {
            if (disposing) {
                DisposeForm();
                DisconnectEvents();
            }
        }
        private void DisposeForm() { }

        private void DisconnectEvents() { }

        #endregion
        private void onExit(object sender, EventArgs e) {
            // Passing this tab's own Settings tells the document which view to remove.
            Doc.RemoveView(Settings);
        }


    }
    public class DMAForcePosAnalysisViewSettings : CalDocTabSettings {

        public DMAForcePosAnalysisViewSettings()
            : base(AppViewType.DMAPositionForceGraph, CommonComponents.InstrumentAres.ObjectTypeIds.DMAPositionForceAnalysis) {
        }

    }
}
