/*
 * Decodes a short pan-move status record that gives a pan number and that pan's move state, and
 * wraps it in a response type. TGAPCUPanMoveStatusResponse first lets its base read the response
 * header. It then passes the same reader to its embedded status to read the remaining eight bytes.
 * Both types copy through CopyFrom, and the response deep-copies its embedded status.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGAPCUPanMoveStatus : MercuryStatus
    {
        public PanMoveStatuses PanMoveStatus { get; private set; }

        public int PanNumber { get; private set; }


        public TGAPCUPanMoveStatus()
            : base(50475020, "TGAPCUPanMoveStatus")
        {

        }

        /// <summary>
        /// The pan number comes first on the wire, before the state, which is the reverse of the
        /// property order. Each is a little-endian Int32, and undefined state values survive the
        /// enum cast.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.PanNumber = reader.ReadInt32();
            this.PanMoveStatus = (PanMoveStatuses)reader.ReadInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Prints the pan number straight after the word "Number" with no space, for example
            // "Pan Number3".
            sb.AppendFormat("Pan Move State: Pan Number{0}, State: {1}",
                                    this.PanNumber, this.PanMoveStatus);
            sb.AppendLine();
            return sb.ToString();
        }
        
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCUPanMoveStatus status = o as TGAPCUPanMoveStatus;
            CheckParameter.ForAsFailure(status);
            PanNumber = status.PanNumber;
            PanMoveStatus = status.PanMoveStatus;
        }
        
        public override object Clone()
        {
            TGAPCUPanMoveStatus status = new TGAPCUPanMoveStatus();
            status.CopyFrom(this);
            return status;
        }

    }

    public class TGAPCUPanMoveStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Pan Move Status
        /// </summary>
        public TGAPCUPanMoveStatus MovePanStatus { get; private set; }



        /// <summary>
        /// The embedded status exists from construction, so ReadFromBinary can fill it without a
        /// null check.
        /// </summary>
        public TGAPCUPanMoveStatusResponse()
        {
            MovePanStatus = new TGAPCUPanMoveStatus();
        }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base header must be read first so that the reader is at the pan-move fields when
            // the embedded status reads.
            base.ReadFromBinary(reader, instrumentVersion);
            this.MovePanStatus.ReadFromBinary(reader, instrumentVersion);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCUPanMoveStatusResponse that = o as TGAPCUPanMoveStatusResponse;
            CheckParameter.ForAsFailure(that);
            // Clones the source's embedded status so that the two responses do not share one
            // mutable status object.
            this.MovePanStatus = that.MovePanStatus.Clone() as TGAPCUPanMoveStatus;
        }

        public override object Clone()
        {
            TGAPCUPanMoveStatusResponse that = new TGAPCUPanMoveStatusResponse();
            CheckParameter.ForMismatchedType(that, this);
            that.CopyFrom(this);
            return that;
        }

    }
}
