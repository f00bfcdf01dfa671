/*
 * Defines an action command carrying one float, HumiditySetPoint. WriteToBinary puts that float on
 * the stream as four bytes, CopyFrom and Clone copy it, and ToString shows it after a label.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHASetHumiditySetPointCommand : MercuryCommand
    {
       
        #region Properties
        
        public float HumiditySetPoint { get; set; }
        #endregion
        #region Construction
        public TmaHASetHumiditySetPointCommand() :
            base(100769795u, InstrumentCommandType.Action,
            "TmaHASetHumiditySetPointCommand")
        {
        }
        #endregion
        #region Implemented Methods
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // Writes the float as a four-byte little-endian IEEE 754 value, so 50.0 goes out as
            // bytes 00 00 48 42.
            writer.Write(HumiditySetPoint);
        }

        public override string ToString()
        {
            // Uses the current culture for the number, so the decimal separator may be a comma.
            return "Humidity set point = " + HumiditySetPoint.ToString();
        }
        
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHASetHumiditySetPointCommand that = o as TmaHASetHumiditySetPointCommand;
            CheckParameter.ForAsFailure(that);
            
            // Copies the only property once the type check has passed.
            HumiditySetPoint = that.HumiditySetPoint;
        }

        public override object Clone()
        {
            TmaHASetHumiditySetPointCommand that = new TmaHASetHumiditySetPointCommand();
            that.CopyFrom(this);
            return that;
        }
        #endregion
        #endregion
    }
}
