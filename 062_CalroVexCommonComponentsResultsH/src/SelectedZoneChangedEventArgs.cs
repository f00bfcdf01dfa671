/*
 * Event arguments carrying an IResultsZone; the parameterless constructor chains to the other with
 * null, so Zone starts unset.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class SelectedZoneChangedEventArgs : SingleEventArgs
    {
        public IResultsZone Zone { get; set; }

        public SelectedZoneChangedEventArgs() : this(null)
        {
        }

        public SelectedZoneChangedEventArgs(IResultsZone zone) : base(8208)
        {
            Zone = zone;
        }
    }
}
