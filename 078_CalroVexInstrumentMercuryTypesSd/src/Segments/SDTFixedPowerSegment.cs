using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.InstrumentMercuryTypesSdt.Segments
{
    /// <summary>
    /// Segment for constant power SDT acquisition.
    /// </summary>
    public class SDTFixedPowerSegment : InstrumentItemSegment
    {
        #region Fields

        // length in bytes of buffer field in device
        private const Int32 _length = sizeof(Single);

        #endregion Fields

        /// <summary>
        /// Gets the length (in bytes) of the segment
        /// </summary>
        public override Int32 Length
        {
            get
            {
                // Base length plus 4 bytes; this must match what the device expects for this
                // segment type.
                return base.Length + _length;
            }
        }

        /// <summary>
        /// Power in microwatts
        /// </summary>
        public Single Power { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SDTFixedPowerSegment(): base(50528257)
        {
            // These names use the TMA prefix although the class is an SDT segment.
            this.Name = "TMAFixedPowerSegment";
            this.UserName = "USER.TMAFixedPowerSegment";
        }

        /// <summary>
        /// Simplified indexer to fetch and set variable parameters
        /// for binding / templating etc.
        /// </summary>
        /// <param name="index">Name of Parm</param>
        /// <returns>Value of specified Parm</returns>
        public override Single this[String index]
        {
            get
            {
                // The match is case-sensitive; only the exact key "Power" is accepted.
                if (index == "Power")
                {
                    return (Single)Power;
                }
                // default case
                throw new ArgumentException(String.Format("{0} unknown parm:{1}",
                    Name, index));
            }
            set
            {
                if (index == "Power")
                {
                    Power = (Single)value;
                    return;
                }
                // default case
                throw new ArgumentException(String.Format("{0} unknown parm:{1}",
                    Name, index));
            }
        }


        /// <summary>
        /// Gets the list of accepted string indices
        /// </summary>
        /// <seealso cref="this[string]"/>
        public override List<String> Parms
        {
            get
            {
                // A new list on every call, so callers cannot change the accepted set.
                return new List<string>() { "Power" };
            }
        }

        #region Serialization


        /// <summary>
        /// Reads the entity from a binary reader
        /// </summary>
        /// <param name="reader">BinaryReader to read from</param>
        /// <param name="instrumentVersion">Instrument Version</param>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // Power follows the base segment fields, matching the extra 4 bytes counted in Length.
            base.ReadFromBinary(reader, instrumentVersion);
           
            this.Power = reader.ReadSingle();
        }


        /// <summary>
        /// This override of IFastSerializable.Write returns keys and
        /// values appropriate for this type.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The id is reserved before the base writes, so the base fields and Power go under the
            // same entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);            
            base.Write(writer, context, entityId);
            // Tagged for the legacy manual-test target format only.
            writer.WriteField(entityId, Fields.PowerSingle, this.Power, TargetFormatFlags.LegacyManualTest);
            return entityId;
        }

        #endregion Serialization


        #region Methods

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(" Power:{0}", Power);            
        }

        #endregion Methods

        #region ICopyable

        public override System.Object Clone()
        {
            SDTFixedPowerSegment clonedObject = new SDTFixedPowerSegment();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTFixedPowerSegment origObject = o as SDTFixedPowerSegment;
            CheckParameter.ForAsFailure(origObject);
            this.Power = origObject.Power;
        }

        #endregion ICopyable
    }
}
