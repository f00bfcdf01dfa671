namespace CalroVex.InstrumentMercuryDSCMultiSample
{
    using CalroVex.Common.PrismUtility;

    /// <summary>
    /// Service entry point
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        #region IModule Members

        /// <summary>
        /// Module Initialization code
        /// </summary>
        public override void Initialize()
        {
        }

        #endregion IModule Members
    }
}
