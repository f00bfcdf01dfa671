/*
 * Outcome codes: StateEnum reports success or failure, FailureReasonEnum says why.
 */
namespace CalroVex.InstrumentGartanorTypesTga.Statuses
{
    public enum FailureReasonEnum
    {
        Unknown = 0,
        UserStop,
        ModuleError,
        SystemError,
    }

	/// <summary>
	/// No member is 0, so default(StateEnum) is neither Success nor Failed.
	/// </summary>
	public enum StateEnum
	{		
		Success = 1,		
		Failed   = 3,		
	}    
}
