#region using statements

using CalroVex.MercuryCommonTestService;

#endregion

namespace CalroVex.ZenvoTor
{
  /// <summary>
  /// A test that can switch its editing view between buoyancy preparation and the normal procedure.
  /// </summary>
  public interface IRuboTGATest : ITest
  {
      /// <summary>
      /// Determines whether this view is buoyancy or not.
      /// </summary>
      bool IsCurrentViewBuoyancy { get; set; }
  }
}
