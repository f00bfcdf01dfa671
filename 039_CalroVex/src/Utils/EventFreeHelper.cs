namespace CalroVex.Utils
{
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    ///     Detaches every event handler a WinForms component holds (controls, menus, tool strip
    ///     items), so a disposed component no longer keeps its subscribers alive.
    /// </summary>
    public static class EventFreeHelper
    {
        private static readonly PropertyInfo EventsProperty =
            typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        ///     Removes all handlers of all events of the component. A null component is ignored.
        /// </summary>
        public static void RemoveAllEventHandlers(Component component)
        {
            if (component == null)
            {
                return;
            }

            // Component keeps its handlers in one EventHandlerList; disposing the list drops them all.
            var events = EventsProperty?.GetValue(component, null) as EventHandlerList;
            events?.Dispose();
        }
    }
}
