/*
 * Reports whether a view is initialized, exposes an initialization event, and loads settings.
 */
using System;

namespace Trios.DocTabs
{
    internal interface IViewInitialized
    {
        bool IsViewInitialized { get; }

        event EventHandler ViewInitialized;

        void EnsureSettingsLoaded();
    }
}
