/*
 * Sends the real-time status, LCR meter state and temperature limits to the touchscreen. After the
 * 8-byte header the payload holds the status as a 32-bit integer, the lower then upper temperature
 * limit as 4-byte floats, and the LCR meter state as a 32-bit integer, 24 bytes in all.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetRealTimeStatusCommand : ArSetMercuryCommand
    {
        public ArRealTimeStatus RealTimeStatus { get; set; }
        public ArAccessoryState LCRMeterStatus { get; set; }
        public double TemperatureUpperLimit { get; set; }
        public double TemperatureLowerLimit { get; set; }

        public ArSetRealTimeStatusCommand() :
            base(134283567, InstrumentCommandType.Set, nameof(ArSetRealTimeStatusCommand))
        {
        }
        
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write((int)RealTimeStatus);
            // The wire order is lower then upper, the reverse of the property declarations.
            // Casting to float keeps only the nearest float value, so limits lose precision, and
            // values beyond float range become infinity.
            writer.Write((float) TemperatureLowerLimit);
            writer.Write((float) TemperatureUpperLimit);
            writer.Write((int) LCRMeterStatus);
        }
        
        public override string ToString()
        {
            return $"{nameof(ArSetRealTimeStatusCommand)} {RealTimeStatus}, {LCRMeterStatus}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            
            CheckParameter.ForNull(o, nameof(o));          
            var command = o as ArSetRealTimeStatusCommand;
            CheckParameter.ForAsFailure(command, nameof(command));
            
            RealTimeStatus = command.RealTimeStatus;
            LCRMeterStatus = command.LCRMeterStatus;
            TemperatureLowerLimit = command.TemperatureLowerLimit;
            TemperatureUpperLimit = command.TemperatureUpperLimit;
        }

        public override object Clone()
        {
            var clone = new ArSetRealTimeStatusCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
