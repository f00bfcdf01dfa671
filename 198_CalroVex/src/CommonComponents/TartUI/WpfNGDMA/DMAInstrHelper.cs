using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Static helpers that read the fitted cooling accessory from the running application's
    /// instrument.
    /// </summary>
    internal class DMAInstrHelper
    {
        /// <summary>
        /// Reports the chiller attached to the DMA controller, or None when the instrument has no
        /// DMA controller.
        /// </summary>
        internal static DMAChillerAccessory ChillerType
        {
            get
            {
                AresG2Instrument instrument = ((IHasInstrument)MainApp.App).Instrument as AresG2Instrument;
                InstrumentAresG2.DMACommand.IDMAControl dmaCntrl = instrument.DMAControl;
                return dmaCntrl != null ? dmaCntrl.ChillerDevice : DMAChillerAccessory.None;
            }
        }

        /// <summary>
        /// True only when the fitted chiller is the GCA accessory; every other value, including
        /// None, gives false.
        /// </summary>
        internal static bool IsGCA
        {
            get
            {
                return (ChillerType == DMAChillerAccessory.GCA);
            }
        }
    }
}
