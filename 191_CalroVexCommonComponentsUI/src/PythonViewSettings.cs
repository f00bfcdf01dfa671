/*
 * Per-view settings for the Python tab: the text shown when the tab is built, which starts as a
 * placeholder comment, and a reference to the connected tab.
 */
namespace CalroVex.CommonComponents.UI
{
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.UI;
    using Utils;

    public class PythonViewSettings: AppViewSettingsBase
    {

        public PythonViewSettings() : base(71)
        {
            this.PythonContent = "# Enter code here";
        }

        public string PythonContent { get; set; }

        public bool FileLoaded { get; set; }

        /// <summary>
        /// Reads PythonSource, so for a Blockly document the stored text is regenerated from the
        /// blocks rather than copied from the editor; nothing happens when no tab is connected.
        /// </summary>
        public void UpdateFromPythonTab()
        {
            if (HasPhysicalView)
                PythonContent = ((PythonTab)this.PhysicalView).PythonSource;
        }

        public void ConnectView(PythonTab tab, IUndoableHelper undoableHelper)
        {
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }
    }

}
