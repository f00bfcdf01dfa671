/*
 * Event argument classes and enums for idle-time events: one argument class carries an input
 * message value, and the other carries a flag saying whether a tick falls in the warning period.
 */
namespace CalroVex.Misc.CustomControls.ApplicationIdleData {
    using System;

    /// <summary>
    /// Values equal the Win32 message identifiers of the same names, so a raw message number can be
    /// cast directly to this enum.
    /// </summary>
    public enum ActivityMessages { WM_NCMOUSEMOVE = 160, WM_NCLBUTTONDOWN = 161, WM_NCLBUTTONUP = 162, WM_NCLBUTTONDBLCLK = 163, WM_NCRBUTTONDOWN = 164, WM_NCRBUTTONUP = 165, WM_NCRBUTTONDBLCLK = 166, WM_NCMBUTTONDOWN = 167, WM_NCMBUTTONUP = 168, WM_NCMBUTTONDBLCLK = 169, WM_KEYDOWN = 256, WM_KEYUP = 257, WM_SYSKEYDOWN = 260, WM_SYSKEYUP = 261, WM_MOUSEMOVE = 512, WM_LBUTTONDOWN = 513, WM_LBUTTONUP = 514, WM_LBUTTONDBLCLK = 515, WM_RBUTTONDOWN = 516, WM_RBUTTONUP = 517, WM_RBUTTONDBLCLK = 518, WM_MBUTTONDOWN = 519, WM_MBUTTONUP = 520, WM_MBUTTONDBLCLK = 521, WM_MOUSEWHEEL = 522 }

    /// <summary>
    /// The message is set once in the constructor and exposed only through a getter, so it cannot
    /// change after construction.
    /// </summary>
    public class ActivityEventArgs : EventArgs {
        private ActivityMessages _Message;

        public ActivityEventArgs(ActivityMessages message) {
            _Message = message;
        }

        public ActivityMessages Message {
            get {
                return _Message;
            }
        }
    }

    public class TickEventArgs : EventArgs {
        private bool _IsWarnPeriod;

        public TickEventArgs(bool isWarnPeriod) {
            _IsWarnPeriod = isWarnPeriod;
        }

        public bool IsWarnPeriod {
            get {
                return _IsWarnPeriod;
            }
        }

    }

    public enum WarnSettings { Tick, Once, Off };

}
