using System;
using System.IO;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.Common.CachedDataSource
{
    /// <summary>
    /// Fixed-size record cache backed by a temp file that is deleted on close. Item i lives at byte
    /// i * objectSizeBytes, and every stream access takes _streamLock because reads and writes move
    /// the one shared Position.
    /// </summary>
    public class FileCachedDataSource<T> : IFileCachedDataSource<T> where T : struct, ISerializableObject
    {
        public class Strings
        {
            public const string FileOpenCreateError = "Failed to open or create Ls1 graph cache file.";
            public const string FileDeletionError = "Failed to delete graph cache file.";
        }

        private enum AccessorMode
        {
            Read = 0,
            Write
        }

        public string Filename { get; private set; }
        public long CapacityBytes
        {
            get { return Thread.VolatileRead(ref _capacityBytes); }
            private set { Thread.VolatileWrite(ref _capacityBytes, value); }
        }
        public int ItemSizeBytes { get; private set; }
        /// <summary>
        /// Count of items in the source
        /// </summary>
        public long Count { get; private set; }

        private BinaryReader _binaryReader;
        private BinaryWriter _binaryWriter;
        private int _objectSizeBytes;
        private bool _isUsingExistingFile;
        private long _capacityBytes;

        private object _streamLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCachedDataSource<T>"/> class using the existing backing file if present.
        /// </summary>
        /// <param name="fileName">The filename of the file backing the cache.</param>
        /// <param name="objectSizeBytes">When creating a new file, the number of bytes in each element.</param>
        public FileCachedDataSource(string fileName, int objectSizeBytes, long numItems = 0, bool deleteExistingFile = false)
        {
            Filename = fileName;
            _objectSizeBytes = objectSizeBytes;
            ItemSizeBytes = objectSizeBytes;
            // For a new file this starts as numItems * objectSizeBytes, e.g. 100 items of 16 bytes
            // gives 1600, and the new file is extended to that length.
            CapacityBytes = (numItems * _objectSizeBytes);
            Count = numItems;
            FileStream fileStream = null;

            #region try to delete, if a request to delete an existing file is sent in
            // Deleting first forces the new-file branch below, so an old file of a different
            // record size is not reused.
            if (File.Exists(fileName) && deleteExistingFile)
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception exception)
                {
                    // A failed delete is only reported. The file then still exists and is opened
                    // as an existing file.
                    MainAppNotify.NotifyNoDialog (NotificationLevel.Error, NotificationNumber.Ls1GraphCacheFileDeletionFailure, Strings.FileDeletionError+": "+exception.ToString());
                }
            }
            #endregion

            //we now know whether it exists or not. Determine what action to take and
            //execute the correct logic
            if (File.Exists(fileName))
            {
                #region open existing file
                try
                {
                    // DeleteOnClose removes the file when the reader and writer are disposed, so
                    // nothing is left behind after a crash-free shutdown.
                    fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.None | FileOptions.DeleteOnClose);
                }
                catch (Exception exception)
                {
                    MainAppNotify.NotifyNoDialog (NotificationLevel.Error, NotificationNumber.Ls1GraphCacheFileCreateOpenFailure, Strings.FileOpenCreateError+": "+exception.ToString());
                }
                if (fileStream != null)
                {
                    // Capacity and Count come from the real file length, so any partial trailing
                    // record is dropped by the integer division, e.g. 1610 / 16 gives 100.
                    CapacityBytes = fileStream.Length;
                    //New count based on existing file capacity and element size
                    Count = (CapacityBytes / _objectSizeBytes);
                    // An existing file is treated as fixed-size. The write paths will not grow it
                    // or update Count.
                    _isUsingExistingFile = true;
                }
                // The reader and writer are created below, as for a new file.
                #endregion
            }
            else
            {
                #region No existing file.. create a new one.
                try
                {
                    // If this fails, fileStream stays null, the reader and writer are never
                    // created, and all later operations quietly return defaults or zero.
                    fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.None | FileOptions.DeleteOnClose);
                    fileStream.SetLength(CapacityBytes);
                }
                catch (Exception exception)
                {
                    MainAppNotify.NotifyNoDialog (NotificationLevel.Error, NotificationNumber.Ls1GraphCacheFileCreateOpenFailure, Strings.FileOpenCreateError+": "+exception.ToString());
                }
                #endregion
            }
            //create reader and writer if our fileStream got initialized.
            if (fileStream != null)
            {
                _binaryReader = new BinaryReader(fileStream);
                _binaryWriter = new BinaryWriter(fileStream);
            }
        }


        public void Read(long index, out T result)
        {
            // On an out-of-range index or a missing reader, the caller gets a default T rather
            // than an exception.
            result = new T();

            if (_binaryReader != null && index < Count)
            {
                long bytePosition = index * _objectSizeBytes;

                lock (_streamLock)
                {
                    // Capacity is checked again under the lock so a record is only read once it
                    // lies wholly inside the written range.
                    if (bytePosition + _objectSizeBytes <= CapacityBytes)
                    {
                        _binaryReader.BaseStream.Position = bytePosition;
                        result.Deserialize(_binaryReader);
                    }
                }
            }
        }

        public long ReadArray(long srcIndex, ref T[] data, int dstIndex, int count)
        {
            long itemsRead = 0;
            // This only checks the upper bound of the destination array. A negative dstIndex or
            // count is not rejected here.
            if (dstIndex + count > data.Length)
                throw new IndexOutOfRangeException("Number of items specified in count would exceed array size");

            if (_binaryReader != null)
            {
                long byteIndex = srcIndex * _objectSizeBytes;

                // Determine actual available items
                itemsRead = (_binaryReader.BaseStream.Length - byteIndex) / _objectSizeBytes;
                // The available item count is taken from the stream length outside the lock, then
                // clamped to the requested count.
                itemsRead = itemsRead < count ? itemsRead : count;

                // Read items
                lock(_streamLock)
                {
                    if (itemsRead > 0 && byteIndex < CapacityBytes)
                    {
                        // The buffer size is cast to int, so a single read is limited to about 2
                        // GB.
                        int bytesToRead = (int)(itemsRead * _objectSizeBytes);
                        byte[] rawData = new byte[bytesToRead];

                        _binaryReader.BaseStream.Position = byteIndex;
                        _binaryReader.Read(rawData, 0, bytesToRead);
                        // Deserialize items
                        ReadOnlySpan<byte> dataSpan = rawData;
                        long arrayTarget = dstIndex + itemsRead;
                        for (int arrayIndex = dstIndex, rawDataIndex = 0; arrayIndex < arrayTarget; arrayIndex++, rawDataIndex++)
                            data[arrayIndex].Deserialize(dataSpan.Slice(rawDataIndex * _objectSizeBytes, _objectSizeBytes));
                    }
                }
            }

            return itemsRead;
        }

        /// <summary>
        /// Writes an object to a new location in the file backing the cache.
        /// </summary>
        /// <param name="index">The index of the destination to write in the file space. (NOT in bytess).</param>
        /// <param name="data">The data to write.</param>
        public void Write(long index, T data)
        {
            // Byte index
            long byteIndex = _objectSizeBytes * index;

            if (_binaryWriter != null)
            {
                // Writes to a new file may land at any index. For an existing file, writes past
                // the current capacity are refused.
                bool WriteEnabled = true;

				//if we have an existing file, then do not give the ablility to expand it.
                if (    _isUsingExistingFile
                    &&  byteIndex > CapacityBytes
                    )
                {
                    WriteEnabled = false;
                }

                if (WriteEnabled)
                {
                    // Serialize data
                    byte[] writeData = data.Serialize();

                    lock (_streamLock)
                    {
                        _binaryWriter.BaseStream.Position = byteIndex;
                        // Exactly objectSizeBytes bytes are written, so Serialize() must return at
                        // least that many.
                        _binaryWriter.Write(writeData, 0, _objectSizeBytes);
                        if (!_isUsingExistingFile)
                        {
                            // Capacity grows to cover the written record, and Count follows it.
                            CapacityBytes = Math.Max(CapacityBytes, byteIndex + _objectSizeBytes);
                            Count = (CapacityBytes / _objectSizeBytes);
                        }
                    }
                }
            }
        }

        public void Write(T data)
        {
            // Appending at Count relies on Count tracking the next free slot.
            Write(Count, data);
        }

        public void Write(T[] data)
        {
            WriteArray(Count, data , 0, data.Length);
        }

        public long WriteArray(long dstIndex, T[] data, int srcIndex, int count)
        {
            long itemsWritten = 0;
            if (srcIndex + count > data.Length)
                throw new IndexOutOfRangeException("Number of items specified in count would exceed array size");

            if (_binaryWriter != null)
            {
                // Calculate array destination as byte index
                long byteIndex = dstIndex * _objectSizeBytes;

                // Actual count of bytes to write
                int bytesToWrite = _objectSizeBytes * count;    

                // Check what size file we have
                bool writeEnabled = true;
                long capacity = CapacityBytes;
                // Unlike the single Write, this uses >=, so a range that ends exactly at the end
                // of an existing file is also refused.
                if (_isUsingExistingFile && byteIndex + bytesToWrite >= capacity)
                    writeEnabled = false;

                if (writeEnabled)
                {
                    // Serialize items to our buffer.
                    byte[] rawBuffer = new byte[bytesToWrite];
                    Span<byte> bytesBuffer = rawBuffer;
                    long arrayTarget = srcIndex + count;
                    for (int arrayIndex = srcIndex, rawBufferIndex = 0; arrayIndex < arrayTarget; arrayIndex++, rawBufferIndex++)
                        data[arrayIndex].Serialize(bytesBuffer.Slice(rawBufferIndex * _objectSizeBytes, _objectSizeBytes));

                    // Write array
                    lock(_streamLock)
                    {
                        _binaryWriter.BaseStream.Position = byteIndex;
                        _binaryWriter.Write(rawBuffer, 0, bytesToWrite);

                        // Update counts
                        if (!_isUsingExistingFile)
                        {
                            // Capacity grows only as far as the end of the written range.
                            CapacityBytes = capacity = Math.Max(CapacityBytes, byteIndex + bytesToWrite);
                            Count = CapacityBytes / _objectSizeBytes;
                        }
                    }

                    // Calculate items writtern
                    itemsWritten = bytesToWrite / _objectSizeBytes;
                }
            }

            return itemsWritten;
        }

        public void Dispose()
        {
            // Disposing clears the cache, which closes the streams and deletes the backing file.
            Clear();
        }

        public long ReadArrayWithStep(long srcIndex, out T[] data, long dstIndex, long count, int stepSize)
        {           
            // -1 means no reader is available, as distinct from 0 items read.
            long itemsRead = -1;
            data = null;

            if (_binaryReader != null)
            {
                // Size of data type as byte count
                int dataTypeSize = _objectSizeBytes;

                // Calculate first byte to read
                long firstByte = srcIndex * dataTypeSize;

                // Determine actual available items based on file size
                itemsRead = (int)((CapacityBytes - firstByte) / dataTypeSize);

                // Use the smallest of available data and requested data
                itemsRead = itemsRead < count ? itemsRead : count;
                               
                // Calculate byte step size moving from element to element
                long byteStepSize = stepSize * dataTypeSize;
                if (itemsRead > 0)
                {
                    // Calculate byte size to read
                    int bytesToRead = (int)(itemsRead * dataTypeSize);
                    byte[] rawData = new byte[bytesToRead];

                    // Read this many bytes from source into buffer                    
                    lock(_streamLock)
                    {
                        _binaryReader.BaseStream.Position = firstByte;
                        _binaryReader.Read(rawData, 0, bytesToRead);
                    }

                    // Calculate number of steps to perform with reader
                    long numberOfSteps = itemsRead / stepSize;
                    data = new T[numberOfSteps];

                    // Step using reader from byte buffer
                    long index = 0;
                    using (MemoryStream memoryStream = new MemoryStream(rawData))
                    using (BinaryReader reader = new BinaryReader(memoryStream))
                    {
                        try
                        {
                            // Read data with steps
                            for (; index < numberOfSteps; index++)
                            {
                                long bytepos = reader.BaseStream.Position;
                                data[index].Deserialize(reader);

                                bytepos += byteStepSize;
                                // After each decoded record the position moves from that record's
                                // start by stepSize records.
                                reader.BaseStream.Position = bytepos;
                            }
                        }                            
                        catch (Exception) { }
                    }

                    itemsRead = index;
                }
            }

            return itemsRead;
        }

        public void Clear()
        {
            // Disposing the reader closes the shared stream, which triggers DeleteOnClose.
            _binaryReader?.Dispose();
            _binaryWriter?.Dispose();
            _binaryReader = null;
            _binaryWriter = null;
            CapacityBytes = 0;
            ItemSizeBytes = 0;
            if(!String.IsNullOrEmpty(Filename))
                File.Delete(Filename);
            Filename = String.Empty;
        }
    }
}
