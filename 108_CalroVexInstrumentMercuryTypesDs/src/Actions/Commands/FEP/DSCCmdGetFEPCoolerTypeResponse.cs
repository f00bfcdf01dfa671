using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPCoolerTypeResponse.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    public class DSCCmdGetFEPCoolerTypeResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPCoolerTypeResponse" /> class.
        /// </summary>
        public DSCCmdGetFEPCoolerTypeResponse() { }
        /// <summary>
        /// Gets or sets the cooler type.
        /// </summary>
        /// <value>The cooler type.</value>
        public MercuryCoolerTypeEnum CoolerType { get; set; }

        #region Overrides

       

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override void ReadFromBinary(
            BinaryReader reader,
            int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Any 32-bit value is cast without range checks, so a number outside the defined enum
            // members is kept as is.
            CoolerType = (MercuryCoolerTypeEnum)reader.ReadUInt32();

        }

   

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPCoolerTypeResponse);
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
            DSCCmdGetFEPCoolerTypeResponse removeNative = o as DSCCmdGetFEPCoolerTypeResponse;
            CheckParameter.ForAsFailure(removeNative, null);

            CoolerType = removeNative.CoolerType;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPCoolerTypeResponse clone = new DSCCmdGetFEPCoolerTypeResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
