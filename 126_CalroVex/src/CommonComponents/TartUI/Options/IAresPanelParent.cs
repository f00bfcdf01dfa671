/*
 * Contract a panel's host implements: save data changes, initialize fields and expose the
 * AresScalars pool.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    public interface IAresPanelParent
    {
        void SaveDataChanges();

        void InitFields();

        ScalarPool AresScalars
        {
            get;
        }
    }
}
