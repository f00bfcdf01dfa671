/*
 * Defines a Get-type Mercury command with code 0x08000136 that adds no fields and no serialization
 * of its own, so all of its state lives in the base class.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetBlocklyInputFormSingleCommand : MercuryCommand
    {
        #region Constructor
        public ArGetBlocklyInputFormSingleCommand()
            : base(0x08000136, InstrumentCommandType.Get, "ArGetBlocklyInputFormSingleCommand")
        {
        }
        #endregion
        #region Overrides
        public override string ToString()
        {
            return "ArGetBlocklyInputFormSingleCommand";
        }

        public override object Clone()
        {
            // Clone depends only on the base CopyFrom, because this class has nothing extra to
            // copy.
            ArGetBlocklyInputFormSingleCommand clone = new ArGetBlocklyInputFormSingleCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
