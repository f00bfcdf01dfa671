/*
 * View settings for the schedule view. It passes the view type to the base class as an int,
 * reports an ObjectName that is always empty through IPropertiesEdit, and holds a settable
 * table-view form reference.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Scheduling
{
    class ThermalScheduleViewSettings : AppViewSettingsBase, IPropertiesEdit
    {
        private readonly string name = "";

        public ThermalScheduleViewSettings(AppViewType viewType)
            : base((int)viewType)
        {
        }
        #region IPropertiesEdit Members

        public string ObjectName
        {
            get { return name; }
        }

        #endregion

        public TATableViewForm TvForm { get; set; }
    }
}
