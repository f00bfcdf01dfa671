/*
 * Internal counterpart that records the selected accessory for each type and looks up type names.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    internal interface IArAccessoriesInternal
    {
        void SetSelectedAccessory(ArAccessoryType type, IArAccessoryInternal selection);
        string GetAccessoryTypeName(ArAccessoryType type);
    }
}
