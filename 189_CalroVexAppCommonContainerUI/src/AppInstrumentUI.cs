using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using TAUtils = CalroVex.Utils;
using CalroVex.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using AppCommonContainer = CalroVex.AppCommonContainer;
using ThermalResources = CalroVex.ThermalResources.Properties;

namespace CalroVex.AppCommonContainerUI
{
    /// <summary>
    /// This is the App CommonContainer class that extends the basic IUIHandler.
    /// </summary>
    public class AppInstrumentUI : IUIHandler
    {
        protected System.Collections.Generic.List<object> _uiRequestQueue;
        protected System.Windows.Forms.Form _dialogWithRibbonInst;
        private AppNavigationHistoryView _historyView;
        private CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument _instrument;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public AppInstrumentUI()
        {
        }

        /// <summary>
        /// Creating a dynamic Options Dialog Panel.
        /// </summary>
        public virtual void AddOptionsDialogItems()
        {
        }

        /// <summary>
        /// This is only as a way for the Container to ask if there are any UI requests
        /// for the container to do a Form.
        /// </summary>
        /// <returns>Only clears the UI Trigger Queue generated after a Run was initiated.</returns>
        public virtual object GetUIRequest()
        {
            object retObj = null;

            // Instrument must be set before this is called, or a null reference is thrown.
            if (Instrument.IsOnline)
            {
                AddOptionsDialogItems();
            }

            // _uiRequestQueue is never created in this class, so a subclass has to assign it
            // before this method runs.
            if (_uiRequestQueue.Count == 0)
            {
                // Once no requests are pending, the ribbon dialog is closed, disposed and cleared
                // so it is not closed twice.
                if (_dialogWithRibbonInst != null)
                {
                    _dialogWithRibbonInst.Close();
                    _dialogWithRibbonInst.Dispose();
                    _dialogWithRibbonInst = null;
                }
            }

            if (_uiRequestQueue.Count > 0)
            {
                // Requests come out in first-in, first-out order, one per call; an empty queue
                // yields null.
                retObj = _uiRequestQueue[0];
                _uiRequestQueue.RemoveAt(0);
            }

            return retObj;
        }

        /// <summary>
        /// Get the UI pane that will be owner drawn.
        /// </summary>
        /// <param name="container">The Dock Container.</param>
        /// <param name="contextKey">Key value of the control that is to be added by the Container.</param>
        /// <param name="addedByOwner">Indicates that the ownerDrawn wants to do the Addition.</param>
        /// <param name="toolStrip">If a toolstrip was used to do the containing.</param>
        /// <returns></returns>
        public virtual object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            object retObs = null;
            toolStrip = null;
            addedByOwner = false;
           
            // Only the "History" key with a non-null container gets a pane; every other request
            // returns null.
            if ((container != null) && (contextKey == "History"))
            {
                // The history view is built once and reused, so repeated requests return the same
                // panel.
                if (_historyView == null)
                {
                    // The cast requires Instrument to be an AppCommonInstrument, and the toolstrip
                    // host is left empty by passing null.
                    _historyView = new AppNavigationHistoryView(((AppCommonContainer.AppCommonInstrument)Instrument).Bootstrapper.HistoryPanel,null);
                    _historyView.Instrument = ((AppCommonContainer.AppCommonInstrument)Instrument);
                    // Called directly because the form is never shown, so its Load event would not
                    // create and activate the history document.
                    _historyView.OnFormLoad(null, null);

                    ((AppCommonContainer.AppCommonInstrument)Instrument).ToolWindowProvider = new AppCommonContainer.CreateToolWindow(CreateToolWindow);
                }
                // Only the inner panel is handed to the container; addedByOwner stays false, so
                // the container adds it.
                retObs = _historyView.Panel;
            }


            return retObs;
        }

        /// <summary>
        /// Creates a view factory.
        /// </summary>
        /// <returns>A new AppViewFactory instance.</returns>
        public virtual TAUtils.IAppViewFactory AppViewFactory
        {
            // Each read builds a new factory bound to the current Instrument.
            get { return new AppViewFactory(Instrument); }
        }

        /// <summary>
        /// The Instrument in use.
        /// </summary>
        public virtual CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument
        {
            get { return _instrument; }
            set { _instrument = value; }
        }
    

        /// <summary>
        /// Create ToolWindow 
        /// </summary>
        /// <param name="bootstrapper">bootstrapper</param>
        /// <returns>IDockCntrl</returns>
        public TAUtils.IDockCntrl CreateToolWindow(AppCommonBootstrapper.Bootstrapper bootstrapper)
        {
            // Each call creates a new properties panel that hosts the bootstrapper's history
            // properties panel.
            return new HistoryTablePropertiesPanel(bootstrapper.HistoryPropertiesPanel);
        }
    }
}
