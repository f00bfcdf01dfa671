/*
 * Represents a modulated-temperature segment with two floats, an amplitude that ToString labels in
 * degrees Celsius and a period labelled in seconds. Callers can reach both as properties or by
 * name through Parms and the indexer. ReadFromBinary reads them after the base record, amplitude
 * first, and Write emits both as named fields on the entity the base also writes. Length counts
 * the same two floats. Clone builds a default instance and copies into it through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using System.Runtime.Serialization;
using Immutable2;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// Implementation of the Mercury Modulate Temperature Segment.
    /// </summary>
    public class MercuryModulateTemperatureSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// Two 4-byte floats, 8 bytes, matching the two ReadSingle calls.
        /// </summary>
        private const Int32 _length = 4 * 2;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Base size plus 8, so a base of 20 bytes gives 28.
            get { return (base.Length + _length); }
        }

        public Single ModulationAmplitude { get; set; }
        public Single ModulationPeriod { get; set; }

        /// <summary>
        /// Returns a new list on each call, in the same order as the binary fields; the names match
        /// the indexer cases exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                List<string> result = new List<string>()
                {
                    "ModulationAmplitude",
                    "ModulationPeriod"
                };
                return result;
            }
        }

        /// <summary>
        /// Case-sensitive lookup; any other name, including null, throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "ModulationAmplitude":
                        return ModulationAmplitude;
                    case "ModulationPeriod":
                        return ModulationPeriod;
                    default:
                        throw new ArgumentException(String.Format("MercuryModulateTemperatureSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "ModulationAmplitude":
                        ModulationAmplitude = value;
                        break;
                    case "ModulationPeriod":
                        ModulationPeriod = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryModulateTemperatureSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Modulate Temperature segment
        /// </summary>
        public MercuryModulateTemperatureSegment() : base(196617u)
        {
            Name = "MercuryModulateTemperatureSegment";
            // Name stays fixed, while UserName comes from the localized resources.
            UserName = Properties.Resources.ModulateTemperature;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base bytes come first, then amplitude and then period; reading in a different
            // order would swap the two values.
            base.ReadFromBinary(reader, instrumentVersion);
            ModulationAmplitude = reader.ReadSingle();
            ModulationPeriod = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id, so the base fields and both
            // modulation fields share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.ModulationAmplitude, ModulationAmplitude, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.ModulationPeriod, ModulationPeriod, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            // Display name, amplitude with the degrees label, the localized connecting word, and
            // period with the seconds label, separated by spaces.
            return String.Format("{0} {1} {2} {3} {4} {5}", UserName, ModulationAmplitude, Properties.Resources.DegreesC, Properties.Resources.For, ModulationPeriod, Properties.Resources.UnitSeconds);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first; the as-cast yields null when o is not a
            // MercuryModulateTemperatureSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryModulateTemperatureSegment segment = o as MercuryModulateTemperatureSegment;
            CheckParameter.ForAsFailure(segment);
            ModulationAmplitude = segment.ModulationAmplitude;
            ModulationPeriod = segment.ModulationPeriod;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state and both values carry
            // over.
            MercuryModulateTemperatureSegment newObject = new MercuryModulateTemperatureSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
