#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.CommonComponents.Variables;

#endregion Using Directives

namespace CalroVex.CommonComponents.ResultsHandler
{

    /// <summary>
    /// Summary description for ResultsColumn.
    /// </summary>
    public sealed class ResultsColumn : IDeepCopyableFrom, IVeryFastSerializable
    {
        #region Protected members

        private bool _active;
        private int _count;
        private int _capacity;
        private DefaultValueType _defaultValue;
        private ResultsColumnFlags _flags;
        private bool _isNumeric;
        private ValueStorageType _storageType;
        private ResultsValueFlagsList _theFlags;
        private ValueListBase _theValues;
        private Guid _variableId;
        private CommentList _comments = new CommentList();
        private ResultsZone _zone;

        #endregion Protected members

        #region Private members

        #region Cached statistics

        private bool _statsDirty = true;
        private double _min;
        private double _max;
        private double _mean;

        #endregion Cached statistics

        #endregion Private members

        #region Public interface

        #region Properties

        /// <summary>
        /// This function tells the user what storage type
        /// is the actual data stored for this column.
        /// </summary>
        public ValueStorageType StorageType
        {
            get
            {
                return _storageType;
            }
        }

        /// <summary>
        /// This function returns the Variable Id for this column
        /// </summary>
        public Guid VariableId
        {
            get
            {
                return _variableId;
            }
            internal set
            {
                _variableId = value;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public int Count
        {
            get
            {
                if (Active)
                {
                    Debug.Assert((_theValues.Count == _theFlags.Count), "top");
                }
                return _count;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public int Capacity
        {
            get
            {
                if (Active)
                {
                    return _theValues.Capacity;
                }
                else
                {
                    return _capacity;
                }
            }
            set
            {
                // Capacity must be between 0 and 10,000,000.
                CheckParameter.ForOutOfRange(value, 0, 10000000, null);
                if (Active)
                {
                    _theFlags.Capacity = value;
                    _theValues.Capacity = value;
                    Debug.Assert((_theValues.Count == _theFlags.Count), "Arrays out of synch");
                }
                // If column is not active, save the capacity information till
                // we become active
                _capacity = value;
            }
        }

        /// <summary>
        /// This tells whether the values can be considered to be numeric (double).
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                return _isNumeric;
            }
        }

        /// <summary>
        ///  When customers Get a column from one runsegment, they
        /// might not want to get that data, since the column may be unactive,
        /// but they would like to know so that they can Set values.  Neither
        /// operation will actually cause the column to become active unless
        /// they actually Get or Set a value.
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            internal set
            {
                // Activation builds empty lists and then re-adds the points counted while inactive
                // as default values, so Count is the same before and after.
                bool oldActive = _active;
                _active = value;

                // Activate list
                if (_active && !oldActive)
                {
                    // Create the list of values depending on the type
                    // coming in.
                    CreateValueList();

                    // Create RFV list
                    _theFlags = new ResultsValueFlagsList();

                    // Initialize to same where we started.
                    // We delay this till here.
                    if (_capacity > 0)
                    {
                        _theValues.Capacity = _capacity;
                        _theFlags.Capacity = _capacity;
                    }

                    // _count is reset because AddDefaultValue goes through Insert, which adds to
                    // _count again. Without the reset the count would double.
                    int oldCount = _count;
                    _count = 0;

                    if (oldCount > 0)
                    {
                        // Add0 to make things match
                        AddDefaultValue(oldCount);
                    }
                    // New lists mean the cached statistics no longer apply.
                    _statsDirty = true;
                }
                else if (!_active)
                {
                    // Deactivate the column.  List won't be destroyed,
                    // so any attempts to get info off of it will succeed
                    // since Active is false.
                    _theValues = null;
                    _theFlags = null;
                }
            }
        }
        // end property

        /// <summary>
        /// returns you the list of comments for this point
        /// </summary>
        public CommentList Comments
        {
            // build your own list
            get
            {

                // A clone is returned, so changes the caller makes do not reach the column's own
                // list.
                return (CommentList)_comments.Clone();
            }
            // set from list
            internal set
            {
                CheckParameter.ForNull(value, null);

                _comments = value;
                // The HasComments column flag is kept in step with whether the list is empty.
                _flags.HasComments = (_comments.Count > 0);
            }
        }

        /// <summary>
        /// DefaultValue
        ///
        /// This read-only property indicates what this column's
        /// DefaultValue is.  The DefaultValue is either Zero or
        /// Unknown.  This information can be used when constructing
        /// a column.  A smart storing class would not store an all
        /// default column, but could use this information to reconstruct
        /// when reading back in.
        /// </summary>
        internal DefaultValueType DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
            }
        }
        // end property DefaultValue

        /// <summary>
        /// Tells you the flags for this result.
        /// </summary>
        public ResultsColumnFlags Flags
        {
            get
            {
                return (_flags);
            }
            set
            {
                _flags = value;
            }
        }

        /// <summary>
        /// Is this column calculated instead of recorded?  This
        /// tells you that you can make a SetDirty call on this
        /// column because the value is always re-calculatable from
        ///  other columns.
        /// </summary>
        public bool Calculated
        {
            get
            {
                return (_flags.Calculated);
            }
            set
            {
                _flags.Calculated = value;
            }
        }

        /// <summary>
        /// The inverse of Stored
        /// </summary>
        public bool NotStoredWithFile
        {
            get
            {
                return (_flags.NotStoredWithFile);
            }
            set
            {
                _flags.NotStoredWithFile = value;
            }
        }

        /// <summary>
        /// Is this column Stored or recalculated when opened.
        /// </summary>
        public bool StoredWithFile
        {
            get
            {
                return (_flags.StoredWithFile);
            }
            set
            {
                _flags.StoredWithFile = value;
            }
        }

        public bool HiddenFromUser
        {
            get
            {
                return (_flags.HiddenFromUser);
            }
            set
            {
                _flags.HiddenFromUser = value;
            }
        }

        public bool VisibleToUser
        {
            get
            {
                return (_flags.VisibleToUser);
            }
            set
            {
                _flags.VisibleToUser = value;
            }
        }

        /// <summary>
        /// has the data been modified?
        /// </summary>
        public bool StatsDirty
        {
            get
            {
                return _statsDirty;
            }
        }

