/*
 * A sealed class with only an empty public constructor and no fields or members.
 */
using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class ScalarBucketIdsAresG3
    {
        public ScalarBucketIdsAresG3() 
        { 
        } 
    }
}
