using System;

namespace CalroVex.MercuryCommonExecutionService
{
    /// <summary>
    /// Told of an error the execution service meets while it runs the tests.
    /// </summary>
    public interface IExecutionServiceErrorDelegate
    {
        void ExecutionServiceError(Exception e);
    }
}
