namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Upper/Lower bound of command changes for a single cycle.
    /// </summary>
    internal sealed class CycleBounds
    {
        /// <summary>
        /// Gets a value indicating if the first direction change time has been found.
        /// </summary>
        /// <value>
        /// <c>true</c> if the first direction change has been found; otherwise <c>false</c>.
        /// </value>
        public bool HasFoundFirstDirectionChange
        {
            // True once either a peak or a valley has been stored, and false again only if both
            // are cleared.
            get
            {
                // If either one of the values has been found, first direction change has been found.
                return LastCommandPeakLocation != null || LastCommandValleyLocation != null;
            }
        }

        /// <summary>
        /// Gets or sets the last command peak location.
        /// </summary>
        /// <value>
        /// The last command peak location.
        /// </value>
        public CacheLocation? LastCommandPeakLocation
        {
            // Null means no peak has been recorded since the last clear.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last command valley location.
        /// </summary>
        /// <value>
        /// The last command valley location.
        /// </value>
        public CacheLocation? LastCommandValleyLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last command location we encountered.
        /// </summary>
        /// <value>
        /// The last command location.
        /// </value>
        public CacheLocation LowerBound
        {
            // Not nullable. Before any assignment it holds a default CacheLocation with every
            // field zero.
            get;
            set;
        }

        /// <summary>
        /// Gets the same type of peak information we're looking for based
        /// </summary>
        /// <param name="searchingForPeak">If <c>true</c>, gets the peak, else the valley.</param>
        /// <returns>The stored location of the same type.</returns>
        public CacheLocation? GetSameType( bool searchingForPeak )
        {
            // Null means nothing of the requested kind has been stored yet.
            return searchingForPeak
                 ? LastCommandPeakLocation
                 : LastCommandValleyLocation;
        }

        /// <summary>
        /// Get the opposite of what we're looking for
        /// </summary>
        /// <param name="searchingForPeak">If <c>true</c>, gets the valley, else the peak.</param>
        /// <returns>The stored location of the opposite type.</returns>
        public CacheLocation? GetOppositeType( bool searchingForPeak )
        {
            return searchingForPeak
                 ? LastCommandValleyLocation
                 : LastCommandPeakLocation;
        }

        /// <summary>
        /// Stores the <c>location</c> in the internal structure.
        /// </summary>
        /// <param name="searchingForPeak">If <c>true</c>, stores a peak, else a valley.</param>
        /// <param name="location">The location to store.</param>
        public void Store( bool searchingForPeak, CacheLocation location )
        {
            // This only overwrites the matching slot. Call ClearOpposite separately if the other
            // slot must be cleared.
            if( searchingForPeak ) {
                LastCommandPeakLocation = location;
            }
            else {
                LastCommandValleyLocation = location;
            }
        }

        /// <summary>
        /// Clears the "opposite" value to <paramref name="searchingForPeak"/>
        /// </summary>
        /// <param name="searchingForPeak">If <c>true</c>, clears the valley, else the peak.</param>
        public void ClearOpposite( bool searchingForPeak )
        {
            // Clears the opposite kind. After Store(true, x) followed by ClearOpposite(true), only
            // a peak remains.
            if( searchingForPeak ) {
                LastCommandValleyLocation = null;
            }
            else {
                LastCommandPeakLocation = null;
            }
        }
    }
}
