using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Class wraps a results file with a text item so that graph text can
    /// have local and global properties in addition to file properties.
    /// </summary>
    public class GraphFileTextItem
    {
        /// <summary>
        /// Pairs one results file with one text item so a label can take per-file values on top of
        /// local and global ones.
        /// </summary>
        public IResultsFile ResultsFile { get; set; }

        public GraphTextItem TextItem { get; set; }
    }
}
