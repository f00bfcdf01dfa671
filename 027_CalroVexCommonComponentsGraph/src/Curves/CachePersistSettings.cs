/*
 * Snapshots the continuation state of a CacheHelper so a later pass can pick up where the last one
 * stopped. The constructor copies whether the last point was valid or outside, its entry indexes
 * and the last outside point and side, and CopyToHelper writes the same seven values back.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    public class CachePersistSettings
    {
        public CachePersistSettings(CacheHelper cacheHelper)
        {
            this.LastWasValid = cacheHelper.LastWasValid;
            this.LastValidEntry = cacheHelper.LastValidEntry;
            this.LastWasOutside = cacheHelper.LastWasOutside;
            this.LastOutsideEntry = cacheHelper.LastOutsideEntry;
            this.LastOutsideRelativePosition = cacheHelper.LastOutsideRelativePosition;
            this.LastOutsideXPosition = cacheHelper.LastOutsideXPosition;
            this.LastOutsideYPosition = cacheHelper.LastOutsideYPosition;
        }

        public bool LastWasValid { get; private set; }

        public int LastValidEntry { get; private set; }

        public bool LastWasOutside { get; private set; }

        public int LastOutsideEntry { get; private set; }

        public PointRelativePosition LastOutsideRelativePosition { get; private set; }

        public double LastOutsideXPosition { get; private set; }

        public double LastOutsideYPosition { get; private set; }

        /// <summary>
        /// Position buffers, display flags, stored counts and curve breaks are not part of the
        /// snapshot and stay as they are on the target helper.
        /// </summary>
        public void CopyToHelper(CacheHelper helper)
        {
            helper.LastWasValid = this.LastWasValid;
            helper.LastValidEntry = this.LastValidEntry;
            helper.LastWasOutside = this.LastWasOutside;
            helper.LastOutsideEntry = this.LastOutsideEntry;
            helper.LastOutsideRelativePosition = this.LastOutsideRelativePosition;
            helper.LastOutsideXPosition = this.LastOutsideXPosition;
            helper.LastOutsideYPosition = this.LastOutsideYPosition;
        }
    }
}
