using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Multi-signal polling response for the Control Panel UI.
    /// Returns current values for a requested list of signal names.
    /// </summary>
    public class ControlPanelSignalsResponse
    {
        public bool Success { get; set; }
        public ControlPanelSignalsData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// Container for the list of requested signal values
    /// </summary>
    public class ControlPanelSignalsData
    {
        /// <summary>
        /// No initializer, so Signals is null until a handler assigns it.
        /// </summary>
        public List<ControlPanelSignalItem> Signals { get; set; }
    }

    /// <summary>
    /// A single signal result from the multi-signal poll
    /// </summary>
    public class ControlPanelSignalItem
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Nullable, so a signal without a current value can be reported as null.
        /// </summary>
        public double? Value { get; set; }
    }
}
