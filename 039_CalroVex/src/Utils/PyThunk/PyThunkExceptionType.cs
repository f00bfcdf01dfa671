namespace CalroVex.Utils.PyThunk
{
  /// <summary>
  /// Classifies exceptions raised when scripts call into the host.
  /// </summary>
  public enum PyThunkExceptionType
  {
    Unknown,
    CommandFail,        // normal exceptions resulting from failed method calls
    NotImplemented      // attempt to use unimplemented method
  };
}
