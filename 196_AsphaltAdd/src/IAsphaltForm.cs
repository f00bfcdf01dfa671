using System.Drawing;
using CalroVex.CommonComponents.General;

namespace AsphaltAdd
{
    /// <summary>
    /// A test's configure or run control hosted in the asphalt panels: bound to a scalar object
    /// once, then validated before the panel moves on.
    /// </summary>
    public interface IAsphaltForm
    {
        bool HasControlsInError { get; }

        string InitializeForm(IHasScalars scalarObject);

        bool ValidateForm();

        void SetGroupBoxForeColor(Color newColor);
    }
}
