using System;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.RangeCal
{
    /// <summary>
    /// This WOULD Encapsulate the Response
    /// to the TmaCmdGetRangeCal
    /// command that is sent to Ycfg 
    /// in order to determine wether the use
    /// had run a Range Calibration or not.
    /// </summary>
    public class TmaCmdGetRangeCalResponse : MercuryResponse
    {
        #region Public Interface

        /// <summary>
        /// The identifier of the calibration
        /// </summary>
        public Guid GUID
        {
            get;
            set;
        }

        /// <summary>
        /// This returns the time of the calibration applied.
        /// This is the time stamp on the Get cal response.
        /// Thise will be the current time the cal was applied.
        /// </summary>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// The scale factor
        /// </summary>
        public double ScaleFactor
        {
            get;
            set;
        }


        /// <summary>
        /// Reads From Binary Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Layout: a 16-byte GUID, an Int64 ToBinary time, then one double. This type has no
            // writer, so the layout is fixed by the instrument.
            this.GUID = new Guid(reader.ReadBytes(16));
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.ScaleFactor = reader.ReadDouble();
        }

        /// <summary>
        /// Returns the text contents of this object
        /// </summary>
        /// <returns>The string version of this object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Get Range Cal:  GUID : {0}, TimeApplied : {1}, ScaleFactor : {2}",
                this.GUID,
                this.TimeApplied.ToString("F"),
                this.ScaleFactor);

            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Copies the value from another object, this does a deep
        /// copy
        /// </summary>
        /// <param name="o">The source object</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs first. A null or wrong-typed argument reaches base.CopyFrom
            // before these checks.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TmaCmdGetRangeCalResponse source = o as TmaCmdGetRangeCalResponse;
            CheckParameter.ForAsFailure(source);

            // Rebuilding from bytes gives the same value as a plain copy, since Guid is a value
            // type.
            this.GUID = new Guid(source.GUID.ToByteArray());
            this.TimeApplied = source.TimeApplied;
            this.ScaleFactor = source.ScaleFactor;
        }

        /// <summary>
        /// Clones the value of this instance to a new instance.
        /// Note that this IS a deep copy, changing either
        /// instance will not reflect in the other.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public override object Clone()
        {
            TmaCmdGetRangeCalResponse newObject = new TmaCmdGetRangeCalResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
}
