/*
 * Declares a one-method contract so callers can close an implementing object through Close alone.
 */
namespace CalroVex.Common.GuardianUI
{
    public interface ICloseParent
    {
        void Close();
    }
}
