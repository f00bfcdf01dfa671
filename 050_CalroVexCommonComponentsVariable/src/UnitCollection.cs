/*
 * Keeps an ordered, typed list of Unit objects and answers queries across all of them. FindMatch
 * narrows units by preferences through FindMatches, then breaks ties with FindExactMatch, match
 * counts and a default preference from ConverterManager. MatchingUnits and GetMatchingUnits
 * resolve typed text by asking each Unit in order and stop at the first hit. GetAvailableUnits
 * derives each unit's display index, multipliers and separators from converters and concatenates
 * the per-unit lists, while UpdateText pushes localized strings back into the units their
 * attributes name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using DataFormat = CalroVex.Common.General.EAVDataFormat;
using DataFormatFunctions = CalroVex.Common.General.EAVDataFormat.Functions;
using DataFormatFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitCollection : CollectionBase, IWritable, ILegacyFormatReadable, IVersionable
    {
        private const int SerializationVersion = 1;

        public Unit this[int index]
        {
            get { return (Unit)List[index]; }
            set { List[index] = value; }
        }

        public int Add(Unit value)
        {
            return (List.Add(value));
        }

        public int IndexOf(Unit value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, Unit value)
        {
            List.Insert(index, value);
        }

        public void Remove(Unit value)
        {
            List.Remove(value);
        }

        public bool Contains(Unit value)
        {
            // If value is not of type Unit, this will return false.
            return (List.Contains(value));
        }

        /// <summary>
        /// These overrides are empty: inserts, removals and sets need no extra bookkeeping beyond
        /// validation.
        /// </summary>
        protected override void OnInsert(int index, Object value)
        {
        }

        protected override void OnRemove(int index, Object value)
        {
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
        }

        /// <summary>
        /// The runtime type must be exactly Unit, looked up by name, so an instance of a class
        /// derived from Unit is rejected with ArgumentException; CollectionBase runs this before
        /// each insert and set.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != Type.GetType(@"CalroVex.CommonComponents.Variables.Unit"))
                throw new ArgumentException(
                    string.Format(VariablesResources.VariableFailure, "value must be of type Unit."),
                    "value");
        }

        public void CopyTo(Unit[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Without converters every unit gets preference index 0 and no multipliers or separators,
        /// so each contributes only its plain or alternative string. Results keep collection order,
        /// then each unit's own order.
        /// </summary>
        internal ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(CultureInfo cultureInfo, List<ConverterData> converters,
            VariableAttributeObjectList<UnitSeparators> separatorsList, UnitMultipliers multipliers, AvailableUnitsTypes whichUnits)
        {
            List<AlternativeUnit> availableUnits = new List<AlternativeUnit>();

            for (int unitIndex = 0; unitIndex < Count; unitIndex++)
            {
                int preferenceIndex = 0;
                UnitMultiplier unitMultiplier = null;
                string separators = null;
                if (converters != null)
                {
                    preferenceIndex = UnitType.GetDisplayIndex(this[unitIndex].Attributes, converters);
                    unitMultiplier = UnitType.GetMultipliers(this[unitIndex].Attributes, converters, multipliers);
                    separators = UnitType.GetSeparators(this[unitIndex].Attributes, converters, separatorsList);
                }

                ReadOnlyCollection<AlternativeUnit> unitsFound = this[unitIndex].GetAvailableUnits(cultureInfo, preferenceIndex, separators, unitMultiplier, whichUnits);
                foreach (AlternativeUnit foundUnit in unitsFound)
                {
                    availableUnits.Add(foundUnit);
                }
            }
            return new ReadOnlyCollection<AlternativeUnit>(availableUnits);
        }

        /// <summary>
        /// Picks one unit for the preferences: no candidates gives null, a single candidate is
        /// returned, and several go to FindExactMatch before match counts are compared.
        /// </summary>
        public Unit FindMatch(IVariablePreferences preferences)
        {
            UnitCollection listOfMatches = FindMatches(preferences);
            if (listOfMatches.Count > 0)
            {
                if (listOfMatches.Count == 1)
                {
                    return listOfMatches[0];
                }
                else
                {
                    Unit exactMatch = listOfMatches.FindExactMatch(preferences);
                    if (exactMatch != null)
                    {
                        return exactMatch;
                    }
                    else
                    {
                        int[] matchCountArray = new int[listOfMatches.Count];
                        for (int i = 0; i < listOfMatches.Count; i++)
                        {
                            matchCountArray[i] = listOfMatches[i].MatchCount(preferences);
                        }
                        int maxMatchCount = 0;
                        int indexOfLeastMissingAttributes = -1;
                        int countOfWinningUnits = 0;
                        // Keeps the first index with the highest MatchCount and how many units
                        // share it. Example: counts 2, 3, 3 give index 1 with two winners; counts
                        // that are all 0 leave the index at -1, and the first candidate is
                        // returned.
                        for (int unitIndex = 0; unitIndex < listOfMatches.Count; unitIndex++)
                        {
                            if (matchCountArray[unitIndex] > maxMatchCount)
                            {
                                maxMatchCount = matchCountArray[unitIndex];
                                indexOfLeastMissingAttributes = unitIndex;
                                countOfWinningUnits = 1;
                            }
                            else if (matchCountArray[unitIndex] == maxMatchCount)
                            {
                                countOfWinningUnits++;
                            }
                        }
                        if (indexOfLeastMissingAttributes > -1)
                        {
                            if (countOfWinningUnits == 1)
                            {
                                return listOfMatches[indexOfLeastMissingAttributes];
                            }
                            else
                            {
                                //First attribute found in the unit that is missing in the preferences, ignore all others.
                                //We could create a merged preference list for these units, but not sure if we are able to to this properly with
                                //with our current implementation. We could get into problems with attributes that are currently not combinable.
                                StringCollection missingAttributes = listOfMatches[indexOfLeastMissingAttributes].Attributes.MissingAttributes(preferences);

                                // On a tie, the first missing attribute gets its default
                                // preference, and FindMatch reruns on the candidates with the
                                // extended preferences; if that finds nothing, the first candidate
                                // is returned.
                                if (missingAttributes.Count > 0)
                                {
                                    //Use the default preference
                                    string converterPreference = ConverterManager.Instance.GetDefaultPreference(missingAttributes[0]);

                                    IVariablePreferences newPreferences = preferences.Clone();
                                    newPreferences.Add(missingAttributes[0], converterPreference);
                                    exactMatch = listOfMatches.FindMatch(newPreferences);
                                    if (exactMatch != null)
                                    {
                                        return exactMatch;
                                    }
                                    return listOfMatches[0];
                                }

                                // With no missing attributes the first unit of the tied group is
                                // returned.
                                return listOfMatches[indexOfLeastMissingAttributes];
                            }
                        }
                        else
                        {
                            return listOfMatches[0]; //find best match
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the same Unit objects, not clones, that match with IgnoreAlternatives.Yes,
        /// keeping collection order.
        /// </summary>
        public UnitCollection FindMatches(IVariablePreferences preferences)
        {
            UnitCollection matchingUnits = new UnitCollection();
            for (int unitIndex = 0; unitIndex < Count; unitIndex++)
            {
                if (this[unitIndex].Match(preferences, IgnoreAlternatives.Yes))
                {
                    matchingUnits.Add(this[unitIndex]);
                }
            }
            return matchingUnits;
        }

        /// <summary>
        /// Returns the first unit in collection order whose attributes exactly match, or null.
        /// </summary>
        public Unit FindExactMatch(IVariablePreferences preferences)
        {
            for (int unitIndex = 0; unitIndex < Count; unitIndex++)
            {
                if (this[unitIndex].ExactMatch(preferences))
                {
                    return this[unitIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Trims the typed text, then returns true for the first unit whose Match succeeds,
        /// rebuilding the settings so they carry that unit's display index from converters together
        /// with the multipliers found. GetMatchingUnits runs the same search without trimming and
        /// returns the unit instead.
        /// </summary>
        internal bool MatchingUnits(string unitToFind, VariableAttributeObjectList<UnitSeparators> separatorsList,
            UnitMultipliers multipliers, List<ConverterData> converters, out ValueSettings matchSettings)
        {
            matchSettings = new ValueSettings(-1);

            string trimmedUnitToFind = unitToFind.Trim();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Match(trimmedUnitToFind, converters, separatorsList, multipliers, out matchSettings))
                {
                    matchSettings = new ValueSettings(UnitType.GetDisplayIndex(this[i].Attributes, converters), matchSettings.MultiplierTypes);
                    return true;
                }
            }
            return false;
        }

        internal Unit GetMatchingUnits(string unitToFind, List<ConverterData> converters, VariableAttributeObjectList<UnitSeparators> separatorsList,
            UnitMultipliers multipliers, out ValueSettings matchSettings)
        {
            matchSettings = new ValueSettings(-1);

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Match(unitToFind, converters, separatorsList, multipliers, out matchSettings))
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds Unit.Clone of each element, so the copy holds new Unit objects in the same order.
        /// </summary>
        public virtual UnitCollection Clone()
        {
            UnitCollection clone = new UnitCollection();
            for (int unitIndex = 0; unitIndex < Count; unitIndex++)
            {
                clone.Add(this[unitIndex].Clone());
            }
            return clone;
        }

        public override string ToString()
        {
            return string.Format("UnitCollection contains {0} entries.", Count.ToString(CultureInfo.CurrentCulture));
        }

        #region IWritable Members

        public byte Version => SerializationVersion;

        public short ObjectTypeId => 10252;
        #endregion

        /// <summary>
        /// The count is written only for the legacy format; each unit becomes its own entity tagged
        /// with its index through PositionInParent and linked to this collection through a Unit
        /// field.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int unitCount = Count;
            writer.WriteLegacyFormatOnly(unitCount);
            for (int unitIndex = 0; unitIndex < unitCount; unitIndex++)
            {
                Unit unit = this[unitIndex];
                EntityId? unitId = unit.Write(writer, context, null, null);
                writer.WriteField(unitId.Value, DataFormatFields.PositionInParent, unitIndex,
                    (TargetFormatFlags)2);
                writer.WriteField<Field<Int64>>(entityId, DataFormatFields.Unit, unitId);
            }
        }

        /// <summary>
        /// Clears the list before loading. A unit whose Read fails is still added, and the result
        /// becomes false without stopping the remaining reads.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = true;

            int count = reader.ReadInt32();
            Clear();
            for (int idx = 0; idx < count; idx++)
            {
                Unit unit = new Unit();
                if (!unit.Read(reader, log, o))
                {
                    success = false;
                }
                Add(unit);
            }

            return success;
        }

        /// <summary>
        /// Same framing as Unit.Read: content is read only after PreRead succeeds, followed by
        /// PostRead.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, SerializationVersion, reader, log, this);

            byte localObjectVersion;
            int length;
            bool success = readHelper.PreRead(out localObjectVersion, out length);
            if (success)
            {
                success = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return success;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return DataFormatFunctions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, SerializationVersion, FastWriteContent);
        }

        /// <summary>
        /// Each localized entry names its units by an attribute string of comma-separated key=value
        /// pairs, so "a=1,b=2" becomes keys a and b. Every unit matching those attributes with
        /// IgnoreAlternatives.Yes receives the entry's string for the language, so one entry can
        /// update several units.
        /// </summary>
        internal void UpdateText(UnitCollectionLocalized unitCollectionLocalized, string language)
        {
            foreach (UnitLocalized localizedUnit in unitCollectionLocalized)
            {
                VariablePreferences attributes = new VariablePreferences();
                string[] pairs = localizedUnit.Attribute.Split(',');
                foreach (string pair in pairs)
                {
                    string[] keyValuePair = pair.Split('=');
                    attributes.Add(keyValuePair[0], keyValuePair[1]);
                }
                foreach (Unit currentUnit in this)
                {
                    if (currentUnit.Match(attributes, IgnoreAlternatives.Yes))
                    {
                        currentUnit.UpdateText(localizedUnit, language);
                    }
                }
            }
        }
    }
}
