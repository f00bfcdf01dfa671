/*
 * Declares tier values where later names alias earlier ones: Provider and Hi equal Enforced (2),
 * Consumer and Lo equal Optional (1).
 */
namespace CalroVex.Utils
{
  public enum RheoGuideTier
  {
    NotAvailable = 0,
    Optional = 1,
    Enforced = 2,
    Classic = 3,
    XTREME = 4,
    Generic = 5,
    Provider = Enforced,
    Consumer = Optional,
    Hi = Enforced,
    Lo = Optional,
  }

  public interface IRheoGuideGeneralSettingsProvider
  {
    bool RheoGuideEnabled { get; set; }
    RheoGuideTier RheoGuideTier { get; }
  }
}
