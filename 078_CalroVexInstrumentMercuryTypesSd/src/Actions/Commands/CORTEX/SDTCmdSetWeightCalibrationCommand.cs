using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sends a weight calibration to the instrument. Its field order matches
    /// SDTCmdGetWeightCalibrationResponse.ReadFromBinary, so a response read from one instrument
    /// can be replayed by passing it to the constructor.
    /// </summary>
    public class SDTCmdSetWeightCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// With no response a fresh GUID identifies the new calibration; with one, the response's
        /// GUID is kept and no new one is made.
        /// </summary>
        public SDTCmdSetWeightCalibrationCommand(IMercuryCalibration response = null)
            : base(0x03010007u, InstrumentCommandType.Action, "SDTCmdSetWeightCalibrationCommand")

        {
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }
        /// <summary>
        /// Only a weight calibration response is accepted; any other calibration type, including
        /// null, throws ArgumentException.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is SDTCmdGetWeightCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetWeightCalibrationCommand COMMAND!");
            }
            SDTCmdGetWeightCalibrationResponse calResponse = response as SDTCmdGetWeightCalibrationResponse;

            this.ReferenceBeamWeight = calResponse.ReferenceBeamWeight;
            this.ReferenceBeamWeightAt200C = calResponse.ReferenceBeamWeightAt200C;
            this.ReferenceBeamGain = calResponse.ReferenceBeamGain;
            this.SampleBeamWeight = calResponse.SampleBeamWeight;
            this.SampleBeamWeightAt200C = calResponse.SampleBeamWeightAt200C;
            this.SampleBeamGain = calResponse.SampleBeamGain;
            this.WeightRatio = calResponse.WeightRatio;
            this.ReferenceWeight = calResponse.ReferenceWeight;
            this.SampleWeight = calResponse.SampleWeight;
            // The GUID is taken from the response so the instrument sees the same calibration
            // identity that was read.
            this.GUID = response.GUID;
            this.TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        /// <summary>
        /// Calibrated weight of the reference beam.  (Includes reference sample.)
        /// </summary>
        public float ReferenceBeamWeight { get; set; }

        /// <summary>
        /// Calibrated weight of the reference beam at 200C.
        /// </summary>
        public float ReferenceBeamWeightAt200C { get; set; }

        /// <summary>
        /// Gain value applied to the calibration calculations for reference beam strain measurements.
        /// </summary>
        public float ReferenceBeamGain { get; set; }

        public float SampleBeamWeight { get; set; }

        public float SampleBeamWeightAt200C { get; set; }

        public float SampleBeamGain { get; set; }

        /// <summary>
        /// Stored weight ratio, used to convert the measured reference beam pan weight to the measured sample beam pan
        /// weight and vice versa at lower test temperatures.  After calibration at 200C, the Instrument will not
        /// be able to measure pan weight via the reference beam pan weight while a sample is present.  Instead the factory
        /// calibration dial will be opened and the "high temperature dial" closed.  In this mode, the Instrument will use 
        /// the weight ratio to convert reference beam pan weight to sample beam pan weight for calibration and runs.
        /// </summary>
        public float WeightRatio { get; set; }

        public float ReferenceWeight { get; set; }

        public float SampleWeight { get; set; }

        #region IBinaryReadWrite Methods

        #region Binary Constructor and IBinaryReadWrite methods

        /// <summary>
        /// Layout is the GUID's 16 bytes, nine floats in reference, sample, ratio order, then the
        /// timestamp as an Int64 from version 2 only. Reordering breaks the instrument's parse.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base mercury commnd
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(this.GUID.ToByteArray());

            writer.Write(this.ReferenceBeamWeight);
            writer.Write(this.ReferenceBeamWeightAt200C);
            writer.Write(this.ReferenceBeamGain);

            writer.Write(this.SampleBeamWeight);
            writer.Write(this.SampleBeamWeightAt200C);
            writer.Write(this.SampleBeamGain);

            writer.Write(this.WeightRatio);
            writer.Write(this.ReferenceWeight);
            writer.Write(this.SampleWeight);

            // The timestamp is written only for version 2 and later, matching the response reader.
            if (instrumentVersion >= 2)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
        }

        #endregion Binary Constructor and IBinaryReadWrite methods

        #endregion IBinaryReadWrite Methods

        #region IMercuryCalibration Methods

        public override string ToString()
        {
            return "SDTCmdSetWeightCalibrationCommand";
        }

        /// <summary>
        /// Copies every field including TimeApplied; the GUID is kept rather than regenerated, so a
        /// clone represents the same calibration.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            SDTCmdSetWeightCalibrationCommand cmd = o as SDTCmdSetWeightCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = new Guid(cmd.GUID.ToByteArray());
            ReferenceBeamWeight = cmd.ReferenceBeamWeight;
            ReferenceBeamWeightAt200C = cmd.ReferenceBeamWeightAt200C;
            ReferenceBeamGain = cmd.ReferenceBeamGain;
            SampleBeamWeight = cmd.SampleBeamWeight;
            SampleBeamWeightAt200C = cmd.SampleBeamWeightAt200C;
            SampleBeamGain = cmd.SampleBeamGain;
            WeightRatio = cmd.WeightRatio;
            ReferenceWeight = cmd.ReferenceWeight;
            SampleWeight = cmd.SampleWeight;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            // The parameterless constructor makes a new GUID, which CopyFrom then overwrites with
            // the source's.
            SDTCmdSetWeightCalibrationCommand clone = new SDTCmdSetWeightCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion IMercuryCalibration Methods
        public DateTime TimeApplied { get; set; }
    }
}
