using System.Collections.Generic;

namespace CalroVex.Utils
{
    /// <summary>
    /// Defines TabSet object in the Trios Application.  Mostly responsible for interacting with the data structure (1/2 of a doublely linked list).
    /// This interface has nothing to do with UI.
    /// </summary>
    public interface IDocTabHost
    {
        /// <summary>
        /// Removes one tab. IDocTab.DeleteTab implementations call this for their own tab.
        /// </summary>
        bool Delete(IDocTab tabToDelete);

        /// <summary>
        /// Delete all document tabs
        /// </summary>
        /// <returns>
        /// bool value indicating whether the call all views succeeded.
        /// </returns>
        bool DeleteAll();

        /// <summary>
        /// Remove all the tabs except for the specified "tab" or "docTab".
        /// </summary>
        /// <param name="tab"></param>
        /// <returns>
        /// bool value indicating whether the call all views succeeded.
        /// </returns>
        bool DeleteAllButOne(IDocTab tab);

        /// <summary>
        /// Adds a tab. Returns whether it was added.
        /// </summary>
        bool Add(IDocTab docTab);

        /// <summary>
        /// This method is used to set one of the tabs to be "active," which means the view is currently exposed.
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="alwaysActivate">
        /// Indicate whether to alwaysActivate
        /// </param>
        void MakeActive(IDocTab tab, bool alwaysActivate, IDocTab oldTab = null);

        /// <summary>
        /// Get the current active tab.  If no visible active tab is present then -1 is returned.
        /// </summary>
        int ActiveTab { get; }

        /// <summary>
        /// Tab names listed by position. Count gives how many there are.
        /// </summary>
        List<string> TabNames { get; }

        /// <summary>
        /// Get the number of tabs.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Index runs from 0 to Count - 1. ActiveTab returns -1 when no visible tab is active.
        /// </summary>
        IDocTab this[int index] { get; }

        /// <summary>
        /// Mirrors IAppDocEx.HideSingleTab.
        /// </summary>
        bool HideSingleTab { get; set; }
    }
}
