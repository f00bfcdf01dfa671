namespace CalroVex.Utils
{
  /// <summary>
  /// Lower numbers are more privileged; SuperUser is zero and Limited is five.
  /// </summary>
  public enum UserLevels
  {
    SuperUser = 0,
    Engineering = 1,
    Service = 2,
    Administrator = 3,
    Normal = 4,
    Limited = 5,
  }
}
