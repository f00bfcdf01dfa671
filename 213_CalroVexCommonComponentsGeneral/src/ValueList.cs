using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Holds values of one storage type behind a single ValueListBase that is picked by that type.
    /// Every public member locks Key. Monitor locks are reentrant, so members can call each other
    /// while holding the lock, as Add does when it calls Insert.
    /// </summary>
    public class ValueList : IDeepCopyableFrom, FastSerialization.IVeryFastSerializable
    {
        public ValueStorageType StorageType
        {
            get
            {
                // Reads take the same lock as writers, so the type seen here matches the values
                // that CopyFrom or FastRead installed together with it.
                lock (Key)
                {
                    return _storageType;
                }
            }
        }

        public virtual int Count
        {
            get
            {
                lock (Key)
                {
                    return _theValues.Count;
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForMinimum(value, 0);
                    // Count is read under the lock, so the size difference below cannot change
                    // before it is acted on.
                    int currentSize = _theValues.Count;
                    // Shrinking cuts entries off the end. For example, setting Count from 5 to 3
                    // calls RemoveRange(3, 2).
                    if (value < currentSize)
                    {
                        RemoveRange(value, (currentSize - value));
                    }
                    else if (value > currentSize)
                    {
                        // Growing appends one default per missing slot. Going from 3 to 5 adds two
                        // defaults of the current storage type.
                        for (int i = 0; i < (value - currentSize); i++)
                        {
                            AddDefaultValue();
                        }
                    }
                }
            }
        }

        public bool IsNumeric
        {
            get
            {
                lock (Key)
                {
                    return _isNumeric;
                } 
            }
        }

        /// <summary>
        /// Object type id for serialization.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                // This id goes into the serialized header through the helpers. Streams that were
                // already written carry it, so it has to stay fixed for them to read back.
                return 8198;
            }
        }

        /// <summary>
        /// Object version for serialization.
        /// </summary>
        private byte Version
        {
            get
            {
                // The version is passed to both helpers, which compare it with the stored value
                // when reading.
                return 1;
            }
        }


        /// <summary>
        /// This leaves no storage type and no inner list. Until CopyFrom or FastRead sets one, any
        /// member that reaches _theValues has no list to work on.
        /// </summary>
        public ValueList()
        {
        }

        /// <summary>
        ///  Normal constructor
        /// </summary>
        /// <param name="storageType"> the data type to be stored </param>
        public ValueList(ValueStorageType storageType) : this()
        {
            // The storage type must be set before CreateValueList, because that method switches on
            // it.
            _storageType = storageType;
            CreateValueList();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public ValueList(ValueList source) : this()
        {
            // The copy takes over the source's storage type as well as its values.
            CopyFrom(source);
        }


        /// <summary>
        /// Sets the object sync key.
        /// </summary>
        public void SetKey(object theKey)
        {
            CheckParameter.ForNull(Key);
            // Replacing the lock object lets several lists share one lock, so a caller can hold it
            // across calls on all of them.
            Key = theKey;
        }

        //-----------------------------------------------------------------
        /// <summary>
        /// Removes all elements
        /// </summary>
        public virtual void Clear()
        {
            lock (Key)
            {
                // Clearing keeps the storage type, so later inserts still convert into the same
                // kind.
                _theValues.Clear();
            }
        }

        // Removes the value at a specified index.
        public virtual void RemoveAt(int index)
        {
            lock (Key)
            {
                // This goes through RemoveRange so that one index check serves both members.
                RemoveRange(index, 1);
            }
        }

        // Remove a set of values from the ValueList.
        public virtual void RemoveRange(int index, int numberToRemove)
        {
            lock (Key)
            {
                // The start has to name an existing entry, so an empty list accepts no removal at
                // all.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                // At most the entries from index to the end can be removed. With Count 5 and index
                // 3, numberToRemove may be 0 to 2.
                CheckParameter.ForOutOfRange(numberToRemove, 0, Count - index);

                // A count of 0 passes the check and leaves the list unchanged.
                _theValues.RemoveRange(index, numberToRemove);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(double newValue)
        {
            lock (Key)
            {
                // The end index is read inside the same lock as the insert, so no other thread can
                // append in between and shift the slot.
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(float newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(long newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(bool newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(System.DateTime newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(string newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(System.Guid newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(int newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(short newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(byte newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(ushort newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(uint newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// add a value at the end of the list, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="newValue"> value to add </param>
        public virtual void Add(ulong newValue)
        {
            lock (Key)
            {
                int index = Count;
                Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, double newValue)
        {
            lock (Key)
            {
                // Inserting allows index == Count, which appends. Anything beyond that is rejected
                // before the inner list is touched.
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, float newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, long newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, bool newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, System.DateTime newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, string newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                // A null string is stored as an empty string, so the typed list never receives
                // null from this member.
                _theValues.Insert(index, newValue ?? string.Empty);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, System.Guid newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, int newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, short newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, byte newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, ushort newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, uint newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert a value at the specific index, auto change the data type if 
        /// the data type is different from the existing data type.
        /// </summary>
        /// <param name="index"> insert position </param>
        /// <param name="newValue"> value to insert </param>
        public virtual void Insert(int index, ulong newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count);
                _theValues.Insert(index, newValue);
            }
        }

        /// <summary>
        /// Insert default value at the specific index.
        /// </summary>
        /// <param name="index"> the position to insert at </param>
        public virtual void InsertDefaultValue(int index)
        {
            lock (Key)
            {
                // Each storage type has its own default. Numbers get zero, flags get false, text
                // gets empty and identifiers get Guid.Empty.
                switch (_storageType)
                {
                    case ValueStorageType.Long:
                        Insert(index, (long)0);
                        break;
                    case ValueStorageType.Double:
                        Insert(index, (double)0);
                        break;
                    case ValueStorageType.Float:
                        Insert(index, (float)0);
                        break;
                    case ValueStorageType.Bool:
                        Insert(index, false);
                        break;
                    case ValueStorageType.DateTime:
                        // The DateTime default is the current clock time, not a fixed value, so
                        // two defaults added in a row generally differ.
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
                    default:
                        // This is reached only for a storage type outside the listed cases.
                        throw new ArgumentException(Properties.ExceptionResources.BadStorageType);
                }
            }
        }

        /// <summary>
        /// Add a default value at end the ValueList according to the current
        /// storage data type.
        /// </summary>
        public virtual void AddDefaultValue()
        {
            lock (Key)
            {
                // Inserting at Count appends, and it happens under the lock already held, so the
                // end position cannot move.
                InsertDefaultValue(Count);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, double newValue)
        {
            lock (Key)
            {
                // SetValue replaces only existing entries. To grow the list, use Add or the Count
                // setter.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                // Whether a value counts as changed is decided by the typed list. The double list,
                // for example, treats a difference of 1e-35 or less as unchanged.
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, float newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, long newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, bool newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, DateTime newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, string newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                // A null string is stored as an empty string here too, matching Insert.
                return _theValues.SetValue(index, newValue ?? string.Empty);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, Guid newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, int newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, short newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, byte newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, ushort newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, uint newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// Set the value to a specific index.
        /// The return value indicates if the set value is different from the current one.
        /// </summary>
        /// <param name="index"> the position of the value to set </param>
        /// <param name="newValue"> the value to set </param>
        /// <returns>true: value changed; false: unchanged. </returns>
        public virtual bool SetValue(int index, ulong newValue)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.SetValue(index, newValue);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual double GetDouble(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                // Conversion to the requested kind is done by the typed list. A double list asked
                // for an int truncates, so 2.7 becomes 2.
                return _theValues.GetDouble(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual float GetFloat(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetFloat(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual long GetLong(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetLong(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual bool GetBool(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetBool(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual DateTime GetDateTime(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetDateTime(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual string GetString(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetString(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual Guid GetGuid(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetGuid(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual int GetInt(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetInt(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual short GetShort(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetShort(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual byte GetByte(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetByte(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual ushort GetUShort(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetUShort(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual uint GetUInt(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetUInt(index);
            }
        }

        /// <summary>
        /// get a value points to a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> the value at the specific index </returns>
        public virtual ulong GetULong(int index)
        {
            lock (Key)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _theValues.GetULong(index);
            }
        }

        /// <summary>
        /// create the proper concrete object of ValueListBase 
        /// </summary>
        private void CreateValueList()
        {
            // check the data type
            CheckParameter.ForOutOfRange((int)_storageType, 0, 12);
            // Each storage type maps to exactly one concrete list. Assigning a new one drops the
            // previous list and every value in it.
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
            // The numeric flag is cached from the new list. Every path that replaces _theValues
            // goes through this method, so the flag stays in step with the list.
            _isNumeric = _theValues.IsNumeric;
        }

        protected void ChangeType(ValueStorageType type)
        {
            // Changing the type discards all current values rather than converting them. Unlike
            // the public members, this does not take the lock itself.
            _storageType = type;
            CreateValueList();
        }

        public void CopyFrom(object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                var input = o as ValueList;
                CheckParameter.ForAsFailure(input);
                if (input != null)
                {
                    // The order matters: first the type, then a fresh empty list of that type,
                    // then the values. The new list is built from the input's own type, so the
                    // typed CopyFrom receives a list of the matching class.
                    _storageType = input._storageType;
                    CreateValueList();
                    _theValues.CopyFrom(input._theValues);
                }
            }
        }

        public virtual void CopyFrom(object o, System.Collections.Generic.List<int> indexs)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                var input = o as ValueList;
                CheckParameter.ForAsFailure(input);
                if (input != null)
                {
                    _storageType = input._storageType;
                    CreateValueList();
                    // Only the listed indices are copied, in list order. An index that appears
                    // twice is copied twice.
                    _theValues.CopyFrom(input._theValues, indexs);
                }
            }
        }

        
        /// <summary>
        /// Implements the IFastSerializable.FastWrite method.
        /// </summary>
        /// <param name="writer">A BinaryWriter.</param>
        public virtual void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(writer);

                // The helper writes the header before the content and completes it afterwards. All
                // content has to be written between PreWrite and PostWrite.
                var helper = new FastSerialization.FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
                helper.PreWrite();

                FastWriteContent(writer, o);

                helper.PostWrite();
            }
        }

        /// <summary>
        /// Implements the IFastSerializable.FastRead method.
        /// </summary>
        /// <param name="reader">A BinaryReader.</param>
        /// <param name="log">An IFastSerializationLog.</param>
        public virtual bool FastRead(System.IO.BinaryReader reader, FastSerialization.IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(reader);

                var helper = new FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte objectVersion;
                int contentSize;
                // PreRead checks the header against the type id and version before any content is
                // read.
                var state = helper.PreRead(out objectVersion, out contentSize);

                // When the header is not accepted, no content is read and this list keeps its
                // current values.
                if (state)
                {
                    FastReadContent(reader, log, o);

                    // PostRead runs only after the content has been read, mirroring PostWrite on
                    // the write side.
                    helper.PostRead();
                }

                return state;
            }
        }

        private void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // The storage type is written as a 4-byte int ahead of the values. FastReadContent
            // reads the same fields in the same order.
            writer.Write((int)_storageType);

            // Write the values of the ValueList.
            _theValues.FastWrite(writer, o);
        }

        private void FastReadContent(System.IO.BinaryReader reader, FastSerialization.IFastSerializationLog log, object o)
        {
            // The list is rebuilt from the stored type, so whatever this instance held before is
            // replaced, including its type.
            _storageType = (ValueStorageType)reader.ReadInt32();

            // The typed list must exist before its values can be read, because it decides how many
            // bytes each value takes.
            CreateValueList();

            _theValues.FastRead(reader, log, o);
        }

        #region internal variables
        // the object sync key.
        protected object Key = new object();

        // the data stored in the ValueList.

        private ValueStorageType _storageType;

        // the value holder.
        private ValueListBase _theValues;

        // given the fact that all the data points in this ValueList has the
        // same storage type, we can cache if it is a numeric one.
        private bool _isNumeric;
        #endregion internal variables
    }
}
