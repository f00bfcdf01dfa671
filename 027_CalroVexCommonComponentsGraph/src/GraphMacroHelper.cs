using System.Diagnostics;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph
{
  /// <summary>
  /// Utility to help the graph inject information into the IUndoRedoCommands during a macro
  /// </summary>
  public class GraphMacroHelper
  {
    /// <summary>
    /// Set the UpdateGraph flag on any graph enabled commands
    /// </summary>
    /// <param name="graphObj">The object to save a reference to (if the cmd is a MultiCommand)</param>
    /// <param name="cmd">The IUndoRedoCommand that needs an UpdateGraph flag</param>
    public static IUndoRedoCommand UpdateGraphCommand(IGraphObjectUndo graphObj, IUndoRedoCommand cmd)
    {
      // Only a MultiCommand is traced; every command, of any type, is returned unchanged.
      if (cmd is MultiCommand)
      {
        MultiCommand macroCmd = cmd as MultiCommand;
        
        Trace.WriteLine(" UpdateGraphCommand: " + macroCmd.ActionName + " count: " + macroCmd.Count.ToString());
        for (int i = 0; i < macroCmd.Count; i++)
        {
          GraphCommand graphCmd = macroCmd[i] as GraphCommand;
          Trace.WriteLine("GraphCmd: " + graphCmd.Action.ToString() + " Name: " + graphCmd.ActionName);
        }
      }

      // The same instance is returned, so callers may use either the result or the argument.
      return cmd;
    }
  }
}
