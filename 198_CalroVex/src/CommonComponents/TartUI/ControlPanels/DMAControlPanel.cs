/*
 * Turns clicks on the panel's buttons into DMAControlCmd values sent through the instrument's DMA
 * control. Toolbar buttons go through onButtonClick, and the set-gap button goes through
 * onSetPosition and doCmd. UpdateControlsState can be held off for a set number of ticks.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    public partial class DMAControlPanel : ARESControlPanelBase
    {
        public const string KeyStr = "DMAControlPanel";

        private readonly InstrumentAresG2.DMACommand.IDMAControl dmaControl;
        private readonly InstrumentAresG2.ITempControl tempControl;

        private bool inUpdateControlsState;

        /// <summary>
        /// While positive, each UpdateControlsState call uses up one tick and returns early; a
        /// value of 2 skips the next two calls.
        /// </summary>
        private int updateDeferTickCount = 0;

        public DMAControlPanel(InstrumentAresG2.AresG2Instrument instrument)
            : base(KeyStr, instrument)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.dmaControl = instrument.DMAControl;
            this.tempControl = instrument.TempControl;

            // Ensures a container exists before it is handed to the base helper.
            if (null == components) components = new System.ComponentModel.Container();
            base.InitializePanelHelper(instrument, components);

            inUpdateControlsState = false;
        }

        /// <summary>
        /// This constructor leaves dmaControl and tempControl null.
        /// </summary>
        public DMAControlPanel()
        { }

        protected override void UpdateControlsState()
        {
            //test for deferred update first
            if (this.updateDeferTickCount > 0)
            {
                --this.updateDeferTickCount;
                return;
            }

            inUpdateControlsState = true;

            inUpdateControlsState = false;       
        }

        protected override System.Windows.Forms.Control MasterForm
        {
            get { return this.mainPanel; }
        }
        #region  preemptive commands
        private bool doCmd(InstrumentAresG2.DMAControlCmd cmd )
        {
            // During a controls refresh, this reports success without sending the command.
            if (inUpdateControlsState)
                return true;

            return this.dmaControl.DoCmd(cmd);
        }
        #endregion preemptive commands


        private void onSetPosition(object sender, EventArgs e)
        {
           doCmd(InstrumentAresG2.DMAControlCmd.SetGap);
        }

        private void onButtonClick(object sender, EventArgs e)
        {
            if ((sender is ToolStripButton) == false)
                return;

            // The Tag must equal a DMAControlCmd member name, such as "ZeroGap"; TryParse is
            // case-sensitive here, and a Tag with no match sends nothing.
            String strCmd = (sender as ToolStripButton).Tag.ToString();
            InstrumentAresG2.DMAControlCmd ioCmd = InstrumentAresG2.DMAControlCmd.ZeroGap;
            if (Enum.TryParse<InstrumentAresG2.DMAControlCmd>(strCmd, out ioCmd))
                this.dmaControl.DoCmd(ioCmd);
        }
    }
}
