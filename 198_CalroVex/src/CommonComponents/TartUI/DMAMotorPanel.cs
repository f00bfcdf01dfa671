/*
 * Fills the motor pane of the status bar on each tick with one message and icon, chosen from the
 * motor power flag, the motor status word and the current operation. The conditions are tested in
 * a fixed order of priority: power off, then status error bits, then the idle motor state, then
 * the kind of operation running, with the operation's own name as the last resort. Error cases
 * show the error icon, running operations the gear icon, and idle or preload states no icon.
 */
#region Using Directives


using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink.Toc09Def;
using OpId = CalroVex.ISLCode.BaseOp.OpId;



#endregion

namespace CalroVex.CommonComponents.TartUI
{
    public class DMAMotorPanel : TartOpStatPanel
    {
        #region Constants
        /// <summary>
        /// Status bits inside this mask are left out of the error test; any bit set outside it is
        /// shown as an error code.
        /// </summary>
        const uint ErrorBitMask = 0xF000000F;
        #endregion Constants

        #region Constructors

        /// <summary>
        /// Passes TOC_MOTOR to the base panel together with the label.
        /// </summary>
        public DMAMotorPanel(CalroVex.Utils.IStatusBarLabel theLabelIn) : base(TocDef.TOC_MOTOR, theLabelIn) { }

        #endregion Constructors

        #region Methods

        public override void Tick()
        {
            // With no instrument the label keeps its previous text and image.
            if (TartInstrument == null)
                return;

            // Status and power are read before the base tick, so every branch below judges the
            // same readings.
            uint motStatus = (uint)((SuperValue)TartInstrument.MotorControl.Bucket[TartScalar.toGuid(TocDef.TOC_MOTOR_STATUS)]).GetInt();
            bool motPowerState = TartInstrument.MotorControl.MotorPower;

            // Every branch below sets the label text, so any text the base tick writes is
            // replaced; the image is cleared first so only branches that pick an icon show one.
            base.Tick();
            ImageID = StatPanelImage.NoImage;
            if (!motPowerState)
            {
                TheLabel.Text = Properties.Resources.DMAStaBar_MotOff;
                ImageID = StatPanelImage.Error;
            }
            else if ((motStatus & ~ErrorBitMask) != 0)
            {
                // Example: status 0x80000120 keeps only 0x120, so the label shows the motor prefix
                // followed by "120".
                motStatus &= ~ErrorBitMask;
                TheLabel.Text = Properties.Resources.DMAStaBar_Mot + motStatus.ToString("X");
                ImageID = StatPanelImage.Error;
            }
            else if(opId == OpId.OP_NONE)
            {
                // Only the state bits are compared; lock and manual lock share one message, and
                // any other value gets the unknown text.
                uint motState = motStatus & MotorOp.MOT_STATE_BITS;
                if (motState == (uint)MotorOp.MOT_STATE.STATE_LOCK || motState == (uint)MotorOp.MOT_STATE.STATE_LOCK_MANUAL)
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotLock;
                else if (motState == (uint)MotorOp.MOT_STATE.STATE_FLOAT)
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotFloat;
                else if (motState == (uint)MotorOp.MOT_STATE.STATE_UNLOCK)
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotUnlock;
                else
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotUnknown;   //This is unexpected case
                ImageID = StatPanelImage.NoImage;
            }
            else if((int)opId == TartOp.TART_ISE_OP)
            {
                // The ISE loop type picks between preload, which keeps no icon, and creep, which
                // shows the gear.
                OpId statusOpId = (OpId)(TartInstrument.SuperTart.TartDic[TocDef.TOC_ISE_LOOP_TYPE] as TartValue).GetInt();
                if (statusOpId != OpId.OP_IDLE_ISE)
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotPreload;
                else
                {
                    TheLabel.Text = Properties.Resources.DMAStaBar_MotCreep;
                    ImageID = StatPanelImage.Gear_Run;
                }
            }
            else if((int)opId == OscOp.OP_BITS)
            {
                int oscMode = (TartInstrument.SuperTart.TartDic[TocDef.TOC_OSC_MODE] as TartValue).GetInt();
                // With this bit set, a stress mode of 1 picks the OSM text and any other value
                // OSS; without it the direct text is shown.
                if((oscMode & 128) == 128)  //new shear stress or strain control
                {
                    int oscStressMode = (TartInstrument.SuperTart.TartDic[TocDef.TOC_OSC_STRESS_MODE] as TartValue).GetInt();
                    TheLabel.Text = (oscStressMode == 1) ? Properties.Resources.DMAStaBar_OSM : Properties.Resources.DMAStaBar_OSS;
                }
                else
                {
                    TheLabel.Text = Properties.Resources.DMAStaBar_OSDirect;
                }
                ImageID = StatPanelImage.Gear_Run;
            }
            else if((int)opId == IseOsc2Op.OP_BITS)
            {
                TheLabel.Text = Properties.Resources.DMAStaBar_OSF;
                ImageID = StatPanelImage.Gear_Run;
            }
            else
            {
                // Any other operation shows its enum name after the motor prefix, or its number if
                // opId has no named value.
                TheLabel.Text = Properties.Resources.DMAStaBar_Mot + opId.ToString();
                ImageID = StatPanelImage.Gear_Run;
            }
        }

        #endregion Methods

    } // end of class DMAMotorPanel

} // end of namespace CalroVex.CommonComponents.TartUI
