/*
 * Rich text box that records a mouse position in client coordinates. A press sets
 * MouseClickPosition; while the button stays down each move overwrites it, and releasing stops the
 * tracking.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Graph.Controls
{
    public class RichTextBoxWithMiniToolWindow : RichTextBoxWithRendering
    {
        public Point MouseClickPosition { get; private set; }

        public string ToolWindowName { get; set; }

        private bool IsMouseDown { get; set; }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            MouseClickPosition = e.Location;
            IsMouseDown = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            IsMouseDown = false;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // If the mouse movement came when the button is pressed, the mouse is being dragged
            if (IsMouseDown)
            {
                // After a drag this holds the last pointer location, not the point where the press
                // began.
                MouseClickPosition = e.Location;
            }
            base.OnMouseMove(e);
        }
    }
}
