/*
 * Event argument type adding no members to EventArgs, so handlers receive no change details.
 */
using System;
namespace CalroVex.CommonComponents.Graph.Legend
{
    public class LegendChangedEventArgs : EventArgs
    {
    }
}
