/*
 * Lets a panel ask its parent to save data changes, reset its fields and read the Ares scalar
 * pool.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.Options
{
    public interface IAresPanelParent
    {
        void SaveDataChanges();
        void InitFields();
        ScalarPool AresScalars { get; }
    }
}
