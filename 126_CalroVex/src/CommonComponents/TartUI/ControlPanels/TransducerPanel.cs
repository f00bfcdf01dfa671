using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using CalroVex.CommonComponents.TartUI.G3.Options;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.TartUI.ControlPanels.helpers;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
    public partial class TransducerPanel : ARESControlPanelBase
    {

        public const string KeyStr = "TransducerPanel";

        private readonly bool bIsRSA;

        private readonly AresG3TransducerControl transducerCntrl;
        private bool inUpdate;
        private bool rangeDropOpen;
        private int xdModeSkip; // used to skip updates from instr while UI is setting mode

        public TransducerPanel(AresG3Instrument instrument)
            : base(KeyStr, instrument)
        {
            InitializeComponent();

            bIsRSA = instrument.InstrType == TartInstrType.RSA3;


            transducerCntrl = instrument.TransducerControl as AresG3TransducerControl;

            // Hide torque controls on RSA
            Link_TransducerPanelStatus2_E.Visible = !bIsRSA;
            torqueModeCombo.Visible = !bIsRSA;
            tqTransLbl.Visible = !bIsRSA;

            removeTareTransducerButton.Click += OnRemoveTareTransducerClick;
            tareTransducerButton.Click += OnTareTransducerClick;
            OptionButton.Click += OptionButton_Click;
            OptionButton.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + AresMainOptions.PanelName;

            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            // components may be null when the designer created no container, so one is made before
            // the helper receives it.
            InitializePanelHelper(instrument, components);

            // resize combos
            calcComboWidth(xducerRangeCombo);
            calcComboWidth(normalModeCombo);
            calcComboWidth(torqueModeCombo);

            // Runs after the width calculation, so the RSA combo keeps the width sized for all
            // three entries.
            if (bIsRSA)
                xducerRangeCombo.Items.RemoveAt(1);
            //Collapse advanced user settings
            expanderAdvanced.ExpandedState = false;
        }

        protected override void UpdateControlsState()
        {
            // After the UI sends a range or mode command, the next few polls are dropped so stale
            // instrument state does not snap the combos back before the instrument applies it.
            if (xdModeSkip > 0)
            {
                xdModeSkip--;
                return;
            }

            // Setting SelectedIndex here raises SelectedIndexChanged; inUpdate makes those
            // handlers ignore it so a poll never sends a command back to the instrument.
            inUpdate = true;
            if (!rangeDropOpen)
            {
                int bitFlags = transducerCntrl.BitFlags;
                normalModeCombo.SelectedIndex = ((bitFlags & 32) == 32) ? 0 : 1;
                // Bit 32 set selects normal-mode index 0, bit 16 set selects torque-mode index 0;
                // either bit clear selects index 1. Skipped while a dropdown is open so a poll
                // does not overwrite the user's pick.
                torqueModeCombo.SelectedIndex = ((bitFlags & 16) == 16) ? 0 : 1;
            }


            // update transducer range display - normal and Torque both set based on XD RANGE
            if (!rangeDropOpen)
            {
                int range = transducerCntrl.XdRange;
                // RSA list has no mid entry, so high range sits at index 1.
                if (bIsRSA && range == 2)
                    range = 1;
                // Only writes on change, to avoid raising SelectedIndexChanged on every poll.
                if (range != xducerRangeCombo.SelectedIndex)
                    xducerRangeCombo.SelectedIndex = range;
            }


            // RSA has no torque transducer, so the primary status slot shows normal force and the
            // second slot stays unused.
            if (bIsRSA)
                transducerCntrl.Bucket[TartScalarIds.TransducerPanelStatus].SetValue(formatNormalStatus());
            else   // not RSA
            {
                transducerCntrl.Bucket[TartScalarIds.TransducerPanelStatus].SetValue(formatTorqueStatus());
                transducerCntrl.Bucket[TartScalarIds.TransducerPanelStatus2].SetValue(formatNormalStatus());
            }
            UpdateTransducerStatusText();
            inUpdate = false;
        }


        /// <summary>
        /// Format torque transducer status controls.
        /// </summary>
        private string formatTorqueStatus()
        {
            // Values outside the table, including negatives, fall back to showing the raw number.
            int mode = transducerCntrl.Bucket[TartScalarIds.CntrlXducerTqMode].GetInt();
            if (mode >= 0 && mode < torqueStatStrings.Length)
                return torqueStatStrings[mode];
            return "TorqueStatus: " + mode;
        }

        /// <summary>
        /// Index is the torque mode built in UpdateTransducerStatusText: 0 off, 1-3 spring by
        /// range, 4-6 FRT by range, plus 8 when auto-range is on. Entries 7 and 15 are reached by
        /// no value that method sets.
        /// </summary>
        private readonly string[] torqueStatStrings = new[]
        {
            "Torque: Off", "Torque: Low Range Spring", "Torque: Mid Range Spring", "Torque: High Range Spring",
                "Torque: Low Range FRT", "Torque: Mid Range FRT", "Torque: High Range FRT", "Torque: Error",
                "Torque: Off", "Torque: AutoRange Low Spring", "Torque: AutoRange Mid Spring",
                "Torque: AutoRange High Spring", "Torque: AutoRange Low FRT", "Torque: AutoRange Mid FRT",
                "Torque: AutoRange High FRT", "Torque: Error"
        };

        /// <summary>
        /// Format Normal Transducer status controls.
        /// </summary>
        private string formatNormalStatus()
        {
            int mode = transducerCntrl.Bucket[TartScalarIds.CntrlXducerNormalMode].GetInt();
            if (mode >= 0 && mode < normalStatStrings.Length)
                return normalStatStrings[mode];
            return "NprmalStatus: " + mode;
        }

        /// <summary>
        /// Index is the normal mode from UpdateTransducerStatusText: 0 off, 1 spring, 2 FRT; entry
        /// 3 is reached by no value it sets.
        /// </summary>
        private readonly string[] normalStatStrings = new[]
        {
            "Normal: Off", "Normal: Spring", "Normal: FRT", "Normal: Error"
        };


        protected override System.Windows.Forms.Control MasterForm
        {
            get { return mainPanel; }
        }

        private void stopACQ_Click(object sender, EventArgs e)
        {
            transducerCntrl.DoCmd(XDucerCommand.BreakAcquisition);
        }


        private void tareNormalForceButton_Click(object sender, EventArgs e)
        {
            transducerCntrl.DoCmd(bIsRSA ? XDucerCommand.ZeroNormalForce : XDucerCommand.FrtZeroNormalForce);
        }

        private void clearNormalForce_Click(object sender, EventArgs e)
        {
            transducerCntrl.DoCmd(bIsRSA ? XDucerCommand.ClearNormalForce : XDucerCommand.ResetTareAxial);
        }

        private void zeroDSPTorqueButton_Click(object sender, EventArgs e)
        {
            // The motor is released before the torque zero is sent; this order is kept.
            IMotorControl mtrControl = Instrument.MotorControl;
            mtrControl.DoCmd(MotorControlCmd.Release);
            transducerCntrl.DoCmd(XDucerCommand.ZeroTorque);
        }

        private void onXducerRangeChng(object sender, EventArgs e)
        {
            if (!inUpdate)
            {
                int index = xducerRangeCombo.SelectedIndex;
                if (bIsRSA && index == 1)
                    index = 2;
                transducerCntrl.DoXducerRange(index);
                xdModeSkip = 3; // skip next couple instr updates
            }
        }

        private void onDropXducerRange(object sender, EventArgs e)
        {
            // Shared by all three combos, so one flag covers whichever list is open.
            rangeDropOpen = true;
        }

        private void onDropClosedXducerRange(object sender, EventArgs e)
        {
            rangeDropOpen = false;
        }


        private void onXdModeComboChng(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (!inUpdate && combo != null)
            {
                int mode = 0;
                // Normal index 1 sends 8, index 0 sends 4; torque index 1 sends 2, index 0 sends
                // 1. Only one axis is sent per change.
                if (combo.Name == normalModeCombo.Name)
                    mode = normalModeCombo.SelectedIndex == 1 ? 8 : 4;
                else if (combo.Name == torqueModeCombo.Name)
                    mode = torqueModeCombo.SelectedIndex == 1 ? 2 : 1;
                transducerCntrl.DoAcqSettings((uint)mode);
                xdModeSkip = 3;
            }
        }

        /// <summary>
        /// Starts at -1 so the first poll always writes both modes.
        /// </summary>
        private int oldBitFlags = -1;
        private int oldXdRange = -1;
        private bool oldAutoRange;
        private void UpdateTransducerStatusText()
        {
            int bitFlags = transducerCntrl.BitFlags;
            int xdRange = transducerCntrl.XdRange;
            bool autoRange = transducerCntrl.IsAutoRangeOn;
            // Bucket modes are rewritten only when the flags, range or auto-range state change.
            if (oldBitFlags == bitFlags && oldXdRange == xdRange && oldAutoRange == autoRange)
                return;
            oldBitFlags = bitFlags;
            oldXdRange = xdRange;
            oldAutoRange = autoRange;
            bool isTorqueOn = (bitFlags & 1) == 1;
            bool isNormalForceOn = (bitFlags & 2) == 2;
            bool isTorqueTareOff = (bitFlags & 16) == 16;
            bool isNormalTareOff = (bitFlags & 32) == 32;
            int torqueMode = 0; // torque off
            if (isTorqueOn)
                torqueMode = 1 + transducerCntrl.XdRange + (isTorqueTareOff ? 3 : 0);
            // Auto-range adds 8 even when torque is off, giving 8, which the table also shows as
            // off.
            if (transducerCntrl.IsAutoRangeOn)
                torqueMode += 8;
            // Doing modes differently than torque because of instrument differences.
            int normalMode = 0; // normal force off
            if (isNormalForceOn)
                normalMode += isNormalTareOff ? 2 /* frt */: 1 /* spring */;

            transducerCntrl.Bucket[TartScalarIds.CntrlXducerTqMode].SetValue(torqueMode);
            transducerCntrl.Bucket[TartScalarIds.CntrlXducerNormalMode].SetValue(normalMode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
