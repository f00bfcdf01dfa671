using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files;
using CalroVex.CommonComponents.ElectroForceData.Readers;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Results.Tdf
{
    /// <summary>
    /// Implements Largest Triangle Three Buckets algorithm for reducing the number of data points using downsampling.
    /// </summary>
    /// <remarks>
    /// For more details on algorithm, see https://skemman.is/bitstream/1946/15343/3/SS_MSthesis.pdf
    /// </remarks>
    public class LttbDataReducer
    {
        /// <summary>
        /// Returns the indices of points to preserve while attempting to preserve as much information as possible
        /// using the Largest Triangle Three Buckets algorithm.
        /// </summary>
        /// <param name="xVariable">X values.</param>
        /// <param name="yVariable">Y values.</param>
        /// <param name="pointCount">Numbers of points to keep.</param>
        /// <returns>Indices of points in original that were kept. Includes both endpoints.</returns>
        public List<int> Reduce(List<double> xVariable, List<double> yVariable, int pointCount)
        {
            // LTTB needs both endpoints plus at least one bucket, so fewer than three kept points
            // is rejected.
            if (pointCount < 3)
                throw new ArgumentException($"Invalid point count given: {pointCount}.", paramName: nameof(pointCount));

            // When nothing would be dropped every index is returned in order. This also covers the
            // case where pointCount exceeds the data length.
            if (pointCount >= xVariable.Count)
                return Enumerable.Range(0, xVariable.Count).ToList();

            // Separate raw data into n - 2 buckets not including the endpoints.
            // We're guaranteed that between points there should be at least 1 point. For example:
            // Ex: Count = 9, pointCount = 4: Data = [0, 1, 2, 3, 4, 5, 6, 7, 8], pointsPerBucket = 7 / 2 = 3.5
            // bucket1: [1, 2, 3], bucket2: [4, 5, 6, 7]

            var buckets = PartitionIndicesIntoBuckets(pointCount, xVariable.Count);

            // Select points in each bucket preserving the biggest triangle area using average of the next bucket.
            // We always hold the previous selected point, whose value is used to compute the areas in the next bucket.
            // Special consideration for the first point which doesn't have a preceding selection, so we use its value instead.

            var selectedIndex = 0; // Select the first point always

            // The first point is always kept and seeds the triangle for the first bucket.
            var indicesToKeep = new List<int>(pointCount)
            {
                selectedIndex                   // Select the first point always
            };

            // The list of buckets ends with a one-element bucket holding the last index. The loop
            // therefore runs once per real bucket, and the final real bucket uses the last point
            // as its "next average".
            var currBucket = buckets[0].ToList();
            for (int bucketIndex = 0; bucketIndex < buckets.Count - 1; ++bucketIndex)
            {
                // Next bucket to help us decide what to keep. Convert to list for multiple passes.
                var nextBucket = buckets[bucketIndex + 1].ToList();
                (double nextBucketAverageX, double nextBucketAverageY) = AverageBucketPoint(xVariable, yVariable, nextBucket);

                double selectedX = xVariable[selectedIndex];
                double selectedY = yVariable[selectedIndex];
                // Starting below zero guarantees a point is chosen even when every area is zero,
                // for example on a flat line.
                var maxBucketArea = -1.0;

                foreach(var currIndex in currBucket)
                {
                    double currX = xVariable[currIndex];
                    double currY = yVariable[currIndex];
                    // Half the absolute cross product of the two edge vectors from the selected
                    // point gives the triangle area. For selected (0,0), current (1,2) and average
                    // (2,0), the area is 0.5 * |(-2)(2) - (-1)(0)| = 2.
                    double triArea = 0.5 * Math.Abs(
                        (selectedX - nextBucketAverageX) * (currY - selectedY) -
                        (selectedX - currX)              * (nextBucketAverageY - selectedY));

                    // A strict comparison keeps the earliest index on ties.
                    if (triArea > maxBucketArea)
                    {
                        maxBucketArea = triArea;
                        selectedIndex = currIndex;
                    }
                }

                // Exactly one index per real bucket is added. With the two endpoints the list ends
                // with pointCount entries.
                indicesToKeep.Add(selectedIndex);
                currBucket = nextBucket;
            }

            // Always add the endpoint
            indicesToKeep.Add(xVariable.Count - 1);

            return indicesToKeep;
        }

        /// <summary>
        /// Partitions the data points indices into pointCount - 2 buckets (not including the endpoints).
        /// </summary>
        /// <param name="pointCount">Number of points to keep.</param>
        /// <param name="rawCount">Number of raw data points.</param>
        /// <returns>The buckets of indices, followed by a bucket holding the last index.</returns>
        private List<IEnumerable<int>> PartitionIndicesIntoBuckets(int pointCount, int rawCount)
        {
            // For rawCount 9 and pointCount 4, two buckets of 3.5 points each: [1,2,3] and
            // [4,5,6,7]. Index 8 goes in the trailing bucket.
            int bucketCount = pointCount - 2;
            double pointsPerBucket = (double)(rawCount - 2) / bucketCount;
            (int start, int end) CalculateBucketRange(int bucketIndex)
            {
                // Range excluding the first and last point since we keep them constant throughout.
                int start = (int)Math.Floor(bucketIndex * pointsPerBucket) + 1;
                // Flooring both bounds makes consecutive buckets touch with no gap or overlap, and
                // the last one ends at rawCount - 1.
                int end = (int)Math.Floor((bucketIndex + 1) * pointsPerBucket) + 1;
                return (start, end);
            }

            // Buckets each contain a different set of indices and they correspond to indices of points in a TDM file.
            var buckets = new List<IEnumerable<int>>(bucketCount + 1);

            for (int bucketIndex = 0; bucketIndex < bucketCount; ++bucketIndex)
            {
                // Last index in bucket is exclusive, which means that start of next bucket.
                (int bucketStart, int bucketEnd) = CalculateBucketRange(bucketIndex);
                var bucket = Enumerable.Range(bucketStart, bucketEnd - bucketStart);
                buckets.Add(bucket);
            }

            // The trailing single-point bucket is used only as the lookahead average and is never
            // selected from.
            buckets.Add(new int[] { rawCount - 1 });

            return buckets;
        }

        /// <summary>
        /// Computes the average point in a bucket.
        /// </summary>
        private (double, double) AverageBucketPoint(List<double> xVariable, List<double> yVariable, List<int> range)
        {
            double sumX = 0;
            double sumY = 0;

            foreach (int i in range)
            {
                sumX += xVariable[i];
                sumY += yVariable[i];
            }

            // The range is never empty here. Since pointCount is less than rawCount, every bucket
            // holds at least one index.
            return (sumX / range.Count, sumY / range.Count);
        }
    }

    /// <summary>
    /// Class representing reader for .tdf files.
    /// </summary>
    public class TdfDataReader
    {
        public TdfDataReader()
        {
            _tdfFileReader = new TdfFileReader();
        }

        /// <summary>
        /// Read .tdf file data from given path.
        /// </summary>
        /// <param name="fileName">Path of the file to read.</param>
        /// <returns>Parsed EsgData.</returns>
        public EsgData ReadTdfData(string fileName)
        {
            // Raw file parsing and TDF interpretation happen in two stages. The raw reader is
            // created per call, while the TDF reader is reused.
            var rawFileReader = new EsgFileReader();
            var rawData = rawFileReader.ReadFile(fileName);
            EsgData data = _tdfFileReader.ReadData(rawData);
            return data;
        }

        private readonly TdfFileReader _tdfFileReader;
    }

    /// <summary>
    /// Reduces data in .tdf files to manageable number of points to be handled in HTML5 frontend.
    /// </summary>
    public class EsgDataReducer
    {
        /// <summary>
        /// Reduces the data to pointCount number of points.
        /// Preserves the channel names and units of the TDF data.
        /// Uses LTTB for downsampling.
        /// </summary>
        /// <param name="inputData">Input data to reduce.</param>
        /// <param name="pointCount">Number of points to keep.</param>
        /// <returns>Reduced EsgData.</returns>
        public EsgData ReduceData(EsgData inputData, int pointCount)
        {
            CheckValidity(inputData, pointCount);

            // Short data is returned as the same instance, not a copy, so callers must not assume
            // a new object.
            if (inputData.ExperimentTime.Count <= pointCount)
                return inputData;

            // Only need to reduce one and keep indices, the rest can be copied using those indices.
            var xVariable = inputData.ExperimentTime;
            // Only the first data channel drives point selection, so at least one channel is
            // required. The other channels keep the same indices and stay aligned in time, even
            // where their own peaks get dropped.
            var yVariable = inputData.Data.First();
            List<int> indicesToKeep = lttbReducer.Reduce(xVariable, yVariable, pointCount);

            var outputData = new EsgData()
            {
                Channels = new List<DataChannel>(inputData.Channels.Count),
                Data = new List<List<double>>(inputData.Channels.Count),
                ExperimentTime = new List<double>(pointCount)
            };

            foreach (DataChannel channel in inputData.Channels)
            {
                // Only name and unit are carried over to the copied channel.
                DataChannel channelCopy = new DataChannel
                {
                    Name = channel.Name,
                    Unit = channel.Unit
                };

                outputData.Channels.Add(channelCopy);
                outputData.Data.Add(new List<double>(pointCount));
            }

            for (int dataIndex = 0; dataIndex < outputData.Data.Count; ++dataIndex)
            {
                // For each channel in data we copy all the points that we kept.
                List<double> outputChannelData = outputData.Data[dataIndex];
                // Data lists are paired with channels by position, so input Data must have at
                // least as many lists as Channels.
                List<double> inputChannelData = inputData.Data[dataIndex];

                foreach (int indexToKeep in indicesToKeep)
                {
                    outputChannelData.Add(inputChannelData[indexToKeep]);
                }
            }

            // Finally add the experiment time corresponding to our indices to keep.
            foreach (int indexToKeep in indicesToKeep)
            {
                double time = inputData.ExperimentTime[indexToKeep];
                outputData.ExperimentTime.Add(time);
            }

            return outputData;
        }

        /// <summary>
        /// Checks validity of data and arguments.
        /// </summary>
        /// <param name="data">Data to check.</param>
        /// <param name="pointCount">Number of points to keep.</param>
        private void CheckValidity(EsgData data, int pointCount)
        {
            // Values 1 and 2 pass this check but are rejected by LTTB unless the data is already
            // short enough to be returned unchanged.
            if (pointCount <= 0)
                throw new ArgumentException($"Invalid point count: {pointCount}. Point count must be greater than 0.");

            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (data.ExperimentTime == null)
                throw new ArgumentException("ExperimentTime member null.");
        }

        private readonly LttbDataReducer lttbReducer = new LttbDataReducer();
    }
}
