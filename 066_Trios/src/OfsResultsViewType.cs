using CalroVex.Utils;

namespace Trios
{
    /// <summary>
    /// View types of a results template's views: an empty view (skipped when views are added)
    /// and a data table view.
    /// </summary>
    internal static class OfsResultsViewType
    {
        public const int Empty = (int)AppViewType.Base;
        public const int DataTable = (int)AppViewType.DataTableGridView;
    }
}
