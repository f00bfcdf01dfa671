using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Returns a TGA Room Temperature Calibration
    /// </summary>
    /// <remarks>
    /// this is the binary response: 
    ///     1. we get back a GUID; an empty GUID means nothing else follows
    ///     2. otherwise we also get back the Correct value, the measured LFA temperature and, from version 1 on, the time applied.
    /// </remarks>
    public class TGACmdGetRoomTemperatureResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region IMercuryCalibration
        public Guid GUID
        { get; set; }

        public DateTime TimeApplied
        { get; set; }


        public float MeasuredLFATemperature
        { get; set; }

        public float Correct
        { get; set; }

        #endregion

        // from IMercuryCalibration, representing what kind of calibration this is.
        public CalibrationTypes CalibrationType
        {
            get
            {
                return CalibrationTypes.RoomTemperature;
            }
        }

        // from IMercuryCalibration, is the contents of this calibration valid (not empty)
        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            GUID = new Guid(reader.ReadBytes(16));

            // With an empty GUID the other fields are not read and keep their previous or default
            // values.
            if (GUID.Equals(Guid.Empty))
            {
                return; // if it was unknown, then we didn't write anything else!
            }

            Correct = reader.ReadSingle();

            MeasuredLFATemperature = reader.ReadSingle();

            // Versions before 1 carry no time applied, so TimeApplied stays unchanged.
            if (instrumentVersion >= 1)
            {
                TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            }
        }

        /// <summary>
        /// Like the reader, this writes nothing after the GUID when the GUID is empty.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(GUID.ToByteArray());

            if (GUID.Equals(Guid.Empty))
            {
                return;
            }

            writer.Write(Correct);

            writer.Write(MeasuredLFATemperature);

            if (instrumentVersion >= 1)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            // The "F" format gives the full date and long time in the current culture.
            return string.Format("Room Temperature Response: GUID {0} LFA: {1}, Correct {2} TimeApplied {3}", GUID, MeasuredLFATemperature, Correct, TimeApplied.ToString("F"));
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o as object);

            TGACmdGetRoomTemperatureResponse obj = o as TGACmdGetRoomTemperatureResponse;

            CheckParameter.ForAsFailure(obj);

            GUID = obj.GUID;
            MeasuredLFATemperature = obj.MeasuredLFATemperature;
            Correct = obj.Correct;
            TimeApplied = obj.TimeApplied;
        }

        // ICloneable
        public override object Clone()
        {
            TGACmdGetRoomTemperatureResponse clone = new TGACmdGetRoomTemperatureResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdSetRoomTemperatureCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region IMercuryCalibrationCommand

        public Guid GUID
        { get; set; }
        public DateTime TimeApplied
        { get; set; }

        
        #endregion


        // TGA adds fields for the Correct value
        public float Correct
        { get; set; }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // in this situation we have the response, but we're going to do some downcasting here
            // so if people use this somewhere they shouldn't we'll know about it immediately
            if (!(response is TGACmdGetRoomTemperatureResponse))
            {
                // Only the matching response type is accepted; anything else throws before any
                // field is changed.
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TGACmdSetRoomTemperatureCommand!");
            }

            TGACmdGetRoomTemperatureResponse tgaResponse = response as TGACmdGetRoomTemperatureResponse;

            Correct = tgaResponse.Correct;
            GUID = response.GUID;
            // This cast needs the response to implement ISupportTimeApplied, or it dereferences
            // null.
            TimeApplied = (response as ISupportTimeApplied).TimeApplied;
        }


        // constructor using a response
        public TGACmdSetRoomTemperatureCommand(IMercuryCalibration response = null) :
            base(0x0201000D, 0, "TGACmdSetRoomTemperatureCommand")
        {
            // state that the user of the class CAN pass in a response to do the initializing for us
            // but we cannot do it for them.
            if (response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                // Without a response, a fresh GUID stands in as the identity.
                GUID = Guid.NewGuid();
            }
        }


        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The GUID sent is the one copied from the calibration or made by the constructor.
            writer.Write(GUID.ToByteArray());

            writer.Write(Correct);

            // The time applied goes out only from instrument version 1 on, matching the response
            // reader.
            if (instrumentVersion >= 1)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return string.Format("Room Temperature Set: GUID: {0} Correct: {1} TimeApplied: {2}", GUID, Correct, TimeApplied.ToString("F"));
        }
  
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            TGACmdSetRoomTemperatureCommand cmd = o as TGACmdSetRoomTemperatureCommand;

            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            Correct = cmd.Correct;
            TimeApplied = cmd.TimeApplied;
        }

        // ICloneable
        public override object Clone()
        {
            TGACmdSetRoomTemperatureCommand clone = new TGACmdSetRoomTemperatureCommand(null);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdGetRoomTemperatureCommand : MercuryCommand
    {
        public TGACmdGetRoomTemperatureCommand() : base(0x02000004, InstrumentCommandType.GetProperty, "TGACmdGetRoomTemperatureCommand") 
        {
        }

        public override string ToString()
        {
            return "TGACmdGetRoomTemperatureCommand";
        }

        // ICloneable
        public override object Clone()
        {
            TGACmdGetRoomTemperatureCommand clone = new TGACmdGetRoomTemperatureCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }

    }
}
