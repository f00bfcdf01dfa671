using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    /// The heat flow types the general options page offers.
    /// </summary>
    public static class DscGeneralOptionsHeatFlowSelection
    {
        /// <summary>
        /// T1, T4 and T4P, less those the licence does not permit: the same rule the cortex node
        /// applies when the heat flow type is set (a T4 licence excludes T4P, a T1 licence excludes
        /// T4 and T4P).
        /// </summary>
        public static IEnumerable<MercuryHeatFlowType> BuildSelectableHeatFlowTypes(MercuryInstrumentModels model,
            MercuryHeatFlowType licensedHeatFlowType, bool isMultiSample, ApplicationUserLevel userLevel,
            MercuryHeatFlowType currentHeatFlowType)
        {
            var selectable = new List<MercuryHeatFlowType> { MercuryHeatFlowType.T1 };
            if (licensedHeatFlowType != MercuryHeatFlowType.T1)
            {
                selectable.Add(MercuryHeatFlowType.T4);
                if (licensedHeatFlowType != MercuryHeatFlowType.T4)
                {
                    selectable.Add(MercuryHeatFlowType.T4P);
                }
            }
            return selectable;
        }
    }
}
