/*
 * A ToolStrip that cannot be dragged by its grip: mouse down and move events over the grip are not
 * passed to the base class, and the cursor is always the default one.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CalroVex.Utils
{
    public class ToolStripNoDrag : ToolStrip
    {
        protected override void OnMouseDown(MouseEventArgs mea)
        {
            ToolStripItem tsi = this.GetItemAt(mea.Location);

            // Events over empty strip space, where no item is found, are also dropped.
            if (tsi != null)
            {
                // The grip's type is internal to Windows Forms, so it is matched by its full type
                // name.
                if (tsi.GetType().ToString() != "System.Windows.Forms.ToolStripGrip")
                    base.OnMouseDown(mea);
            }
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            ToolStripItem tsi = this.GetItemAt(mea.Location);

            if (tsi != null)
            {
                if (tsi.GetType().ToString() != "System.Windows.Forms.ToolStripGrip")
                    base.OnMouseMove(mea);
            }
        }

        /// <summary>
        /// The setter discards every value, so hovering over items never changes the cursor.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return Cursors.Default;
            }
            set
            {
                //prevent toolstripitems from changing cursor
            }
        }
    }
}
