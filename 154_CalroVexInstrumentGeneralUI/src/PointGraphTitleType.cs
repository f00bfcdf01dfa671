namespace CalroVex.InstrumentGeneralUI
{
  /// <summary>
  /// Implicit values 0, 1 and 2 in declared order; None is the default value.
  /// </summary>
  public enum PointGraphTitleType
  {
    None,
    PointNumber,
    TimeStamp
  }
}
