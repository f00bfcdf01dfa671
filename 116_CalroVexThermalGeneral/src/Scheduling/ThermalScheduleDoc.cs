/*
 * The schedule tab's document. Its constructor stores the schedule16 image, which Image16 returns
 * as the tab icon, and adds one TitleSchedule view made by the view factory, which becomes the
 * active view.
 */
using System.Drawing;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Scheduling
{
    public class ThermalScheduleDoc : ThermalExperimentDoc
    {
        public ThermalScheduleDoc(IThermalInstrument instrument)
            : base(instrument)
        {
            TabImage = CalroVex.ThermalResources.Properties.Resources.schedule16;
            CreateDefaultViews();
        }

        /// <summary>
        /// Called from the constructor. Because it is sealed, no subclass override can run before
        /// that subclass is constructed.
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            IAppViewSettings siw = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.TitleSchedule);
            AddView(siw);
            ActiveView = siw;
        }

        public Image TabImage { get; set; }

        public override Image Image16
        {
            get
            {
                return TabImage;
            }
        }
    }
}
