/*
 * Checks the instrument's motor status flags and reports the instrument not ready, with a critical
 * notification, when bit 0x400 is set.
 */
using MathNet.Numerics;
using MathNet.Numerics.Interpolation;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    class AresG3ReadyState
    {
        internal static bool IsAresG3Ready(TartDBWrapperG3.ISuperTartDB tart)
        {
            int motorFlags = tart.PullIntObject(TocDef.MotorStatusFlags);
            //this bit is permanent and not cleared at IDLE
            //0x400 Motor Dance Failure, need reboot
            if ((motorFlags & 0x400) != 0)
            {
                // The notification is raised on every check while the bit stays set, so each
                // readiness check fails and shows the dialog again.
                MainAppNotify.NotifyDialog(NotificationLevel.CriticalError, 29504,
                    CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.AresG3MotorDanceFailed, null, false);
                return false;
            }
            return true;
        }
    }
}
