namespace CalroVex.ZenvoTor
{
  /// <summary>
  /// Tells whether the instrument is a high-pressure TGA 750 model.
  /// </summary>
  public interface IHPTGAModelChecker
  {
      bool IsHPTGA750();
  }
}
