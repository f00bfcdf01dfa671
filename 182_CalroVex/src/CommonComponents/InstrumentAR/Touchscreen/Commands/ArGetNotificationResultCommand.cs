/*
 * Defines the Get-type Mercury command with code 0x08000133, with no fields of its own. Clone
 * creates a new instance and lets the base CopyFrom carry over the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetNotificationResultCommand : MercuryCommand
    {
        #region Constructor
        /// <summary>
        /// ArSetNotificationCommand uses 0x08010133, which is this code with the 0x00010000 bit
        /// set.
        /// </summary>
        public ArGetNotificationResultCommand()
            : base(0x08000133, InstrumentCommandType.Get, "ArGetNotificationResultCommand")
        {
        }
        #endregion
        #region Overrides
        public override string ToString()
        {
            return "ArGetNotificationResultCommand";
        }
        public override object Clone()
        {
            ArGetNotificationResultCommand clone = new ArGetNotificationResultCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

    }
}
