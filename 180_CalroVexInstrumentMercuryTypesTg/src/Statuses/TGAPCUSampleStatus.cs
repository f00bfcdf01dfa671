/*
 * Decodes a sample status record: whether the furnace is open, the loaded pan's number and the
 * loaded pan's type. ReadFromBinary reads three 32-bit values in that order. CopyFrom and Clone
 * copy all three, and ToString formats them on one line.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.CommonComponents.General;



namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGAPCUSampleStatus : MercuryStatus
    {
        public bool FurnaceOpen { get; private set; }

        /// <summary>
        /// Sample  Loaded Pan Number (Serial Number)
        /// </summary>
        public int LoadedPanNumber { get; private set; }

        /// <summary>
        /// Gets or sets the type of the loaded pan.
        /// </summary>
        /// <value>The type of the loaded pan.</value>
        public MercuryPanTypesEnum LoadedPanType { get; set; }

        public TGAPCUSampleStatus()
            : base(50475018, "TGAPCUSampleStatus")
        {

        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The furnace counts as open only when the raw Int32 is exactly 1; 0, 2 or -1 all read
            // as closed.
            this.FurnaceOpen = reader.ReadInt32() == 1;
            this.LoadedPanNumber = reader.ReadInt32();
            // The raw value is read as unsigned and cast to the enum without checking, so an
            // unknown code keeps its number.
            this.LoadedPanType = (MercuryPanTypesEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("FurnaceOpen:{0} LoadedPanNumber:{1} LoadedPanType:{2}",
                                                            this.FurnaceOpen,
                                                            this.LoadedPanNumber,
                                                            this.LoadedPanType);
            sb.AppendLine();
            return sb.ToString();
        }

        
        public override void CopyFrom(object o)
        {
            // Base state is copied first, then o is checked for null and the cast result is
            // checked, then the three properties are copied.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCUSampleStatus status = o as TGAPCUSampleStatus;
            CheckParameter.ForAsFailure(status);
            this.FurnaceOpen = status.FurnaceOpen;
            this.LoadedPanNumber = status.LoadedPanNumber;
            this.LoadedPanType = status.LoadedPanType;
        }

        public override object Clone()
        {
            TGAPCUSampleStatus that = new TGAPCUSampleStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}
