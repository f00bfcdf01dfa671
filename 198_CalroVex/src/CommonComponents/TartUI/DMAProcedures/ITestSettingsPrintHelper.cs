/*
 * Returns the visible parameters of a settings object as a list of extracted scalars.
 */
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    public interface ITestSettingsPrintHelper
    {
        List<ScalarExtracted> GetVisibleParameters(ITestSettings settings);
    }
}
