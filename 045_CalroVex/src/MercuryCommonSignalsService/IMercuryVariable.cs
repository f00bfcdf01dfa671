using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// A variable of a Mercury signal, with its unit and display.
    /// </summary>
    public interface IMercuryVariable
    {
        /// <summary>
        /// The variable the signal is shown as; null when the variable is unknown.
        /// </summary>
        IVariableDisplay VariableDisplay { get; }

        /// <summary>
        /// The unit shown with the value.
        /// </summary>
        string Units { get; }

        /// <summary>
        /// The unit of the value as the instrument reports it.
        /// </summary>
        string BaseUnits { get; }

        /// <summary>
        /// The display label; empty when the signal has none of its own.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The instrument's associations for the signal, or null.
        /// </summary>
        object MetaData { get; }
    }
}
