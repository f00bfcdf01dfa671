/*
 * Contract for a text box reporting only whether it has an error.
 */
namespace CalroVex.VelroLio.Controls
{
    public interface IValidatablePropertyTextBox
    {
        bool HasError { get; }
    }
}
