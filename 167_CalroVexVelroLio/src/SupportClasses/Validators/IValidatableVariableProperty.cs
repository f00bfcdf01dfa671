namespace CalroVex.VelroLio.SupportClasses.Validators
{
    using System;

    /// <summary>
    /// This interface derives from the IValidatableProperty interface and is
    /// meant to be used for Validators with associated variability
    /// </summary>
    public interface IValidatableVariableProperty : IValidatableProperty
    {
        /// <summary>
        /// Identifies which variable the field is tied to, resolved through VariablesHandler.
        /// </summary>
        Guid VariableGuid { get; }
        bool Truncate { get; set; }

        CommonComponents.Variables.IVariablesHandler VariablesHandler { get; }

        CommonComponents.Variables.IVariableDisplay Variable { get; }

        /// <summary>
        /// Units come from the associated variable rather than being set directly.
        /// </summary>
        string Units { get; }
    }
}
