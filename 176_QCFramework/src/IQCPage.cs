namespace QCFramework
{
    /// <summary>
    /// A page shown by a QC application; it is told when it is about to be shown and about to
    /// be closed.
    /// </summary>
    public interface IQCPage
    {
        void aboutToShow();

        void aboutToClose();
    }
}
