using System;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Specifies methods of automatic curve differentiation when file-variable-instep combinations are plotted.
    /// </summary>
    public class AutomaticCurveSettings : IVersionable, IVeryFastSerializable
    {
        #region Public Constants
        /// <summary>
        /// File selection parameter.
        /// </summary>
        public const int AutoFile = 0;

        /// <summary>
        /// Variable selection parameter.
        /// </summary>
        public const int AutoVariable = 1;

        /// <summary>
        /// Zone selection parameter.
        /// </summary>
        public const int AutoZone = 2;

        /// <summary>
        /// Total number of automatic selection parameters.
        /// </summary>
        public const int AutoSettingsCount = 3;

        /// <summary>
        /// Color styling setting, which is the default setting for variables that are plotted using <see cref="CurveStyleSettings"/>.
        /// </summary>
        public const CurveStyleSettings DefaultSingleStepStyleSetting = CurveStyleSettings.Color | CurveStyleSettings.LineStyle;
        #endregion Public Constants

        #region Private Fields
        /// <summary>
        /// Array of <see cref="CurveStyleSettings"/> enums to control autoselection.
        /// </summary>
        /// <remarks>
        /// Array is fixed to <see cref="AutoSettingsCount"/>, with valid indices [<see cref="AutoFile"/>, <see cref="AutoZone"/>].
        /// </remarks>
        private CurveStyleSettings[] _autoSelection;

        /// <summary>
        /// When plotting one curve, this enum determines whether or not to plot multiple styles in this file with respect to the automatic curve selection.
        /// For example, if file selection is excluded from automatic selection (since there is only one file plotted), then all styles specified by
        /// this variable will be plotted in the first file.
        /// </summary>
        private IgnoreAutomaticSettings _ignoreSelectionForSingleFile;

        /// <summary>
        /// Determines what curve style is used if you plot 1 file with 1 variable with multiple steps.
        /// </summary>
        private CurveStyleSettings _singleStepStyle;

        /// <summary>
        /// The serialization version.
        /// </summary>
        private const int SerializationVersion = 2;

        #endregion Private Fields

        #region Public Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticCurveSettings" /> class.
        /// </summary>
        public AutomaticCurveSettings()
        {
            // Defaults give each slot a different style: files use Symbol, variables use Color and
            // zones use ExtraSymbol.
            _autoSelection = new CurveStyleSettings[AutoSettingsCount];
            _autoSelection[AutoFile] = CurveStyleSettings.Symbol;
            _autoSelection[AutoVariable] = CurveStyleSettings.Color;
            _autoSelection[AutoZone] = CurveStyleSettings.ExtraSymbol;
            _ignoreSelectionForSingleFile = IgnoreAutomaticSettings.None;
            _singleStepStyle = DefaultSingleStepStyleSetting;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticCurveSettings"/> class.
        /// </summary>
        /// <param name="automaticFileSelection">The automatic file selection.</param>
        /// <param name="automaticVariableSelection">The automatic variable selection.</param>
        /// <param name="automaticZoneSelection">The automatic zone selection.</param>
        /// <param name="ignoreSelectionForSingleFile">Determines if the automatic selection should be ignored for a plot of a single file.</param>
        /// <param name="singleStepStyle">Styling setting for plotting one variable with multiple steps.</param>
        public AutomaticCurveSettings(CurveStyleSettings automaticFileSelection, CurveStyleSettings automaticVariableSelection, CurveStyleSettings automaticZoneSelection, IgnoreAutomaticSettings ignoreSelectionForSingleFile = IgnoreAutomaticSettings.None, CurveStyleSettings singleStepStyle = DefaultSingleStepStyleSetting)
        {
            // The constructors store the arguments as given and do not run
            // CheckValidCurveStyleSetting or the clearing of shared flags that the property
            // setters do. Two slots can therefore share a flag when built this way.
            _autoSelection = new CurveStyleSettings[AutoSettingsCount];
            _autoSelection[AutoFile] = automaticFileSelection;
            _autoSelection[AutoVariable] = automaticVariableSelection;
            _autoSelection[AutoZone] = automaticZoneSelection;
            _ignoreSelectionForSingleFile = ignoreSelectionForSingleFile;
            _singleStepStyle = singleStepStyle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticCurveSettings"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public AutomaticCurveSettings(AutomaticCurveSettings source)
            : this(source.AutomaticFileSelection, source.AutomaticVariableSelection, source.AutomaticZoneSelection, source.IgnoreSelectionForSingleFile, source.SingleStepStyle)
        {
        }
        #endregion Public Constructor

        #region Public Properties
        /// <summary>
        /// Gets and sets the automatic file plot settings. This controls how files are plotted when variables from multiple files are plotted against them.
        /// If this is set to <see cref="CalroVex.CommonComponents.Graph.Curves.CurveStyleSettings.None" /> (<b>not recommended</b>), this means that file number alone
        /// will never be used to group curves.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if value is outside of valid range of [0, 15].</exception>
        public CurveStyleSettings AutomaticFileSelection
        {
            get { return _autoSelection[AutoFile]; }
            set
            {
                CheckValidCurveStyleSetting(value);
                _autoSelection[AutoFile] = value;
                // Clobber values already selected by higher priority inputs.
                _autoSelection[AutoVariable] &= ~value;
                _autoSelection[AutoZone] &= ~value;
            }
        }

        /// <summary>
        /// Gets or sets the ignore selection for single file.
        /// </summary>
        /// <value>The ignore selection for single file.</value>
        public IgnoreAutomaticSettings IgnoreSelectionForSingleFile
        {
            get { return _ignoreSelectionForSingleFile; }
            set { _ignoreSelectionForSingleFile = value; }
        }

        /// <summary>
        /// Gets and sets the <see cref="CurveStyleSettings"/> to be used automatically to differentiate curves in the same file, but with different steps.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if value is outside of valid range of [0, 15].</exception>
        public CurveStyleSettings AutomaticVariableSelection
        {
            get { return _autoSelection[AutoVariable]; }
            set
            {
                CheckValidCurveStyleSetting(value);
                _autoSelection[AutoVariable] = value;
                // Clobber values already selected by higher priority inputs.
                _autoSelection[AutoFile] &= ~value;
                _autoSelection[AutoZone] &= ~value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to ignored <see cref="AutomaticVariableSelection"/> when only plotting one file, which can have
        /// multiple steps.
        /// </summary>
        /// <value><c>true</c> if to ignored <see cref="AutomaticVariableSelection"/> when plotting one file with one variable with multiple steps; otherwise, <c>false</c>.</value>
        public bool IgnoreVariableSelectionForSingleFile
        {
            // Only the Variable bit is tested or changed, so any other flags in
            // _ignoreSelectionForSingleFile stay as they were.
            get { return (_ignoreSelectionForSingleFile & IgnoreAutomaticSettings.Variable) == IgnoreAutomaticSettings.Variable; }
            set
            {
                if (value)
                {
                    _ignoreSelectionForSingleFile |= IgnoreAutomaticSettings.Variable;
                }
                else
                {
                    _ignoreSelectionForSingleFile &= ~IgnoreAutomaticSettings.Variable;
                }
            }
        }

        /// <summary>
        /// Gets and sets the automatic zone selection. This controls how zones are plotted. This must be different than the <see cref="CalroVex.CommonComponents.Graph.Curves.AutomaticCurveSettings.AutomaticFileSelection" />
        /// for file specificity. 
        /// </summary>
        /// <example>
        /// Setting this to <see cref="CalroVex.CommonComponents.Graph.Curves.CurveStyleSettings.Symbol"/> and plotting this variable
        /// to default curves will look like:
        /// <code>
        /// 1
        /// 2
        /// 3
        /// </code>
        /// where 1, 2, and 3 are file numbers.
        /// 
        /// Setting this to <see cref="CalroVex.CommonComponents.Graph.Curves.CurveStyleSettings.Color"/> and plotting this variable
        /// to default curves will look like:
        /// <code>
        /// -
        /// -
        /// -
        /// </code>
        /// where -, -, and - are curves with different colors.
        /// 
        /// Then whatever is set by <see cref="CalroVex.CommonComponents.Graph.Curves.AutomaticCurveSettings.AutomaticFileSelection" /> will be the other setting.
        /// </example>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if value is outside of valid range of [0, 15].</exception>
        public CurveStyleSettings AutomaticZoneSelection
        {
            get { return _autoSelection[AutoZone]; }
            set
            {
                CheckValidCurveStyleSetting(value);
                _autoSelection[AutoZone] = value;
                // Clobber values already selected by higher priority inputs.
                _autoSelection[AutoVariable] &= ~value;
                _autoSelection[AutoFile] &= ~value;
            }
        }

        /// <summary>
        /// Gets the number of automatic curve selection settings in the automatic curve settings.
        /// </summary>
        /// <value>The number.</value>
        public int Count
        {
            // This is always AutoSettingsCount (3), because every constructor and the reader
            // allocate the array with that length.
            get { return _autoSelection.Length; }
        }

        /// <summary>
        /// Gets the setting at the index.
        /// </summary>
        /// <value>The setting.</value>
        public CurveStyleSettings this[int index]
        {
            // The index follows the AutoFile, AutoVariable and AutoZone constants. Anything
            // outside 0 to 2 throws IndexOutOfRangeException from the array.
            get { return _autoSelection[index]; }
        }

        /// <summary>
        /// Styling setting for plotting one variable with multiple steps.
        /// </summary>
        public CurveStyleSettings SingleStepStyle
        {
            get { return _singleStepStyle; }
            set { _singleStepStyle = value; }
        }

        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// Determines whether value is a valid <see cref="CurveStyleSettings"/> enum.
        /// </summary>
        /// <param name="value">The value.</param>
        private static bool IsValidCurveStyleSetting(CurveStyleSettings value)
        {
            // Accepts only 0 to 15, which is every combination of four low-bit flags. Any value
            // above 15 or below 0 is rejected.
            int value1 = (int)value;
            return !((value1 < 0) || (value1 > 15));
        }

        /// <summary>
        /// Checks the valid curve style setting, throwing an ArgumentOutOfRangeException (with this as source) if the value is not valid.
        /// </summary>
        /// <param name="value">The curve style setting value.</param>
        private static void CheckValidCurveStyleSetting(CurveStyleSettings value)
        {
            if (!IsValidCurveStyleSetting(value))
            {
                string failureMessage = string.Format(Resources.CurveFailure, "Invalid curve style settings parameter.");
                // The parameter name is always "value", because this is only called from the
                // property setters.
                throw new ArgumentOutOfRangeException("value", value, failureMessage);
            }
        }
        #endregion Private Methods

        #region IVersionable Members

        public byte Version
        {
            // This must be kept in step with SerializationVersion and with the version branches in
            // FastReadContent.
            get { return (byte)2; }
        }
        #endregion IVersionable Members

        #region IVeryFastSerializable Members
        /// <summary>
        /// Method to deserialize class from a BinaryReader.
        /// 
        /// Implement in derived classes if you want non-reflection serialization.
        /// </summary>
        /// <param name="reader">A non-null .NET BinaryReader.</param>
        /// <param name="thisVersion">The version expected (sent explicitly so that no additional header read)</param>
        /// <returns>True if serialization successful</returns>
        private bool FastReadContent(System.IO.BinaryReader reader, byte thisVersion)
        {
            CheckParameter.ForNull(reader, null);

            // Rebuilt before any field is read, so a stream that ends early never leaves the old
            // array partly overwritten with new values.
            _autoSelection = new CurveStyleSettings[AutoSettingsCount];
            // Stream order is fixed: ignore flags, then one Int32 per slot in index order (file,
            // variable, zone), then the single-step style from version 2 on. This must match
            // FastWriteContent exactly.
            _ignoreSelectionForSingleFile = (IgnoreAutomaticSettings)reader.ReadInt32();
            for (int lcv = 0; lcv < _autoSelection.Length; lcv++)
            {
                // Version 1 streams stored a plain ordinal, not a flag value, so each entry is
                // mapped through ConvertVersion1StyleSetting. For example, a stored 2 becomes
                // Symbol rather than being cast to whatever flag has value 2.
                if (thisVersion == 1)
                {
                    int settingVersion1 = reader.ReadInt32();
                    _autoSelection[lcv] = ConvertVersion1StyleSetting(settingVersion1);
                }
                else
                {
                    // Values from version 2 streams are cast directly and not passed through
                    // CheckValidCurveStyleSetting, so numbers outside [0, 15] are accepted here.
                    _autoSelection[lcv] = (CurveStyleSettings)reader.ReadInt32();
                }
            }

            // Version 1 streams carry no single-step style, so the default Color | LineStyle is
            // used, the same value as DefaultSingleStepStyleSetting.
            if (thisVersion > 1)
            {
                _singleStepStyle = (CurveStyleSettings)reader.ReadInt32();
            }
            else
            {
                _singleStepStyle = CurveStyleSettings.Color | CurveStyleSettings.LineStyle;
            }
            return true;
        }

        /// <summary>
        /// In previous versions of the software, the order was different.
        /// </summary>
        /// <param name="setting">The setting.</param>
        private CurveStyleSettings ConvertVersion1StyleSetting(int setting)
        {
            // Ordinals 1 to 4 map to single flags. Any other value, including 0, becomes None.
            switch(setting)
            {
                case 1:
                    return CurveStyleSettings.Color;
                case 2:
                    return CurveStyleSettings.Symbol;
                case 3:
                    return CurveStyleSettings.ExtraSymbol;
                case 4:
                    return CurveStyleSettings.LineStyle;
                default:
                    return CurveStyleSettings.None;
            }
        }

        /// <summary>
        /// Method to serialize class to a BinaryWriter.
        /// 
        /// Implement in derived classes if you want non-reflection serialization.
        /// </summary>
        /// <param name="writer">A non-null .NET BinaryWriter.</param>
        private void FastWriteContent(System.IO.BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, null);
            // The ignore flags are written before the selection array, matching the read order in
            // FastReadContent.
            writer.Write((int)_ignoreSelectionForSingleFile);
            foreach (CurveStyleSettings element in _autoSelection)
            {
                writer.Write((int)element);
            }

            writer.Write((int)_singleStepStyle);
        }

        /// <summary>
        /// This id is written into each record by the write helper and passed to the read helper
        /// when reading. Changing it would affect every stream already written.
        /// </summary>
        public Int16 ObjectTypeId
        {
            // Random 16-bit integer.
            get { return 8714; }
        }

        /// <summary>
        /// De-serialize class.
        /// </summary>
        /// <param name="reader">The BinaryReader.</param>
        /// <param name="log">This is used to associate the stream position with the object.  Can be null</param>
        /// <param name="o">This object wil be returned by IAssociateStreamPosition</param>
        /// <returns><b>True</b> if serialization is successful</returns>
        public bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            // PreRead reads the record header and reports the stored version. The content is read
            // only if PreRead succeeds, and PostRead runs only after the content has been read.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int dataSize;
            bool returnValue = readHelper.PreRead(out thisVersion, out dataSize);

            if (returnValue)
            {
                returnValue = FastReadContent(reader, thisVersion);
                readHelper.PostRead();
            }

            return returnValue;
        }

        /// <summary>
        /// Serialize class.
        /// </summary>
        /// <param name="writer">The BinaryWriter.</param>
        /// <param name="o">Unused parameter for null</param>
        public void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, null);

            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            // The content must sit between PreWrite and PostWrite so the helper can frame the
            // record that FastRead expects.
            writeHelper.PreWrite();
            FastWriteContent(writer);
            writeHelper.PostWrite();
        }
        #endregion IVeryFastSerializable Members

        #region ToString Related Members
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        [Localizable(false)]
        public override string ToString()
        {
            // SingleStepStyle is not included in this text.
            return "AutoFile=" + _autoSelection[AutoFile] +
                "," +
                "IgnoreFileFor1File=" + _ignoreSelectionForSingleFile +
                "," +
                "AutoVariable=" + _autoSelection[AutoVariable] +
                "," +
                "AutoZone=" + _autoSelection[AutoZone];
        }
        #endregion ToString Related Members

        #region Equals and GetHashCode
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">Another instance of AutomaticCurveSettings to compare with this one.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public static bool operator ==(AutomaticCurveSettings left, AutomaticCurveSettings right)
        {
            // The casts to object stop these operators from calling themselves. Two nulls compare
            // equal.
            if (((object)left) == null)
            {
                return ((object)right) == null;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is unequal to this instance.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">Another instance of AutomaticCurveSettings to compare with this one.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is unequal to this instance; otherwise, <c>false</c>.</returns>
        public static bool operator !=(AutomaticCurveSettings left, AutomaticCurveSettings right)
        {
            if (((object)left) == null)
            {
                return ((object)right) != null;
            }

            return !(left.Equals(right));
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            AutomaticCurveSettings otherAutoSettings = obj as AutomaticCurveSettings;
            // The comparison with null goes through operator != and its object cast, so it does
            // not recurse back into Equals.
            if (otherAutoSettings != (AutomaticCurveSettings)null)
            {
                return otherAutoSettings.AutomaticFileSelection == AutomaticFileSelection
                    && otherAutoSettings.AutomaticVariableSelection == AutomaticVariableSelection
                    && otherAutoSettings.AutomaticZoneSelection == AutomaticZoneSelection
                    && otherAutoSettings.IgnoreSelectionForSingleFile == IgnoreSelectionForSingleFile
                    && otherAutoSettings.SingleStepStyle == SingleStepStyle;
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the same values that Equals compares, so equal instances give equal hash codes.
            unchecked
            {
                int hash = 17;
                hash = (hash * 31) + (int)AutomaticFileSelection;
                hash = (hash * 31) + (int)AutomaticVariableSelection;
                hash = (hash * 31) + (int)AutomaticZoneSelection;
                hash = (hash * 31) + (int)IgnoreSelectionForSingleFile;
                hash = (hash * 31) + (int)SingleStepStyle;
                return hash;
            }
        }
        #endregion Equals and GetHashCode
    }
}
