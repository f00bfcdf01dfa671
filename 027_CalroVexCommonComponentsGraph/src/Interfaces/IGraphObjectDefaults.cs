/*
 * Resets an object to its defaults, with events named for before and after the reset.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphObjectDefaults
    {
        void ResetToDefaults();
        event EventHandler<GraphObjectResetEventArgs> BeforeResetToDefaults;
        event EventHandler<GraphObjectResetEventArgs> AfterResetToDefaults;
    }
}
