/*
 * Implements a channel over a value-type buffer, with every buffer access and both waiter queues
 * guarded by one lock. Writers that find no room and readers that find nothing to read are parked
 * as TaskCompletionSource nodes in two linked queues, served oldest first. Each successful write
 * hands buffered values to waiting readers, and each successful read moves waiting writers' values
 * into freed slots. Close completes every parked operation with ChannelClosed, while values
 * already buffered can still be read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Channels
{
    /// <summary>
    /// TBuffer is a struct held in a non-readonly field, so the buffer's Enqueue and Dequeue mutate
    /// m_buffer in place rather than a defensive copy.
    /// </summary>
    public sealed class BufferedChannel<T, TBuffer>
        : IBufferedChannel<T>
        where TBuffer : struct, IChannelBuffer<T>
    {
        public BufferedChannel(TBuffer buffer)
        {
            m_buffer = buffer;
            m_lock = new object();
            m_waitingWritersHead = null;
            m_waitingWritersTail = null;
            m_waitingReadersHead = null;
            m_waitingReadersTail = null;
        }
        
        /// <summary>
        /// Double-checked close: the volatile flag lets repeated calls skip the lock, and the
        /// second check inside the lock makes the waiter completion run once even when two threads
        /// close at the same time.
        /// </summary>
        public void Close()
        {
            if (!m_closed)
            {
                lock (m_lock)
                {                    
                    if (!m_closed)
                    {
                        m_closed = true;
                        Channel.CompleteWaitingWriters(ref m_waitingWritersHead, ref m_waitingWritersTail);
                        Channel.CompleteWaitingReaders(ref m_waitingReadersHead, ref m_waitingReadersTail);
                    }
                }
            }
        }

        /// <summary>
        /// Tries once under the lock; only on Failed (empty buffer, channel open) does it fall back
        /// to ReadAsync with no cancellation and block the calling thread on Result until a writer
        /// or Close completes it. ReadAsync retries under the lock, so a value written in between
        /// is still picked up.
        /// </summary>
        public (ChannelOperationResult Result, T Value) Read()
        {
            lock (m_lock)
            {                    
                var result = TryReadValue();
                if (result.operationResult != ChannelOperationResult.Failed)
                    return result;
            }
            
            using (var readTask = ReadAsync(CancellationToken.None).AsTask())
                return readTask.Result;
        }

        public ValueTask<(ChannelOperationResult Result, T Value)> ReadAsync(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return new ValueTask<(ChannelOperationResult operationResult, T value)>(Task.FromCanceled<(ChannelOperationResult operationResult, T value)>(cancellationToken));
            
            lock (m_lock)
            {                    
                var result = TryReadValue();
                if (result.operationResult == ChannelOperationResult.Failed)
                {                    
                    // RunContinuationsAsynchronously keeps the reader's continuation from running
                    // inline on the writer thread that calls TrySetResult while still holding
                    // m_lock.
                    var readTask = new TaskCompletionSource<(ChannelOperationResult operationResult, T value)>(TaskCreationOptions.RunContinuationsAsynchronously);
                    // The registration is stored with the node so whichever side completes the
                    // task can dispose it; a cancelled node stays queued and is skipped later
                    // because its TrySetResult returns false.
                    Channel.EnqueueWaitingNode(
                        ref m_waitingReadersHead, 
                        ref m_waitingReadersTail, 
                        (readTask, Channel.CreateCancellationTokenRegistrationIfNecessary(readTask, cancellationToken)));
                    
                    return new ValueTask<(ChannelOperationResult operationResult, T value)>(readTask.Task);
                }
                
                return new ValueTask<(ChannelOperationResult operationResult, T value)>(result);
            }            
        }

        public (ChannelOperationResult Result, T Value) TryRead()
        {
            lock (m_lock)
            {                    
                return TryReadValue();
            }            
        }

        public ChannelOperationResult TryWrite(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;
            
            lock (m_lock)
            {
                return TryWriteValue(value);
            }            
        }

        public ChannelOperationResult Write(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;
            
            lock (m_lock)
            {                    
                var result = TryWriteValue(value);
                if (result != ChannelOperationResult.Failed)
                    return result;
            }
            
            using (var writeTask = WriteAsync(value, CancellationToken.None).AsTask())
                return writeTask.Result;
        }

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
                    // Parks the writer together with its value; the value enters the buffer only
                    // when UnblockWaitingWriters picks this node, and that same step completes the
                    // task with Succeeded.
                    var writeTask = new TaskCompletionSource<ChannelOperationResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                    Channel.EnqueueWaitingNode(
                        ref m_waitingWritersHead, 
                        ref m_waitingWritersTail, 
                        (writeTask, value, Channel.CreateCancellationTokenRegistrationIfNecessary(writeTask, cancellationToken)));
                    
                    return new ValueTask<ChannelOperationResult>(writeTask.Task);
                }
                
                return new ValueTask<ChannelOperationResult>(result);
            }            
        }

        public bool CheckIfIsFull()
        {
            lock (m_lock)
            {
                return m_buffer.IsFull;
            }
        }
        
        public int BufferSize => m_buffer.Size;
        public int CurrentElementCount => m_buffer.CurrentElementCount;
        public BufferFullBehavior FullBehavior => m_buffer.FullBehavior;

        /// <summary>
        /// Caller must hold m_lock. Buffered values are still returned after Close, so
        /// ChannelClosed is reported only once the buffer is empty; Failed means empty and open,
        /// which callers turn into a wait or a failed TryRead.
        /// </summary>
        private (ChannelOperationResult operationResult, T value) TryReadValue()
        {    
            if (m_buffer.CanDequeue)
            {
                var value = m_buffer.Peek();
                m_buffer.Dequeue();
                UnblockWaitingWriters();
                
                return (ChannelOperationResult.Succeeded, value);
            }
            
            if (m_closed)
                return (ChannelOperationResult.ChannelClosed, default(T));
            
            return (ChannelOperationResult.Failed, default(T));
        }
        
        /// <summary>
        /// Walks from the tail, the oldest node, via PrevNode. The inner loop skips nodes whose
        /// task is already completed and stops at the first writer it completes; the outer loop
        /// repeats while there is room. Example: one free slot, queue A (cancelled), B, C: A is
        /// skipped, B's value fills the slot, and C becomes the tail.
        /// </summary>
        private void UnblockWaitingWriters()
        {            
            var previousWaitingWriter = m_waitingWritersTail;
            while (m_buffer.CanEnqueue && previousWaitingWriter != null)
            {
                while (previousWaitingWriter != null)
                {
                    var (task, value, cancellationRegistration) = previousWaitingWriter.Waiter;
                    previousWaitingWriter = previousWaitingWriter.PrevNode;
                    if (task.TrySetResult(ChannelOperationResult.Succeeded))
                    {
                        cancellationRegistration.Dispose();
                        m_buffer.Enqueue(value);
                        break;
                    }
                }
            }

            m_waitingWritersTail = previousWaitingWriter;
            
            if (previousWaitingWriter == null)
            {
                m_waitingWritersHead = null;
            }
        }
        
        [ExcludeFromCodeCoverage]
        private ChannelOperationResult TryWriteValue(T value)
        {
            if (m_closed)
                return ChannelOperationResult.ChannelClosed;
            
            // Caller must hold m_lock. Only a buffer reporting CanEnqueue false makes this fail;
            // the drop buffers always report true, so their writers never park.
            if (m_buffer.CanEnqueue)
            {
                m_buffer.Enqueue(value);
                UnblockWaitingReaders();
                return ChannelOperationResult.Succeeded;
            }
            
            return ChannelOperationResult.Failed;
        }
        
        /// <summary>
        /// Mirrors UnblockWaitingWriters: the value at the read position is peeked, offered to
        /// readers oldest first until one accepts it, and only then dequeued, so a cancelled reader
        /// never consumes a value.
        /// </summary>
        private void UnblockWaitingReaders()
        {            
            WaitingNode<(TaskCompletionSource<(ChannelOperationResult operationResult, T value)> task, CancellationTokenRegistration cancellationRegistration)>? previousWaitingReader = m_waitingReadersTail;
            while (m_buffer.CanDequeue && previousWaitingReader != null)
            {
                var bufferValue = m_buffer.Peek();
                while (previousWaitingReader != null)
                {
                    var (task, cancellationRegistration) = previousWaitingReader.Waiter;
                    previousWaitingReader = previousWaitingReader.PrevNode;
                    if (task.TrySetResult((ChannelOperationResult.Succeeded, bufferValue)))
                    {
                        cancellationRegistration.Dispose();
                        m_buffer.Dequeue();
                        break;
                    }
                }
            }
            
            m_waitingReadersTail = previousWaitingReader;
            
            if (previousWaitingReader == null)
            {
                m_waitingReadersHead = null;
            }
        }
        
        /// <summary>
        /// Volatile so the unlocked fast-path checks in Close, TryWrite, Write and WriteAsync see a
        /// close made under the lock on another thread.
        /// </summary>
        private volatile bool m_closed;
        private readonly object m_lock;
        private TBuffer m_buffer;
        private WaitingNode<(TaskCompletionSource<ChannelOperationResult> task, T value, CancellationTokenRegistration cancellationRegistration)>? m_waitingWritersHead;
        private WaitingNode<(TaskCompletionSource<ChannelOperationResult> task, T value, CancellationTokenRegistration cancellationRegistration)>? m_waitingWritersTail;
        private WaitingNode<(TaskCompletionSource<(ChannelOperationResult operationResult, T value)> task, CancellationTokenRegistration cancellationRegistration)>? m_waitingReadersHead;
        private WaitingNode<(TaskCompletionSource<(ChannelOperationResult operationResult, T value)> task, CancellationTokenRegistration cancellationRegistration)>? m_waitingReadersTail;
    }
}
