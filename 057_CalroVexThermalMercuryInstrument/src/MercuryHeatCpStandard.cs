/*
 * Holds a heat-capacity (Cp) calibration standard made of a temperature-to-Cp table and high and
 * low limits. Write emits the base fields, then both limits, then a count that goes out only in
 * the legacy format, then one entity per table entry. ReadFromBinary reads the same order back
 * with no version marker. Temps and CPs widen the table to doubles, Sort drops NaN entries and
 * orders by temperature, and Clone and CopyFrom give the copy its own dictionary.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class MercuryHeatCpStandard : MercuryStandard
    {
        /// <summary>
        /// True only for the built-in Polystyrene and Sapphire standards.
        /// </summary>
        public bool ReadOnly { get { return Standard == DefaultStandardsEnum.Polystyrene || Standard == DefaultStandardsEnum.Sapphire; } }
        public float HighLimit { get; set; }
        public float LowLimit { get; set; }
        /// <summary>
        /// This property has no initializer, so after the parameterless constructor it stays null
        /// until CopyFrom or ReadFromBinary sets it; Write, Temps and CPs dereference it.
        /// </summary>
        public Dictionary<float, float> TempCapacityDict { get; set; }
        public MercuryHeatCpStandard(DefaultStandardsEnum standard, string userName, float highLimit, float lowLimit, Dictionary<float, float> tempCapacityDict)
            : base(standard, userName)
        {
            StandardType = MercuryStandardType.MercuryHeatCp;
            HighLimit = highLimit;
            LowLimit = lowLimit;
            TempCapacityDict = tempCapacityDict;
        }
        /// <summary>
        /// Clone uses this constructor and fills the object through CopyFrom.
        /// </summary>
        public MercuryHeatCpStandard() { }
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.HighLimit, HighLimit);
            writer.WriteField(entityId, Fields.LowLimit, LowLimit);
            // Matches the pair count read at the start of the table in ReadFromBinary.
            writer.WriteLegacyFormatOnly(TempCapacityDict.Count);
            foreach (var kvp in TempCapacityDict)
            {
                var kvpId = writer.GetNextEntityId();
                writer.WriteField(kvpId, Fields.SingleKey, kvp.Key);
                writer.WriteField(kvpId, Fields.SingleValue, kvp.Value);
                writer.WriteField(entityId, Fields.SingleKeyValuePair, kvpId);
            }
            return entityId;
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // With no version marker, the limits are read right after the base fields, in the same
            // order Write wrote them.
            HighLimit = reader.ReadSingle();
            LowLimit = reader.ReadSingle();

            TempCapacityDict = new Dictionary<float, float>();
            var pairCount = reader.ReadInt32();
            for (var i = 0; i < pairCount; i++)
            {
                // The key is evaluated before the value, and a repeated temperature overwrites the
                // earlier Cp.
                TempCapacityDict[reader.ReadSingle()] = reader.ReadSingle();
            }
        }
        public List<double> Temps
        {
            // Widening keeps the exact float value, so 0.1f comes out as about 0.100000001490116
            // and not 0.1.
            get { return TempCapacityDict.Keys.ToList<float>().ConvertAll(x => (double)x); }
        }
        public List<double> CPs
        {
            get { return TempCapacityDict.Values.ToList<float>().ConvertAll(x => (double)x); }
        }

        /// <summary>
        /// Works the same as the CTE table sort: entries with a NaN temperature or Cp are dropped,
        /// the rest are reinserted in ascending temperature order, and the property gets a new
        /// dictionary.
        /// </summary>
        public void Sort()
        {
            if (TempCapacityDict == null)
                return;
            var distinctValues = new Dictionary<float, float>();
            foreach (var kvp in TempCapacityDict)
            {
                if (float.IsNaN(kvp.Key) || double.IsNaN(kvp.Value))
                    continue;
                if (!distinctValues.ContainsKey(kvp.Key))
                    distinctValues.Add(kvp.Key, kvp.Value);
            }
            var sortKeys = distinctValues.Keys.ToList();
            sortKeys.Sort();
            var sortDict = new Dictionary<float, float>();
            foreach(var key in sortKeys)
            {
                sortDict.Add(key, distinctValues[key]);
            }
            TempCapacityDict = sortDict;
        }

        #region ICloneable functions
        /// <summary>
        /// Clone this instance.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var clone = new MercuryHeatCpStandard();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);

                CheckParameter.ForNull(o);
                var entity = o as MercuryHeatCpStandard;
                CheckParameter.ForAsFailure(entity);
                HighLimit = entity.HighLimit;
                LowLimit = entity.LowLimit;
                // Copying entry by entry gives the clone its own table; a source whose table is
                // null makes this loop throw.
                var tempList = new Dictionary<float, float>();
                foreach (var pair in entity.TempCapacityDict)
                {
                    tempList.Add(pair.Key, pair.Value);
                }
                TempCapacityDict = tempList;
            }
        }
        #endregion
    }
}
