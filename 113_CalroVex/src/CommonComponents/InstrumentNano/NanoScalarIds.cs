using System;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentNano
{
    // These scalars are populated by assigning them values from the .dsc file...  Variables are done
    // a column and so don't use these.  
    public class NanoScalarIds
    {
        // Don't want to make instances...
        protected NanoScalarIds()
        {
        }
        // None of these are very exciting... meant to be displayed as part of the Data Results Notes... except Notes
        public static Guid CellVolume = new Guid(" {0470E68F-09C7-4A70-A107-9065CCB85629}");
        /// <summary>
        /// These Guids equal the NanoVariableConstants values of the same names, just written with
        /// braces and upper case, so both classes name the same items.
        /// </summary>
        public static Guid LowerTemperature = new Guid(" {E6A8B41F-D140-4D3B-9B48-3F2B851B5C56}");
        public static Guid UpperTemperature = new Guid(" {EA4B161B-9F24-4EB9-9C36-C2880D37AD3B}");
        public static Guid PressureType = new Guid(" {D08636E7-C821-40CC-8C31-5D3D12E253E0}");
        public static Guid PSV = new Guid(" {7DA4F700-2304-43D8-91DF-675537477156}");
    }
}
