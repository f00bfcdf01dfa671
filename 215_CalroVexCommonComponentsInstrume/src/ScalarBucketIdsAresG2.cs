namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Define Unique scalar buckets for AresG2
    /// </summary>
    public sealed class ScalarBucketIdsAresG2
    {
        /// <summary>
        /// Holds no state; the type only groups bucket ids.
        /// </summary>
        public ScalarBucketIdsAresG2()
        {
            ;
        }
    }
}
