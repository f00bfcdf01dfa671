namespace CalroVex.CommonComponents.General
{
    public enum RectangleUnits
    {
        Pixels,
        HundredthOfAnInch,
        DeviceUnits,
        NDC,
        Display,
        // Other names callers use for the units above.
        Pixel = Pixels,
        GraphPixels = Pixels,
        HundrethInch = HundredthOfAnInch
    }
}
