/*
 * Builds the action command that sends a magnet temperature calibration to the instrument. It
 * starts either from zeros and a fresh GUID, or from a TGATransducerGetMagnetCalResponse through
 * InitWithCalibration, so a calibration read from the instrument can be sent back unchanged.
 * WriteToBinary lays out the fields in the same order the response reads them: GUID, factor, ADC
 * offset, then the timestamp only for instrument version 1 or later.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerSetMagnetCalCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public TGATransducerSetMagnetCalCommand(IMercuryCalibration response = null)
            : base(50401309u,
                   InstrumentCommandType.Action ,"TGATransducerSetMagnetCalCommand")
        {
            // With a response, the early return skips the defaults below, so the GUID comes from
            // the response instead of a new one.
            if (response != null)
            {
                this.InitWithCalibration(response);
                return;
            }
            this.MagnetTemperatureFactor = 0;
            this.MagnetTemperatureAdcOffset = 0;
            // TimeApplied is not set here and keeps default(DateTime), which is DateTime.MinValue.
            this.GUID = Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Any other IMercuryCalibration implementation, and null as well, is rejected with
            // ArgumentException before any field changes.
            if (!(response is TGATransducerGetMagnetCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTZEROCALIBRATION COMMAND!");
            }
            TGATransducerGetMagnetCalResponse calResponse = response as TGATransducerGetMagnetCalResponse;
            this.MagnetTemperatureFactor = calResponse.MagnetTemperatureFactor;
            this.MagnetTemperatureAdcOffset = calResponse.MagnetTemperatureAdcOffset;
            this.GUID = response.GUID;
            this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }


        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public double MagnetTemperatureFactor { get; set; }
        public double MagnetTemperatureAdcOffset { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The GUID sent is the copied or initial one, so repeated writes send the same GUID.
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.MagnetTemperatureFactor);
            writer.Write(this.MagnetTemperatureAdcOffset);
            // Version 0 sends 16 + 8 + 8 = 32 bytes after the base data; version 1 and later add
            // the 8-byte binary form of TimeApplied.
            if (instrumentVersion >= 1)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "TGATransducerSetMagnetCalCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerSetMagnetCalCommand src = o as TGATransducerSetMagnetCalCommand;
            CheckParameter.ForAsFailure(src, null);
            this.GUID = new Guid(src.GUID.ToByteArray());
            this.MagnetTemperatureFactor = src.MagnetTemperatureFactor;
            this.MagnetTemperatureAdcOffset = src.MagnetTemperatureAdcOffset;
            this.TimeApplied = src.TimeApplied;
        }

        public override object Clone()
        {
            // The parameterless constructor makes a new GUID, which CopyFrom then replaces with
            // this command's GUID.
            TGATransducerSetMagnetCalCommand cmd = new TGATransducerSetMagnetCalCommand();
            cmd.CopyFrom(this);
            return cmd;
        }

    }

}
