/*
 * Holds one measurement unit as a set of per-language strings plus the preference attributes that
 * select it, and resolves typed unit text against it. Text matching runs from Match(string, ...)
 * through MatchUnit, which tries a direct compare and then, when _hasAlternatives is set, the
 * spelling substitutions in _stringsWithAlternatives. If that fails, MatchMultipliers splits the
 * stored string with SplitUnit and recursively puts multiplier strings in front of each part.
 * GetAvailableUnits walks the same part-and-multiplier tree forward through AddMultipliers to list
 * displayable spellings. Add, UpdateText and FastReadContent each pass stored strings to
 * CheckForAlternatives, and serialization writes the strings and attributes as linked entities and
 * reads them back from the legacy binary layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using DataFormat = CalroVex.Common.General.EAVDataFormat;
using DataFormatFunctions = CalroVex.Common.General.EAVDataFormat.Functions;
using DataFormatFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
namespace CalroVex.CommonComponents.Variables
{
    public class Unit : IWritable, ILegacyFormatReadable, IVersionable
    {
        private const int ObjectVersion = 1;
        /// <summary>
        /// Key of the "alternative" attribute, resolved once in the static constructor; Match can
        /// pass it to the attribute comparison, and GetAvailableUnits treats its presence as
        /// marking this unit as an alternative spelling.
        /// </summary>
        private static readonly int AlternativeKey;
        /// <summary>
        /// Substitution table: each entry's StringToReplace may be swapped for any of its
        /// alternatives. CheckMatchAlternatives and GetAlternativeUnits only move forward through
        /// it, so each entry is applied at most once per candidate and table order decides which
        /// combinations come out. Alternatives containing "{\" are used for matching but are never
        /// listed by GetAlternativeUnits.
        /// </summary>
        [LocalizableAttribute(false)]
        private readonly AlternativeStrings[] _stringsWithAlternatives = new AlternativeStrings[]
        {
            new AlternativeStrings("²", new string[] { "sq", "^2", "{\\super 2}" }),
            new AlternativeStrings("³", new string[] { "cu", "^3", "{\\super 3}" }),
            new AlternativeStrings("dyne", new string[] {"dyn"}),
            new AlternativeStrings("degrees", new string[] { "deg", "°" }),
            new AlternativeStrings("radians", new string[] { "rad" }),
            new AlternativeStrings(".", new string[] { "-" })
        };

        private LanguageToStringDictionary _units;
        private IVariablePreferences _attributes;
        /// <summary>
        /// True once some stored string contains a StringToReplace from the table, which lets
        /// MatchUnit skip the substitution search otherwise. Only CheckForAlternatives sets it, and
        /// within this class only FastReadContent clears it, right before reloading the strings.
        /// </summary>
        private bool _hasAlternatives = false;

        static Unit()
        {
            AlternativeKey = VariablePreferences.GetKey("alternative");
        }

        public Unit()
        {
            _units = new LanguageToStringDictionary();
            _attributes = new VariablePreferences();
        }

        public Unit(IVariablePreferences attributes)
        {
            _units = new LanguageToStringDictionary();
            // A null attributes argument is replaced with an empty VariablePreferences, so
            // _attributes is never null after construction.
            _attributes = (attributes == null ? new VariablePreferences() : attributes);
        }

        public Unit(string language, string unit, IVariablePreferences attributes)
            : this(attributes)
        {
            // Goes through Add so the alternatives flag is computed for the first string.
            Add(language, unit);
        }

        /// <summary>
        /// Builds the copy from Clone of the source's dictionary and attributes; the alternatives
        /// flag is carried over instead of being recomputed from the cloned strings.
        /// </summary>
        public Unit(Unit source)
        {
            _units = source._units.Clone();
            _attributes = source.Attributes.Clone();
            _hasAlternatives = source._hasAlternatives;
        }

        public LanguageToStringDictionary UnitsCollection => _units;

        public IVariablePreferences Attributes => _attributes;

        public byte Version => ObjectVersion;

        public short ObjectTypeId => 10255;

        public string GetUnitString(CultureInfo cultureInfo)
        {
            return _units.FindActiveString(cultureInfo);
        }

        /// <summary>
        /// IgnoreAlternatives.Yes hands AlternativeKey to the attributes' Match overload along with
        /// the preferences; any other value uses the overload that takes only the preferences.
        /// </summary>
        public bool Match(IVariablePreferences attributesToMatch, IgnoreAlternatives ignoreAlternatives)
        {
            if (ignoreAlternatives == IgnoreAlternatives.Yes)
            {
                return _attributes.Match(attributesToMatch, AlternativeKey);
            }
            else
            {
                return _attributes.Match(attributesToMatch);
            }
        }

        /// <summary>
        /// ExactMatch and MatchCount call into the argument with this unit's attributes, the
        /// reverse direction of Match.
        /// </summary>
        public bool ExactMatch(IVariablePreferences attributesToMatch)
        {
            return attributesToMatch.ExactMatch(_attributes);
        }

        public int MatchCount(IVariablePreferences attributesToMatch)
        {
            return attributesToMatch.MatchCount(_attributes);
        }

        /// <summary>
        /// Cuts unit after each separator character, taken in the order given, keeping each
        /// separator at the end of its part. Example with separators "/" and unit "m/s": the
        /// separator sits at 1, so part 0 is "m/", start moves to 2 and the remainder "s" becomes
        /// part 1. If separators is empty or the first separator is absent, the whole string comes
        /// back as the only element. In the split case the array has separators.Length + 1 slots,
        /// so slots no part fills stay null; ApplyMultiplierToUnits skips them and the multiplier
        /// walks add nothing for them.
        /// </summary>
        public string[] SplitUnit(string unit, string separators)
        {
            if (!string.IsNullOrEmpty(separators))
            {
                if (unit.IndexOf(separators[0]) >= 0)
                {
                    string[] result = new String[separators.Length + 1];

                    int start = 0;
                    int i = 0;
                    for (int j = 0; j < separators.Length; j++)
                    {
                        int currentIndex = unit.IndexOf(separators[j], start);
                        if (currentIndex >= 0)
                        {
                            result[i] = unit.Substring(start, currentIndex - start + 1);
                            ++i;
                            start = currentIndex + 1;
                        }
                        else if ((j == separators.Length - 1) || (unit.IndexOf(separators[j + 1], start) >= 0))
                        {
                            result[i] = unit.Substring(start);
                            ++i;
                            start = unit.Length;
                        }
                    }
                    // Whatever follows the last separator found becomes the final part.
                    if (start < unit.Length)
                    {
                        result[i] = unit.Substring(start);
                    }
                    return result;
                }
            }
            string[] returnString = new string[1];
            returnString[0] = unit;
            return returnString;
        }

        /// <summary>
        /// Every stored string must pass through CheckForAlternatives so MatchUnit knows whether
        /// the substitution search can apply.
        /// </summary>
        public void Add(string language, string unit)
        {
            _units.Add(language, unit);
            CheckForAlternatives(unit);
        }

        public override string ToString()
        {
            return GetUnitString(CultureInfo.CurrentCulture);
        }

        public virtual Unit Clone()
        {
            return new Unit(this);
        }

        /// <summary>
        /// The entry count is written only for the legacy format. Each language/string pair becomes
        /// its own entity carrying key and value fields and is linked to this unit through a
        /// StringKeyValuePair field; the attributes are written as a separate object linked through
        /// the Attributes field. FastReadContent reads the legacy order: count, key and value per
        /// entry, then attributes.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            LanguageToStringDictionary dictionary = _units;
            writer.WriteLegacyFormatOnly(dictionary.Count);
            foreach (DictionaryEntry keyValuePair in dictionary)
            {
                EntityId keyValuePairId = writer.GetNextEntityId();
                writer.WriteField(keyValuePairId, DataFormatFields.StringKey, (string)keyValuePair.Key, (TargetFormatFlags)3);
                writer.WriteField(keyValuePairId, DataFormatFields.StringValue, (string)keyValuePair.Value, (TargetFormatFlags)3);
                writer.WriteField<Field<Int64>>(entityId, DataFormatFields.StringKeyValuePair, (EntityId?)keyValuePairId);
            }
            EntityId? attributesId = ((IWritable)_attributes).Write(writer, context, null, null);
            writer.WriteField<Field<Int64>>(entityId, DataFormatFields.Attributes, attributesId);
        }

        /// <summary>
        /// Replaces both the dictionary and the attributes, so nothing from the earlier state
        /// survives, and recomputes _hasAlternatives from each value read. A failed attributes read
        /// makes the result false but keeps the strings already loaded.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = true;

            int dictionarySize = reader.ReadInt32();
            _units = new LanguageToStringDictionary();
            _hasAlternatives = false;
            for (int dictionaryIdx = 0; dictionaryIdx < dictionarySize; dictionaryIdx++)
            {
                string key = reader.ReadString();
                string value = reader.ReadString();
                _units.Add(key, value);
                CheckForAlternatives(value);
            }

            IVariablePreferences attributes = _attributes = new VariablePreferences();
            if (!((ILegacyFormatReadable)attributes).Read(reader, log, o))
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// The helper is built with this type id and version; content is read only when PreRead
        /// reports success, and PostRead then runs whatever FastReadContent returned.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId,
                ObjectVersion, reader, log, this);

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

        /// <summary>
        /// WriteObject frames the entity with this type id and version and calls back into
        /// FastWriteContent for the fields.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return DataFormatFunctions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, ObjectVersion, FastWriteContent);
        }

        /// <summary>
        /// Tries each stored language string in turn and stops at the first that matches. A direct
        /// or spelling-alternative match fills matchSettings with the display multipliers' defaults
        /// for as many slots as matchSettings reports. Otherwise, when multipliers exist, the
        /// string is split with this unit's separators and MatchMultipliers tries multiplier
        /// combinations, returning its settings on success. False means no string matched either
        /// way.
        /// </summary>
        internal bool Match(string unitToFind, List<CalroVex.CommonComponents.Variables.Converters.ConverterData> converters,
            VariableAttributeObjectList<UnitSeparators> separatorsList, UnitMultipliers multipliers, out ValueSettings matchSettings)
        {
            matchSettings = new ValueSettings(-1);

            foreach (string unit in _units.Values)
            {
                if (MatchUnit(unitToFind, unit))
                {
                    UnitMultiplier displayMultipliers = UnitType.GetMultipliers(_attributes, converters, multipliers);

                    if (displayMultipliers != null)
                    {
                        MultiplierType[] defaultMultipliers = displayMultipliers.GetDefaultMultipliers(matchSettings.MultiplierCount);
                        for (int idx = 0; idx < matchSettings.MultiplierCount; idx++)
                        {
                            matchSettings.SetMultiplier(idx, defaultMultipliers[idx]);
                        }
                    }

                    return true;
                }
                else if ((multipliers != null) && (multipliers.Count > 0))
                {
                    string separators = UnitType.GetSeparators(_attributes, converters, separatorsList);
                    UnitMultiplier displayMultipliers = UnitType.GetMultipliers(_attributes, converters, multipliers);
                    if ((displayMultipliers != null) && MatchMultipliers(unit, unitToFind, separators, displayMultipliers, out matchSettings))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a unit string by putting each part's multiplier string in front of it. Parts
        /// beyond the multipliers array or with MultiplierType.None are copied unchanged, and null
        /// or empty parts are dropped. A part starting with "(" gets the multiplier after the
        /// parenthesis: "(m" with multiplier string X becomes "(Xm", while a lone "(" stays as it
        /// is.
        /// </summary>
        internal string ApplyMultiplierToUnits(string[] unitParts, MultiplierType[] multipliers, bool useSymbols)
        {
            string unit = string.Empty;
            for (int i = 0; i < unitParts.Length; i++)
            {
                string currentString = unitParts[i];

                //just catch some null instances, which may not really be a proper catch
                if (!string.IsNullOrEmpty(currentString))
                {
                    if ((i >= multipliers.Length) || (multipliers[i] == MultiplierType.None))
                    {
                        unit += currentString;
                    }
                    else
                    {
                        if (currentString[0] == '(')
                        {
                            if (currentString.Length > 1)
                            {
                                unit += currentString.Substring(0, 1) + MultiplierSupport.GetUnitsMultiplierString(multipliers[i], useSymbols)
                                    + currentString.Substring(1, (currentString.Length - 1));
                            }
                            else
                            {
                                unit += currentString;
                            }
                        }
                        else
                        {
                            unit += MultiplierSupport.GetUnitsMultiplierString(multipliers[i], useSymbols) + currentString;
                        }
                    }
                }
            }

            return unit;
        }

        /// <summary>
        /// Lists the spellings shown for this unit. A unit carrying AlternativeKey contributes only
        /// when Alternatives is requested and uses the no-fallback lookup, so a culture without a
        /// string yields nothing; other units use FindActiveString. With a multiplier definition
        /// every combination is added through AddMultipliers, and with AvailableUnitsTypes.All the
        /// table spellings of an alternative unit are added as well.
        /// </summary>
        internal ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(CultureInfo cultureInfo, int preferenceIndex,
            string separators, UnitMultiplier unitMultiplier, AvailableUnitsTypes whichUnits)
        {
            List<AlternativeUnit> availableUnits = new List<AlternativeUnit>();
            string currentUnit = null;
            AlternativeUnit alternativeUnit = null;

            if (_attributes.Contains(AlternativeKey))
            {
                if ((whichUnits & AvailableUnitsTypes.Alternatives) != 0)
                {
                    currentUnit = _units.FindActiveStringNoFallback(cultureInfo);
                    if (currentUnit != null)
                    {
                        alternativeUnit = new AlternativeUnit(preferenceIndex, currentUnit);
                        availableUnits.Add(alternativeUnit);
                    }
                }
            }
            else
            {
                currentUnit = _units.FindActiveString(cultureInfo);
            }
            // Nothing is listed when no string was found for the culture.
            if (currentUnit != null)
            {
                //the alternatives later on are added for the unit type with no multipliers,
                //that's pretty ambiguous, so we'll do like it's displayed in the options menu

                if (whichUnits == AvailableUnitsTypes.All)
                {
                    //some alternatives are not as easily translatable as the generic ones, that's why this wrapper outside of the translation logic
                    if (alternativeUnit != null)
                    {
                        GetAlternativeUnits(currentUnit, alternativeUnit, 0, availableUnits);
                    }
                }

                //the generic alternatives are added here
                if (unitMultiplier != null)
                {
                    AddMultipliers(currentUnit, preferenceIndex, separators, unitMultiplier, availableUnits, whichUnits);
                }
                else if (alternativeUnit == null)
                {
                    // With no multipliers the plain unit is listed once. An alternative unit was
                    // already added above.
                    alternativeUnit = new AlternativeUnit(preferenceIndex, currentUnit);
                    availableUnits.Add(alternativeUnit);
                }
            }
            return new ReadOnlyCollection<AlternativeUnit>(availableUnits);
        }

        /// <summary>
        /// The first compare is culture-aware and case-sensitive; only the substituted spellings
        /// tried in CheckMatchAlternatives are compared ignoring case.
        /// </summary>
        private bool MatchUnit(string unitToFind, string unit)
        {
            if (String.Compare(unit, unitToFind, false, System.Globalization.CultureInfo.CurrentCulture) == 0)
            {
                return true;
            }
            if (_hasAlternatives)
            {
                if (CheckMatchAlternatives(unitToFind, unit, 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits the stored string and sets MultiplierCount to the definition's count before the
        /// recursive search, which records one multiplier per part that has a definition.
        /// </summary>
        private bool MatchMultipliers(string unit, string unitToFind, string separators,
            UnitMultiplier unitMultiplier, out ValueSettings matchSettings)
        {
            matchSettings = new ValueSettings(-1);
            string[] unitParts = SplitUnit(unit, separators);

            matchSettings.MultiplierCount = unitMultiplier.Count;
            return MatchMultipliers(0, string.Empty, unitParts, unitToFind, unitMultiplier, ref matchSettings);
        }

        /// <summary>
        /// Depth-first search over the parts: at an index with a definition it tries every
        /// available multiplier, first with its symbolic string, then its non-symbolic string, then
        /// each alternative string, appending the part and recursing to the next index; an index
        /// without a definition just appends its part. Once the index reaches the definition count
        /// or the part count, the rest is appended and compared through MatchUnit. SetMultiplier
        /// runs only while a successful path unwinds. Example: parts "m/" and "s", a definition
        /// only at index 0 and multiplier string X give "Xm/" and then "Xm/s".
        /// </summary>
        private bool MatchMultipliers(int startIndex, string partUnit, string[] unitParts, string unitToFind,
            UnitMultiplier multiplier, ref ValueSettings matchSettings)
        {
            if ((startIndex < multiplier.Count) && (startIndex < unitParts.Length))
            {
                if (multiplier[startIndex] != null)
                    for (int multiplierIndex = 0; multiplierIndex < multiplier[startIndex].NumberOfAvailableMultipliers; multiplierIndex++)
                    {
                        MultiplierType multiplierType = multiplier[startIndex].GetAvailableMultiplier(multiplierIndex);
                        string multiplierString = MultiplierSupport.GetMultiplierString((int)multiplierType);

                        string testUnit = partUnit + multiplierString + unitParts[startIndex];
                        if (MatchMultipliers(startIndex + 1, testUnit, unitParts, unitToFind, multiplier, ref matchSettings))
                        {
                            matchSettings.SetMultiplier(startIndex, multiplierType);
                            return true; // Found match
                        }
                        else
                        {
                            string multiplierString2 = MultiplierSupport.GetNonSymbolicMultiplierString((int)multiplierType);
                            if (MatchMultiplier(startIndex, partUnit, unitParts, unitToFind,
                                multiplier, ref matchSettings, multiplierType, multiplierString,
                                ref testUnit, multiplierString2))
                            {
                                return true; // Found match
                            }
                            else
                            {
                                string[] alternativeStrings = MultiplierSupport.GetAlternativeMultiplierStrings((int)multiplierType);
                                foreach (string multiplierString3 in alternativeStrings)
                                {
                                    if (MatchMultiplier(startIndex, partUnit, unitParts, unitToFind,
                                        multiplier, ref matchSettings, multiplierType, multiplierString,
                                        ref testUnit, multiplierString3))
                                    {
                                        return true; // Found match
                                    }
                                }
                            }
                        }
                    }
                else if (unitParts[startIndex] != null)
                {
                    return MatchMultipliers(startIndex + 1, partUnit + unitParts[startIndex], unitParts, unitToFind, multiplier, ref matchSettings);
                }
                else
                {
                    return MatchMultipliers(startIndex + 1, partUnit, unitParts, unitToFind, multiplier, ref matchSettings);
                }
            }
            else
            {
                // Parts past the last multiplier slot are joined unchanged; a null part adds
                // nothing to the concatenation.
                for (int partIndex = startIndex; partIndex < unitParts.Length; partIndex++)
                {
                    partUnit = partUnit + unitParts[partIndex];
                }
                return MatchUnit(unitToFind, partUnit);
            }
            return false;
        }

        /// <summary>
        /// Tries one further spelling of a multiplier for the current part, only when it differs
        /// from ignoreString, the symbolic string already tried; testUnit is overwritten with the
        /// candidate through ref.
        /// </summary>
        private bool MatchMultiplier(int startIndex, string partUnit, string[] unitParts, string unitToFind,
            UnitMultiplier multiplier, ref ValueSettings matchSettings, MultiplierType multiplierType,
            string ignoreString, ref string testUnit, string multiplierString2)
        {
            if (ignoreString != multiplierString2)
            {
                testUnit = partUnit + multiplierString2 + unitParts[startIndex];
                if (MatchMultipliers(startIndex + 1, testUnit, unitParts, unitToFind, multiplier, ref matchSettings))
                {
                    matchSettings.SetMultiplier(startIndex, multiplierType);
                    return true; // Found match
                }
            }
            return false;
        }

        /// <summary>
        /// Adds every spelling reachable by applying later table entries to startUnit, each
        /// replacement covering all occurrences, and keeps the definition's preference and
        /// multiplier types on each. For "m²" it adds "msq" and "m^2" and skips "{\super 2}". Each
        /// new spelling recurses from the next entry, so "N.m²" also yields "N-msq" and "N-m^2",
        /// and the outer loop later adds "N-m²".
        /// </summary>
        private void GetAlternativeUnits(string startUnit, AlternativeUnit unitDefinition,
            int startIndex, List<AlternativeUnit> alternatives)
        {
            for (int strIdx = startIndex; strIdx < _stringsWithAlternatives.Length; strIdx++)
            {
                AlternativeStrings altStr = _stringsWithAlternatives[strIdx];
                if (startUnit.Contains(altStr.StringToReplace))
                {
                    for (int altIdx = 0; altIdx < altStr.Count; altIdx++)
                    {
                        if (!altStr[altIdx].Contains("{\\"))
                        {
                            string alternativeUnitString = startUnit.Replace(altStr.StringToReplace, altStr[altIdx]);
                            AlternativeUnit alternativeUnit = new AlternativeUnit(unitDefinition.Preference, alternativeUnitString, unitDefinition.MultiplierTypes);
                            alternatives.Add(alternativeUnit);
                            GetAlternativeUnits(alternativeUnitString, unitDefinition, (strIdx + 1), alternatives);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches combinations of table substitutions, in table order, for a spelling equal to
        /// unitToFind ignoring case. For each entry present it tries later entries on the unchanged
        /// string, then the alternative alone, then later entries on top of that alternative.
        /// Example: stored "m²" against "m^2": "sq" gives "msq", which fails, then "^2" gives
        /// "m^2", which matches.
        /// </summary>
        private bool CheckMatchAlternatives(string unitToFind, string startUnit, int startIndex)
        {
            for (int strIdx = startIndex; strIdx < _stringsWithAlternatives.Length; strIdx++)
            {
                AlternativeStrings altStr = _stringsWithAlternatives[strIdx];
                if (startUnit.Contains(altStr.StringToReplace))
                {
                    for (int altIdx = 0; altIdx < altStr.Count; altIdx++)
                    {
                        if (CheckMatchAlternatives(unitToFind, startUnit, (strIdx + 1)))
                        {
                            return true;
                        }
                        string alternativeUnitString = startUnit.Replace(altStr.StringToReplace, altStr[altIdx]);
                        if (String.Compare(alternativeUnitString, unitToFind, true, CultureInfo.CurrentCulture) == 0)
                        {
                            return true;
                        }
                        if (CheckMatchAlternatives(unitToFind, alternativeUnitString, strIdx + 1))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The walk starts only for a non-empty string, and one multiplier array is shared by the
        /// whole walk and passed to every entry it creates.
        /// </summary>
        private void AddMultipliers(string unit, int converterTypeKey, string separators, UnitMultiplier unitMultiplier, List<AlternativeUnit> collection, AvailableUnitsTypes whichUnits)
        {
            if ((unitMultiplier != null) && (unit.Length > 0))
            {
                string[] unitParts = SplitUnit(unit, separators);
                // One slot per part, plus one for the final call after the last part.
                MultiplierType[] multiplierType = new MultiplierType[Math.Max(5, unitParts.Length + 1)];//magical size HACK

                AddMultipliers(0, string.Empty, unitParts, converterTypeKey, unitMultiplier, collection, multiplierType, whichUnits);
            }
        }

        /// <summary>
        /// Mirrors MatchMultipliers but collects instead of comparing. With
        /// AvailableUnitsTypes.Default only each part's DefaultMultiplier is used; otherwise every
        /// available multiplier is expanded, and a differing non-symbolic string adds a second
        /// branch with the same recorded multiplier. At the end the remaining parts are joined, an
        /// entry with the multipliers used so far is added, and with All its table spellings
        /// follow.
        /// </summary>
        private void AddMultipliers(int startIndex, string partUnit, string[] unitParts,
            int preferenceIndex, UnitMultiplier multiplier,
            List<AlternativeUnit> collection, MultiplierType[] usedMultipliers, AvailableUnitsTypes whichUnits)
        {
            // Clears this depth's slot so a part without a definition, or the final depth, records
            // None rather than a value left by an earlier branch.
            usedMultipliers[startIndex] = MultiplierType.None;
            if ((startIndex < multiplier.Count) && (startIndex < unitParts.Length))
            {
                if (multiplier[startIndex] != null)
                {
                    //I only want the default multipliers
                    if (whichUnits == AvailableUnitsTypes.Default)
                    {
                        MultiplierType multiplierType = multiplier[startIndex].DefaultMultiplier;
                        string multiplierString = MultiplierSupport.GetMultiplierString((int)multiplierType);
                        string testUnit = partUnit + multiplierString + unitParts[startIndex];
                        usedMultipliers[startIndex] = multiplierType;
                        AddMultipliers(startIndex + 1, testUnit, unitParts, preferenceIndex, multiplier, collection, usedMultipliers, whichUnits);
                    }
                    else
                    {
                        for (int multiplierIndex = 0; multiplierIndex < multiplier[startIndex].NumberOfAvailableMultipliers; multiplierIndex++)
                        {
                            MultiplierType multiplierType = multiplier[startIndex].GetAvailableMultiplier(multiplierIndex);
                            string multiplierString = MultiplierSupport.GetMultiplierString((int)multiplierType);

                            string testUnit = partUnit + multiplierString + unitParts[startIndex];
                            usedMultipliers[startIndex] = multiplierType;
                            AddMultipliers(startIndex + 1, testUnit, unitParts, preferenceIndex, multiplier, collection, usedMultipliers, whichUnits);
                            //this is actually for ascii with (), where 2 strings are present for multipliers
                            string multiplierString2 = MultiplierSupport.GetNonSymbolicMultiplierString((int)multiplierType);
                            // The non-symbolic spelling is listed as its own entry.
                            if (multiplierString != multiplierString2)
                            {
                                AddMultipliers(startIndex + 1, partUnit + multiplierString2 + unitParts[startIndex], unitParts, preferenceIndex, multiplier, collection, usedMultipliers, whichUnits);
                            }
                        }
                    }
                }
                else
                {
                    if (unitParts[startIndex] != null)
                    {
                        AddMultipliers(startIndex + 1, partUnit + unitParts[startIndex], unitParts, preferenceIndex, multiplier, collection, usedMultipliers, whichUnits);
                    }
                    else
                    {
                        AddMultipliers(startIndex + 1, partUnit, unitParts, preferenceIndex, multiplier, collection, usedMultipliers, whichUnits);
                    }
                }
            }
            else
            {
                for (int partIndex = startIndex; partIndex < unitParts.Length; partIndex++)
                {
                    partUnit = partUnit + unitParts[partIndex];
                }
                AlternativeUnit alternativeUnit = new AlternativeUnit(preferenceIndex, partUnit, usedMultipliers);
                collection.Add(alternativeUnit);
                if (whichUnits == AvailableUnitsTypes.All)
                {
                    GetAlternativeUnits(partUnit, alternativeUnit, 0, collection);
                }
            }
        }

        /// <summary>
        /// Only ever sets the flag; a string without table entries leaves an earlier true in place.
        /// </summary>
        private void CheckForAlternatives(string unit)
        {
            foreach (AlternativeStrings altStr in _stringsWithAlternatives)
            {
                if (unit.Contains(altStr.StringToReplace))
                {
                    _hasAlternatives = true;
                }
            }
        }

        /// <summary>
        /// Replaces this language's string and updates the alternatives flag.
        /// </summary>
        internal void UpdateText(UnitLocalized unitLocalized, string language)
        {
            _units[language] = unitLocalized.Units;
            CheckForAlternatives(unitLocalized.Units);
        }

        /// <summary>
        /// Read-only pair of a text and its replacement spellings; Count and the indexer read the
        /// alternatives array directly.
        /// </summary>
        private struct AlternativeStrings
        {
            private readonly string _stringToReplace;
            private readonly string[] _alternatives;

            public AlternativeStrings(string stringToReplace, string[] alternatives)
            {
                _stringToReplace = stringToReplace;
                _alternatives = alternatives;
            }

            public string StringToReplace => _stringToReplace;

            public int Count => _alternatives.Length;

            public string this[int index]
            {
                get { return _alternatives[index]; }
            }
        }
    }
}
