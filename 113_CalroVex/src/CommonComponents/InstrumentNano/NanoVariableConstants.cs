using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentNano
{
    /// <summary>
    /// Defines the Guids for the Variables (or columns) in Results.
    /// </summary>
    public class NanoVariableConstants
    {
        // Don't want to make instances...
        protected NanoVariableConstants()
        {

        }
        // Additional variable NOT defined in Common Components... appears opposite to ExperimentTime on export plot
        public static Guid CellPressure = new Guid(" 1603701d-6d1b-48f3-9ea0-4127a8ded242");
        /// DSC scalars on the results file.
        public static Guid CellVolume = new Guid(" 0470e68f-09c7-4a70-a107-9065ccb85629");
        /// <summary>
        /// These must stay the same as the NanoScalarIds values, which are what Load writes to.
        /// </summary>
        public static Guid LowerTemperature = new Guid(" e6a8b41f-d140-4d3b-9b48-3f2b851b5c56");
        public static Guid UpperTemperature = new Guid(" ea4b161b-9f24-4eb9-9c36-c2880d37ad3b");
        public static Guid PressureType = new Guid(" d08636e7-c821-40cc-8c31-5d3d12e253e0");
        public static Guid PSV = new Guid(" 7da4f700-2304-43d8-91df-675537477156");
    }
}
