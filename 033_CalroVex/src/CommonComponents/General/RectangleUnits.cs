namespace CalroVex.CommonComponents.General
{
    public enum RectangleUnits
    {
        Pixels,
        HundredthOfAnInch
    }
}
