using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.XPath;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// AnalysisCalculatedParameterDefinition is for use in OutputData.Analysis.Step (because it is simple to serialize)
    /// </summary>
    public class AnalysisCalculatedParameterDefinition : ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        public Guid ScalarId
        {
            get { return _scalarId; }
        }
        private Guid _scalarId = Guid.Empty;
        public bool GuessProhibited
        {
            get { return _guessProhibited; }
        }
        private bool _guessProhibited = false;
        public bool LockProhibited
        {
            get { return _lockProhibited; }
        }
        private bool _lockProhibited = false;
        public bool MaxProhibited
        {
            get { return _maxProhibited; }
        }
        private bool _maxProhibited = false;
        public bool MinProhibited
        {
            get { return _minProhibited; }
        }
        private bool _minProhibited = false;
        
        
        public bool DefaultMaxSet
        {
            get { return _defaultMaxSet; }
        }
        private bool _defaultMaxSet = false;
        public double DefaultMax 
        {
            get { return _defaultMax; }
        }
        private double _defaultMax = 0.0;
        public bool DefaultMinSet
        {
            get { return _defaultMinSet; }
        }
        private bool _defaultMinSet = false;
        public double DefaultMin 
        {
            get { return _defaultMin; }
        }
        private double _defaultMin = 0.0;
        public AnalysisCalculatedParameterInputStatus DefaultInputStatus
        {
            get { return _defaultInputStatus; }
        }
        private AnalysisCalculatedParameterInputStatus _defaultInputStatus = AnalysisCalculatedParameterInputStatus.Free;
        public double DefaultInputValue
        {
            get { return _defaultInputValue; }
        }
        private double _defaultInputValue = 0.0;
        
        private int _count = 1;
        public int Count
        {
            get { return _count; }
        }
        private AnalysisParameterVariableIdSource _variableIdSource = AnalysisParameterVariableIdSource.None;
        public AnalysisParameterVariableIdSource VariableIdSource
        {
            get { return _variableIdSource; }
        }

        private bool _defaultLabelVisibility = true;
        public bool DefaultLabelVisibility
        {
            get { return _defaultLabelVisibility; }
        }


        /// <summary>
        /// Reads the child elements of the current node in any order; unknown element names are
        /// ignored and the navigator is moved back to the parent afterwards.
        /// </summary>
        public void Load(XPathNavigator navigator)
        {
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Scalar")
                        {
                            // Converts the stored scalar name into its id through ScalarManager2.
                            _scalarId = ScalarManager2.Instance.Lookup(navigator.Value);
                        }
                        else if (navigator.Name == "GuessProhibited")
                        {
                            // TryParse sets the out field to false when parsing fails, so a
                            // malformed value resets the flag instead of keeping its previous
                            // value.
                            bool.TryParse(navigator.Value, out _guessProhibited);
                        }
                        else if (navigator.Name == "LockProhibited")
                        {
                            bool.TryParse(navigator.Value, out _lockProhibited);
                        }
                        else if (navigator.Name == "MaxProhibited")
                        {
                            bool.TryParse(navigator.Value, out _maxProhibited);
                        }
                        else if (navigator.Name == "MinProhibited")
                        {
                            bool.TryParse(navigator.Value, out _minProhibited);

                        }
                        else if (navigator.Name == "DefaultMaxSet")
                        {
                            bool.TryParse(navigator.Value, out _defaultMaxSet);
                        }
                        else if (navigator.Name == "DefaultMax")
                        {
                            // A value that fails to parse leaves the default at 0.0 without
                            // marking it as set.
                            double.TryParse(navigator.Value, out _defaultMax);
                        }
                        else if (navigator.Name == "DefaultMinSet")
                        {
                            bool.TryParse(navigator.Value, out _defaultMinSet);

                        }
                        else if (navigator.Name == "DefaultMin")
                        {
                            double.TryParse(navigator.Value, out _defaultMin);
                        }
                        else if (navigator.Name == "DefaultInputStatus")
                        {
                            // Unlike the other fields, Enum.Parse throws on an unknown or empty
                            // name, aborting the whole load.
                            _defaultInputStatus = (AnalysisCalculatedParameterInputStatus)Enum.Parse(typeof(AnalysisCalculatedParameterInputStatus), navigator.Value);

                        }
                        else if (navigator.Name == "DefaultInputValue")
                        {
                            double.TryParse(navigator.Value, out _defaultInputValue);
                        }
                        else if (navigator.Name == "Count")
                        {
                            // A malformed Count becomes 0, not the default of 1.
                            int.TryParse(navigator.Value, out _count);
                        }
                        else if (navigator.Name == "VariableIdSource")
                        {
                            _variableIdSource = (AnalysisParameterVariableIdSource)Enum.Parse(typeof(AnalysisParameterVariableIdSource), navigator.Value);
                        }
                        else if (navigator.Name == "DefaultLabelVisibility")
                        {
                            bool.TryParse(navigator.Value, out _defaultLabelVisibility);
                        }
                        else if (navigator.Name == "Min")
                        {
                            // this is designed to handle bad data, 
                            // where Min is indicated in the data, but was never set
                            _defaultMinSet = double.TryParse(navigator.Value, out _defaultMin);
                        }
                        else if (navigator.Name == "Max")
                        {
                            // this is designed to handle bad data, 
                            // where Max is indicated in the data, but was never set
                            _defaultMaxSet = double.TryParse(navigator.Value, out _defaultMax);
                        }
                        else if (navigator.Name == "InitialValue")
                        {
                            // A parseable InitialValue also switches the default status to Guess;
                            // this overrides any DefaultInputStatus read earlier, and a
                            // DefaultInputStatus element that comes later overrides it in turn.
                            if (double.TryParse(navigator.Value, out _defaultInputValue))
                            {
                                _defaultInputStatus = AnalysisCalculatedParameterInputStatus.Guess;
                            }
                            else
                            {
                                // An unparseable InitialValue falls back to 1.0 and leaves the
                                // status unchanged.
                                _defaultInputValue = 1.0;
                            }
                        }
                        else
                        {
                            // skip unrecognized
                        }

                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }
        #region IDeepCopyableFrom Members

        /// <summary>
        /// Objects of another type, or null, leave this instance unchanged.
        /// </summary>
        public void CopyFrom(object o)
        {
            AnalysisCalculatedParameterDefinition other = o as AnalysisCalculatedParameterDefinition;
            if (other != null)
            {
                this._scalarId = other._scalarId;
                this._guessProhibited = other._guessProhibited;
                this._lockProhibited = other._lockProhibited;
                this._maxProhibited = other._maxProhibited;
                this._minProhibited = other._minProhibited;

                this._defaultMaxSet = other._defaultMaxSet;
                this._defaultMax = other._defaultMax;

                this._defaultMinSet = other._defaultMinSet;
                this._defaultMin = other._defaultMin;

                this._defaultInputStatus = other._defaultInputStatus;
                this._defaultInputValue = other._defaultInputValue;
                this._count = other._count;
                this._variableIdSource = other._variableIdSource;
                this._defaultLabelVisibility = other._defaultLabelVisibility;
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            AnalysisCalculatedParameterDefinition result = new AnalysisCalculatedParameterDefinition();
            result.CopyFrom(this);
            return result;
        }

        #endregion

        #region IWritable Members


        /// <summary>
        /// Raise this whenever a field is appended in FastWriteContent and add a matching version
        /// check in FastReadContent.
        /// </summary>
        private byte Version
        {
            get { return 4; }
        }
        private short ObjectTypeId
        {
            get { return 12039; }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, this.FastWriteContent, context);

            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the object type id and version header; content is read only when
            // that check passes.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int sizeOfObject;
            bool isPreReadOk = helper.PreRead(out thisVersion, out sizeOfObject);
            if (isPreReadOk)
            {
                FastReadContent(reader, thisVersion);
                helper.PostRead();
            }

            return isPreReadOk;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.ScalarId, _scalarId, TargetFormatFlags.AllFileFormats);

            writer.WriteField(entityId, Fields.GuessProhibited, _guessProhibited, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.LockProhibited, _lockProhibited, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.MaxProhibited, _maxProhibited, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.MinProhibited, _minProhibited, TargetFormatFlags.AllFileFormats);

            // The legacy format stores a presence flag before each limit; the limit itself goes to
            // every format only when set, otherwise only to V19.
            writer.WriteLegacyFormatOnly(_defaultMaxSet);
            writer.WriteField(entityId, Fields.DoubleDefaultMax, _defaultMax, _defaultMaxSet ? TargetFormatFlags.AllFileFormats : TargetFormatFlags.V19);

            writer.WriteLegacyFormatOnly(_defaultMinSet);
            writer.WriteField(entityId, Fields.DoubleDefaultMin, _defaultMin, _defaultMinSet ? TargetFormatFlags.AllFileFormats : TargetFormatFlags.V19);

            writer.WriteEnumField(entityId, Fields.AnalysisCalculatedParameterInputStatus, typeof(AnalysisCalculatedParameterInputStatus), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisCalculatedParameterInputStatus), (int)_defaultInputStatus, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.DoubleDefaultInputValue, _defaultInputValue, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.CountInt32, _count, TargetFormatFlags.AllFileFormats);
            writer.WriteEnumField(entityId, Fields.AnalysisParameterVariableIdSource, typeof(AnalysisParameterVariableIdSource), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisParameterVariableIdSource), (short)_variableIdSource, TargetFormatFlags.AllFileFormats);
            writer.WriteField(entityId, Fields.DefaultLabelVisibility, _defaultLabelVisibility, TargetFormatFlags.AllFileFormats);
        }

        private void FastReadContent(BinaryReader reader, byte thisVersion)
        {
            // Field order must match FastWriteContent exactly; reading is positional, so
            // reordering either side corrupts every later field.
            _scalarId = new Guid(reader.ReadBytes(16));
            _guessProhibited = reader.ReadBoolean();
            _lockProhibited = reader.ReadBoolean();
            _maxProhibited = reader.ReadBoolean();
            _minProhibited = reader.ReadBoolean();
            _defaultMaxSet = reader.ReadBoolean();
            _defaultMax = reader.ReadDouble();
            _defaultMinSet = reader.ReadBoolean();
            _defaultMin = reader.ReadDouble();
            _defaultInputStatus = (AnalysisCalculatedParameterInputStatus)reader.ReadInt32();
            _defaultInputValue = reader.ReadDouble();

            // Fields added in later versions get their pre-version defaults first, so older files
            // (version 1 to 3) still load with sensible values.
            _count = 1;
            // Version 2 added Count; version 1 files keep the default of 1.
            if (thisVersion > 1)
            {
                _count = reader.ReadInt32();
            }
            _variableIdSource = AnalysisParameterVariableIdSource.None;
            // Version 3 added VariableIdSource as a 16-bit value, matching the short cast used
            // when writing.
            if (thisVersion > 2)
            {
                _variableIdSource = (AnalysisParameterVariableIdSource)reader.ReadInt16();
            }
            _defaultLabelVisibility = true;
            // Version 4 added DefaultLabelVisibility; older files show the label.
            if (thisVersion > 3)
            {
                _defaultLabelVisibility = reader.ReadBoolean();
            }
        }

        #endregion
    }
    /// <summary>
    /// List of calculated parameters whose order is significant: index positions are used by the
    /// non-locked value vectors and by the binary format.
    /// </summary>
    public class AnalysisCalculatedParameters : List<AnalysisCalculatedParameter>, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        #region IDeepCopyableFromMethods

        public void CopyFrom(object o)
        {
            AnalysisCalculatedParameters other = o as AnalysisCalculatedParameters;
            // Cleared before the type check, so copying from null or a different type leaves the
            // list empty.
            Clear();
            if (other != null)
            {
                foreach (AnalysisCalculatedParameter otherParameter in other)
                {
                    // Each parameter is copied through its copy constructor so the two lists share
                    // no parameter instances.
                    AnalysisCalculatedParameter thisParameter = new AnalysisCalculatedParameter(otherParameter);
                    Add(thisParameter);
                }

            }

        }
        #endregion

        /// <summary>
        /// Copies values only, pairing entries by position; both lists must have the same length
        /// and order.
        /// </summary>
        public void CopyFromValuesOnly(AnalysisCalculatedParameters source)
        {
            CheckParameter.ForNull(source);
            CheckParameter.ForMismatchedSize(Count, source.Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].CopyFromValuesOnly(source[i]);
            }

        }

        public int NonLockedCount
        {
            get
            {
                return this.Count(parameter => !parameter.IsLocked);
            }
        }

        public int FreeCount
        {
            get
            {
                return this.Count(parameter => parameter.IsFree);
            }
        }
        public List<int> NonLockedIndices
        {
            get
            {
                var result = new List<int>();
                int index = 0;
                foreach (var parameter in this)
                {
                    if (!parameter.IsLocked)
                    {
                        result.Add(index);
                    }
                    index++;
                }
                return result;
            }
        }
        public List<int> FreeIndices
        {
            get
            {
                var result = new List<int>();
                int index = 0;
                foreach (var parameter in this)
                {
                    if (parameter.IsFree)
                    {
                        result.Add(index);
                    }
                    index++;
                }
                return result;
            }
        }

        public bool AllLocked
        {
            get
            {
                return NonLockedCount == 0;
            }
        }
        public bool AnyLocked
        {
            get
            {
                // With an empty list this is false, while AllLocked and NoneLocked are both true.
                return NonLockedCount < Count;
            }
        }
        public bool NoneLocked
        {
            get
            {
                return NonLockedCount == Count;
            }
        }

        public void CopyInputToOutput()
        {
            foreach (var parameter in this)
            {
                parameter.OutputValue = parameter.InputValue;
            }
        }
        public void SetFreeOutput(double value)
        {
            foreach (var parameter in this)
            {
                if (parameter.IsFree)
                {
                    parameter.OutputValue = value;
                }
            }
        }
        /// <summary>
        /// Assigns the values in the list to calculated parameters where they are not locked.
        /// </summary>
        /// <param name="values">Values to apply to calculated parameters.</param>
        public void SetNonLockedOutput(List<double> values)
        {
            var i = 0;
            foreach (var parameter in this)
            {
                if (!parameter.IsLocked && i < values.Count)
                {
                    parameter.OutputValue = values[i++];
                }
            }
        }

        /// <summary>
        /// Assigns the values in the list to calculated parameters where they are not locked.
        /// </summary>
        /// <param name="values">Values to apply to calculated parameters.</param>
        public void SetNonLockedOutput(TAVector values)
        {
            var i = 0;
            foreach (var parameter in this)
            {
                if (!parameter.IsLocked && i < values.Count)
                {
                    parameter.OutputValue = values[i++];
                }
            }
        }

        /// <summary>
        /// Produces the inverse of SetNonLockedOutput: a vector of length NonLockedCount holding
        /// the unlocked outputs in list order.
        /// </summary>
        public TAVector GetNonLockedOutput()
        {
            var result = new TAVector(NonLockedCount);
            int i = 0;
            foreach (var parameter in this)
            {
                if (!parameter.IsLocked)
                {
                    result[i++] = parameter.OutputValue;
                }
            }
            return result;
        }
        /// <summary>
        /// Some equation are less stable when their variables range over several orders of magnitude.
        /// To deal with those cases, the solver may move values out of their entered range.
        /// When it does, we need to bring them back in range before they are displayed to the user.
        /// Unfortunately, we need to keep values out of range while the particle filter and
        /// MarQuardt station is running so that solution paths are not prematurely closed.
        /// Hence, this method is not part of the standard curve fitting code.
        /// </summary>
        public void EnsureUnlockedOutputValuesInRange()
        {
            foreach (var parameter in this)
            {
                if (!parameter.IsLocked)
                {
                    parameter.EnsureOutputValueInRange();
                }
            }
        }

        /// <summary>
        /// Returns the first match by reference, or -1 when absent.
        /// </summary>
        public int IndexOf(Scalar scalar)
        {
            int result = -1;
            for (int i = 0; i < Count && result == -1; i++)
            {
                if (this[i].Scalar == scalar)
                {
                    result = i;
                }
            }
            return result;
        }

        public int IndexOf(Guid scalarId)
        {
            int result = -1;
            for (int i = 0; i < Count && result == -1; i++)
            {
                // Assumes every parameter has a non-null Scalar.
                if (this[i].Scalar.Id == scalarId)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when no saved default exists for this name; deserialization errors
        /// propagate to the caller after the stream is closed.
        /// </summary>
        public bool LoadDefault(string name)
        {
            bool result = false;
            // Each name maps to its own file in the per-user profile "Analysis" folder, e.g. name
            // "Peak" gives "AnalysisParameters Peak.TAAnalysis".
            var fileName = DefaultFileName(name);
            if (File.Exists(fileName))
            {
                Stream stream = null;
                try
                {
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    var serializer = new FastBinaryFormatter();
                    serializer.FastDeserialize(stream, this, null);
                    result = true;
                }
                finally
                {
                    if (stream != null)
                        stream.Close();
                }
            }
            return result;
        }
        public void SaveAsDefault(string name)
        {
            var fileName = DefaultFileName(name);
            Stream stream = null;
            try
            {
                // Create truncates an existing file, so no old trailing bytes remain after the new
                // content.
                stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                var serializer = new FastBinaryFormatter();
                serializer.FastSerialize(stream, this, null);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        private string DefaultFileName(string name)
        {
            return Path.Combine(App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "Analysis"),
                                string.Format("AnalysisParameters {0}.TAAnalysis", name));
        }

        #region IWritable Members

        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            get { return 12043; }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, this.FastWriteContent, context);

            return entityId;
        }


        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int sizeOfObject;
            bool isPreReadOk = helper.PreRead(out thisVersion, out sizeOfObject);
            if (isPreReadOk)
            {
                FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return isPreReadOk;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int count = this.Count;
            // The count precedes the items in the legacy format and is what FastReadContent reads
            // first.
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                EntityId entityId2 = (EntityId)this[i].Write(writer, context);
                // The position is recorded only in memory so the parameter order can be restored
                // there.
                writer.WriteField(entityId2, Fields.PositionInParent, i, TargetFormatFlags.InMemory);
                writer.WriteField<Immutable2.Field<long>>(entityId, Fields.AnalysisCalculatedParameter, entityId2);
            }

        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reading replaces the whole list rather than appending to it.
            Clear();


            int count = reader.ReadInt32();
            for (int index = 0; index < count; index++)
            {
                var p = new AnalysisCalculatedParameter();
                p.Read(reader, log, o);
                base.Add(p);
            }
        }


        #endregion
    }

    /// <summary>
    /// Presents one calculated parameter as a list-view row and routes edits back to it and its
    /// analysis step.
    /// </summary>
    public class AnalysisCalculatedParameterWrapper : IObjectList, IAnalysisParameter
    {
        private readonly AnalysisModel _model;
        private readonly AnalysisCalculatedParameter _parameter;

        private Color _backgroundColor = Color.Empty;

        private readonly IVariableDisplay _variable;
        private readonly IVariablePreferences _preferences;
        private readonly List<AnalysisListViewColumns> _columnTypes;
        private readonly IAnalysisToolWindow _owner;

        private bool _visible = true;

        public AnalysisCalculatedParameterWrapper(AnalysisModel model, AnalysisCalculatedParameter parameter, IVariablePreferences preferences, List<AnalysisListViewColumns> columnTypes, IAnalysisToolWindow owner)
        {
            CheckParameter.ForNull(model);
            CheckParameter.ForNull(parameter);
            CheckParameter.ForNull(preferences);
            // Scalar is checked up front because the row accessors dereference it without further
            // checks.
            CheckParameter.ForNull(parameter.Scalar);

            _model = model;
            _preferences = preferences;
            _columnTypes = columnTypes;
            _owner = owner;
            _parameter = parameter;
            _variable = parameter.Variable;

            UpdateImageIndex();
        }


        #region Methods
        /// <summary>
        /// The first cell in the row will contain the IsLocked image. Clicking on the image
        /// toggles its state and calls this method to change the flag.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _parameter.InputStatus == AnalysisCalculatedParameterInputStatus.Locked;
            }
            set
            {
                _parameter.InputStatus = value ? AnalysisCalculatedParameterInputStatus.Locked : AnalysisCalculatedParameterInputStatus.Free;
                UpdateImageIndex();
            }
        }
        /// <summary>
        /// Setting false locks the parameter; setting true frees it, clearing any Guess state.
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                return _parameter.InputStatus == AnalysisCalculatedParameterInputStatus.Free;
            }
            set
            {
                _parameter.InputStatus = !value ? AnalysisCalculatedParameterInputStatus.Locked : AnalysisCalculatedParameterInputStatus.Free;
                UpdateImageIndex();
            }
        }
        public bool IsUnlockedWithHint
        {
            get
            {
                return _parameter.InputStatus == AnalysisCalculatedParameterInputStatus.Guess;
            }
            set
            {
                // Clearing the hint returns the parameter to Free, not to Locked.
                _parameter.InputStatus = value ? AnalysisCalculatedParameterInputStatus.Guess : AnalysisCalculatedParameterInputStatus.Free;
                UpdateImageIndex();
            }
        }

        public bool CanLock
        {
            get
            {
                return _parameter.CanLock;
            }
        }
        public bool CanUnlock
        {
            get
            {
                return _parameter.CanUnlock;
            }
        }
        public bool CanGuess
        {
            get
            {
                return _parameter.CanGuess;
            }

        }

        #endregion

        public AnalysisCalculatedParameter Parameter
        {
            // this is needed for cutting, copying, pasting
            get { return _parameter; }
        }


        #region IObjectList Implementation
        /// <summary>
        /// Gets the data to show for the given column in our list.
        /// </summary>
        /// <remarks>
        /// Note that we 'hide' a lot of stuff in the first 'blank' column...
        /// </remarks>
        /// <param name="i">Index of a column within the parent list.</param>
        /// <returns>Data to show for the given column.</returns>
        public object GetColumnObjectData(int i)
        {
            if (_parameter != null && _variable != null)
            {
                // Throws when i is outside the column type list given to the constructor.
                switch (_columnTypes[i])
                {
                    case AnalysisListViewColumns.Name:
                        if (_parameter.Scalar.Visible)
                        {
                            return _variable.GetCurrentName(null, null, null);
                        }
                        else
                        {
                            return string.Empty;
                        }
                    case AnalysisListViewColumns.Blank:
                        return string.Empty;

                    default:
                        // Value columns return a wrapper that reads its text later through
                        // GetValue with this column index.
                        return new AnalysisParameterValue(this, i);
                }
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets the data to show for the given column in our list.
        /// </summary>
        /// <remarks>
        /// Note that we 'hide' a lot of stuff in the first 'blank' column...
        /// </remarks>
        /// <param name="i">Index of a column within the parent list.</param>
        /// <param name="newValue">Data from edit to store.</param>
        /// <returns><c>True</c> if data accepted.</returns>
        public bool SetColumnObjectData(int i, object newValue)
        {
            bool result = true;
            // Column 0 and non-numeric scalars accept no edits but still report success and notify
            // the owner.
            if (i > 0 && _parameter.Scalar.IsNumeric)
            {
                var s = newValue as string;
                if (s != null)
                {
                    s = s.Trim();
                    // An empty entry clears the Minimum or Maximum limit; for other columns it is
                    // ignored.
                    if (s.Length == 0)
                    {
                        switch (_columnTypes[i])
                        {
                            case AnalysisListViewColumns.Minimum:
                                _parameter.MinSet = false;
                                break;
                            case AnalysisListViewColumns.Maximum:
                                _parameter.MaxSet = false;
                                break;
                        }
                    }
                    else
                    {

                        // The variable must also implement IVariableParse; otherwise this cast
                        // yields null and parsing throws.
                        var variable = _variable as IVariableParse;
                        double temp;
                        NumberParseErrorCode errorCode;
                        if (variable.TryParse(s, _preferences, null, out temp, out errorCode))
                        {
                            switch (_columnTypes[i])
                            {
                                case AnalysisListViewColumns.InputValue:
                                    if (_parameter.Scalar.IsNumeric)
                                    {
                                        // The step ignores parameter changes during this
                                        // assignment; an exception here would leave the flag set.
                                        _model.Step.IgnoreParameterChanges = true;
                                        _parameter.InputValue = temp;
                                        _model.Step.IgnoreParameterChanges = false;
                                    }
                                    break;
                                case AnalysisListViewColumns.OutputValue:
                                    if (_parameter.Scalar.IsNumeric)
                                    {
                                        // Editing an output value sets DontRerun so the step is
                                        // not recalculated from this edit.
                                        _model.Step.DontRerun = true;
                                        _parameter.OutputValue = temp;
                                        _model.Step.DontRerun = false;
                                    }
                                    break;
                                case AnalysisListViewColumns.Minimum:
                                    {
                                        _model.Step.IgnoreParameterChanges = true;
                                        _parameter.Min = temp;
                                        // The value is stored before MinSet, so the limit is
                                        // marked as set only once it holds the entered value.
                                        _parameter.MinSet = true;
                                        _model.Step.IgnoreParameterChanges = false;
                                    }
                                    break;
                                case AnalysisListViewColumns.Maximum:
                                    {
                                        _model.Step.IgnoreParameterChanges = true;
                                        _parameter.Max = temp;
                                        _parameter.MaxSet = true;
                                        _model.Step.IgnoreParameterChanges = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            // The owner is notified after every edit attempt, including rejected or ignored ones.
            if (_owner != null)
            {
                _owner.ParameterAdjusted();
            }
            return result;
        }

        /// <summary>
        /// Gets the background color of the row.
        /// </summary>
        /// <returns>Background color of current row.</returns>
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
            }
        }
        public int ImageIndex
        {
            get
            {
                // Hidden scalars use image 3; otherwise the input status number selects the image,
                // so the enum values must match the image list order.
                return _parameter.Scalar.Visible ? (int)_parameter.InputStatus : 3; 
            }
            set
            {
                // do nothing
            }
        }
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }
        private void UpdateImageIndex()
        {
        }
        #endregion

        #region IAnalysisParameter Members

        public string GetValue(int index, ValueIncludesUnits includeUnits)
        {
            if (_parameter != null && _variable != null)
            {
                switch (_columnTypes[index])
                {
                    case AnalysisListViewColumns.InputValue:
                        if (_parameter.Scalar.Visible)
                        {
                            // A free parameter has no input value to show; only locked or guessed
                            // ones display it.
                            if (_parameter.Scalar.IsNumeric && !_parameter.IsFree)
                            {
                                var result = _variable.Format(_parameter.InputValue, _preferences, null, false, 0, false);
                                if (includeUnits == ValueIncludesUnits.Yes)
                                {
                                    return string.Format("{0} {1}", result, _variable.GetCurrentUnits(_preferences, null));
                                }
                                else
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    case AnalysisListViewColumns.OutputValue:
                        if (_parameter.Scalar.Visible)
                        {
                            if (_parameter.Scalar.IsNumeric)
                            {
                                var result = _variable.Format(_parameter.OutputValue, _preferences, null, false, 0, false);
                                if (includeUnits == ValueIncludesUnits.Yes)
                                {
                                    return string.Format("{0} {1}", result, _variable.GetCurrentUnits(_preferences, null));
                                }
                                else
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    case AnalysisListViewColumns.Minimum:
                        if (_parameter.Scalar.Visible)
                        {
                            // Limits are hidden for locked parameters, matching GetCanEdit, which
                            // makes them read-only.
                            if (_parameter.MinSet && !_parameter.IsLocked)
                            {
                                return _variable.Format(_parameter.Min, _preferences, null, false, 0, false);
                            }
                        }
                        break;
                    case AnalysisListViewColumns.Maximum:
                        if (_parameter.Scalar.Visible)
                        {
                            if (_parameter.MaxSet && !_parameter.IsLocked)
                            {
                                return _variable.Format(_parameter.Max, _preferences, null, false, 0, false);
                            }
                        }
                        break;
                }
            }
            return string.Empty;
        }

        public bool GetCanEdit(int index)
        {
            bool result = false;
            if (_parameter != null && _variable != null)
            {
                switch (_columnTypes[index])
                {
                    case AnalysisListViewColumns.InputValue:
                        // Input values are editable only when the parameter is locked or guessed.
                        result = !_parameter.IsFree;
                        break;
                    case AnalysisListViewColumns.OutputValue:
                        result = true;
                        break;
                    case AnalysisListViewColumns.Minimum:
                        result = _parameter.CanEditMin && !_parameter.IsLocked;
                        break;
                    case AnalysisListViewColumns.Maximum:
                        result = _parameter.CanEditMax && !_parameter.IsLocked;
                        break;
                }
            }
            return result;
        }

        #endregion
    }

}
