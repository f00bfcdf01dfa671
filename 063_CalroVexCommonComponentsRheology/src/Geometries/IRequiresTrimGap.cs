/*
 * Exposes a trim gap value that can be read and set.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public interface IRequiresTrimGap
    {
        double TrimGap { get; set; }
    }
}
