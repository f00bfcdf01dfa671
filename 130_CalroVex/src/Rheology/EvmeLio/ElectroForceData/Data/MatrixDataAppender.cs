using System;
using System.Collections.Generic;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

/// <summary>
///     Static class containing methods for appending data from a <see cref="Ls1Data" /> object to a
///     <see cref="IDataMatrixWriter" />.
/// </summary>
public static class MatrixDataAppender
{
    /// <summary>
    ///     Append all the data from a LS1 chunk to an <see cref="IDataMatrixWriter" />.
    /// </summary>
    /// <remarks>
    ///     The variables are designated by the mapping parameters passed to this method, which map channel and mover
    ///     names, respectively, to variable indices and IDs. Column order is undefined and ignored.
    /// </remarks>
    /// <param name="writer">The <see cref="IDataMatrixWriter" /> to append data to.</param>
    /// <param name="data">The LS1 chunk containing data to append.</param>
    /// <param name="channelNameToVariableIndex">A mapping of channel names to variable indices.</param>
    /// <param name="moverNameToVariableId">A mapping of mover names to variable IDs.</param>
    /// <returns><c>true</c> if the table is empty before appending; <c>false</c> otherwise.</returns>
    public static bool AppendFullData(IDataMatrixWriter writer, Ls1Data data,
        Dictionary<string, int> channelNameToVariableIndex,
        Dictionary<string, Guid> moverNameToVariableId)
    {
        // ExperimentTime sets the row count for the whole chunk; every channel and mover list is
        // written with this count from the same start row.
        var pointCount = data.ExperimentTime.Count;
        var originalPointCount = writer.PointCount;
        // Rows are added before any value is written, so every SetValues call targets rows that
        // already exist.
        writer.AddPoint(pointCount);

        // True only when this call turns an empty table into a non-empty one; an empty chunk on an
        // empty table gives false.
        var countEquals0 = originalPointCount == 0 && pointCount > 0;

        // A "Time" entry must be in the channel map or the dictionary lookup throws.
        var timeVariableIndex = channelNameToVariableIndex["Time"];
        writer.SetValues(timeVariableIndex, originalPointCount, pointCount, data.ExperimentTime.ToArray());

        // Insert column data
        for (var i = 0; i < data.Channels.Count; i++)
        {
            var channel = data.Channels[i];
            var variableIndex = channelNameToVariableIndex[channel.Name];
            var dataChunk = data.Data[i];
            // Strain is stored divided by 100, for example 2.5 becomes 0.025; the copy keeps the
            // caller's chunk unchanged.
            if (channel.Name == "Strain")
            {
                var adjustedData = new List<double>(dataChunk);
                for (var j = 0; j < dataChunk.Count; j++)
                    adjustedData[j] = dataChunk[j] / 100.0;
                dataChunk = adjustedData;
            }

            writer.SetValues(variableIndex, originalPointCount, pointCount, dataChunk.ToArray());
        }

        // Insert mover data
        for (var i = 0; i < data.Movers.Count; i++)
        {
            var moverName = data.Movers[i];
            var dataChunk = data.CycleCounts[i];
            // Movers with no variable in the map are skipped, including ones removed by an earlier
            // chunk.
            if (!moverNameToVariableId.TryGetValue(moverName, out var variableId)) continue;

            if (dataChunk.Count > 0)
            {
                // Set data
                var variableIndex = writer.GetVariableIndex(variableId);
                // The mover column is written with its own length, not pointCount, so a shorter
                // cycle-count list fills only the first rows of this chunk.
                writer.SetValues(variableIndex, originalPointCount, dataChunk.Count, dataChunk.ToArray());
            }
            else
            {
                // If there's a variable for this mover but no data has been appended, remove it instead
                writer.RemoveVariable(variableId);
                // The entry is removed from the caller's map as well, so later chunks skip this
                // mover instead of removing the variable again.
                moverNameToVariableId.Remove(moverName);
            }
        }

        return countEquals0;
    }

