using CalroVex.AppCommonContainer;
using CalroVex.AppCommonContainerUI;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The common UI handler of the Mercury instruments (DSC, TGA, SDT, TMA, SA, Rubo TGA). Each
    /// instrument UI derives from it and supplies its own view factory, options items and ribbon.
    /// </summary>
    public class MercuryInstrumentUI : AppInstrumentUI
    {
        private AppNavigationHistoryView _experimentsView;
        private AppNavigationHistoryView _calibrationView;

        /// <summary>
        /// Answers the owner-drawn Experiments pane (the bootstrapper's control panel and tool strip) and
        /// Calibration pane (its calibration panel), each made once, as the base answers History;
        /// every other pane is the base's.
        /// </summary>
        public override object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            if ((container != null) && (contextKey == "Experiments" || contextKey == "Calibration"))
            {
                toolStrip = null;
                addedByOwner = false;
                var bootstrapper = (CalroVex.MercuryCommonBootstrapper.Bootstrapper)((AppCommonInstrument)Instrument).Bootstrapper;
                if (contextKey == "Experiments")
                {
                    return (_experimentsView ?? (_experimentsView = new AppNavigationHistoryView(bootstrapper.ControlPanel, bootstrapper.ToolStripPanel))).Panel;
                }
                return (_calibrationView ?? (_calibrationView = new AppNavigationHistoryView(bootstrapper.CalibrationPanel, null))).Panel;
            }
            return base.GetOwnerDrawnPane(container, contextKey, out addedByOwner, out toolStrip);
        }
    }
}
