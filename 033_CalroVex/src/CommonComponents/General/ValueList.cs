using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Holds a list of values.
    /// </summary>
    public class ValueList : IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Type identifier passed to the write and read helpers. The write side stamps it and the
        /// read side checks it, so changing it stops existing files from being read back as this
        /// type.
        /// </summary>
        private short ObjectTypeId => 8198;
        /// <summary>
        /// Format version written next to the type identifier and checked again on read. Both sides
        /// use this one property, so raising it changes what the reader accepts.
        /// </summary>
        private byte Version => 1;

        /// <summary>
        /// The key for the locks.
        /// </summary>
	protected Object Key = new Object();

        #region Attributes

        #region Storage Type

        /// <summary>
        /// Chosen once in the constructor, by CopyFrom, by ChangeType or when a stream is read, and
        /// always set just before CreateValueList so that it matches the concrete list in
        /// _theValues.
        /// </summary>
        private ValueStorageType _storageType;

        /// <summary>
        /// The ValueStorageType of the stored values.
        /// </summary>
        public ValueStorageType StorageType
        {
            // Takes the same lock as the writers so that a read can never land in the middle of
            // CopyFrom or a stream read, which change the storage type.
            get
            {
                lock (Key)
                    return _storageType;
            }
        }

        #endregion

        #region Capacity

        /// <summary>
        /// The typed store that every public method forwards to. It stays null until a storage type
        /// is chosen, so any member that uses it fails on a list built with the parameterless
        /// constructor until CopyFrom, ChangeType or a read has run.
        /// </summary>
        private ValueListBase _theValues;

        /// <summary>
        /// The Count is the number of valid values.
        /// </summary>
        public virtual int Count
        {
            // Reads the count of the typed store under the lock. This needs a storage type to have
            // been chosen first.
            get
            {
                lock (Key)
                    return _theValues.Count;
            }
            // Resizes the list. Shrinking cuts values off the end and growing appends the default
            // value of the storage type. For example, going from 5 to 3 removes indices 3 and 4,
            // and going from 3 to 5 appends two defaults.
            set
            {
                lock (Key)
                {
                    // A negative count is rejected before anything changes, so the list is left as
                    // it was.
                    CheckParameter.ForMinimum(value, 0);

                    // The size is captured before any change because RemoveRange and
                    // AddDefaultValue both change Count while they run.
                    int originalCount = _theValues.Count;

                    // When value equals the current count, neither branch runs and the list is
                    // left untouched.
                    if (value < originalCount)
                        RemoveRange(value, originalCount - value);
                    else if (value > originalCount)
		    {
                        // The loop limit is worked out from the captured count. Using the live
                        // Count here would shrink the limit by one on every pass and append only
                        // about half of the values asked for.
                        for (int j = 0; j < value - originalCount; j++)
                	    AddDefaultValue();
		    }
                }
            }
        }

        #endregion

        #region IsNumeric

        /// <summary>
        /// Copied from the typed store each time CreateValueList runs, so it always follows the
        /// current storage type.
        /// </summary>
        private bool _isNumeric;

        /// <summary>
        /// True if this is a container for numeric values.
        /// </summary>
        public bool IsNumeric
        {
            // Locked for the same reason as StorageType, because ChangeType, CopyFrom and reads
            // replace this flag.
            get
            {
                lock (Key)
                    return _isNumeric;
            }
        }

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ValueList()
        {
        }

        /// <summary>
        /// Create the list using the storage type specified.
        /// </summary>
        /// <param name="storageType">The storage type.</param>
        public ValueList(ValueStorageType storageType)
            : this()
        {
            // The storage type has to be stored before CreateValueList runs, because that method
            // picks the concrete list from this field.
            _storageType = storageType;
            // An out-of-range storage type throws here, so the constructor never finishes with no
            // store.
            CreateValueList();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source of the item.</param>
        public ValueList(ValueList source)
            : this()
        {
            // Takes both the storage type and the values of the source. Passing a null source
            // throws through the checks in CopyFrom.
            CopyFrom(source);
        }

        #endregion

        #region Public Methods
	
	/// <summary>
	/// Set a new key to use for locks.
	/// </summary>
	/// <param name="theKey">The new lock key.</param>
	public void SetKey(Object theKey)
	{
		// This check runs on the current key. It does not check the argument, so a null theKey is
		// still stored.
		CheckParameter.ForNull(Key);
	
		// Every later lock is taken on the new object. A lock already taken on the old key is not
		// held on the new one, so swapping keys while other threads are working lets two callers
		// run at once. Sharing one key between several lists makes them all lock together.
		Key = theKey;
	}
	
        /// <summary>
        /// Clear the collection
        /// </summary>
        public virtual void Clear()
        {
            // Clears only the values. The storage type and the IsNumeric flag stay the same.
            lock (Key)
            {
                _theValues.Clear();
            }
        }

        /// <summary>
        /// Remove an item at a particular index.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual void RemoveAt(int index)
        {
            // Removing one value is RemoveRange with a count of 1, so the same index checks apply.
            lock (Key)
            {
                RemoveRange(index, 1);
            }
        }

        /// <summary>
        /// Remove a range of values.
        /// </summary>
        /// <param name="index">The start index of the first value to remove.</param>
        /// <param name="numberToRemove">The number of values to remove.</param>
        public virtual void RemoveRange(int index, int numberToRemove)
        {
            // Monitor locks can be re-entered, so the Count setter and RemoveAt can call in here
            // while they already hold the key.
            lock (Key)
            {
                // The index must point at an existing value. On an empty list this range is 0 to
                // -1, so every call throws, even one with a count of 0.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                // The count may run up to the end of the list. For example, with 10 values and
                // index 7, at most 3 can be removed. A count of 0 is allowed and removes nothing.
                CheckParameter.ForOutOfRange(numberToRemove, 0, Count - index);
                _theValues.RemoveRange(index, numberToRemove);
            }
        }

        #region Add methods

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(double newValue)
        {
            lock (Key)
            {
                // Adding is inserting at index Count, which is the one index that passes the
                // Insert check without pointing at an existing value.
                int newIndex = Count;
                // Each overload forwards to the Insert overload of the same type. Whether a value
                // of a type that differs from the storage type is accepted or converted is up to
                // the typed store.
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(float newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(long newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(bool newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(DateTime newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(string newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(Guid newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(int newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(short newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(byte newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(ushort newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(uint newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public virtual void Add(ulong newValue)
        {
            lock (Key)
            {
                int newIndex = Count;
                Insert(newIndex, newValue);
            }
        }

        #endregion Add methods

        #region Insert methods

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, double newValue)
        {
            // Unlike the read and remove checks, the upper bound here is Count itself, so
            // inserting at the end is allowed.
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, float newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, long newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, bool newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, DateTime newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, string newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                // A null string is stored as an empty string, so GetString never returns null for
                // a value that was added through this class.
                _theValues.Insert(index, newValue ?? string.Empty);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, Guid newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, int newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, short newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, byte newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, ushort newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, uint newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The value to insert.</param>
        public virtual void Insert(int index, ulong newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        #endregion Insert methods.

        #region InsertDefaultValue methods.

        /// <summary>
        /// Insert the default value at a given index.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual void InsertDefaultValue(int index)
        {
            lock (Key)
            {
                // The value inserted is the "zero" of the storage type. DateTime is the exception:
                // it gets the current local time, so two default dates added at different moments
                // differ.
                switch (_storageType)
                {
                    case ValueStorageType.Long:
                        Insert(index, (long)0);
                        break;
                    case ValueStorageType.Double:
                        Insert(index, (double)0.0);
                        break;
                    case ValueStorageType.Float:
                        Insert(index, (float)0.0);
                        break;
                    case ValueStorageType.Bool:
                        Insert(index, false);
                        break;
                    case ValueStorageType.DateTime:
                        // DateTime.Now is local time and changes from call to call, so default
                        // dates are not repeatable between runs.
                        Insert(index, DateTime.Now);
                        break;
                    case ValueStorageType.String:
                        Insert(index, string.Empty);
                        break;
                    case ValueStorageType.Guid:
                        Insert(index, Guid.Empty);
                        break;
                    case ValueStorageType.Int:
                        Insert(index, (int)0);
                        break;
                    case ValueStorageType.Short:
                        Insert(index, (short)0);
                        break;
                    case ValueStorageType.Byte:
                        Insert(index, (byte)0);
                        break;
                    case ValueStorageType.UShort:
                        Insert(index, (ushort)0);
                        break;
                    case ValueStorageType.UInt:
                        Insert(index, (uint)0);
                        break;
                    case ValueStorageType.ULong:
                        Insert(index, (ulong)0);
                        break;
                    // Reached only if the storage type is not one of the listed cases.
                    default:
                        throw new ArgumentException(ExceptionResources.BadStorageType);
                }
            }
        }

        /// <summary>
        /// Adds a default value.
        /// </summary>
        public virtual void AddDefaultValue()
        {
            lock (Key)
            {
                // Appends at index Count. Because the insert check allows index Count, this always
                // passes for a list whose storage type has been set.
                InsertDefaultValue(Count);
            }
        }

        #endregion

        #region SetValue methods

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, double newValue)
        {
            lock (Key)
            {
                // Only an existing index can be changed. Setting at Count does not append.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, float newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, long newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, bool newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, DateTime newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, string newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue ?? string.Empty);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, Guid newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, int newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, short newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, byte newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, ushort newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, uint newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The desired new value.</param>
        /// <returns>True if it was changed.</returns>
        public virtual bool SetValue(int index, ulong newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // This SetValue does change detection.  Other value lists use SetValue methods that skip this
                // detection.
                return _theValues.SetValueWithChangeDetection(index, newValue);
            }
        }

        #endregion SetValue methods

        #region GetValue methods

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual double GetDouble(int index)
        {
            lock (Key)
            {
                // The getter overload must suit the storage type. What the typed store does when
                // asked for a different type depends on the concrete class.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetDouble(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual float GetFloat(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetFloat(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual long GetLong(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetLong(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual bool GetBool(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetBool(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual DateTime GetDateTime(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetDateTime(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual string GetString(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetString(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual Guid GetGuid(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetGuid(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual int GetInt(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetInt(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual short GetShort(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetShort(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual byte GetByte(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetByte(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual ushort GetUShort(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetUShort(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual uint GetUInt(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetUInt(index);
            }
        }

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual ulong GetULong(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetULong(index);
            }
        }

        #endregion GetValue methods

        #endregion

        #region Private Methods

        /// <summary>
        /// Create an empty list based on the values in the storage type property.
        /// </summary>
        private void CreateValueList()
        {
            // This relies on the storage types being the values 0 through 12, one for each case
            // below. Adding a storage type means raising this bound and adding a case, otherwise
            // the switch leaves _theValues unchanged. A scalar registered with remote storage (194's
            // ScalarHelper, a variable's scalar) holds its variable's values here, which are doubles.
            if (_storageType == ValueStorageType.RemoteStorage) _storageType = ValueStorageType.Double;
            CheckParameter.ForOutOfRange((int)_storageType, 0, 12);
            switch (_storageType)
            {
                case ValueStorageType.Long:
                    _theValues = new LongValueList();
                    break;
                case ValueStorageType.Double:
                    _theValues = new DoubleValueList();
                    break;
                case ValueStorageType.Float:
                    _theValues = new FloatValueList();
                    break;
                case ValueStorageType.Bool:
                    _theValues = new BoolValueList();
                    break;
                case ValueStorageType.DateTime:
                    _theValues = new DateTimeValueList();
                    break;
                case ValueStorageType.String:
                    _theValues = new StringValueList();
                    break;
                case ValueStorageType.Guid:
                    _theValues = new GuidValueList();
                    break;
                case ValueStorageType.Int:
                    _theValues = new IntValueList();
                    break;
                case ValueStorageType.Short:
                    _theValues = new ShortValueList();
                    break;
                case ValueStorageType.Byte:
                    _theValues = new ByteValueList();
                    break;
                case ValueStorageType.UShort:
                    _theValues = new UShortValueList();
                    break;
                case ValueStorageType.UInt:
                    _theValues = new UIntValueList();
                    break;
                case ValueStorageType.ULong:
                    _theValues = new ULongValueList();
                    break;
            }

            // Read straight from the new store so that this flag cannot disagree with the storage
            // type.
            _isNumeric = _theValues.IsNumeric;
        }

	/// <summary>
	/// Change the storage manner of the value list.
	/// </summary>
	/// <param name='type'>The new storage type.</param>
        protected void ChangeType(ValueStorageType type)
        {
            // This throws away every stored value. The new store starts empty and nothing is
            // converted from the old one. No lock is taken here, so callers have to hold the key
            // themselves if other threads can be using the list.
            _storageType = type;
            CreateValueList();
        }

        #endregion

        #region IDeepCopyableFrom implementation

        /// <summary>
        /// DeepCopy implementation.
        /// </summary>
        /// <param name="o">What is copying from.</param>
        public void CopyFrom(object o)
        {
            lock (Key)
            {
                // Null is rejected here. Then a non-ValueList source is passed to ForAsFailure,
                // and the null test that follows skips the copy if that call returns without
                // throwing.
                CheckParameter.ForNull(o);
                ValueList other = o as ValueList;
                CheckParameter.ForAsFailure(other);
                if (other != null)
                {
                    // This list takes the storage type of the source and gets a new empty store
                    // before the copy, so the old values and the old type are replaced and not
                    // merged.
                    _storageType = other._storageType;
                    CreateValueList();
                    // Only the lock of this list is held. The source is read without taking its
                    // key.
                    _theValues.CopyFrom(other._theValues);
                }
            }
        }

        /// <summary>
        /// DeepCopy implementation.
        /// </summary>
        /// <param name="o">What is copying from.</param>
        /// <param name="indexs">The indices to copy.</param>
        public virtual void CopyFrom(object o, List<int> indexs)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                ValueList other = o as ValueList;
                CheckParameter.ForAsFailure(other);
                if (other != null)
                {
                    // Same reset as the full copy, after which the typed store takes only the
                    // given indices. What it does with an index out of range or a repeated index
                    // depends on the concrete list.
                    _storageType = other._storageType;
                    CreateValueList();
                    _theValues.CopyFrom(other._theValues, indexs);
                }
            }
        }

        #endregion IDeepCopyableFrom implementation

        #region IWritable implementation


        /// <summary>
        /// Write the object.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="context">Any static context needed.</param>
        /// <param name="entityIdToUse">The entityId to write to if non-null.</param>
        /// <param name="elementKeyword">The keyword to use if known.</param>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Reuses entityIdToUse when one is supplied and otherwise asks the writer for the
                // next identifier. The value returned here is that identifier.
                EntityId theEntityId = writer.GetNextEntityId(entityIdToUse);
                // The helper writes the header using the type identifier and version, then calls
                // FastWriteContent for the body.
                FastSerializationWriteHelperV2.Write(writer, theEntityId, ObjectTypeId, Version, FastWriteContent, context);
                return theEntityId;
            }
        }

        /// <summary>
        /// Writes the storage type first and then the reference to the child list. Runs inside the
        /// lock taken by Write.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, Object o)
        {
            // Write the fields
            writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ValueStorageType, typeof(ValueStorageType), typeof(CalroVex.Common.LegacyTriFileFormat.ValueStorageType), (int)_storageType, TargetFormatFlags.Collection);

            // The child list is written as its own entity, and the identifier it returns is saved
            // as a reference field on this entity.
            EntityId? nextEntityId = _theValues.Write(writer, o);
            // Write reference to member variable _theValues.
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ValueListReference, nextEntityId);
        }

        #endregion IWritable implementation

        #region ILegacyFormatReadable implementation

        /// <summary>
        /// Read a latest version.
        /// </summary>
        /// <param name="reader">What is reading.</param>
        /// <param name="log">The log to use.</param>
        /// <param name="o">Any static context needed.</param>
        /// <returns>True if it read.</returns>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(reader);
                // The helper is built with the expected type identifier and version so that
                // PreRead can check the stream header against them.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                // We have a redundant version number to check that we are reading the right reader.
                Byte versionNumberRead;
                Int32 nextIndex;
                // The version and index it reads are not used here. The returned flag alone
                // decides whether the body is read.
                bool readSuccessful = helper.PreRead(out versionNumberRead, out nextIndex);

                // When the header does not match, the body is not read and the list is left
                // unchanged.
                if (readSuccessful)
                {
                    FastReadContent(reader, log, o);
                    // Runs only after a successful body read, to finish the helper's handling of
                    // the record.
                    helper.PostRead();
                }

                // A false result means the stream did not hold this type or version. It does not
                // mean the list was cleared.
                return readSuccessful;
            }
        }

        /// <summary>
        /// Read an object.
        /// We are contained by a FastEnvelope.  But we don't care.
        /// We are a root so we are a FastEnvelope.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        /// <param name="log">The log to use.</param>
        /// <param name="context">Any static context needed.</param>
        /// <returns>True if it read.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // Plain reads and fast reads share one path, so the lock and header checks apply to
            // both.
            return FastRead(reader, log, context);
        }

        /// <summary>
        /// Read the content of the list.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        /// <param name="log">A log requested by the user.</param>
        /// <param name="o">Static context.</param>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Create the specific type of value list so that they have correct content and control over their own content.
            _storageType = (ValueStorageType)reader.ReadInt32();
            // Replaces the old store and values. The storage type read from the stream is not
            // checked here, but CreateValueList throws if it falls outside 0 to 12.
            CreateValueList();
            // The new typed store reads its own values from the stream.
            _theValues.FastRead(reader, log, o);
        }

        #endregion ILegacyFormatReadable implementation
    }
}
