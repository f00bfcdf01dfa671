using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;

using CalroVex.Common.MercuryDeviceSupport;

using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPStandbyTemperatureResponse.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    public class DSCCmdGetFEPStandbyTemperatureResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPStandbyTemperatureResponse" /> class.
        /// </summary>
        public DSCCmdGetFEPStandbyTemperatureResponse() { }

        public float StandbyTemp { get; set; }

        #region Indexable
        /// <summary>
        /// Gets or sets the <see cref="float" /> with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>The <see cref="float" />.</value>
        /// <exception cref="System.ArgumentException"></exception>
        [ExcludeFromCodeCoverage]
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case nameof(StandbyTemp):
                        return StandbyTemp;
                    default:
                        // Only the name StandbyTemp is known; any other key, in get or set, throws
                        // ArgumentException naming this type.
                        throw new ArgumentException($"{nameof(DSCCmdGetFEPStandbyTemperatureResponse)} unknown parm:{index}");
                }
            }

            set
            {
                switch (index)
                {
                    case nameof(StandbyTemp):
                        StandbyTemp = value;
                        break;
                    default:
                        throw new ArgumentException($"{nameof(DSCCmdGetFEPStandbyTemperatureResponse)} unknown parm:{index}");
                }
            }
        }
        #endregion

        #region Parms
        /// <summary>
        /// Gets the parms.
        /// </summary>
        /// <value>The parms.</value>
        [ExcludeFromCodeCoverage]
        public override List<string> Parms
        {
            get
            {
                // A new list is built on each call, so callers may change it without affecting
                // this object; its entries must match the keys the indexer accepts.
                return new List<string>()
        {
          nameof(StandbyTemp),
        };
            }
        }
        #endregion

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
            // The temperature is the only payload after the base fields, read as one four-byte
            // float.
            StandbyTemp = reader.ReadSingle();
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPStandbyTemperatureResponse);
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
            DSCCmdGetFEPStandbyTemperatureResponse removeNative = o as DSCCmdGetFEPStandbyTemperatureResponse;
            CheckParameter.ForAsFailure(removeNative, null);
            StandbyTemp = removeNative.StandbyTemp;

        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPStandbyTemperatureResponse clone = new DSCCmdGetFEPStandbyTemperatureResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
