/*
 * Event data carrying one selected point, which stays mutable through its public setter.
 */
using System;
using System.Drawing;

namespace CalroVex.Common.LightListView
{
    public class SelectionEventArgs : EventArgs
    {
        public Point SelectedPoint { get; set; }
        public SelectionEventArgs(Point selectionIn)
        {
            SelectedPoint = selectionIn;
        }
    }
}
