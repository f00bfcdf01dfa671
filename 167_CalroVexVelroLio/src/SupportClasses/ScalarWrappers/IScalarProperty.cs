/*
 * Base contract: each wrapper exposes the Scalar it refers to.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarProperty
    {
        Scalar ScalarReference { get; }
    }
}
