/*
 * Event arguments with no payload, passing zero to the base.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public  class DocPropertySet : SingleEventArgs
    {
        public DocPropertySet() : base( 0 )
        {
        }
    }
}
