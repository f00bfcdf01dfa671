using System.Configuration;

namespace CalroVex.UIComponents.Properties
{
    /// <summary>
    /// User settings of the UI components: the column and order the list views were last sorted
    /// by, kept so the next session restores them.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ListViewSortColumn
        {
            get { return (int)this[nameof(ListViewSortColumn)]; }
            set { this[nameof(ListViewSortColumn)] = value; }
        }

        /// <summary>
        /// A System.Windows.Forms.SortOrder stored as its number.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ListViewSortOrder
        {
            get { return (int)this[nameof(ListViewSortOrder)]; }
            set { this[nameof(ListViewSortOrder)] = value; }
        }
    }
}
