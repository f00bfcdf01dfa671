using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// This is the "passive" view that has nothing to do with windows forms.
    /// </summary>
    public interface IGeometryManagerView : ICmdConsumer
    {
        /// <summary>
        /// Create a new IGeometry
        /// </summary>
        /// <param name="serialNumber">The serial number related to the new IGeometry</param>
        /// <param name="parentForm">The parent window for centering the new geometry wizard</param>
        /// <returns>The newly created IGeometryDoc or null if cancelled</returns>
        IGeometryDoc NewGeometry(int serialNumber, IWin32Window parentForm, string title);

        /// <summary>
        /// Open the "advanced" dialog that has a view of the available geometries
        /// </summary>
        /// <param name="parentForm">The parent window for centering</param>
        /// <returns>Returns true if a valid geometry is selected, else false</returns>
        bool SelectGeometry(IWin32Window parentForm);
    }
}
