/*
 * Shows a temperature status word from the tocTempStatBitmap value, registering both it and the
 * current-temperature entry in the SuperTart table on first use. Status bits are tested in a fixed
 * order. OnTemp appears only when none of the off, fill, low or high conditions hold, and Service
 * users also see the current reading.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using General;
    using Utils;

    public class TempStatPanel : TartOpStatPanel
    {
        private readonly UserLevels userLevel;

        public TempStatPanel(UserLevels level, IStatusBarLabel theLabelIn)
            : base(AresLink.Toc09Def.TocDef.tocTempStatBitmap, theLabelIn)
        {
            // The image is fixed here; Tick only changes the text.
            ImageID = StatPanelImage.thermometer;
            this.userLevel = level;
        }

        public override void Tick()
        {
            if (TartInstrument != null)
            {
                if (!TartInstrument.SuperTart.TartDic.HasKey(AresLink.Toc09Def.TocDef.tocCurTemp))
                {
                    TartInstrument.SuperTart.TartDic.Add(AresLink.Toc09Def.TocDef.tocCurTemp, true);
                }

                var curTemp = TartInstrument.SuperTart.TartDic.GetTV(AresLink.Toc09Def.TocDef.tocCurTemp).GetFloat();
                if (!TartInstrument.SuperTart.TartDic.HasKey(this.TD))
                {
                    TartInstrument.SuperTart.TartDic.Add(this.TD, true);
                }

                if (TartInstrument.SuperTart.TartDic.HasKey(this.TD))
                {
                    string tStr;
                    var sta = TartInstrument.SuperTart.TartDic.GetTV(this.TD).GetInt();
                    // Priority order: bit 8 (256) wins over everything. Bit 13 (8192) shows
                    // LN2Fill only while bit 4 (16) is clear. Then bit 2 (4) means low and bit 3
                    // (8) means high. Example: 8192+16+4 = 8212 skips the fill case and reads
                    // TempLow.
                    if ((sta & 256) == 256)
                    {
                        tStr = "TempOff";
                    }
                    else if ((sta & 8192) == 8192 &&
                             (sta & 16) != 16)
                    {
                        tStr = "LN2Fill";
                    }
                    else if ((sta & 4) == 4)
                    {
                        tStr = "TempLow";
                    }
                    else if ((sta & 8) == 8)
                    {
                        tStr = "TempHi";
                    }
                    else
                    {
                        // The reading is added only when NotZeroish holds and the user is Service,
                        // for example "OnTemp[25.3]".
                        if (curTemp.NotZeroish() && this.userLevel == UserLevels.Service)
                        {
                            tStr = string.Format("OnTemp[{0}]", curTemp);
                        }
                        else
                        {
                            tStr = "OnTemp";
                        }
                    }

                    TheLabel.Text = tStr;
                }
            }
        }
    }
}
