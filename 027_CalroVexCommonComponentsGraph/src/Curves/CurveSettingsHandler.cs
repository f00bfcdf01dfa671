/*
 * Keeps three ordered lists of curve style settings: user-defined entries, plus one default entry
 * per curve content type for rheology graphs and for thermal graphs, built from the static
 * templates below. Callers reach entries in one of two ways. One is a signed index, where a
 * non-negative value picks a user entry and a negative one picks a default offset by one;
 * FindEntryWithName produces these. The other is a content type, which indexes the default lists
 * directly. Each mutator that changes a list raises CurveSettingsContentChanged, but loading does
 * not. Write and Read persist the user, rheology and thermal lists in that fixed order, and
 * LoadUserSettings and SaveUserSettings wrap them around a file stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using static CalroVex.CommonComponents.General.ExtensionMethods;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Implements the versioned writer and legacy reader interfaces so the fast binary formatter
    /// can store the whole handler, including the edited defaults, as one object.
    /// </summary>
    public class CurveSettingsHandler : IVersionable, IWritable, ILegacyFormatReadable
    {
        #region static fields

        /// <summary>
        /// FindEntryWithName scans exactly this many default entries in whichever default list
        /// applies, so the value has to stay within the size of both lists; the constructor builds
        /// eight entries in each.
        /// </summary>
        public static int DefaultSettingsCount = 8;

        /// <summary>
        /// The rheology templates are handed to AutomaticCurveSettings in the constructor's
        /// positional order, so they are only meaningful alongside that constructor's parameters.
        /// Several of them hold identical arguments and differ only in the content type they are
        /// registered for.
        /// </summary>
        private static readonly AutomaticCurveSettings RheologyMultipleFileMultipleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.ExtraSymbol, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings RheologyMultipleFileMultipleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.None, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings RheologyMultipleFileSingleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Symbol, CurveStyleSettings.Color, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings RheologyMultipleFileSingleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Symbol, CurveStyleSettings.Color, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings RheologySingleFileMultipleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings RheologySingleFileMultipleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        /// <summary>
        /// Unlike its neighbours, this is a plain flag combination rather than an automatic
        /// setting, because the single-file, single-step, multiple-variable rheology default is
        /// built as a manual style (see GetDefaultSettingsManual) that uses colour and symbol.
        /// </summary>
        private const CurveStyleSettings RheologySingleFileSingleStepMultipleVariableColor
            = CurveStyleSettings.Color | CurveStyleSettings.Symbol;

        private static readonly AutomaticCurveSettings RheologySingleFileSingleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.Symbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        // DO NOT CHANGE THE ORDER OF THESE SETTINGS!
        // Report generation code depends on order of the defaults.
        private static readonly AutomaticCurveSettings[] RheologyDefaults =
        {
            RheologyMultipleFileMultipleStepMultipleVariableColor,
            RheologyMultipleFileMultipleStepSingleVariableColor,
            RheologyMultipleFileSingleStepMultipleVariableColor,
            RheologyMultipleFileSingleStepSingleVariableColor,
            RheologySingleFileMultipleStepMultipleVariableColor,
            RheologySingleFileMultipleStepSingleVariableColor,
            new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle),
            RheologySingleFileSingleStepSingleVariableColor
        };

        /// <summary>
        /// The thermal templates mirror the rheology set, one per combination of file, step and
        /// variable colour counts, and again depend on the positional order of the
        /// AutomaticCurveSettings constructor.
        /// </summary>
        private static readonly AutomaticCurveSettings ThermalMultipleFileMultipleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.LineStyle, CurveStyleSettings.ExtraSymbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalMultipleFileMultipleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.None, CurveStyleSettings.ExtraSymbol, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalMultipleFileSingleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.LineStyle, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalMultipleFileSingleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.Color, CurveStyleSettings.None, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalSingleFileMultipleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.LineStyle, CurveStyleSettings.Color, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalSingleFileMultipleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.None, CurveStyleSettings.Color, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalSingleFileSingleStepMultipleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        private static readonly AutomaticCurveSettings ThermalSingleFileSingleStepSingleVariableColor
            = new AutomaticCurveSettings(CurveStyleSettings.None, CurveStyleSettings.Color, CurveStyleSettings.None, IgnoreAutomaticSettings.None, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);

        // DO NOT CHANGE THE ORDER OF THESE SETTINGS!
        // Report generation code depends on order of the defaults.
        private static readonly AutomaticCurveSettings[] ThermalDefaults =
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

        #endregion

        #region instance fields

        /// <summary>
        /// Returned through Version and stamped on every write. FastReadContent compares the
        /// stream's version against 1 to decide whether the two default lists are present.
        /// </summary>
        private const int SerializationVersion = 2;

        /// <summary>
        /// Newest entries sit at the front, because adds and move-to-top both insert at position 0.
        /// Names are kept unique, compared case-insensitively in the current culture, by
        /// AddUserDefinedEntry but not by the replace methods.
        /// </summary>
        private readonly List<CurveSettingsStore> _userDefinedSettings = new List<CurveSettingsStore>();
        /// <summary>
        /// One entry per content type in the fixed order built by AddRheologyDefaultSettings, and
        /// replaced in place by ReplaceDefault or by loading a version 2 stream.
        /// </summary>
        private readonly List<CurveSettingsStore> _rheologyDefaultSettings = new List<CurveSettingsStore>();
        /// <summary>
        /// Same layout as the rheology list, but lookups reach it through the content type value
        /// minus eight.
        /// </summary>
        private readonly List<CurveSettingsStore> _thermalDefaultSettings = new List<CurveSettingsStore>();

        #endregion

        #region construction

        public CurveSettingsHandler()
        {
            // Filling both default lists here means every lookup can fall back to element 0 of
            // either list without an empty-list check.
            InitializeDefaultSettings();
        }

        #endregion

        #region public properties

        /// <summary>
        /// Counts only user entries; the default lists have their own count properties further
        /// down.
        /// </summary>
        public int UserDefinedCount => _userDefinedSettings.Count;

        /// <summary>
        /// Raised after each in-memory mutation that actually changes a list. Loading from a stream
        /// rewrites the lists without raising it, so listeners that must react to a load need to be
        /// told separately.
        /// </summary>
        public event EventHandler CurveSettingsContentChanged;

        private void OnCurveSettingsContentChanged()
        {
            CurveSettingsContentChanged?.Invoke(this, System.EventArgs.Empty);
        }

        #endregion

        #region public methods
        /// <summary>
        /// Decodes the signed index produced by FindEntryWithName. A value of 0 or more is a user
        /// position, and a negative value n selects default -n - 1, so -1 is default 0 and -3 is
        /// default 2. A user index past the end, or a default index past the end, does not fail:
        /// control drops to the final line and returns the first default of the requested family.
        /// </summary>
        public CurveSettingsStore GetSettings(int index, bool isThermal)
        {
            if (index >= 0)
            {
                if (index < _userDefinedSettings.Count)
                {
                    return _userDefinedSettings[index];
                }
            }
            else
            {
                // Undoes the offset by one that keeps default indices distinct from user index 0,
                // for example -8 becomes 7.
                var adjIndex = -index - 1;

                if (isThermal)
                {
                    if (adjIndex < _thermalDefaultSettings.Count)
                    {
                        return _thermalDefaultSettings[adjIndex];
                    }
                }
                else
                {
                    if (adjIndex < _rheologyDefaultSettings.Count)
                    {
                        return _rheologyDefaultSettings[adjIndex];
                    }
                }
            }

            // This shared fallback means callers always get a non-null store, unlike
            // GetUserDefinedSettings.
            return isThermal ? _thermalDefaultSettings[0] : _rheologyDefaultSettings[0];
        }

        /// <summary>
        /// Bounds-checked access to user entries only; it returns null instead of falling back to a
        /// default.
        /// </summary>
        public CurveSettingsStore GetUserDefinedSettings(int index)
        {
            if ((index >= 0) && (index < _userDefinedSettings.Count))
            {
                return _userDefinedSettings[index];
            }

            return null;
        }

        /// <summary>
        /// Returns the live stored default for a content type, so any ReplaceDefault or loaded
        /// changes are included. Indices past the end of a list fall back to element 0, and the
        /// thermal path first subtracts eight from the enum value.
        /// </summary>
        public CurveSettingsStore GetSettings(GraphCurveContentType contentType, bool isThermal)
        {
            if (isThermal)
            {
                var adjIndex = ((int)contentType) - 8;

                return _thermalDefaultSettings[adjIndex < _thermalDefaultSettings.Count ? adjIndex : 0];
            }
            else
            {
                var index = (int)contentType;

                return _rheologyDefaultSettings[index < _rheologyDefaultSettings.Count ? index : 0];
            }
        }

        /// <summary>
        /// Builds a fresh, unnamed store from the built-in static templates each time, so unlike
        /// the other GetSettings overload it ignores anything changed through ReplaceDefault or
        /// loaded from a file. The caller owns the result.
        /// </summary>
        public CurveSettingsStore GetFactorySettings(GraphCurveContentType contentType, bool isThermal)
        {
            AutomaticCurveSettings settings;

            if (isThermal)
            {
                var thermalIndex = ((int)contentType) - 8;
                // Out-of-range thermal indices above the array length fall back to the first
                // template, the same way as the stored-defaults lookup.
                settings = new AutomaticCurveSettings(ThermalDefaults[thermalIndex < ThermalDefaults.Length ? thermalIndex : 0]);
            }
            else
            {
                var index = (int)contentType;

                // This content type is the one rheology default built as a manual style, so the
                // factory version is rebuilt the same way with an empty name instead of reading
                // RheologyDefaults.
                if (contentType == GraphCurveContentType.SingleSingleMultiple)
                {
                    return GetDefaultSettingsManual(string.Empty, RheologySingleFileSingleStepMultipleVariableColor, contentType);
                }

                // A new AutomaticCurveSettings is built from the template rather than handing out
                // the static instance, so edits made to the returned store do not reach the shared
                // template.
                settings = new AutomaticCurveSettings(RheologyDefaults[index < RheologyDefaults.Length ? index : 0]);
            }

            // Uses the same four style schemes as the stored defaults built by
            // GetDefaultSettingsAuto, differing only in the empty name.
            var retVal = new CurveSettingsStore(
                string.Empty,
                settings,
                new StyleScheme<Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme),
                true)
            {
                CurveContentType = contentType
            };

            return retVal;
        }

        /// <summary>
        /// Overwrites one stored default with a store built from the caller's settings, while
        /// keeping the slot's own name and content type and forcing IsDefault on. This way a later
        /// FindEntryWithName or GetSettings by content type still finds it under its built-in
        /// identity. The event fires only when the index is within the list.
        /// </summary>
        public void ReplaceDefault(bool isThermal, GraphCurveContentType curveContentType, CurveSettingsStore settings)
        {
            var didReplace = false;

            if (isThermal)
            {
                // Same minus-eight mapping as the thermal lookups, for example content type value
                // 9 replaces thermal slot 1.
                var index = (int)curveContentType - 8;

                if (index < _thermalDefaultSettings.Count)
                {
                    // The stored object is a new CurveSettingsStore built from the argument rather
                    // than the argument itself, and the initializer then restores the slot's
                    // identity fields.
                    _thermalDefaultSettings[index] = new CurveSettingsStore(settings)
                    {
                        Name = _thermalDefaultSettings[index].Name,
                        CurveContentType = _thermalDefaultSettings[index].CurveContentType,
                        IsDefault = true
                    };

                    didReplace = true;
                }
            }
            else
            {
                var index = (int)curveContentType;

                if (index < _rheologyDefaultSettings.Count)
                {
                    _rheologyDefaultSettings[index] = new CurveSettingsStore(settings)
                    {
                        Name = _rheologyDefaultSettings[index].Name,
                        CurveContentType = _rheologyDefaultSettings[index].CurveContentType,
                        IsDefault = true
                    };

                    didReplace = true;
                }
            }

            if (didReplace)
            {
                OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Adds the given named settings definition at top of the current list.  If name already present, there is no effect.
        /// </summary>
        public bool AddUserDefinedEntry(CurveSettingsStore settings)
        {
            // Name matching goes through FindUserDefinedEntryWithName, so "Test" and "TEST" count
            // as the same entry and the second add is refused.
            var wasAdded = false;

            if (FindUserDefinedEntryWithName(settings.Name) < 0)
            {
                // The caller's instance is changed and then stored as is, so later edits to it
                // through the caller's reference show up in the list.
                settings.IsDefault = false;
                _userDefinedSettings.Insert(0, settings);
                OnCurveSettingsContentChanged();

                wasAdded = true;
            }

            return wasAdded;
        }

        /// <summary>
        /// Removes the list entry with the given name.  If name is not found, there is no effect.
        /// </summary>
        public void RemoveUserDefinedEntry(CurveSettingsStore settings)
        {
            // Only the name of the argument is used, so any store carrying a matching name,
            // compared case-insensitively, removes the listed entry even if it is a different
            // object.
            var index = FindUserDefinedEntryWithName(settings.Name);

            if (index >= 0)
            {
                _userDefinedSettings.RemoveAt(index);
                OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Moves the named entry to the top of the list.  If the named entry is not found, or already at the top, there is no effect.
        /// </summary>
        public void MoveUserDefinedEntryToTop(CurveSettingsStore settings)
        {
            var index = FindUserDefinedEntryWithName(settings.Name);

            // Testing for greater than zero covers both no-op cases at once: -1 means not found,
            // and 0 means already at the top.
            if (index > 0)
            {
                var store = _userDefinedSettings[index];

                _userDefinedSettings.RemoveAt(index);
                // Removing before inserting keeps the count unchanged, and entries that were above
                // the moved one shift down by one.
                _userDefinedSettings.Insert(0, store);
                OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Returns false and raises no event when the index is out of range. No name-uniqueness
        /// check is made, so this can leave two entries with the same name.
        /// </summary>
        public bool ReplaceUserDefinedEntry(int index, CurveSettingsStore settings)
        {
            var wasReplaced = false;

            if ((index >= 0) && (index < _userDefinedSettings.Count))
            {
                // Don't allow user defined entry to be defined as Default!
                settings.IsDefault = false;
                // Unlike the other mutators, this one stores the caller's instance directly.
                _userDefinedSettings[index] = settings;
                OnCurveSettingsContentChanged();
                wasReplaced = true;
            }

            return wasReplaced;
        }

        /// <summary>
        /// Replaces the user defined settings with copies of the entries in the given list.
        /// </summary>
        /// <param name="newList"></param>
        public void ReplaceUserDefinedSettings(List<CurveSettingsStore> newList)
        {
            // The old entries are dropped before the new list is walked, so passing an empty list
            // clears all user settings and still raises the change event once.
            _userDefinedSettings.Clear();

            foreach (var curve in newList)
            {
                // Don't allow user defined entry to be defined as Default!
                curve.IsDefault = false;
                _userDefinedSettings.Add(new CurveSettingsStore(curve));
            }

            OnCurveSettingsContentChanged();
        }

        /// <summary>
        /// Linear, case-insensitive search in the current culture that returns the first match's
        /// position or -1. Since adds insert at the front, the first match is also the most
        /// recently added entry with that name.
        /// </summary>
        public int FindUserDefinedEntryWithName(string name)
        {
            var index = -1;

            for (var i = 0; i < _userDefinedSettings.Count; i++)
            {
                var curve = _userDefinedSettings[i];

                if (string.Compare(curve.Name, name, true, CultureInfo.CurrentCulture) == 0)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Finds the given name in the user settings or in the defaults.  Returns its index: positive if an (index to a) user setting, or negative if a default (index offset by one).
        /// The index can then be used for the GetSettings method.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isThermal"></param>
        /// <returns>index (see note)</returns>
        public int FindEntryWithName(string name, bool isThermal)
        {
            // int.MinValue marks not found, because every other negative value is taken by the
            // offset-by-one default encoding.
            var index = int.MinValue;

            // User entries are searched first, so a user entry that shares a name with a default
            // hides that default from this lookup.
            for (var i = 0; i < _userDefinedSettings.Count; i++)
            {
                var curve = _userDefinedSettings[i];

                if (string.Compare(curve.Name, name, true, CultureInfo.CurrentCulture) == 0)
                {
                    index = i;
                    break;
                }
            }

            if (index == int.MinValue)
            {
                // Default names are the fixed identifiers set at construction and kept by
                // ReplaceDefault, for example "DefaultSingleFileSingleStepSingleVariableColor" is
                // found at position 7 and returned as -8.
                for (var i = 0; i < DefaultSettingsCount; i++)
                {
                    var curve = isThermal ? _thermalDefaultSettings[i] : _rheologyDefaultSettings[i];

                    if (string.Compare(curve.Name, name, true, CultureInfo.CurrentCulture) == 0)
                    {
                        index = -i - 1;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Returns an empty string on success and also when the file does not exist, so callers
        /// cannot tell a missing file from a good load by the result alone. On a failed read the
        /// format string receives the file name as argument 0 and the serialization log as argument
        /// 1.
        /// </summary>
        public string LoadUserSettings(string filename, string loadErrorMessageFormat)
        {
            CheckParameter.ForNullOrEmpty(filename, null);

            var errorMessage = string.Empty;

            if (File.Exists(filename))
            {
                // The stream is opened with no sharing, so another open handle on the same file
                // makes this constructor throw rather than return an error message.
                using (Stream Stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    var serializer = new FastBinaryFormatter();
                    var log = new FastSerializationLog();

                    // The handler itself is passed as the object to fill, so the lists are
                    // rewritten in place rather than a new handler being returned.
                    if (!serializer.FastDeserialize(Stream, this, log))
                    {
                        errorMessage = string.Format(loadErrorMessageFormat, filename, log);
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Writes the whole handler, including both default lists, through the same Write path that
        /// Read undoes. No log is passed and nothing is returned, so failures surface only as
        /// exceptions.
        /// </summary>
        public void SaveUserSettings(string filename)
        {
            CheckParameter.ForNullOrEmpty(filename, null);

            // Create truncates an existing file, so no old bytes remain after the new content.
            using (Stream Stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var serializer = new FastBinaryFormatter();
                serializer.FastSerialize(Stream, this, null);
            }
        }

        /// <summary>
        /// Opens the user-defined settings dialog modally, with the graph's parent control as
        /// owner. The wrapper is disposed when the dialog closes.
        /// </summary>
        public void UserDefinedSettingsManage(MainGraph mainGraph)
        {
            using (var dialogWrapper = DialogWrapper.CreateFromForm(new UserDefinedCurveSettingsForm()))
            {
                dialogWrapper.ShowDialog(mainGraph.ParentControl, () => DialogResult.OK);
            }
        }

        /// <summary>
        /// Both count properties read the live lists, which a load from a stream can refill with a
        /// different number of entries.
        /// </summary>
        public int RheologyDefaultSettingsCount=> _rheologyDefaultSettings.Count;

        public int ThermalDefaultSettingsCount => _thermalDefaultSettings.Count;

        #endregion

        #region private methods

        /// <summary>
        /// Used by the constructor and again by FastReadContent after a failed read, so it has to
        /// rebuild both lists from scratch; each Add method clears its list first.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            AddRheologyDefaultSettings();
            AddThermalDefaultSettings();
        }

        private void AddRheologyDefaultSettings()
        {
            // Clearing first makes the method safe to call again after partial reads, without
            // duplicating entries.
            _rheologyDefaultSettings.Clear();

            // DO NOT CHANGE THE ORDER OF THESE SETTINGS!
            // Report generation code depends on order of the defaults.
            AddRheologyDefaultSettings("DefaultMultipleFileMultipleStepMultipleVariableColor", RheologyMultipleFileMultipleStepMultipleVariableColor, GraphCurveContentType.MultipleMultipleMultiple);
            // The position of each call becomes the list index, and GetSettings by content type
            // reads the list by the enum's integer value, so the order here has to follow the
            // enum.
            AddRheologyDefaultSettings("DefaultMultipleFileMultipleStepSingleVariableColor", RheologyMultipleFileMultipleStepSingleVariableColor, GraphCurveContentType.MultipleMultipleSingle);
            AddRheologyDefaultSettings("DefaultMultipleFileSingleStepMultipleVariableColor", RheologyMultipleFileSingleStepMultipleVariableColor, GraphCurveContentType.MultipleSingleMultiple);
            AddRheologyDefaultSettings("DefaultMultipleFileSingleStepSingleVariableColor", RheologyMultipleFileSingleStepSingleVariableColor, GraphCurveContentType.MultipleSingleSingle);
            AddRheologyDefaultSettings("DefaultSingleFileMultipleStepMultipleVariableColor", RheologySingleFileMultipleStepMultipleVariableColor, GraphCurveContentType.SingleMultipleMultiple);
            AddRheologyDefaultSettings("DefaultSingleFileMultipleStepSingleVariableColor", RheologySingleFileMultipleStepSingleVariableColor, GraphCurveContentType.SingleMultipleSingle);
            // The only rheology default built through the manual path, matching the special case
            // in GetFactorySettings.
            AddRheologyDefaultSettingsManual("DefaultSingleFileSingleStepMultipleVariableColor", RheologySingleFileSingleStepMultipleVariableColor, GraphCurveContentType.SingleSingleMultiple);
            AddRheologyDefaultSettings("DefaultSingleFileSingleStepSingleVariableColor", RheologySingleFileSingleStepSingleVariableColor, GraphCurveContentType.SingleSingleSingle);
        }

        private void AddRheologyDefaultSettings(
            [Localizable(false)]
            string name,
            AutomaticCurveSettings settings,
            GraphCurveContentType contentType)
        {
            _rheologyDefaultSettings.Add(GetDefaultSettingsAuto(name, settings, contentType));
        }

        /// <summary>
        /// Builds a named default that generates its styles automatically from a new
        /// AutomaticCurveSettings based on the template, so ReplaceDefault or a load can later
        /// change the stored entry without touching the static field.
        /// </summary>
        private CurveSettingsStore GetDefaultSettingsAuto(
            string name,
            AutomaticCurveSettings settings,
            GraphCurveContentType contentType)
        {
            var uiDefaultSettings = new CurveSettingsStore(
                name,
                new AutomaticCurveSettings(settings),
                new StyleScheme<Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme),
                true)
            {
                CurveContentType = contentType
            };

            return uiDefaultSettings;
        }

        private void AddRheologyDefaultSettingsManual(
            [Localizable(false)]
            string name,
            CurveStyleSettings styleSettings,
            GraphCurveContentType contentType)
        {
            _rheologyDefaultSettings.Add(GetDefaultSettingsManual(name, styleSettings, contentType));
        }

        /// <summary>
        /// Builds a default that turns automatic style generation off and instead carries the given
        /// style flags in ManualSettings. Its AutomaticCurveSettings is simply default-constructed,
        /// since it is not the one in use.
        /// </summary>
        private CurveSettingsStore GetDefaultSettingsManual(
            string name,
            CurveStyleSettings styleSettings,
            GraphCurveContentType contentType)
        {
            var uiDefaultSettings = new CurveSettingsStore(
                name,
                new AutomaticCurveSettings(),
                new StyleScheme<Color>(Resources.DefaultColorSchemeName, CurvesDisplaySettings.DefaultColorScheme),
                new StyleScheme<int>(Resources.DefaultSymbolSchemeName, CurvesDisplaySettings.DefaultSymbolScheme),
                new StyleScheme<int>(Resources.NewExtraSymbolSchemeName, CurvesDisplaySettings.NumbersExtraSymbolScheme),
                new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, CurvesDisplaySettings.DefaultLineStyleScheme),
                true)
            {
                CurveContentType = contentType,
                AutoGenerateStyle = false,
                ManualSettings = new ManualSettings { ManualUsingStyles = styleSettings }
            };

            return uiDefaultSettings;
        }

        private void AddThermalDefaultSettings()
        {
            // Same clearing reason as the rheology list: the method may run again after a failed
            // load.
            _thermalDefaultSettings.Clear();

            // DO NOT CHANGE THE ORDER OF THESE SETTINGS!
            // Report generation code depends on order of the defaults.
            AddThermalDefaultSettings("DefaultMultipleFileMultipleStepMultipleVariableColor", ThermalMultipleFileMultipleStepMultipleVariableColor, GraphCurveContentType.MultipleMultipleMultiple);
            // The list order matches the rheology list, and thermal lookups reach position i
            // through the content type value i plus eight.
            AddThermalDefaultSettings("DefaultMultipleFileMultipleStepSingleVariableColor", ThermalMultipleFileMultipleStepSingleVariableColor, GraphCurveContentType.MultipleMultipleSingle);
            AddThermalDefaultSettings("DefaultMultipleFileSingleStepMultipleVariableColor", ThermalMultipleFileSingleStepMultipleVariableColor, GraphCurveContentType.MultipleSingleMultiple);
            AddThermalDefaultSettings("DefaultMultipleFileSingleStepSingleVariableColor", ThermalMultipleFileSingleStepSingleVariableColor, GraphCurveContentType.MultipleSingleSingle);
            AddThermalDefaultSettings("DefaultSingleFileMultipleStepMultipleVariableColor", ThermalSingleFileMultipleStepMultipleVariableColor, GraphCurveContentType.SingleMultipleMultiple);
            AddThermalDefaultSettings("DefaultSingleFileMultipleStepSingleVariableColor", ThermalSingleFileMultipleStepSingleVariableColor, GraphCurveContentType.SingleMultipleSingle);
            AddThermalDefaultSettings("DefaultSingleFileSingleStepMultipleVariableColor", ThermalSingleFileSingleStepMultipleVariableColor, GraphCurveContentType.SingleSingleMultiple);
            AddThermalDefaultSettings("DefaultSingleFileSingleStepSingleVariableColor", ThermalSingleFileSingleStepSingleVariableColor, GraphCurveContentType.SingleSingleSingle);
        }

        /// <summary>
        /// Thermal defaults are all automatic, so there is no manual counterpart to the rheology
        /// builder.
        /// </summary>
        private void AddThermalDefaultSettings([Localizable(false)] string name,
            AutomaticCurveSettings settings,
            GraphCurveContentType contentType)
        {
            _thermalDefaultSettings.Add(GetDefaultSettingsAuto(name, settings, contentType));
        }

        #endregion

        #region IVersionable
        /// <summary>
        /// Written into each stream header by the write helper and compared by
        /// FastSerializationReadHelper2 during Read.
        /// </summary>
        public byte Version => SerializationVersion;
        #endregion

        #region ILegacyFormatReadable
        /// <summary>
        /// Reads in the order FastWriteContent writes: a legacy count of integers that is skipped,
        /// then the user list, then for version 2 and later the rheology and thermal default lists.
        /// Version 1 data leaves the default lists as they were before the read.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            CheckParameter.ForNull(reader, null);

            // Each counted item is a single Int32 that is read and discarded, only so the reader
            // reaches the lists that follow. Current writes store 0 here.
            var numberOfState = reader.ReadInt32();

            // We do not need to read in the dynamic data settings anymore
            if (numberOfState > 0)
            {
                for (var i = 0; i < numberOfState; i++)
                {
                    reader.ReadInt32();
                }
            }

            // This clears the user list before reading it, so even a failed read changes the user
            // settings.
            var success = ReadSettingsList(reader, log, o, _userDefinedSettings, false);

            if (success && (thisVersion > 1))
            {
                // Rheology and Thermal default settings list were added into Version 2.
                success = ReadSettingsList(reader, log, o, _rheologyDefaultSettings, true);

                if (success)
                {
                    success = ReadSettingsList(reader, log, o, _thermalDefaultSettings, true);
                }
            }

            // Only the defaults are restored after a failure. The user list keeps whatever entries
            // were read before the failing one.
            if (!success)
            {
                InitializeDefaultSettings();
            }

            return success;
        }

        /// <summary>
        /// Clears the target list, then reads a count followed by that many stores, stopping at the
        /// first store that fails to read. Entries read before the failure stay in the list. A
        /// count of zero or less just leaves the list empty.
        /// </summary>
        private static bool ReadSettingsList(BinaryReader reader, IFastSerializationLog log, object o, List<CurveSettingsStore> settingsList, bool isDefault)
        {
            var success = true;
            var count = reader.ReadInt32();
            settingsList.Clear();

            for (var i = 0; i < count; i++)
            {
                var settings = new CurveSettingsStore();

                if (settings.Read(reader, log, o))
                {
                    // The stored flag is overwritten by the list it lands in, so a user entry can
                    // never come back marked as a default, nor the reverse.
                    settings.IsDefault = isDefault;
                    settingsList.Add(settings);
                }
                else
                {
                    success = false;
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// The write order here has to stay user, rheology, thermal, because the legacy reader
        /// takes the lists back purely by position.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Dynamic data settings number
            writer.WriteLegacyFormatOnly(0);

            WriteSettingsList(writer, entityId, context, _userDefinedSettings, Fields.UserDefinedCurveSettings);
            WriteSettingsList(writer, entityId, context, _rheologyDefaultSettings, Fields.RheologyDefaultCurveSettings);
            WriteSettingsList(writer, entityId, context, _thermalDefaultSettings, Fields.ThermalDefaultCurveSettings);
        }

        /// <summary>
        /// For each store, the child entity is written first, and then two links are written: the
        /// child's position in its parent and the parent's field pointing to the child. Together
        /// these let the non-legacy format rebuild the list order.
        /// </summary>
        private static void WriteSettingsList(IWriter writer, EntityId entityId, object context, List<CurveSettingsStore> settingsList,
            Immutable2.Field<long> elementField)
        {
            var count = settingsList.Count;
            // The count appears only in the legacy format, the PositionInParent field only in the
            // entity/attribute/value format, with the parent-to-child field links written below.
            writer.WriteLegacyFormatOnly(count);

            for (var i = 0; i < count; i++)
            {
                // The entity id returned for the child is used by both link fields below.
                var childEntityId = settingsList[i].Write(writer, context);

                // Child
                writer.WriteField(childEntityId.Value, Fields.PositionInParent, i,
                    TargetFormatFlags.NonLegacyOnly);

                // Parent
                writer.WriteField(entityId, elementField, childEntityId);
            }
        }

        /// <summary>
        /// Fixed type identifier that the write helper stamps and the read helper checks, so it has
        /// to stay the same for existing files to load.
        /// </summary>
        public short ObjectTypeId => 8762;

        /// <summary>
        /// PreRead checks the header and reports the stream's version, and that version, not the
        /// current one, decides which lists FastReadContent expects. PostRead runs only after a
        /// header that was accepted.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // The second output of PreRead is discarded because only the version is needed here.
            var success = readHelper.PreRead(out var thisVersion, out var _);

            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                readHelper.PostRead();
            }

            return success;
        }

        /// <summary>
        /// Reserves the handler's entity id, or uses the one passed in, and lets the helper write
        /// the header before calling FastWriteContent with that id. The child stores then link back
        /// to that id as their parent.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var actualEntityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                actualEntityId,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);

            // Returned so an enclosing writer can link this handler as a child, in the same way
            // WriteSettingsList links its stores.
            return actualEntityId;
        }
        #endregion
    }
}
