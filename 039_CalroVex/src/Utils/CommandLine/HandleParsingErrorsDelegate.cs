/*
 * Declares a void callback type that receives the current HelpText object.
 */
namespace CalroVex.Utils.CommandLine
{
  public delegate void HandleParsingErrorsDelegate(HelpText current);
}
