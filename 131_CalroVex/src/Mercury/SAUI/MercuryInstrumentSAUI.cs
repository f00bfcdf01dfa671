/*
 * Adds SA-specific UI on top of the Mercury instrument UI. It builds the view factory lazily,
 * registers the options pages once, and seeds the UI request queue with a hidden ribbon form's
 * ribbon before the base class serves the request.
 */
namespace CalroVex.Mercury.SAUI
{
    using System.Collections.Generic;
    using GeneralUI;
    using MercurySaContainerUI.Options;
    using Utils;

    public class MercuryInstrumentSAUI : MercuryInstrumentUI
    {
        private MercurySaOptionsItems _optionsItems;
        private MercurySAAppViewFactory _appViewFactory;

        public override IAppViewFactory AppViewFactory => _appViewFactory ?? (_appViewFactory = new MercurySAAppViewFactory(Instrument));

        public override void AddOptionsDialogItems()
        {
            // The null check stops the options item from being registered twice. If the app is not
            // an options host, nothing is stored and a later call can try again.
            if (_optionsItems == null && MainApp.App is IOptionsHost)
            {
                _optionsItems = new MercurySaOptionsItems(Instrument);
                (MainApp.App as IOptionsHost).AddOptionItem(_optionsItems);
            }
        }

        public override object GetUIRequest()
        {
            if (_uiRequestQueue == null)
            {
                // Showing the form at zero opacity and hiding it at once builds it without it
                // appearing visibly. Its ribbon then becomes the single queued UI request.
                _dialogWithRibbonInst = new SaRibbonForm
                                        {
                                            Opacity = 0
                                        };
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();
                _uiRequestQueue = new List<object> { ((SaRibbonForm)_dialogWithRibbonInst).Ribbon };
            }

            return base.GetUIRequest();
        }
    }
}
