/*
 * Declares test commands (run, stop, set geometry, next step), with CanRunTest and CanNextStep
 * beside RunTest and NextStep.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public interface IAppActionCmd
    {
        bool CanRunTest { get; }
        bool CanNextStep { get; }
        bool RunTest();
        bool StopTest(); 
        bool SetGeometry(string geomName);
        bool NextStep();

    }
}
