/*
 * Creates a new ITimeoutHelper for a timeout given in milliseconds.
 */
namespace CalroVex.CommonComponents.General;

public interface ITimeoutHelperFactory
{
    ITimeoutHelper CreateNew(int timeoutMS);
}
