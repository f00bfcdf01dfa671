/*
 * Unsigned command codes for reading and writing RheoGuide mailboxes 331 to 340, with one get code
 * and one set code per mailbox.
 */
using Immutable2;
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    #region instantiable instrument types
    public enum RheoGuideMailboxGetCommands : uint
    {
        /// <summary>
        /// Codes rise by one per mailbox number, from 134218059 for mailbox 331 to 134218068 for
        /// mailbox 340.
        /// </summary>
        ArGetRheoGuideMailbox331Command = 134218059u,
        ArGetRheoGuideMailbox332Command = 134218060u,
        ArGetRheoGuideMailbox333Command = 134218061u,
        ArGetRheoGuideMailbox334Command = 134218062u,
        ArGetRheoGuideMailbox335Command = 134218063u,
        ArGetRheoGuideMailbox336Command = 134218064u,
        ArGetRheoGuideMailbox337Command = 134218065u,
        ArGetRheoGuideMailbox338Command = 134218066u,
        ArGetRheoGuideMailbox339Command = 134218067u,
        ArGetRheoGuideMailbox340Command = 134218068u
    }

    public enum RheoGuideMailboxSetCommands : uint
    {
        /// <summary>
        /// Each set code equals its matching get code plus 65536; for mailbox 331, 134283595 minus
        /// 134218059 is 65536.
        /// </summary>
        ArSetRheoGuideMailbox331Command = 134283595u,
        ArSetRheoGuideMailbox332Command = 134283596u,
        ArSetRheoGuideMailbox333Command = 134283597u,
        ArSetRheoGuideMailbox334Command = 134283598u,
        ArSetRheoGuideMailbox335Command = 134283599u,
        ArSetRheoGuideMailbox336Command = 134283600u,
        ArSetRheoGuideMailbox337Command = 134283601u,
        ArSetRheoGuideMailbox338Command = 134283602u,
        ArSetRheoGuideMailbox339Command = 134283603u,
        ArSetRheoGuideMailbox340Command = 134283604u
    }
    #endregion
}
