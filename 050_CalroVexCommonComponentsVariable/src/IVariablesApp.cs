using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Interface that allows clients to access variables properties and events.
    /// This should be used by components that need to access application-level information
    /// about variables - including access to the variable handler and units display changed events.
    /// </summary>
    public interface IVariablesApp
    {
        /// <summary>
        /// The entry point for the handler of the application's variables.
        /// </summary>
        IVariablesHandler VariablesHandler { get; }

        /// <summary>
        /// Raised when the names used to show units change.
        /// </summary>
        event EventHandler UnitDisplayNamesChanged;
    }
}
