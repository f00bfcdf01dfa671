/*
 * Names baseline and sapphire result kinds, bare or with pans, plus Invalid.
 */
namespace CalroVex.ThermalGeneral.Analysis
{
  //===============================================================================
  public enum CalResultsType
  {
    Invalid,
    BaselineBare,
    BaselinePans,
    SapphireBare,
    SapphirePans
  }
}
