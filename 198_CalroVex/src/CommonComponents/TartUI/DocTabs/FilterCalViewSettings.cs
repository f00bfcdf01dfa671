/*
 * View settings for the filter calibration tab, passing its view type and a filter-cutoff object
 * type id to CalDocTabSettings.
 */
using CalroVex.Utils;


namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class FilterCalViewSettings : CalDocTabSettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FilterCalViewSettings()
            : base(AppViewType.FilterCal, CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds.CalFilterCutoff)
        { }
    }
}