    /// <summary>
    ///     Append data from a LS1 chunk to an <see cref="IDataMatrixWriter" /> at a regular interval.
    /// </summary>
    /// <remarks>
    ///     During appending, only every <paramref name="increment" />-th point is kept, starting at
    ///     <paramref name="startingIndex" />. For example, if <paramref name="increment" /> is 5 and
    ///     <paramref name="startingIndex" /> is 4, the appending process starts
    ///     with index 4, then jumps to index 9, 14, ... until appending is done.
    ///     <para/>
    ///     The first returned value is the number of points at the end of the chunk that follow
    ///     the last appended point; it is 0 if the last point of the chunk was appended.
    ///     For example, if the appending process skipped the last two points in a chunk of
    ///     13 total points, then this method would return 2.
    ///     <para />
    ///     The variables are designated by the mapping parameters passed to this method, which map
    ///     channel and mover names, respectively, to variable indices and IDs.
    ///     Column order is undefined and ignored.
    /// </remarks>
    /// <param name="writer">The <see cref="IDataMatrixWriter" /> to append data to.</param>
    /// <param name="data">The LS1 chunk containing data to append.</param>
    /// <param name="channelNameToVariableIndex">A mapping of channel names to variable indices.</param>
    /// <param name="moverNameToVariableId">A mapping of mover names to variable IDs.</param>
    /// <param name="increment">The increment at which each data sample is appended.</param>
    /// <param name="startingIndex">The index with which the appending process should start.</param>
    /// <returns>
    ///     The length of the tail that was not appended and a value indicating if the table is
    ///     empty before appending.
    /// </returns>
    public static (int, bool) AppendPortion(IDataMatrixWriter writer, Ls1Data data,
        Dictionary<string, int> channelNameToVariableIndex, Dictionary<string, Guid> moverNameToVariableId,
        int increment, int startingIndex)
    {
        var index = startingIndex;
        bool countEquals0 = false;
        // With increment 5, startingIndex 4 and 13 points, rows come from indices 4 and 9; the
        // loop ends with index at 14.
        for (; index < data.ExperimentTime.Count; index += increment)
        {
            var originalPointCount = writer.PointCount;
            writer.AddPoint();
            // Set when any appended row lands in an empty table; if no index is in range, the
            // result stays false.
            if (originalPointCount == 0) countEquals0 = true;

            var timeVariableIndex = channelNameToVariableIndex["Time"];
            writer.SetValue(timeVariableIndex, originalPointCount, data.ExperimentTime[index]);

            // Insert channel data
            for (var i = 0; i < data.Channels.Count; i++)
            {
                var channel = data.Channels[i];
                var variableIndex = channelNameToVariableIndex[channel.Name];
                var dataPoint = data.Data[i][index];
                // Same divide-by-100 Strain scaling as AppendFullData, so decimated and full
                // appends agree.
                if (channel.Name == "Strain") dataPoint /= 100;
                writer.SetValue(variableIndex, originalPointCount, dataPoint);
            }

            // Insert mover data
            for (var i = 0; i < data.Movers.Count; i++)
            {
                var moverName = data.Movers[i];
                var dataPoint = data.CycleCounts[i];

                if (!moverNameToVariableId.TryGetValue(moverName, out var variableId))
                    continue;

                if (dataPoint.Count > 0)
                {
                    // Set data
                    var varDataPoint = dataPoint[index];
                    var variableIndex = writer.GetVariableIndex(variableId);
                    writer.SetValue(variableIndex, originalPointCount, varDataPoint);
                }
                else
                {
                    // If there's a variable for this mover but no data has been appended, remove it instead
                    writer.RemoveVariable(variableId);
                    // After removal the mover is skipped for the rest of this chunk and for later
                    // chunks.
                    moverNameToVariableId.Remove(moverName);
                }
            }
        }

        // This is the last appended index; when nothing was appended it is startingIndex minus
        // increment.
        var tailLength = index - increment;
        // Count minus last index minus one: 13 points with last index 9 gives 3 trailing points.
        return (data.ExperimentTime.Count - tailLength - 1, countEquals0); // Correct offset by -1
    }
}
