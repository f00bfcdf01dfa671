/*
 * Per-view settings for the Blockly tab: the block XML, the flag that makes the tab push that XML
 * into the page once it loads, the dev-tools switch, and a reference to the connected tab.
 */
namespace CalroVex.CommonComponents.UI
{
    using System.ComponentModel;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.UI;
    using Utils;

    public class BlocklyViewSettings : AppViewSettingsBase
    {
        public BlocklyViewSettings() : base(70)
        { }

        public string BlocklyContent { get; set; }

        public bool FileLoaded { get; set; }

        public bool ShowDevTools { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Pulls the page's current XML through the tab's blocking toXML() call; nothing happens
        /// when no tab is connected.
        /// </summary>
        public void UpdateFromBlocklyTab()
        {
            if (HasPhysicalView)
                BlocklyContent = ((BlocklyTab)this.PhysicalView).BlocklyContent;
        }

        public void ConnectView(BlocklyTab tab, IUndoableHelper undoableHelper)
        {
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }
    }

}
