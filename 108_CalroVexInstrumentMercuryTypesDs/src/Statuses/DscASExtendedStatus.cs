/*
 * Decodes an extended status, registered as 0x1022003, that gives a return location and a pan type
 * for the reference pan and three sample pans. ReadFromBinary takes the four pairs in a fixed
 * order, reference then A, B and C, each as two 32-bit integers. ToString and CopyFrom follow the
 * same pairing.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
     public class DscASExtendedStatus : MercuryStatus
    {
        /// <summary>
        /// Each location and pan-type pair below maps to two consecutive Int32 values in the
        /// stream: 8 bytes per pan, 32 bytes in all.
        /// </summary>
        public int RefReturnLocation { get; set; }
        public MercuryPanTypesEnum RefPanType { get; set; }

        public int SampleAReturnLocation { get; set; }
        public MercuryPanTypesEnum SampleAPanType { get; set; }

        public int SampleBReturnLocation { get; set; }
        public MercuryPanTypesEnum SampleBPanType { get; set; }

        public int SampleCReturnLocation { get; set; }
        public MercuryPanTypesEnum SampleCPanType { get; set; }

        public DscASExtendedStatus() : base(0x1022003, "DscASExtendedStatus") { }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The pairs start at byte offsets 0 for the reference, 8 for sample A, 16 for B and 24
            // for C, with the location before the type in each pair.
            RefReturnLocation = reader.ReadInt32();
            // The integer is cast to the enum with no check, so a number with no named member is
            // stored unchanged and prints as that number.
            RefPanType = (MercuryPanTypesEnum) reader.ReadInt32();

            SampleAReturnLocation = reader.ReadInt32();
            SampleAPanType = (MercuryPanTypesEnum) reader.ReadInt32();

            SampleBReturnLocation = reader.ReadInt32();
            SampleBPanType = (MercuryPanTypesEnum) reader.ReadInt32();

            SampleCReturnLocation = reader.ReadInt32();
            SampleCPanType = (MercuryPanTypesEnum) reader.ReadInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The output starts with a newline, then puts all eight values on a single line.
            sb.AppendLine();
            sb.AppendFormat(
                "Ref Pan Return Location {0}, Ref Pan Type {1}, Sample A Pan Return Location {2}, Sample A Pan Type {3},Sample B Pan Return Location {4}, Sample B Pan Type {5},Sample C Pan Return Location {6}, Sample C Pan Type {7} ",
                RefReturnLocation, RefPanType, SampleAReturnLocation, SampleAPanType, SampleBReturnLocation, SampleBPanType, SampleCReturnLocation, SampleCPanType);
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DscASExtendedStatus extendedStatus = o as DscASExtendedStatus;

            CheckParameter.ForAsFailure(extendedStatus, null);

            RefReturnLocation = extendedStatus.RefReturnLocation;
            RefPanType = extendedStatus.RefPanType;

            SampleAReturnLocation = extendedStatus.SampleAReturnLocation;
            SampleAPanType = extendedStatus.SampleAPanType;

            SampleBReturnLocation = extendedStatus.SampleBReturnLocation;
            SampleBPanType = extendedStatus.SampleBPanType;

            SampleCReturnLocation = extendedStatus.SampleCReturnLocation;
            SampleCPanType = extendedStatus.SampleCPanType;
        }

        public override object Clone()
        {
            // The new instance is filled through CopyFrom, which copies the base members first and
            // then the eight values.
            DscASExtendedStatus extendedStatus = new DscASExtendedStatus();
            extendedStatus.CopyFrom(this);
            return extendedStatus;
        }
    }
}
