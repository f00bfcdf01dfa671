/*
 * Two contracts: one that lists supported command strings, tests them (also giving visibility) and
 * executes them; one notified of graph-variable changes.
 */
namespace Trios.DocTabs
{
    #region Internals

    internal interface IGraphTabAnalysisHelper
    {
        string[] SupportedCommands { get; }
        bool CanExecuteCommand(string command, out bool visible);
        void ExecuteCommand(string command, object param = null);
    }

    internal interface IGraphTabAnalysisHelperVariables
    {
        void OnGraphVariablesChanged();
    } 

    #endregion
}
