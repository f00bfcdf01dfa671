/*
 * Edit and delete actions, with CanDelete reporting whether deleting is allowed.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IEditDelete
    {
        void Edit();
        void Delete();

        bool CanDelete { get; }
    }
}
