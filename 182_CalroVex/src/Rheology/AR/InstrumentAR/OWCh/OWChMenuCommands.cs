/*
 * String identifiers for the OWCh menu commands, each equal to the name of its constant.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public static class OWChMenuCommands
    {
        public const string OWChDesignAndLoad = "OWChDesignAndLoad";
        public const string OWChPlay = "OWChPlay";
        public const string OWChConfigureAnalysis = "OWChConfigureAnalysis";
    }
}
