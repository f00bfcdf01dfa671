/*
 * Declares a single parameterless Tick method and nothing else.
 */
namespace CalroVex.Utils
{
  public interface IStatPanel
  {
    void Tick();
  }
}
