using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Implementation of generic type in results point decorators.
    /// This class provides the implementation for methods in ResultsPointDecorators that are independent
    /// of the decorator class used.
    /// </summary>
    /// <typeparam name="T">Type of decorator class.</typeparam>
    public abstract class ResultsPointDecorators<T>
        : IDeepCopyableFrom
        , IVeryFastSerializable
        where T
        : IDeepCopyableFrom
        , IVeryFastSerializable
        , new()
    {
        #region Private fields
        
        /// <summary>
        /// Point numbers that have decorators.
        /// </summary>
        private readonly List<int> _pointNumbers = new List<int>();

        /// <summary>
        /// Decorators.
        /// </summary>
        private readonly SuperList<T> _decorators = new SuperList<T>();

        /// <summary>
        /// Point numbers that have backed up decorators.
        /// </summary>
        private readonly List<int> _pointNumbersBackup = new List<int>();

        /// <summary>
        /// Decorators that have been backed up.
        /// </summary>
        private readonly SuperList<T> _decoratorsBackup = new SuperList<T>();
        #endregion


        #region Indexers

        /// <summary>
        /// Accesses a results point decorator by its point number.
        /// If the point does not have a copy, this will return an item with
        /// default values, but will NOT save it.
        /// You have to call Add() explicitly to create a new item.
        /// </summary>
        /// <value>The decorator for the given point number.</value>
        public T this[int pointNumber]
        {
            /* This is faster than LINQ */
            get
            {
                // A missing point yields a fresh default item that is not stored, so changes made
                // to it are lost unless it is passed to Add or the setter.
                int index = Find(pointNumber);
                return  index == -1
                            ? new T()
                            : _decorators[index];
            }
            set
            {
                // A null value is rejected here, before it can be stored and later written out.
                CheckParameter.ForNull(value);

                // The setter either adds a new entry or overwrites the existing one, so it never
                // throws on a duplicate point number.
                int index = Find(pointNumber);

                /* If it doesn't exist, let's add it. */
                if (index == -1)
                {
                    Add(pointNumber, value);
                }
                else
                {
                    _decorators[index] = value;
                }
            }
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        /// <value>
        /// Number of items in the collection.
        /// </value>
        public int Count
        {
            /* The pointNumbers and decorators lists should always have the same amount of elements, so just use one. */
            get
            {
                // This is correct only while the point number list and the decorator list stay the
                // same length and in the same order. Every modifier below changes both lists
                // together.
                return _pointNumbers.Count;
            }
        }
        #endregion


        #region Modifiers

        /// <summary>
        /// Adds a decorator to the collection.
        /// </summary>
        /// <param name="pointNumber">The point number for this decorator.</param>
        /// <param name="decorator">The decorator.</param>
        /// <exception cref="System.ArgumentException">ExceptionResources.DuplicatePointNumberError</exception>
        public void Add(int pointNumber, T decorator)
        {
            // Each point number may appear only once, because Find returns the first match and
            // would hide any later duplicate.
            if (Contains(pointNumber))
            {
                throw new ArgumentException(ExceptionResources.DuplicatePointNumberError);
            }

            _pointNumbers.Add(pointNumber);
            _decorators.Add(decorator);
        }
        
        /// <summary>
        /// Removes a decorator from the collection if it exists.
        /// </summary>
        /// <param name="pointNumber">The point number of the decorator to remove.</param>
        public void RemoveIfPresent( int pointNumber )
        {
            int index = Find( pointNumber );

            if( index != -1 )
            {
                // Entries are removed from both lists at the same index to keep the point numbers
                // paired with their decorators.
                _pointNumbers.RemoveAt( index );
                _decorators.RemoveAt( index );
            }
        }


        /// <summary>
        /// Backs up the specified decorator.
        /// </summary>
        /// <remarks>
        /// This method
        /// only backs up the object itself, not the reference changes that would occur since
        /// the collection of pointers could be updated. If the add/insert/delete functions are called
        /// after this method, the objects might not be backed up.
        /// </remarks>
        /// <param name="pointNumber">The point number.</param>
        public void Backup( int pointNumber )
        {
            int i = Find( pointNumber );

            if( i != -1 )
            {
                // The backup holds the same item as the live list, so for a reference type T,
                // later edits made through the live list also show in the backup. Calling Backup
                // twice for one point adds that point to the backup twice.
                _pointNumbersBackup.Add( _pointNumbers[i] );
                _decoratorsBackup.Add( _decorators[i] );
            }
        }

        /// <summary>
        /// Backups all.
        /// </summary>
        /// <remarks>
        /// This method backs up all the decorators. If the backup has already been created, this
        /// method does nothing.
        /// </remarks>
        internal void BackupIfNotDone()
        {
            /* If the backup is filled, we know we have already done a backup, so don't create another one. */
            if( _decoratorsBackup.Count == 0 && _decorators.Count > 0 )
            {
                // The backup is filled only when it is empty and there is something to copy. A
                // second call keeps the first snapshot until ClearBackups runs.
                _pointNumbersBackup.AddRange( _pointNumbers );
                _decoratorsBackup.AddRange( _decorators );
            }
        }


        /// <summary>
        /// Empties the backup of decorators.
        /// </summary>
        internal void ClearBackups()
        {
            // Only the backups are emptied. The live entries stay unchanged.
            _decoratorsBackup.Clear();
            _pointNumbersBackup.Clear();
        }


        /// <summary>
        /// Restores all decorators.
        /// </summary>
        public List<int> RestoreAll()
        {
            // With an empty backup the live entries are kept as they are, so a restore without a
            // prior backup does nothing.
            if( _decoratorsBackup.Count > 0 )
            {
                _pointNumbers.Clear();
                _decorators.Clear();

                _pointNumbers.AddRange( _pointNumbersBackup );
                _decorators.AddRange( _decoratorsBackup );
            }

            // This returns the live list itself, so callers that change it also change this
            // collection.
            return _pointNumbers;
        }

        /// <summary>
        /// Called when a point was inserted at the given point number.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <param name="numberOfPoints">The number of points that were added.</param>
        public void PointInserted(int pointNumber, int numberOfPoints)
        {
            // The point number must be at least 0 and the count at least 1. Otherwise
            // CheckParameter rejects the call before any renumbering happens.
            CheckParameter.ForMinimum(pointNumber, (int)0);
            CheckParameter.ForMinimum(numberOfPoints, (int)1);

            /* Because inserting a point shifts the point numbers ahead of it, we need
             * to update our point numbers to reflect this. */
            for( int i = 0; i < _pointNumbers.Count; ++i )
            {
                int pn = _pointNumbers[i];

                // Entries numbered below pointNumber + numberOfPoints - 1 keep their number, and
                // the rest move up by numberOfPoints. For example, pointNumber 5 with 2 points
                // gives a limit of 6, so point 6 becomes 8 and point 5 is unchanged.
                if( pn < pointNumber + numberOfPoints - 1 )
                {
                    continue;
                }

                _pointNumbers[i] = pn + numberOfPoints;
            }
        }

        /// <summary>
        /// Called when a point is deleted at the given point number.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <param name="numberOfPoints">The number of points that were deleted.</param>
        public void PointDeleted(int pointNumber, int numberOfPoints)
        {
            CheckParameter.ForMinimum(pointNumber, (int)0);
            CheckParameter.ForMinimum(numberOfPoints, (int)1);

            /* Because deleting a point shifts the point numbers behind it, we need
             * to update our point numbers to reflect this. */
            for( int i = 0; i < _pointNumbers.Count; ++i )
            {
                int pn = _pointNumbers[i];

                // Entries up to the last deleted number keep their number, including the deleted
                // ones, which are not removed here. Later entries move down. For example, deleting
                // 2 points at 5 leaves points up to 6 alone and turns point 9 into 7.
                if( pn <= pointNumber + numberOfPoints - 1 )
                {
                    continue;
                }

                _pointNumbers[i] = pn - numberOfPoints;
            }
        }
        #endregion


        #region Other public methods

        /// <summary>
        /// Tries to find the object with the given point number in our list.
        /// If found, it returns the index to the object; if not found it returns -1.
        /// The find internally takes into account which objects have been added and deleted,
        /// and finds the corresponding index to where the object might be in our list.
        /// However, it does NOT account for index insertion/deletion. This means that you need to
        /// keep track of which index to access yourself.
        /// </summary>
        /// <param name="pointNumber">The point number we are looking for.</param>
        /// <returns>The index of the object, or -1 if not found.</returns>
        protected int Find(int pointNumber)
        {
            // A negative point number is rejected, so -1 can only mean "not found" in the result.
            CheckParameter.ForMinimum(pointNumber, (int)0);

            bool found = false;
            int index = -1;

            // The scan stops at the first match. This relies on Add keeping point numbers unique.
            for (int i = 0; i < Count && !found; ++i)
            {
                if (_pointNumbers[i] == pointNumber)
                {
                    found = true;
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// Checks to see if the results point decorators contain a decorator for the specified point number.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <returns>
        /// 	<c>true</c> if the results point decorators contain a decorator for the point number; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(int pointNumber)
        {
            return Find(pointNumber) != -1;
        }


        /// <summary>
        /// Clears this instance of the results point decorators list.
        /// </summary>
        public void Clear()
        {
            _pointNumbers.Clear();
            _decorators.Clear();
        }


        /// <summary>
        /// Gets the point number and decorator of the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="pointNumber">The point number.</param>
        /// <param name="decorator">The decorator.</param>
        public void GetAt(int index, out int pointNumber, out T decorator)
        {
            CheckParameter.ForOutOfRange(index, 0, Count - 1);
            
            pointNumber = _pointNumbers[index];
            decorator = _decorators[index];
        }


        /// <summary>
        /// Updates the point numbers.
        /// </summary>
        /// <param name="fromTo">A dictionary of the point numbers, where the key is the old point number,
        /// and the value is the new point number with which it should be replaced.</param>
        public void UpdatePointNumbers( Dictionary<int, int> fromTo )
        {
            for( int i = 0; i < _pointNumbers.Count; i++ )
            {
                // Each entry is looked up by its own old number, so a swap such as {1→2, 2→1}
                // works in a single pass. Numbers with no key are kept.
                if( fromTo.ContainsKey( _pointNumbers[i] ) )
                {
                    _pointNumbers[i] = fromTo[ _pointNumbers[i] ];
                }
            }
        }
        #endregion


        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copies all the values from the other object into this object.
        /// </summary>
        /// <param name="o">The other object.</param>
        public virtual void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            ResultsPointDecorators<T> other = o as ResultsPointDecorators<T>;
            CheckParameter.ForAsFailure(other);

            _pointNumbers.Clear();
            _pointNumbers.AddRange(other._pointNumbers);
            // The point number lists are copied directly, while the decorator lists go through
            // SuperList's own CopyFrom. Backups are copied too, so the copy keeps the same restore
            // state.
            _decorators.CopyFrom(other._decorators);
            _pointNumbersBackup.Clear();
            _pointNumbersBackup.AddRange(other._pointNumbersBackup);
            _decoratorsBackup.CopyFrom(other._decoratorsBackup);
        }

        #endregion

        #region IVeryFastSerializable Members

        /// <summary>
        /// Writes the object to a specified file.
        /// </summary>
        /// <param name="writer">The file in which to write the object.</param>
        /// <param name="o">The object to be written.</param>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);
            /* If asked to write the backup file */
            if (o is string && (o as string) == "BACKUP")
            {
                // Layout of the backup stream: count, point numbers, the backup decorator list,
                // then one index per backup decorator. Reading the backup in FastRead follows this
                // same order.
                writer.Write(_pointNumbersBackup.Count);

                for( int i = 0; i < _pointNumbersBackup.Count; ++i )
                {
                    writer.Write(_pointNumbersBackup[i]);
                }

                T defaultDecorator = new T();
                List<int> backupDecoratorsIndices = new List<int>(_decoratorsBackup.Count);
                int backupDecoratorIndex;

                for (int i=0;i<_decoratorsBackup.Count;++i) 
                {
                    /* Faster than using Find. */
                    backupDecoratorIndex = _decorators.IndexOf(_decoratorsBackup[i]);
                    backupDecoratorsIndices.Add( backupDecoratorIndex );
                    if (backupDecoratorIndex == -1)
                    {
                        continue;
                    }

                    // Before the list is written, each matched entry is temporarily replaced with
                    // a default item, so the stream holds a placeholder for it.
                    _decoratorsBackup[i] = defaultDecorator;
                }

                _decoratorsBackup.FastWrite(writer, null);

                for (int i = 0; i < _decoratorsBackup.Count; ++i)
                {
                    backupDecoratorIndex = backupDecoratorsIndices[i];
                    writer.Write(backupDecoratorIndex);
                    if (backupDecoratorIndex == -1)
                    {
                        continue;
                    }

                    // After writing, the real items are put back so the backup in memory is left
                    // unchanged by the write.
                    _decoratorsBackup[i] = _decorators[backupDecoratorIndex];
                }
            }
            else
            {
                // Layout of the regular stream: count, point numbers, then the decorator list.
                writer.Write( Count );

                for( int i = 0; i < Count; ++i )
                {
                    writer.Write( _pointNumbers[ i ] );
                }

                _decorators.FastWrite( writer, o );
            }
        }

        /// <summary>
        /// Reads the object from the specified file.
        /// </summary>
        /// <param name="reader">The file from which to read the object.</param>
        /// <param name="log">The serialization log.</param>
        /// <param name="o">The object to be read.</param>
        /// <returns>
        /// <c>true</c> if the reader succeeds in reading the file; otherwise <c>false</c>.
        /// </returns>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);
            bool result = false;

            /* If asked to read the backup */
            if( o is string && ( o as string ) == "BACKUP" )
            {
                _pointNumbersBackup.Clear();
                // The index loop below runs this many times, so the stream must hold as many
                // backup decorators as point numbers. The writer meets this while the two backup
                // lists are kept the same length.
                int length = reader.ReadInt32();
                
                for( int i = 0; i < length; ++i )
                {
                    _pointNumbersBackup.Add( reader.ReadInt32() );
                }

                result = _decoratorsBackup.FastRead( reader, log, o );

                for (int i = 0; i < length; ++i)
                {
                    int decoratorIndex = reader.ReadInt32();
                    if( decoratorIndex == -1 )
                    {
                        continue;
                    }
                    // The index refers to the live decorators, so the regular data must already
                    // have been read into this object. An index of -1 keeps the item read from the
                    // stream.
                    _decoratorsBackup[i] = _decorators[decoratorIndex];
                }
            }
            /* If asked to read the regular file. */
            else
            {
                _pointNumbers.Clear();
                int length = reader.ReadInt32();

                for( int i = 0; i < length; ++i )
                {
                    _pointNumbers.Add( reader.ReadInt32() );
                }

                // The reported result comes only from reading the decorator list. The count and
                // point number reads throw on a truncated stream instead of returning false.
                result = _decorators.FastRead( reader, log, o );
            }

            return result;
        }
        #endregion
    }
}
