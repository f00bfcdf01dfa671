/*
 * Immutable value that pairs a variable's Guid with the data configuration settings for that
 * variable. Both are set once by the constructor and exposed read-only.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;

    public struct DataConfigurationToVariable
    {
        private readonly Guid _variableId;
        private readonly DataConfigureSettings _configureSetting;
        public DataConfigurationToVariable(Guid variableId, DataConfigureSettings setting)
        {
            _variableId = variableId;
            _configureSetting = setting;
        }

        public Guid VariableId => _variableId;

        public DataConfigureSettings ConfigureSetting => _configureSetting;
    }
}
