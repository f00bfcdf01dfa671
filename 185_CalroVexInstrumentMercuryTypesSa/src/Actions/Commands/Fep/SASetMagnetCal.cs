/*
 * Defines the Action command that writes a magnet temperature calibration to the instrument. It is
 * built either blank, with a zero factor and offset and a new identifier, or from an
 * SAGetMagnetCalResponse, whose values, identifier and time it copies. WriteToBinary then sends
 * the base fields, the identifier, the current time, the factor and the offset. This is the same
 * 40-byte layout the response reads.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetMagnetCal :
        MercuryCommand,
        IMercuryCalibrationCommand
    {


        public SASetMagnetCal(IMercuryCalibration response = null)
            : base(0x0301101Du, InstrumentCommandType.Action, "SASetMagnetCal")
        {
            // When a response is given, InitWithCalibration sets every field and the return skips
            // the blank defaults below. In the blank case TimeApplied keeps its default until
            // WriteToBinary sets it.
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            // Provide for set clearly indicates if valid. (vs. generic structure section where we create blanks.
            MagnetTemperatureFactor = 0.0;
            MagnetTemperatureAdcOffset = 0.0;
            GUID = System.Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Any other IMercuryCalibration type fails the is test and throws ArgumentException,
            // and so does null when this method is called directly.
            if (!(response is SAGetMagnetCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTZEROCALIBRATION COMMAND!");
            }
            SAGetMagnetCalResponse calibration = response as SAGetMagnetCalResponse;
            MagnetTemperatureFactor = calibration.MagnetTemperatureFactor;
            MagnetTemperatureAdcOffset = calibration.MagnetTemperatureAdcOffset;
            // Keeps the response's identity and time, but WriteToBinary replaces the time when the
            // command is sent.
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
        }


        #region Overridden Properties & Methods

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public double MagnetTemperatureFactor { get; set; }
        public double MagnetTemperatureAdcOffset { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The GUID taken from the response is sent; the current time is set on each send,
            // replacing the one taken from the response.
            writer.Write(GUID.ToByteArray());

            // TimeApplied is assigned before it is written, so after a send the property holds the
            // time that was actually sent.
            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());

            writer.Write(MagnetTemperatureFactor);
            writer.Write(MagnetTemperatureAdcOffset);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SASetMagentCal";
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetMagnetCal that = o as SASetMagnetCal;
            CheckParameter.ForAsFailure(that, null);
            // All four fields are copied here, including GUID and TimeApplied.
            GUID = new Guid(that.GUID.ToByteArray());
            MagnetTemperatureFactor = that.MagnetTemperatureFactor;
            MagnetTemperatureAdcOffset = that.MagnetTemperatureAdcOffset;
            TimeApplied = that.TimeApplied;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The parameterless constructor makes a new GUID, and CopyFrom then replaces it with
            // this command's GUID.
            SASetMagnetCal temp = new SASetMagnetCal();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
