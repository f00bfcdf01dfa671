/*
 * Runs a function on the main application's UI thread and returns its result, or the type's
 * default value when no application exists.
 */
using System;
using CalroVex.Utils;

namespace Trios.PyThunkHelpers
{
  public static class AutoPilotUiThreadInvoker
  {
    public static TResult InvokeForUi<TResult>(Func<TResult> func)
    {
      if (func == null) throw new ArgumentNullException("func");
      if (MainApp.App == null)
      {
        return default(TResult);
      }
      return MainApp.App.InvokeForUI<TResult>(func);
    }
  }
}
