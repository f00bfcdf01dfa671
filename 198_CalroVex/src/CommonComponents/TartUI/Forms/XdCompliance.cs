using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.Forms
{
    /// <summary>
    /// Transducer compliance form of the ARES and RSA calibration menus: the compliance
    /// measurement of RsaCompliance.
    /// </summary>
    public class XdCompliance : RsaCompliance
    {
        public XdCompliance(AresG2Instrument ares)
            : base(ares)
        {
        }
    }
}
