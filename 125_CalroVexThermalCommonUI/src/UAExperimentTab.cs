using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// The experiment tab, for seeing test and transition information about an experiment.
    /// </summary>
    public class UAExperimentTab : ParameterViewTab
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="settings">The settings associated with this tab.</param>
        public UAExperimentTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            //Set the title to Run to keep this tab looking similar to the Run Tab
            Title = Resources.Run;
            //Set the image to experiment16 from ThermalResources.Properties.
            Image = Resources.experiment16;
        }
    }
}
