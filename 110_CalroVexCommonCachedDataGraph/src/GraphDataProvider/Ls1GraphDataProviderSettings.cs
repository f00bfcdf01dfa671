/*
 * Holds fixed configuration for a graph data provider: a cache file name, labels for the X, Y and
 * Y2 axes, and column indexes for the two Y series, all set once through the constructor.
 */
namespace CalroVex.Common.CachedDataGraph.GraphDataProvider
{
    public class Ls1GraphDataProviderSettings
    {
        public string CacheFilename
        {
            get;
        }

        public string XAxisNme
        {
            get;
        }

        public string YAxisName
        {
            get;
        }

        public string YAxis2Name
        {
            get;
        }

        public int YAxisColumnIndex
        {
            get;
        }
        public int YAxis2ColumnIndex
        {
            get;
        }

        /// <summary>
        /// Delegates to the full constructor with empty strings for every name and zero for both
        /// column indexes.
        /// </summary>
        public Ls1GraphDataProviderSettings() : this(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0)
        {

        }

        public Ls1GraphDataProviderSettings(string cacheFilename, string xAxisName, string yAxisName, string yAxis2Name, int yAxisColumnIndex, int yAxis2ColumnIndex)
        {
            CacheFilename = cacheFilename;
            XAxisNme = xAxisName;
            YAxisName = yAxisName;
            YAxis2Name = yAxis2Name;
            YAxisColumnIndex = yAxisColumnIndex;
            YAxis2ColumnIndex = yAxis2ColumnIndex;
        }
    }
}
