/*
 * Defines the action, id 16850966, that sends a full set of multi-sample calibration coordinates
 * to a chosen calibration set. WriteToBinary emits the base fields, then Destination as an int,
 * then the 48 bytes of CalibrationPoints. CopyFrom and Clone copy both properties, the coordinates
 * by reference.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DscMultiSampleAutoSamplerSetStoredCalibrations : MercuryCommand
    {
        #region Constructor and Related Methods

        public DscMultiSampleAutoSamplerSetStoredCalibrations() :
            base(DSCCommsSubCommandId.DscMultiSampleAutoSamplerSetStoredCalibrations, InstrumentCommandType.Action, "DscMultiSampleAutoSamplerSetStoredCalibrations")
        {
        }

        #endregion Constructor and Related Methods

        #region Public Properties

        public CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler.CalibrationSet Destination { get; set; }
        /// <summary>
        /// Not created by the constructor, so it must be assigned before WriteToBinary, which calls
        /// into it.
        /// </summary>
        public DscMultiSampleAutoSamplerPositionData CalibrationPoints { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The enum goes out as a 4-byte int ahead of the coordinates.
            writer.Write((int)Destination);
            CalibrationPoints.WriteToBinary(writer, instrumentVersion);
        }

        public override string ToString()
        {
            return "DscMultiSampleAutoSamplerSetStoredCalibrations";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DscMultiSampleAutoSamplerSetStoredCalibrations instance = o as DscMultiSampleAutoSamplerSetStoredCalibrations;
            CheckParameter.ForAsFailure(instance, null);

            Destination = instance.Destination;
            // Shares the source's position object instead of copying its values.
            CalibrationPoints = instance.CalibrationPoints;           
        }

        public override object Clone()
        {
            DscMultiSampleAutoSamplerSetStoredCalibrations clone = new DscMultiSampleAutoSamplerSetStoredCalibrations();

            clone.CopyFrom(this);

            return clone;
        }

        #endregion Public Methods
    }
}
