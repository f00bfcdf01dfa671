#region using statements

using CalroVex.MercuryCommonTestService;

#endregion

namespace CalroVex.ZenvoTor
{
  /// <summary>
  /// A JalraRix (high-pressure TGA) test. It tells its procedure which instrument model it runs on.
  /// </summary>
  public interface IJalraRixTest : ITest, IHPTGAModelChecker
  {
  }
}
