/*
 * Exposes an Ares G2 instrument as an option item that is not available offline. The constructor
 * builds a one-entry sub-form array holding that instrument's sample options and captures its UI
 * instrument name, which becomes the title.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using CommonComponents.InstrumentAresG2;
    using CommonComponents.TartUI.Options;
    using Utils;

    public class AresG2OfflineOptions : IOptionItem
        {
        private readonly string instrumentName;

        public bool AvailableOffline { get; } = false;
        public AresG2OfflineOptions(AresG2Instrument ares)
            {
            this.OptionItems = new IOptionSubForm[1];
            this.OptionItems[0] = new AresSampleOptions(ares);
            // A direct cast, so an instrument that is not a TartInstrumentBase throws
            // InvalidCastException here.
            this.instrumentName = ((TartInstrumentBase)ares).TartUI.InstrumentName;
            }

        public String Title
        {
            get
            {
                return this.instrumentName;
            }
        }

        public IOptionSubForm[] OptionItems
        {
            get;
            set;
        }
    }
}
