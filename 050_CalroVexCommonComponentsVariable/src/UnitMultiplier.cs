/*
 * Keeps, for one set of variable preferences, a list of multiplier definitions indexed by
 * position, and writes that list to XML or to a binary fast-serialization format and reads it
 * back. UnitMultipliers.LoadMultiplier reads the "position" attribute of each XML element and
 * removes it. It then finds or creates the UnitMultiplier whose remaining preferences match
 * exactly and loads a definition into that slot, and Save writes the position back out. Slots can
 * be null: Load pads with nulls, Save skips them, the binary form writes an exists flag per slot,
 * and GetDefaultMultipliers leaves their entries at the default value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using Immutable2;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitMultiplier : VariableAttributeObject
    {
        private const int SerializationVersion = 1;

        /// <summary>
        /// The index in this list is the definition's position; gaps are held as null entries.
        /// </summary>
        private List<MultiplierDefinition> _allowedMultipliers = new List<MultiplierDefinition>();

        public UnitMultiplier()
        {}

        public UnitMultiplier(IVariablePreferences attributes)
        : base (attributes)
        {}

        public UnitMultiplier(IVariablePreferences attributes, IEnumerable<MultiplierDefinition> multipliers)
        : base (attributes)
        {
            // Each incoming definition goes through the MultiplierDefinition constructor that
            // takes a definition, rather than being added as given.
            _allowedMultipliers = new List<MultiplierDefinition>();
            foreach (MultiplierDefinition definition in multipliers)
                _allowedMultipliers.Add(new MultiplierDefinition(definition));
        }

        /// <summary>
        /// Copies the attributes and every definition; null slots in the source stay null in the
        /// copy.
        /// </summary>
        public UnitMultiplier(UnitMultiplier source)
        {
            Attributes = source.Attributes.Clone();

            // With a null source list this object keeps the empty list from the field initializer.
            if (source._allowedMultipliers != null)
            {
                _allowedMultipliers = new List<MultiplierDefinition>();
                for (int i = 0; i < source._allowedMultipliers.Count; i++)
                    _allowedMultipliers.Add(source._allowedMultipliers[i] == null ? null : new MultiplierDefinition(source._allowedMultipliers[i]));
            }
        }

        public int Count
        {
            // Null gaps are counted, so after loading positions 0 and 3 only, Count is 4.
            get { return _allowedMultipliers.Count; }
        }

        public byte Version { get { return SerializationVersion; } }

        /// <summary>
        /// Together with Version, this id is given to the read helper and to WriteObject to tag and
        /// check the binary record.
        /// </summary>
        public short ObjectTypeId { get { return 10256; } }

        /// <summary>
        /// Returns null for a gap; an index at or past Count throws from the list indexer.
        /// </summary>
        public MultiplierDefinition this[int index] { get { return _allowedMultipliers[index]; } }

        /// <summary>
        /// Example: with Count 1 and position 3, the loop adds nulls until Count is 4, then slot 3
        /// gets the new definition. A definition already at that position is replaced. A negative
        /// position skips the loop and the indexer throws.
        /// </summary>
        public void Load(XPathNavigator navigator, int position)
        {
            MultiplierDefinition multiplier = new MultiplierDefinition();

            while (_allowedMultipliers.Count <= position)
                _allowedMultipliers.Add(null);

            // The slot is filled before the definition loads, so if Load throws, the partly loaded
            // definition stays in the list.
            _allowedMultipliers[position] = multiplier;

            multiplier.Load(navigator);
        }

        public override void Save(XmlWriter writer)
        {
            // Works on a clone so that adding and removing "position" for each element leaves this
            // object's own Attributes unchanged.
            IVariablePreferences attributes = Attributes.Clone();

            for (int i = 0; i < _allowedMultipliers.Count; i++)
                if (_allowedMultipliers[i] != null)
                {
                    writer.WriteWhitespace("\t");
                    writer.WriteStartElement("Multiplier");
                    // LoadMultiplier reads this attribute to put the definition back at the same
                    // index, which rebuilds any gaps on load.
                    attributes.Add("position", i.ToString(CultureInfo.InvariantCulture));
                    attributes.Save(writer);
                    attributes.Remove("position");
                    writer.WriteWhitespace("\r");
                    _allowedMultipliers[i].Save(writer);
                    writer.WriteWhitespace("\t");
                    writer.WriteEndElement();
                }
        }

        public virtual UnitMultiplier Clone()
        {
            return new UnitMultiplier(this);
        }

        #region " Fast Serializing Methods "

        protected override void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.FastWriteContent(writer, entityId, context);

            var localAllowedMultipliers = _allowedMultipliers;
            var localAllowedMultipliersCount = localAllowedMultipliers.Count;

            // The slot count and the per-slot exists flags go only to the legacy format. In the
            // current format each definition is linked to this entity by a field, and its index is
            // stored as PositionInParent.
            writer.WriteLegacyFormatOnly(localAllowedMultipliersCount);

            for (int i = 0; i < localAllowedMultipliersCount; ++i)
            {
                var multiplier = localAllowedMultipliers[i];
                var exists = multiplier != null;
                writer.WriteLegacyFormatOnly(exists);

                if (exists)
                {
                    var resultEntityId = multiplier.Write(writer, context);                    
                    writer.WriteField(resultEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.Current);
                    writer.WriteField(entityId, Fields.MultiplierDefinition, resultEntityId);                    
                }
            }
        }

        /// <summary>
        /// Reads in the order FastWriteContent writes: base content, slot count, then for each slot
        /// a flag and, if set, a definition. The list is replaced, not merged; a zero or negative
        /// count leaves it empty.
        /// </summary>
        protected override bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool result = base.FastReadContent(reader, log, thisVersion, thisByteCount, o);

            var count = reader.ReadInt32();
            _allowedMultipliers = new List<MultiplierDefinition>();

            for (int i = 0; i < count; ++i)
            {
                var exists = reader.ReadBoolean();

                if (exists)
                {
                    var multiplier = new MultiplierDefinition();
                    // On a failed definition read the loop stops and the list holds only the slots
                    // read so far; the false result is passed back, as is a failed base read.
                    if(multiplier.Read(reader, log, o))
                        _allowedMultipliers.Add(multiplier);
                    else
                    {
                        result = false;
                        break;
                    }

                }
                else
                {
                    _allowedMultipliers.Add(null);
                }
            }

            return result;
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // PreRead supplies the stored version and byte count. Content is read and PostRead
            // called only when PreRead succeeds, and PostRead still runs when the content read
            // fails.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int thisByteCount;
            var result = helper.PreRead(out thisVersion, out thisByteCount);

            if(result)
            {
                result = FastReadContent(reader, log, thisVersion, thisByteCount, o);                
                helper.PostRead();
            }

            return result;
        }        

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent));
        }

        #endregion

        /// <summary>
        /// The array length is the larger of Count and count. Example: two slots and count 5 give
        /// five entries, with indices 2 to 4 at default(MultiplierType). A count smaller than Count
        /// never truncates, and null slots also stay default.
        /// </summary>
        internal MultiplierType[] GetDefaultMultipliers(int count)
        {
            MultiplierType[] defaults = new MultiplierType[Math.Max(_allowedMultipliers.Count, count)];

            for (int i = 0; i < _allowedMultipliers.Count; i++)
                if (_allowedMultipliers[i] != null)
                    defaults[i] = _allowedMultipliers[i].DefaultMultiplier;

            return defaults;
        }

    }

    /// <summary>
    /// Holds one UnitMultiplier per distinct set of preferences and collects the positioned
    /// definitions for each.
    /// </summary>
    public class UnitMultipliers : VariableAttributeObjectList<UnitMultiplier>
    {
        public void LoadMultiplier(XPathNavigator navigator)
        {
            VariablePreferences preferences = new VariablePreferences(navigator);
            string text = preferences.Find("position");
            // A missing or unparsable position falls back to 0; the attribute is removed either
            // way.
            int position = 0;

            if (text != null)
            {
                int value;

                if (int.TryParse(text, out value))
                    position = value;

                // Removed before FindExact, so elements that differ only in position land in the
                // same UnitMultiplier instead of creating one each.
                preferences.Remove("position");
            }

            UnitMultiplier multipliers = FindExact(preferences);

            // A new group is added to the list before its first definition is loaded into it.
            if (multipliers == null)
                Add(multipliers = new UnitMultiplier(preferences));

            multipliers.Load(navigator, position);
        }
    }
}
