using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.TmaUI.Options;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI
{
    /// <summary>
    /// InstrumentTmaUI.
    /// </summary>
    public class InstrumentTmaUI : MercuryInstrumentUI
    {
        /// <summary>
        /// Deticated classes for additional options
        /// </summary>
        private TmaOptionsItems _optionsItems = null;
        /// <summary>
        /// TMA App View Instance
        /// </summary>
        private TmaAppViewFactory _appViewFactory;

        /// <summary>
        /// App View Factory - used to create physical views - tabs, and so on.
        /// </summary>
        public override IAppViewFactory AppViewFactory
        {
            get
            {
                // The factory is created on first use and then reused.
                return _appViewFactory ?? (_appViewFactory = new TmaAppViewFactory(Instrument));
            }
        }

        /// <summary>
        /// Creates and adds Mercury options dialogs and options menus
        /// </summary>
        public override void AddOptionsDialogItems()
        {
            // Added once only, and only when the host application can take option pages.
            if (_optionsItems == null && MainApp.App is IOptionsHost)
            {
                _optionsItems = new TmaOptionsItems(Instrument);
                (MainApp.App as IOptionsHost).AddOptionItem(_optionsItems);
            }
        }

        public override object GetUIRequest()
        {
            if (_uiRequestQueue == null)
            {            //Create and hide, this force recalculation of code to use the right ribbon
                // The form is shown at zero opacity and then hidden so that its ribbon is fully
                // built before it is queued. Without this step the wrong ribbon could be used.
                _dialogWithRibbonInst = new TmaRibbonForm { Opacity = 0 };
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();
                // The queue is built only once, on the first request.
                _uiRequestQueue = new List<object> { (_dialogWithRibbonInst as TmaRibbonForm).Ribbon };
            }
            return base.GetUIRequest();
        }
    }
}
