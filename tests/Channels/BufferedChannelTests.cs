/*
 * Checks the three ways a bounded channel handles a full buffer. DropOldest and DropNewest accept
 * every write and lose one item. Block refuses a non-blocking write, holds an async write until a
 * read frees room, and lets Close end a pending read. Each check traces writes and reads in order,
 * and ends when a read of the empty buffer reports Failed or ChannelClosed.
 */
using System.Threading;
using Channels;
using Xunit;

namespace CalroVex.Tests.Channels
{
    public class BufferedChannelTests
    {
        [Fact]
        public void FullBufferDropsByItsBehaviour()
        {
            // With capacity 3, writing A, B, C, D still succeeds each time, but D pushes out A, so
            // the reads give B, C, D and then Failed on the empty buffer.
            var oldest = Channel.CreateBuffered<string>(3, BufferFullBehavior.DropOldest);
            foreach (var value in new[] { "A", "B", "C", "D" })
                Assert.Equal(ChannelOperationResult.Succeeded, oldest.TryWrite(value));
            Assert.Equal("B", oldest.TryRead().Value);
            Assert.Equal("C", oldest.TryRead().Value);
            Assert.Equal("D", oldest.TryRead().Value);
            Assert.Equal(ChannelOperationResult.Failed, oldest.TryRead().Result);

            // With capacity 2, the third write is not checked; the reads prove that 3 was
            // discarded and that 1 and 2 stay in order.
            var newest = Channel.CreateBuffered<int>(2, BufferFullBehavior.DropNewest);
            newest.TryWrite(1);
            newest.TryWrite(2);
            newest.TryWrite(3);
            Assert.Equal(1, newest.TryRead().Value);
            Assert.Equal(2, newest.TryRead().Value);
            Assert.Equal(ChannelOperationResult.Failed, newest.TryRead().Result);
        }

        [Fact]
        public void BlockingBufferWaitsForRoomAndCloseEndsWaiters()
        {
            var channel = Channel.CreateBuffered<int>(1, BufferFullBehavior.Block);
            Assert.Equal(ChannelOperationResult.Succeeded, channel.TryWrite(1));
            // In Block mode TryWrite does not wait, so a full buffer gives Failed rather than
            // blocking the test.
            Assert.Equal(ChannelOperationResult.Failed, channel.TryWrite(2));

            // AsTask lets the test inspect IsCompleted and wait on Result; the write stays pending
            // while the one slot holds 1.
            var pendingWrite = channel.WriteAsync(2, CancellationToken.None).AsTask();
            Assert.False(pendingWrite.IsCompleted);
            Assert.Equal(1, channel.Read().Value);
            // The read just before freed the slot, so the pending write finishes with Succeeded
            // and its 2 becomes readable.
            Assert.Equal(ChannelOperationResult.Succeeded, pendingWrite.Result);
            Assert.Equal(2, channel.Read().Value);

            // The buffer is empty here, so this read waits until Close ends it with ChannelClosed
            // rather than a value.
            var pendingRead = channel.ReadAsync(CancellationToken.None).AsTask();
            channel.Close();
            Assert.Equal(ChannelOperationResult.ChannelClosed, pendingRead.Result.Result);
            Assert.Equal(ChannelOperationResult.ChannelClosed, channel.TryWrite(3));
        }
    }
}
