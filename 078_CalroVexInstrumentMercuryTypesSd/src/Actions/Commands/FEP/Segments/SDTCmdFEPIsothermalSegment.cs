/*
 * Represents an isothermal step of an instrument method; its only own value is a hold time stored
 * as one float. Length adds the 4 bytes of that float to the base segment length, and
 * ReadFromBinary reads only that float. Write adds it as an IsothermTime field on the entity the
 * base class writes. Parms and the indexer expose the value under the name "IsothermTime" for
 * generic access by parameter name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.FEP.Segments
{
    public class SDTCmdFEPIsothermalSegment : InstrumentItemSegment
    {
        private const int _length = sizeof(float);

        #region InstrumentItemSegment Overrides

        public override int Length
        {
            // sizeof(float) is 4, so the length is the base length plus 4.
            get { return base.Length + _length; }
        }

        #endregion

        #region Properties

        public float IsothermTime { get; set; }

        public override List<string> Parms
        {
            get { return new List<string> { "IsothermTime" }; }
        }

        /// <summary>
        /// Names are matched by exact, case-sensitive comparison. Any name other than IsothermTime
        /// throws ArgumentException, for both get and set.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "IsothermTime")
                    return IsothermTime;

                throw new ArgumentException(string.Format("DSCCmdFEPIsothermalSegment unknown parm:{0}", index));
            }
            set
            {
                if (index == "IsothermTime")
                    IsothermTime = value;
                else
                    throw new ArgumentException(string.Format("DSCCmdFEPIsothermalSegment unknown parm:{0}", index));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes a fixed code to the base constructor, then sets Name and a localized UserName
        /// taken from resources.
        /// </summary>
        public SDTCmdFEPIsothermalSegment()
            : base(0x03030000)
        {
            Name = "SDTCmdFEPIsothermalSegment";
            UserName = Resources.Isothermal;
        }

        #endregion

        #region IInstrumentItemBinary (FromBinary) methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base read is not called; only the 4-byte time is consumed from the stream.
            IsothermTime = reader.ReadSingle();
        }

        #endregion

        #region IWritable Implementation

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = new EntityId?(),
            Keyword elementKeyword = null)
        {
            var nextEntityId = writer.GetNextEntityId(entityIdToUse);

            // The base class writes its fields onto the same entity id before IsothermTime is
            // added to it.
            base.Write(writer, context, nextEntityId);

            writer.WriteField(nextEntityId, Fields.IsothermTime, IsothermTime);

            return nextEntityId;
        }
        #endregion

        #region Override from InstrumentItemSegment

        public override string ToString()
        {
            // Shows the localized segment name, the time and the localized word for minutes.
            return string.Format("{0} {1} {2}", UserName, IsothermTime, Resources.minutes);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var original = o as SDTCmdFEPIsothermalSegment;
            CheckParameter.ForAsFailure(original, null);

            IsothermTime = original.IsothermTime;

        }

        public override object Clone()
        {
            var clone = new SDTCmdFEPIsothermalSegment();
            // Clone depends on CopyFrom to carry IsothermTime and the base fields into the new
            // segment.
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }

}
