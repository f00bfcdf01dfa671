/*
 * Returns a displayed results-log item by index, and the column definitions currently visible.
 */
using CalroVex.Common.LightListView;
using Trios.ResultsLogView;

namespace Trios.DocTabs
{
    #region internals

    internal interface IResultsLogList
    {
        IResultsLogItemDisplay GetDisplayedItem(int index);
        System.Collections.Generic.List<LightListColumnDefinition> GetVisibleColumns();
    } 

    #endregion
}
