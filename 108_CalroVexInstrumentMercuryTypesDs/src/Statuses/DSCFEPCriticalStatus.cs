/*
 * Decodes a critical status snapshot, registered as 0x1026000, from a fixed binary layout into
 * properties, and supports text output and copying. Eight measurement channels come first, each as
 * four values: raw ADC counts (Int32), ADC millivolts (float), a converted reading (float) and a
 * validity word (UInt32). Ramp and modulation values, an operating state, a packed flags word,
 * requested power and a set point follow. A trailing block with a sequence number and PID values
 * is read only when instrumentVersion is 4 or higher, so the caller must pass the version that
 * matches the payload.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    public class DSCFEPCriticalStatus : MercuryStatus
    {
        /// <summary>
        /// This is the heater channel group. Every channel below follows the same order of counts,
        /// millivolts, converted value and validity word, and is read in the order declared.
        /// </summary>
        public int HeaterAdcCounts { get; set; }
        public float HeaterAdcMilliVolts { get; set; }
        public float HeaterTemperature { get; set; }
        /// <summary>
        /// The validity word is kept as the raw UInt32; nothing in this class interprets its bits.
        /// </summary>
        public uint HeaterAdcDataValid { get; set; }

        public int FlangeAdcCounts { get; set; }
        public float FlangeAdcMilliVolts { get; set; }
        public float FlangeTemperature { get; set; }
        public uint FlangeAdcDataValid { get; set; }

        public int TzeroAdcCounts { get; set; }
        public float TzeroAdcMilliVolts { get; set; }
        public float TzeroTemperature { get; set; }
        public uint TzeroAdcDataValid { get; set; }

        public int DeltaTAdcCounts { get; set; }
        public float DeltaTAdcMilliVolts { get; set; }
        /// <summary>
        /// For the two delta channels, the third value is held and printed as microvolts rather
        /// than as a temperature.
        /// </summary>
        public float DeltaTMicroVolts { get; set; }
        public uint DeltaTAdcDataValid { get; set; }

        public int DeltaTzeroAdcCounts { get; set; }
        public float DeltaTzeroAdcMilliVolts { get; set; }
        public float DeltaTzeroMicroVolts { get; set; }
        public uint DeltaTzeroAdcDataValid { get; set; }

        public int ReferenceJunctionAdcCounts { get; set; }
        public float ReferenceJunctionAdcMilliVolts { get; set; }
        public float ReferenceJunctionTemperature { get; set; }
        public uint ReferenceJunctionAdcDataValid { get; set; }

        public int DeltaLidAdcCounts { get; set; }
        public float DeltaLidAdcMilliVolts { get; set; }
        public float DeltaLidTemperature { get; set; }
        public uint DeltaLidAdcDataValid { get; set; }

        public int DtAmpTempAdcCounts { get; set; }
        public float DtAmpTempAdcMilliVolts { get; set; }
        public float DtAmpTempTemperature { get; set; }
        public uint DtAmpTempAdcDataValid { get; set; }

        public float TzeroTemperatureCorrected { get; set; }

        public float MDSCSineAngle { get; set; }
        public float RampRate { get; set; }
        public float ProgrammedRampRate { get; set; }

        /// <summary>
        /// Cast straight from an Int32 with no range check, so an undefined number is kept as it
        /// is.
        /// </summary>
        public FEPOperatingStateEnum OperatingState { get; set; }

        /// <summary>
        /// These five flags come from bits 0 to 4 of one 4-byte word, in the order declared.
        /// </summary>
        public Boolean CellHoldFlag { get; set; }
        public Boolean ModulatingFlag { get; set; }
        public Boolean HeatingCycleFlag { get; set; }
        public Boolean CoolingCycleFlag { get; set; }
        public Boolean AtRequestedTemp { get; set; }

        public float PowerRequested { get; set; }

        public float SetPointTemperature { get; set; }

        /// <summary>
        /// This block is filled only for instrumentVersion 4 and up. For older versions it keeps
        /// its previous values, which are zero on a new instance.
        /// </summary>
        public uint SequenceNumber { get; set; }
        public float PCoefficient { get; set; }
        public float ICoefficient { get; set; }
        public float DCoefficient { get; set; }
        public float PTerm { get; set; }
        public float ITerm { get; set; }
        public float DTerm { get; set; }

        public DSCFEPCriticalStatus() : base(0x1026000, "DSCFEPCriticalStatus") {}

        /// <summary>
        /// Reads fields in a fixed order using BinaryReader's little-endian decoding, so moving any
        /// line shifts every later field. The layout totals 160 bytes before the versioned block: 8
        /// channels × 16 bytes = 128, 4 floats = 16, state 4, flags 4, power and set point 8.
        /// Version 4 and up adds 4 + 6 × 4 = 28 bytes, 188 in all.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            try
            {
                HeaterAdcCounts = reader.ReadInt32();
                HeaterAdcMilliVolts = reader.ReadSingle();
                HeaterTemperature = reader.ReadSingle();
                HeaterAdcDataValid = reader.ReadUInt32();

                FlangeAdcCounts = reader.ReadInt32();
                FlangeAdcMilliVolts = reader.ReadSingle();
                FlangeTemperature = reader.ReadSingle();
                FlangeAdcDataValid = reader.ReadUInt32();

                TzeroAdcCounts = reader.ReadInt32();
                TzeroAdcMilliVolts = reader.ReadSingle();
                TzeroTemperature = reader.ReadSingle();
                TzeroAdcDataValid = reader.ReadUInt32();

                DeltaTAdcCounts = reader.ReadInt32();
                DeltaTAdcMilliVolts = reader.ReadSingle();
                DeltaTMicroVolts = reader.ReadSingle();
                DeltaTAdcDataValid = reader.ReadUInt32();

                DeltaTzeroAdcCounts = reader.ReadInt32();
                DeltaTzeroAdcMilliVolts = reader.ReadSingle();
                DeltaTzeroMicroVolts = reader.ReadSingle();
                DeltaTzeroAdcDataValid = reader.ReadUInt32();

                ReferenceJunctionAdcCounts = reader.ReadInt32();
                ReferenceJunctionAdcMilliVolts = reader.ReadSingle();
                ReferenceJunctionTemperature = reader.ReadSingle();
                ReferenceJunctionAdcDataValid = reader.ReadUInt32();

                DeltaLidAdcCounts = reader.ReadInt32();
                DeltaLidAdcMilliVolts = reader.ReadSingle();
                DeltaLidTemperature = reader.ReadSingle();
                DeltaLidAdcDataValid = reader.ReadUInt32();

                DtAmpTempAdcCounts = reader.ReadInt32();
                DtAmpTempAdcMilliVolts = reader.ReadSingle();
                DtAmpTempTemperature = reader.ReadSingle();
                DtAmpTempAdcDataValid = reader.ReadUInt32();

                TzeroTemperatureCorrected = reader.ReadSingle();

                // These floats follow the last channel group directly, starting at byte offset
                // 132.
                MDSCSineAngle = reader.ReadSingle();
                RampRate = reader.ReadSingle();
                ProgrammedRampRate = reader.ReadSingle();

                OperatingState = (FEPOperatingStateEnum)reader.ReadInt32();

                // At the end of the stream, ReadBytes returns a shorter array rather than
                // throwing. With no bytes left, indexing bit 0 throws; with 1 to 3 left, the next
                // ReadSingle throws EndOfStreamException.
                byte[] flagsBytes = reader.ReadBytes(4);

                // Bit 0 is the low bit of the first byte. For example, a first byte of 0x14
                // (binary 10100) sets HeatingCycleFlag and AtRequestedTemp and clears the other
                // three flags; bits 5 to 31 are ignored.
                BitArray flagsBits = new BitArray(flagsBytes);
                CellHoldFlag = flagsBits[0];
                ModulatingFlag = flagsBits[1];
                HeatingCycleFlag = flagsBits[2];
                CoolingCycleFlag = flagsBits[3];
                AtRequestedTemp = flagsBits[4];

                // Power requested and set point follow the flags word, at byte offsets 152 and
                // 156.
                PowerRequested = reader.ReadSingle();
                SetPointTemperature = reader.ReadSingle();

                // The 28-byte block is expected only from version 4 on; for lower versions,
                // reading stops after the set point.
                if (instrumentVersion >= 4)
                {
                    // The versioned block starts at byte 160 with the sequence number as a UInt32,
                    // followed by six floats for the coefficients and terms.
                    SequenceNumber = reader.ReadUInt32();
                    PCoefficient = reader.ReadSingle();
                    ICoefficient = reader.ReadSingle();
                    DCoefficient = reader.ReadSingle();
                    PTerm = reader.ReadSingle();
                    ITerm = reader.ReadSingle();
                    DTerm = reader.ReadSingle();
                }
            }
            catch(Exception)
            {
                // Rethrows with the original stack trace. Properties assigned before the failure
                // keep their new values, so a partly read object can remain.
                throw;
            }
        }

        /// <summary>
        /// Builds one line per channel, then the ramp and state values and four of the flags.
        /// AtRequestedTemp, the set point and the versioned block are not printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Heater ADC Counts:{0}, Heater ADC mV:{1}, Heater Temperature:{2}, Heater ADC DataValid:{3}\n",
               HeaterAdcCounts, HeaterAdcMilliVolts, HeaterTemperature, HeaterAdcDataValid);
            sb.AppendFormat("Flange ADC Counts:{0}, Flange ADC mV:{1}, Flange Temperature:{2}, Flange ADC DataValid:{3}\n",
               FlangeAdcCounts, FlangeAdcMilliVolts, FlangeTemperature, FlangeAdcDataValid);
            sb.AppendFormat("Tzero ADC Counts:{0}, Tzero ADC mV:{1}, Tzero Temperature:{2}, Tzero ADC DataValid:{3}\n",
               TzeroAdcCounts, TzeroAdcMilliVolts, TzeroTemperature, TzeroAdcDataValid);
            sb.AppendFormat("DeltaT ADC Counts:{0}, DeltaT ADC mV:{1}, DeltaT uV:{2}, DeltaT ADC DataValid:{3}\n",
               DeltaTAdcCounts, DeltaTAdcMilliVolts, DeltaTMicroVolts, DeltaTAdcDataValid);
            sb.AppendFormat("DeltaTzero ADC Counts:{0}, DeltaTzero ADC mV:{1}, DeltaTzero uV:{2}, DeltaTzero ADC DataValid:{3}\n",
               DeltaTzeroAdcCounts, DeltaTzeroAdcMilliVolts, DeltaTzeroMicroVolts, DeltaTzeroAdcDataValid);
            sb.AppendFormat("ReferenceJunction ADC Counts:{0}, ReferenceJunction ADC mV:{1}, ReferenceJunction Temperature:{2}, ReferenceJunction ADC DataValid:{3}\n",
               ReferenceJunctionAdcCounts, ReferenceJunctionAdcMilliVolts, ReferenceJunctionTemperature, ReferenceJunctionAdcDataValid);
            sb.AppendFormat("DeltaLid ADC Counts:{0}, DeltaLid ADC mV:{1}, DeltaLid Temperature:{2}, DeltaLid ADC DataValid:{3}\n",
               DeltaLidAdcCounts, DeltaLidAdcMilliVolts, DeltaLidTemperature, DeltaLidAdcDataValid);
            sb.AppendFormat("DtAmpTemp ADC Counts:{0}, DtAmpTemp ADC mV:{1}, DtAmpTemp Temperature:{2}, DtAmpTemp ADC DataValid:{3}\n",
               DtAmpTempAdcCounts, DtAmpTempAdcMilliVolts, DtAmpTempTemperature, DtAmpTempAdcDataValid);
            // Placeholders are matched by index, not by argument position: {4} is
            // ProgrammedRampRate and {3} is OperatingState, so the output lists the programmed
            // rate before the state.
            sb.AppendFormat("TzeroTemperatureCorrected:{0}\n MDSCSineAngle:{1}\n RampRate:{2}\n Programmed RampRate:{4}\nOperatingState:{3}\n",
               TzeroTemperatureCorrected, MDSCSineAngle, RampRate, OperatingState, ProgrammedRampRate);
            sb.AppendFormat("CellHoldFlag:{0}, ModulatingFlag:{1}, HeatingCycleFlag:{2}, CoolingCycleFlag:{3}\n",
               CellHoldFlag, ModulatingFlag, HeatingCycleFlag, CoolingCycleFlag);
            // Unlike the lines above, the last item has no trailing newline.
            sb.AppendFormat("PowerRequested:{0}", PowerRequested);

            return sb.ToString();
        }

        /// <summary>
        /// Copies every property, including the version-gated block, so a clone matches its source
        /// whatever version it was read with.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCFEPCriticalStatus ccs = o as DSCFEPCriticalStatus;
            CheckParameter.ForAsFailure(ccs, null);

            // Every property is a value type, a bool or an enum, so after these assignments the
            // source and the copy stay independent.
            HeaterAdcCounts = ccs.HeaterAdcCounts;
            HeaterAdcMilliVolts = ccs.HeaterAdcMilliVolts;
            HeaterTemperature = ccs.HeaterTemperature;
            HeaterAdcDataValid = ccs.HeaterAdcDataValid;

            FlangeAdcCounts = ccs.FlangeAdcCounts;
            FlangeAdcMilliVolts = ccs.FlangeAdcMilliVolts;
            FlangeTemperature = ccs.FlangeTemperature;
            FlangeAdcDataValid = ccs.FlangeAdcDataValid;

            TzeroAdcCounts = ccs.TzeroAdcCounts;
            TzeroAdcMilliVolts = ccs.TzeroAdcMilliVolts;
            TzeroTemperature = ccs.TzeroTemperature;
            TzeroAdcDataValid = ccs.TzeroAdcDataValid;

            DeltaTAdcCounts = ccs.DeltaTAdcCounts;
            DeltaTAdcMilliVolts = ccs.DeltaTAdcMilliVolts;
            DeltaTMicroVolts = ccs.DeltaTMicroVolts;
            DeltaTAdcDataValid = ccs.DeltaTAdcDataValid;

            DeltaTzeroAdcCounts = ccs.DeltaTzeroAdcCounts;
            DeltaTzeroAdcMilliVolts = ccs.DeltaTzeroAdcMilliVolts;
            DeltaTzeroMicroVolts = ccs.DeltaTzeroMicroVolts;
            DeltaTzeroAdcDataValid = ccs.DeltaTzeroAdcDataValid;

            ReferenceJunctionAdcCounts = ccs.ReferenceJunctionAdcCounts;
            ReferenceJunctionAdcMilliVolts = ccs.ReferenceJunctionAdcMilliVolts;
            ReferenceJunctionTemperature = ccs.ReferenceJunctionTemperature;
            ReferenceJunctionAdcDataValid = ccs.ReferenceJunctionAdcDataValid;

            DeltaLidAdcCounts = ccs.DeltaLidAdcCounts;
            DeltaLidAdcMilliVolts = ccs.DeltaLidAdcMilliVolts;
            DeltaLidTemperature = ccs.DeltaLidTemperature;
            DeltaLidAdcDataValid = ccs.DeltaLidAdcDataValid;

            DtAmpTempAdcCounts = ccs.DtAmpTempAdcCounts;
            DtAmpTempAdcMilliVolts = ccs.DtAmpTempAdcMilliVolts;
            DtAmpTempTemperature = ccs.DtAmpTempTemperature;
            DtAmpTempAdcDataValid = ccs.DtAmpTempAdcDataValid;

            TzeroTemperatureCorrected = ccs.TzeroTemperatureCorrected;

            MDSCSineAngle = ccs.MDSCSineAngle;
            RampRate = ccs.RampRate;
            ProgrammedRampRate = ccs.ProgrammedRampRate;

            OperatingState = ccs.OperatingState;

            CellHoldFlag = ccs.CellHoldFlag;
            ModulatingFlag = ccs.ModulatingFlag;
            HeatingCycleFlag = ccs.HeatingCycleFlag;
            CoolingCycleFlag = ccs.CoolingCycleFlag;
            AtRequestedTemp = ccs.AtRequestedTemp;

            PowerRequested = ccs.PowerRequested;
            SetPointTemperature = ccs.SetPointTemperature;

            SequenceNumber = ccs.SequenceNumber;
            PCoefficient = ccs.PCoefficient;
            ICoefficient = ccs.ICoefficient;
            DCoefficient = ccs.DCoefficient;
            PTerm = ccs.PTerm;
            ITerm = ccs.ITerm;
            DTerm = ccs.DTerm;
        }

        /// <summary>
        /// Creates a blank status and fills it through CopyFrom, so the base members and all fields
        /// come across together.
        /// </summary>
        public override Object Clone()
        {
            DSCFEPCriticalStatus newCriticalStatus = new DSCFEPCriticalStatus();
            newCriticalStatus.CopyFrom(this);
            return (Object)newCriticalStatus;
        }
    }
}
