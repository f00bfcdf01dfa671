/*
 * Hands each written value straight from one writer to one reader, with no storage in between.
 * Every exchange happens under a single lock: an operation first tries to pair with a waiter of
 * the opposite kind, and if none accepts, the async methods queue a TaskCompletionSource node for
 * a later counterpart to complete. Read and Write try the synchronous path and, on Failed, block
 * on their async counterparts. Close marks the channel closed and hands both waiting lists to
 * Channel helpers while still holding the lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Channels
{
    /// <summary>
    /// A channel without a buffer, in which each written value is handed directly to a reader.
    /// </summary>
    public sealed class UnbufferedChannel<T> : IChannel<T>
    {
        /// <summary>
        /// Read without the lock for a cheap early exit; it is only set to true, inside m_lock, by
        /// Close.
        /// </summary>
        private volatile bool m_closed;
        /// <summary>
        /// Guards both waiter lists, so every pairing attempt, enqueue and Close step runs under
        /// it.
        /// </summary>
        private readonly object m_lock;
        private readonly TaskCreationOptions m_taskCreationOptions;
        /// <summary>
        /// A waiting writer carries its own value, plus the registration that is disposed once the
        /// writer is matched; head and tail are both null when the list is empty.
        /// </summary>
        private WaitingNode<(TaskCompletionSource<ChannelOperationResult> Completion, T Value, CancellationTokenRegistration CancellationTokenRegistration)> m_waitingWritersHead;
        private WaitingNode<(TaskCompletionSource<ChannelOperationResult> Completion, T Value, CancellationTokenRegistration CancellationTokenRegistration)> m_waitingWritersTail;
        /// <summary>
        /// A waiting reader receives its value through the result of its completion source.
        /// </summary>
        private WaitingNode<(TaskCompletionSource<(ChannelOperationResult Result, T Value)> Completion, CancellationTokenRegistration CancellationTokenRegistration)> m_waitingReadersHead;
        private WaitingNode<(TaskCompletionSource<(ChannelOperationResult Result, T Value)> Completion, CancellationTokenRegistration CancellationTokenRegistration)> m_waitingReadersTail;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnbufferedChannel{T}"/> class.
        /// </summary>
        /// <param name="runWaitingOperationsAsynchronously">
        /// Whether the continuations of waiting read and write operations should run asynchronously.
        /// </param>
        public UnbufferedChannel(bool runWaitingOperationsAsynchronously)
        {
            m_lock = new object();
            // RunContinuationsAsynchronously keeps code awaiting a completed waiter from running
            // inline on the thread that calls TrySetResult while holding m_lock.
            m_taskCreationOptions = runWaitingOperationsAsynchronously ? TaskCreationOptions.RunContinuationsAsynchronously : TaskCreationOptions.None;
            m_waitingWritersHead = null;
            m_waitingWritersTail = null;
            m_waitingReadersHead = null;
            m_waitingReadersTail = null;
        }

        /// <summary>
        /// With no buffer the count is always 0, and a writer has to wait for a reader, which is
        /// why the behavior reports Block.
        /// </summary>
        public int BufferSize => 0;
        public int CurrentElementCount => 0;
        public BufferFullBehavior FullBehavior => BufferFullBehavior.Block;

        /// <inheritdoc />
        public void Close()
        {
            // Double-checked so repeated Close calls skip the lock, and the inner check lets only
            // the first caller drain the lists.
            if (!m_closed)
            {
                lock (m_lock)
                {
                    if (!m_closed)
                    {
                        m_closed = true;
                        // Both lists are emptied before the lock is released, and m_closed is
                        // already true, so no later operation can add a waiter that would never be
                        // completed.
                        Channel.CompleteWaitingWriters(ref m_waitingWritersHead, ref m_waitingWritersTail);
                        Channel.CompleteWaitingReaders(ref m_waitingReadersHead, ref m_waitingReadersTail);
                    }
                }
            }
        }

        public (ChannelOperationResult Result, T Value) Read()
        {
            if (m_closed) 
                return (ChannelOperationResult.ChannelClosed, default(T));

            (ChannelOperationResult Result, T Value) result;
            lock (m_lock)
            {
                result = TryReadValue();
            }

            // Failed means no writer could be matched; ReadAsync retries under the lock, so a
            // writer that arrived in between is still picked up, otherwise the thread blocks on
            // the task result.
            if (result.Result == ChannelOperationResult.Failed)
            {
                using (var readTask = ReadAsync(CancellationToken.None).AsTask())
                    return readTask.Result;
            }

            return result;
        }

        public ValueTask<(ChannelOperationResult Result, T Value)> ReadAsync(CancellationToken cancellationToken)
        {
            // A token that is already cancelled yields a cancelled task before the closed state is
            // even checked.
            if (cancellationToken.IsCancellationRequested)
                return new ValueTask<(ChannelOperationResult Result, T Value)>(Task.FromCanceled<(ChannelOperationResult Result, T Value)>(cancellationToken));

            if (m_closed)
                return new ValueTask<(ChannelOperationResult Result, T Value)>((Result: ChannelOperationResult.ChannelClosed, Value: default(T)));

            lock (m_lock)
            {
                var result = TryReadValue();
                if (result.Result == ChannelOperationResult.Failed)
                {
                    var waitingReaderOperation = new TaskCompletionSource<(ChannelOperationResult Result, T Value)>(m_taskCreationOptions);
                    // Queued inside the same lock as the failed attempt, so no writer can pass by
                    // between the check and the enqueue.
                    Channel.EnqueueWaitingNode(
                        ref m_waitingReadersHead,
                        ref m_waitingReadersTail,
                        (waitingReaderOperation, Channel.CreateCancellationTokenRegistrationIfNecessary(waitingReaderOperation, cancellationToken)));

                    return new ValueTask<(ChannelOperationResult Result, T Value)>(waitingReaderOperation.Task);
                }
                else return new ValueTask<(ChannelOperationResult Result, T Value)>(result);
            }
        }

        /// <inheritdoc />
        public (ChannelOperationResult Result, T Value) TryRead()
        {
            if (m_closed)
                return (ChannelOperationResult.ChannelClosed, default(T));

            lock (m_lock)
            {
                // Returns Failed instead of waiting when no writer accepts the hand-off.
                return TryReadValue();
            }
        }

        /// <inheritdoc />
        public ChannelOperationResult TryWrite(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;

            lock (m_lock)
            {
                // Succeeds only when a reader is already waiting; otherwise the value is not kept
                // anywhere.
                return TryWriteValue(value);
            }
        }

        /// <inheritdoc />
        public ChannelOperationResult Write(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;

            ChannelOperationResult result;
            lock (m_lock)
            {
                result = TryWriteValue(value);
            }

            if (result == ChannelOperationResult.Failed)
            {
                // Blocks the caller until a reader takes the value or Close completes the waiting
                // writer.
                using (var writeTask = WriteAsync(value, CancellationToken.None).AsTask())
                    return writeTask.Result;
            }

            return result;
        }

        /// <inheritdoc />
        public ValueTask<ChannelOperationResult> WriteAsync(T value, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return new ValueTask<ChannelOperationResult>(Task.FromCanceled<ChannelOperationResult>(cancellationToken));

            if (m_closed)
                return new ValueTask<ChannelOperationResult>(ChannelOperationResult.ChannelClosed);

            lock (m_lock)
            {
                var result = TryWriteValue(value);
                if (result == ChannelOperationResult.Failed)
                {
                    var waitingWriterOperation = new TaskCompletionSource<ChannelOperationResult>(m_taskCreationOptions);
                    Channel.EnqueueWaitingNode(
                        ref m_waitingWritersHead,
                        ref m_waitingWritersTail,
                        (waitingWriterOperation, value, Channel.CreateCancellationTokenRegistrationIfNecessary(waitingWriterOperation, cancellationToken)));

                    // Completes when a reader takes this value from the list.
                    return new ValueTask<ChannelOperationResult>(waitingWriterOperation.Task);
                }
                else return new ValueTask<ChannelOperationResult>(result);
            }
        }

        /// <summary>
        /// Takes the node at the tail and moves the tail to its PrevNode; when that is null the
        /// head is cleared too. Example: with one node, head and tail both point to it and both end
        /// up null.
        /// </summary>
        bool TryDequeueNextWaiter<TWaiter>(ref WaitingNode<TWaiter> head, ref WaitingNode<TWaiter> tail, out TWaiter waiter)
        {
            if (tail == null)
            {
                waiter = default(TWaiter);
                return false;
            }

            waiter = tail.Waiter;
            tail = tail.PrevNode;
            if (tail == null)
                head = null;

            return true;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        (ChannelOperationResult Result, T Value) TryReadValue()
        {
            // Checked again under the lock because Close may have run between the caller's
            // unlocked check and acquiring m_lock.
            if (m_closed)
                return (ChannelOperationResult.ChannelClosed, default(T));

            if (TryGetValueFromWaitingWriter(out var value))
                return (ChannelOperationResult.Succeeded, value);
            else return (ChannelOperationResult.Failed, default(T));
        }

        bool TryGetValueFromWaitingWriter(out T value)
        {
            // Waiters whose TrySetResult returns false already have completed tasks; they are
            // dropped from the list and the loop tries the next one.
            while (TryDequeueNextWaiter(ref m_waitingWritersHead, ref m_waitingWritersTail, out var waitingWriter))
            {
                if (waitingWriter.Completion.TrySetResult(ChannelOperationResult.Succeeded))
                {
                    // Only the registration of the writer that was matched here is disposed.
                    waitingWriter.CancellationTokenRegistration.Dispose();
                    value = waitingWriter.Value;
                    return true;
                }
            }

            value = default(T);
            return false;
        }

        bool TrySendValueToWaitingReader(T value)
        {
            while (TryDequeueNextWaiter(ref m_waitingReadersHead, ref m_waitingReadersTail, out var waitingReader))
            {
                // The value passes to the reader through the task result; a reader whose task is
                // already completed is skipped like a completed writer.
                if (waitingReader.Completion.TrySetResult((ChannelOperationResult.Succeeded, value)))
                {
                    waitingReader.CancellationTokenRegistration.Dispose();
                    return true;
                }
            }

            return false;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ChannelOperationResult TryWriteValue(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;

            // A value with no waiting reader is not kept, so the result is Failed.
            return (TrySendValueToWaitingReader(value)) ? ChannelOperationResult.Succeeded : ChannelOperationResult.Failed;
        }
    }
}
