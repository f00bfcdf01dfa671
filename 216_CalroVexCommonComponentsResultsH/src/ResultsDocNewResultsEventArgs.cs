/*
 * Immutable event payload pairing the current results file with the old one, tagged with the
 * ResultsDocNewResults identifier.
 */
using System;

using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocNewResultsEventArgs : SingleEventArgs
    {
        private readonly ResultsFile _old;
        private readonly ResultsFile _current;

        public ResultsFile Old
        {
            get { return _old; }
        }
        public ResultsFile Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Current comes before old here, the reverse of the property order, so swapped arguments
        /// at a call site would silently invert the pair.
        /// </summary>
        public ResultsDocNewResultsEventArgs(ResultsFile current, ResultsFile old)
            : base((Int16)SingleEventArgsIdentifier.ResultsDocNewResults)
        {
            _current = current;
            _old = old;
        }
    }
}
