using System.Collections.Generic;
using System.Threading;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using G2 = CalroVex.CommonComponents.InstrumentAresG2;
using G3 = CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.Utils
{
  /// <summary>
  /// The program's macro manager (MacroManager.MacroMgr). The ribbon's ISE Pause (Foo) and ISE Resume
  /// (Bar) go to the current instrument's script engine, an ARES G2's or G3's; the commands registered
  /// for capture are kept by name.
  /// </summary>
  public class IseMacroManager : IMacroManager
  {
    private readonly HashSet<string> registered = new HashSet<string>();

    private static IInstrument Instrument
    {
      get { return (MainApp.App as IHasInstrument)?.Instrument; }
    }

    public bool Enabled { get; set; }
    public bool IsCapture { get; set; }
    public bool IsExecute { get; set; }
    public IMacroEdit MacroEdit { get; set; }

    public void Foo()
    {
      if (Instrument is G2.AresG2Instrument g2)
        g2.IsePause();
      else if (Instrument is G3.AresG3Instrument g3)
        g3.IsePause();
    }

    public void Bar()
    {
      if (Instrument is G2.TartInstrumentBase g2)
        g2.IseResume();
      else if (Instrument is G3.TartInstrumentBase g3)
        g3.IseResume();
    }

    public bool HandleCmd(string cmd, string parameter) { return false; }
    public void EndCmd(string cmd, bool handled) { }
    public bool Sleep(int sleepTime) { Thread.Sleep(sleepTime); return true; }
    public void RegisterCmd(string cmd) { registered.Add(cmd); }
    public void DeregisterCmd(string cmd) { registered.Remove(cmd); }
    public bool IsRegistered(string cmd) { return registered.Contains(cmd); }
    public bool DoControlCommand(FlowControlCommand cmd) { return false; }
    public bool TweakMenuItem(MenuItemWrapper mi) { return false; }
    public bool HandleCmd(MenuItemWrapper mi) { return false; }
  }
}
