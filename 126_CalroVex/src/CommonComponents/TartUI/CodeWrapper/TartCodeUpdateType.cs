/*
 * Two Tart code update states; Recieved is zero, the default.
 */
namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    public enum TartCodeUpdateType
    {
        Recieved = 0,
        Updated
    }
}
