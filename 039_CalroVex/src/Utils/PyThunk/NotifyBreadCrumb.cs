/*
 * Sends a debug-level notification, without a dialog, that names the method which called
 * BreadCrumb.
 */
using System.Diagnostics;
using System.Reflection;
using CalroVex.Utils;
using CalroVex.Utils.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Utils.PyThunk
{
    public class NotifyBreadCrumb
    {
        public static void BreadCrumb()
        {
            StackTrace st = new StackTrace();

            for (int i = 0; i < st.FrameCount; i++)
            {
                MethodBase mb = st.GetFrame(i).GetMethod();
                if (mb.Name == "PyRun_SimpleString")
                {
                    ParameterInfo[] pi = mb.GetParameters(); 
                    break;
                }
            }

            // Frame 0 is BreadCrumb itself, so frame 1 is its direct caller, whose method name
            // becomes the message.
            MethodBase caller = st.GetFrame(1).GetMethod();

            // The ushort constant plus the int literal is an int constant expression, 15513, which
            // converts implicitly to ushort because it fits the range.
            ushort code = NotificationNumber.ScriptingUserNotifyBase + 513;
            string msgStr = caller.Name;

            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, code, msgStr, null, false);
        }
    }
}
