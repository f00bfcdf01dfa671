/*
 * Declares commands to run and stop a test and to set a geometry by name, each returning a bool,
 * plus a flag telling whether a test can run.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public interface IAppActionCmd
    {
        bool CanRunTest { get; }

        bool RunTest();

        bool StopTest();

        bool SetGeometry(string geomName);
    }
}
