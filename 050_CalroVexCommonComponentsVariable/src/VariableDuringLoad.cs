using System;

namespace CalroVex.CommonComponents.Variables
{
    // VariableDuringLoad -
    // This class is used to aggregate new unit tpe IDs for variables during the load Process.
    // (Used by the Method during that file/TIB load).
    public class VariableDuringLoad
    {
        /// <summary>
        /// Pairs a variable with the unit type Id gathered for it during a load. Both values are
        /// fixed after construction.
        /// </summary>
        public VariableDuringLoad(Variable variable, Guid unitTypeId)
        {
            Variable = variable; UnitTypeId = unitTypeId;
        }

        public Variable Variable { get; private set; }

        public Guid UnitTypeId { get; private set; }
    }
}
