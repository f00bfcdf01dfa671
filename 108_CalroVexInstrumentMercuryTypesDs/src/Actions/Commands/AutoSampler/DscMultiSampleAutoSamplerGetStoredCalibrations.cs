using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    using Mercury = CalroVex.Thermal.Mercury.InstrumentMercuryTypes;

    /// <summary>
    /// Get operation that requests the stored multi-sample calibration points for one calibration
    /// set. The points themselves arrive in DscMultiSampleAutoSamplerGetStoredCalibrationsResponse.
    /// </summary>
    public class DscMultiSampleAutoSamplerGetStoredCalibrations : MercuryCommand
    {
        #region Constructor and Related Methods

        public DscMultiSampleAutoSamplerGetStoredCalibrations() : 
            base(DSCCommsSubCommandId.DscMultiSampleAutoSamplerGetStoredCalibrations, InstrumentCommandType.GetProperty, "DscMultiSampleAutoSamplerGetStoredCalibrations")
        {
            // SelectedCalSet starts as ActiveCalibration, so a command sent without choosing a set still
            // carries a defined value.
            SelectedCalSet = Mercury.Actions.Commands.AutoSampler.CalibrationSet.ActiveCalibration;
        }

        #endregion Constructor and Related Methods

        #region Public Properties

        public Mercury.Actions.Commands.AutoSampler.CalibrationSet SelectedCalSet { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override string ToString()
        {
            return "DscMultiSampleAutoSamplerGetStoredCalibrations";
        }

        /// <summary>
        /// After the base header, only the selected calibration set is sent, as a 32-bit int.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write((int)SelectedCalSet);
        }

        /// <summary>
        /// Clone relies on the inherited CopyFrom, since this class adds no CopyFrom of its own,
        /// and then copies SelectedCalSet itself.
        /// </summary>
        public override object Clone()
        {
            DscMultiSampleAutoSamplerGetStoredCalibrations clone = new DscMultiSampleAutoSamplerGetStoredCalibrations();

            // The type check compares the new clone against this instance before the copy.
            CheckParameter.ForMismatchedType(clone, this, null);

            clone.CopyFrom(this);
            clone.SelectedCalSet = SelectedCalSet;

            return clone;
        }

        #endregion Public Methods
    }
}
