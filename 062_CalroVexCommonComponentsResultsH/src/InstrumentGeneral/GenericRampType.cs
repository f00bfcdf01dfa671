/*
 * Declares only Undefined, which is 0 and therefore the type's default value.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GenericRampType
    {
        Undefined = 0,
    }
}
