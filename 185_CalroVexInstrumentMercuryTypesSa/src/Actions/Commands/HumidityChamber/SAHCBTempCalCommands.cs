/*
 * Reads and writes the humidity chamber temperature calibration. The get command has no payload,
 * and its response decodes a GUID, one point count, the top and bottom sensor point lists and the
 * applied time. The set command writes those fields back in the same order, either taken from a
 * response through InitWithCalibration or copied from another set command.
 * SAHCBGetTempCalResponse.CopyPoints is shared by both types, so each object owns its own point
 * instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber.Temperature_Calibration;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber
{
    /// <summary>
    /// Reads the humidity chamber's stored temperature calibration; the reply is
    /// SAHCBGetTempCalResponse.
    /// </summary>
    public class SAHCBGetTempCalCommand : MercuryCommand
    {
        public SAHCBGetTempCalCommand()
            : base(SACommsSubCommandId.SAHCBGetTempCalCommand, InstrumentCommandType.GetProperty, "SAHCBGetTempCalCommand")
        {
        }

        public override string ToString()
        {
            return "SAHCBGetTempCalCommand";
        }

        public override object Clone()
        {
            // No type check is run; CopyFrom copies only the base command state, since there is no
            // payload.
            var command = new SAHCBGetTempCalCommand();
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The humidity chamber's stored temperature calibration: the calibration GUID, the number of
    /// points, the top sensor's observed/correct pairs, the bottom sensor's pairs (the layout of
    /// the calibration status reply), then the time applied.
    /// </summary>
    public class SAHCBGetTempCalResponse : MercuryResponse, IMercuryCalibration
    {
        public SAHCBGetTempCalResponse()
        {
            // Both lists start empty rather than null, so IsValid and CopyPoints work on a fresh
            // instance.
            TopSensorCalibrationPoints = new List<SATemperatureTable>();
            BottomSensorCalibrationPoints = new List<SATemperatureTable>();
        }

        /// <summary>
        /// Always Temperature, whatever data was read.
        /// </summary>
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Temperature; }
        }

        public Guid GUID { get; set; }

        public bool IsValid
        {
            // True when at least one sensor has a point, so a freshly built response reports
            // false.
            get { return TopSensorCalibrationPoints.Count > 0 || BottomSensorCalibrationPoints.Count > 0; }
        }

        public DateTime TimeApplied { get; set; }

        public List<SATemperatureTable> TopSensorCalibrationPoints { get; set; }

        public List<SATemperatureTable> BottomSensorCalibrationPoints { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The first 16 bytes are passed to the Guid byte constructor, which is the inverse of
            // the ToByteArray used by the set command.
            GUID = new Guid(reader.ReadBytes(16));
            // A single count is used for both sensor lists, so the reply holds count pairs for the
            // top sensor followed by count pairs for the bottom sensor.
            uint count = reader.ReadUInt32();
            TopSensorCalibrationPoints = ReadPoints(reader, count);
            // The top points must be read before the bottom points, because the pairs are consumed
            // from the stream in that order. With count 3 this is 24 bytes for the top and 24 for
            // the bottom, so 16 + 4 + 48 + 8 = 76 bytes follow the base part.
            BottomSensorCalibrationPoints = ReadPoints(reader, count);
            // The final eight bytes go through DateTime.FromBinary, which reverses ToBinary and
            // keeps the DateTimeKind.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
        }

        private static List<SATemperatureTable> ReadPoints(BinaryReader reader, uint count)
        {
            var points = new List<SATemperatureTable>();
            // The int index is compared with the uint count as long, so the loop does not
            // overflow. If the stream runs out before count pairs are read, ReadSingle throws
            // EndOfStreamException.
            for (int i = 0; i < count; i++)
            {
                // Object initializers run in order, so the observed temperature is read first and
                // the correct temperature second.
                points.Add(new SATemperatureTable { ObservedTemp = reader.ReadSingle(), CorrectTemp = reader.ReadSingle() });
            }
            return points;
        }

        public override string ToString()
        {
            return "SAHCBGetTempCalResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAHCBGetTempCalResponse;
            CheckParameter.ForAsFailure(other);
            // GUID and TimeApplied are value types and are copied directly, while the lists are
            // rebuilt point by point below.
            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            TopSensorCalibrationPoints = CopyPoints(other.TopSensorCalibrationPoints);
            BottomSensorCalibrationPoints = CopyPoints(other.BottomSensorCalibrationPoints);
        }

        /// <summary>
        /// Builds new SATemperatureTable objects with the same two values, so changing a copy never
        /// changes the source. A null list throws NullReferenceException at the foreach, and an
        /// empty list gives an empty copy.
        /// </summary>
        internal static List<SATemperatureTable> CopyPoints(List<SATemperatureTable> points)
        {
            var copy = new List<SATemperatureTable>();
            foreach (var point in points)
            {
                copy.Add(new SATemperatureTable { ObservedTemp = point.ObservedTemp, CorrectTemp = point.CorrectTemp });
            }
            return copy;
        }

        public override object Clone()
        {
            var response = new SAHCBGetTempCalResponse();
            response.CopyFrom(this);
            return response;
        }
    }

    /// <summary>
    /// Writes a temperature calibration to the humidity chamber, in the layout
    /// SAHCBGetTempCalResponse reads back. Built empty (null) for the command definitions and
    /// filled from a calibration with InitWithCalibration.
    /// </summary>
    public class SAHCBSetTempCalCommand : MercuryCommand, IMercuryCalibrationCommand
    {
        /// <summary>
        /// A null calibration leaves the GUID and time at their defaults and both lists empty,
        /// which is how Clone builds a blank command before CopyFrom.
        /// </summary>
        public SAHCBSetTempCalCommand(SAHCBGetTempCalResponse calibration)
            : base(SACommsSubCommandId.SAHCBSetTempCalCommand, InstrumentCommandType.Action, "SAHCBSetTempCalCommand")
        {
            TopSensorCalibrationPoints = new List<SATemperatureTable>();
            BottomSensorCalibrationPoints = new List<SATemperatureTable>();
            if (calibration != null)
            {
                InitWithCalibration(calibration);
            }
        }

        public Guid GUID { get; set; }

        public DateTime TimeApplied { get; set; }

        public List<SATemperatureTable> TopSensorCalibrationPoints { get; set; }

        public List<SATemperatureTable> BottomSensorCalibrationPoints { get; set; }

        /// <summary>
        /// The parameter is typed as the interface but must be an SAHCBGetTempCalResponse; the cast
        /// result is checked by ForAsFailure before any field is read.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            var calibration = response as SAHCBGetTempCalResponse;
            CheckParameter.ForAsFailure(calibration);
            GUID = calibration.GUID;
            TimeApplied = calibration.TimeApplied;
            // The points are copied rather than shared, so later edits to the response do not
            // change what this command sends.
            TopSensorCalibrationPoints = SAHCBGetTempCalResponse.CopyPoints(calibration.TopSensorCalibrationPoints);
            BottomSensorCalibrationPoints = SAHCBGetTempCalResponse.CopyPoints(calibration.BottomSensorCalibrationPoints);
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The GUID is written as 16 bytes first, matching the position where the response
            // reads it.
            writer.Write(GUID.ToByteArray());
            // Only the top list's count is written, and the reader uses it for both lists, so the
            // bottom list must have the same number of points for the read-back layout to line up.
            writer.Write((uint)TopSensorCalibrationPoints.Count);
            foreach (var point in TopSensorCalibrationPoints)
            {
                writer.Write(point.ObservedTemp);
                writer.Write(point.CorrectTemp);
            }
            // Bottom pairs follow the top pairs with no separate count, each as an observed float
            // followed by a correct float.
            foreach (var point in BottomSensorCalibrationPoints)
            {
                writer.Write(point.ObservedTemp);
                writer.Write(point.CorrectTemp);
            }
            // The applied time goes last, as the 8-byte value from ToBinary.
            writer.Write(TimeApplied.ToBinary());
        }

        public override string ToString()
        {
            return "SAHCBSetTempCalCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAHCBSetTempCalCommand;
            CheckParameter.ForAsFailure(other);
            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            // The lists are deep-copied, so the clone and the source do not share points.
            TopSensorCalibrationPoints = SAHCBGetTempCalResponse.CopyPoints(other.TopSensorCalibrationPoints);
            BottomSensorCalibrationPoints = SAHCBGetTempCalResponse.CopyPoints(other.BottomSensorCalibrationPoints);
        }

        public override object Clone()
        {
            // Passing null skips InitWithCalibration, and CopyFrom then fills every field from
            // this command.
            var command = new SAHCBSetTempCalCommand(null);
            command.CopyFrom(this);
            return command;
        }
    }
}
