/*
 * Links waiters backwards through PrevNode into lists held by the channels.
 */
namespace Channels
{
    internal sealed class WaitingNode<TWaiter>
    {
        public readonly TWaiter Waiter;
        public WaitingNode<TWaiter> PrevNode;

        public WaitingNode(TWaiter waiter)
        {
            Waiter = waiter;
        }
    }
}
