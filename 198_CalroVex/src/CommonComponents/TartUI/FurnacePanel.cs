/*
 * Shows the furnace or RH accessory name followed by a temperature status word. Tick and
 * tempStatusString both use isTempFault, which rereads the fault bit map on each access. A fault
 * gives the error image and fault text, and an open furnace gives multi-x and the open text. When
 * the furnace is closed and not faulted, the chiller's pause mode or the control-status bits
 * choose the text.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using InstrumentAresG2;
    using InstrumentAresG2.DMACommand;
    using ResultsHandler.InstrumentGeneral;
    using CalroVex.AresLink.Toc09Def;
    using CalroVex.Utils;

    public class FurnacePanel : StatBarDMA
    {
        public FurnacePanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            // The RH accessory name is used only when the chiller device is RHC; any other device
            // shows the furnace name.
            string text = DmaControl.ChillerDevice == DMAChillerAccessory.RHC ?
                              Properties.Resources.DMAPanelMain_RHAccy :
                              Properties.Resources.DMAPanelMain_Furnace;

            if (isTempFault)
            {
                ImageID = StatPanelImage.Error;
            }
            else
            {
                ImageID = DmaControl.IsFurnaceClosed ? StatPanelImage.GraySphere : StatPanelImage.Multi_x;
            }

            TheLabel.Text = string.Format("{0}:{1}",text, tempStatusString);
        }

        /// <summary>
        /// Checks run in priority order: fault, open, paused chiller, then control-status values 2,
        /// 4 and 8, lowest first. A status of 6 therefore reads on-temp, not low. If none of these
        /// is set the suffix is empty and the label ends with a colon.
        /// </summary>
        private string tempStatusString
        {
            get
            {
                if (isTempFault)
                {
                    return Properties.Resources.DMAPanelMain_Fault;
                }
                if (!DmaControl.IsFurnaceClosed)
                {
                    return Properties.Resources.DMAPanelMain_Open;
                }
                if (DmaControl.ChillerMode == DMAChillerMode.Pause)
                {
                    return Properties.Resources.DMAPanelMain_Standby;
                }

                int tempStat = getTocDefInt(TocDef.tocControlStatus);

                if ((tempStat & 2) == 2)
                {
                    return Properties.Resources.DMAPanelMain_OnTemp;
                }
                else if ((tempStat & 4) == 4)
                {
                    return Properties.Resources.DMAPanelMain_TempLow;
                }
                else if ((tempStat & 8) == 8)
                {
                    return Properties.Resources.DMAPanelMain_TempHi;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// True when bit 11 (0x0800) of the fault bit map is set.
        /// </summary>
        private bool isTempFault
        {
            get
            {
                int faultCode = getTocDefInt(TocDef.tocCpFaultBitMap);
                return (faultCode & 0x0800) != 0;
            }
        }
    }
}
