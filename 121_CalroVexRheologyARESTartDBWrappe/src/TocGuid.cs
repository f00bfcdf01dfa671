namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public partial class TocGuid
    {
    }
}
