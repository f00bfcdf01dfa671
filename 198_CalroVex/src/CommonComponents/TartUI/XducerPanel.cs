/*
 * Describes the transducer range and mode from the control's bit flags for Ares2, Ares3 and RSA3
 * instruments. Other instruments show the error text, and a control that is not an
 * AresG2TransducerControl shows Off. The image is green whenever any flag bit is set, even when
 * the text remains the error text.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using InstrumentAresG2;
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class XducerPanel : AresG2StatPanelBase
    {
        private const string autoStr = "-Auto";

        [System.ComponentModel.Localizable(false)]
        private readonly string[] modeStr = new[] { "/Spr", "/FRT" };

        /// <summary>
        /// Indexed by the two-bit range field, so four entries cover the values 0–3.
        /// </summary>
        private readonly string[] rangeStrAres = new[]
        {
            Properties.Resources.Low, Properties.Resources.Mid, Properties.Resources.High, "Ares3"
        };

        private readonly string[] rangeStrRSA = new[]
        {
            Properties.Resources.Low, Properties.Resources.High, "RSA2", "RSA3"
        };

        public XducerPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }

        public override void Tick()
        {
            var instrument = this.Instrument as ITartInstrument;
            var bitFlags = 0;
            var xducerInfo = Properties.Resources.ErrorString;

            if (instrument != null &&
                (instrument.InstrType == TartInstrType.Ares2 ||
                 instrument.InstrType == TartInstrType.RSA3 ||
                 instrument.InstrType == TartInstrType.Ares3))
            {
                // Ares2 and Ares3 share one range table; RSA3 uses the other.
                var rangeStr = instrument.InstrType == TartInstrType.Ares2 || instrument.InstrType == TartInstrType.Ares3
                    ? this.rangeStrAres
                    : this.rangeStrRSA;

                var ac = instrument.TransducerControl as AresG2TransducerControl;
                if (ac != null)
                {
                    bitFlags = ac.BitFlags;
                    // Range text is built only when bits 0 and 1 are both set; otherwise the error
                    // text remains.
                    if ((bitFlags & 3) == 3)
                    {
                        var autoRange = ac.IsAutoRangeOn;
                        // Example: flags 0x27 (binary 100111) give range index 1 and mode index 1.
                        // An Ares unit with auto range on then shows the Mid text followed by
                        // -Auto and /FRT.
                        var rangeIdx = (bitFlags & 12) >> 2;
                        var modeIdx = (bitFlags & 32) == 32 ? 1 : 0;

                        var res = rangeStr[rangeIdx] + (autoRange ? autoStr : "");
                        xducerInfo = res + this.modeStr[modeIdx];
                    }
                }
                else
                {
                    xducerInfo = Properties.Resources.Off;
                }
            }

            ImageID = bitFlags != 0 ? StatPanelImage.Green : StatPanelImage.Blue;
            TheLabel.Text = "Xducer: " + xducerInfo;
        }
    }
}
