/*
 * Decodes a gas-module diagnostic record of 36 bytes. It holds eight float readings of supply
 * voltages, reference voltages and board temperature. Two 2-byte bit fields follow, giving the set
 * and sensed state of an air-cool valve and valves A to E. ToString lists all twenty-one
 * properties on a new line, CopyFrom copies each of them, and Clone builds a fresh instance
 * through CopyFrom. Debugging is not filled from the stream, so it changes only by being set or
 * copied.
 */
using System.Collections;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMDiagnosticStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        public float VoltageReading15V { get; set; }
        public float VoltageReading5VUSB { get; set; }
        public float VoltageReading2_5VRef { get; set; }
        public float VoltageReading1_25VRef { get; set; }
        public float BoardTemperature { get; set; }
        public float VoltageReading24V { get; set; }
        public float VoltageReading5V { get; set; }
        public float VoltageReading3_3V { get; set; }
        public bool ValveSettingsAirCool { get; set; }
        public bool ValveSettingsValveA { get; set; }
        public bool ValveSettingsValveB { get; set; }
        public bool ValveSettingsValveC { get; set; }
        public bool ValveSettingsValveD { get; set; }
        public bool ValveSettingsValveE { get; set; }
        public bool ValveSenseAirCool { get; set; }
        public bool ValveSenseValveA { get; set; }
        public bool ValveSenseValveB { get; set; }
        public bool ValveSenseValveC { get; set; }
        public bool ValveSenseValveD { get; set; }
        public bool ValveSenseValveE { get; set; }
        public float Debugging { get; set; }

        /// <summary>
        /// Holds six valve flags in the same order as bits 0 to 5 of the valve bit fields decoded
        /// below.
        /// </summary>
        public struct GDMValves
        {
            public bool AirCool;
            public bool ValveA;
            public bool ValveB;
            public bool ValveC;
            public bool ValveD;
            public bool ValveE;
        }

        public MercuryGDMDiagnosticStatus()
            : base(16941057u, "MercuryGDMDiagnosticStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The eight floats are read in this order as little-endian 4-byte values, 32 bytes in
            // all. The bit fields start right after them.
            VoltageReading15V = reader.ReadSingle();
            VoltageReading5VUSB = reader.ReadSingle();
            VoltageReading2_5VRef = reader.ReadSingle();
            VoltageReading1_25VRef = reader.ReadSingle();
            BoardTemperature = reader.ReadSingle();
            VoltageReading24V = reader.ReadSingle();
            VoltageReading5V = reader.ReadSingle();
            VoltageReading3_3V = reader.ReadSingle();
            // Valve settings
            BitArray gdmBits = new BitArray(reader.ReadBytes(2));
            // BitArray numbers bits from the least significant bit of the first byte, so index 0
            // is bit 0 of byte one. For example, a first byte of 0x05 sets bits 0 and 2, giving
            // AirCool true, ValveA false, ValveB true and the rest false. Only bits 0 to 5 are
            // used. The upper two bits and the whole second byte are read to advance the stream
            // but are ignored.
            ValveSettingsAirCool = gdmBits[0];
            ValveSettingsValveA = gdmBits[1];
            ValveSettingsValveB = gdmBits[2];
            ValveSettingsValveC = gdmBits[3];
            ValveSettingsValveD = gdmBits[4];
            ValveSettingsValveE = gdmBits[5];
            // Valves sense
            BitArray gdmBits2 = new BitArray(reader.ReadBytes(2));
            // The sense field is decoded with the same bit positions, so bit n here pairs with bit
            // n of the settings field above.
            ValveSenseAirCool = gdmBits2[0];
            ValveSenseValveA = gdmBits2[1];
            ValveSenseValveB = gdmBits2[2];
            ValveSenseValveC = gdmBits2[3];
            ValveSenseValveD = gdmBits2[4];
            ValveSenseValveE = gdmBits2[5];
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();
            // The format has placeholders 0 to 20, matching the twenty-one arguments in order.
            // Adding a property means adding both a placeholder and an argument, because
            // String.Format throws a FormatException when a placeholder index has no argument.
            sb.AppendFormat("15V Reading {0}, 5VUSB Reading {1}, 2.5V Reading {2}, 1.25V Reading {3}, Board Temperature {4}, 24V Reading {5}, 5V Reading {6}, 3.3V Reading {7}, Valve Settings Air Cool {8}, Valve Settings A {9}, Valve Settings B {10}, Valve Settings C {11}, Valve Settings D {12}, Valve Settings E {13}, Valve Sense Air Cool {14}, Valve Sense A {15}, Valve Sense B {16}, Valve Sense C {17}, Valve Sense D {18}, Valve Sense E {19}, Debugging {20}",
                VoltageReading15V, VoltageReading5VUSB, VoltageReading2_5VRef, VoltageReading1_25VRef, BoardTemperature, VoltageReading24V, VoltageReading5V,
                VoltageReading3_3V, ValveSettingsAirCool, ValveSettingsValveA, ValveSettingsValveB, ValveSettingsValveC, ValveSettingsValveD, ValveSettingsValveE,
                ValveSenseAirCool, ValveSenseValveA, ValveSenseValveB, ValveSenseValveC, ValveSenseValveD, ValveSenseValveE, Debugging);

            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryGDMDiagnosticStatus src = o as MercuryGDMDiagnosticStatus;
            CheckParameter.ForAsFailure(src);

            VoltageReading15V = src.VoltageReading15V;
            VoltageReading5VUSB = src.VoltageReading5VUSB;
            VoltageReading2_5VRef = src.VoltageReading2_5VRef;
            VoltageReading1_25VRef = src.VoltageReading1_25VRef;
            BoardTemperature = src.BoardTemperature;
            VoltageReading24V = src.VoltageReading24V;
            VoltageReading5V = src.VoltageReading5V;
            VoltageReading3_3V = src.VoltageReading3_3V;
            ValveSettingsAirCool = src.ValveSettingsAirCool;
            ValveSettingsValveA = src.ValveSettingsValveA;
            ValveSettingsValveB = src.ValveSettingsValveB;
            ValveSettingsValveC = src.ValveSettingsValveC;
            ValveSettingsValveD = src.ValveSettingsValveD;
            ValveSettingsValveE = src.ValveSettingsValveE;
            ValveSenseAirCool = src.ValveSenseAirCool;
            ValveSenseValveA = src.ValveSenseValveA;
            ValveSenseValveB = src.ValveSenseValveB;
            ValveSenseValveC = src.ValveSenseValveC;
            ValveSenseValveD = src.ValveSenseValveD;
            ValveSenseValveE = src.ValveSenseValveE;
            Debugging = src.Debugging;
        }

        public override object Clone()
        {
            MercuryGDMDiagnosticStatus clone = new MercuryGDMDiagnosticStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
