/*
 * Empty event data passed by Capabilities when it raises its Changed event.
 */
using System;

namespace CalroVex.CommonComponents.Graph
{
    public class CapabilitiesEventArgs : EventArgs
    {
    }
}
