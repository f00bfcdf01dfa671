/*
 * Lets the user stop a running script. CheckTerminate detects Ctrl+C while one of the
 * application's forms is active. SendStop issues the ScriptStop command through the main
 * application and returns whether a stop was sent.
 */
namespace CalroVex.CommonComponents.UI
{
    using CalroVex.Common.TriosPythonScripting;
    using CalroVex.Utils;
    using System.Windows.Forms;
    using System.Windows.Input;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Common.VisualMethodBuilder.Properties;

    public class ScriptKiller
    {
        /// <summary>
        /// The Ctrl modifier is read through Windows Forms and the C key through WPF's Keyboard;
        /// both must be down and Form.ActiveForm must be non-null.
        /// </summary>
        public static bool CheckTerminate()
        {
            // Our special ctrl+c key
            if ((Control.ModifierKeys & (Keys.Control)) != 0)
            {
                var triosIsActiveApp = Form.ActiveForm != null;
                if ((Keyboard.GetKeyStates(Key.C) & KeyStates.Down) != 0 & triosIsActiveApp)
                    return SendStop();
            }

            return false;
        }

        public static bool SendStop()
        {
            if ( ScriptHostFactory.IsRunning )
            {
                var mi = new MenuItemWrapper("ScriptStop");
                var cmds = MainApp.App as ICmdConsumer;
                MainAppNotify.NotifyNoDialog(NotificationLevel.User, 16203, Resources.AutoPilotKilled);
                cmds.HandleCmd(mi);
                return true;
            }
            return false;
        }
    }
}
