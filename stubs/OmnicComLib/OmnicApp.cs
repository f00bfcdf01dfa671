// Stand-in for OmnicComLib, the COM type library of the OMNIC spectroscopy application that the
// Raman accessory drives. Only the application interface and the one call the project makes are
// here; the object itself comes from the installed application through COM.
namespace OmnicComLib
{
    /// <summary>The OMNIC application: runs one OMNIC macro command.</summary>
    public interface OmnicApp
    {
        void ExecuteCommand(ref string command);
    }
}
