/*
 * Decodes one fixed-layout binary status record from the power control board into read-only
 * properties. The record holds supply voltages, supply-rail counts, the board temperature, a mode,
 * four relay or fault flags, a furnace type and one more flag. ReadFromBinary fills every property
 * in wire order. CopyFrom and Clone copy them field by field. ToString turns them into a one-line
 * log entry.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.CommonComponents.General;



namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    /// <summary>
    /// Every setter is private, so values change only through ReadFromBinary or CopyFrom.
    /// </summary>
    public class TGAPCUBoardParameterStatus : MercuryStatus
    {

        public float SupplyVoltage24V { get; private set; }

        public float SupplyVoltage12V { get; private set; }

        public float VccSupplyVoltage { get; private set; }

        public float SupplyVoltage3_3V { get; private set; }

        /// <summary>
        /// The four supply-rail values are read as 32-bit integers, not floats, so they are not
        /// converted to volts here.
        /// </summary>
        public int PositiveSupplyVoltage56V { get; private set; }

        public int NegativeSupplyVoltage56V { get; private set; }

        public int PositiveSupplyVoltage12VDc { get; private set; }

        public int NegativeSupplyVoltage12VDc { get; private set; }

        public float PCBTemperature { get; private set; }

        /// <summary>
        /// Mechanical Mode
        /// </summary>
        public PCUModes PCUMode { get; private set; }
        
        public bool OverTemperatureRelayTripped { get; private set; }

        public bool PowerSupplyOutOfRange { get; private set; }

        public bool AuxilaryHeaterOn { get; private set; }

        public bool FanLocked { get; private set; }

        public TgaFurnaceTypes FurnaceType { get; private set; }

        /// <summary>
        /// Is Software Assert Relay On
        /// </summary>
        public bool SoftwareAssertRelayOn { get; private set; }

        public TGAPCUBoardParameterStatus():
            base(50475016, "TGAPCUBoardParameterStatus")
        {
            
        }

        /// <summary>
        /// Reads a 64-byte little-endian payload: four floats (16 bytes), four Int32 values (16), a
        /// float (4), the mode Int32 (4), four UInt32 flags (16), the furnace-type Int32 (4) and a
        /// final Int32 flag (4). The order of the reads is the wire layout, so reordering them
        /// shifts every later field. instrumentVersion is not used.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.SupplyVoltage24V = reader.ReadSingle();
            this.SupplyVoltage12V = reader.ReadSingle();
            this.VccSupplyVoltage = reader.ReadSingle();
            this.SupplyVoltage3_3V = reader.ReadSingle();
            this.PositiveSupplyVoltage56V = reader.ReadInt32();
            this.NegativeSupplyVoltage56V = reader.ReadInt32();
            this.PositiveSupplyVoltage12VDc = reader.ReadInt32();
            this.NegativeSupplyVoltage12VDc = reader.ReadInt32();
            this.PCBTemperature = reader.ReadSingle();
            // An integer with no matching PCUModes member is still stored as that number, because
            // C# enum casts do not check the value.
            this.PCUMode = (PCUModes)reader.ReadInt32();
            
            // Over Temp Relay Tripped
            this.OverTemperatureRelayTripped = reader.ReadUInt32() == 1;

            this.PowerSupplyOutOfRange = reader.ReadUInt32() == 1;

            this.AuxilaryHeaterOn = reader.ReadUInt32() == 1;

            this.FanLocked = reader.ReadUInt32() == 1;

            // The furnace type is cast without checking, as the mode is.
            this.FurnaceType = (TgaFurnaceTypes)reader.ReadInt32();

            // Unlike the flags above, this one is read as a signed Int32, though it is still
            // compared against 1.
            this.SoftwareAssertRelayOn = reader.ReadInt32() == 1;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Produces a single line ending in a newline, with the properties in the same order as
            // the wire layout.
            sb.AppendFormat("SupplyVoltage24V:{0} SupplyVoltage12V:{1} VccSupplyVoltage:{2} " +
                                "SupplyVoltage3_3V:{3} PositiveSupplyVoltage56V:{4} NegativeSupplyVoltage56V:{5} " +
                                "PositiveSupplyVoltage12VDc:{6} NegativeSupplyVoltage12VDc:{7} PCBTemperature:{8} " +
                                "PCUMode:{9} OverTemperatureRelayTripped:{10}" +
                                "PowerSupplyOutOfRange: {11} AuxilaryHeaterOn: {12} FanLocked: {13} " +
                                "FurnaceType: {14} Software Assert Relay On: {15}",

                                        this.SupplyVoltage24V,
                                        this.SupplyVoltage12V,
                                        this.VccSupplyVoltage,
                                        this.SupplyVoltage3_3V,
                                        this.PositiveSupplyVoltage56V,
                                        this.NegativeSupplyVoltage56V,
                                        this.PositiveSupplyVoltage12VDc,
                                        this.NegativeSupplyVoltage12VDc,
                                        this.PCBTemperature,
                                        this.PCUMode,
                                        this.OverTemperatureRelayTripped,
                                        this.PowerSupplyOutOfRange,
                                        this.AuxilaryHeaterOn,
                                        this.FanLocked,
                                        this.FurnaceType,  
                                        this.SoftwareAssertRelayOn);
                                            
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before the null and cast checks, so the base copy runs before
            // any argument check.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCUBoardParameterStatus that = o as TGAPCUBoardParameterStatus;
            // Checks the result of the as-cast, which is null when o is some other type.
            CheckParameter.ForAsFailure(that);
            this.SupplyVoltage24V = that.SupplyVoltage24V;
            this.SupplyVoltage12V = that.SupplyVoltage12V;
            this.VccSupplyVoltage = that.VccSupplyVoltage;
            this.SupplyVoltage3_3V = that.SupplyVoltage3_3V;
            this.PositiveSupplyVoltage56V = that.PositiveSupplyVoltage56V;
            this.NegativeSupplyVoltage56V = that.NegativeSupplyVoltage56V;
            this.PositiveSupplyVoltage12VDc = that.PositiveSupplyVoltage12VDc;
            this.NegativeSupplyVoltage12VDc = that.NegativeSupplyVoltage12VDc;
            this.PCBTemperature = that.PCBTemperature;
            this.PCUMode = that.PCUMode;
            this.OverTemperatureRelayTripped = that.OverTemperatureRelayTripped;
            this.PowerSupplyOutOfRange = that.PowerSupplyOutOfRange;
            this.AuxilaryHeaterOn = that.AuxilaryHeaterOn;
            this.FanLocked = that.FanLocked;
            this.FurnaceType = that.FurnaceType;
            this.SoftwareAssertRelayOn = that.SoftwareAssertRelayOn;
        }

        public override object Clone()
        {
            // Clone relies on CopyFrom for every field, so a new property must be added to
            // CopyFrom as well or clones will lose it.
            TGAPCUBoardParameterStatus that = new TGAPCUBoardParameterStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}
