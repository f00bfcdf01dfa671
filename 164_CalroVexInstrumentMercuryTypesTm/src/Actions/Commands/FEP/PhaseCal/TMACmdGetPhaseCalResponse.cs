using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    /// <summary>
    /// This WOULD Encapsulate the Response
    /// to the TMACmdGetPhaseCal
    /// command that is sent to Ycfg 
    /// in order to determine wether the use
    /// had run a Phase Calibration or not.
    /// </summary>
    public class TMACmdGetPhaseCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, IMercuryCalibration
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
        /// CalCoeff1
        /// </summary>
        public double CalCoeff1
        {
            get;
            set;
        }

        /// <summary>
        /// CalCoeff2
        /// </summary>
        public double CalCoeff2
        {
            get;
            set;
        }

        /// <summary>
        /// CalCoeff3
        /// </summary>
        public double CalCoeff3
        {
            get;
            set;
        }

        /// <summary>
        /// Which type
        /// </summary>
        public CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes CalibrationType
        {
            get { return CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.PhaseCal; }
        }

        /// <summary>
        /// THsi is always true since it can't fail
        /// internally but it might not get executed
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }
       
        #endregion

        #region Binary Readers/Writers
        /// <summary>
        /// Reads From Binary Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Layout: a 16-byte GUID, an Int64 time, then three doubles. WriteToBinary and
            // TMACmdSetPhaseCal.WriteToBinary write these fields in the same order.
            this.GUID = new Guid(reader.ReadBytes(16));
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.CalCoeff1 = reader.ReadDouble();
            this.CalCoeff2 = reader.ReadDouble();
            this.CalCoeff3 = reader.ReadDouble();
        }

        /// <summary>
        /// WRites To Binary Stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Unlike TMACmdSetPhaseCal, this writes the base item data ahead of the fields, so the
            // two byte streams are not the same.
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }
        #endregion
        
        #region Public methodsaa
        /// <summary>
        /// Returns the text contents of this object
        /// </summary>
        /// <returns>The string version of this object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Get Phase Cal:  GUID : {0}, TimeApplied : {1}, CalCoeff1 : {2}, CalCoeff2 : {3}, CalCoeff3 : {4}",
                this.GUID,
                this.TimeApplied.ToString("F"),
                this.CalCoeff1,
                this.CalCoeff2,
                this.CalCoeff3);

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
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TMACmdGetPhaseCalResponse source = o as TMACmdGetPhaseCalResponse;
            CheckParameter.ForAsFailure(source);

            // Guid is a value type, so the byte round trip gives the same value as a plain
            // assignment.
            this.GUID = new Guid(source.GUID.ToByteArray());
            this.TimeApplied = source.TimeApplied;
            this.CalCoeff1 = source.CalCoeff1;
            this.CalCoeff2 = source.CalCoeff2;
            this.CalCoeff3 = source.CalCoeff3;
        }

        /// <summary>
        /// Clones the value of this instance to a new instance.
        /// Note that this IS a deep copy, changing either
        /// instance will not reflect in the other.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public override object Clone()
        {
            TMACmdGetPhaseCalResponse newObject = new TMACmdGetPhaseCalResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
}
