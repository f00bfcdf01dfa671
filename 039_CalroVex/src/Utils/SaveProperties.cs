namespace CalroVex.Utils
{
  /// <summary>
  /// No is zero, so default(SaveProperties) is No.
  /// </summary>
  public enum SaveProperties
  {
    No = 0,
    Yes = 1,
  }
}
