using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;

using CalroVex.MercuryDeviceSupport;

using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPEcalResponse.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    public class DSCCmdGetFEPEcalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPEcalResponse" /> class.
        /// </summary>
        public DSCCmdGetFEPEcalResponse()
        {
            // Version is fixed at 8 in the constructor so clones, built through it, carry the same
            // value.
            Version = 8;
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>the unique identifier.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public Guid GUID { get; set; }

        public float T0Bias { get; set; }
        public float HeaterBias { get; set; }
        public float FlangeBias { get; set; }
        public float DeltaTBias { get; set; }
        public float DeltaTSlope { get; set; }
        public float DeltaT0Bias { get; set; }
        public float DeltaT0Slope { get; set; }
        public float PressureBias { get; set; }


        /// <summary>
        /// Gets the calibration type.
        /// </summary>
        /// <value>The type of the calibration.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public CalibrationTypes CalibrationType { get => CalibrationTypes.Ecal; }

        #region Overrides

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <inheritdoc />
        public override void ReadFromBinary(
            BinaryReader reader,
            int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // These values are not passed in from instrument.

            GUID = Guid.NewGuid();
            // These eight floats must be read in the same order WriteToBinary emits them and the
            // set command sends them.
            T0Bias = reader.ReadSingle();
            HeaterBias = reader.ReadSingle();
            FlangeBias = reader.ReadSingle();
            DeltaTBias = reader.ReadSingle();
            DeltaTSlope = reader.ReadSingle();
            DeltaT0Bias = reader.ReadSingle();
            DeltaT0Slope = reader.ReadSingle();
            PressureBias = reader.ReadSingle();
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <inheritdoc />
        public void WriteToBinary(
            BinaryWriter writer,
            int instrumentVersion)
        {
            // The base item fields are written first, then 32 bytes of calibration values.
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(T0Bias);
            writer.Write(HeaterBias);
            writer.Write(FlangeBias);
            writer.Write(DeltaTBias);
            writer.Write(DeltaTSlope);
            writer.Write(DeltaT0Bias);
            writer.Write(DeltaT0Slope);
            writer.Write(PressureBias);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPEcalResponse);
        }


        /// <summary>
        /// Copies the parameters of the provided object to this object.
        /// </summary>
        /// <param name="o">The object whose parameters should be copied.</param>
        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // Confirm that the types and contents are equivalent.
            CheckParameter.ForNull(o, null);
            DSCCmdGetFEPEcalResponse removeNative = o as DSCCmdGetFEPEcalResponse;
            CheckParameter.ForAsFailure(removeNative, null);

            // The GUID is copied, so a clone keeps the identity of its source calibration.
            GUID = removeNative.GUID;
            T0Bias = removeNative.T0Bias;
            HeaterBias = removeNative.HeaterBias;
            FlangeBias = removeNative.FlangeBias;
            DeltaTBias = removeNative.DeltaTBias;
            DeltaTSlope = removeNative.DeltaTSlope;
            DeltaT0Bias = removeNative.DeltaT0Bias;
            DeltaT0Slope = removeNative.DeltaT0Slope;
            PressureBias = removeNative.PressureBias;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPEcalResponse clone = new DSCCmdGetFEPEcalResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion


        /// <summary>
        /// Gets whether the response can be saved in the calibration file.
        /// </summary>
        /// <value>The valid.</value>
        /// <inheritdoc />
        public bool IsValid { get => true; }

        /// <summary>
        /// TimeApplied is not part of the binary message or the copy, so it stays at its default
        /// after a read or clone.
        /// </summary>
        public DateTime TimeApplied { get; set; }
    }
}
