using Channels;
using Immutable2;
using Immutable2.Specification;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// A collection of balance commands, responses, etc.
  /// </summary>
  public static class BalanceDescriptorFields
  {
    /// <summary>
    /// The common namespace for all fields.
    /// </summary>
    public const string Namespace = "BalanceDescriptor";

    /// <summary>
    /// <para>
    /// Whenever the balance emits a new status <see cref="Keyword"/> (see <see cref="Statuses"/> for
    /// a list of possible statuses), this is the channel on which the status
    /// update will be sent. 
    /// </para>
    /// <para>
    /// <remarks>NOTE: when a client subscribes (Means subscribing on the Status Channel) to this 
    /// status channel, they will receive an immediately generated status update containing the 
    /// current status.</remarks>
    /// </para>
    /// </summary>
    public static readonly Field<IChannel<Keyword>> StatusChannel = new Field<IChannel<Keyword>>(Spec.Register(
      typeof(BalanceDescriptorFields),
      Keyword.Intern(Namespace, nameof(StatusChannel)),
      () => Spec.CreateIsTypePredicate(typeof(IChannel<Keyword>))));

    /// <summary>
    /// An friendly identifying name for the balance.  E.g. "PanBalance"
    /// </summary>
    public static readonly Field<string> InstanceName = new Field<string>(Spec.Register(
      typeof(BalanceDescriptorFields),
      Keyword.Intern(Namespace, nameof(InstanceName)),
      () => Spec.CreateReference(Spec.IsStringPredicate)));
  }
}
