using System;
using System.Threading;
using System.Threading.Tasks;

using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// A generic balance API, meant to provide a common, wire format independent
  /// interface for WWT, MT, SU, etc. to use to talk with balances.
  /// </summary>
  public interface IBalance : IAsyncDisposable
  {
    /// <summary>
    /// Executes a command to the balance.  The <see cref="CommandFields.Type"/> must be set
    /// on the command.
    /// </summary>
    ValueTask<IImmutableDictionary> ExecuteCommandAsync(
      IImmutableDictionary command,
      CancellationToken cancellationToken);
  }
}
