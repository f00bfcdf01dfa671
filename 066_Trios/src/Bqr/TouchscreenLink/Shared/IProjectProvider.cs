/*
 * Lists project names asynchronously, within a millisecond timeout and a cancellation token.
 */
using Immutable2;
using System.Threading;
using System.Threading.Tasks;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IProjectProvider
    {
        ValueTask<IImmutableList<string>> GetAllProjectsAsync(
            int timeoutMs, CancellationToken cancellationToken);
    }
}
