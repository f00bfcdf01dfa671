/*
 * Decodes a power control status record of eleven little-endian floats. These cover phase voltages
 * and currents, requested and delivered power, three term values and two coil readings.
 * ReadFromBinary fills the read-only properties in wire order. CopyFrom copies them one by one,
 * Clone is built on CopyFrom, and ToString writes them as a single labelled line.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;


namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGAPCUPowerStatus : MercuryStatus
    {
        public float VoltagePositivePhase { get; private set; }

        public float VoltageNegativePhase { get; private set; }

        public float CurrentPositivePhase { get; private set; }

        public float CurrentNegativePhase { get; private set; }

        /// <summary>
        /// PowerRequested and PowerDelivered are stored as received, with no scaling or check
        /// applied here.
        /// </summary>
        public float PowerRequested { get; private set; }

        public float PowerDelivered { get; private set; }

        public float PTerm { get; private set; }

        public float ITerm { get; private set; }

        public float DTerm { get; private set; }

        public float CurieCoilVoltage { get; private set; }

        public float CurieCoilCurrent { get; private set; }

        public TGAPCUPowerStatus()
            : base(50475015, "TGAPCUPowerStatus")
        {
            
        }

        /// <summary>
        /// Reads exactly 44 bytes (11 × 4-byte floats) in the listed order. Moving or inserting a
        /// read shifts every later value. instrumentVersion is ignored, so the layout is the same
        /// for every instrument version.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.VoltagePositivePhase = reader.ReadSingle();
            this.VoltageNegativePhase = reader.ReadSingle();
            this.CurrentPositivePhase = reader.ReadSingle();
            this.CurrentNegativePhase = reader.ReadSingle();
            this.PowerRequested = reader.ReadSingle();
            this.PowerDelivered = reader.ReadSingle();
            this.PTerm = reader.ReadSingle();
            this.ITerm = reader.ReadSingle();
            this.DTerm = reader.ReadSingle();
            this.CurieCoilVoltage = reader.ReadSingle();
            this.CurieCoilCurrent = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Labels follow the wire order and the output ends with a newline; values use the
            // current culture's float formatting.
            sb.AppendFormat("VoltagePositivePhase:{0} VoltageNegativePhase:{1} CurrentPositivePhase:{2} " +
                                "CurrentNegativePhase:{3} PowerRequested:{4} PowerDelivered:{5} " +
                                "PTerm:{6} ITerm:{7} DTerm:{8} " +
                                "CurieCoilVoltage:{9} CurieCoilCurrent:{10}",

                                                    this.VoltagePositivePhase,
                                                    this.VoltageNegativePhase,
                                                    this.CurrentPositivePhase,
                                                    this.CurrentNegativePhase,
                                                    this.PowerRequested,
                                                    this.PowerDelivered,
                                                    this.PTerm,
                                                    this.ITerm,
                                                    this.DTerm,
                                                    this.CurieCoilVoltage,
                                                    this.CurieCoilCurrent);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Copies base state first, then checks o for null and checks the as-cast result before
            // copying the eleven floats.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCUPowerStatus that = o as TGAPCUPowerStatus;
            CheckParameter.ForAsFailure(that);
            this.VoltagePositivePhase = that.VoltagePositivePhase;
            this.VoltageNegativePhase = that.VoltageNegativePhase;
            this.CurrentPositivePhase = that.CurrentPositivePhase;
            this.CurrentNegativePhase = that.CurrentNegativePhase;
            this.PowerRequested = that.PowerRequested;
            this.PowerDelivered = that.PowerDelivered;
            this.PTerm = that.PTerm;
            this.ITerm = that.ITerm;
            this.DTerm = that.DTerm;
            this.CurieCoilVoltage = that.CurieCoilVoltage;
            this.CurieCoilCurrent = that.CurieCoilCurrent;
        }

        public override object Clone()
        {
            // Any property added later must also be copied in CopyFrom, or Clone will drop it.
            TGAPCUPowerStatus that = new TGAPCUPowerStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}
