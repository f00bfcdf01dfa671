/*
 * Sends a polynomial temperature calibration to the instrument, and defines the matching get
 * command. The set command is either built empty with a new GUID, or filled from a
 * RuboCmdGetTemperatureCalibrationPolynomialResponse, whose points it clones and whose GUID it
 * takes. WriteToBinary writes the base fields, the GUID, a write-time stamp, GasType and the point
 * count, then passes a fixed block of ten points through a LegacyTriFileFormatWriter. CopyFrom and
 * Clone copy every field and clone each point. The get command carries no data beyond the base
 * command.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;
using Immutable2;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{ 
    /// <summary>
    /// Writes the polynomial temperature calibration to the instrument
    /// </summary>
    public class GartanorCmdSetTemperatureCalibrationPolynomialCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// With a response, the points and GUID come from it; with null, the list stays empty and a
        /// new GUID is made. GasType and TimeApplied keep their defaults in both cases.
        /// </summary>
        public GartanorCmdSetTemperatureCalibrationPolynomialCommand(IMercuryCalibration response = null)
            : base(33620002, InstrumentCommandType.Action, "GartanorCmdSetTemperatureCalibrationPolynomialCommand")
        {
            // The list must exist before InitWithCalibration runs, because that method clears and
            // refills it.
            this.CalibrationValues = new System.Collections.Generic.List<PressurePoint>();
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = Guid.NewGuid();
            }
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // A null response also fails this test, so null and any other calibration type both
            // end in ArgumentException.
            if (response as RuboCmdGetTemperatureCalibrationPolynomialResponse == null)
            {
                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO GartanorCmdSetTemperatureCalibrationPolynomial COMMAND!");
            }
             
            var fileReader = response as RuboCmdGetTemperatureCalibrationPolynomialResponse;

            CalibrationValues.Clear();
            foreach (var item in fileReader.CalibrationValues)
            {
                // Each point is cloned, so later edits to the response's points do not reach this
                // command.
                this.CalibrationValues.Add((PressurePoint)item.Clone());
            }
            this.GUID = response.GUID;
        }

        public Guid GUID { get; set; }
        public System.Collections.Generic.List<PressurePoint> CalibrationValues { get; set; }
        public int GasType { get; set; }

        public void SetEmptyGuid()
        {
            GUID = Guid.Empty;
        }

        /// <summary>
        /// Stream order after the base fields: 16 GUID bytes, an 8-byte time stamp, the 4-byte
        /// GasType, the 4-byte point count, then the point block. Reordering these writes changes
        /// the record layout.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(this.GUID.ToByteArray());
            // The stamp is the local time at the moment of writing, not TimeApplied, so two writes
            // of one command carry different stamps.
            writer.Write(DateTime.Now.ToBinary());
            writer.Write(GasType);

            writer.Write(this.CalibrationValues.Count);

            using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter reportWriter = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(writer, true))
            {
                // Exactly ten points are always written. With three points, slots 3 to 9 get
                // zero-pressure points, and any point past the tenth is left out. The count
                // written above stays the list's own count.
                for (int i = 0; i < 10; ++i)
                {
                    if (i < this.CalibrationValues.Count)
                        this.CalibrationValues[i].Write(reportWriter, null);
                    else
                        new PressurePoint() { Pressure = 0.0f }.Write(reportWriter, null);
                }
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("Curie: ");
            // Each point gives its pressure, then its Curie pairs as "correct: measured" run
            // together with no separator, then a "Coeff: " line with each coefficient followed by
            // ", ".
            foreach (var point in this.CalibrationValues)
            {
                sb.Append(point.Pressure.ToString() + ": ");
                foreach (var temp in point.CuriePoints)
                    sb.Append(temp.Correct.ToString() + ": " + temp.Measured.ToString());
                sb.AppendLine();
                sb.Append("Coeff: ");
                foreach (var coeff in point.PolynomialCoeff)
                    sb.Append(coeff.ToString() + ", ");
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// GasType and TimeApplied are copied here along with the GUID and calibration points.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var rhs = o as GartanorCmdSetTemperatureCalibrationPolynomialCommand;
            CheckParameter.ForAsFailure(rhs);

            this.GUID = new Guid(rhs.GUID.ToByteArray());
            this.GasType = rhs.GasType;
            this.TimeApplied = rhs.TimeApplied;
            this.CalibrationValues.Clear();
            foreach (var item in rhs.CalibrationValues)
            {
                this.CalibrationValues.Add((PressurePoint)item.Clone());
            }
        }

        public override Object Clone()
        {
            // The parameterless constructor makes a new GUID and an empty list, and CopyFrom
            // replaces both.
            GartanorCmdSetTemperatureCalibrationPolynomialCommand toRet = new GartanorCmdSetTemperatureCalibrationPolynomialCommand();
            toRet.CopyFrom(this);  // Can't pass this reference to ctor as its not stored as member.  
            return toRet;
        }

        #region ISupportTimeApplied Members
        public DateTime TimeApplied { get; set; }
        #endregion
    }
    public class GartanorCmdGetTemperatureCalibrationPolynomialCommand : MercuryCommand
    {
        public GartanorCmdGetTemperatureCalibrationPolynomialCommand()
            : base(33554462, InstrumentCommandType.GetProperty, "GartanorCmdGetTemperatureCalibrationPolynomialCommand")
        {
        }

        public override string ToString()
        {
            return "GartanorCmdGetTemperatureCalibrationPolynomialCommand";
        }

        public override Object Clone()
        {
            GartanorCmdGetTemperatureCalibrationPolynomialCommand toRet = new GartanorCmdGetTemperatureCalibrationPolynomialCommand();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }
}
