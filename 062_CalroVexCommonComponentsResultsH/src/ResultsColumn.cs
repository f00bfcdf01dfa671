/*
 * Stores one variable's results for a sequence of points in two parallel lists. One list holds
 * typed values, of a type chosen by the storage type, and the other holds per-point
 * ResultsValueFlags. Column-level flags, comments and cached min, max and mean are kept beside
 * them. A column can be inactive, holding only a point count and a capacity; switching Active on
 * builds both lists and fills them with defaults up to that count, and nearly every accessor
 * switches it on first. Missing values arrive as sentinels such as NaN or DateTime.MinValue but
 * are kept as a stored value plus an Undefined flag, which the getters turn back into a sentinel
 * or an exception. Write and Read stream the column as a versioned entity whose field order must
 * match on both sides, and reading older versions remaps some variable ids and rescales their
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Linq;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using LExceptionResources = CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Holds one results column; the interfaces it implements let it be deep-copied, written
    /// through an IWriter and read back from a BinaryReader by the methods further down.
    /// </summary>
    public sealed class ResultsColumn : IResultsColumn, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {

        /// <summary>
        /// Each value has two names: Calculated shares Yes (1) and NotCalculated shares No (0), so
        /// either spelling compares equal.
        /// </summary>
        public enum IsCalculated
        {
            No,
            Yes,
            Calculated = Yes,
            NotCalculated = No,
        }

        /// <summary>
        /// The first five members take 0 to 4, and NaN is the same value as AllNaN (4); the later
        /// members carry explicit numbers starting at 1000. In this class only Unknown changes
        /// behaviour, making new Double and Float defaults undefined; any other member takes the
        /// same path as Zero.
        /// </summary>
        public enum DefaultValueType
        {
            Zero,
            Unknown,
            LastValue,
            NotSpecified,
            AllNaN,
            // Members the main program's callers use.
            IsCalculated = 1000,
            NaN = AllNaN,
            NotNumeric = 1002,
            Single = 1003,
            Data = 1004,
        }

        /// <summary>
        /// Kept private: the Comments getter hands out clones, the setter replaces the whole list,
        /// and the list is written and read as a child entity of the column.
        /// </summary>
        CommentList _comments = new CommentList();

        /// <summary>
        /// Set by the two-argument constructor, the CopyFrom methods and FastReadContent; it picks
        /// the concrete value list built on activation and the branch taken in each default-value
        /// switch.
        /// </summary>
        public ValueStorageType StorageType
        {
            get { return _storageType; }
        }


        /// <summary>
        /// FastReadContent may swap the id read from the stream for another one, so after reading
        /// this can differ from the 16 bytes that were stored.
        /// </summary>
        public Guid VariableId
        {
            get { return _variableId; }
            internal set { _variableId = value; }
        }

        /// <summary>
        /// _count is kept current even while the column is inactive and has no lists, so this never
        /// needs to touch the value list.
        /// </summary>
        public int Count
        {
            // This Getter always returns the true count.
            get {
                return _count;
            }
        }

        /// <summary>
        /// While active, the value list's own capacity is returned; otherwise it is the remembered
        /// _capacity, which the Active setter applies to both lists when it builds them. Setting it
        /// while active resizes both lists and still records the number for a later reactivation.
        /// </summary>
        public int Capacity
        {
            get
            {
                if (Active)
                {
                    return _theValues.Capacity;
                }
                return _capacity;
            }
            set
            {
                if (Active)
                {
                    _theFlags.Capacity = value;
                    _theValues.Capacity = value;
                }
                _capacity = value;
            }
        }

        public bool IsNumeric
        {
            get { return _isNumeric; }
        }


        /// <summary>
        /// Going from inactive to active builds fresh value and flag lists, sizes them from
        /// _capacity and fills them with _count defaults so list length and Count agree. Setting
        /// true again while active changes nothing. Switching off drops both lists: all values and
        /// point flags are lost, _count is kept, and the next activation refills defaults.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            internal set
            {
                bool lastActive = _active;
                _active = value;

                // Lists are built only on the false-to-true transition; without the lastActive
                // test a repeated Active = true would replace existing data with empty lists.
                if (_active && !lastActive)
                {
                    CreateValueList();
                    _theFlags = new ResultsValueFlagsList();
                    
                    if (_capacity > 0)
                    {
                        _theValues.Capacity = _capacity;
                        _theFlags.Capacity = _capacity;
                    }
                    
                    // For example, an inactive column with Count 5 becomes active with five
                    // defaults, whose kind depends on storage type, Calculated and DefaultValue.
                    int myCount = _count;
                    if (myCount > 0)
                    {
                        InitializeWithDefaultValues(myCount);
                    }

                    // New lists mean the cached min, max and mean no longer describe the data.
                    _statsDirty = true;
                }
                else if (!_active)
                {
                    // Setting false on an already inactive column also ends up here and just sets
                    // the already-null lists to null again.
                    _theValues = null;
                    _theFlags = null;
                }
            }
        }


        public CommentList Comments
        {
            get
            {
                //Returning a clone of this list, since the caller would otherwise 
                //hold a reference to the internal list. 
                return (CommentList)_comments.Clone();
            }

            internal set
            {
                // Null is rejected; the given list is kept by reference, and HasComments follows
                // whether it has any entries.
                CheckParameter.ForNull(value, "Comments");
                _comments = value;
                _flags.HasComments = _comments.Count > 0;
            }
        }

        /// <summary>
        /// Read by InsertDefaultValue and by the Double and Float initializers, where Unknown makes
        /// new entries undefined; FastReadContent resets it to Zero and then reads it from data of
        /// version 2 and later.
        /// </summary>
        internal DefaultValueType DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Column-level flag set; Calculated, StoredWithFile, VisibleToUser and the other boolean
        /// properties below read and write through it, and it is written as a child entity of the
        /// column.
        /// </summary>
        public ResultsColumnFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        /// <summary>
        /// When true, activation marks every new entry Dirty and Insert passes each new entry
        /// through SetValueDirty; calculated columns also get the value list's ZeroValue as their
        /// DateTime, string and Guid default.
        /// </summary>
        public bool Calculated
        {
            get
            {
                return _flags.Calculated;
            }
            set
            {
                _flags.Calculated = value;
            }
        }

        public bool NotStoredWithFile
        {
            get
            {
                return _flags.NotStoredWithFile;
            }
            set
            {
                _flags.NotStoredWithFile = value;
            }
        }

        public bool StoredWithFile
        {
            get
            {
                return _flags.StoredWithFile;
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
                return _flags.HiddenFromUser;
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
                return _flags.VisibleToUser;
            }
            set
            {
                _flags.VisibleToUser = value;
            }
        }

        /// <summary>
        /// Mutating methods set this and only CalculateStats clears it, which it does only for
        /// numeric columns, so on a non-numeric column it stays set after GetMin, GetMax or
        /// GetMean.
        /// </summary>
        public bool StatsDirty
        {
            get
            {
                //to bo correctly used an outside caller should call 
                // CalculateStats before calling StatsDirty
                return _statsDirty;
            }
        }

        /// <summary>
        /// Columns start inactive; see the Active setter for what switching does.
        /// </summary>
        bool _active = false;
        /// <summary>
        /// Number of points, kept apart from the lists so an inactive column still knows its size.
        /// Insert raises it only after its loop, so a failure partway can leave the lists longer
        /// than this count, which RemoveUncounted repairs.
        /// </summary>
        int _count = 0;
        /// <summary>
        /// Requested capacity, remembered so that a later activation can presize both lists.
        /// </summary>
        int _capacity = 0;
        DefaultValueType _defaultValue = DefaultValueType.Zero;
        ResultsColumnFlags _flags;
        /// <summary>
        /// True after construction and after most changes; GetMin, GetMax and GetMean recompute
        /// while it is set.
        /// </summary>
        bool _statsDirty = true;
        /// <summary>
        /// Taken from a temporary ValueList in the constructor, or copied or read from a stream,
        /// and replaced by the value list's own IsNumeric whenever CreateValueList runs.
        /// </summary>
        bool _isNumeric;
        ValueStorageType _storageType;
        /// <summary>
        /// Both lists are null while inactive; when active they hold one entry per point at
        /// matching indices.
        /// </summary>
        ResultsValueFlagsList _theFlags;
        IResultsColumnValues _theValues;
        Guid _variableId;
        /// <summary>
        /// Cached statistics, valid only while _statsDirty is false; CopyFrom also copies them from
        /// the source column.
        /// </summary>
        double _min;
        double _max;
        double _mean;
        /// <summary>
        /// Set only by the internal constructor and read only by FastReadContent for the version 5
        /// time conversion.
        /// </summary>
        IResultsZone _zone; //WARNING ! NEVER PERSISTED!

        /// <summary>
        /// Type tag passed to Functions.WriteObject when writing and to FastSerializationReadHelper
        /// when reading.
        /// </summary>
        private const short ObjectTypeId = 0x2100;

        /// <summary>
        /// Current format version, written with each column. FastReadContent branches on the
        /// version it receives: above 1 it reads a default value, above 3 a second value block, and
        /// at 4 or below and at 5 or below it applies value conversions.
        /// </summary>
        private byte Version


        {
            get { return 6; }
        }



        /// <summary>
        /// Leaves the column inactive, with zero count, an empty variable id and the default
        /// storage type, until CopyFrom or FastReadContent fills it.
        /// </summary>
        public ResultsColumn() { }

        /// <summary>
        /// Only this constructor sets _zone, so only columns built with it can run the
        /// procedure-type conversion in FastReadContent.
        /// </summary>
        internal ResultsColumn(IResultsZone zone)
        {
            _zone = zone;
        }



        /// <summary>
        /// A temporary ValueList is built only to learn whether this storage type is numeric; the
        /// column stays inactive with no points until values are added.
        /// </summary>
        public ResultsColumn(Guid variableId, ValueStorageType storageType)
            : this()
        {
            _variableId = variableId;
            _storageType = storageType;
            ValueList tmpValueList = new ValueList(storageType);
            _isNumeric = tmpValueList.IsNumeric;
        }

        /// <summary>
        /// Builds the column as a copy of the given points of source, through the List overload of
        /// CopyFrom.
        /// </summary>
        public ResultsColumn(ResultsColumn source, List<int> pointNumbers)
            : this()
        {
            CopyFrom(source, pointNumbers);
        }



        /// <summary>
        /// Keeps variable id, storage type, column flags, comments and default value, but drops
        /// every point: count and capacity go to zero and Active = false releases both lists.
        /// </summary>
        public void Clear()
        {

            _count = 0;
            _capacity = 0;

            Active = false;
            _statsDirty = true;
        }

        public void RemoveAt(int pointNumber)
        {
            // Delegates to RemoveRange with a count of one.
            RemoveRange(pointNumber, 1);
        }

        public void RemoveRange(int pointNumber, int numberToRemove)
        {
            // The count drops even on an inactive column, which has no lists to shrink; on an
            // active one both lists lose the same range so values and flags stay aligned. No range
            // check is made here.
            _count -= numberToRemove;
            if (Active)
            {
                _theFlags.RemoveRange(pointNumber, numberToRemove);
                _theValues.RemoveRange(pointNumber, numberToRemove);
                _statsDirty = true;
            }
        }

        /// <summary>
        /// Removes the entries an interrupted insert left at pointNumber beyond the count.
        /// </summary>
        internal void RemoveUncounted(int pointNumber)
        {
            // Each list's excess over _count is worked out separately and removed from pointNumber
            // on, so the lists end level even if one got an extra entry. Example: Count is 10 and
            // Insert(4, x, 3) fails after placing two entries, so the lists hold 12;
            // RemoveUncounted(4) removes the entries at 4 and 5.
            if (Active)
            {
                _theFlags.RemoveRange(pointNumber, _theFlags.Count - _count);
                _theValues.RemoveRange(pointNumber, _theValues.Count - _count);
            }
        }



        public void Add(double newValue)
        {
            // Appends by inserting at the current Count; C# overload resolution sends each Add to
            // the Insert with the same parameter type, so an int stays an int and is not widened.
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(float newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(long newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(bool newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(DateTime newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(string newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(Guid newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(int newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Add(short newValue)
        {
            int pointNumberToInsertAt = Count;
            Insert(pointNumberToInsertAt, newValue);
        }

        public void Insert(int pointNumber, double newValue)
        {
            // Single-entry form of the three-argument overload below.
            Insert(pointNumber, newValue, 1);
        }

        public void Insert(int pointNumber, double newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            // One flags value is built for the whole batch, so every inserted copy gets the same
            // flags, including Undefined when newValue is NaN.
            ResultsValueFlags myFlags = new ResultsValueFlags();

            //HACK! DOUBLE.NAN IS USED FOR A NUMBER OF SPECIAL VALUES. TREAT NAN AS
            //THIS SENTINEL VALUE.
            double v = newValue;
            // A NaN argument is stored as 0 with Undefined set, and GetDouble later turns that
            // back into NaN.
            if (double.IsNaN(v))
            {
                v = 0;
                myFlags.Undefined = true;
            }

            // Copy i goes to pointNumber + i, so the block is contiguous and pushes what was at
            // pointNumber up by numberToInsert; for example three copies at 2 fill indices 2, 3
            // and 4. At each index the flag is inserted before the value.
            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, v);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            // Count and the stats flag change only after every copy is in place.
            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, float newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        /// Works the same way as the double overload, with float.NaN as the undefined sentinel.
        /// </summary>
        public void Insert(int pointNumber, float newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            //HACK! FLOAT.NAN IS USED FOR A NUMBER OF SPECIAL VALUES. TREAT NAN AS
            //THIS SENTINEL VALUE.
            float v = newValue;
            if (float.IsNaN(v))
            {
                v = 0;
                myFlags.Undefined = true;
            }

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, v);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }

        public void Insert(int pointNumber, long newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        /// Long has no sentinel, so each inserted entry keeps fresh default flags; the bool,
        /// DateTime, string, Guid, int and short overloads below follow the same pattern.
        /// </summary>
        public void Insert(int pointNumber, long newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, bool newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        public void Insert(int pointNumber, bool newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, DateTime newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        /// DateTime.MinValue gets no special handling here, unlike SetValue, which flags it
        /// Undefined.
        /// </summary>
        public void Insert(int pointNumber, DateTime newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, string newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        /// <summary>
        /// The string is stored as passed, an empty one included, with fresh flags.
        /// </summary>
        public void Insert(int pointNumber, string newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, Guid newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        public void Insert(int pointNumber, Guid newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }



        public void Insert(int pointNumber, int newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        public void Insert(int pointNumber, int newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }

        public void Insert(int pointNumber, short newValue)
        {
            Insert(pointNumber, newValue, 1);
        }

        public void Insert(int pointNumber, short newValue, int numberToInsert)
        {
            //if need be, make this local column active so we have a place to 
            //put the results of our test
            if (!Active) { Active = true; }

            ResultsValueFlags myFlags = new ResultsValueFlags();

            for (int i = 0; i < numberToInsert; i++)
            {
                _theFlags.Insert(pointNumber + i, myFlags);
                _theValues.Insert(pointNumber + i, newValue);
                if (Calculated)
                {
                    SetValueDirty(pointNumber + i);
                }
            }

            _count += numberToInsert;
            _statsDirty = true;
        }

        public void InsertDefaultValue(int pointNumber)
        {
            // Single-entry form of the two-argument overload.
            InsertDefaultValue(pointNumber, 1);
        }

        public void InsertDefaultValue(int pointNumber, int numberToAdd)
        {
            // When active, one typed default per storage type goes in through the matching Insert.
            // When inactive, only Count grows and pointNumber is ignored, because the Active
            // setter later fills defaults for all counted points in one block. Example: a Double
            // column with DefaultValue Unknown gets InsertDefaultValue(3, 2), which calls
            // Insert(3, NaN, 2) and stores two zeros at 3 and 4 flagged Undefined.
            if (Active)
            {
                switch (_storageType)
                {
                    case ValueStorageType.Long:
                        Insert(pointNumber, 0L, numberToAdd);
                        break;
                    case ValueStorageType.Double:
                        // NaN here goes through Insert's NaN handling and is stored as 0 with
                        // Undefined; any other DefaultValue gives a plain 0.
                        Insert(pointNumber,
                            (_defaultValue == DefaultValueType.Unknown) ?
                                double.NaN : 0, numberToAdd);
                        break;
                    case ValueStorageType.Float:
                        // Float defaults differ from Double: a known default is 1.0, and an
                        // Unknown one is NaN and so is stored as 0 flagged Undefined.
                        Insert(pointNumber, (_defaultValue == DefaultValueType.Unknown) ?
                            float.NaN : 1.0F, numberToAdd);
                        break;
                    case ValueStorageType.Bool:
                        Insert(pointNumber, false, numberToAdd);
                        break;
                    case ValueStorageType.DateTime:
                        // Each call reads the current clock, so defaults inserted by separate
                        // calls carry different times.
                        Insert(pointNumber, DateTime.Now, numberToAdd);
                        break;
                    case ValueStorageType.String:
                        Insert(pointNumber, string.Empty, numberToAdd);
                        break;
                    case ValueStorageType.Guid:
                        Insert(pointNumber, Guid.Empty, numberToAdd);
                        break;
                    case ValueStorageType.Int:
                        Insert(pointNumber, 0, numberToAdd);
                        break;
                    case ValueStorageType.Short:
                        Insert(pointNumber, (short)0, numberToAdd);
                        break;
                    default:
                        // Any storage type outside the nine listed raises ArgumentException.
                        throw new ArgumentException(LExceptionResources.BadStorageType);
                }
            }
            else
            {
                _count += numberToAdd;
            }
        }

        void InitializeWithDefaultValues(int numberToAdd)
        {
            // Called only from the Active setter, right after fresh lists are made, to fill
            // numberToAdd entries; each per-type helper fills both lists so they stay the same
            // length.
            switch (_storageType)
            {
                case ValueStorageType.Long:
                    InitializeWithLongDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Double:
                    InitializeWithDoubleDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Float:
                    InitializeWithFloatDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Bool:
                    InitializeWithBoolDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.DateTime:
                    InitializeWithDateTimeDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.String:
                    InitializeWithStringDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Guid:
                    InitializeWithGuidDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Int:
                    InitializeWithIntDefaultValues(numberToAdd);
                    break;
                case ValueStorageType.Short:
                    InitializeWithShortDefaultValues(numberToAdd);
                    break;
                default:
                    throw new ArgumentException(LExceptionResources.BadStorageType);
            }
        }

        void InitializeWithLongDefaultValues(int count)
        {
            // The Calculated branch differs only in marking the new flags Dirty; 0 is stored
            // either way. The Bool, Int and Short initializers below follow the same shape.
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(0L, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(0L, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithDoubleDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(0.0, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(0.0, count);
            }

            // Undefined is added for DefaultValue Unknown whatever Calculated says, so a
            // calculated Unknown column gets entries that are both Dirty and Undefined, with 0.0
            // stored.
            if (_defaultValue == DefaultValueType.Unknown)
            {
                myNewFlags.Undefined = true;
            }

            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithFloatDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();

            bool calculated = Calculated;
            bool defaultsToUnknown = (_defaultValue == DefaultValueType.Unknown);

            // The stored value is 0.0 when calculated or Unknown and 1.0 otherwise, matching
            // InsertDefaultValue. Example: not calculated with DefaultValue Zero gives 1.0 with
            // fresh flags; calculated and Unknown gives 0.0 with Dirty and Undefined.
            if (defaultsToUnknown)
            {
                myNewFlags.Undefined = true;
            }
            if (calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(0.0f, count);
            }
            else if (defaultsToUnknown)
            {
                _theValues.InitializeWithDefaultValues(0.0f, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(1.0f, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithBoolDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(false, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(false, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithDateTimeDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            // Calculated columns get DateTimeResultsColumnValues.ZeroValue; others get
            // DateTime.Now, read once, so every entry in the batch shares one timestamp.
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(DateTimeResultsColumnValues.ZeroValue, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(DateTime.Now, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithStringDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            // Calculated columns get the string list's ZeroValue; others get string.Empty.
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(StringResultsColumnValues.ZeroValue, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(string.Empty, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithGuidDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            // Calculated columns get the Guid list's ZeroValue; others get Guid.Empty.
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(GuidResultsColumnValues.ZeroValue, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(Guid.Empty, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithIntDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues(0, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues(0, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        void InitializeWithShortDefaultValues(int count)
        {
            ResultsValueFlags myNewFlags = new ResultsValueFlags();
            if (Calculated)
            {
                myNewFlags.Dirty = true;
                _theValues.InitializeWithDefaultValues((short)0, count);
            }
            else
            {
                _theValues.InitializeWithDefaultValues((short)0, count);
            }
            _theFlags.InitializeWithDefaultValues(myNewFlags, count);
        }

        public void AddDefaultValue()
        {
            // Appends one default at the current Count.
            InsertDefaultValue(Count, 1);
        }

        public void AddDefaultValue(int numberToAdd)
        {
            // Appends numberToAdd defaults at the current Count.
            InsertDefaultValue(Count, numberToAdd);
        }

        public void SetValue(int pointNumber, double newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }

            double v = newValue;

            // The point must already exist, because this replaces a value and does not insert one.
            // Its current flags are read so that unrelated bits such as Hidden survive. NaN
            // becomes 0 with Undefined, anything else sets Defined, and Clean is set either way;
            // then the value and flags are written back.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            if (double.IsNaN(v))
            {
                v = 0;
                myFlags.Undefined = true;
            }
            else
            {
                myFlags.Defined = true;
            }

            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }

        /// <summary>
        /// IMPORTANT: no parameter checking!
        /// Pointnumber, count and size of array have to be consitent
        /// </summary>
        public void SetValues(int startPointNumber, int pointCount, double[] newValues)
        {
            if (!Active) { Active = true; };

            // The caller's array is never written. The first NaN triggers a full copy of
            // pointCount entries, later NaNs are zeroed in the copy only, and the copy is what
            // reaches the value list. Example: [1, NaN, 3, NaN] stores [1, 0, 3, 0] with Undefined
            // on the second and fourth points, and the caller still sees NaN.
            double[] newValuesCopy = null;
            for (int i = 0; i < pointCount; i++)
            {
                ResultsValueFlags myFlags = _theFlags[startPointNumber + i];
                if (double.IsNaN(newValues[i]))
                {
                    if (newValuesCopy == null)
                    {
                        newValuesCopy = new double[pointCount];
                        for (int j = 0; j < pointCount; j++)
                        {
                            newValuesCopy[j] = newValues[j];
                        }
                    }
                    myFlags.Undefined = true;
                    newValuesCopy[i] = 0;
                }
                else
                {
                    myFlags.Defined = true;
                }
                myFlags.Clean = true;
                // Flags are written point by point inside the loop, while the values go to the
                // list in one batch call afterwards.
                _theFlags.SetValue(startPointNumber + i, myFlags);
            }
            if (newValuesCopy != null)
                _theValues.SetValues(startPointNumber, pointCount, newValuesCopy);
            else
                _theValues.SetValues(startPointNumber, pointCount, newValues);

            _statsDirty = true;
        }

        public void SetValue(int pointNumber, float newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            float v = newValue;

            // Same handling as the double overload, with float.NaN as the sentinel.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            if (float.IsNaN(v))
            {
                v = 0;
                myFlags.Undefined = true;
            }
            else
            {
                myFlags.Defined = true;
            }
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, long newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            long v = newValue;

            // Long has no sentinel, so the flags always become Defined and Clean; the bool,
            // string, Guid, int and short overloads do the same.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, bool newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            bool v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, DateTime newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            DateTime v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            // DateTime.MinValue is the sentinel and sets Undefined, but unlike the NaN case,
            // MinValue itself is stored instead of a zero.
            if (v == DateTime.MinValue)
            {
                myFlags.Undefined = true;
            }
            else
            {
                myFlags.Defined = true;
            }

            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, string newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            string v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            // An empty string counts as Defined here, even though GetString also returns an empty
            // string for undefined points.
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, Guid newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            Guid v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            // Guid.Empty is not a sentinel in this class and is marked Defined like any other
            // Guid.
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }



        public void SetValue(int pointNumber, int newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            int v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }

        public void SetValue(int pointNumber, short newValue)
        {
            // Changed 20070824 to reflect ResultsColumn does not invoke make room for new 
            // data if Column is not Active 
            if (!Active) { Active = true; }
            short v = newValue;

            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Defined = true;
            myFlags.Clean = true;

            _theValues.SetValue(pointNumber, v);
            _theFlags.SetValue(pointNumber, myFlags);

            _statsDirty = true;
        }

        public double GetDouble(int pointNumber)
        {
            // Reading activates an inactive column, which fills defaults for all counted points
            // first.
            if (!Active) { Active = true; }
            double value = _theValues.GetDouble(pointNumber);
            // An Undefined flag makes the result NaN whatever is stored; for example, after
            // SetValue(2, NaN) the list holds 0 but GetDouble(2) returns NaN.
            if (_theFlags[pointNumber].Undefined) value = double.NaN;
            return value;
        }

        public double[] GetDoubles(int pointNumber, int count)
        {
            // Checks for undefined points, so they come back as NaN.
            return GetDoubles(pointNumber, count, true);
        }

        public double[] GetDoubles(int pointNumber, int count, bool checkForUndefined)
        {
            if (!Active) { Active = true; }
            double[] tmp = _theValues.GetDoubles(pointNumber, count);
            // With checkForUndefined false, the raw stored numbers come back, so undefined points
            // show whatever was stored, which is 0 after a NaN write.
            if (checkForUndefined)
            {
                for (int i = 0; i < count; i++)
                    if (_theFlags[pointNumber + i].Undefined)
                        tmp[i] = double.NaN;
            }
            return tmp;
        }

        public float GetFloat(int pointNumber)
        {
            if (!Active) { Active = true; }
            float value = _theValues.GetFloat(pointNumber);
            // Undefined points read as float.NaN.
            if (_theFlags[pointNumber].Undefined) value = float.NaN;
            return value;
        }

        public long GetLong(int pointNumber)
        {
            if (!Active) { Active = true; }
            long value = _theValues.GetLong(pointNumber);
            // Long has no sentinel, so an undefined point throws instead; the bool, Guid, int and
            // short getters do the same.
            if (_theFlags[pointNumber].Undefined) throw new Exception(LExceptionResources.BadGetUndefinedValue);
            return value;
        }

        public bool GetBool(int pointNumber)
        {
            if (!Active) { Active = true; }
            bool value = _theValues.GetBool(pointNumber);
            if (_theFlags[pointNumber].Undefined) throw new Exception(LExceptionResources.BadGetUndefinedValue);
            return value;
        }

        public DateTime GetDateTime(int pointNumber)
        {
            if (!Active) { Active = true; }
            DateTime value = _theValues.GetDateTime(pointNumber);
            // Undefined points read as DateTime.MinValue, the same sentinel SetValue accepts.
            if (_theFlags[pointNumber].Undefined) value = DateTime.MinValue;
            return value;
        }

        public string GetString(int pointNumber)
        {
            if (!Active) { Active = true; }
            string value = _theValues.GetString(pointNumber);
            // An undefined point and a defined empty string read the same here; GetValueUndefined
            // tells them apart.
            if (_theFlags[pointNumber].Undefined) value = string.Empty;
            return value;
        }

        public Guid GetGuid(int pointNumber)
        {
            if (!Active) { Active = true; }
            Guid value = _theValues.GetGuid(pointNumber);
            if (_theFlags[pointNumber].Undefined) throw new Exception(LExceptionResources.BadGetUndefinedValue);
            return value;
        }

        public int GetInt(int pointNumber)
        {
            if (!Active) { Active = true; }
            int value = _theValues.GetInt(pointNumber);
            if (_theFlags[pointNumber].Undefined) throw new Exception(LExceptionResources.BadGetUndefinedValue);
            return value;
        }

        public short GetShort(int pointNumber)
        {
            if (!Active) { Active = true; }
            short value = _theValues.GetShort(pointNumber);
            if (_theFlags[pointNumber].Undefined) throw new Exception(LExceptionResources.BadGetUndefinedValue);
            return value;
        }

        public double GetNumericValue(int pointNumber)
        {
            // Always goes through GetDouble, so undefined points yield NaN, and converting
            // non-double storage is left to the value list.
            return GetDouble(pointNumber);
        }

        public bool GetValueModifiedSinceCreation(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].ModifiedSinceCreation;
        }

        public void SetValueModifiedSinceCreation(int pointNumber, bool modified)
        {
            if (!Active) { Active = true; }
            // Only the ModifiedSinceCreation bit changes; the stats flag is left alone because
            // this bit does not feed GetApplicableIndices.
            ResultsValueFlags tmp = _theFlags[pointNumber];
            tmp.ModifiedSinceCreation = modified;
            _theFlags.SetValue(pointNumber, tmp);
        }

        public bool GetValueDefined(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Defined;
        }

        public void SetValueDefined(int pointNumber)
        {
            if (!Active) { Active = true; }
            // Sets Defined without touching the stored value; stats are marked dirty because
            // Defined decides which points count in min, max and mean.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Defined = true;
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public bool GetValueHidden(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Hidden;
        }

        public bool SetValueHidden(int pointNumber, bool hidden)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            // Returns whether Hidden actually changed, and writes the flags only then; stats are
            // marked dirty either way, since hidden points drop out of the statistics.
            bool modified = (myFlags.Hidden != hidden);
            if (modified)
            {
                myFlags.Hidden = hidden;
                _theFlags.SetValue(pointNumber, myFlags);
            }
            _statsDirty = true;
            return modified;
        }

        public bool SetValuesHidden(int startPointNumber, int count, bool hidden)
        {
            //Column will not permit unhidden to be set. 
            //don't make active for unhide on non-active list
            //just deal with the condition here
            if (!Active && hidden == false)
            {
                return false;
            }

            if (!Active) { Active = true; }

            // Turns true when at least one point in the range changes, and that is what the method
            // returns.
            bool modified = false;
            for (int i = 0; i < count; i++)
            {
                ResultsValueFlags myFlags = _theFlags[i + startPointNumber];
                if (myFlags.Hidden != hidden)
                {
                    modified = true;
                    myFlags.Hidden = hidden;
                    _theFlags.SetValue(i + startPointNumber, myFlags);
                }
            }
            _statsDirty = true;
            return modified;
        }

        public bool[] GetValueHidden(int pointNumber, int count)
        {
            if (!Active) { Active = true; }
            bool[] result;
            // One entry per point, starting at pointNumber.
            result = new bool[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = _theFlags[pointNumber + i].Hidden;
            }
            return result;
        }

        public bool GetValueUndefined(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Undefined;
        }

        public void SetValueUndefined(int pointNumber)
        {
            if (!Active) { Active = true; }
            // Sets Undefined and zeroes the stored value, the same stored result a NaN SetValue
            // gives for double columns, but leaves the other flags as they are.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.Undefined = true;
            _theFlags.SetValue(pointNumber, myFlags);
            _theValues.MakeValueZero(pointNumber);
            _statsDirty = true;
        }

        public bool GetValueClean(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Clean;
        }

        public void SetValueClean(int pointNumber)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            // Clean is set only if the point is Dirty now; stats are marked dirty in both cases.
            if (myFlags.Dirty)
            {
                myFlags.Clean = true;
                _theFlags.SetValue(pointNumber, myFlags);
            }
            _statsDirty = true;
        }

        public bool GetValueDirty(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Dirty;
        }

        public bool[] GetValuesDirty(int pointNumber, int count)
        {
            if (!Active) { Active = true; }
            bool[] result;

            result = new bool[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = _theFlags[pointNumber + i].Dirty;
            }
            return result;
        }

        public void SetValueDirty(int pointNumber)
        {
            if (!Active) { Active = true; }
            // Acts only on a Clean point: it marks it Dirty and zeroes its stored value, so a
            // point awaiting recalculation does not keep its old number. A point that is not Clean
            // is left unchanged.
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            if (myFlags.Clean)
            {
                myFlags.Dirty = true;
                _theFlags.SetValue(pointNumber, myFlags);
                _theValues.MakeValueZero(pointNumber);
            }
            _statsDirty = true;
        }

        public void SetValuesDirty(int startPointNumber, int pointCount)
        {
            // Each SetValueDirty call activates the column if needed, so this loop needs no check
            // of its own.
            for (int i = 0; i < pointCount; i++)
            {
                SetValueDirty(startPointNumber + i);
            }
            _statsDirty = true;
        }

        public bool GetValueInvalid(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Invalid;
        }

        public bool GetValueValid(int pointNumber)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].Valid;
        }

        public bool GetValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            // The stored-enum, unstored-enum and raw-int families get, set or clear one per-point
            // flag. Setters read the point's flags, change one bit, write them back and mark stats
            // dirty, since the bit may be Defined or Hidden.
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].GetFlag(flag);
        }

        public void SetValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.SetFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public void ClearValueFlag(int pointNumber, ResultsValueStoredFlags flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.ClearFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public bool GetValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].GetFlag(flag);
        }

        public void SetValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.SetFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public void ClearValueFlag(int pointNumber, ResultsValueUnstoredFlags flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.ClearFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public bool GetValueFlag(int pointNumber, int flag)
        {
            if (!Active) { Active = true; }
            return _theFlags[pointNumber].GetFlag(flag);
        }

        public void SetValueFlag(int pointNumber, int flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.SetFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public void ClearValueFlag(int pointNumber, int flag)
        {
            if (!Active) { Active = true; }
            ResultsValueFlags myFlags = _theFlags[pointNumber];
            myFlags.ClearFlag(flag);
            _theFlags.SetValue(pointNumber, myFlags);
            _statsDirty = true;
        }

        public ResultsValueFlags GetValueFlags(int pointNumber)
        {
            if (!Active) { Active = true; }
            // Activates first, so on a column that was inactive this returns the defaults just
            // filled in.
            return _theFlags[pointNumber];
        }

        public ResultsValueFlags[] GetValueFlags(int pointNumber, int count)
        {
            if (!Active) { Active = true; }
            // A new array of count entries is filled through the flag list's CopyTo, starting at
            // pointNumber.
            ResultsValueFlags[] returnFlags = new ResultsValueFlags[count];
            _theFlags.CopyTo(pointNumber, returnFlags, 0, count);
            return returnFlags;
        }

        public void SetValueFlags(int pointNumber, ResultsValueFlags flags)
        {
            if (!Active) { Active = true; }
            // Replaces the whole flag set without adjusting the stored value, so setting Undefined
            // this way does not zero it the way SetValueUndefined does.
            _theFlags.SetValue(pointNumber, flags);
            _statsDirty = true;
        }

        /// <summary>
        /// Returns array of booleans where false means "not appliable"
        /// eg not defined or hidden
        /// no check for valid startIndex and count here
        /// </summary>
        public bool[] GetApplicableIndices(int startIndex, int count)
        {
            if (!Active) { Active = true; }
            // A point applies only when it is Defined and not Hidden. Example: flags (Defined),
            // (Defined, Hidden) and (not Defined) give [true, false, false]. CalculateStats uses
            // this over the whole column.
            bool[] applicable = new bool[count];
            for (int i = 0; i < count; i++)
            {
                ResultsValueFlags flags = _theFlags[startIndex + i];
                applicable[i] = (flags.Defined && !flags.Hidden);
            }
            return applicable;
        }

        /// <summary>
        /// Same as not array but merges in another array (eg returned from other column)
        /// no check for valid startIndex and count here
        /// </summary>
        public bool[] GetApplicableIndices(bool[] mergeWith, int startIndex, int count)
        {
            if (!Active) { Active = true; }
            bool[] applicable = new bool[count];
            for (int i = 0; i < count; i++)
            {
                ResultsValueFlags flags = _theFlags[startIndex + i];
                // Each result is also ANDed with mergeWith[i], which must have at least count
                // entries and is indexed from 0, not from startIndex.
                applicable[i] = (mergeWith[i] && flags.Defined && !flags.Hidden);
            }
            return applicable;
        }


        public bool GetFlag(ResultsColumnStoredFlags flag)
        {
            // Column-level flag access goes to _flags and touches neither per-point data nor the
            // stats flag; the unstored-enum and raw-int overloads below do the same.
            return _flags.GetFlag(flag);
        }

        public void SetFlag(ResultsColumnStoredFlags flag)
        {
            _flags.SetFlag(flag);
        }

        public void ClearFlag(ResultsColumnStoredFlags flag)
        {
            _flags.ClearFlag(flag);
        }

        public bool GetFlag(ResultsColumnUnstoredFlags flag)
        {
            return _flags.GetFlag(flag);
        }

        public void SetFlag(ResultsColumnUnstoredFlags flag)
        {
            _flags.SetFlag(flag);
        }

        public void ClearFlag(ResultsColumnUnstoredFlags flag)
        {
            _flags.ClearFlag(flag);
        }

        public bool GetFlag(int flag)
        {
            return _flags.GetFlag(flag);
        }

        public void SetFlag(int flag)
        {
            _flags.SetFlag(flag);
        }

        public void ClearFlag(int flag)
        {
            _flags.ClearFlag(flag);
        }

        public double GetMin()
        {
            // Recomputes only when dirty; on non-numeric columns CalculateStats does nothing, so
            // the cached value stays as it was, 0 unless copied in.
            if (_statsDirty)
            {
                CalculateStats();
            }
            return _min;
        }


        public double GetMax()
        {
            if (_statsDirty)
            {
                CalculateStats();
            }
            return _max;
        }

        public double GetMean()
        {
            if (_statsDirty)
            {
                CalculateStats();
            }
            return _mean;
        }

        void CalculateStats()
        {
            // Numeric columns only. It activates the column, takes the applicable points, and
            // reads stored doubles straight from the value list instead of through GetDouble.
            if (IsNumeric)
            {
                if (!Active) { Active = true; }
                bool[] applicable = GetApplicableIndices(0, _count);
                // Min starts at positive infinity and max at negative infinity, so the first
                // applicable point replaces both. Example: 2, 5 (hidden), 8 gives min 2, max 8 and
                // mean 10 / 2 = 5.
                _min = double.PositiveInfinity;
                _max = double.NegativeInfinity;
                double total = 0;
                int countTotal = 0;
                for (int i = 0; i < _count; i++)
                {
                    if (applicable[i])
                    {
                        double tmp = _theValues.GetDouble(i);
                        if (tmp < _min)
                        {
                            _min = tmp;
                        }
                        if (tmp > _max)
                        {
                            _max = tmp;

                        }
                        total += tmp;
                        countTotal++;
                    }
                }
                // With no applicable points, min stays positive infinity, max stays negative
                // infinity and the mean is 0 / 0, which is NaN.
                _mean = total / countTotal;
                _statsDirty = false;
            }
        }

        void CreateValueList()
        {
            // The range check allows 0 to 12, and the switch then builds the concrete list for one
            // of nine storage types.
            CheckParameter.ForOutOfRange((int)_storageType, 0, 12, "_storageType");
            switch (_storageType)
            {
                case ValueStorageType.Long:
                    _theValues = new LongResultsColumnValues();
                    break;
                case ValueStorageType.Double:
                    _theValues = new DoubleResultsColumnValues();
                    break;
                case ValueStorageType.Float:
                    _theValues = new FloatResultsColumnValues();
                    break;
                case ValueStorageType.Bool:
                    _theValues = new BoolResultsColumnValues();
                    break;
                case ValueStorageType.DateTime:
                    _theValues = new DateTimeResultsColumnValues();
                    break;
                case ValueStorageType.String:
                    _theValues = new StringResultsColumnValues();
                    break;
                case ValueStorageType.Guid:
                    _theValues = new GuidResultsColumnValues();
                    break;
                case ValueStorageType.Int:
                    _theValues = new IntResultsColumnValues();
                    break;
                case ValueStorageType.Short:
                    _theValues = new ShortResultsColumnValues();
                    break;
            }
            // _isNumeric is taken from the new list, replacing whatever was set or read before.
            _isNumeric = _theValues.IsNumeric;
            _statsDirty = true;
        }

        #region Copying Methods

        /// <summary>
        /// Copies OTHER to me as a complete copy, repleacing whatever data I have
        /// precondition: you must call CopyFrom on an inactive resultsColumn
        /// </summary>
        public void CopyFrom(object o)
        {
            // Copies configuration and every data point.
            CopyFrom(o, true); //copies all data points
        }

        private void CopyFrom(object o, bool withData)
        {
            // Validates the argument and drops this column's data. It then copies id, storage
            // type, column flags and numeric flag, while default value, comments and zone keep
            // their current values.
            CheckParameter.ForNull(o, "o");
            ResultsColumn other = o as ResultsColumn;
            CheckParameter.ForAsFailure(other, "ResultsColumn");
            if (other != null)
            {
                Clear();
                _variableId = other._variableId;
                _storageType = other._storageType;
                _flags = other._flags;
                _isNumeric = other._isNumeric;
                // Active is copied while _count is still 0 from Clear, so activation builds empty
                // lists without defaults before the source lists are copied in. Without data the
                // column can still end up active, with empty lists and a zero count.
                Active = other.Active;
                if (withData)
                {
                    _count = other._count;
                    if (other.Active)
                    {
                        _theFlags.CopyFrom(other._theFlags);
                        _theValues.CopyFrom(other._theValues);
                    }
                }
                _min = other._min;
                _max = other._max;
                _mean = other._mean;
                // Copied statistics stay valid only if the source's were valid and its data came
                // along; a configuration-only copy always recomputes.
                _statsDirty = other._statsDirty || !withData;
            }
        }

        /// <summary>
        /// Copies OTHER to me as a copy with no data attached, repleacing whatever data I have
        /// precondition: you must call CopyFromNoData on an inactive resultsColumn
        /// </summary>
        public void CopyFromNoData(object o)
        {
            // Copies configuration only; the count ends at zero.
            CopyFrom(o, false); //copies ONLY config
        }

        /// <summary>
        /// Copies OTHER to me, repleacing whatever data I have
        /// precondition: you must call CopyFrom starting with an inactive resultsColumn
        /// </summary>
        public void CopyFrom(object o, List<int> pointNumbers)
        {
            CheckParameter.ForNull(o, "o");
            ResultsColumn other = o as ResultsColumn;
            CheckParameter.ForAsFailure(other, "ResultsColumn");

            Clear();
            if (other != null)
            {
                _variableId = other._variableId;
                _storageType = other._storageType;
                _flags = other._flags;
                _isNumeric = other._isNumeric;
                Active = other.Active;
                // The new count is pointNumbers.Count. If the source is inactive, no lists exist
                // to copy from, so this column stays inactive with that count and later activation
                // fills defaults; stats stay dirty from Clear.
                _count = pointNumbers.Count;
                if (other.Active)
                {
                    _theFlags.CopyFrom(other._theFlags, pointNumbers);
                    _theValues.CopyFrom(other._theValues, pointNumbers);
                }

            }//if-other not null	
        }

        /// <summary>
        /// Copies OTHER to me, repleacing whatever data I have
        /// precondition: you must call CopyFrom starting with an inactive resultsColumn
        /// </summary>
        public void CopyFrom(object o, PointRangeCollection pointNumbers)
        {
            CheckParameter.ForNull(o, "o");
            ResultsColumn other = o as ResultsColumn;
            CheckParameter.ForAsFailure(other, "ResultsColumn");

            if (other != null)
            {
                Clear();
                _variableId = other._variableId;
                _storageType = other._storageType;
                _flags = other._flags;
                _isNumeric = other._isNumeric;

                Active = other.Active;
                // The count comes from the range collection's NumberOfPoints, and both lists copy
                // only the points in those ranges; stats are marked dirty explicitly.
                _count = pointNumbers.NumberOfPoints;
                if (other.Active)
                {
                    _theFlags.CopyFrom(other._theFlags, pointNumbers);
                    _theValues.CopyFrom(other._theValues, pointNumbers);
                }
                _statsDirty = true;
            }//if-other not null	
        }

        #endregion Copying Methods

        #region Serialization

        /// <summary>
        /// Helper to actually write out the object's data.
        /// </summary>
        /// 
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse= null, Keyword elementKeyword = null)
        {
            // Functions.WriteObject is given the type tag, the version and FastWriteContent, which
            // it calls to write the body; the returned entity id lets a parent entity refer to
            // this column.
            CheckParameter.ForNull("writer", "writer");

            //Write actual data
            //Entity header includes: type, low version, high version, byte count.  Plus 
            //followin (from content handler) entity__id and child count
            //total 32 bytes
            EntityId? entityId =
                Functions.WriteObject(writer, context, entityIdToUse, 
                                      ObjectTypeId, Version, 
                                      FastWriteContent);
            
            return entityId;

        }

        /// <summary>
        /// Content-handler called by FastWrite_Header()
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Field order must match FastReadContent exactly: id, storage type, numeric flag,
            // flags child, comments child, count, optional legacy block, default value, optional
            // newer block. Each WriteLegacyFormatOnly boolean lines up with a boolean the reader
            // checks before the matching block.
            writer.WriteField(entityId, LegacyFields.VariableId, _variableId, TargetFormatFlags.Rtf);
            // The storage type is written through the enum mapping to the legacy file format's
            // ValueStorageType.
            writer.WriteEnumField(entityId, LegacyFields.ValueStorageType, typeof(ValueStorageType), typeof(CalroVex.Common.LegacyTriFileFormat.ValueStorageType), (int)_storageType, TargetFormatFlags.Rtf);
            writer.WriteField(entityId, LegacyFields.IsNumeric, _isNumeric, TargetFormatFlags.Rtf);
            //20080117 This is so stupid, flags are objects but stored as longs. 
            EntityId? childId = _flags.Write(writer, context, null);
            writer.WriteField(entityId, LegacyFields.ResultsColumnFlags, childId);

            childId = _comments.Write(writer, context, null);
            writer.WriteField(entityId, LegacyFields.Comments, childId);

            writer.WriteField(entityId, LegacyFields.CountInt32, _count, TargetFormatFlags.Rtf);
            // The legacy layout is chosen only when context is the string "yes"; any other
            // context, null included, selects the newer layout.
            bool LegacyFormat = (context as string == "yes");
            writer.WriteLegacyFormatOnly(LegacyFormat && Active);
            if (LegacyFormat && Active)
            {
                // When no point flag is set, an empty list is written; FastReadContent then sees
                // zero flags and fills count default flags instead.
                ResultsValueFlagsList flags =
                    _theFlags.CheckIfAnyFlagsSet() ?
                        _theFlags : new ResultsValueFlagsList();

                childId = flags.Write(writer, context);
                writer.WriteField(entityId, LegacyFields.ResultsValueFlagsList, childId);

                childId = ((IWritable)_theValues).Write(writer, context);
                writer.WriteField(entityId, LegacyFields.ResultsValues, childId);
            }

            // Written as a short, matching the ReadInt16 on the read side.
            writer.WriteEnumField(entityId, LegacyFields.DefaultValueType, typeof(DefaultValueType), typeof(CalroVex.Common.LegacyTriFileFormat.DefaultValueType), (short)_defaultValue, TargetFormatFlags.Rtf);

            // In the newer layout, flags and values are written only if some point has nonzero
            // StoredFlags or SpecialValue. When none does, only the count goes out, and a reader
            // ends up with an inactive column that fills defaults on activation.
            writer.WriteLegacyFormatOnly(!LegacyFormat && Active && _theFlags.Any(t => t.StoredFlags != 0 || t.SpecialValue != 0));
            if (!LegacyFormat && 
                Active && 
                _theFlags.Any(t => t.StoredFlags != 0 || 
                    t.SpecialValue != 0))
            {
                childId = _theFlags.Write(writer, context);
                writer.WriteField(entityId, LegacyFields.ResultsValueFlagsList, childId);

                childId = ((IWritable)_theValues).Write(writer, context);
                writer.WriteField(entityId, LegacyFields.ResultsValues, childId);
            }
        }

        /// <summary>
        /// Reads ResultsColumn contents.
        /// </summary>

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            //Entity header includes: type, low version, high version, byte count.  Plus 
            //followin (from content handler) entity__id and child count
            //total 32 bytes
            FastSerializationReadHelper helper =
                new FastSerializationReadHelper(ObjectTypeId, Version,
                                                FastReadContent);

            // FastSerializationReadHelper is given the type tag, the version and FastReadContent,
            // which receives a version number and byte count through it; the helper's result is
            // returned unchanged.
            bool result = helper.Read(reader, log, this);

            return result;

        }

        //content reader 
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Starts from a cleared, inactive column so earlier data cannot mix into the read;
            // multFactor stays NaN, meaning no scaling, unless an id below sets it.
            Clear();
            double multFactor = double.NaN;
            // The id is read as 16 raw bytes. Some ids are replaced by others, and a few of those
            // also set a factor that later multiplies each value in the first value block; for
            // example, a factor of 1e-6 turns 2500000 into 2.5.
            _variableId = new Guid(reader.ReadBytes(16));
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
            else if (_variableId == VariableConstants.RealTimeWeight)
            {
                _variableId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382"); //BalanceSample
                multFactor = 1e-6;
            }
            else if (_variableId == VariableConstants.PressureSample)
            {
                _variableId = new Guid(" bcdcffec-e601-45c4-94c3-c0116b448679"); //PressureSample
                multFactor = 1e5;
            }
            else if (_variableId == new Guid(" 39b7d417-874a-4da9-a5d3-8820d70c83c5"))
            {
                _variableId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382"); //BalanceSample
                multFactor = 1e-6;
            }
            else if (_variableId == new Guid("99c9b578-bdf6-4059-bc14-58e43e521bd3"))
            {
                _variableId = new Guid("e30b83f3-3f2a-429c-b6d3-7851146fa239"); //RealtimeElongation
                multFactor = 1e6;
            }
            // The storage type arrives as an Int32 and is cast directly; CreateValueList
            // range-checks it on activation, and the IsNumeric read next is replaced by the list's
            // own answer then.
            _storageType = (ValueStorageType)reader.ReadInt32();
            _isNumeric = reader.ReadBoolean();
            _flags.Read(reader, log, o);

            _comments.Read(reader, log, o);

            int count = reader.ReadInt32();
            // First of the two block markers; it matches the first WriteLegacyFormatOnly call in
            // FastWriteContent.
            bool hasValueData = reader.ReadBoolean();
            if (hasValueData)
            {
                // _capacity is set before activation so both lists are presized, and _count is
                // still 0 from Clear, so activation adds no defaults ahead of the data being read.
                _capacity = count;
                Active = true;
                _theFlags.Read(reader, log, o);
                // An empty flags list, which the writer produces when no flag was set, is expanded
                // to count default flags so the two lists line up.
                if (_theFlags.Count == 0)
                {
                    _theFlags.InitializeWithDefaultValues(default(ResultsValueFlags), count);
                }

                ((ILegacyFormatReadable)_theValues).Read(reader, log, o);
                // Scaling goes through GetDouble and SetValue for each entry and covers this first
                // block only.
                if (!double.IsNaN(multFactor))
                {
                    for (int i = 0; i < _theValues.Count; ++i)
                    {
                        _theValues.SetValue(i, _theValues.GetDouble(i) * multFactor);
                    }
                }

                _count = count;
            }
            else
            {
                // Without value data the column stays inactive, recording count and capacity so
                // that a later activation builds and fills that many defaults.
                _count = count;
                _capacity = _count;
            }

            // Version 1 data carries no default value, so Zero applies.
            _defaultValue = DefaultValueType.Zero;
            if (thisVersion > 1)
            {
                _defaultValue = (DefaultValueType)reader.ReadInt16();
            }

            if (thisVersion > 3)
            {
                // Version 4 and later have a second marker and block, which the writer uses for
                // its newer layout; it reuses the same count and gets neither the empty-flag
                // expansion nor scaling.
                bool hasLegacyValueData = reader.ReadBoolean();
                if (hasLegacyValueData)
                {
                    _capacity = count;
                    Active = true;
                    _theFlags.Read(reader, log, o);
                    ((ILegacyFormatReadable)_theValues).Read(reader, log, o);
                    _count = count;
                }
            }
            if (thisVersion <= 4)
            {

                // For data of version 4 or older, values of the six listed ids are divided by
                // 3600, so 7200 becomes 2; _theValues is null when no value block was read, and
                // then nothing is converted.
                if (_variableId == new Guid("97a8c3f1-cc42-4ed1-bacd-2f5ca6c36095") ||
                    _variableId == new Guid("b58ee650-bac1-48ea-b678-6d0be331b72b") ||
                    _variableId == new Guid("cbeef75d-40f0-4bef-8eaf-e8f0f61f95cb") ||
                    _variableId == new Guid("4b91aaa9-96cb-4b6d-b830-3eaa7478bc7b") ||
                    _variableId == new Guid("8c6fab6d-aa28-41f8-9130-83220ae4b37b") ||
                    _variableId == new Guid("f6e7c94d-fc04-4615-9b3b-966dcfcc1d61"))
                {
                    if (_theValues != null)
                    {
                        for (int i = 0; i < _theValues.Count; i++)
                        {
                            _theValues.SetValue(i, _theValues.GetDouble(i) / (60.0 * 60.0));
                        }
                    }
                }
            }
            if (thisVersion <= 5 && _variableId == new Guid("cc6cdec1-b2ab-479a-9639-0c69cb1e7711"))
            {
                //fix MTGA and thermal gravimetrics time values (from minutes back to seconds)
                if (_theValues != null && _zone != null && _zone.ScalarPool != null && _zone.ScalarPool.ContainsScalar(ScalarIds.ProcedureType))
                {
                    // The procedure type is looked up only when the zone and its scalar pool exist
                    // and hold that scalar, so columns without a zone skip this conversion.
                    int procedureType = _zone.ScalarPool[ScalarIds.ProcedureType].GetInt();
                    // Only procedure types 30 to 34 inclusive are converted, with each value
                    // divided by 60, so 120 becomes 2.
                    if (procedureType >= 30 /* Z3057 MTGA */ && procedureType <= 34 /* Z3061 UserScript */) //we have time column and are a gravimetrics procedure
                    {
                        for (int i = 0; i < _theValues.Count; ++i)
                        {
                            _theValues.SetValue(i, _theValues.GetDouble(i) / 60.0);
                        }
                    }
                }
            }
            // This method has no false path; it returns true once every step above has run.
            return true;
        }
        #endregion Serialization


        public override string ToString()
        {
            // Identifies the column by variable id alone, so two columns of the same variable
            // print alike.
            string strResult = "Column " + VariableId.ToString();

            return strResult;
        }

        /// <summary>
        /// Does not do any kind of copy or clone; its an append, adding extra rows
        /// of data to the same data in a new array
        /// </summary>
        internal void InitializeAndAddAllValuesFrom(ResultsColumn other)
        {
            // Appends other's points after this column's. Capacity is first raised to the combined
            // count, which is applied to the lists if active and kept for activation if not.
            // Activation then fills defaults for this column's existing count, and other's lists,
            // which must exist and so need other to be active, are appended. Example: 3 points
            // plus 4 points gives capacity of at least 7 and Count 7.
            int otherCount = other._count;
            int ourCount = _count;
            int totalCount = otherCount + ourCount;
            if (_capacity < totalCount)
            {
                Capacity = totalCount;
            }

            if (!Active)
            {
                Active = true;
            }

            _theValues.AddAllValuesFrom(other._theValues);
            _theFlags.AddAllValuesFrom(other._theFlags);

            _count = totalCount;
        }

        #region Revert-from-Backup methods

        internal void ReinstateBackupFrom(ResultsColumn source)
        {
            // Passes both lists to their backup-restore methods; both columns must be active
            // because their lists are used directly, and Count is not changed.
            _theValues.ReinstateBackupFrom(source._theValues);
            _theFlags.ReinstateBackupFrom(source._theFlags);
        }

        internal bool CheckIfBackupValuesEqualSource(ResultsColumn sourceColumn)
        {
            // Both columns are activated first so their lists exist, possibly filling defaults,
            // and both comparisons run before their results are combined.
            Active = true;
            sourceColumn.Active = true;

            bool a = _theFlags.CheckIfBackupUndefinedFlagsEqualSourceUndefinedFlags(sourceColumn._theFlags);
            bool b = _theValues.CheckIfBackupValuesEqualSource(sourceColumn._theValues);
            return a && b;
        }

        #endregion Revert-from-Backup
    }
}
