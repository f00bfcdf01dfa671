/*
 * Re-exposes three Guid scalar identifiers from ARScalarIds as static readonly fields.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public static class ArTemperatureControlHelper
    {
        /// <summary>
        /// Each value is copied from ARScalarIds once, when this class is initialized.
        /// </summary>
        public static readonly Guid TemperatureSystemControlId = ARScalarIds.ARTemperatureSystemControl;
     
        public static readonly Guid TemperatureControlEnabledId = ARScalarIds.ARTemperatureControlEnabled;

        public static readonly Guid PurgeGasOnlyId = ARScalarIds.ARPurgeGasOnly;
    }
}
