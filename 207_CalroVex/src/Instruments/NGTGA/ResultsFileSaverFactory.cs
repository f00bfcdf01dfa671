namespace CalroVex.Instruments.NGTGA
{
    using CalroVex.CommonComponents.ResultsHandler;

    /// <summary>
    /// Results file factory class for instrument type, TGA.
    /// </summary>
    public class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        /// <summary>
        /// Factory function for creation of results file class.
        /// </summary>
        /// <returns>The results file class as results file interface.</returns>
        public IResultsFileSaver CreateResultsFileSaver()
        {
            // A new instance per call, so load progress subscriptions are never shared between
            // savers.
            return new ResultsFileFactory();
        }
    }
}
