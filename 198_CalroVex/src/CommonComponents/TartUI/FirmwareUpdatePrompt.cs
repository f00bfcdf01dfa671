using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// Offers the embedded code update the instrument's code synch asks for once the instrument
    /// has connected.
    /// </summary>
    public static class FirmwareUpdatePrompt
    {
        public static void QueryUpdate(TartUIWrapper tartUI)
        {
            IAresCodeSynch synch = tartUI.Synch;
            if (synch != null)
                query(synch.SynStateMsg, tartUI.InstrumentName, synch.DoKernelUpdate);
        }

        public static void QueryUpdate(FirmwareUpdate.IAresCodeSynch synch)
        {
            if (synch != null)
                query(synch.SynStateMsg, string.Empty, synch.DoKernelUpdate);
        }

        private static void query(string message, string title, Action update)
        {
            if (MessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, message, title,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                update();
        }
    }
}
