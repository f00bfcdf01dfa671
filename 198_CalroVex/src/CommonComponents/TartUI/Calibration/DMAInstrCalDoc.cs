/*
 * Describes the DMA instrument calibration entry with fixed strings and images and a header from
 * instrumentNameSerial. Its run state cannot be changed while the instrument is running.
 */
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAInstrCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType => AresCalDocType.DMAInstrCal;

        public override string Title => Resources.DMAInstrCalDoc_ShortTitle;

        public override string Description => Resources.DMAInstrCalDoc_Description;

        /// <summary>
        /// Static access to the same gears image that Image16 returns, usable without an instance.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears; }
        }

        public override Image Image16 => Resources.gears;

        public override string Header => instrumentNameSerial("");

        public override Image Image32 => Resources.NGDMA;

        public override CalDocRunState DocState
        {
            get { return base.DocState; }
            set
            {
                // Ignored while TartInstr.IsRunning is true; otherwise the value goes to the base.
                if (!TartInstr.IsRunning) base.DocState = value;
            }
        }
    }
}
