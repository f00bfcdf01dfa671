/*
 * A header control that shows a label and a picture box over a fixed background image; its two
 * properties pass straight through to the label text and the picture, and the resource-driven
 * layout is applied once from the constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.InstrumentGeneralUI
{
  public class TriosHeaderControl : UserControl
  {
    private PictureBox headerPictureBox;
    private Label headerText;
    private IContainer components = null;

    public TriosHeaderControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Localizable lets the designer save this text in per-culture resources.
    /// </summary>
    [Localizable(true)]
    public string HeaderText
    {
      get
      {
        return headerText.Text;
      }
      set
      {
        headerText.Text = value;
      }
    }
    public Image HeaderImage
    {
      get
      {
        return headerPictureBox.Image;
      }
      set
      {
        headerPictureBox.Image = value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(TriosHeaderControl));
      headerPictureBox = new PictureBox();
      headerText = new Label();
      ((ISupportInitialize) headerPictureBox).BeginInit();
      SuspendLayout();
      // 
      // headerPictureBox
      // 
      headerPictureBox.BackColor = Color.Transparent;
      resources.ApplyResources(headerPictureBox, "headerPictureBox");
      headerPictureBox.Name = "headerPictureBox";
      headerPictureBox.TabStop = false;
      // 
      // headerText
      // 
      resources.ApplyResources(headerText, "headerText");
      headerText.BackColor = Color.Transparent;
      headerText.ForeColor = SystemColors.WindowText;
      headerText.Name = "headerText";
      // 
      // TriosHeaderControl
      // 
      AutoScaleMode = AutoScaleMode.None;
      BackgroundImage = Properties.Resources.Header3;
      resources.ApplyResources(this, "$this");
      Controls.Add(headerText);
      Controls.Add(headerPictureBox);
      Name = "TriosHeaderControl";
      ((ISupportInitialize) headerPictureBox).EndInit();
      ResumeLayout(false);
    }
  }
}
