/*
 * Event arguments that carry a new name string, set by the constructor and writable afterwards.
 */
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsZoneNameChangedEventArgs : SingleEventArgs
    {
        public string NewName { get; set; }

        public ResultsZoneNameChangedEventArgs(string newName) : base(1)
        {
            NewName = newName;
        }
    }
}
