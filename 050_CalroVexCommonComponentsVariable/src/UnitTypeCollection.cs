/*
 * Keeps unit types keyed by their Guid Id and turns away duplicate Ids with a traced
 * ArgumentException. It also looks unit types up by Id or by matching unit text. Content comes in
 * two ways: Load reads each non-empty UnitType child of an XML node, and Read checks the stream
 * header through FastSerializationReadHelper2 and then reads a count followed by that many unit
 * types. Content goes out through Save, which writes a UnitTypes element ordered by descending Id,
 * or through Write, which writes each unit type and records a reference to it on this collection's
 * entity. UpdateText pushes one language's localized text onto the unit types whose Ids are
 * present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitTypeCollection : IWritable, ILegacyFormatReadable, IVersionable, IEnumerable<UnitType>
    {
        #region Private Member Variables

        /// <summary>
        /// Each unit type is stored under its own Id, so Remove, Contains and Find work by Id and
        /// not by object reference.
        /// </summary>
        private readonly Dictionary<Guid, UnitType> _unitTypes = new Dictionary<Guid, UnitType>();

        /// <summary>
        /// Exposed as Version; Write stamps it into the output and Read hands it to the read
        /// helper.
        /// </summary>
        private const int ObjectVersion = 1;
        #endregion

        #region Public Properties
		public int Count
		{
			get { return _unitTypes.Keys.Count; }
		}

	    public byte Version
	    {
	        get { return ObjectVersion; }
	    }

	    public short ObjectTypeId
	    {
	        // Passed to both Functions.WriteObject and FastSerializationReadHelper2, so the value
	        // written and the value expected on read come from this one property.
	        get { return 10263; }
	    }
        #endregion

	    public Dictionary<Guid, UnitType> UnitTypes
	    {
	        // Returns the live dictionary rather than a copy, so entries changed through it skip
	        // Add's duplicate check and trace message.
	        get { return _unitTypes; }
	    }

	    /// <summary>
        /// Adds a unit type to the collection.
        /// </summary>
        /// <param name="value">UnitType</param>
        public void Add(UnitType value)
        {
            CheckParameter.ForNull(value);

            // Checked before Dictionary.Add so that a repeated Id produces the formatted
            // UnitFailure message, written to Trace, instead of the dictionary's own exception.
            CheckDuplicateId(value.Id);
            _unitTypes.Add(value.Id, value);
        }

        /// <summary>
        /// Remove a unit type to the colection given the specific unit type.
        /// </summary>
        /// <param name="value">The UnitType object to remove.</param>
        public void Remove(UnitType value)
        {
            CheckParameter.ForNull(value);

            // Removes by Id, so a different instance with the same Id is removed too; an Id that
            // isn't present is ignored.
            _unitTypes.Remove(value.Id);
        }

        /// <summary>
        /// Does the collection contain the specified unit type.
        /// </summary>
        /// <param name="value">UnitType instance to look for.</param>
        /// <returns>Bool.</returns>
        public bool Contains(UnitType value)
        {
            CheckParameter.ForNull(value);
            return _unitTypes.ContainsKey(value.Id);
        }

        /// <summary>
        /// Clears all unit types from the collection.
        /// </summary>
        public void Clear()
        {
            // Removes keys while looping over a copy, because removing from the dictionary being
            // enumerated would throw; the collection ends up empty.
            var temp = new Dictionary<Guid,UnitType>(_unitTypes);

            foreach (var pair in temp)
            {
                _unitTypes.Remove(pair.Key);
            }
        }

        /// <summary>
        /// Copies the unit type collection to an array.
        /// </summary>
        /// <param name="array">The array to copy the unit types into.</param>
        /// <param name="index">The index in the collection to start.</param>
        public void CopyTo(UnitType[] array, int index)
        {
            // Values come out in the dictionary's enumeration order; the array needs room for
            // Count items starting at index.
            _unitTypes.Values.CopyTo(array, index);
        }

        public UnitType Find(Guid id)
        {
            UnitType result;
            // TryGetValue leaves result at its default when the Id is absent, so Find returns null
            // for an unknown Id.
            _unitTypes.TryGetValue(id, out result);
            return result;
        }

        public UnitTypeCollection FindMatchingUnits(string units)
        {
            // Builds a new collection holding each unit type whose MatchingUnits accepts the text;
            // the ValueSettings it reports are discarded, and the result is empty when nothing
            // matches.
            UnitTypeCollection matches = new UnitTypeCollection();
            foreach (var ut in _unitTypes.Values)
            {
                ValueSettings vs;
                if (ut.MatchingUnits(units, out vs))
                {
                    matches.Add(ut);
                }
            }
            return matches;
        }

        public void Load(IXPathNavigable node)
        {
            XPathNavigator nav = node.CreateNavigator();

            if (nav != null && nav.HasChildren)
            {
                if (nav.MoveToFirstChild())
                {
                    do
                    {
                        // Only children named UnitType that have content are loaded. Because Add
                        // throws on a repeated Id, a duplicate in the XML stops the load and keeps
                        // the entries already added.
                        if (nav.Name == "UnitType")
                        {
                            if (nav.HasChildren)
                            {
                                var unitType = new UnitType();
                                unitType.Load(nav);
                                this.Add(unitType);
                            }
                        }
                    } while (nav.MoveToNext());

                    nav.MoveToParent();
                }
            }
        }
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("UnitTypes");
            // Entries are ordered by descending Guid and put into a new dictionary, whose
            // enumeration order the loop below then follows.
            var sorted = _unitTypes.OrderByDescending(x => x.Key)
                              .ToDictionary(pair => pair.Key,
                                            pair => pair.Value);
            foreach (var pair in sorted)
            {
                pair.Value.Save(writer);
                // Save the unit types with some space
                writer.WriteWhitespace("\r");  // extra carriage return for more space
                writer.WriteWhitespace("\r");  // extra carriage return for more space
            }
            writer.WriteEndElement();

            // extra carriage return for more space
            writer.WriteWhitespace("\r");
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int unitTypeCount = Count;

            // The count goes only into the legacy format; FastReadContent expects this Int32
            // before the entries.
            writer.WriteLegacyFormatOnly(unitTypeCount);

            foreach (var unitTypePair in _unitTypes)
            {
                // Each unit type writes itself first, and the entity id it returns is recorded as
                // a UnitType field on this collection's entity.
                EntityId? unitTypeId = unitTypePair.Value.Write(writer, context);

                // This will write the reference to the UnitType into the entity
                writer.WriteField(
                    entityId,
                    Fields.UnitType,
                    unitTypeId);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var succeeded = true;
            // Read the number of entries

            int count = reader.ReadInt32();

            // Read each entry.  Each should be an instance of UnitType.
            for (int i = 0; i < count && succeeded; i++)
            {
                var newObject = new UnitType();
                // The loop stops at the first unit type that fails to read and returns false,
                // keeping the ones already added. A count of zero adds nothing and returns true.
                succeeded = newObject.Read(reader, log, o);

                if (succeeded)
                {
                    // Add throws on a repeated Id, so a duplicate in the stream raises an
                    // ArgumentException instead of returning false.
                    Add(newObject);
                }
            }
            return succeeded;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(
                ObjectTypeId,
                Version,
                reader,
                log,
                this);

            byte thisObjectVersion;
            int objectStreamLength;
            // Content is read, and PostRead called, only when PreRead returns true; the version
            // and stream length it reports are not used here.
            bool succeeded = helper.PreRead(out thisObjectVersion, out objectStreamLength);

            if (succeeded)
            {
                succeeded = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return succeeded;
        }

        public EntityId? Write(IWriter writer,
                               object context,
                               EntityId? entityIdToUse = default(EntityId?),
                               Immutable2.Keyword elementKeyword = null)
        {
            // FastWriteContent is handed over as the callback that writes the body once the object
            // header is in place.
            return Functions.WriteObject(
                writer,
                context,
                entityIdToUse,
                ObjectTypeId,
                Version,
                FastWriteContent);
        }

        public IEnumerator<UnitType> GetEnumerator()
        {
            return _unitTypes.Values.GetEnumerator();
        }

        protected void CheckDuplicateId(Guid id)
        {
            if (_unitTypes.ContainsKey(id))
            {
                var message = string.Format(VariablesResources.UnitFailure, string.Format("The unit type {0} already exists in the list.", id.ToString("D")));
                Trace.WriteLine(message);
                throw new ArgumentException(message);
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return "UnitTypeCollection contains " + Count + " unit types.";
        }

        internal void UpdateText(UnitTypeCollectionLocalized unitTypesText, string language)
        {
            try
            {
                // Localized entries whose Id has no unit type here are traced and skipped. Any
                // exception is traced and then rethrown with throw; so the original stack trace is
                // kept.
                for (int UnitTypeIndex = 0; UnitTypeIndex < unitTypesText.Count; UnitTypeIndex ++)
                {
                    UnitTypeLocalized localizedUnitType = unitTypesText[UnitTypeIndex];
                    if (_unitTypes.ContainsKey(localizedUnitType.Id))
                    {
                        UnitType unitType = _unitTypes[localizedUnitType.Id];
                        unitType.UpdateText(localizedUnitType, language);
                    }
                    else
                    {
                        Trace.WriteLine("VariablesManager.UpdateText Variable " + localizedUnitType.Id.ToString() + "not found");

                    }
                }
            }
            catch (Exception)
            {

                Trace.WriteLine("Failed to UpdateText in VariablesManager");
                throw;
            }
        }

    }
}
