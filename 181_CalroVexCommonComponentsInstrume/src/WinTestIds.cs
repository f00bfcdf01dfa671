using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Constant ids related to WinTest files.
    /// </summary>
    public static class WinTestIds
    {
        /// <summary>
        /// WinTest cycle count unit type.
        /// </summary>
        public readonly static Guid CycleCountUnitTypeId = new Guid("10953519-2bd4-48d7-ada8-82402c1d7bce");
    }
}
