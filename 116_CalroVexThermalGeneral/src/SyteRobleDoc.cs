/*
 * Holds a table-view document that records which table view it was opened for. It then builds a
 * single table view through the factory it inherits from ThermalExperimentDoc and makes that view
 * active. The tab icon can be set and replaces the base experiment icon.
 */
using System.Drawing;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
    public class SyteRobleDoc : ThermalExperimentDoc
    {
        readonly TableViewType viewType;

        public bool AllowLoadTableRows { get; set; }

        public TableViewType ViewType => viewType;

        public SyteRobleDoc(IThermalInstrument instrument, TableViewType viewType) : base(instrument)
        {
            this.viewType = viewType;
            CreateDefaultViews();
            TabImage = ThermalResources.Properties.Resources.TableView16;
        }

        /// <summary>
        /// Sealed because the constructor calls it, and an override in a subclass would run before
        /// that subclass's constructor body.
        /// </summary>
        public override sealed void CreateDefaultViews()
        {
            var settings = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Table);
            AddView(settings);
            ActiveView = settings;
        }

        public Image TabImage { get; set; }

        public override Image Image16 => TabImage;

        /// <summary>
        /// Only RunningQueue and DesignView get a view in SyteRobleTab; History makes its
        /// constructor throw.
        /// </summary>
        public enum TableViewType
        {
            RunningQueue, 
            DesignView, 
            History, 
        };
	}
}
