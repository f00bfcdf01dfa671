/*
 * Tests a state machine that rebuilds packets from received bytes and hands each packet's content
 * to a callback. A frame is "SYNC", a 4-byte length in BitConverter's byte order, the content, and
 * a 4-character trailer. Frame builds these frames, and Received wraps the bytes in an
 * AsyncStreamState as a socket receive would fill it. One test splits two frames across two
 * receives. The other feeds in a bad start, a bad length, a bad trailer and a null state, then
 * checks that good frames still get through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommsSocket;
using Xunit;

namespace CalroVex.Tests.CommsSocket
{
    public class PacketMachineTests
    {
        /// <summary>
        /// For example, 12 content bytes give 4 + 4 + 12 + 4 = 24 bytes. The end parameter lets a
        /// test build a frame with a wrong trailer.
        /// </summary>
        private static byte[] Frame(byte[] content, string end = "END ")
        {
            var frame = new List<byte>(System.Text.Encoding.ASCII.GetBytes("SYNC"));
            frame.AddRange(BitConverter.GetBytes(content.Length));
            frame.AddRange(content);
            frame.AddRange(System.Text.Encoding.ASCII.GetBytes(end));
            return frame.ToArray();
        }

        /// <summary>
        /// The bytes are copied into the state's CaptureBuffer, so they must fit in it.
        /// CapturedCount tells the machine how many are valid.
        /// </summary>
        private static AsyncStreamState Received(IEnumerable<byte> bytes)
        {
            var state = new AsyncStreamState();
            var data = bytes.ToArray();
            Array.Copy(data, state.CaptureBuffer, data.Length);
            state.CapturedCount = data.Length;
            return state;
        }

        [Fact]
        public void PacketSplitOverTwoReceivesIsDeliveredOnceWhole()
        {
            var delivered = new List<List<byte>>();
            var machine = new PacketMachine(delivered.Add);
            byte[] content = Enumerable.Range(1, 12).Select(i => (byte)i).ToArray();
            // Two 24-byte frames, 48 bytes, whose contents are 1..12 and 12..1.
            byte[] frame = Frame(content).Concat(Frame(content.Reverse().ToArray())).ToArray();

            // The first 15 bytes are SYNC, the length and 7 of the 12 content bytes, so nothing is
            // delivered yet.
            Assert.Equal(PacketMessageErrors.None, machine.CollectPackets(Received(frame.Take(15))));
            Assert.Empty(delivered);
            // The remaining 33 bytes finish the first frame and hold the whole second one, so both
            // are delivered by this call.
            Assert.Equal(PacketMessageErrors.None, machine.CollectPackets(Received(frame.Skip(15))));

            Assert.Equal(2, delivered.Count);
            Assert.Equal(content, delivered[0]);
            Assert.Equal(content.Reverse(), delivered[1]);
        }

        [Fact]
        public void FramingFaultsAreReportedAndTheMachineStartsAgain()
        {
            var delivered = new List<List<byte>>();
            var machine = new PacketMachine(delivered.Add);
            byte[] content = new byte[8];

            // Skipping the first byte breaks the SYNC marker.
            Assert.Equal(PacketMessageErrors.SyncError, machine.CollectPackets(Received(Frame(content).Skip(1))));
            // A frame with 2 content bytes is reported as a length fault.
            Assert.Equal(PacketMessageErrors.LengthError, machine.CollectPackets(Received(Frame(new byte[2]))));
            // The trailer is "STOP" instead of "END ", and four more zero bytes follow the frame.
            Assert.Equal(PacketMessageErrors.EndPacketError, machine.CollectPackets(Received(Frame(content, "STOP").Concat(new byte[4]))));
            // A null state is reported instead of being read.
            Assert.Equal(PacketMessageErrors.SocketStateObjectError, machine.CollectPackets(null));

            Assert.Equal(PacketMessageErrors.None, machine.CollectPackets(Received(Frame(content).Concat(Frame(content)))));
            // Three deliveries in all, counted across the fault calls above and the two good
            // frames in this last call.
            Assert.Equal(3, delivered.Count);
        }
    }
}
