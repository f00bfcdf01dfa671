/*
 * Defines an action command carrying one float, TempSetPoint. WriteToBinary writes the float as
 * four bytes, CopyFrom and Clone copy it, and ToString prints it with a label.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHASetTemperatureSetPointCommand : MercuryCommand
    {
        
        #region Properties
        
        public float TempSetPoint { get; set; }
        #endregion
        #region Construction
        public TmaHASetTemperatureSetPointCommand() :
            base(100769794u, InstrumentCommandType.Action,
            "TmaHASetTemperatureSetPointCommand")
        {
        }
        #endregion
        #region Implemented Methods
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // Writes the float as a four-byte little-endian IEEE 754 value, so 100.0 is sent as
            // bytes 00 00 C8 42.
            writer.Write(TempSetPoint);
        }

        public override string ToString()
        {
            // Uses the current culture, so the text may show a comma as the decimal separator.
            return "Temperature set point = " + TempSetPoint.ToString();
        }
        
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
                TmaHASetTemperatureSetPointCommand that = o as TmaHASetTemperatureSetPointCommand;
            CheckParameter.ForAsFailure(that);
            
            // This one value is the command's entire state.
            TempSetPoint = that.TempSetPoint;
        }

        public override object Clone()
        {
            TmaHASetTemperatureSetPointCommand that = new TmaHASetTemperatureSetPointCommand();
            that.CopyFrom(this);
            return that;
        }
        #endregion
        #endregion
    }
}
