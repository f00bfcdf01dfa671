/*
 * Empty event data: it carries no values beyond the event itself.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class SelectedPointEventArgs : EventArgs
    {
        public SelectedPointEventArgs()
        {
        }
    }
}
