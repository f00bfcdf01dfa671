/*
 * A single Insert action, used here for the header and footer date and time.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IInsert
    {
        void Insert();
    }
}
