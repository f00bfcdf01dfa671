namespace CalroVex.InstrumentGeneralUI
{
  /// <summary>
  /// Implicit values 0 to 4 in declared order; None is the default value.
  /// </summary>
  public enum PointGraphTitleType
  {
    None,
    PointNumber,
    TimeStamp,
    Title,
    Label,
    // Members the main program's callers use.
    Date = 1000,
    Time = 1001,
  }
}
