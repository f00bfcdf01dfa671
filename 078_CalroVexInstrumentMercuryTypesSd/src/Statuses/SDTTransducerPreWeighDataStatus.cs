// The SDT transducer pre-weigh data status and its get reply, written from their callers
// (SDTTransducerNode and the SDT pre-weigh implementation). The status id 0x0302100E is of our own
// choosing: the id after the pre-weigh status (0x0302100D).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Pre-weigh pan data reported by the SDT: a pan count, then per pan whether it is selected,
    /// whether it is available and its measured weight in mg. Pans are numbered from tray 1 in order.
    /// </summary>
    public class SDTTransducerPreWeighDataStatus : MercuryStatus
    {
        public SDTTransducerPreWeighDataStatus() : base(0x0302100Eu, "SDTTransducerPreWeighDataStatus")
        {
            PanData = new List<IPreWeighPan>();
        }

        public List<IPreWeighPan> PanData { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            PanData.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                bool isSelected = reader.ReadUInt32() == 1;
                bool available = reader.ReadUInt32() == 1;
                double weight = reader.ReadDouble();
                PanData.Add(new PreWeighPan(isSelected, available, weight, i + 1));
            }
        }

        public override string ToString()
        {
            StringBuilder stb = new StringBuilder();
            stb.AppendFormat("Pans:{0}", PanData.Count);
            foreach (var pan in PanData)
            {
                stb.AppendFormat(" [{0}: selected {1} available {2} weight {3}]", pan.TrayNumber, pan.IsSelected, pan.Available, pan.MeasuredWeightMg);
            }
            stb.AppendLine();
            return stb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerPreWeighDataStatus other = o as SDTTransducerPreWeighDataStatus;
            CheckParameter.ForAsFailure(other);
            PanData = new List<IPreWeighPan>(other.PanData);
        }

        public override object Clone()
        {
            SDTTransducerPreWeighDataStatus clone = new SDTTransducerPreWeighDataStatus();
            clone.CopyFrom(this);
            return clone;
        }
    }

    /// <summary>
    /// Response from the SDT carrying the pre-weigh pan data.
    /// </summary>
    public class SDTTransducerGetPreWeighDataResponse : MercuryResponse
    {
        public SDTTransducerGetPreWeighDataResponse() : base()
        {
            PreWeighData = new SDTTransducerPreWeighDataStatus();
        }

        public SDTTransducerPreWeighDataStatus PreWeighData { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            PreWeighData.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return PreWeighData.ToString();
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerGetPreWeighDataResponse other = o as SDTTransducerGetPreWeighDataResponse;
            CheckParameter.ForAsFailure(other);
            PreWeighData = other.PreWeighData.Clone() as SDTTransducerPreWeighDataStatus;
        }

        public override Object Clone()
        {
            SDTTransducerGetPreWeighDataResponse clone = new SDTTransducerGetPreWeighDataResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
