/*
 * Supplies the RuboTGA-specific UI pieces to the shared Mercury instrument UI: a lazily created
 * view factory, a one-time options page, and the ribbon taken from a hidden RuboTGARibbonForm.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.RuboTGAUI.Options;
using CalroVex.Utils;

namespace CalroVex.Mercury.RuboTGAUI
{
    public class RuboInstrumentTGAUI : MercuryInstrumentUI
    {
        private RuboTGAOptionsItems _optionsItems;
        private RuboTGAAppViewFactory _appViewFactory;

        #region IInstrumentUI Members

        public override IAppViewFactory AppViewFactory
        {
            get
            {
                // Created on first access, bound to the current Instrument, and reused after that.
                return _appViewFactory ?? (_appViewFactory = new RuboTGAAppViewFactory(Instrument));
            }
        }

        public override void AddOptionsDialogItems()
        {
            // This guard keeps the page from being added twice and skips hosts that cannot show
            // options.
            if (_optionsItems == null && MainApp.App is IOptionsHost)
            {
                _optionsItems = new RuboTGAOptionsItems(Instrument);
                (MainApp.App as IOptionsHost).AddOptionItem(_optionsItems);
            }
        }
        #endregion

        #region Methods
        public override object GetUIRequest()
        {
            if (_uiRequestQueue == null)
            {
                _dialogWithRibbonInst = new RuboTGARibbonForm();

                (_dialogWithRibbonInst as RuboTGARibbonForm).Opacity = 0;

                // Showing and then hiding the form creates its window and controls, and the zero
                // opacity keeps it from flashing on screen.
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();

                // The queue is built only once, so later calls reuse the same ribbon.
                _uiRequestQueue = new List<object> { (_dialogWithRibbonInst as RuboTGARibbonForm).Ribbon };

            }
            return base.GetUIRequest();

        }


        #endregion

    }
}
