namespace AsphaltAdd
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// The header strip across the top of the asphalt main form; it shows the name of the
  /// connected instrument.
  /// </summary>
  public class HeaderPanel : UserControl
  {
    private readonly Label _instrumentNameLabel;

    public HeaderPanel()
    {
      _instrumentNameLabel = new Label
      {
        Name = "instrumentNameLabel",
        Dock = DockStyle.Right,
        AutoSize = true,
        ForeColor = Color.White,
        BackColor = Color.Transparent,
        TextAlign = ContentAlignment.MiddleRight,
        Padding = new Padding(0, 8, 12, 0)
      };
      Controls.Add(_instrumentNameLabel);
      DoubleBuffered = true;
    }

    /// <summary>
    /// Gets or sets the instrument name shown in the header.
    /// </summary>
    public string InstrumentName
    {
      get { return _instrumentNameLabel.Text; }
      set { _instrumentNameLabel.Text = value ?? string.Empty; }
    }
  }
}
