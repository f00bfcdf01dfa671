/*
 * Shows a column of DataCells, one per TocDef in tdsAres, above a button that reports the Tart run
 * state. Init stores the Tart source, builds the cells and starts the timer. Each tick then has
 * every cell update itself from Tart and recolours the button from SmStatus. A second Init call
 * adds a second set of cells.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
    public partial class DataCellContainer : UserControl
    {
        //-------------------------------------
        /// <summary> Tart state </summary>
        private enum TartState
        {
            Unknown,
            Offline,
            Idle,
            Run,
            Error,
            Break
        }

        /// <summary>
        /// Holds the same cells as flowLayoutPanel1, in tdsAres order, so each tick can update them
        /// without walking the panel's controls.
        /// </summary>
        private readonly List<DataCell> dataCells = new List<DataCell>();
        /// <summary>
        /// The order here is the top-down display order of the cells in the panel.
        /// </summary>
        private readonly TocDef[] tdsAres = new TocDef[] {
            TocDef.StmodeType , TocDef.CmdParamLongTest,
            TocDef.CmdArgUint32_0,TocDef.CmdArgUint32_1,
            TocDef.CmdArgDouble_0,
            TocDef.CmdArgInt_0,TocDef.CmdArgInt_1,
            TocDef.StmdRemoteFile,TocDef.StmdRemoteErr,
            TocDef.StmodeStatus
        };

        public DataCellContainer()
        {
            // Stays Unknown until the first tick after Init, matching the button's initial text.
            CurrState = TartState.Unknown;
            InitializeComponent();
        }

        /// <summary> Current State </summary>
        private TartState CurrState { get; set; }

        /// <summary> Tart object to read </summary>
        public ISuperTartDB Tart { get; set; }

        // ------------------------------------------------------------
        public void Init(ISuperTartDB tart)
        {
            Tart = tart;

            int len = tdsAres.Length;
            // Layout is suspended while the cells are added, so the panel lays out once rather
            // than once per cell.
            SuspendLayout();
            for (int i = 0; i < len; i++)
            {
                DataCell dc = new DataCell();
                dc.TD = tdsAres[i];
                dataCells.Add(dc);

                flowLayoutPanel1.Controls.Add(dc);
            }
            ResumeLayout();

            // Ticks start only once Tart and the cells are in place.
            timer1.Enabled = true;
        }
        private void updateStateBtn()
        {
            // The unboxing cast requires SmStatus to be boxed as uint; any other type throws
            // InvalidCastException inside the timer tick.
            uint state = (uint)Tart.GetObject(TocDef.SmStatus);

            // Status 1 is Run, 4 is Break and 2 is Error; every other value, such as 0 or 3, shows
            // as Idle.
            if (state == 1)
                CurrState = TartState.Run;
            else if (state == 4)
                CurrState = TartState.Break;
            else if (state == 2)
                CurrState = TartState.Error;
            else
                CurrState = TartState.Idle;

            startBtn.Text = CurrState.ToString();
            switch (CurrState)
            {
                case TartState.Error:
                    startBtn.BackColor = System.Drawing.Color.Tomato;
                    break;
                case TartState.Idle:
                    startBtn.BackColor = System.Drawing.Color.Gold;
                    break;
                case TartState.Offline:
                    startBtn.BackColor = System.Drawing.Color.Gray;
                    break;
                case TartState.Run:
                    startBtn.BackColor = System.Drawing.Color.LightGreen;
                    break;
                case TartState.Break:
                    startBtn.BackColor = System.Drawing.Color.YellowGreen;
                    break;
                case TartState.Unknown:
                default:
                    startBtn.BackColor = System.Drawing.Color.Cyan;
                    break;
            }
        }
        private void onTick(object sender, EventArgs e)
        {
            if (Tart != null)
            {
                foreach (DataCell d in dataCells)
                    d.Update(Tart);

                updateStateBtn();
            }
        }
    }
}
