/*
 * A named options panel with Validate, and a save call told whether all earlier panels succeeded.
 */
namespace CalroVex.Utils
{
    public interface IOptionsPanel
    {
        string PanelName { get; }
        bool Validate();
        bool SaveDataChanges(bool allPanelsBeforeSucceeded);
    }
}
