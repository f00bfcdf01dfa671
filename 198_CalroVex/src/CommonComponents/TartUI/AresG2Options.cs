/*
 * Builds the option pages for one Ares G2 or DMA instrument, choosing the pages by instrument type
 * and titling the set with the instrument's name.
 */
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Options;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// Instrument options container.
    /// </summary>
    public class AresG2Options : IOptionItem
    {
        #region IOptionItem Members

        public bool AvailableOffline { get; } = false;

        private readonly string instrumentName;
        public string Title
        {
            get
            {
                return instrumentName;
            }
        }

        public IOptionSubForm[] OptionItems { get; set; }

        #endregion

        public AresG2Options(AresG2Instrument ares)
        {
            bool isDMA = ares.InstrumentType == InstrumentType.DMA;
            int i = 0;
            // Six slots fit the non-DMA set of Main, Info, Hw, Cal, Sample and Gap pages. A DMA
            // instrument fills only four (Info, DMATest, Cal, Sample), so anything reading
            // OptionItems finds the last two slots null.
            this.OptionItems = new IOptionSubForm[6];

            if (!isDMA)
                this.OptionItems[i++] = new AresMainOptions(ares); //Username, UI options, IP and ExcitTemp
            
            this.OptionItems[i++] = new AresInfoOptions(ares);  //Diagnositics
            if (isDMA)
                this.OptionItems[i++] = new DMATestOptions(ares);//DMA GlobalCfg, DMA Accessory Test Cfg
            else
                this.OptionItems[i++] = new AresHwOptions(ares); //Diagnositcs-Service
            
            this.OptionItems[i++] = new AresCalOptions(ares);   //Diagnositics-Calibration
            this.OptionItems[i++] = new AresSampleOptions(ares); //Diagnositics-Sample
            if (isDMA==false)
                this.OptionItems[i++] = new AresGapOptions(ares);   //Diagnositics-Gap
            // The title is read once here, so later changes to the instrument name do not change
            // Title.
            this.instrumentName = ares.TartUI.InstrumentName;
        }
    }
}
