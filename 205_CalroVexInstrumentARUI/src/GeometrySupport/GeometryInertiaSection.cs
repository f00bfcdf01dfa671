namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class GeometryInertiaSection
    {
    }
}
