/*
 * Adds the TGA-specific UI to the shared Mercury instrument UI. It builds the view factory lazily,
 * registers an options page with the host once, and on the first UI request fills the base class's
 * request queue with the ribbon from a hidden ribbon form.
 */
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.AppCommonContainer;
using CalroVex.Mercury.TGAUI.Options;
using CalroVex.Utils;
using CalroVex.General;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;

namespace CalroVex.Mercury.TGAUI
{
	public class MercuryInstrumentTGAUI : MercuryInstrumentUI
	{
		private MercuryTgaOptionsItems _optionsItems;		
		private MercuryTGAAppViewFactory _appViewFactory = null;

		#region IUIHandler overrides
		public override IAppViewFactory AppViewFactory
		{
			get
			{
				return _appViewFactory ?? (_appViewFactory = new MercuryTGAAppViewFactory(Instrument));
			}
		}

		public override void AddOptionsDialogItems()
		{
			// Runs at most once: the null check blocks repeat registration, and nothing is added
			// when the host does not accept option items.
			if ((_optionsItems == null) && (MainApp.App is Utils.IOptionsHost))
			{
				_optionsItems = new MercuryTgaOptionsItems(Instrument);
				(MainApp.App as Utils.IOptionsHost).AddOptionItem(_optionsItems);
			}
		}

        public override object GetUIRequest()
        {
            // Only the first call builds the form. Showing it at zero opacity keeps the brief Show
            // from being seen before it is hidden again. The queue then holds its ribbon, so later
            // calls skip this block and go straight to the base.
            if (_uiRequestQueue == null)
            {
                _dialogWithRibbonInst = new TgaRibbonForm();
                _dialogWithRibbonInst.Opacity = 0;
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();
                _uiRequestQueue = new List<object>() { (_dialogWithRibbonInst as TgaRibbonForm).Ribbon };
            }

            return base.GetUIRequest();
        }

		#endregion
	}
}
