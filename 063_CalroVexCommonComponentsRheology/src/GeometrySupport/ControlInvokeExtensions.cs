using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    /// <summary>
    /// Runs code against a control on the thread that owns it: through Invoke when called from
    /// another thread, directly otherwise. Exceptions from the code reach the caller.
    /// </summary>
    public static class ControlInvokeExtensions
    {
        public static void SafeAction(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static T SafeFunc<T>(this Control control, Func<T> function)
        {
            if (control.InvokeRequired)
            {
                return (T)control.Invoke(function);
            }

            return function();
        }
    }
}
