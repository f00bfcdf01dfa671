/*
 * A WinForms button whose text colour follows the mouse: white at rest, HoverButtonColor1 while
 * hovered, and a fixed orange while pressed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AsphaltAdd
{
  public class CustomButton : System.Windows.Forms.Button
  {

    /// <summary>
    /// Static, so one hover colour is shared by every CustomButton.
    /// </summary>
    public static Color HoverButtonColor1 { get; set; }

    protected override void InitLayout()
    {
      this.ForeColor = System.Drawing.Color.White;
      base.InitLayout();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      this.ForeColor = Color.FromArgb(254, 120, 0);
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Releasing the button sets the text back to white even while the pointer is still over it.
      this.ForeColor = Color.White;
      base.OnMouseUp(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      this.ForeColor = HoverButtonColor1;
      base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      this.ForeColor = Color.White;
      base.OnMouseLeave(e);
    }
  }
}
