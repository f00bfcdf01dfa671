using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Subclasses <see cref="TextBoxBase"/> and provides a simple notification
    /// of mouse coordinates when clicked.
    /// </summary>
    public class RichTextBoxWithMiniToolWindow : RichTextBoxWithRendering
    {
        #region Public methods

        /// <summary>
        /// Gets the last known mouse click position.
        /// </summary>
        public Point MouseClickPosition { get; private set; }
        
        /// <summary>
        /// Gets or sets the name of the tool window that will be displayed.
        /// </summary>
        public string ToolWindowName { get; set; }

        #endregion

        #region Protected methods

        /// <summary>
        /// Updates the mouse coordinates.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Recorded before the base call so that any MouseDown subscriber already sees the
            // press position.
            MouseClickPosition = e.Location;
            IsMouseDown = true;

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Updates the mouse coordinates once the left button is released.
        /// </summary>
        /// <param name="mevent">The event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Cleared before the base call so that handlers raised by the base no longer treat
            // moves as a drag.
            IsMouseDown = false;
            base.OnMouseUp(mevent);
        }

        /// <summary>
        /// Updates the mouse coordinates when the left button is pressed and the mouse
        /// is moved.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {           
            // While a button is held, the position follows the pointer, so after a drag it holds
            // the last point reached rather than the press point.
            if (IsMouseDown)
            {
                MouseClickPosition = e.Location;
            }

            base.OnMouseMove(e);
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Gets or sets a value indicating whether the left mouse button is clicked
        /// or not.
        /// </summary>
        private bool IsMouseDown { get; set; }

        #endregion
    }
}
