/*
 * Defines an action command carrying one float, StandbyTemp. WriteToBinary sends the float as four
 * bytes, CopyFrom and Clone copy it, and ToString shows it after a label.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHASetStandbyTemperatureCommand : MercuryCommand
    {
        
        #region Properties
        
        public float StandbyTemp { get; set; }
        #endregion
        #region Construction
        public TmaHASetStandbyTemperatureCommand() :
            base(100769796u, InstrumentCommandType.Action,
            "TmaHASetStandbyTemperatureCommand")
        {
        }
        #endregion
        #region Implemented Methods
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // Writes the float as a four-byte little-endian IEEE 754 value, so 25.0 goes out as
            // bytes 00 00 C8 41.
            writer.Write(StandbyTemp);
        }

        public override string ToString()
        {
            // Formats the number with the current culture, so the decimal separator may be a
            // comma.
            return "Standby Temperature = " + StandbyTemp.ToString();
        }
        
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHASetStandbyTemperatureCommand that = o as TmaHASetStandbyTemperatureCommand;
            CheckParameter.ForAsFailure(that);
            
            // Copies the only property after the type check.
            StandbyTemp = that.StandbyTemp;
        }

        public override object Clone()
        {
            TmaHASetStandbyTemperatureCommand that = new TmaHASetStandbyTemperatureCommand();
            that.CopyFrom(this);
            return that;
        }
        #endregion
        #endregion
    }
}
