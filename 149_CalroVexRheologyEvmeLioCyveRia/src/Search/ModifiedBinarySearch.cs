using CalroVex.Common.CachedDataGraph;
using CalroVex.Common.CachedDataSource;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Search;

/// <summary>
/// Coarse binary search over samples whose X holds ticks. It narrows the range until it is no
/// larger than a cut-off, then returns one edge of that window rather than an exact match.
/// </summary>
public static class ModifiedBinarySearch
{
    /// <summary>
    /// The search covers startIndex through the end of the source. If startIndex equals Count, the
    /// range is empty and the result is 0.
    /// </summary>
    public static long GetOffset( IDataSource<GraphDataPoint> dataSource, long inputTicks, long startIndex, int cutOffSize = 32, bool takeLeftIndex = true )
    {
        return GetOffsetBinarySearch( dataSource, inputTicks, startIndex, dataSource.Count - startIndex, cutOffSize, takeLeftIndex );
    }

    private static long GetOffsetBinarySearch( IDataSource<GraphDataPoint> dataSource, long inputTicks, long startIndex
        , long count, int cutOffSize, bool takeLeftIndex )
    {
        long result = 0;

        // edge condition, just in case.
        if( count == 0 )
        {
            return result;
        }

        // Example: with count 100, half is 50 and the probe is startIndex + 50.
        long half = count >> 1;
        long indexToCheck = startIndex + half;
        GraphDataPoint dataAtIndexToCheck = new();
        // The probe is read before the cut-off test, so it is read even when only its index is
        // used.
        dataSource.Read( indexToCheck, out dataAtIndexToCheck );

        // condition where the cut off has been reached
        if( count <= cutOffSize )
        {
            // The left result is startIndex; the right result is startIndex + 2 * half. For
            // example, with count 32 and startIndex 10, left gives 10 and right gives 42. For an
            // odd count, right gives startIndex + count - 1.
            result = takeLeftIndex ? indexToCheck - half : indexToCheck + half;
            return result;
        }

        // if the data to check is smaller than the input, we need to increase the search space by 
        // choosing the higher half. 
        if( dataAtIndexToCheck.X < inputTicks )
        {
            result = GetOffsetBinarySearch( dataSource, inputTicks, indexToCheck, count - half, cutOffSize, takeLeftIndex );

        }
        // otherwise, choose the lower half of the search space.
        else
        {
            result = GetOffsetBinarySearch( dataSource, inputTicks, startIndex, half, cutOffSize, takeLeftIndex );
        }

        return result;
    }
}
