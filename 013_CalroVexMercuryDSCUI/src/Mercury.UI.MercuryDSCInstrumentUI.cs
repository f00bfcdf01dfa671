/*
 * Mercury DSC instrument UI that builds its view factory on first use, adds the DSC options to the
 * app's options host once, and queues the DSC ribbon as its first UI request.
 */
using System;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.Mercury.DSCUI.Options;
using CalroVex.Mercury.GeneralUI;

namespace CalroVex.Mercury.DSCUI
{
    public class MercuryInstrumentDSCUI : MercuryInstrumentUI
    {
        #region class members
        MercuryDSCOptionsItems _optionsItems;

        protected MercuryDSCAppViewFactory _appViewFactory;
        public override IAppViewFactory AppViewFactory
        {
            get
            {
                // Created on first access and reused after that.
                return _appViewFactory ?? (_appViewFactory = new MercuryDSCAppViewFactory(Instrument));
            }
        }

        #endregion

        #region class methods
        public override void AddOptionsDialogItems()
        {
            // need to add the options widget to the options dialog
            if (_optionsItems == null && MainApp.App is IOptionsHost)
            {
                _optionsItems = new MercuryDSCOptionsItems(Instrument);
                (MainApp.App as IOptionsHost).AddOptionItem(_optionsItems);
            }
        }

        // Creates the main instrument ribbon.
        public override object GetUIRequest()
        {
            // use the default if one has not been created.
            if (_uiRequestQueue == null)
            {
                _dialogWithRibbonInst = new DscRibbonForm();
                // Zero opacity keeps the show-then-hide cycle invisible while the form and its
                // ribbon controls are created.
                _dialogWithRibbonInst.Opacity = 0d; // make it invisible.
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();

                // The queue is built only once, so later calls go straight to the base
                // implementation.
                _uiRequestQueue = new List<Object>();

                _uiRequestQueue.Add((_dialogWithRibbonInst as DscRibbonForm).Ribbon);
            }

            return base.GetUIRequest();
        }
        #endregion
    }
}
