#region using statements

using CalroVex.MercuryCommonTestService;

#endregion

namespace CalroVex.ZenvoTor
{
  /// <summary>
  /// The test service of the JalraRix (high-pressure TGA) instrument.
  /// </summary>
  public interface IZenvoTor : ITestService
  {
  }
}
