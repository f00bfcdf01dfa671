/*
 * Keeps one string per language key on top of LanguageDictionary, and OnValidate rejects null or
 * non-string values so the indexer, Add and Clone only ever see strings. Lookups by culture go
 * through the base FindEntry. FindActiveString turns a missing entry into an empty string, and
 * FindActiveStringNoFallback turns it into null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CalroVex.CommonComponents.Variables
{
    public class LanguageToStringDictionary : LanguageDictionary
    {
        public string this[string key]
        {
            get
            {
                // The cast cannot fail for stored entries because OnValidate admits only strings.
                return (string)Dictionary[key];
            }
            set
            {
                Dictionary[key] = value;
            }
        }
        public void CopyTo(string[] array, int index)
        {
            base.CopyTo(array, index);
        }
        public void Add(string key, string value)
        {
            Dictionary.Add(key, value);
        }
        protected override void OnInsert(Object key, Object value)
        {
        }
        protected override void OnRemove(Object key, Object value)
        {
        }
        protected override void OnSet(Object key, Object oldValue, Object newValue)
        {
        }
        protected override void OnValidate(Object key, Object value)
        {
            base.OnValidate(key, value);
            // After the base check, a null value and any value whose runtime type is not exactly
            // string are each rejected with an ArgumentException.
            if (value == null)
            {
                throw NewNullValueException();
            }
            if (value.GetType() != System.Type.GetType("System.String"))
            {
                throw NewInvalidValueTypeException();
            }
        }
        public string FindActiveString()
        {
            return FindActiveString(CultureInfo.CurrentUICulture);
        }
        public string FindActiveString(CultureInfo cultureInfo)
        {
            object result = FindEntry(cultureInfo, false);
            // A missing entry yields String.Empty here, whereas FindActiveStringNoFallback returns
            // null for the same case.
            return (result != null) ? (string)result : String.Empty;
        }
        public string FindActiveStringNoFallback(CultureInfo cultureInfo)
        {
            object result = FindEntry(cultureInfo, true);
            return (result != null) ? (string)result : null;
        }
        protected ArgumentException NewInvalidValueTypeException()
        {
            return new ArgumentException(String.Format(VariablesResources.VariableFailure,"value must be a string object."), "key");
        }
        protected ArgumentException NewNullValueException()
        {
            return new ArgumentException(String.Format(VariablesResources.VariableFailure, "value must not be null."), "key");
        }
        public virtual LanguageToStringDictionary Clone()
        {
            // Builds a new dictionary with the same key and string pairs; strings are immutable,
            // so sharing them gives an independent copy.
            LanguageToStringDictionary newDict = new LanguageToStringDictionary();
            foreach (string culture in Keys)
            {
                newDict.Add(culture, this[culture]);
            }
            return newDict;
        }
    }
}
