using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The text of a variable in one language: its names, the switch text shown for its discrete
    /// values, and the alternative names it may be typed as. VariableTextDictionary holds one per
    /// language.
    /// </summary>
    public class VariableText : IVariableText, IVeryFastSerializable, IVersionable
    {
        private const int SerializationVersion = 1;

        /// <summary>
        /// Spelled-out Greek letter names and the symbol each stands for.
        /// </summary>
        private static readonly Dictionary<string, string> s_greekSymbolByName =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "alpha", "\u03B1" }, { "beta", "\u03B2" }, { "gamma", "\u03B3" }, { "delta", "\u03B4" },
                { "epsilon", "\u03B5" }, { "zeta", "\u03B6" }, { "eta", "\u03B7" }, { "theta", "\u03B8" },
                { "iota", "\u03B9" }, { "kappa", "\u03BA" }, { "lambda", "\u03BB" }, { "mu", "\u03BC" },
                { "nu", "\u03BD" }, { "xi", "\u03BE" }, { "omicron", "\u03BF" }, { "pi", "\u03C0" },
                { "rho", "\u03C1" }, { "sigma", "\u03C3" }, { "tau", "\u03C4" }, { "upsilon", "\u03C5" },
                { "phi", "\u03C6" }, { "chi", "\u03C7" }, { "psi", "\u03C8" }, { "omega", "\u03C9" }
            };

        private string _name = string.Empty;
        private string _symbolicName = string.Empty;
        private string _sortName = string.Empty;
        private string _shortName = string.Empty;
        private readonly SortedDictionary<int, string> _switchTextByIndex = new SortedDictionary<int, string>();
        private readonly List<string> _alternativeNames = new List<string>();

        public VariableText()
        {
        }

        public VariableText(string name)
        {
            Name = name;
        }

        public VariableText(string name, string symbolicName)
        {
            Name = name;
            SymbolicName = symbolicName;
        }

        #region Properties

        /// <summary>
        /// The name; never null.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        /// <summary>
        /// The symbolic name; never null.
        /// </summary>
        public string SymbolicName
        {
            get { return _symbolicName; }
            set { _symbolicName = value ?? string.Empty; }
        }

        /// <summary>
        /// The name used for sorting when it differs from Name; empty when it does not.
        /// </summary>
        public string SortName
        {
            get { return _sortName; }
            set { _sortName = value ?? string.Empty; }
        }

        /// <summary>
        /// The name shown in graphs; never null.
        /// </summary>
        public string ShortName
        {
            get { return _shortName; }
            set { _shortName = value ?? string.Empty; }
        }

        public bool HasSwitchText
        {
            get { return _switchTextByIndex.Count > 0; }
        }

        /// <summary>
        /// The number of unique switch strings, which is not the number of discrete values: two
        /// indexes may share one string.
        /// </summary>
        public int SwitchTextCount
        {
            get { return new HashSet<string>(_switchTextByIndex.Values, StringComparer.Ordinal).Count; }
        }

        public bool HasAlternativeNames
        {
            get { return _alternativeNames.Count > 0; }
        }

        public int AlternativeNamesCount
        {
            get { return _alternativeNames.Count; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The sort name when there is one, else the name.
        /// </summary>
        public string GetCurrentNameForSorting()
        {
            return _sortName.Length > 0 ? _sortName : _name;
        }

        /// <summary>
        /// The switch text of the index, or null when the index has none.
        /// </summary>
        public string GetSwitchText(int index)
        {
            string text;
            return _switchTextByIndex.TryGetValue(index, out text) ? text : null;
        }

        public bool IsValidSwitchTextIndex(int index)
        {
            return _switchTextByIndex.ContainsKey(index);
        }

        public void SetSwitchText(int index, string switchText)
        {
            _switchTextByIndex[index] = switchText;
        }

        public string GetAlternativeName(int index)
        {
            return _alternativeNames[index];
        }

        /// <summary>
        /// How the name passed matches this text: Full when it equals the name, the symbolic name,
        /// the short name or an alternative name; StartsWith when one of them starts with it;
        /// Partial when one of them contains it.
        /// </summary>
        public MatchType Matches(string name, bool ignoreCase)
        {
            if (string.IsNullOrEmpty(name))
            {
                return MatchType.None;
            }

            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            MatchType best = MatchType.None;
            foreach (string candidate in GetMatchCandidates())
            {
                if (candidate.Length == 0)
                {
                    continue;
                }

                if (string.Equals(candidate, name, comparison))
                {
                    return MatchType.Full;
                }

                if (candidate.StartsWith(name, comparison))
                {
                    best = MatchType.StartsWith;
                }
                else if (best == MatchType.None && candidate.IndexOf(name, comparison) >= 0)
                {
                    best = MatchType.Partial;
                }
            }

            return best;
        }

        public VariableText Clone()
        {
            VariableText clone = new VariableText(_name, _symbolicName);
            clone._sortName = _sortName;
            clone._shortName = _shortName;
            foreach (KeyValuePair<int, string> switchText in _switchTextByIndex)
            {
                clone._switchTextByIndex.Add(switchText.Key, switchText.Value);
            }

            clone._alternativeNames.AddRange(_alternativeNames);
            return clone;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Reads the text from a Text element as VariableTextDictionary.Save writes it: the
        /// Name, SymbolicName, SortName and ShortName elements, the SwitchText entries of
        /// SwitchTextList by their index attribute, and the AlternativeName elements. A missing
        /// element leaves its text empty. The navigator ends on the Text element again.
        /// </summary>
        public void Load(XPathNavigator navigator)
        {
            if (!navigator.MoveToFirstChild())
            {
                return;
            }

            do
            {
                switch (navigator.Name)
                {
                    case "Name":
                        Name = navigator.Value;
                        break;
                    case "SymbolicName":
                        SymbolicName = navigator.Value;
                        break;
                    case "SortName":
                        SortName = navigator.Value;
                        break;
                    case "ShortName":
                        ShortName = navigator.Value;
                        break;
                    case "SwitchTextList":
                        LoadSwitchTextList(navigator);
                        break;
                    case "AlternativeName":
                        _alternativeNames.Add(navigator.Value);
                        break;
                }
            } while (navigator.MoveToNext());

            navigator.MoveToParent();
        }

        private void LoadSwitchTextList(XPathNavigator navigator)
        {
            if (!navigator.MoveToFirstChild())
            {
                return;
            }

            do
            {
                if (navigator.Name == "SwitchText")
                {
                    string index = navigator.GetAttribute("index", string.Empty);
                    SetSwitchText(index.Length > 0 ? int.Parse(index, CultureInfo.InvariantCulture) : 0, navigator.Value);
                }
            } while (navigator.MoveToNext());

            navigator.MoveToParent();
        }

        /// <summary>
        /// The Greek symbol for a name that is a spelled-out Greek letter (for example "eta"), or
        /// null when the name is not one.
        /// </summary>
        public static string ConvertToGreekSymbol(string name)
        {
            string symbol;
            if (name != null && s_greekSymbolByName.TryGetValue(name.Trim(), out symbol))
            {
                return char.IsUpper(name.Trim()[0]) ? symbol.ToUpper(CultureInfo.InvariantCulture) : symbol;
            }

            return null;
        }

        /// <summary>
        /// The name without the "(n)" number a loader attaches to tell repeated names apart (for
        /// example "G'(2)" gives "G'"), trimmed. The preferences do not change the result.
        /// </summary>
        public static string GetSanitizedStringOfNameWithoutNumberAttached(string name, IVariablePreferences preferences)
        {
            if (name == null)
            {
                return null;
            }

            string result = name.Trim();
            while (result.EndsWith(")", StringComparison.Ordinal))
            {
                int open = result.LastIndexOf('(');
                int number;
                if (open < 0 || !int.TryParse(result.Substring(open + 1, result.Length - open - 2), NumberStyles.None, CultureInfo.InvariantCulture, out number))
                {
                    break;
                }

                result = result.Substring(0, open).TrimEnd();
            }

            return result;
        }

        private IEnumerable<string> GetMatchCandidates()
        {
            yield return _name;
            yield return _symbolicName;
            yield return _shortName;
            foreach (string alternativeName in _alternativeNames)
            {
                yield return alternativeName;
            }
        }

        #endregion

        #region Fast serialization

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return (short)VariableObjectTypeIds.VariableText; }
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            writeHelper.PreWrite();

            writer.Write(_name);
            writer.Write(_symbolicName);
            writer.Write(_sortName);
            writer.Write(_shortName);
            writer.Write(_switchTextByIndex.Count);
            foreach (KeyValuePair<int, string> switchText in _switchTextByIndex)
            {
                writer.Write(switchText.Key);
                writer.Write(switchText.Value ?? string.Empty);
            }

            writer.Write(_alternativeNames.Count);
            foreach (string alternativeName in _alternativeNames)
            {
                writer.Write(alternativeName ?? string.Empty);
            }

            writeHelper.PostWrite();
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte serVersion;
            int serLength;
            if (!readHelper.PreRead(out serVersion, out serLength))
            {
                return false;
            }

            _name = reader.ReadString();
            _symbolicName = reader.ReadString();
            _sortName = reader.ReadString();
            _shortName = reader.ReadString();
            _switchTextByIndex.Clear();
            int switchTextCount = reader.ReadInt32();
            for (int i = 0; i < switchTextCount; i++)
            {
                int index = reader.ReadInt32();
                _switchTextByIndex[index] = reader.ReadString();
            }

            _alternativeNames.Clear();
            int alternativeNamesCount = reader.ReadInt32();
            for (int i = 0; i < alternativeNamesCount; i++)
            {
                _alternativeNames.Add(reader.ReadString());
            }

            readHelper.PostRead();
            return true;
        }

        #endregion
    }
}
