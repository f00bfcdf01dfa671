using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Describes the minimum we can expect from the options for the Instrument Configuration/Options
    /// </summary>
    public interface IArBaseOptions
    {
        /// <summary>
        /// Per Clone below, a cloned options object has a null bucket, so check the result before
        /// using it.
        /// </summary>
        ScalarBucket GetScalarBucket();
        ScalarPool GetScalarPool();

        /// <summary>
        /// Performa a "deep Clone" of the IArBaseOption objects but 
        /// setting their buckets to null.
        /// </summary>
        /// <returns>Returns IArBaseOption with null bucket.</returns>
        IArBaseOptions Clone();
    }
}
