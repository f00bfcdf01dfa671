using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury Auto Sampler Get Stored Calibrations Response
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    public class MercuryAutoSamplerGetStoredCalibrationsResponse : MercuryResponse
    {
        /// <summary>
        /// Gets or sets the calibration points.
        /// </summary>
        /// <value>
        /// The calibration points.
        /// </value>
        public AutoSamplerPositionData CalibrationPoints { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryAutoSamplerGetStoredCalibrationsResponse"/> class.
        /// </summary>
        public MercuryAutoSamplerGetStoredCalibrationsResponse()
        {
            // The object is allocated here so that ReadFromBinary can fill it in place without a
            // null check.
            CalibrationPoints = new AutoSamplerPositionData();
        }

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base fields are consumed first, and the position block follows with no length
            // prefix. It is exactly 192 bytes.
            base.ReadFromBinary(reader, instrumentVersion);
            CalibrationPoints.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Convert an instance of MercuryAutoSamplerGetStoredCalibrationsResponse to a string.
        /// </summary>
        /// <returns>
        /// Returns a System.String that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "MercuryAutoSamplerGetStoredCalibrationsResponse";
        }

        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            MercuryAutoSamplerGetStoredCalibrationsResponse driverCommand = o as MercuryAutoSamplerGetStoredCalibrationsResponse;
            CheckParameter.ForAsFailure(driverCommand, null);

            // The position data is shared by reference with the source, so a clone does not
            // isolate later edits.
            CalibrationPoints = driverCommand.CalibrationPoints;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryAutoSamplerGetStoredCalibrationsResponse newObject = new MercuryAutoSamplerGetStoredCalibrationsResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
