/*
 * Lets an object expose its IUIHandler through one read-only property.
 */
namespace CalroVex.General
{
    public interface IUIHandlerProvider
    {
        IUIHandler UIHandler
        {
            get;
        }
    }
}
