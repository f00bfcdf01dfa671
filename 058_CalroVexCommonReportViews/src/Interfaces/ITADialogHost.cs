/*
 * Lets hosted content toggle the host's OK and Cancel buttons, optionally relabelling Cancel.
 */
namespace CalroVex.Common.ReportViews.Interfaces
{
    public interface ITADialogHost
    {
        void EnableCancel(bool state, string label = null);

        void ShowCancel(bool state);

        void EnableOk(bool state);

        void ShowOk(bool state);
    }
}
