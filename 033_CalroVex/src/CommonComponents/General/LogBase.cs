namespace CalroVex.CommonComponents.General;

public enum LogBase
{
    Base10,
    Natural,
    // Members the main program's callers use.
    E = Natural,
    Log10 = Base10,
    Ten = Base10,
}
