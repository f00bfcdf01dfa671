/*
 * Holds one autosampler status record decoded from a binary stream. ReadFromBinary fills six
 * values in a fixed order, and ToString prints them on a new line. Clone builds a fresh instance
 * and fills it through CopyFrom.
 */
using System.Text;
using System.IO;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryASStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        public int CurrentPanHeld { get; set; }
        public int SampleReturnLocation { get; set; }
        public int ReferenceReturnLocation { get; set; }
        public MercuryMoveLidState LidStatus { get; set; }
        public bool AutoSamplerBusy { get; set; }
        public bool TrayPresent { get; set; }

        public MercuryASStatus()
            : base(16916480u, "MercuryASStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            CurrentPanHeld = reader.ReadInt32();
            SampleReturnLocation = reader.ReadInt32();
            ReferenceReturnLocation = reader.ReadInt32();
            // The lid state arrives as an unsigned 32-bit value and is cast straight to the enum,
            // so a code with no enum name is kept as an unnamed value rather than rejected.
            LidStatus = (MercuryMoveLidState)reader.ReadUInt32();
            // Only an exact 1 maps to true; 0, 2 or any other value gives false. The six fields
            // take 24 little-endian bytes in this order, so reordering any read shifts every later
            // field.
            AutoSamplerBusy = (reader.ReadInt32() == 1);
            TrayPresent = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();
            sb.AppendFormat("Current Pan Held {0}, Sample Return Location {1}, Reference Return Location {2}, Lid Closed {3}, AutoSampler Busy {4}, Tray Present {5}", CurrentPanHeld, SampleReturnLocation, ReferenceReturnLocation, LidStatus, AutoSamplerBusy, TrayPresent);


            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryASStatus src = o as MercuryASStatus;
            CheckParameter.ForAsFailure(src);

            CurrentPanHeld = src.CurrentPanHeld;
            SampleReturnLocation = src.SampleReturnLocation;
            ReferenceReturnLocation = src.ReferenceReturnLocation;
            LidStatus = src.LidStatus;
            AutoSamplerBusy = src.AutoSamplerBusy;
            TrayPresent = src.TrayPresent;
        }

        public override object Clone()
        {
            MercuryASStatus clone = new MercuryASStatus();
            // Clone relies on CopyFrom for every field, so a property added to the class must also
            // be copied there or clones will lose it.
            clone.CopyFrom(this);

            return clone;
        }
    }
}
