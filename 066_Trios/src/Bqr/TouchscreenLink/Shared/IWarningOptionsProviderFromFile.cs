/*
 * Reads from a file whether to show initial and cleaning temperature warnings.
 */
namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IWarningOptionsProviderFromFile
    {
      bool CheckDisplayInitialTemperatureWarningFromFile();
      bool CheckDisplayCleaningTemperatureWarningFromFile();
    }
}
