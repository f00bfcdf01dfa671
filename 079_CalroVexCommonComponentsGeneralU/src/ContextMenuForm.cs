using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Borderless pop-up window, like a context menu, that shows one control (a picker) filling
    /// it at a screen location. It hides itself when it loses the focus.
    /// </summary>
    public class ContextMenuForm : Form
    {
        private Control _containedControl;

        public ContextMenuForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
        }

        /// <summary>
        /// Puts the control in the window, filling it, in place of any control put there before.
        /// </summary>
        public void SetContainingControl(Control control)
        {
            if (_containedControl != null)
            {
                Controls.Remove(_containedControl);
            }
            _containedControl = control;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }

        /// <summary>
        /// Shows the window, owned by owner's form, with its top left corner at the screen
        /// location and the given width; the height is the window's own.
        /// </summary>
        public void Show(Control owner, Point screenLocation, int width)
        {
            Form ownerForm = owner != null ? owner.FindForm() : null;
            Bounds = new Rectangle(screenLocation, new Size(width, Height));
            if (ownerForm != null && ownerForm != this)
            {
                Show(ownerForm);
            }
            else
            {
                Show();
            }
            Activate();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Escape)
            {
                Hide();
                e.Handled = true;
            }
        }
    }
}
