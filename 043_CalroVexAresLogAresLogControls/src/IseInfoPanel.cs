using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.AresLog.AresLogControls
{
    /// <summary>
    /// Lists the ISE registers of a TartDB (id, type and value); UpdateUI reads them again.
    /// </summary>
    public class IseInfoPanel : UserControl
    {
        private readonly ListView regList;

        public IseInfoPanel()
        {
            regList = new ListView();
            regList.Dock = DockStyle.Fill;
            regList.View = View.Details;
            regList.FullRowSelect = true;
            regList.Columns.Add("Reg", 60);
            regList.Columns.Add("Type", 120);
            regList.Columns.Add("Value", 300);
            Controls.Add(regList);
        }

        /// <summary>
        /// The database whose registers are shown; null shows nothing.
        /// </summary>
        public ISuperTartDB tart { get; set; }

        /// <summary>
        /// Reads the registers from the database and refreshes the list.
        /// </summary>
        public void UpdateUI()
        {
            if (tart == null || tart.Regs == null)
                return;

            RegValueSet regs = tart.Regs;
            if (regs.Count == 0)
                regs.FillUsedRegs();
            else
                regs.updateAllRegs();

            regList.BeginUpdate();
            try
            {
                regList.Items.Clear();
                foreach (RegValue reg in regs.Values)
                {
                    ListViewItem item = new ListViewItem(reg.ID.ToString());
                    item.SubItems.Add(reg.TC.ToString());
                    item.SubItems.Add(reg.ValueString(false));
                    regList.Items.Add(item);
                }
            }
            finally
            {
                regList.EndUpdate();
            }
        }
    }
}
