/*
 * Supplies the parameters to print for transient test settings. It always returns the same two
 * scalar ids, the acquisition zero mode and measure-again-after-equilibration, and ignores the
 * settings passed in.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using System.Collections.Generic;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.Utils;

    internal class TransientTestSettingsPrintHelper : ITestSettingsPrintHelper
    {
        public List<ScalarExtracted> GetVisibleParameters(ITestSettings settings)
        {
            List<ScalarExtracted> scalars = new List<ScalarExtracted>();

            scalars.Add(new ScalarExtracted {ScalarId = TartScalarIds.ProcedureDMAAcqZeroMode});
            scalars.Add(new ScalarExtracted {ScalarId = TartScalarIds.ProcedureMeasureAgainAfterEquil});
            return scalars;
        }
    }
}
