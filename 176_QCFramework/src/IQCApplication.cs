using System.Windows.Forms;

namespace QCFramework
{
    /// <summary>
    /// The application a QC page belongs to: the control that hosts the pages and the navigation
    /// to another page.
    /// </summary>
    public interface IQCApplication
    {
        Control MainForm { get; }

        void next(IQCPage page);
    }
}
