/*
 * Declares the parts of a macro system: a step kind enum, an editor holding a step list with one
 * selected step, a manager, and the step contract. The manager inherits ICmdConsumer, can be
 * switched to capture or execute, and holds its editor. Command strings are registered,
 * deregistered and looked up by name.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.Utils
{
  /// <summary>
  /// Null comes first and has the value 0, so it is the default of an unset MacroStepType field.
  /// </summary>
  public enum MacroStepType
  {
    Null,
    MenuCmd,
    MenuParamCmd,
    AnalysisModel,
    FlowControl,
    MacroFileRef,
    PythonScript,
    PythonFileRef,
    ISEScript,
    IseScriptFileRef,
    ResultsHandler,
    ResultsManager,
    Form
  }

  public interface IMacroEdit
  {
    bool AddStep(string stepStr);
    bool AddStep(IMacroStep step);
    List<IMacroStep> Steps { get; }
    IMacroStep SelectedStep { get; }
    bool Sleep(int sleepTime);
  }

  public interface IMacroManager : ICmdConsumer
  {
    bool HandleCmd(string cmd, string parameter);
    void EndCmd(string cmd, bool handled);

    // attributes
    bool Enabled { get; set; }
    bool IsCapture { get; set; }
    bool IsExecute { get; set; }

    void Foo();
    void Bar();
    bool Sleep(int sleepTime);
    IMacroEdit MacroEdit { get; set; }

    void RegisterCmd(string cmd);
    void DeregisterCmd(string cmd);
    bool IsRegistered(string cmd);

    bool DoControlCommand(FlowControlCommand cmd);
  }

  /// <summary>
  /// Each step carries a Guid ID, a display string and its step kind.
  /// </summary>
  public interface IMacroStep
  {
    string DisplayString { get; }
    bool Edit();
    bool Execute();
    MacroStepType StepType { get; }
    System.Guid ID { get; }
    bool CanEdit { get; }
  }

}
