/*
 * Holds the factory methods that pick a channel implementation, plus the waiter-queue helpers
 * BufferedChannel calls while holding its lock. Waiter queues are singly linked lists where new
 * nodes go on the head and completion walks from the tail, so waiters are served oldest first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Channels
{
    public static class Channel
    {
        public static IChannel<T> CreateUnbuffered<T>() => new UnbufferedChannel<T>(true);
        
        public static IChannel<T> CreateUnbuffered<T>(bool runWaitingOperationsAsynchronously) => new UnbufferedChannel<T>(runWaitingOperationsAsynchronously);

        /// <summary>
        /// Rejects capacities of zero or less before allocating; each known BufferFullBehavior maps
        /// to one buffer struct, and any other enum value, such as one cast from an integer, throws
        /// ArgumentException.
        /// </summary>
        public static IBufferedChannel<T> CreateBuffered<T>(int capacity, BufferFullBehavior bufferFullBehavior)
        {
            if (capacity <= 0)
                throw new System.ArgumentOutOfRangeException(nameof(capacity), "Must be greater than 0.");
            
            if (bufferFullBehavior == BufferFullBehavior.Block)
            {
                // In this case, the buffered channel acts like an unbuffered channel, except for writing doesn't block until a read occurs
                return new BufferedChannel<T, BlockingBuffer<T>>(new BlockingBuffer<T>(capacity));
            }

            if (bufferFullBehavior == BufferFullBehavior.DropNewest)
            {                
                return new BufferedChannel<T, DropNewestBuffer<T>>(new DropNewestBuffer<T>(capacity));
            }

            if (bufferFullBehavior == BufferFullBehavior.DropOldest)
            {                
                return new BufferedChannel<T, DropOldestBuffer<T>>(new DropOldestBuffer<T>(capacity));
            }

            throw new ArgumentException("Unknown BufferFullBehavior provided: " + bufferFullBehavior.ToString(), nameof(bufferFullBehavior));
        }
        
        internal static void CompleteWaitingWriters<T>(
            ref WaitingNode<(TaskCompletionSource<ChannelOperationResult> task, T value, CancellationTokenRegistration cancellationRegistration)>? waitingWritersHead, 
            ref WaitingNode<(TaskCompletionSource<ChannelOperationResult> task, T value, CancellationTokenRegistration cancellationRegistration)>? waitingWritersTail)
        {
            // Walks oldest to newest. A node whose task is already completed, for example by
            // cancellation, is left alone; otherwise the task gets ChannelClosed and the parked
            // value is discarded.
            for (var waitingWriterNode = waitingWritersTail; waitingWriterNode != null; waitingWriterNode = waitingWriterNode.PrevNode)
            {
                var (task, value, cancellationRegistration) = waitingWriterNode.Waiter;
                if (task.TrySetResult(ChannelOperationResult.ChannelClosed))
                {
                    cancellationRegistration.Dispose();
                }
            }

            // Clearing both ends drops every node at once, so later operations start from an empty
            // queue.
            waitingWritersTail = null;
            waitingWritersHead = null;
        }
        
        internal static void CompleteWaitingReaders<T>(
            ref WaitingNode<(TaskCompletionSource<(ChannelOperationResult operationResult, T value)> task, CancellationTokenRegistration cancellationRegistration)>? waitingReadersHead, 
            ref WaitingNode<(TaskCompletionSource<(ChannelOperationResult operationResult, T value)> task, CancellationTokenRegistration cancellationRegistration)>? waitingReadersTail)
        {
            for (var waitingReaderNode = waitingReadersTail; waitingReaderNode != null; waitingReaderNode = waitingReaderNode.PrevNode)
            {
                var (task, cancellationRegistration) = waitingReaderNode.Waiter;
                if (task.TrySetResult((ChannelOperationResult.ChannelClosed, default(T))))
                {
                    cancellationRegistration.Dispose();
                }
            }

            waitingReadersTail = null;
            waitingReadersHead = null;
        }
        
        /// <summary>
        /// A token that can never be cancelled needs no registration, so the default registration
        /// is returned and disposing it later does nothing. Otherwise cancellation calls
        /// TrySetCanceled, which has no effect if the task was already completed.
        /// </summary>
        internal static CancellationTokenRegistration CreateCancellationTokenRegistrationIfNecessary<TResult>(TaskCompletionSource<TResult> tcs, CancellationToken cancellationToken)
        {
            if (!cancellationToken.CanBeCanceled)
                return default;
            
            return cancellationToken.Register(() => tcs.TrySetCanceled());
        }
        
        /// <summary>
        /// Example: enqueuing A then B leaves tail A, head B and A.PrevNode pointing to B, so
        /// walking from the tail by PrevNode visits A then B. An empty list gets one node that is
        /// both head and tail.
        /// </summary>
        internal static void EnqueueWaitingNode<TWaiter>(ref WaitingNode<TWaiter>? head, ref WaitingNode<TWaiter>? tail, TWaiter waiter)
        {
            if (head == null)
            {
                head = new WaitingNode<TWaiter>(waiter);
                tail = head;
            }
            else
            {
                var newHead = new WaitingNode<TWaiter>(waiter);
                head.PrevNode = newHead;
                head = newHead;
            }
        }
    }
}
