/*
 * Groups two string constants, each equal to its own member name.
 */
namespace CalroVex.InstrumentTriosSa
{
  public class MercurySaCmdMenu
  {
    public const string StopAfterRun = "StopAfterRun";
    public const string StopAndContinueNext = "StopAndContinueNext";
  }
}
