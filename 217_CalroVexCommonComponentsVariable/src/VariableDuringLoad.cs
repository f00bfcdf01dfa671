namespace CalroVex.CommonComponents.Variables
{
    using System;

    /// <summary>
    /// Used by the VariablesCollection during load.
    /// 
    /// This class is used to pair the variable with the id of the unittype it should use if the variables
    /// are reloaded.
    /// 
    /// If the variable id is set to empty, this is interpreted as using the raw units.
    /// 
    /// If the UnitTypeId is set to all zeros, the default unit type is used.
    /// </summary>
    public class VariableDuringLoad
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="VariableDuringLoad"/> class.
         /// </summary>
         /// <param name="variable">The variable.</param>
         /// <param name="unitTypeId">The unit type id.</param>
        public VariableDuringLoad(Variable variable, Guid unitTypeId)
        {
            // Neither argument is checked. Variable may be null, and UnitTypeId may be Guid.Empty,
            // which the class summary gives a meaning to.
            Variable = variable;
            this.UnitTypeId = unitTypeId;
        }

        /// <summary>
        /// The actual variable that was loaded
        /// </summary>
        public Variable Variable
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the id of the unit type to use for the variable. If it is set to
        /// Guid.Empty, instead the variable has receives null. It should have its
        /// own reference to the default unit type.
        /// </summary>
        public Guid UnitTypeId
        {
            get;
            private set;
        }
    }
}
