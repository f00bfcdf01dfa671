/*
 * Defines an action command carrying one float, StandbyHumidity. WriteToBinary puts the float on
 * the stream as four bytes, CopyFrom and Clone copy it, and ToString prints it with a label.
 */
using System;
using System.IO;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHASetStandbyHumidityCommand : MercuryCommand
    {

        #region Properties
        
        public float StandbyHumidity { get; set; }
        #endregion
        #region Construction
        public TmaHASetStandbyHumidityCommand() :
            base(100769800u, InstrumentCommandType.Action,
            "TmaHASetStandbyHumidityCommand")
        {
        }
        #endregion
        #region Implemented Methods
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // Writes the float as a four-byte little-endian IEEE 754 value, so 40.0 is sent as
            // bytes 00 00 20 42.
            writer.Write(StandbyHumidity);
        }

        public override string ToString()
        {
            // The number follows the current culture, so the decimal separator may be a comma.
            return "Standby Humidity = " + StandbyHumidity.ToString();
        }
        
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
                TmaHASetStandbyHumidityCommand that = o as TmaHASetStandbyHumidityCommand;
            CheckParameter.ForAsFailure(that);
            
            // This single value is the command's whole state.
            StandbyHumidity = that.StandbyHumidity;
        }

        public override object Clone()
        {
            TmaHASetStandbyHumidityCommand that = new TmaHASetStandbyHumidityCommand();
            that.CopyFrom(this);
            return that;
        }
        #endregion
        #endregion
    }
}
