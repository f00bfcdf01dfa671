namespace CalroVex.CommonComponents.General;

public enum LogBase
{
    Base10,
    Natural
}
