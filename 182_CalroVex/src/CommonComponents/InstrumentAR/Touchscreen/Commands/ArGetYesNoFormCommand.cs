/*
 * Defines the Get-type Mercury command with code 0x08000135 and adds no fields. ToString returns a
 * fixed name, and Clone copies only base state via CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetYesNoFormCommand : MercuryCommand
    {
        #region Constructor
        /// <summary>
        /// ArSetYesNoFormCommand uses 0x08010135, which is this code with the 0x00010000 bit set.
        /// </summary>
        public ArGetYesNoFormCommand()
            : base(0x08000135, InstrumentCommandType.Get, "ArGetYesNoFormCommand")
        {
        }
        #endregion
        #region Overrides
        public override string ToString()
        {
            return "ArGetYesNoFormCommand";
        }

        public override object Clone()
        {
            ArGetYesNoFormCommand clone = new ArGetYesNoFormCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
