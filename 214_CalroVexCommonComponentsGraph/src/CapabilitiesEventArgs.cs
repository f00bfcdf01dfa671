/*
 * Empty event data sent with Capabilities.Changed; it carries no detail of what changed.
 */
using System;

namespace CalroVex.CommonComponents.Graph {
    public class CapabilitiesEventArgs : EventArgs {
        public CapabilitiesEventArgs() {
        }
    }
}
