/*
 * Contract for a tab that can disable its procedure nodes.
 */
namespace Trios.DocTabs
{
    #region Internals

    internal interface IExperimentTabProcedures
    {
        void DisableProcedureNodes();
    } 

    #endregion
}