        /// <summary>
        /// ObjectTypeId and Version are written in the serialization header. FastReadContent
        /// compares the stored version against thresholds up to 5, so a new field needs a higher
        /// Version and a new check in the reader.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 8448;
            }
        }

        private byte Version
        {
            get
            {
                return 6;
            }
        }
        #endregion Properties

        #region Constructors
        public ResultsColumn()
        {
            // No implementation required
        }

        internal ResultsColumn(ResultsZone zone)
        {
            _zone = zone;
        }

        /// <summary>
        /// This constructor should normally only be used by the
        ///  ResultsZone class in response to a SegmentDefinition
        /// which contains column information.
        /// </summary>
        /// <param name="variableId">What variable does this column correspond to.</param>
        /// <param name="storageType">The type of data stored for this variable or column</param>
        public ResultsColumn(Guid variableId, ValueStorageType storageType)
            : this()
        {
            // Mark who we are
            _variableId = variableId;

            // Capture storageType recived from caller.
            _storageType = storageType;

            // A temporary list is built only to learn whether the storage type is numeric. The
            // real list is created on activation.
            ValueList vl = new ValueList(storageType);
            _isNumeric = vl.IsNumeric;
        }

        /// <summary>
        /// Copy constructor.  This will use the basice=c = operator, so everything
        /// is copied, with the exception of the ValueList.  For that, we run
        /// through a list of numbers of points you want copied over.  (For example,
        /// you can use this to copy only 5 points from one column to another.)
        /// </summary>
        /// <param name="source"></param>
        public ResultsColumn(ResultsColumn source, List<int> pointNumbers)
            : this()
        {

            CopyFrom(source, pointNumbers);
        }

        #endregion Constructors

        /// <summary>
        /// This method allows you to totally empty out the column.
        /// </summary>
        public void Clear()
        {
            // Count and capacity are zeroed before deactivating, so a later activation re-adds no
            // default points.
            _count = 0;
            _capacity = 0;
            Active = false;
            _statsDirty = true;

            Debug.Assert((Count == 0), "Clear did not work in Column");
        }

        /// <summary>
        /// This method will remove the point from the Flags and the Values
        /// </summary>
        /// <param name="pointNumber"></param>
        public void RemoveAt(int pointNumber)
        {
            RemoveRange(pointNumber, 1);
        }

        /// <summary>
        /// This method will remove a certain number of points from the
        /// Flags and the Values.
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="numberToRemove"></param>
        public void RemoveRange(int pointNumber, int numberToRemove)
        {
            // The count drops even while the column is inactive, because an inactive column keeps
            // only its count.
            _count -= numberToRemove;
            if (Active)
            {
                _theFlags.RemoveRange(pointNumber, numberToRemove);
                _theValues.RemoveRange(pointNumber, numberToRemove);
                _statsDirty = true;

                Debug.Assert((Count == _theFlags.Count), "Remove did not work in Column");
                Debug.Assert((Count == _theValues.Count), "Remove did not work in Column");
            }
        }

        /// <summary>
        /// Removes the entries an interrupted insert left at pointNumber beyond the count.
        /// </summary>
        internal void RemoveUncounted(int pointNumber)
        {
            if (Active)
            {
                _theFlags.RemoveRange(pointNumber, _theFlags.Count - _count);
                _theValues.RemoveRange(pointNumber, _theValues.Count - _count);
            }
        }

        #region ADD methods

        /// <summary>
        /// float version of add
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(double newValue)
        {
            // Count is read before Insert, and Insert may activate the column first. Activation
            // keeps Count unchanged, so the value is appended at the end.
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        // end method Add double

        /// <summary>
        /// This version of add is used to add a float value
        /// to the column list.  We also wish to prove to the
        /// compiler by virtue of YET ANOTHER unique member function
        /// prototype that this type, FLOAT, is supported by
        /// ResultsColumn.
        /// </summary>
        /// <param name="newValue">float value to add.</param>
        public void Add(float newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(long newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(bool newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(DateTime newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(string newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(Guid newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(int newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newValue"></param>
        public void Add(Int16 newValue)
        {
            int pointNumber = Count;
            Insert(pointNumber, newValue);
        }

        #endregion ADD methods
        #region Insert

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, double newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, double newValue, int numberToInsert)
        {
            // Any insert activates the column first. If points were counted while it was inactive,
            // activation materializes them as defaults before the new points go in.
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            double value = newValue;
            // A NaN is stored as 0 with the Undefined flag set. GetDouble turns it back into NaN.
            if (Double.IsNaN(value))
            {
                value = 0.0;
                valueFlags.Undefined = true;
            }

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                // Every copy gets the same flag settings. Flags and values are inserted at the
                // same index so the two lists stay aligned.
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, value);

                // For calculated columns, new points are marked dirty. SetValueDirty only changes
                // a point whose flags read Clean.
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, float newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, float newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            float value = newValue;
            if (float.IsNaN(value))
            {
                value = 0.0f;
                valueFlags.Undefined = true;
            }

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, value);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, long newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, long newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, bool newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, bool newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, DateTime newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, DateTime newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, string newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, string newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, Guid newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, Guid newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, int newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, int newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, Int16 newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void Insert(int pointNumber, Int16 newValue, int numberToInsert)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags;

            valueFlags = new ResultsValueFlags();

            // Loop through once for each copy we need to insert.
            for (int i = 0; i < numberToInsert; ++i)
            {
                _theFlags.Insert(pointNumber + i, valueFlags);
                _theValues.Insert(pointNumber + i, newValue);

                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;

            Debug.Assert((Count == _theFlags.Count), "Count does not match Flags into count");
            Debug.Assert((Count == _theValues.Count), "Count does not match values into count");
        }
        #endregion Insert methods

        /// <summary>
        /// Inserts a Default Value (Zero or Unknown, depends on _defaultvalue)
        /// </summary>
        /// <param name="pointNumber"></param>
        public void InsertDefaultValue(int pointNumber)
        {
            InsertDefaultValue(pointNumber, 1);
        }

        /// <summary>
        /// Inserts a Default Value number of times.
        /// </summary>
        /// <param name="pointNumber"></param>
        public void InsertDefaultValue(int pointNumber, int numberToAdd)
        {
            // While the column is inactive, only the count grows. The default values are created
            // later, when the column is activated.
            if (Active)
            {
                switch (_storageType)
                {
                    case ValueStorageType.Long:
                        {
                            Insert(pointNumber, (long)0, numberToAdd);
                        }
                        break;

                    case ValueStorageType.Double:
                        {
                            // The Unknown default inserts NaN, so those points end up flagged
                            // Undefined with a stored 0.
                            Insert(pointNumber, (_defaultValue == DefaultValueType.Unknown) ? double.NaN : 0.0, numberToAdd);
                        }
                        break;

                    case ValueStorageType.Float:
                        {
                            Insert(pointNumber, (_defaultValue == DefaultValueType.Unknown) ? float.NaN : 0.0f, numberToAdd);
                        }
                        break;

                    case ValueStorageType.Bool:
                        {
                            Insert(pointNumber, false, numberToAdd);
                        }
                        break;

                    case ValueStorageType.DateTime:
                        {
                            // The DateTime default is the current time when the point is inserted,
                            // not a fixed value.
                            Insert(pointNumber, DateTime.Now, numberToAdd);
                        }
                        break;

                    case ValueStorageType.String:
                        {
                            Insert(pointNumber, String.Empty, numberToAdd);
                        }
                        break;

                    case ValueStorageType.Guid:
                        {
                            Insert(pointNumber, Guid.Empty, numberToAdd);
                        }
                        break;
                    case ValueStorageType.Int:
                        {
                            Insert(pointNumber, (int)0, numberToAdd);
                        }
                        break;
                    case ValueStorageType.Int16:
                        {
                            Insert(pointNumber, (Int16)0, numberToAdd);
                        }
                        break;
                    default:
                        {
                            throw new ArgumentException(ExceptionResources.BadStorageType);
                        }
                }
            }
            else
            {
                _count += numberToAdd;
            }
        }

        /// <summary>
        /// Adds a Default Value (Zero or Unknown, depends on _defaultvalue)
        /// </summary>
        public void AddDefaultValue()
        {
            InsertDefaultValue(Count, 1);
        }

        /// <summary>
        /// Adds a Default Value number of times.
        /// </summary>
        public void AddDefaultValue(int numberToAdd)
        {
            InsertDefaultValue(Count, numberToAdd);
        }

        #region SET METHODS

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, double newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            double tempValue = newValue;
            // The flags are copied out, changed, and written back. Changing the copy alone would
            // not update the list.
            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            if (Double.IsNaN(tempValue))
            {
                tempValue = 0;
                valueFlags.Undefined = true;
            }
            else
            {
                valueFlags.Defined = true;
            }
            // Every value that is set is also marked Clean, meaning it no longer needs
            // recalculating.
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="startPointNumber"></param>
        /// <param name="pointCount"></param>
        /// <param name="newValues"></param>
        public void SetValues(int startPointNumber, int pointCount, double[] newValues)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // The copy is made only when the first NaN is found. This leaves the caller's array
            // unchanged and avoids copying when no NaN is present.
            double[] pointTempValues = null;

            for (int i = 0; i < pointCount; ++i)
            {
                ResultsValueFlags valueFlags = _theFlags[startPointNumber + i];
                if (double.IsNaN(newValues[i]))
                {
                    if (pointTempValues == null)
                    {
                        pointTempValues = new double[pointCount];
                        for (int j = 0; j < pointCount; ++j)
                        {
                            pointTempValues[j] = newValues[j];
                        }
                    }

                    valueFlags.Undefined = true;
                    // The NaN is replaced by 0 in the copy, to match SetValue.
                    pointTempValues[i] = 0;
                }
                else
                {
                    valueFlags.Defined = true;
                }
                valueFlags.Clean = true;
                _theFlags[startPointNumber + i] = valueFlags;
            }

            //Set value
            if (pointTempValues != null)
            {
                _theValues.SetValues(startPointNumber, pointCount, pointTempValues);
            }
            else
            {
                _theValues.SetValues(startPointNumber, pointCount, newValues);
            }
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, float newValue)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            float tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            if (float.IsNaN(tempValue))
            {
                tempValue = 0;
                valueFlags.Undefined = true;
            }
            else
            {
                valueFlags.Defined = true;
            }
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, long newValue)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            long tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, bool newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }
            // Check params
            bool tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, DateTime newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            DateTime tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            // DateTime.MinValue is treated as "undefined", but it is still stored as given.
            if (tempValue == DateTime.MinValue)
            {
                valueFlags.Undefined = true;
            }
            else
            {
                valueFlags.Defined = true;
            }
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, string newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            string tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, Guid newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            System.Guid tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, int newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            int tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="newValue"></param>
        public void SetValue(int pointNumber, Int16 newValue)
        {
            // Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // Check params
            Int16 tempValue = newValue;
            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            valueFlags.Defined = true;
            valueFlags.Clean = true;

            // Set value
            _theValues.SetValue(pointNumber, tempValue);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        #endregion SET

        #region GET METHODS

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public double GetDouble(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            double value = _theValues.GetDouble(pointNumber);
            // The stored value of an undefined point is 0, so NaN is returned in its place.
            if (_theFlags[pointNumber].Undefined)
                value = double.NaN;
            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public double[] GetDoubles(int pointNumber, int count)
        {
            return GetDoubles(pointNumber, count, true);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public double[] GetDoubles(int pointNumber, int count, bool checkForUndefined)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            // When checkForUndefined is false, undefined points come back as their stored 0
            // values.
            double[] values = _theValues.GetDoubles(pointNumber, count);
            if (checkForUndefined)
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_theFlags[pointNumber + i].Undefined)
                    {
                        values[i] = double.NaN;
                    }
                }
            }
            return values;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public float GetFloat(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            float value = _theValues.GetFloat(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                value = float.NaN;
            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public long GetLong(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            long value = _theValues.GetLong(pointNumber);
            // Integer, bool and Guid types have no NaN, so reading an undefined point throws
            // instead.
            if (_theFlags[pointNumber].Undefined)
                throw new Exception(ExceptionResources.BadGetUndefinedValue);

            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public bool GetBool(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            bool value = _theValues.GetBool(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                throw new Exception(ExceptionResources.BadGetUndefinedValue);

            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public DateTime GetDateTime(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            DateTime value = _theValues.GetDateTime(pointNumber);
            // DateTime reads return MinValue for undefined points, and GetString returns an empty
            // string.
            if (_theFlags[pointNumber].Undefined)
                value = DateTime.MinValue;
            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public string GetString(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            string value = _theValues.GetString(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                value = String.Empty;
            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public Guid GetGuid(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            Guid value = _theValues.GetGuid(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                throw new Exception(ExceptionResources.BadGetUndefinedValue);

            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public int GetInt(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            int value = _theValues.GetInt(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                throw new Exception(ExceptionResources.BadGetUndefinedValue);

            return value;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public Int16 GetShort(int pointNumber)
        {
            //Activate if needed
            if (!Active)
            {
                Active = true;
            }

            Int16 value = _theValues.GetShort(pointNumber);
            if (_theFlags[pointNumber].Undefined)
                throw new Exception(ExceptionResources.BadGetUndefinedValue);

            return value;
        }

        public double GetNumericValue(int pointNumber)
        {
            return GetDouble(pointNumber);
        }

        #endregion GET METHODS

        /// <summary>
        /// get modified flag
        /// </summary>
        public bool GetValueModifiedSinceCreation(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].ModifiedSinceCreation;
        }

        /// <summary>
        /// set modified flag
        /// </summary>
        public void SetValueModifiedSinceCreation(int pointNumber, bool modified)
        {
            if (!Active)
            {
                Active = true;
            }
            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.ModifiedSinceCreation = modified;
            _theFlags[pointNumber] = valueFlags;
        }

        // recreation flags...
        /// <summary>
        /// does this point have valid results?
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public bool GetValueDefined(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Defined;
        }

        /// <summary>
        /// tells that this single point's results are defined
        /// </summary>
        /// <param name="pointNumber"></param>
        public void SetValueDefined(int pointNumber)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.Defined = true;
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// This enhancement provides the interface to the new flags
        /// added to indicate hidden values.  The Hidden value is different than the
        /// Invalid value in that Invalid means the value should not be counted or
        /// used in calculations.  Hidden should not be displayed to the user.
        /// Hidden and invalid can both be true at the same. Please understand that Hidden does not equate
        /// to not defined
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public bool GetValueHidden(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }
            return _theFlags[pointNumber].Hidden;
        }

        /// <summary>
        /// returns a bool indicating whether
        /// it had to set a value or not
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="hidden"></param>
        /// <returns>true if it changed the value of the hidden flag</returns>
        public bool SetValueHidden(int pointNumber, bool hidden)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags rvf = _theFlags[pointNumber];

            // The result is true only when the flag actually changed. The statistics are marked
            // dirty either way.
            bool rc = !(rvf.Hidden == hidden);
            if (rc)
            {
                rvf.Hidden = hidden;
                _theFlags[pointNumber] = rvf;
            }

            _statsDirty = true;

            return rc;
        }

        /// <summary>
        /// sets all the given cycles to hidden
        /// </summary>
        public bool SetValuesHidden(int startPointNumber, int count, bool hidden)
        {
            // Unhiding points on an inactive column has nothing to change. It returns false
            // without creating lists.
            if (!Active && !hidden)
            {
                return false;
            }
            else if (!Active)
            {
                Active = true;
            }

            bool hasSetted = false;
            for (int i = 0; i < count; i++)
            {
                ResultsValueFlags rvf = _theFlags[i + startPointNumber];
                if (!(rvf.Hidden == hidden))
                {
                    hasSetted = true;
                    rvf.Hidden = hidden;
                    _theFlags[i + startPointNumber] = rvf;
                }
            }
            _statsDirty = true;
            return hasSetted;
        }

        /// <summary>
        /// This function allows the user to get the hidden state
        /// of more than one point at a time.  With modernized
        /// flags structures, you can't get the hidden flags at once.
        /// For this case, we return a bool array with the same
        /// number of positions filled in as you requested.
        /// </summary>
        /// <param name="pointNumber">point to start at</param>
        /// <param name="count">quantity of points to retrieve</param>
        /// <returns></returns>
        public bool[] GetValueHidden(int pointNumber, int count)
        {
            if (!Active)
            {
                Active = true;
            }

            bool[] retValue = new bool[count];
            for (int i = 0; i < count; ++i)
            {
                retValue[i] = _theFlags[pointNumber + i].Hidden;
            }
            return retValue;
        }

        /// <summary>
        /// Is this value undefined?
        /// </summary>
        public bool GetValueUndefined(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Undefined;
        }

        /// <summary>
        /// This value has no valid results available
        /// </summary>
        public void SetValueUndefined(int pointNumber)
        {
            if (!Active) { Active = true; }

            // Set undefind flag and set value to zero so that
            // any calculations will happily produce zeros
            ResultsValueFlags valueFlags = this._theFlags[pointNumber];

            valueFlags.Undefined = true;

            _theFlags[pointNumber] = valueFlags;
            // The value is zeroed as well, so calculations that read the raw value get 0.
            _theValues.MakeValueZero(pointNumber);
            _statsDirty = true;
        }

        /// <summary>
        ///  returns whether DoCalc has been called
        /// </summary>
        public bool GetValueClean(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Clean;
        }

        /// <summary>
        /// Makes this point appear as if DoCalc has been
        /// called on it.
        /// </summary>
        public void SetValueClean(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = this._theFlags[pointNumber];

            // Only a point that is dirty is switched to clean.
            if (valueFlags.Dirty)
            {
                valueFlags.Clean = true;

                _theFlags[pointNumber] = valueFlags;
            }
            _statsDirty = true;
        }

        /// <summary>
        /// Returns whether DoCalc needs to be called on this value.
        /// </summary>
        public bool GetValueDirty(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Dirty;
        }

        /// <summary>
        /// Gets the DIRTY values for this column from a range
        /// to another range all of which might be different.
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool[] GetValuesDirty(int pointNumber, int count)
        {
            if (!Active)
            {
                Active = true;
            }

            bool[] dirtyArray = new bool[count];
            for (int i = 0; i < count; ++i)
            {
                dirtyArray[i] = _theFlags[pointNumber + i].Dirty;
            }

            return dirtyArray;
        }

        /// <summary>
        /// Marks a clean point as dirty and zeroes its value.
        /// </summary>
        public void SetValueDirty(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];

            // Only a point that is clean is made dirty, and its value is zeroed.
            if (valueFlags.Clean)
            {
                valueFlags.Dirty = true;

                _theFlags[pointNumber] = valueFlags;

                // Also, free any memory
                _theValues.MakeValueZero(pointNumber);
            }
            _statsDirty = true;
        }



        /// <summary>
        /// Each point goes through SetValueDirty, so points that are not clean are left unchanged.
        /// </summary>
        public void SetValuesDirty(int startPointNumber, int pointCount)
        {
            for (int i = 0; i < pointCount; ++i)
            {
                SetValueDirty(startPointNumber + i);
            }
            _statsDirty = true;
        }

        /// <summary>
        /// does CheckValueInvalid
        /// </summary>
        public bool GetValueInvalid(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Invalid;
        }

        /// <summary>
        /// opposite of CheckValueInvalid
        /// </summary>
        public bool GetValueValid(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].Valid;
        }

        /// <summary>
        /// generic
        /// </summary>
        public bool GetValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].GetFlag(flag);
        }

        /// <summary>
        /// generic
        /// </summary>
        public void SetValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.SetFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// generic
        /// </summary>
        public void ClearValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.ClearFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// used to get the unstored flags
        /// </summary>
        public bool GetValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].GetFlag(flag);
        }

        /// <summary>
        /// used to set the unstored flags
        /// </summary>
        public void SetValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.SetFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// used to clear the unstored flags
        /// </summary>
        public void ClearValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.ClearFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// user defined flags
        /// </summary>
        public bool GetValueFlag(int pointNumber, int flag)
        {
            if (!Active)
            {
                Active = true;
            }

            return _theFlags[pointNumber].GetFlag(flag);
        }

        /// <summary>
        /// user defined flags
        /// </summary>
        public void SetValueFlag(int pointNumber, int flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.SetFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// user defined flags
        /// </summary>
        public void ClearValueFlag(int pointNumber, int flag)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags valueFlags = _theFlags[pointNumber];
            valueFlags.ClearFlag(flag);
            _theFlags[pointNumber] = valueFlags;
            _statsDirty = true;
        }

        /// <summary>
        /// either stored or unstored flags
        /// </summary>
        public ResultsValueFlags GetValueFlags(int pointNumber)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags retFlags = _theFlags[pointNumber];
            return (retFlags);
        }

        /// <summary>
        /// either stored or unstored flags
        /// </summary>
        public ResultsValueFlags[] GetValueFlags(int pointNumber, int count)
        {
            if (!Active)
            {
                Active = true;
            }

            ResultsValueFlags[] retFlags = new ResultsValueFlags[count];
            // The range must lie within the flags list. The caller gets a new array.
            _theFlags.CopyTo(pointNumber, retFlags, 0, count);
            return (retFlags);
        }

        /// <summary>
        /// either stored or unstored flags
        /// </summary>
        public void SetValueFlags(int pointNumber, ResultsValueFlags flags)
        {
            if (!Active)
            {
                Active = true;
            }

            _theFlags[pointNumber] = flags;
            _statsDirty = true;
        }

        /// <summary>
        /// This method returns an array of bools, one for each point
        /// corresponding to the values from startIndex through startIndex + count - 1.
        /// Each bool is true if the value is there and false otherwise.
        /// If the value is missing, it either is_marked_hidden or is not defined.
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool[] GetApplicableIndices(int startIndex, int count)
        {
            if (!Active)
            {
                Active = true;
            }

            bool[] retValue = new bool[count];
            for (int i = 0; i < count; ++i)
            {
                ResultsValueFlags flags = _theFlags[startIndex + i];
                // A point applies when it is Defined and not Hidden. Undefined or hidden points
                // give false.
                retValue[i] = (flags.Defined && !flags.Hidden);
            }
            return retValue;
        }

        /// <summary>
        /// GetApplicableIndices
        /// This method returns an array of bools which have
        /// been clipped.  So for example you might take a
        /// visibleOnlyReal range of indices and pass it in with
        /// mergeWith, and the return value will be a modified array
        /// of bools where the true values exist in both arrays.
        /// This is helpful for determining what points we should
        /// calibrate, for example.  If the value is missing, it
        /// either is_marked_hidden or is not defined.
        /// </summary>
        public bool[] GetApplicableIndices(bool[] mergeWith, int startIndex, int count)
        {
            if (!Active)
            {
                Active = true;
            }

            bool[] retValue = new bool[count];
            for (int i = 0; i < count; ++i)
            {
                ResultsValueFlags flags = _theFlags[startIndex + i];
                // mergeWith must hold at least count entries. A point applies only when both
                // arrays allow it.
                retValue[i] = (mergeWith[i] && flags.Defined && !flags.Hidden);
            }
            return retValue;
        }

        /// <summary>
        /// Returns a flag from the set of results
        /// Column flags.
        /// </summary>
        public bool GetFlag(ResultsColumnStoredFlags flag)
        {
            return (_flags.GetFlag(flag));
        }

        /// <summary>
        /// Sets a flag from the set of results
        /// Column flags.
        /// </summary>
        public void SetFlag(ResultsColumnStoredFlags flag)
        {
            _flags.SetFlag(flag);
        }

        /// <summary>
        /// Clears a flag from the set of results
        /// Column flags.
        /// </summary>
        public void ClearFlag(ResultsColumnStoredFlags flag)
        {
            _flags.ClearFlag(flag);
        }

        /// <summary>
        /// Returns a flag from the set of results
        /// Column flags.
        /// </summary>
        public bool GetFlag(ResultsColumnUnstoredFlags flag)
        {
            return (_flags.GetFlag(flag));
        }

        /// <summary>
        /// Sets a flag from the set of results
        /// Column flags.
        /// </summary>
        public void SetFlag(ResultsColumnUnstoredFlags flag)
        {
            _flags.SetFlag(flag);
        }

        /// <summary>
        /// Clears a flag from the set of results
        /// Column flags.
        /// </summary>
        public void ClearFlag(ResultsColumnUnstoredFlags flag)
        {
            _flags.ClearFlag(flag);
        }

        /// <summary>
        /// These two conveniance methods allow the end user to
        /// get an int based on the physical variable in the class.
        /// </summary>
        public bool GetFlag(int flag)
        {
            return (_flags.GetFlag(flag));
        }

        /// <summary>
        /// Sets a flag from the set of results
        /// Column flags.
        /// </summary>
        public void SetFlag(int flag)
        {
            _flags.SetFlag(flag);
        }

        /// <summary>
        /// Clears a flag from the set of results
        /// Column flags.
        /// </summary>
        public void ClearFlag(int flag)
        {
            _flags.ClearFlag(flag);
        }

        /// <summary>
        /// This function caches, so you need not
        /// worry.
        /// </summary>
        public double GetMin()
        {
            // Statistics are recalculated only after a change has set _statsDirty.
            if (_statsDirty)
            {
                CalculateStats();
            }

            return _min;
        }

        /// <summary>
        /// This function caches, so you need not
        /// worry.
        /// </summary>
        public double GetMax()
        {
            if (_statsDirty)
            {
                CalculateStats();
            }

            return _max;
        }

        /// <summary>
        /// This function caches, so you need not
        /// worry.
        /// </summary>
        public double GetMean()
        {
            if (_statsDirty)
            {
                CalculateStats();
            }

            return _mean;
        }

        private void CalculateStats()
        {
            // Non-numeric columns leave min, max and mean unchanged and stay dirty.
            if (IsNumeric)
            {
                if (!Active)
                {
                    Active = true;
                }

                // We want to know stats about this column, but we only
                // want data that the user will see.  So we start by
                // getting a list of points that are valid and visible,
                // and using that boolean list to ignore ones we don't
                // care about.
                bool[] valid = GetApplicableIndices(0, _count);

                _min = double.PositiveInfinity;
                _max = double.NegativeInfinity;
                double total = 0;
                int totalPointsUsed = 0;

                // Automatically efficient, since we can shortcut the rest
                // of the loop on each successive time through.
                for (int i = 0; i < _count; ++i)
                {
                    if (true == valid[i])
                    {
                        double value = _theValues.GetDouble(i);
                        if (value < _min)
                        {
                            _min = value;
                        }
                        if (value > _max)
                        {
                            _max = value;
                        }
                        total += value;
                        totalPointsUsed++;
                    }
                }

                // Calculate the mean value
                _mean = total / totalPointsUsed;
                _statsDirty = false;
            }
            else
            {
                // If it's not numeric, it doesn't support getting stats.
            }
        }

        private void CreateValueList()
        {
            // The storage type must be in the range 0 to 12.
            CheckParameter.ForOutOfRange((int)_storageType, 0, 12);

            switch (_storageType)
            {
                case ValueStorageType.Long:
                    {
                        _theValues = new LongValueList();
                    }
                    break;

                case ValueStorageType.Double:
                    {
                        _theValues = new DoubleValueList();
                    }
                    break;

                case ValueStorageType.Float:
                    {
                        _theValues = new FloatValueList();
                    }
                    break;

                case ValueStorageType.Bool:
                    {
                        _theValues = new BoolValueList();
                    }
                    break;

                case ValueStorageType.DateTime:
                    {
                        _theValues = new DateTimeValueList();
                    }
                    break;

                case ValueStorageType.String:
                    {
                        _theValues = new StringValueList();
                    }
                    break;

                case ValueStorageType.Guid:
                    {
                        _theValues = new GuidValueList();
                    }
                    break;
                case ValueStorageType.Int:
                    {
                        _theValues = new IntValueList();
                    }
                    break;
                case ValueStorageType.Int16:
                    {
                        _theValues = new ShortValueList();
                    }
                    break;
            }

            // IsNumeric is taken from the list actually created, replacing any copied or read
            // value.
            _isNumeric = _theValues.IsNumeric;
            _statsDirty = true;
        }

        #endregion Public interface
        #region IDeepCopyableFrom interface implementation

        /// <summary>
        ///
        /// </summary>
        /// <param name="o"></param>
        public void CopyFrom(object o)
        {
            CopyFrom(o, true);
        }

        /// <summary>
        /// Clear comes first, so activating to match the source adds no default points. The
        /// source's lists are then copied in.
        /// </summary>
        private void CopyFrom(object o, bool withData)
        {
            CheckParameter.ForNull(o, null);

            ResultsColumn src = o as ResultsColumn;
            CheckParameter.ForAsFailure(src, null);

            if (src != null)
            {
                // Declaration order
                Clear();
                _variableId = src._variableId;
                _storageType = src._storageType;
                _flags = src._flags;
                _isNumeric = src._isNumeric;

                // Making active in case we're copying from an inactive.
                Active = src.Active;

                // Without data, the count stays at the 0 left by Clear.
                if (withData)
                {
                    _count = src._count;
                    if (src.Active)
                    {
                        _theFlags.CopyFrom(src._theFlags);
                    }

                    if (src.Active)
                    {
                        _theValues.CopyFrom(src._theValues);
                    }
                }
                // The cached statistics are copied with their dirty state, so they still describe
                // the copied data. Without data they are marked dirty.
                _min = src._min;
                _max = src._max;
                _mean = src._mean;
                _statsDirty = src._statsDirty || !withData;
            }
        }


        /// <summary>
        /// CopyFromNoData
        /// This method allows you to copy the header of the
        /// results columns, but skip copying over all the data,
        /// which is vast.  The class will be set to inactive and
        /// the count of the data will be set up.  This allows
        /// you to send a large number of columns and not hog
        /// up memory from WM, who currently limits an app
        /// to 32MB.
        /// </summary>
        /// <param name="o">Column to copy from</param>
        public void CopyFromNoData(object o)
        {
            CopyFrom(o, false);
        }


        /// <summary>
        /// CopyFrom
        ///
        /// This method allows you to copy over only specific
        /// points you want.  This is really handy if you have
        /// only specific results that are valid and desired in
        /// the new array.  (Such as smoothing...)
        /// </summary>
        /// <param name="o">Column to copy from</param>
        /// <param name="pointNumbers">List of points</param>
        public void CopyFrom(object o, List<int> pointNumbers)
        {
            CheckParameter.ForNull(o, null);

            ResultsColumn src = o as ResultsColumn;
            CheckParameter.ForAsFailure(src, null);

            // When a list of point numbers is given, the new count equals the number of points
            // listed, and both lists copy those points in the listed order.
            Clear();
            if (src != null)
            {
                // Declaration order
                _variableId = src._variableId;
                _storageType = src._storageType;
                _flags = src._flags;
                _isNumeric = src._isNumeric;

                // Making active in case we're copying from an inactive.
                Active = src.Active;
                _count = pointNumbers.Count;

                if (src.Active)
                {
                    _theFlags.CopyFrom(src._theFlags, pointNumbers);
                    _theValues.CopyFrom(src._theValues, pointNumbers);
                }
            }
        }


        /// <summary>
        /// CopyFrom
        ///
        /// This method allows you to copy over only specific
        /// points you want.  This is really handy if you have
        /// only specific results that are valid and desired in
        /// the new array.  (Such as smoothing...)
        /// </summary>
        /// <param name="o">Column to copy from</param>
        /// <param name="pointNumbers">List of point ranges</param>
        public void CopyFrom(object o, PointRangeCollection pointNumbers)
        {
            CheckParameter.ForNull(o, null);

            ResultsColumn src = o as ResultsColumn;
            CheckParameter.ForAsFailure(src, null);

            if (src != null)
            {
                // Declaration order
                Clear();
                _variableId = src._variableId;
                _storageType = src._storageType;
                _flags = src._flags;
                _isNumeric = src._isNumeric;

                // Making active in case we're copying from an inactive.
                Active = src.Active;
                // The count is the total number of points across all ranges. The statistics are
                // marked dirty so they are recalculated for the subset.
                _count = pointNumbers.NumberOfPoints;

                if (src.Active)
                {
                    _theFlags.CopyFrom(src._theFlags, (List<PointRange>)pointNumbers);
                    _theValues.CopyFrom(src._theValues, (List<PointRange>)pointNumbers);
                }
                _statsDirty = true;
            }
        }
        #endregion IDeepCopyableFrom interface implementation

        #region IVeryFastSerializable Members

        public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull("writer", null);

            FastSerializationWriteHelper FastWriteHelper =
             new FastSerializationWriteHelper((short)ObjectTypeId, (byte)Version,
             new FastWriteContentHandler(FastWriteContent));

            FastWriteHelper.Write(writer, o);
        }
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            FastSerializationReadHelper FastReadHelper =
                new FastSerializationReadHelper((short)ObjectTypeId, (byte)Version,
                new FastReadContentHandler(FastReadContent));

            bool status = FastReadHelper.Read(reader, log, this);

            return status;
        }

        /// <summary>
        /// Layout, in order: the 16-byte variable id, the storage type as an int, IsNumeric, the
        /// column flags, the comments, the count, the writeAll flag, then flags and values if
        /// writeAll is set. After that come the default value as Int16, the onlyDefaultData flag,
        /// and flags and values if that flag is set. FastReadContent must read the fields in this
        /// same order.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // Write our unique values
            writer.Write(_variableId.ToByteArray());
            writer.Write((int)_storageType);
            writer.Write(_isNumeric);

            // Now, allow the members to write themselves.
            _flags.FastWrite(writer, o);
            _comments.FastWrite(writer, o);
            writer.Write(_count);

            // Full data is written only when the caller passes the string "yes" and the column is
            // active. Otherwise only the header and the count are written.
            bool writeAll = ((o as string == "yes") && Active);
            writer.Write(writeAll);

            if (writeAll)
            {
                // We only want to write this out if there is data.
                bool fileDataExists = false;
                // This checks whether any point has a nonzero flag vector. If none does, an empty
                // flags list is written instead, and the reader rebuilds default flags from the
                // count.
                for (int i = 0; i < _theFlags.Count; ++i)
                {
                    ResultsValueFlags tempFlag = _theFlags[i];
                    if (tempFlag.Vector.Data != 0)
                    {
                        fileDataExists = true;
                    }
                }
                if (fileDataExists)
                {
                    _theFlags.FastWrite(writer, o);
                }
                else
                {
                    ResultsValueFlagsList newFlagsList = new ResultsValueFlagsList();
                    newFlagsList.FastWrite(writer, o);
                }
                _theValues.FastWrite(writer, o);
            }

            // New stuff
            writer.Write((Int16)_defaultValue);

            // When full data is skipped, the data is still written here if any point carries
            // stored flags or a special value. This keeps per-point flags that would otherwise be
            // lost.
            bool onlyDefaultData = (!writeAll && Active &&
                _theFlags.Any(t => t.StoredFlags != 0 || t.SpecialValue != 0));
            writer.Write(onlyDefaultData);
            if (onlyDefaultData)
            {
                _theFlags.FastWrite(writer, o);
                _theValues.FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Reads the layout written by FastWriteContent, in the same order. Fields added later are
        /// read only when the stored version number is high enough, so older files still load.
        /// Fixed unit conversions are then applied to data from versions that used other units.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // WARNING:  This function can NOT be called from a background task!
            //           Many variables have changed back and forth from double
            //           to float, so because of the staticness of some of these
            //           data structures, you can only call this sequentially.

            Clear();

            // NaN means "no scaling". Only the two renamed variables below set a real factor, and
            // it is applied after the values are read.
            double tempConvertScaleFactor = double.NaN;

            // Now, bring back in the data.
            _variableId = new Guid(reader.ReadBytes(16));
            // Special case for variables that we renamed.
            if (_variableId == VariableConstants.TransientTorque)
            {
                _variableId = VariableConstants.Torque;
            }
            else if (_variableId == VariableConstants.TransientVelocity)
            {
                _variableId = VariableConstants.Velocity;
            }
            else if (_variableId == VariableConstants.TransNormalForce)
            {
                _variableId = VariableConstants.StdyNormalForce;
            }
            //Real Time Density changed from g/cm^3 value, in Smartdata conversion program, the _convertScaleFactor will be initialized to 1000000
            else if (_variableId == VariableConstants.RealTimeWeight)
            {
                // The id is replaced and the stored values are multiplied by 0.000001. For
                // example, a stored 2,000,000 reads back as 2.
                _variableId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382");
                tempConvertScaleFactor = 0.000001;
            }
            //Pressure sample changed from hPa value, in Smartdata conversion program, the _convertScaleFactor will be initialized to 100000
            else if (_variableId == VariableConstants.PressureSample)
            {
                _variableId = new Guid(" bcdcffec-e601-45c4-94c3-c0116b448679");
                // The id is replaced and the stored values are multiplied by 100000. For example,
                // a stored 0.5 reads back as 50000.
                tempConvertScaleFactor = 100000;
            }

            // Storage type must be set before Active is set to true below, because activation
            // builds the value list from it.
            _storageType = (ValueStorageType)reader.ReadInt32();
            _isNumeric = reader.ReadBoolean();

            // Restore the flags, and the comments in the case of flags.HasComment
            _flags.FastRead(reader, log, o);
            _comments.FastRead(reader, log, o);

            // This is the point count as written. It is kept aside until the lists are filled,
            // because activating resets _count.
            int tempCount = reader.ReadInt32();

            bool hasValues = reader.ReadBoolean();
            // _capacity is set before activating so that both lists are pre-sized to the stored
            // point count.
            if (hasValues)
            {
                _capacity = tempCount;
                Active = true;
                // The writer stores an empty flags list when every point's flag vector is zero.
                // The loop below rebuilds tempCount default flags so that the flags list and the
                // value list have the same length again.
                _theFlags.FastRead(reader, log, o);
                // THIS IS THE IMPORTANT PART.
                if (_theFlags.Count == 0)
                {
                    // The above method could theoretically
                    // allow the flags pointer to be set to
                    // null.  This could happen if there were
                    // such high compression in that bucket
                    // that our compression reduced it to zero;
                    // so, the flags would have disappeared.
                    ResultsValueFlags defFlags = new ResultsValueFlags();
                    for (int i = 0; i < tempCount; ++i)
                    {
                        _theFlags.Add(defFlags);
                    }
                }

                // Scaling goes through GetDouble and SetValue, so any stored type that the list
                // can read as a double is converted.
                _theValues.FastRead(reader, log, o);
                if (!Double.IsNaN(tempConvertScaleFactor))
                {
                    for (int i = 0; i < _theValues.Count; ++i)
                    {
                        _theValues.SetValue(i, _theValues.GetDouble(i) * tempConvertScaleFactor);
                    }
                }

                // _count is set last, because activation and the reads above leave it at zero.
                _count = tempCount;
            }
            else
            {
                // The column stays inactive and holds no storage. Only the count and capacity are
                // kept, and activating later fills the column with default values.
                _count = tempCount;
                _capacity = _count;
            }

            // New fields

            _defaultValue = DefaultValueType.Zero;


            // Versions 1 and earlier have no default-value field, so such columns keep Zero.
            if (thisVersion > 1)
            {
                _defaultValue = (DefaultValueType)reader.ReadInt16();
            }

            // From version 4 the stream holds the onlyDefaultData block. When it is present, it
            // reloads flags and values for a column that was written without its full data.
            if (thisVersion > 3)
            {
                bool onlyDefaultData = reader.ReadBoolean();
                if (onlyDefaultData)
                {
                    _capacity = tempCount;
                    Active = true;
                    _theFlags.FastRead(reader, log, o);
                    _theValues.FastRead(reader, log, o);
                    _count = tempCount;
                }
            }

            // Pre v33.0.4, the values for kJ/s were in Joules/s; convert back for backward compatibility
            if (thisVersion <= 4)
            {
                if (new Guid("97a8c3f1-cc42-4ed1-bacd-2f5ca6c36095") == _variableId ||
                    new Guid("b58ee650-bac1-48ea-b678-6d0be331b72b") == _variableId ||
                    new Guid("cbeef75d-40f0-4bef-8eaf-e8f0f61f95cb") == _variableId ||
                    new Guid("4b91aaa9-96cb-4b6d-b830-3eaa7478bc7b") == _variableId ||
                    new Guid("8c6fab6d-aa28-41f8-9130-83220ae4b37b") == _variableId ||
                    new Guid("f6e7c94d-fc04-4615-9b3b-966dcfcc1d61") == _variableId)
                {
                    // _theValues is null when the column was never activated during this read, so
                    // there is nothing to convert.
                    if (_theValues != null) //null because v4 does not have HeatFlowRateOscMax and HeatFlowRateOscMin
                    {
                        for (int i = 0; i < _theValues.Count; ++i)
                        {
                            _theValues.SetValue(i, _theValues.GetDouble(i) / 3600.0);
                        }
                    }
                }
            }

            // Pre v39.0, Isothermal Rate and Scan/Dynamic Rate have different unit, convert to SI units when read back
            if (thisVersion <= 5)
            {
                if (_variableId == new Guid("cc6cdec1-b2ab-479a-9639-0c69cb1e7711"))
                {
                    // The conversion needs the owning zone's ProcedureType scalar. A column
                    // created without a zone is left unconverted.
                    if (_theValues != null && _zone != null)
                    {
                        if (_zone.ScalarPool != null && _zone.ScalarPool.ContainsScalar(ScalarIds.ProcedureType))
                        {
                            int procedureType = _zone.ScalarPool[ScalarIds.ProcedureType].GetInt();
                            // 30-34 are Isothermal type, and the old unit is min-1
                            if ((procedureType >= 30) && (procedureType <= 34))
                            {
                                for (int i = 0; i < _theValues.Count; ++i)
                                {
                                    _theValues.SetValue(i, _theValues.GetDouble(i) / 60.0);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This method outputs the contents of this class for debugging purposes.
        /// </summary>
        public override String ToString()
        {
            return "Column " + VariableId;
        }
        #endregion IVeryFastSerializable Members

        // New enums

        /// <summary>
        /// This enum is used in the ResultsColumn class to indicate
        /// what should be returned when the user asks to look at a
        /// column that may not be set to anything, and which hasn't
        /// had SetDefault called on it.
        ///
        /// Zero is actually the default and should be used in any case
        /// where you ask the user experience mode mode to decide.
        /// </summary>
        public enum DefaultValueType
        {
            /// <summary>
            /// Use zero as default value
            /// </summary>
            Zero = 0,
            /// <summary>
            /// Use unknown (NaN) as default value
            /// </summary>
            Unknown = 1
        }

        // end enum Default

        /// <summary>
        /// This enum allows us to tell whether the column is computed or
        /// recorded (either is stored.)
        /// </summary>
        public enum IsCalculated
        {
            /// <summary>
            /// false 
            /// </summary>
            No = 0,
            /// <summary>
            /// true 
            /// </summary>
            Yes = 1
        }
        // end enum IsCalculated
    }
    // end class ResultsColumn

} // end namespace ResultsHandler
