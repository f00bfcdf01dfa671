/*
 * Keeps three lists of curve style presets: user-defined entries and two eight-entry default sets,
 * one for rheology graphs and one for thermal graphs. The default sets are rebuilt from static
 * templates. Presets are looked up by a signed index: zero and up selects a user entry, and minus
 * one and down selects a default. They can also be looked up by content type, by name, or rebuilt
 * as factory settings. Every change that adds, removes, moves or replaces a list entry raises
 * CurveSettingsContentChanged, except ReplaceUserDefinedEntry. The three lists are saved and
 * loaded through the fast binary serializer; a failed load resets both default sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class CurveSettingsHandler : IVersionable, IVeryFastSerializable
    {
        /// <summary>
        /// User presets, kept with the most recently added or promoted entry at index 0. Names are
        /// unique within this list, compared case-insensitively under the current culture.
        /// </summary>
        private readonly List<CurveSettingsStore> _userDefinedSettings = new List<CurveSettingsStore>();
        /// <summary>
        /// Rheology defaults are stored in the order of the Add calls in
        /// AddRheologyDefaultSettings. GetSettings and ReplaceDefault use a content type's integer
        /// value directly as the position in this list, so that order must match the enum values.
        /// </summary>
        private readonly List<CurveSettingsStore> _rheologyDefaultSettings = new List<CurveSettingsStore>();
        /// <summary>
        /// Thermal defaults are reached by content type value minus ThermalContentTypeOffset. For
        /// example, a value of 10 selects position 2.
        /// </summary>
        private readonly List<CurveSettingsStore> _thermalDefaultSettings = new List<CurveSettingsStore>();

        /// <summary>
        /// FindEntryWithName scans this many entries of whichever default list it searches. The
        /// field is public, static and writable, so a change affects every handler.
        /// </summary>
        public static int DefaultSettingsCount = 8;
        /// <summary>
        /// The rheology templates below differ only in their first three arguments. Every entry
        /// passes IgnoreAutomaticSettings.None and Color | LineStyle as the last two, and several
        /// templates are equal in value while still kept as separate fields.
        /// </summary>
        private static readonly AutomaticCurveSettings RheologyMultipleFileMultipleStepMultipleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.ExtraSymbol, CurveStyleSettings.Color, CurveStyleSettings.Symbol,
                IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologyMultipleFileMultipleStepSingleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Color, 0, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologyMultipleFileSingleStepMultipleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Symbol, CurveStyleSettings.Color, 0, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologyMultipleFileSingleStepSingleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Symbol, CurveStyleSettings.Color, 0,
                                       IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologySingleFileMultipleStepMultipleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.Color, CurveStyleSettings.Symbol,
                                       IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologySingleFileMultipleStepSingleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings RheologySingleFileSingleStepSingleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        /// <summary>
        /// Factory templates for rheology, indexed by content type value in GetFactorySettings. The
        /// entry at position 6 is written inline. GetFactorySettings returns early for
        /// RheologySingleSingleMultiple before reaching this array, and builds a manual preset
        /// instead.
        /// </summary>
        private static readonly AutomaticCurveSettings[] RheologyDefaults =
            new[]
            {
                RheologyMultipleFileMultipleStepMultipleVariableColor,
                RheologyMultipleFileMultipleStepSingleVariableColor,
                RheologyMultipleFileSingleStepMultipleVariableColor,
                RheologyMultipleFileSingleStepSingleVariableColor,
                RheologySingleFileMultipleStepMultipleVariableColor,
                RheologySingleFileMultipleStepSingleVariableColor,
                new AutomaticCurveSettings(0, CurveStyleSettings.Color, 0, IgnoreAutomaticSettings.None,
                                           CurveStyleSettings.Color | CurveStyleSettings.LineStyle),
                RheologySingleFileSingleStepSingleVariableColor
            };

        /// <summary>
        /// A flag combination rather than an AutomaticCurveSettings. It becomes ManualUsingStyles
        /// in the one rheology default built through GetDefaultSettingsManual.
        /// </summary>
        private const CurveStyleSettings RheologySingleFileSingleStepMultipleVariableColor = CurveStyleSettings.Color | CurveStyleSettings.Symbol;

        /// <summary>
        /// Thermal templates follow the same pattern as the rheology ones. Only the first three
        /// arguments vary, and the last two entries are identical.
        /// </summary>
        private static readonly AutomaticCurveSettings ThermalMultipleFileMultipleStepMultipleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.LineStyle,
                                       CurveStyleSettings.ExtraSymbol, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalMultipleFileMultipleStepSingleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Color, 0, CurveStyleSettings.ExtraSymbol, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalMultipleFileSingleStepMultipleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.LineStyle, 0,
                                       IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalMultipleFileSingleStepSingleVariableColor =
            new AutomaticCurveSettings(CurveStyleSettings.Color, 0, 0, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalSingleFileMultipleStepMultipleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.LineStyle, CurveStyleSettings.Color, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalSingleFileMultipleStepSingleVariableColor =
            new AutomaticCurveSettings(0, 0, CurveStyleSettings.Color, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalSingleFileSingleStepMultipleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.Color, 0, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
        private static readonly AutomaticCurveSettings ThermalSingleFileSingleStepSingleVariableColor =
            new AutomaticCurveSettings(0, CurveStyleSettings.Color, 0, IgnoreAutomaticSettings.None,
                                       CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        /// <summary>
        /// Factory templates for thermal, indexed by content type value minus
        /// ThermalContentTypeOffset. It has eight entries, unlike the rheology array, which has no
        /// manual special case.
        /// </summary>
        private static readonly AutomaticCurveSettings[] ThermalDefaults =
            new[]
            {
                ThermalMultipleFileMultipleStepMultipleVariableColor,
                ThermalMultipleFileMultipleStepSingleVariableColor,
                ThermalMultipleFileSingleStepMultipleVariableColor,
                ThermalMultipleFileSingleStepSingleVariableColor,
                ThermalSingleFileMultipleStepMultipleVariableColor,
                ThermalSingleFileMultipleStepSingleVariableColor,
                ThermalSingleFileSingleStepMultipleVariableColor,
                ThermalSingleFileSingleStepSingleVariableColor
            };

        /// <summary>
        /// Version returns this value and passes it to the read and write helpers. FastReadContent
        /// reads both default lists only when the stored version is greater than 1.
        /// </summary>
        private const int SerializationVersion = 2;

        /// <summary>
        /// Thermal content type values are shifted down by this amount before they index a thermal
        /// list or array. A thermal value of 8 maps to position 0.
        /// </summary>
        private const int ThermalContentTypeOffset = 8;

        /// <summary>
        /// Both default lists are filled here. As a result, the fallback to position 0 in
        /// GetSettings and the scan in FindEntryWithName always find entries on a fresh handler.
        /// </summary>
        public CurveSettingsHandler()
        {
            InitializeDefaultSettings();
        }

        public int UserDefinedCount
        {
            get
            {
                return _userDefinedSettings.Count;
            }
        }

        public event EventHandler CurveSettingsContentChanged;

        /// <summary>
        /// The handler is copied into a local before the null test. This way, a subscriber removed
        /// between the test and the call cannot make the invocation hit null.
        /// </summary>
        private void OnCurveSettingsContentChanged()
        {
            var cs = CurveSettingsContentChanged;
            if(null != cs)
                cs(this, EventArgs.Empty);
        }

        /// <summary>
        /// Decodes the signed index that FindEntryWithName produces. An index of 0 or more selects
        /// a user entry, and -1, -2 and so on select default 0, 1 and so on of the requested
        /// family. Any index that falls outside its list falls back to default 0 of that family
        /// instead of throwing.
        /// </summary>
        public CurveSettingsStore GetSettings(Int32 index, Boolean isThermal)
        {
            if (index >= 0)
            {
                if (index < _userDefinedSettings.Count)
                    return _userDefinedSettings[index];
            }
            else
            {
                // For example, -3 becomes 2. With Int32.MinValue, the "not found" result of
                // FindEntryWithName, the negation wraps in the default unchecked context. The
                // subtraction then gives Int32.MaxValue, which is past every list, so the call
                // falls through to the default 0 fallback.
                Int32 defIndex = -index - 1;
                if (isThermal)
                {
                    if (defIndex < _thermalDefaultSettings.Count)
                        return _thermalDefaultSettings[defIndex];
                }
                else
                {
                    if (defIndex < _rheologyDefaultSettings.Count)
                        return _rheologyDefaultSettings[defIndex];
                }
            }

            return isThermal ? _thermalDefaultSettings[0] : _rheologyDefaultSettings[0];
        }

        /// <summary>
        /// Unlike GetSettings, this returns null for an out-of-range index instead of substituting
        /// a default.
        /// </summary>
        public CurveSettingsStore GetUserDefinedSettings(Int32 index)
        {
            if (index >= 0 && index < _userDefinedSettings.Count)
                return _userDefinedSettings[index];

            return null;
        }

        /// <summary>
        /// Returns the live default for a content type, including any replacement made through
        /// ReplaceDefault or read from a file. A value at or beyond the list length maps to
        /// position 0.
        /// </summary>
        public CurveSettingsStore GetSettings(GraphCurveContentType contentType, Boolean isThermal)
        {
            if (isThermal == false)
            {
                var ct = (Int32)contentType;
                return _rheologyDefaultSettings[ct < _rheologyDefaultSettings.Count ? ct : 0];
            }

            var ot = (Int32)contentType - ThermalContentTypeOffset;
            return _thermalDefaultSettings[ot < _thermalDefaultSettings.Count ? ot : 0];
        }

        /// <summary>
        /// Builds a fresh store from the static templates with an empty name and the standard
        /// color, symbol, extra-symbol and line-style schemes. It ignores any ReplaceDefault
        /// changes or loaded defaults, so callers get the original factory look for the content
        /// type.
        /// </summary>
        public CurveSettingsStore GetFactorySettings(GraphCurveContentType contentType, Boolean isThermal)
        {
            AutomaticCurveSettings settings;
            if (isThermal)
            {
                var ct = (Int32) contentType - ThermalContentTypeOffset;
                // Wraps the template in a new AutomaticCurveSettings, so the returned store does
                // not hold the shared static field.
                settings = new AutomaticCurveSettings(ThermalDefaults[ct < ThermalDefaults.Length ? ct : 0]);
            }
            else
            {
                var ct = (Int32)contentType;
                // This rheology type is the one default defined with manual styles, so its factory
                // version is built the same way, with AutoGenerateStyle false and Color | Symbol.
                if (contentType == GraphCurveContentType.RheologySingleSingleMultiple)
                    return GetDefaultSettingsManual(string.Empty, RheologySingleFileSingleStepMultipleVariableColor, contentType);

                settings = new AutomaticCurveSettings(RheologyDefaults[ct < RheologyDefaults.Length ? ct : 0]);
            }

            var result = new CurveSettingsStore(string.Empty, settings,
                                                new StyleScheme<System.Drawing.Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                                                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                                                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                                                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme), true) {CurveContentType = contentType};

            return result;
        }

        /// <summary>
        /// Copies the given settings into the default slot for the content type, but keeps the
        /// slot's existing Name and CurveContentType. IsDefault is forced to true. A content type
        /// whose position falls beyond the list changes nothing and raises no event.
        /// </summary>
        public void ReplaceDefault(Boolean isThermal, GraphCurveContentType curveContentType, CurveSettingsStore settings)
        {
            Boolean success = false;
            if (isThermal)
            {
                var ct = (Int32) curveContentType - ThermalContentTypeOffset;
                if (ct < _thermalDefaultSettings.Count)
                {
                    // Name and CurveContentType are read from the old entry inside the
                    // initializer, before the assignment replaces it, so the slot keeps its
                    // identity.
                    _thermalDefaultSettings[ct] = new CurveSettingsStore(settings)
                        {
                            Name = _thermalDefaultSettings[ct].Name,
                            CurveContentType = _thermalDefaultSettings[ct].CurveContentType,
                            IsDefault = true
                        };
                    success = true;
                }
            }
            else
            {
                var ct = (Int32) curveContentType;
                if (ct < _rheologyDefaultSettings.Count)
                {
                    _rheologyDefaultSettings[ct] = new CurveSettingsStore(settings)
                        {
                            Name = _rheologyDefaultSettings[ct].Name,
                            CurveContentType = _rheologyDefaultSettings[ct].CurveContentType,
                            IsDefault = true
                        };
                    success = true;
                }
            }

            if (success)
                OnCurveSettingsContentChanged();
        }

        /// <summary>
        /// Returns false without any change when an entry with the same name already exists,
        /// matched case-insensitively. Otherwise, it clears the entry's IsDefault flag, puts the
        /// entry first and raises the change event.
        /// </summary>
        public Boolean AddUserDefinedEntry(CurveSettingsStore settings)
        {
            Boolean result = false;
            if (FindUserDefinedEntryWithName(settings.Name) < 0)
            {
                settings.IsDefault = false;
                _userDefinedSettings.Insert(0, settings);
                OnCurveSettingsContentChanged();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Removal goes by name, not by reference, so any stored entry with a case-insensitively
        /// equal name is the one removed. An unknown name does nothing and raises no event.
        /// </summary>
        public void RemoveUserDefinedEntry(CurveSettingsStore settings)
        {
            var index = FindUserDefinedEntryWithName(settings.Name);
            if (index >= 0)
            {
                _userDefinedSettings.RemoveAt(index);
                OnCurveSettingsContentChanged();
            }
        }

        public void MoveUserDefinedEntryToTop(CurveSettingsStore settings)
        {
            var index = FindUserDefinedEntryWithName(settings.Name);
            // A result of 0 means the entry is already first, and -1 means it is unknown. Both
            // leave the list as it is and raise no event.
            if (index > 0)
            {
                var value = _userDefinedSettings[index];
                _userDefinedSettings.RemoveAt(index);
                _userDefinedSettings.Insert(0, value);
                OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Replaces the entry at the position without checking that its name stays unique, and
        /// raises no change event. Callers that need subscribers informed must raise the update
        /// some other way.
        /// </summary>
        public Boolean ReplaceUserDefinedEntry(Int32 index, CurveSettingsStore settings)
        {
            Boolean result = false;
            if (index >= 0 && index < _userDefinedSettings.Count)
            {
                 settings.IsDefault = false;
                _userDefinedSettings[index] = settings;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The old list is emptied first, so an empty newList leaves no user presets. Each item has
        /// IsDefault cleared before it is passed to the CurveSettingsStore copy constructor. The
        /// event fires once at the end rather than per item.
        /// </summary>
        public void ReplaceUserDefinedSettings(List<CurveSettingsStore> newList)
        {
            _userDefinedSettings.Clear();
            foreach (var item in newList)
            {
                item.IsDefault = false;
                _userDefinedSettings.Add(new CurveSettingsStore(item));
            }

            OnCurveSettingsContentChanged();
        }

        /// <summary>
        /// Does a linear, case-insensitive scan under the current culture and returns the first
        /// match, or -1 when no name matches.
        /// </summary>
        public Int32 FindUserDefinedEntryWithName(String name)
        {
            Int32 result = -1;
            for (int i = 0; i < _userDefinedSettings.Count; i++)
            {
                var entry = _userDefinedSettings[i];
                if (string.Compare(entry.Name, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Searches user entries first, so a user preset hides a default with the same name. A user
        /// match returns its index i, and a default match at position i returns -i - 1. For
        /// example, default position 0 gives -1, which GetSettings decodes back to position 0.
        /// </summary>
        public Int32 FindEntryWithName(String name, Boolean isThermal)
        {
            // Int32.MinValue signals "not found" because -1 is already the encoding for default
            // position 0.
            var result = Int32.MinValue;
            for (int i = 0; i < _userDefinedSettings.Count; i++)
            {
                var entry = _userDefinedSettings[i];
                if (string.Compare(entry.Name, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                {
                    result = i;
                    break;
                }
            }

            if (result == Int32.MinValue)
            {
                for (int i = 0; i < DefaultSettingsCount; i++)
                {
                    var entry = isThermal ? _thermalDefaultSettings[i] : _rheologyDefaultSettings[i];
                    if (string.Compare(entry.Name, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        result = -i - 1;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string when the file loads or does not exist at all. When
        /// deserialization reports failure, it returns loadErrorMessageFormat filled with the file
        /// name as {0} and the serialization log as {1}. The data is read straight into this
        /// instance through FastRead.
        /// </summary>
        public String LoadUserSettings(String filename, String loadErrorMessageFormat)
        {
            CheckParameter.ForNullOrEmpty(filename, "filename");
            var result = String.Empty;
            if (File.Exists(filename))
            {
                // FileShare.None keeps other writers and readers out while the stream is open.
                using (Stream inputStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // A failed read leaves the default lists reset by FastReadContent. The user
                    // list keeps whatever entries were read before the failure.
                    var f = new FastBinaryFormatter();
                    var log = new FastSerializationLog();

                    if (f.FastDeserialize(inputStream, this, log, null) == false)
                        result = String.Format(loadErrorMessageFormat, filename, log);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the three lists through FastWrite. The format is the same one LoadUserSettings
        /// reads back.
        /// </summary>
        public void SaveUserSettings(String filename)
        {
            CheckParameter.ForNullOrEmpty(filename, "filename");
            // Create truncates an existing file, so no old bytes remain after the new content.
            using (Stream outputStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var f = new FastBinaryFormatter();
                f.FastSerialize(outputStream, this, null);
            }
        }

        /// <summary>
        /// Shows the management form modally, owned by the graph's parent control. The form is
        /// disposed when it closes; this handler is not passed to it.
        /// </summary>
        public void UserDefinedSettingsManage(MainGraph mainGraph)
        {
            using (var ucsf = new UserDefinedCurveSettingsForm())
            {
                ucsf.ShowDialog(mainGraph.ParentControl);
            }
        }

        /// <summary>
        /// Rebuilds both default lists. It leaves the user list alone, which is why a failed load
        /// can reset defaults without also clearing user presets.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            AddRheologyDefaultSettings();
            AddThermalDefaultSettings();
        }

        private void AddRheologyDefaultSettings()
        {
            // Clearing first makes repeated calls rebuild exactly eight entries instead of
            // appending more.
            _rheologyDefaultSettings.Clear();
            AddRheologyDefaultSettings("DefaultMultipleFileMultipleStepMultipleVariableColor", RheologyMultipleFileMultipleStepMultipleVariableColor, GraphCurveContentType.RheologyMultipleMultipleMultiple);
            AddRheologyDefaultSettings("DefaultMultipleFileMultipleStepSingleVariableColor", RheologyMultipleFileMultipleStepSingleVariableColor, GraphCurveContentType.RheologyMultipleMultipleSingle);
            AddRheologyDefaultSettings("DefaultMultipleFileSingleStepMultipleVariableColor", RheologyMultipleFileSingleStepMultipleVariableColor, GraphCurveContentType.RheologyMultipleSingleMultiple);
            AddRheologyDefaultSettings("DefaultMultipleFileSingleStepSingleVariableColor", RheologyMultipleFileSingleStepSingleVariableColor, GraphCurveContentType.RheologyMultipleSingleSingle);
            AddRheologyDefaultSettings("DefaultSingleFileMultipleStepMultipleVariableColor", RheologySingleFileMultipleStepMultipleVariableColor, GraphCurveContentType.RheologySingleMultipleMultiple);
            AddRheologyDefaultSettings("DefaultSingleFileMultipleStepSingleVariableColor", RheologySingleFileMultipleStepSingleVariableColor, GraphCurveContentType.RheologySingleMultipleSingle);
            // The one default built with manual styles rather than an automatic template.
            // GetFactorySettings mirrors this special case for the same content type.
            AddRheologyDefaultSettingsManual("DefaultSingleFileSingleStepMultipleVariableColor", RheologySingleFileSingleStepMultipleVariableColor, GraphCurveContentType.RheologySingleSingleMultiple);
            AddRheologyDefaultSettings("DefaultSingleFileSingleStepSingleVariableColor", RheologySingleFileSingleStepSingleVariableColor, GraphCurveContentType.RheologySingleSingleSingle);
        }

        private void AddRheologyDefaultSettings([Localizable(false)] String name, AutomaticCurveSettings settings, GraphCurveContentType contentType)
        {
            _rheologyDefaultSettings.Add(GetDefaultSettingsAuto(name, settings, contentType));
        }

        /// <summary>
        /// Builds a new AutomaticCurveSettings from the static template, so the store does not hold
        /// the shared static field. It marks the store as a default via the final constructor
        /// argument.
        /// </summary>
        private CurveSettingsStore GetDefaultSettingsAuto(String name, AutomaticCurveSettings settings, GraphCurveContentType contentType)
        {
            var result = new CurveSettingsStore(name, new AutomaticCurveSettings(settings),
                                                new StyleScheme<System.Drawing.Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                                                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                                                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                                                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme), true) {CurveContentType = contentType};
            return result;
        }

        private void AddRheologyDefaultSettingsManual([Localizable(false)] String name, CurveStyleSettings styleSettings, GraphCurveContentType contentType)
        {
            _rheologyDefaultSettings.Add(GetDefaultSettingsManual(name, styleSettings, contentType));
        }

        /// <summary>
        /// Creates an empty AutomaticCurveSettings, turns off AutoGenerateStyle and supplies the
        /// given flags as ManualUsingStyles. The standard schemes are attached as in the automatic
        /// case.
        /// </summary>
        private CurveSettingsStore GetDefaultSettingsManual(String name, CurveStyleSettings styleSettings, GraphCurveContentType contentType)
        {
            var result = new CurveSettingsStore(name, new AutomaticCurveSettings(),
                                                new StyleScheme<System.Drawing.Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                                                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                                                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                                                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme), true) {CurveContentType = contentType, AutoGenerateStyle = false, ManualSettings = new ManualSettings { ManualUsingStyles = styleSettings}};
            return result;
        }

        /// <summary>
        /// The thermal entries are tagged with the same content type values as the rheology ones.
        /// Lookups into this list, however, subtract ThermalContentTypeOffset from the incoming
        /// value.
        /// </summary>
        private void AddThermalDefaultSettings()
        {
            _thermalDefaultSettings.Clear();
            AddThermalDefaultSettings("DefaultMultipleFileMultipleStepMultipleVariableColor", ThermalMultipleFileMultipleStepMultipleVariableColor, GraphCurveContentType.RheologyMultipleMultipleMultiple);
            AddThermalDefaultSettings("DefaultMultipleFileMultipleStepSingleVariableColor", ThermalMultipleFileMultipleStepSingleVariableColor, GraphCurveContentType.RheologyMultipleMultipleSingle);
            AddThermalDefaultSettings("DefaultMultipleFileSingleStepMultipleVariableColor", ThermalMultipleFileSingleStepMultipleVariableColor, GraphCurveContentType.RheologyMultipleSingleMultiple);
            AddThermalDefaultSettings("DefaultMultipleFileSingleStepSingleVariableColor", ThermalMultipleFileSingleStepSingleVariableColor, GraphCurveContentType.RheologyMultipleSingleSingle);
            AddThermalDefaultSettings("DefaultSingleFileMultipleStepMultipleVariableColor", ThermalSingleFileMultipleStepMultipleVariableColor, GraphCurveContentType.RheologySingleMultipleMultiple);
            AddThermalDefaultSettings("DefaultSingleFileMultipleStepSingleVariableColor", ThermalSingleFileMultipleStepSingleVariableColor, GraphCurveContentType.RheologySingleMultipleSingle);
            AddThermalDefaultSettings("DefaultSingleFileSingleStepMultipleVariableColor", ThermalSingleFileSingleStepMultipleVariableColor, GraphCurveContentType.RheologySingleSingleMultiple);
            AddThermalDefaultSettings("DefaultSingleFileSingleStepSingleVariableColor", ThermalSingleFileSingleStepSingleVariableColor, GraphCurveContentType.RheologySingleSingleSingle);
        }

        private void AddThermalDefaultSettings([Localizable(false)] String name, AutomaticCurveSettings settings, GraphCurveContentType contentType)
        {
            _thermalDefaultSettings.Add(GetDefaultSettingsAuto(name, settings, contentType));
        }

        #region Implementation of IVersionable
        public Byte Version
        {
            get
            {
                return SerializationVersion;
            }
        }
        #endregion

        #region Implementation of IVeryFastSerializable
        /// <summary>
        /// Reads in the order FastWriteContent writes. The stored version decides whether the
        /// default lists are present.
        /// </summary>
        private Boolean FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Object o)
        {
            CheckParameter.ForNull(reader, "reader");
            // The writer emits a count followed by that many integers before the lists. They must
            // be consumed here so the reader sits at the start of the user list.
            var count = reader.ReadInt32();

            if (count > 0)
            {
                var indexes = new List<int>(count);
                for (int i = 0; i < count; i++)
                    indexes.Add(reader.ReadInt32());
            }

            var readResult = ReadSettingsList(reader, log, o, _userDefinedSettings, false);
            // Version 1 data holds only the user list, so the defaults already in memory stay as
            // they are.
            if (readResult && thisVersion > 1)
            {
                readResult = ReadSettingsList(reader, log, o, _rheologyDefaultSettings, true);
                if (readResult)
                    readResult = ReadSettingsList(reader, log, o, _thermalDefaultSettings, true);
            }

            // If any list failed, both default lists are rebuilt from the templates, because a
            // list may have been cleared and only partly refilled. Reading stops at the first
            // failing list, so later lists are not read at all.
            if (readResult == false)
                InitializeDefaultSettings(); // on error reset the settings

            return readResult;
        }

        /// <summary>
        /// Clears the target list before reading, so a failure part-way leaves only the entries
        /// read so far. Each entry read gets IsDefault set from the flag rather than from the
        /// stored data.
        /// </summary>
        private static Boolean ReadSettingsList(BinaryReader reader, IFastSerializationLog log, Object o, List<CurveSettingsStore> settingsList, Boolean isDefault)
        {
            bool result = true;
            var listCount = reader.ReadInt32();
            settingsList.Clear();
            for (int i = 0; i < listCount; i++)
            {
                var settings = new CurveSettingsStore();
                // Stops at the first entry that fails to read, because later bytes can no longer
                // be trusted to line up.
                if (settings.FastRead(reader, log, o))
                {
                    settings.IsDefault = isDefault;
                    settingsList.Add(settings);
                }
                else
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// The layout is the user count, then the integers 0 to count-1, then the user, rheology
        /// and thermal lists, each prefixed by its own count. FastReadContent depends on this exact
        /// order.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, Object o)
        {
            CheckParameter.ForNull(writer, "writer");
            writer.Write(_userDefinedSettings.Count);
            for (int i = 0; i < _userDefinedSettings.Count; i++) // compat issue, I know very sad
                writer.Write(i);

            WriteSettingsList(writer, o, _userDefinedSettings);
            WriteSettingsList(writer, o, _rheologyDefaultSettings);
            WriteSettingsList(writer, o, _thermalDefaultSettings);
        }

        /// <summary>
        /// The count comes first so ReadSettingsList knows how many entries to read back.
        /// </summary>
        private static void WriteSettingsList(BinaryWriter writer, Object o, List<CurveSettingsStore> settingsList)
        {
            writer.Write(settingsList.Count);
            foreach (var item in settingsList)
                item.FastWrite(writer, o);
        }

        /// <summary>
        /// The same id goes to both the read and the write helper, so it must stay unchanged for
        /// saved files to load.
        /// </summary>
        public Int16 ObjectTypeId
        {
            get
            {
                return 8762;
            }
        }

        /// <summary>
        /// PreRead supplies the stored version and length. The content is then read against the
        /// stored version, not the current one. PostRead runs whenever PreRead succeeded, even if
        /// the content read failed.
        /// </summary>
        public Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull(reader, "reader");
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            Byte objectVersion;
            Int32 objectLength;
            var result = readHelper.PreRead(out objectVersion, out objectLength);
            if (result)
            {
                result = FastReadContent(reader, log, objectVersion, o);
                readHelper.PostRead();
            }

            return result;
        }

        /// <summary>
        /// Content is written between PreWrite and PostWrite with the current version, matching the
        /// PreRead and PostRead pair used on load.
        /// </summary>
        public void FastWrite(BinaryWriter writer, Object o)
        {
            CheckParameter.ForNull(writer, "writer");
            var writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            writeHelper.PreWrite();

            FastWriteContent(writer, o);

            writeHelper.PostWrite();
        }
        #endregion
    }
}
