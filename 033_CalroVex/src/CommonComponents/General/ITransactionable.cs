/*
 * Starts a transaction, optionally with a timeout and exception choice, and ends it.
 */
namespace CalroVex.CommonComponents.General;

public interface ITransactionable
{
    int StartTransaction();
    int StartTransaction(bool exceptionOnTimeOut, int milliSeconds);
    int EndTransaction();
}
