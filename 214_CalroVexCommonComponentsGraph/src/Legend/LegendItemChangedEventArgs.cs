/*
 * Event data for legend changes: one class carries an item's index, a color-changed flag and its
 * old and new text, the other carries nothing.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Legend
{
    public class LegendItemChangedEventArgs : EventArgs
    {
        public bool ColorChanged { get; set; }
        public string OldText { get; set; }
        public string NewText { get; set; }
        public int ItemIndex { get; set; }
    }
    public class LegendChangedEventArgs : EventArgs
    {
    }
}
