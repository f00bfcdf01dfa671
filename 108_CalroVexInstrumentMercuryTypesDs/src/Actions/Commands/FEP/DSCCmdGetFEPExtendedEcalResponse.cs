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
    /// Class DSCCmdGetFEPExtendedEcalResponse.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    public class DSCCmdGetFEPExtendedEcalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPExtendedEcalResponse" /> class.
        /// </summary>
        public DSCCmdGetFEPExtendedEcalResponse()
        {
            // The constructor sets Version to 8 so every new or cloned instance carries that
            // value; Clone relies on this because it builds through this constructor.
            Version = 8;
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>the unique identifier.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public Guid GUID { get; set; }

        public float DeltaTaBias_uV { get; set; }
        public float DeltaTbBias_uV { get; set; }
        public float DeltaTcBias_uV { get; set; }
        public float DeltaT0rBias_uV { get; set; }


        /// <summary>
        /// Gets the calibration type.
        /// </summary>
        /// <value>The type of the calibration.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public CalibrationTypes CalibrationType { get => CalibrationTypes.ExtEcal; }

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
            // The four offsets are read in a fixed order that must match WriteToBinary; reordering
            // either side swaps the stored biases.
            DeltaTaBias_uV = reader.ReadSingle();
            DeltaTbBias_uV = reader.ReadSingle();
            DeltaTcBias_uV = reader.ReadSingle();
            DeltaT0rBias_uV = reader.ReadSingle();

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
            // The base item fields are written first, then the four floats at four bytes each, so
            // the payload after the base part is 16 bytes.
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(DeltaTaBias_uV);
            writer.Write(DeltaTbBias_uV);
            writer.Write(DeltaTcBias_uV);
            writer.Write(DeltaT0rBias_uV);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPExtendedEcalResponse);
        }


        /// <summary>
        /// Copies the parameters of the provided object to this object.
        /// </summary>
        /// <param name="o">The object whose parameters should be copied.</param>
        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks, so the base fields may already
            // be changed when a wrong type is then rejected.
            base.CopyFrom(o);

            // Confirm that the types and contents are equivalent.
            CheckParameter.ForNull(o, null);
            DSCCmdGetFEPExtendedEcalResponse removeNative = o as DSCCmdGetFEPExtendedEcalResponse;
            CheckParameter.ForAsFailure(removeNative, null);

            // The GUID is copied rather than regenerated, so a clone keeps the identity of its
            // source.
            GUID = removeNative.GUID;
            DeltaTaBias_uV = removeNative.DeltaTaBias_uV;
            DeltaTbBias_uV = removeNative.DeltaTbBias_uV;
            DeltaTcBias_uV = removeNative.DeltaTcBias_uV;
            DeltaT0rBias_uV = removeNative.DeltaT0rBias_uV;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPExtendedEcalResponse clone = new DSCCmdGetFEPExtendedEcalResponse();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Gets whether the response can be saved in the calibration file.
        /// </summary>
        /// <value>The valid.</value>
        /// <inheritdoc />
        public bool IsValid { get => true; }

        /// <summary>
        /// TimeApplied is neither read, written nor copied here, so it stays at its default after
        /// ReadFromBinary, CopyFrom or Clone.
        /// </summary>
        public DateTime TimeApplied { get; set; }
    }
}
