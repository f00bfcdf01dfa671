namespace CalroVex.Rheology.AR.InstrumentARUI.Options
{
  /// <summary>
  /// Serial port entry of a drop-down: the box shows PortName, PortNumber carries the selection
  /// (0 for the "None" entry).
  /// </summary>
  public sealed class ComPort
  {
    public string PortName { get; set; }

    public int PortNumber { get; set; }

    public override string ToString ()
    {
      return this.PortName;
    }
  }
}
