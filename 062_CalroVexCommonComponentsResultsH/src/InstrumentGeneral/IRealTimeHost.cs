using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// This interface should be supported by one and only one control host.
    /// It is used by real time controls in the host instrument control to
    /// communicate with the host instrument control.
    /// </summary>
    /// <remarks>The source for this interface is public so that it can be available 
    /// for "hosted" instrument controls that need it.
    /// Your control will not receive this interface through the constructor, 
    /// but will have to look it up using GetProvider. They client should 
    /// check for NULL since this interface is not guaranteed to exist.
    /// (x.GetProvider<IInstrumentControlHost>() : null)
    /// </remarks>
    public interface IRealTimeHost
    {
        string ActivePanel
        {
            get;
            set;
        }

        void OnStateChanged();

        /// <summary>
        /// May return null when no panel has the given id.
        /// </summary>
        Control FindPanel(string id);

        void ForceDataUpdate(bool visibleOnly);
        /// <summary>
        /// Call the overload with a bool to limit the update to visible panels only.
        /// </summary>
        void ForceDataUpdate();
    }
}
