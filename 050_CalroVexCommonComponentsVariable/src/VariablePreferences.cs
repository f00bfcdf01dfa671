using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using IWritable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable;
using ILegacyFormatReadable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable;
using IWriter = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using IField = Immutable2.IField;
using TargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Holds a collection of key and value pairs for variables. Internally it is implemented as a dictionary used
    /// as key,value pairs.
    /// </summary>
    /// <remarks>This class does not use XML deserialization because it does not have the machinery to do that.
    /// It has to use the XmlSchemaProvider interface to explicitly create an XmlSchema. Doing that is more
    /// complex than just implementing the IXmlSerializable interface manually.
    /// </remarks>
    public class VariablePreferences : IVariablePreferences, IWritable, ILegacyFormatReadable, IVersionable
    {
        #region fields
        /// <summary>
        /// Maps key indexes from GetKey to lower-cased values; each key appears at most once.
        /// </summary>
        private readonly Dictionary<int, string> _dictionary = new Dictionary<int, string>();
        /// <summary>
        /// Shared by every instance: a key index means the same name in all sets, and the list only
        /// grows, so an index stays valid for the life of the process.
        /// </summary>
        private static readonly List<string> DefinedKeyNames = new List<string>();

		const int SerializationVersion = 1;        
		#endregion

        #region construction
        /// <summary>
        /// Initializes a new instance of VariablePreferences.
        /// </summary>
        public VariablePreferences()
        {
        }

        /// <summary>
        /// Initializes a new instance of VariablePreferences with one key and value.
        /// </summary>
        /// <param name="attributeName">Key.</param>
        /// <param name="attributeValue">Value.</param>
        public VariablePreferences([Localizable(false)]string attributeName, string attributeValue)
        {
            Add(attributeName, attributeValue);
        }

        /// <summary>
        /// Initializes a new instance of VariablePreferences with one int key and value.
        /// </summary>
        /// <param name="attributeKey">Key.</param>
        /// <param name="attributeValue">Value.</param>
        public VariablePreferences(int attributeKey, string attributeValue)
        {
            Add(attributeKey, attributeValue);
        }

        /// <summary>
        /// Initializes a new instance of the VariablePreferences class using the XmlReader.
        /// </summary>
        /// <param name="navigator">XPathNavigator for reading key attributes.</param>
        public VariablePreferences(XPathNavigator navigator)
        {
            // Each attribute name becomes a key and its value is lower-cased by Add; a repeated
            // key would make Add throw.
            if (navigator.HasAttributes)
            {
                if (navigator.MoveToFirstAttribute())
                {
                    do
                    {
                        Add(navigator.Name, navigator.Value);
                    } while (navigator.MoveToNextAttribute());
                    // Moves back from the last attribute to its element, so the caller's navigator
                    // ends where it started.
                    navigator.MoveToParent();
                }
            }
        }
        
        /// <summary>
        /// Creates a new instance of this class with initial values provided by the attributes parameter.
        /// </summary>
        /// <param name="source">Copy all the key and values in this collection to the new instance.</param>
        public VariablePreferences(IVariablePreferences source)
        {
            // A null source gives an empty set and does not throw.
            if (source != null)
            {
                foreach (var key in source.Keys)
                {
                    Add(key, source[key]);
                }
            }
        }
        #endregion

        #region IVariablePreferences members
        /// <summary>
        /// Creates a copy of this VariablePreferences object.
        /// </summary>
        /// <returns>A deep copy of the VariablePreferences.</returns>
        public virtual IVariablePreferences Clone()
        {
            var clone = new VariablePreferences();
            
            // Values are already lower case, so the copy holds the same values, and each Add
            // raises PreferenceChanged on the clone, which has no handlers yet.
            foreach (var key in Keys)
            {
                clone.Add(key, this[key]);
            }

            return clone;
        }

        /// <summary>
		/// Event handler for preferences when changed.
		/// </summary>
        public event EventHandler<VariablePreferenceEventArgs> PreferenceChanged;

        /// <summary>
        /// Make bulk changes in preferences, recommended when making many Preference changes.
        /// </summary>
        public void Add(IVariablePreferences attributes)
        {
            // Keys already present here keep their current values; only missing keys are taken
            // from the argument.
            foreach (var attributeKey in attributes.Keys)
            {
                if (!Contains(attributeKey))
                {
                    Add(attributeKey, attributes[attributeKey]);
                }
            }
        }

        /// <summary>
        /// Add a key value Preference, looking up the integer key by its name.
        /// </summary>
        /// <param name="keyName">An English key name like "Polymerclassid".</param>
        /// <param name="value">The value to be used with keyName.</param>
        public void Add(string keyName, string value)
        {
            // An unknown name is added to the shared name list before the value is stored.
            Add(GetKey(keyName), value);
        }

        /// <summary>
        /// Add a key value Preference.
        /// </summary>
        /// <param name="key">The key to be used for the Preference.</param>
        /// <param name="value">The value to be used with key.</param>
        public void Add(int key, string value)
        {
			// Throws ArgumentException if the key is already present; the indexer replaces values
			// instead.
			_dictionary.Add(key, FixKey(value));
            // Handlers get the value as passed in, while the set stores the lower-cased copy.
            OnPreferenceChanged(new VariablePreferenceEventArgs(DefinedKeyNames[key], key, value));
        }

        /// <summary>
        /// Empty all the keys and values from this attribute.
        /// </summary>
        public void Clear()
        {
            // Raises no PreferenceChanged event, unlike Remove.
            _dictionary.Clear();
        }
        
		/// <summary>
        /// Determine whether two attribute collections have the exact same keys and values in any order.
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this one.</param>
        /// <returns>true the Preferences exactly matches, otherwise false.</returns>
        public bool ExactMatch(IVariablePreferences attributesToMatch)
        {
            if (attributesToMatch == null)
            {
                return false;
            }

            // Counts must agree first; after that, every key in the argument being here with an
            // equal value means both sets hold the same keys.
            if (Count != attributesToMatch.Count)
            {
                return false;
            }

            foreach (var otherAttributeKey in attributesToMatch.Keys)
            {
                if (Contains(otherAttributeKey))
                {
                    // String equality is ordinal, so the other set's values must already be lower
                    // case to match.
                    if (attributesToMatch[otherAttributeKey] != this[otherAttributeKey])
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Find an attribute key strings.
        /// </summary>
        /// <param name="attributeName">The VariablePreferenceId string to find in the VariablePreferences or IVariablePreferences object.</param>
        /// <returns>The value of attribute null if not found.</returns>
        public string Find([Localizable(false)]string attributeName)
        {
            string value;
            // An unknown name still gets a new index in the shared list, even though the lookup
            // then fails.
            return _dictionary.TryGetValue(GetKey(attributeName), out value) ? value : null;
        }

        /// <summary>
        /// Find an attribute key integers, much more efficient than find string.
        /// </summary>
        /// <param name="key">The VariablePreferenceId int to find in the VariablePreferences or IVariablePreferences object.</param>
        /// <returns>The value of attribute null if not found.</returns>
        public string Find(int key)
        {
            string value;
            return _dictionary.TryGetValue(key, out value) ? value : null;
        }

		/// <summary>
        /// Get the value of a preference use string access, more costly than the int key access...
        /// </summary>
        /// <param name="attributeName">The string key.</param>
        /// <returns>The value of the preference or empty string.</returns>
        public string GetValue(string attributeName)
        {
			return GetValue(GetKey(attributeName));
        }

        /// <summary>
        /// Get the value of an int key preference. 
        /// </summary>
        /// <param name="key">The integer key.</param>
        /// <returns>The value of the preference or empty string.</returns>
        public string GetValue(int key)
        {
            // A missing key gives an empty string, where Find gives null.
            return Contains(key) ? this[key] : string.Empty;
        }

        /// <summary>
        /// Gets all the VariablePreferenceIds used by this instance of IVariablePreferences.
        /// </summary>
        public ICollection<int> Keys 
        {
            get
            {
                // A live view of the dictionary: adding or removing while enumerating it throws.
                return _dictionary.Keys;
            }
        }

        /// <summary>
        /// Gets all the VariablePreferenceNames used by this instance of IVariablePreferences.
        /// </summary>
        public ICollection<string> KeyNames 
        { 
            get
            {
                var keys = new List<string>();
                foreach (var key in _dictionary.Keys)
                {
                    keys.Add(DefinedKeyNames[key]);
                }
                return keys;
            }
        }

        /// <summary>
        /// Determine if the attribute key names are in this collection.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>true if found, otherwise false.</returns>
        public bool Contains([Localizable(false)]string key)
        {
            return _dictionary.ContainsKey(GetKey(key));
        }

        /// <summary>
        /// Determine if the attribute key integers are in this collection.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>true if found, otherwise false.</returns>
        public bool Contains(int key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Determine if this matches the preferences sent in .
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare.</param>
        /// <param name="ignoreIfKeySet">If this is set and this collection has this preference set, return false.</param>
        /// <returns>true if all the attributes match, otherwise false.</returns>
        public bool Match(IVariablePreferences attributesToMatch, string ignoreIfKeySet)
        {
            // A null name is passed on as -1, which turns the check off.
            return ignoreIfKeySet != null ? Match(attributesToMatch, GetKey(ignoreIfKeySet)) : Match(attributesToMatch, -1);
        }

        /// <summary>
        /// Determine if this matches the preferences sent in .
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
        /// <param name="ignoreIfKeySet">If this is set and this collection has this key set, return false.</param>
        /// <returns>true if all the attributes match, otherwise false.</returns>
        public bool Match(IVariablePreferences attributesToMatch, int ignoreIfKeySet)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            // A negative key never matches an index, so it turns the check off.
            if (ignoreIfKeySet >= 0)
            {
                if (Contains(ignoreIfKeySet))
                {
                    return false;
                }
            }

            // Keys found in only one of the two sets are ignored, so two sets with no keys in
            // common match.
            foreach (var key in Keys)
            {
                if (attributesToMatch.Contains(key))
                {
                    if (this[key] != attributesToMatch[key])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

		/// <summary>
		/// Determine if this matches the preferences sent in .
		/// </summary>
		/// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
		/// <returns>true if all the attributes match, otherwise false.</returns>
		public bool Match(IVariablePreferences attributesToMatch)
        {
            return Match(attributesToMatch, (string)null);
        }

        /// <summary>
        /// Determine if all the keys or just the values match.
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
        /// <param name="matchType">Whether to match the key alone or check the value as well.</param>
        /// <returns>true if all the attributes match, otherwise false.</returns>
        public bool MatchAll(IVariablePreferences attributesToMatch, AttributeMatchType matchType)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            foreach (var key in Keys)
            {
                if (attributesToMatch.Contains(key))
                {
                    // With key-only matching a shared key is enough; any key here that is missing
                    // from the argument fails.
                    if ((matchType == AttributeMatchType.MatchValue) &&
                        (this[key] != attributesToMatch[key]))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determine if any matches the keys or just the values.
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
        /// <param name="matchType">Whether to match the key alone or check the value as well.</param>
        /// <returns>true if any of the attribute keys/values match, otherwise false.</returns>
        public bool MatchAny(IVariablePreferences attributesToMatch, AttributeMatchType matchType)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            // An empty argument or empty set always gives false.
            foreach (var key in attributesToMatch.Keys)
            {
                if (Contains(key))
                {
                    if (matchType == AttributeMatchType.MatchValue)
                    {
                        if (attributesToMatch[key] == this[key])
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Count all the keys that match in these attributes exactly and have the same values, none of the attributes in the arguments have to appear in this collection.
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
        /// <returns>Count of the number of attributes that match.</returns>
        public int MatchCount(IVariablePreferences attributesToMatch)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            var count = 0;

            // Only keys in both sets with equal values are counted; extra keys on either side add
            // nothing.
            foreach (var key in Keys)
            {
                if (attributesToMatch.Contains(key))
                {
                    if (this[key] == attributesToMatch[key])
                    {
                        count++;
                    }
                }
            }

            return count;
        }

		/// <summary>
		/// Collect the names of all the VariablePreferenceId's that are in attributesToMatch and in this VariablePreference collection with the same value.
		/// </summary>
		/// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
		/// <returns>Names of the attributes that match.</returns>
		public StringCollection MatchingAttributes(IVariablePreferences attributesToMatch)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            var collection = new StringCollection();
            
            // Different sizes give an empty result even when some pairs would match.
            if (Count != attributesToMatch.Count)
            {
                return collection;
            }
            foreach (var attributeKey in attributesToMatch.Keys)
            {
                if (Contains(attributeKey))
                {
                    if (attributesToMatch[attributeKey] == this[attributeKey])
                    {
                        collection.Add(DefinedKeyNames[attributeKey]);
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Returns a collection of all collection keys that are not in attributesToMatch.
        /// </summary>
        /// <param name="attributesToMatch">The IVariablePreferences to compare to this.</param>
        /// <returns>Collection of attiribute keys that are not in the attributesToMatch collection.</returns>
        public StringCollection MissingAttributes(IVariablePreferences attributesToMatch)
        {
            CheckParameter.ForNull(attributesToMatch, "attributesToMatch");

            var missingKeys = new StringCollection();

            foreach (var key in Keys)
            {
                // Keys only in the argument are not reported; this only lists keys of this set.
                if (!attributesToMatch.Contains(key))
                {
                    missingKeys.Add(DefinedKeyNames[key]);
                }
            }

            return missingKeys;
        }

        /// <summary>
        /// Remove an attribute key by its name.
        /// </summary>
        /// <param name="key">The key to be removed.</param>
        public void Remove([Localizable(false)]string key)
        {
			_dictionary.Remove(GetKey(key));
            // A bulk event is raised even when the key was not present, and even when nothing was
            // removed.
            OnPreferenceChanged(new VariablePreferenceEventArgs());
        }

        /// <summary>
        /// Remove an attribute key by its int key.
        /// </summary>
        /// <param name="key">The int key to be removed.</param>
        public void Remove(int key)
        {
			_dictionary.Remove(key);
            OnPreferenceChanged(new VariablePreferenceEventArgs());
        }
        #endregion

        #region XML support
        /// <summary>
        /// Saves this IVariablePreferences object to an XML file using the XmlWriter.
        /// </summary>
        /// <param name="writer">The writer to use to save to.</param>
        public void Save(XmlWriter writer)
        {
            foreach (var key in Keys)
            {
                // The key name is used as the attribute name, so it has to be a valid XML name;
                // values go out lower case.
                writer.WriteAttributeString(DefinedKeyNames[key], this[key]);
            }
        }

        /// <summary>
        /// Saves this IVariablePreferences object; nothing is written.
        /// </summary>
        public void Save()
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Get or set an attribute by its int key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>The assoctaied value for this key.</returns>
        public string this[int key]
        {
			get
			{
			    // Throws KeyNotFoundException for a missing key; use Find or GetValue to get null
			    // or an empty string.
			    var value = _dictionary[key];
                return value;
			}
			set
            {
                // Skip if there is no change to value
                var lowercaseValue = FixKey(value);
                // A missing key is added, and the event is raised only for a new key or a changed
                // value.
                if ((!_dictionary.ContainsKey(key)) || (lowercaseValue != _dictionary[key]))
                {
                    // For key lookup purposes: Make value lowercase
                    _dictionary[key] = FixKey(value);
                    
                    // Now, notify all users of this preference change
                    OnPreferenceChanged(new VariablePreferenceEventArgs(DefinedKeyNames[key], key, value));
                }
            }
        }

        /// <summary>
        /// Get or set an attribute by string key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>The assoctaied value for this key.</returns>
        public string this[string key]
        {
			get
			{
			    var value = _dictionary[GetKey(key)];
                return value;
            }

			set
			{
                // Null or empty values are refused here, though the int-key setter and Add do not
                // check.
                CheckParameter.ForNullOrEmpty(value);

                // Skip if there is no change to value
                var lowercaseValue = FixKey(value);
                var indexOfKey = GetKey(key);
                // Like the int-key setter, this one adds a missing key, and raises the event
                // only for a new key or a changed value.
                if ((!_dictionary.ContainsKey(indexOfKey)) || (lowercaseValue != _dictionary[indexOfKey]))
                {
                    // For key lookup purposes: Make value lowercase
                    _dictionary[indexOfKey] = lowercaseValue;

                    // Now, notify all users of this preference change
                    OnPreferenceChanged(new VariablePreferenceEventArgs(key, indexOfKey, value));
                }
            }
        }

        /// <summary>
        /// Gets the values for all the VariablePreferenceIds for this VariablePreferences object.
        /// </summary>
        public ICollection<string> Values 
        {
            get
            {
                return _dictionary.Values;
            }
        }

        /// <summary>
        /// Gets the number of attributes in this collection.
        /// </summary>
        public int Count 
        {
            get
            {
                return _dictionary.Count;
            }
        }

        /// <summary>
        /// Gets current values and choices for all VariablePreference's
        /// </summary>
        public List<VariablePreference> Preferences
        {
            get
            {
                // Throws KeyNotFoundException if this set lacks any listed preference name.
                var prefs = ConverterManager.Instance.ListPreferences();

                foreach (var preference in prefs)
                {
                    var variablePreferenceId = preference.PreferenceKeyName;
                    var currentValue = this[variablePreferenceId];
                    preference.SelectedIndex = preference.GetSelectedIndex(currentValue);
                }

                return prefs;
            }
        }
        #endregion

        #region Event handlers
        private void OnPreferenceChanged(VariablePreferenceEventArgs args)
        {
            // Copied into a local so a handler removed on another thread between the check and the
            // call does not cause a null call.
            var handler = PreferenceChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Change the key for consistency.
        /// </summary>
        /// <param name="key">The key to fix.</param>
        /// <returns>The lowercase version of the key.</returns>
        private static string FixKey(string key)
        {
            // Invariant culture gives the same lower case on every machine, so lookups and saved
            // values do not depend on the user's locale.
            return key.ToLower(CultureInfo.InvariantCulture);
        }
        #endregion
        #region IWritable members (FastSerialization)

        public short ObjectTypeId => 10244; // This is NOT the way to assign the TypeId !!!

        private bool FastReadContent(BinaryReader reader)
        {
			// Format: an Int32 count, then that many pairs of a key name string and a value
			// string.
			var legacyCount = reader.ReadInt32();

            // Anything already in the set is dropped, with no event for the removal.
            _dictionary.Clear();

            for (var n = 0; n < legacyCount; n++)
            {
                var keyName = reader.ReadString();
                var keyVal = reader.ReadString();

                // Names go through GetKey, so the index stored here may differ from the index in
                // the process that wrote the data.
                Add(keyName, keyVal);
            }
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The count is written only for the legacy format, which FastReadContent reads first.
            writer.WriteLegacyFormatOnly(Count);

            foreach (var pair in _dictionary)
            {
                EntityId entityId2 = writer.GetNextEntityId();
                // Key names are written, not indexes, because the shared name list is built at run
                // time and its order can differ between processes.
                writer.WriteField(entityId2, Fields.StringKey, DefinedKeyNames[pair.Key], TargetFormatFlags.LegacyWriteAndReadSupported);
                writer.WriteField(entityId2, Fields.StringValue, pair.Value, TargetFormatFlags.LegacyWriteAndReadSupported);
                // Each pair is its own entity, linked to the parent entity through the pair field.
                writer.WriteField(entityId, Fields.VariablePreferenceKeyValuePair, entityId2);
            }
                       
        }

        public byte Version => SerializationVersion; // This is NOT the way to assign the version !!!

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte verr;
            int _;
            // The returned version and the second out value are not used; content is read only
            // when PreRead returns true.
            var doSerialization = helper.PreRead(out verr, out _);
            if (doSerialization)
            {
                doSerialization = FastReadContent(reader);
                // Runs only after the content is read, and is skipped when PreRead refused.
                helper.PostRead();
            }
            return doSerialization;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(
                writer, 
                entityId, 
                ObjectTypeId, 
                Version,
                FastWriteContent, 
                context);
            return entityId;
        }
        #endregion
        #region static methods
        /// <summary>
        /// Retrieve the integer key from a string key. If the key is not found, add it to the dictionary.
        /// </summary>
        /// <param name="keyName">Strinh representation of thekey.</param>
        /// <returns>Corresponding Dictionary key integer.</returns>
        public static int GetKey([Localizable(false)]string keyName)
        {
            var lowerCaseKey = FixKey(keyName);
            var keyIndex = -1;
            
			// A linear search over every name known to the process, so string-key access costs
			// more as more names are defined.
			for (var i = 0; i < DefinedKeyNames.Count; i++)
            {
                if (DefinedKeyNames[i] == lowerCaseKey)
                {
                    keyIndex = i;
                    break;
                }
            }

            if (keyIndex < 0)
            {
				// The new name takes the next index; with three names known, a fourth gets index
				// 3.
				DefinedKeyNames.Add(lowerCaseKey);           
                return DefinedKeyNames.Count - 1;
            }

            return keyIndex;
        }

        /// <summary>
        /// Returns the string (key name) associated with an int (key).
        /// </summary>
        /// <param name="index">Int key.</param>
        /// <returns>String key name.</returns>
        public static string GetKeyName(int index)
        {
            // Out-of-range indexes give null instead of throwing.
            if (index >= 0 && index < DefinedKeyNames.Count)
            {
                return DefinedKeyNames[index];
            }
            return null;
        }
        #endregion

        #region object methods
        /// <summary>
        /// Gets the description string for the VariablePreferences.
        /// </summary>
        /// <returns>The VariablePreferences as a single string.</returns>
        [Localizable(false)]
        public override string ToString()
        {
            var retString = new StringBuilder();

            // Each key name is looked up again through GetKey, and every pair, the last included,
            // ends with ", ".
            foreach (var key in KeyNames)
            {
                retString.Append(key);
                retString.Append("=");
                retString.Append(this[key]);
                retString.Append(", ");
            }

            return retString.ToString();
        }
        #endregion

		public void RaisePreferenceChanged()
		{
			// Raises a bulk change with no data change, for callers that altered state that
			// handlers should reload.
			OnPreferenceChanged(new VariablePreferenceEventArgs());
		}
	}
}
