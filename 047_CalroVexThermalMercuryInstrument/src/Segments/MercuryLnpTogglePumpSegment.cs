using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Cooler pump step that switches the pump on or off.
    /// </summary>
    public class MercuryLnpTogglePumpSegment : InstrumentItemSegment
    {
        /// <summary>
        /// One 4-byte unsigned value stores the on/off state.
        /// </summary>
        private const int _length = 4;
        public override int Length
        {
            get { return base.Length + _length; }
        }
        public OnOffEnum OnOff { get; set; }

        public MercuryLnpTogglePumpSegment() 
            : base(196635)// 0x3001B
        {
            Name = "MercuryLnpTogglePumpSegment";
            UserName = Resources.LNPCooler;
        }

        public override List<string> Parms
        {
            get { return new List<string>(new string[] { "OnOff" }); }
        }
        /// <summary>
        /// The state is exposed as a float of its enum value; set casts back without checking, so
        /// an unknown number stays as an undefined enum value.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "OnOff")
                {
                    return (float)OnOff;
                }
                // The message takes the class name from Name instead of a fixed string.
                throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
            }
            set
            {
                if (index == "OnOff")
                {
                    OnOff = (OnOffEnum)value;
                }
                else
                {
                    throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Read as UInt32 to match the uint written by Write; the value is not range-checked.
            OnOff = (OnOffEnum)reader.ReadUInt32();
        }

        /// <param name="writer">The writer.</param>
        /// <param name="context">
        /// a state object to have access to (needed in some cases)
        /// </param>
        /// <param name="entityIdToUse">
        /// Null if you want the method to determine the next id.
        /// Non-null if you want specific control (only for use by the class itself, or things overriding this method).
        /// </param>
        /// <param name="elementKeyword">
        /// null if should use default, otherwise uses this keyword.
        /// null always allowed (results in default keyword being used).
        /// Non-null only allowed from derived classes.
        /// </param>
        /// <returns>Entity ID we used to write the object.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);

            // The enum field carries both the enum type and its OnOff type so each output format
            // can map the value.
            writer.WriteEnumField(entityId, Fields.OnOff, typeof(OnOffEnum), typeof(OnOff), (uint)OnOff);

            return entityId;
        }

        public override string ToString()
        {
            // Any value other than ON is shown as OFF.
            return string.Format("{0} {1}", UserName, this.OnOff == OnOffEnum.On ? Resources.ON : Resources.OFF);
        }

        public override void CopyFrom(object o)
        {
            // The base is copied before the source type is checked.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var src = o as MercuryLnpTogglePumpSegment;
            CheckParameter.ForAsFailure(src);
            this.OnOff = src.OnOff;
        }

        public override object Clone()
        {
            MercuryLnpTogglePumpSegment clone = new MercuryLnpTogglePumpSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
