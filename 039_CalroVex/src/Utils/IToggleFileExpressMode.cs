/*
 * Declares switching express mode on or off, with a check beforehand.
 */
namespace CalroVex.Utils
{
  public interface IToggleFileExpressMode
  {
    void ToggleFileSetup(bool expressMode);
    bool ExpressMode { get; }
    bool CanSetProcedureMode(bool expressMode);
  }
}
