/*
 * Decodes a settings reply into per-line gas names and two Conditions750 sets, standby and room.
 * ReadFromBinary creates the dictionary and both condition objects only when they are null. A
 * second read therefore overwrites the same objects in place, and anyone holding them sees the new
 * values. CopyFrom builds a new dictionary and new condition and GasLine objects, so a clone
 * shares no mutable objects with its source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common.ThermalResources;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetSettings750Response : MercuryResponse
    {
        public Dictionary<int, String> GasLineConfiguration { get; set; }
        public Dictionary<int, bool> StandbyGasEnabled { get; set; }
        public Conditions750 StandbyConditions { get; set; }
        public Conditions750 RoomConditions { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            if (GasLineConfiguration == null)
            {
                GasLineConfiguration = new Dictionary<int, String>();
            }
            for (var i = 1; i <= 4; i++)
            {
                // All four names are reset to empty first, so a read that fails partway leaves the
                // later lines empty and not holding names from an earlier read.
                GasLineConfiguration[i] = "";
            }

            if (StandbyConditions == null)
            {
                StandbyConditions = new Conditions750();
            }

            if (RoomConditions == null)
            {
                RoomConditions = new Conditions750();
            }

            // Each of the four entries uses the 122-byte gas-type record layout. Only the 50-byte
            // name is kept; the id, limits, flags and code are read just to move past them.
            for (var i = 1; i <= 4; i++)
            {
                var gasId = reader.ReadInt32();
                var tempMin = reader.ReadDouble();
                var tempMax = reader.ReadDouble();
                var pressMin = reader.ReadDouble();
                var pressMax = reader.ReadDouble();
                var flowMin = reader.ReadDouble();
                var flowMax = reader.ReadDouble();
                byte[] data = reader.ReadBytes(50);
                // The 50-byte name is decoded with the system code page and any trailing '\0'
                // padding is trimmed.
                GasLineConfiguration[i] = System.Text.Encoding.Default.GetString(data).TrimEnd('\0');
                var enableIso = reader.ReadInt32();
                var justOne = reader.ReadInt32();
                var supportedOne = reader.ReadInt32();
                var supportedTwo = reader.ReadInt32();
                var betaVal = reader.ReadInt32();
            }
            // Standby block: four pairs of a one-byte bool and a 4-byte float (20 bytes), then
            // temperature and pressure floats and two control flags, 30 bytes in all.
            for (var i = 0; i < 4; i++)
            {
                StandbyConditions.GasLines[i].Enabled = reader.ReadBoolean();
                StandbyConditions.GasLines[i].Flow = reader.ReadSingle();
            }

            StandbyConditions.Temperature = reader.ReadSingle();
            // Pressure is stored as read, with no 100000 factor, unlike
            // GetStandbyConditionsResponse.
            StandbyConditions.Pressure = reader.ReadSingle();
            StandbyConditions.HeaterOff = reader.ReadBoolean();
            StandbyConditions.PControlOff = reader.ReadBoolean();

            // The room block has no control flags: 20 bytes of line pairs plus two floats, 28
            // bytes. RoomConditions.HeaterOff and PControlOff keep whatever they held before. The
            // whole payload is 488 + 30 + 28 = 546 bytes.
            for (var i = 0; i < 4; i++)
            {
                RoomConditions.GasLines[i].Enabled = reader.ReadBoolean();
                RoomConditions.GasLines[i].Flow = reader.ReadSingle();
            }

            RoomConditions.Temperature = reader.ReadSingle();
            RoomConditions.Pressure = reader.ReadSingle();
        }

        public override string ToString()
        {
            var result = string.Format("Line 1: {0}, Line 2:{1}, line 3: {2}, line 4: {3}",
                GasLineConfiguration[1],
                GasLineConfiguration[2],
                GasLineConfiguration[3],
                GasLineConfiguration[4]);
            var result2 = StandbyConditions.ToString(false);
            var result3 = RoomConditions.ToString(true);
            return result + result2 + result3;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TGAGDMGetSettings750Response;
            CheckParameter.ForAsFailure(source);

            // A new dictionary replaces the old one, so a dictionary handed out before the copy is
            // left as it was.
            GasLineConfiguration = new Dictionary<int, String>();
            foreach (var key in source.GasLineConfiguration.Keys)
            {
                GasLineConfiguration[key] = source.GasLineConfiguration[key];
            }

            // This constructor takes lines 2 to 4 only. Line 1 starts as a new default GasLine, so
            // its Enabled and Flow values are copied afterwards.
            StandbyConditions = new Conditions750(source.StandbyConditions.Temperature, source.StandbyConditions.Pressure, source.StandbyConditions.Flow2,
                source.StandbyConditions.Flow3, source.StandbyConditions.Flow4, source.StandbyConditions.HeaterOff, source.StandbyConditions.PControlOff,
                source.StandbyConditions.Flow2Enabled, source.StandbyConditions.Flow3Enabled, source.StandbyConditions.Flow4Enabled);
            RoomConditions = new Conditions750(source.RoomConditions.Temperature, source.RoomConditions.Pressure, source.RoomConditions.Flow2,
                source.RoomConditions.Flow3, source.RoomConditions.Flow4, source.RoomConditions.HeaterOff, source.RoomConditions.PControlOff,
                source.RoomConditions.Flow2Enabled, source.RoomConditions.Flow3Enabled, source.RoomConditions.Flow4Enabled);
            StandbyConditions.GasLines[0].Enabled = source.StandbyConditions.GasLines[0].Enabled;
            StandbyConditions.GasLines[0].Flow = source.StandbyConditions.GasLines[0].Flow;
            RoomConditions.GasLines[0].Enabled = source.RoomConditions.GasLines[0].Enabled;
            RoomConditions.GasLines[0].Flow = source.RoomConditions.GasLines[0].Flow;
        }
        public override object Clone()
        {
            var CloneResponse = new TGAGDMGetSettings750Response();
            CloneResponse.CopyFrom(this);
            return CloneResponse;
        }



    }


}
