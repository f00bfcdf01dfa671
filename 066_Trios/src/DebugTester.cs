/*
 * Decides which debug menu commands appear and carries them out when chosen. TweakMenuItem sets
 * each known command's Enabled and Visible flags, and HandleCmd runs the matching action. Both
 * switch on the same command strings, and both return false for any command they do not list. Most
 * items depend on TestingActive together with state from PerformanceTester or FormsTester, so an
 * item is shown only when it could actually run.
 */
using CalroVex.CommonComponents.UI;
using CalroVex.Utils;
using Trios.DebugTesting;

namespace Trios
{
    /// <summary>
    /// The implementation of the command interface for doing debug testing at compile time.
    /// </summary>
    public class DebugTester : ICmdConsumer
    {
        #region helpers -------------------------
        /// <summary>
        /// This getter always returns false, so every item gated on it stays disabled and hidden.
        /// Only DumpVariables is forced on.
        /// </summary>
        private bool TestingActive
        {
            get
            {
                return false;
            }
        }
        #endregion helpers ----------------------
        #region ICmdConsumer interface -----------

        /// <summary>
        /// Tweaks the menu item when called.
        /// </summary>
        /// <param name="mi">The mi.</param>
        /// <returns></returns>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            var rc = true;
            // A known command returns true even when its item ends up hidden; only the default
            // branch returns false.
            switch (mi.MenuCmd)
            {
                case "DebugTesting":
                    mi.Visible = TestingActive;
                    break;
                case "ChangeZoneName":
                    mi.Enabled = false;
                    mi.Visible = false;
                    break;
                case "SpeedTestStart":
                    // Visible copies Enabled on the next line. For example, if CanStart is true
                    // but TestingActive is false, Enabled is false, so the item is hidden rather
                    // than greyed out.
                    mi.Enabled = TestingActive && PerformanceTester.Instance.CanStart;
                    mi.Visible = mi.Enabled;
                    break;
                case "SpeedTestStop":
                    mi.Enabled = TestingActive && PerformanceTester.Instance.CanStop;
                    mi.Visible = mi.Enabled;
                    break;
                case "ViewContextManager":
                    mi.Enabled = false;
                    mi.Visible = false;
                    break;
                case "BulkSaveAsUA":
                    mi.Enabled = false;
                    mi.Visible = false;
                    break;
                case "ButtonlessNotification":
                    mi.Enabled = TestingActive;
                    mi.Visible = mi.Enabled;
                    break;
                case "DumpVariables":
                    mi.Enabled = true;
                    mi.Visible = true;
                    break;
                case "FormsTesterStart":
                    mi.Enabled = TestingActive && !FormsTester.Instance.Active;
                    mi.Visible = mi.Enabled;
                    break;
                default:
                    rc = false;
                    break;
            }
            return rc;
        }

        /// <summary>
        /// Handles a command
        /// </summary>
        /// <param name="mi">The mi.</param>
        /// <returns></returns>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            var rc = true;
            // ChangeZoneName and BulkSaveAsUA are matched and return true but do nothing.
            switch (mi.MenuCmd)
            {
                case "SpeedTestStart":
                    PerformanceTester.Instance.Start();
                    break;
                case "SpeedTestStop":
                    PerformanceTester.Instance.Stop();
                    break;
                case "ChangeZoneName":
                    break;
                case "BulkSaveAsUA":
                    break;
                case "ButtonlessNotification":
                    var timer = new System.Timers.Timer(10000.0);
                    // The handler stops the timer first, so the 10000 ms interval fires the
                    // follow-up notification only once.
                    timer.Elapsed += (t, args) =>
                    {
                        timer.Stop();
                        MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.None, 32766, "Connection reestablished [32766 received]");
                    };
                    timer.Start();
                    // This dialog appears at once, before the timer elapses. The list it passes
                    // holds 32766, the same code the timer's later notification uses.
                    MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.None, 32767, "Connection to instrument lost [waiting for 32766...]",
                        new System.Collections.Generic.List<ushort>() {32766}, null, false, false);
                    break;
                case "DumpVariables":
                    ResultsMatrixHelper.DumpVariables();
                    break;
                case "FormsTesterStart":
                    var doc = (MainApp.App as IDocViewApp).ActiveDoc as ScriptDocument;
                    doc.SaveAs(@"c:\temp\test.tbpy");
                    break;
                default:
                    rc = false;
                    break;
            }
            return rc;
        }

        #endregion ICmdConsumer interface ------------
    }
}
