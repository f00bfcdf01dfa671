/*
 * Decodes standby and room values into eleven settable properties. The order and sizes match
 * GetStandbyConditionsResponse (int, three floats, three one-byte bools, int, three floats, 35
 * bytes), but here both pressures are kept as read, with no scaling.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetStandbyRoomConditionResponse : MercuryResponse
    {
        public int StandbyGasLine { get; set; }
        public float StandbyT { get; set; }
        public float StandbyP { get; set; }
        public float StandbyF { get; set; }
        public bool StandbyTEnable { get; set; }
        public bool StandbyPEnable { get; set; }
        public bool StandbyFEnable { get; set; }

        public int RoomGasLine { get; set; }
        public float RoomT { get; set; }
        public float RoomP { get; set; }
        public float RoomF { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            StandbyGasLine = reader.ReadInt32();
            StandbyT = reader.ReadSingle();
            StandbyP = reader.ReadSingle();
            StandbyF = reader.ReadSingle();
            // ReadBoolean reads one byte each, in the order T, P, F, and gives true for any
            // nonzero byte.
            StandbyTEnable = reader.ReadBoolean();
            StandbyPEnable = reader.ReadBoolean();
            StandbyFEnable = reader.ReadBoolean();
            RoomGasLine = reader.ReadInt32();
            RoomT = reader.ReadSingle();
            RoomP = reader.ReadSingle();
            RoomF = reader.ReadSingle();
        }

        #region Base Overrides

        // ReSharper disable once InconsistentNaming
        public override string ToString()
        {
            return "StandbyT: " + StandbyT + " StandbyP: " + StandbyP + " StandbyF: " + StandbyF + "\nStandbyTEnable: " + StandbyTEnable + "StandbyPEnable: " + StandbyPEnable + "StandbyFEnable: " +
                   StandbyFEnable + "\nRoomT:" + RoomT + " RoomP: " + RoomP + "RoomF: " + RoomF;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as TGAGDMGetStandbyRoomConditionResponse);
            var source = o as TGAGDMGetStandbyRoomConditionResponse;
            // All eleven values are copied, standby and room alike, so a clone matches field for
            // field.
            StandbyGasLine = source.StandbyGasLine;
            StandbyT = source.StandbyT;
            StandbyP = source.StandbyP;
            StandbyF = source.StandbyF;
            StandbyTEnable = source.StandbyTEnable;
            StandbyPEnable = source.StandbyPEnable;
            StandbyFEnable = source.StandbyFEnable;
            RoomGasLine = source.RoomGasLine;
            RoomT = source.RoomT;
            RoomP = source.RoomP;
            RoomF = source.RoomF;
        }
        public override object Clone()
        {
            var clone = new TGAGDMGetStandbyRoomConditionResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }
}
