/*
 * Returns a print helper built for post-test or pre-test printing from a scalar pool.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    internal interface ITestSettingsPrintAccess
    {
        ITestSettingsPrintHelper GetPrintHelper(bool isPostTest, ScalarPool scalarPool);
    }
}
