using System.Threading.Tasks;
using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// A factory that can create <see cref="IBalance"/> instances.  Each instance
  /// has a descriptor that defines its behavior.  Please see <see cref="BalanceDescriptorFields"/>
  /// for the most common descriptor fields.
  /// </summary>
  public interface IBalanceFactory
  {
    /// <summary>
    /// Retrieves a list of all available balance instances.
    /// </summary>
    ValueTask<IImmutableSet> GetAvailableBalanceInstanceDescriptorsAsync(
      System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Creates a new balance instance given the specified descriptor.
    /// </summary>
    IBalance CreateBalanceInstance(
      IImmutableDictionary instanceDescriptor);
  }
}
