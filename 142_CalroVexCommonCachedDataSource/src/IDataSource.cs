using System;
using System.Security.Cryptography;

namespace CalroVex.Common.CachedDataSource
{
    /// <summary>
    /// Indexed store of fixed-size serializable structs. Indices count items, not bytes.
    /// </summary>
    public interface IDataSource<T> : IDisposable where T : struct, ISerializableObject
    {
        /// <summary>
        /// Count of items in the source
        /// </summary>
        long Count { get; }

        /// <summary>
        /// Read a single element from given index.
        /// </summary>
        /// <param name="index">Index where to start reading.</param>
        /// <param name="result">Data read from specified location.</param>
        void Read(long index, out T result);

        /// <summary>
        /// Reads items starting at a given index until array is full
        /// </summary>
        /// <param name="srcIndex">Start index of where to read items</param>
        /// <param name="data">Output array where to place items read.</param>
        /// <param name="dstIndex">Start index of where to start writing items, based no output array</param>
        long ReadArray(long srcIndex, ref T[] data, int dstIndex, int count);

        /// <summary>
        /// Write an element to a given index. If already present at index, it will be overwritten.
        /// </summary>
        /// <param name="index">Index to write to.</param>
        /// <param name="data">Data to write at specified index.</param>
        void Write(long index, T data);

        /// <summary>
        /// Write an array of data to backing store at specified index.
        /// </summary>
        /// <param name="destIndex">Destination index</param>
        /// <param name="data">Source data to write</param>
        /// <param name="srcIndex">Source index in array to write from</param>
        /// <param name="count">Number of items to write from source to destination</param>
        long WriteArray(long destIndex, T[] data, int srcIndex, int count);

        /// <summary>
        /// Write an element to the next available index. If already present at index, it will be overwritten.
        /// </summary>
        void Write(T data);

        /// <summary>
        /// Appends the whole array starting at the current Count.
        /// </summary>
        void Write(T[] data);

        /// <summary>
        /// Releases the backing storage. The source holds no data afterward.
        /// </summary>
        void Clear();
    }

    public interface IFileCachedDataSource<T> : IDataSource<T>
        where T : struct, ISerializableObject
    {

        string Filename { get; }

        /// <summary>
        /// Reads array of data points starting at a given data point index, with intermediate read steps
        /// </summary>
        /// <param name="srcIndex">Index of first item in the range to load</param>
        /// <param name="count">Requested number of items to read, items read can be fewer</param>
        /// <param name="data">Array of data to read from source</param>
        /// <param name="stepSize">Stepping between each data point index</param>
        long ReadArrayWithStep(long srcIndex, out T[] data, long dstIndex, long count, int stepSize);
    }
}
