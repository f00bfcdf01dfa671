using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;

namespace Trios.Analysis
{
    /// <summary>
    /// Options page of the powder analyses (shown when the powder analysis option is keyed). It
    /// holds no settings of its own, so there is nothing to validate or save.
    /// </summary>
    public class PowderOptionsPanel : Panel, IOptionsPanel
    {
        public PowderOptionsPanel()
        {
            Dock = DockStyle.Fill;
        }

        public string PanelName => "PowderOptions";

        public bool Validate()
        {
            return true;
        }

        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            return true;
        }
    }
}
