/*
 * Names the ways a zero-gap request can fail, including timeout, cancellation and exceptions.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.ZeroGap
{
    public enum ZeroGapErrorCodes
    {
        AlreadyZeroingGap,
        HandlerError,
        HeadRestractError,
        Timeout,
        Cancelled,
        Exception
    }
}
