/*
 * Builds a tab that holds the force/position calibration panel inside a group box, with an Exit
 * button that removes this view from its document. Unlike the analysis tab, the constructor looks
 * up no instrument or results, so the panel gets nothing from this class beyond the designer
 * setup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DocTabs {
    public partial class DMAForcePosCalTab : DocTabBase, ISpecialDispose {

        public DMAForcePosCalTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings) {
            InitializeComponent();
            Image = Properties.Resources.scalers16;
            Title = "DMAForcePositionCal";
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
            Doc.RemoveView(Settings);
        }


        /// <summary>
        /// Nested settings class that pairs the calibration view type with its object type id for
        /// the CalDocTabSettings base.
        /// </summary>
        public class DMAForcePosCalViewSettings : CalDocTabSettings {

            public DMAForcePosCalViewSettings() : base(AppViewType.DMAPositionForceCalibration, CommonComponents.InstrumentAres.ObjectTypeIds.DMAPositionForceCalibration) { }
        }
    }
}
