using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Exposure step that holds one float exposure time.
    /// </summary>
    public class MercuryPcaExposureSegment : InstrumentItemSegment
    {
        private const int _length = 4; // float.
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float ExposureTime { get; set; }

        /// <summary>
        /// Only ExposureTime can be reached by name; any other name throws.
        /// </summary>
        public override List<string> Parms
        {
            get { return new List<string>(new string[] { "ExposureTime" }); }
        }

        public override float this[string index]
        {
            get
            {
                if (index == "ExposureTime")
                {
                    return this.ExposureTime;
                }
                // The message uses a different class name from this type, so search logs for that
                // text as it stands.
                throw new ArgumentException(string.Format("MercuryExposureSegment unknown parm:{0}", index));
            }
            set
            {
                if (index == "ExposureTime")
                {
                    this.ExposureTime = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("MercuryExposureSegment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// The type code passed to the base identifies this step in stored data.
        /// </summary>
        public MercuryPcaExposureSegment() : base(196632)
        {
            Name = "MercuryPcaExposureSegment";
            UserName = Resources.PCAExposure;
        }

        /// <summary>
        /// The base fields are read first, then the single float counted in Length.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            ExposureTime = reader.ReadSingle();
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
            // The base fields and ExposureTime are written under one entity id.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);

            writer.WriteField(entityId, Fields.ExposureTime, ExposureTime);

            return entityId;
        }

        public override string ToString()
        {
            // Shows the raw number with no unit text.
            return string.Format("{0} {1}", this.UserName, this.ExposureTime);
        }

        public override void CopyFrom(object o)
        {
            // The base is copied before the type check, so a wrong type can throw after the base
            // fields have changed.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryPcaExposureSegment src = o as MercuryPcaExposureSegment;
            CheckParameter.ForAsFailure(src);
            this.ExposureTime = src.ExposureTime;
        }

        public override object Clone()
        {
            MercuryPcaExposureSegment clone = new MercuryPcaExposureSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
