using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Scheduling
{
    /// <summary>
    /// Document tab of the sequence schedule: shows the scheduled sequences of the instrument in
    /// a grid. The schedule list and its grid are shared (static), so the schedule form and the
    /// list itself can refresh the grid whether or not the tab is open.
    /// </summary>
    public class ThermalScheduleTab : DocTabBase
    {
        /// <summary>
        /// The scheduled sequences; loaded from the instrument's schedule file when a tab opens.
        /// </summary>
        public static ScheduleItemList ScheduleItemList { get; } = new ScheduleItemList();

        /// <summary>
        /// The grid that shows ScheduleItemList.
        /// </summary>
        public static ScheduleTabControl TabCtrl { get; } = new ScheduleTabControl();

        public ThermalScheduleTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = ThermalResources.Properties.Resources.Schedule;
            Image = ThermalResources.Properties.Resources.schedule16;

            ScheduleItemList.LoadScheduleList();
            TabCtrl.Dock = DockStyle.Fill;
            Controls.Add(TabCtrl);
            TabCtrl.RefreshDataGridView();
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ThermalScheduleViewSettings(AppViewType.TitleSchedule);
        }
    }

    /// <summary>
    /// Grid of the scheduled sequences (ThermalScheduleTab.ScheduleItemList).
    /// </summary>
    public class ScheduleTabControl : UserControl
    {
        private readonly DataGridView _grid;

        public ScheduleTabControl()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoGenerateColumns = true,
            };
            Controls.Add(_grid);
        }

        /// <summary>
        /// Shows the current contents of the schedule list.
        /// </summary>
        public void RefreshDataGridView()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshDataGridView));
                return;
            }
            _grid.DataSource = null;
            _grid.DataSource = new List<ScheduleItem>(ThermalScheduleTab.ScheduleItemList);
        }
    }
}
