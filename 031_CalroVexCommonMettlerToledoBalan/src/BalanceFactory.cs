/*
 * Finds balance terminals among the enumerated COM ports and builds balance objects for them.
 * GetAvailableBalanceInstanceDescriptorsAsync turns matching port descriptors into instance
 * descriptors. CreateBalanceInstance reads such a descriptor and picks a stream opener: the
 * caller's own or the COM-port opener here. It then starts Balance's state machine with a command
 * channel and two shutdown task sources, and returns a Balance that wraps those same objects.
 * Settings given to the constructor apply to every balance this factory creates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.BalanceContracts;
using CalroVex.Common.General;
using Channels;
using Immutable2;
using Microsoft.Win32.SafeHandles;
using NullType = Immutable2.Specification.NullType;

namespace CalroVex.Common.MettlerToledoBalance
{
    public sealed class BalanceFactory : IBalanceFactory
    {
        readonly IComPortDescriptorEnumerableFactory m_comPortEnumerableFactory;
        /// <summary>
        /// Receives a message and the exception; it is handed to each state machine for error
        /// reporting.
        /// </summary>
        readonly Action<string, Exception> m_logError;
        readonly int m_fileStreamBufferSize;
        readonly int m_commandChannelBufferSize;
        readonly int m_connectionRetryDelayInMs;
        readonly int m_delayBetweenRepeatedCommandsInMs;
        readonly int m_delayBetweenPromptsInMs;
        readonly MassUnit m_massUnitToUse;

        /// <summary>
        /// SetLastError lets a parameterless Win32Exception pick up the failure code after this
        /// call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern SafeFileHandle CreateFileW([MarshalAs(UnmanagedType.LPWStr)] string filename,
            uint access, uint share, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [StructLayout(LayoutKind.Sequential)]
        struct COMMTIMEOUTS
        {
            public int ReadIntervalTimeout;
            public int ReadTotalTimeoutMultiplier;
            public int ReadTotalTimeoutConstant;
            public int WriteTotalTimeoutMultiplier;
            public int WriteTotalTimeoutConstant;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetCommTimeouts(SafeFileHandle hFile, ref COMMTIMEOUTS lpCommTimeouts);

        public BalanceFactory(
            IComPortDescriptorEnumerableFactory comPortEnumerableFactory,
            Action<string, Exception> logError,
            int fileStreamBufferSize,
            int commandChannelBufferSize,
            int connectionRetryDelayInMs,
            int delayBetweenRepeatedCommandsInMs,
            int delayBetweenPromptsInMs,
            MassUnit massUnitToUse)
        {
            m_comPortEnumerableFactory = comPortEnumerableFactory;
            m_logError = logError;
            m_fileStreamBufferSize = fileStreamBufferSize;
            m_commandChannelBufferSize = commandChannelBufferSize;
            m_connectionRetryDelayInMs = connectionRetryDelayInMs;
            m_delayBetweenRepeatedCommandsInMs = delayBetweenRepeatedCommandsInMs;
            m_delayBetweenPromptsInMs = delayBetweenPromptsInMs;
            m_massUnitToUse = massUnitToUse;
        }

        /// <summary>
        /// Gives the state machine a channel even when the descriptor has none. With no entry, a
        /// one-slot drop-oldest channel is created and closed at once, so callers who supply
        /// nothing never have to pass a placeholder.
        /// </summary>
        static IChannel<T> GetChannelFromFieldOrDroppingDefault<T>(Field<IChannel<T>> channelField, IImmutableDictionary instanceDescriptor)
        {
            IChannel<T> channel;
            if (channelField.TryGet(instanceDescriptor, out channel)) return channel;

            channel = Channel.CreateBuffered<T>(1, BufferFullBehavior.DropOldest);
            channel.Close();
            return channel;
        }

        /// <summary>
        /// Opens the port at the descriptor's Path, sets its timeouts and wraps it in an async
        /// FileStream that owns the handle.
        /// </summary>
        static Stream CreateBalanceStreamFromComPort(IImmutableDictionary instanceDescriptor, int fileStreamBufferSize)
        {
            SafeFileHandle balanceComPortHandle =
                CreateFileW(
                ComPortDescriptorFields.Path.Get(instanceDescriptor),
                0xC0000000u,
                0,
                IntPtr.Zero,
                3,
                0x40000000 | 0x80,
                IntPtr.Zero);

            // An invalid handle means the open failed, and the Win32Exception carries the error
            // the call recorded.
            if (balanceComPortHandle.IsInvalid) throw new Win32Exception();

            try
            {
                ConfigureSafeFileHandleForCommunication(balanceComPortHandle);
                return new FileStream(balanceComPortHandle, FileAccess.ReadWrite, fileStreamBufferSize, true);
            }
            catch
            {
                // Configuration or stream construction failed after the handle was opened, so the
                // handle is released before rethrowing instead of being leaked.
                balanceComPortHandle.Dispose();
                throw;
            }
        }

        [ExcludeFromCodeCoverage]
        static void ConfigureSafeFileHandleForCommunication(SafeFileHandle safeFileHandle)
        {
            // The write timeout members stay zero; only the three read members are set.
            var commTimeouts = new COMMTIMEOUTS();
            commTimeouts.ReadIntervalTimeout = -1;
            commTimeouts.ReadTotalTimeoutMultiplier = -1;
            commTimeouts.ReadTotalTimeoutConstant = -2;

            if (!SetCommTimeouts(safeFileHandle, ref commTimeouts)) throw new Win32Exception();
        }

        /// <summary>
        /// Completes synchronously. Only ports whose friendly name matches the terminal string
        /// exactly are kept. Each becomes a dictionary of InstanceName (the friendly name),
        /// PortName and Path, which is the shape CreateBalanceInstance and
        /// CreateBalanceStreamFromComPort read.
        /// </summary>
        public ValueTask<IImmutableSet> GetAvailableBalanceInstanceDescriptorsAsync(CancellationToken cancellationToken)
        {
            return new ValueTask<IImmutableSet>(
                ImmutableSet.Create(
                    m_comPortEnumerableFactory.CreateComPortDescriptorsEnumerable().Where(cpd =>
                        ComPortDescriptorFields.FriendlyName.Get(cpd) == "MT XPR/XSR Terminal")
                        .Select(cpd =>
                            ImmutableDictionary.Create(
                                BalanceDescriptorFields.InstanceName.CreateEntry(ComPortDescriptorFields.FriendlyName.Get(cpd)),
                                ComPortDescriptorFields.PortName.CreateEntryFrom(cpd),
                                ComPortDescriptorFields.Path.CreateEntryFrom(cpd)))));
        }

        /// <summary>
        /// Starts the balance's state machine on the port (or stream opener) the descriptor names
        /// and returns the balance that queues commands to it.
        /// </summary>
        public IBalance CreateBalanceInstance(IImmutableDictionary instanceDescriptor)
        {
            Func<IImmutableDictionary, Stream> createBalanceStream;
            if (!InstanceDescriptorFields.CreateBalanceStream.TryGet(instanceDescriptor, out createBalanceStream))
            {
                // Copied into a local so the lambda captures only the buffer size.
                var fileStreamBufferSize = m_fileStreamBufferSize;
                createBalanceStream = descriptor => CreateBalanceStreamFromComPort(descriptor, fileStreamBufferSize);
            }

            // Each entry pairs a command with the task source that receives its result. When
            // m_commandChannelBufferSize entries are waiting, senders block instead of dropping
            // commands.
            var commandChannel = Channel.CreateBuffered<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)>(
                m_commandChannelBufferSize, BufferFullBehavior.Block);
            var shutdownTrigger = new TaskCompletionSource<NullType>();
            var shutdownCompleted = new TaskCompletionSource<NullType>();
            // For example, Kilograms has Value 1 and is looked up as "kg", so the state machine is
            // given unit strings rather than codes.
            var additionalCommandInputs = ImmutableDictionary.Create(
                InternalCommandFields.DelayBetweenRepeatCommandsInMs.CreateEntry(m_delayBetweenRepeatedCommandsInMs),
                InternalCommandFields.DelayBetweenPromptsInMs.CreateEntry(m_delayBetweenPromptsInMs),
                InternalCommandFields.MassUnitToUse.CreateEntry(UnitAbbreviations.UnitStringByUnitNumber.Get<string>(m_massUnitToUse.Value)));

            // The returned task is not awaited, so the state machine runs on its own. It gets a
            // function rather than an open stream, so the opening happens inside it, together with
            // the retry delay.
            Balance.ExecuteStateMachineAsync(
                () => createBalanceStream(instanceDescriptor),
                m_logError,
                commandChannel,
                GetChannelFromFieldOrDroppingDefault(BalanceDescriptorFields.StatusChannel, instanceDescriptor),
                shutdownTrigger,
                shutdownCompleted,
                m_connectionRetryDelayInMs,
                additionalCommandInputs,
                m_massUnitToUse,
                GetChannelFromFieldOrDroppingDefault(InstanceDescriptorFields.RawInputMessageChannel, instanceDescriptor),
                GetChannelFromFieldOrDroppingDefault(InstanceDescriptorFields.RawOutputMessageChannel, instanceDescriptor));

            // The Balance shares the command channel and both shutdown task sources with the
            // running state machine. That is how queued commands and shutdown requests reach it.
            return new Balance(commandChannel, shutdownTrigger, shutdownCompleted);
        }
    }
}
