/*
 * Implements the instrument comms contract over a CiiSocketClient. ConnectToInstrument only stores
 * the address, so it must come before SendLogin, which opens the socket, wires client events to
 * this class's events and starts two highest-priority background worker threads. A command send
 * blocks for up to five seconds waiting for an ack or nak. Responses and unsolicited status arrive
 * on client callbacks and are queued into two blocking collections, so their event handlers run on
 * the worker threads rather than on the callbacks. DisconnectFromInstrument closes the client and
 * completes both queues, which ends the worker loops.
 */
namespace CalroVex.InstrumentSupportComms
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Net;
  using System.Runtime.CompilerServices;
  using System.Threading;
  using System.Threading.Tasks;
  using CalroVex.CommonInstrumentInterface;
  using CalroVex.Thermal.Mercury.InstrumentSupport;
  using CalroVex.MercuryDeviceSupport;
  using CalroVex.Common;
  using CalroVex.Common.MercuryDeviceSupport;
  using System.IO;

  public class MercuryCommsLess : IMercuryCommsEx
  {
    /// <summary>
    /// Raised on the status worker thread, once for each queued item not marked skip; the handler's
    /// return value is ignored.
    /// </summary>
    public event Func<uint, List<byte>, ReceivedStatusItem> AsyncStatusReceived;

    public event Action<Exception> AsyncException;

    /// <summary>
    /// Raised on the response worker thread with the caller's sequence number, the subcommand id
    /// passed to SendCommand, the status code and the payload; the return value is ignored.
    /// </summary>
    public event Func<uint, uint, uint, List<byte>, InstrumentCommand> CommandResponseReceived;

    /// <summary>
    /// Raised from a thread-pool task after a successful login, with the granted access level
    /// mapped back to ConnectAs.
    /// </summary>
    public event Action<ConnectAs> LoginResponseReceived;

    /// <summary>
    /// Connect, Disconnect, DisconnectError and DisconnectWarning are raised from the client event
    /// handlers registered in SendLogin, after the matching debug line is logged.
    /// </summary>
    public event Action Connect;

    public event Action Disconnect;

    public event Action DisconnectError;

    public event Action DisconnectWarning;

    private IMercuryInstrumentLogDelegate _applicationLog;

    /// <summary>
    /// Optional; when set, it is given a local timestamp after each send call and on each response
    /// callback.
    /// </summary>
    public IMercuryResponseTimerDelegate ResponseTimerDelegate
    {
      get; set;
    }

    public int InstrumentProtocolVersion { get; set; }

    public int CommonIDDVersion { get; set; }

    public IMercuryInstrumentLogDelegate ApplicationLog
    {
      // Created lazily, so log calls never see a null logger; assigning null makes the next get
      // create a fresh NullApplicationLogger.
      get { if (_applicationLog == null) { _applicationLog = new NullApplicationLogger(); } return _applicationLog; }
      set { _applicationLog = value; }
    }

    private readonly CommsEventLog _log;

    public CommsEventLog Log
    {
      get { return _log; }
    }

    /// <summary>
    /// A queued unit for the status thread. The skip flag marks an entry superseded by a newer one,
    /// so the thread drops it without removing it from the queue.
    /// </summary>
    private class StatusItem
    {
      public bool skip { get; set; }
      public uint Id { get; set; }
      public List<byte> Data { get; set; }

      public StatusItem()
      {
        skip = false;
      }
    }

    Thread _processStatusThread;
    Thread _processResponseThread;

    /// <summary>
    /// Worker loop for the status thread: takes items in FIFO order, drops skipped ones and raises
    /// AsyncStatusReceived for the rest. Take blocks while the queue is empty. It throws
    /// InvalidOperationException once CompleteAdding has been called and the queue is drained,
    /// which ends the loop and the thread.
    /// </summary>
    void ProcessStatusQueue()
    {
      while (true)
      {
        StatusItem item;
        try
        {
          item = _statusItemCollection.Take(); // this will not time out -- it will block until ready or InvalidOperationException is thrown
          if (item.skip)
          {
            continue;
          }
        }
        catch (InvalidOperationException)
        {
          break;
        }
        // A throwing handler is logged and the loop continues, so one failing status does not stop
        // later ones.
        try
        {
          Stopwatch postTimer = new Stopwatch();
          postTimer.Start();
          PostAsyncStatusReceived(item.Id, item.Data);

          postTimer.Stop();
          // Slow handlers are logged in whole seconds: 7300 ms logs 7, because the division is
          // integer division.
          if (postTimer.ElapsedMilliseconds > 5000)
          {
            ApplicationLog.Debug(string.Format("PROCESS STATUS THREAD WAITED {0} SECONDS FOR POST TO FINISH! ID: {1}", postTimer.ElapsedMilliseconds / 1000, item.Id.ToString("X")), false, null);
          }
        }
        catch (Exception ex)
        {
          ApplicationLog.Debug("EXCEPTION CAUGHT IN PROCESSSTATUSQUEUE, UI WILL BE OUT OF SYNC, SEE ALEX! " + item.Id.ToString("X"), false, ex);
        }
      }
    }

    private class ResponseItem
    {
      public uint SequenceNumber { get; set; }
      public uint SubcommandId { get; set; }
      public uint Status { get; set; }
      public List<byte> Message { get; set; }
    }

    /// <summary>
    /// Same loop as the status thread but for command responses; there is no skip flag, so each
    /// response is raised in the order the callbacks queued it.
    /// </summary>
    void ProcessResponseQueue()
    {
      while (true)
      {
        ResponseItem item;
        try
        {
          item = _responseItemCollection.Take(); // this will not time out -- it will block until ready or InvalidOperationException is thrown
        }
        catch (InvalidOperationException)
        {
          break;
        }
        try
        {
          Stopwatch postTimer = new Stopwatch();
          postTimer.Start();

          PostCommandResponseReceived(item.SequenceNumber, item.SubcommandId, item.Status, item.Message);

          postTimer.Stop();
          if (postTimer.ElapsedMilliseconds > 5000)
          {
            ApplicationLog.Debug(string.Format("PROCESS RESPONSE THREAD WAITED {0} SECONDS FOR POST TO FINISH! ID: {1}", postTimer.ElapsedMilliseconds / 1000, item.SubcommandId.ToString("X")), false, null);
          }
        }
        catch (Exception ex)
        {
          ApplicationLog.Debug("EXCEPTION CAUGHT IN PROCESSRESPONSEQUEUE, SEE ALEX!", false, ex);
        }
      }
    }

    public void PostConnect()
    {
      if (Connect != null)
      {
        Connect();
      }
    }

    public void PostDisconnect()
    {
      if (Disconnect != null)
      {
        Disconnect();
      }
    }

    public void PostDisconnectError()
    {
      if (DisconnectError != null)
      {
        DisconnectError();
      }
    }

    public void PostDisconnectWarning()
    {
      if (DisconnectWarning != null)
      {
        DisconnectWarning();
      }
    }

    private void PostAsyncStatusReceived(uint id, List<byte> bytes)
    {
      if (AsyncStatusReceived != null)
      {
        AsyncStatusReceived(id, bytes);
      }
    }

    private void PostAsyncException(Exception exception)
    {
      if (AsyncException != null)
      {
        AsyncException(exception);
      }
    }

    private void PostCommandResponseReceived(uint sequenceNumber,
      uint subcommandId, uint status, List<byte> message)
    {
      if (CommandResponseReceived != null)
      {
        CommandResponseReceived(sequenceNumber, subcommandId, status, message);
      }
    }

    /// <summary>
    /// Only ADMIN_ACCESS, FULL_CONTROL and READ_ONLY have entries in _connectAsses; any other
    /// granted level makes the indexer throw KeyNotFoundException inside the task.
    /// </summary>
    private void PostLoginResponseReceived(CiiAccessLevel accessLevel)
    {
      if (LoginResponseReceived != null)
      {
       LoginResponseReceived(_connectAsses[accessLevel]);
      }
    }

    /// <summary>
    /// Forward map used by SendLogin to choose the access level to request. _connectAsses is its
    /// exact inverse, so each ConnectAs value maps back to itself.
    /// </summary>
    private readonly Dictionary<ConnectAs, CiiAccessLevel> _ciiAccessLevels = new Dictionary<ConnectAs, CiiAccessLevel>
    {
      {ConnectAs.System, CiiAccessLevel.ADMIN_ACCESS},
      {ConnectAs.Bench, CiiAccessLevel.FULL_CONTROL},
      {ConnectAs.Browse, CiiAccessLevel.READ_ONLY}
    };

    private readonly Dictionary<CiiAccessLevel, ConnectAs> _connectAsses = new Dictionary<CiiAccessLevel, ConnectAs>
    {
      {CiiAccessLevel.ADMIN_ACCESS, ConnectAs.System},
      {CiiAccessLevel.FULL_CONTROL, ConnectAs.Bench},
      {CiiAccessLevel.READ_ONLY, ConnectAs.Browse}
    };

    /// <summary>
    /// Unbounded FIFO queues backed by ConcurrentQueue. Client callbacks are the producers, and the
    /// two worker loops are the only consumers.
    /// </summary>
    private readonly BlockingCollection<StatusItem> _statusItemCollection;

    private readonly BlockingCollection<ResponseItem> _responseItemCollection;

    private ICiiClient _client;
    private IPAddress _ipaddress;
    /// <summary>
    /// Per-command state handed to the client and returned in its callbacks, so a response is
    /// tagged with the caller's sequence number rather than the number passed to the callback.
    /// </summary>
    private class UserData
    {
      public uint SequenceNumber { get; set; }
    }

    private object _sendLock = new object();

    /// <summary>
    /// File logging is turned on only when the log file already exists; if it is missing or cannot
    /// be opened, the log gets a null writer. Completion of a BlockingCollection is permanent, so
    /// once DisconnectFromInstrument completes these queues they stay closed for this instance.
    /// </summary>
    public MercuryCommsLess()
    {
      if (File.Exists(@"C:\temp\commslog.txt"))
      {
        try
        {
          _log = new CommsEventLog(new StreamWriter(@"C:\temp\commslog.txt"), 1000);
        }
        catch (Exception)
        {
          _log = new CommsEventLog(null, 1000);
        }
      }
      else
      {
        _log = new CommsEventLog(null, 1000);
      }
      _statusItemCollection = new BlockingCollection<StatusItem>(new ConcurrentQueue<StatusItem>());
      _responseItemCollection = new BlockingCollection<ResponseItem>(new ConcurrentQueue<ResponseItem>());
    }

    /// <summary>
    /// Makes no network call and only records the address. SendLogin ignores its own ipAddress
    /// argument and uses this one.
    /// </summary>
    public bool ConnectToInstrument(IPAddress ipAddress, out Exception exception)
    {
      exception = null;
      _ipaddress = ipAddress;
      return true;
    }

    public bool SendLogin(IPAddress ipAddress, ConnectAs connectAs, string userName, string machineName,
      out Exception exception)
    {
      exception = null;
      // A new client is created for each login; _ipaddress must already have been set by
      // ConnectToInstrument, otherwise ToString is called on null.
      _client = new CiiSocketClient(_ipaddress.ToString());

      // Handles unsolicited status. The slice of buffer starting at startingOffset and dataLength
      // bytes long is copied into a new list, so the queued item no longer refers to the client's
      // buffer.
      _client.RegisterUnhandledStatusHandler((substatus, buffer, startingOffset, dataLength) =>
      {
        List<byte> bytes = new List<byte>();
        var data = new byte[dataLength];
        Array.Copy(buffer, startingOffset, data, 0, dataLength);
        bytes.AddRange(data);

        // clear out any queued states that are now stale, as this on is more recent:
        if (substatus == 0x20001)
        {
          // Works on a snapshot of the queue: every still-queued 0x20001 item is marked skip, so
          // only the newest is raised. For example, if the queue holds 0x20001 A, 0x30000 and
          // 0x20001 B and then C arrives, A and B are skipped while 0x30000 and C are raised.
          // Items the worker has already taken are not affected.
          foreach (StatusItem i in Array.FindAll(_statusItemCollection.ToArray(), i => i.Id == 0x20001))
          {
            i.skip = true; // we could just remove them from the list, but that isn't thread safe, so we just skip them
          }
        }
        _statusItemCollection.Add(new StatusItem
        {
          Id = substatus,
          Data = bytes
        });
      });

      // Asynchronous client errors are only logged; they do not raise AsyncException.
      _client.AsyncErrorEvent += (sender, e) => { ApplicationLog.Debug(e.ErrorDescription); };

      _client.ConnectEvent += (sender, e) =>
      {
        ApplicationLog.Debug("CommonInstrumentInterface:CONNECT");
        PostConnect();
      };

      _client.DisconnectEvent += (sender, e) =>
      {
        ApplicationLog.Debug("CommonInstrumentInterface:DISCONNECT");
        PostDisconnect();
      };
      _client.DisconnectError += (sender, e) =>
      {
        ApplicationLog.Debug("CommonInstrumentInterface:DISCONNECTERROR");
        PostDisconnectError();
      };
      _client.DisconnectWarning += (sender, e) =>
      {
        ApplicationLog.Debug("CommonInstrumentInterface:DISCONNECTWARNING");
        PostDisconnectWarning();
      };

      // The requested access comes from the forward map, so ConnectAs.Bench requests FULL_CONTROL.
      // The connection event handlers above are attached before this call.
      bool isConnected = _client.Connect(_ciiAccessLevels[connectAs]);

      if (isConnected)
      {
        // Worker threads start only after a successful connect. Because they are background
        // threads, they do not keep the process alive.
        _processStatusThread = new Thread(() => ProcessStatusQueue())
        {
          Name = "ProcessStatusQueueThread"
        };
        _processStatusThread.Priority = ThreadPriority.Highest;
        _processStatusThread.IsBackground = true;
        _processStatusThread.Start();

        _processResponseThread = new Thread(() => ProcessResponseQueue())
        {
          Name = "ProcessResponseQueueThread"
        };
        _processResponseThread.Priority = ThreadPriority.Highest;
        _processResponseThread.IsBackground = true;
        _processResponseThread.Start();

        // The login response is raised on a thread-pool task, so SendLogin returns without waiting
        // for its handlers.
        Task.Factory.StartNew(() => { PostLoginResponseReceived(_client.GrantedAccess); });
      }
      // On false no threads are started, so SendCommand returns Timeout unless an earlier login
      // started them.
      return isConnected;
    }

    /// <summary>
    /// Works without a client. Completing the queues lets each worker finish the items already
    /// queued and then exit.
    /// </summary>
    public bool DisconnectFromInstrument(out Exception exception)
    {
      exception = null;
      if (_client != null)
      {
        _client.Disconnect();
      }
      _statusItemCollection.CompleteAdding();
      _responseItemCollection.CompleteAdding();
      return true;
    }

    /// <summary>
    /// A response thread that has stopped is only logged, and the send still goes ahead; its
    /// responses are then queued but never raised.
    /// </summary>
    public InstrumentCommandResult SendCommand(InstrumentCommand command, uint subCommandId)
    {
      if (_processResponseThread == null)
      {
        return InstrumentCommandResult.Timeout;
      }
      if (!_processResponseThread.IsAlive)
      {
        ApplicationLog.Debug("RESPONSE THREAD HAS DIED!", true, null);
      }

      return SendCommandImpl(command, subCommandId);
    }

    void PostMessageSent(uint sequenceNumber)
    {
      if (ResponseTimerDelegate != null)
      {
        ResponseTimerDelegate.MessageSent(sequenceNumber, DateTime.Now);
      }
    }
    void PostResponseReceived(uint sequenceNumber)
    {
      if (ResponseTimerDelegate != null)
      {
        ResponseTimerDelegate.ResponseReceived(sequenceNumber, DateTime.Now);
      }
    }

    /// <summary>
    /// Sends one Action or Get command and blocks the caller for up to 5000 ms waiting for its ack
    /// or nak. The response payload comes later on a separate callback and reaches callers only
    /// through the response queue. Any other CommandType sends nothing and ends as ConnectionLost.
    /// The result and error code are also written onto the command.
    /// </summary>
    public InstrumentCommandResult SendCommandImpl(InstrumentCommand command, uint subCommandId)
    {
      // DEBUG:
      TimeSpan start = Process.GetCurrentProcess().TotalProcessorTime;


      bool isMessageSent = false;
      uint sentSequenceNumber = 0;

      bool wasNakked = false;

      uint error = 0;

      // Set by the ack callback or the nak callback. The nak callback records wasNakked and error
      // before setting it, so the waiting thread reads them after WaitOne returns.
      ManualResetEvent ackNakEvent = new ManualResetEvent(false);
      IInstrumentItemBinaryWritable _command = command.Parameters;

      InstrumentCommandResult r;

      switch (command.CommandType)
      {
        case InstrumentCommandType.Action:
          isMessageSent = _client.SendActionCommand(command.SubCommandId,
            InstrumentItemBase.ToBinary((IInstrumentItemBinaryWritable)command.Parameters, ((IInstrumentItem)_command).IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion).ToArray(),
            new CommandCompletion(
              (userData, sequenceNumber) => { ackNakEvent.Set(); },
              (userData, sequenceNumber, errorCode) =>
              {
                wasNakked = true;
                error = errorCode;
                ackNakEvent.Set();
              },
              (userData, sequenceNumber, subcommand, statusCode, buffer, startingOffset,
                dataLength) =>
              {
                // Copies the response slice out of the client buffer before queuing it.
                List<byte> bytes = new List<byte>(dataLength);
                var data = new byte[dataLength];
                Array.Copy(buffer, startingOffset, data, 0, dataLength);
                bytes.AddRange(data);
                // Responses to requested subcommands 0x10006 and 0x10009 are also queued as
                // status. The id comes from the subcommand the instrument reported: 0x10009
                // becomes 0x20003, 0x10006 becomes 0x20001, and anything else keeps the requested
                // subCommandId. Unlike the unsolicited handler, this path does not mark older
                // 0x20001 items skip.
                if (subCommandId == 0x10006 || subCommandId == 0x10009)
                {
                  uint id = 0;

                  if (subcommand == 0x10009)
                  {
                    id = 0x20003;
                  }
                  else if (subcommand == 0x10006)
                  {
                    id = 0x20001;
                  }
                  else
                  {
                    id = subCommandId;
                  }
                  _statusItemCollection.Add(new StatusItem
                  {
                    Id = id,
                    Data = bytes
                  });
                }
                // The response is tagged with the requested subCommandId, not the reported
                // subcommand, and with the caller's sequence number from UserData.
                _responseItemCollection.Add(new ResponseItem()
                {
                  SequenceNumber = ((UserData)userData).SequenceNumber,
                  SubcommandId = subCommandId,
                  Status = statusCode,
                  Message = bytes
                });
                PostResponseReceived(((UserData)userData).SequenceNumber);
              }
            ), new UserData()
            {
              SequenceNumber = command.SequenceNumber
            },
            out sentSequenceNumber);
            // Called after the send call returns, whether or not it succeeded, with the caller's
            // sequence number.
            PostMessageSent(command.SequenceNumber);
          break;

        case InstrumentCommandType.Get:
          // Mirrors the Action case apart from the client send method and the parameter cast.
          isMessageSent = _client.SendGetCommand(command.SubCommandId,
            InstrumentItemBase.ToBinary(command.Parameters, ((IInstrumentItem)_command).IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion).ToArray(),
            new CommandCompletion(
              (userData, sequenceNumber) => { ackNakEvent.Set(); },
              (userData, sequenceNumber, errorCode) =>
              {
                wasNakked = true;
                error = errorCode;
                ackNakEvent.Set();
              },
              (userData, sequenceNumber, subcommand, statusCode, buffer, startingOffset,
                dataLength) =>
              {
                List<byte> bytes = new List<byte>(dataLength);
                var data = new byte[dataLength];
                Array.Copy(buffer, startingOffset, data, 0, dataLength);
                bytes.AddRange(data);

                if (subCommandId == 0x10006 || subCommandId == 0x10009)
                {
                  uint id = 0;

                  if (subcommand == 0x10009)
                  {
                    id = 0x20003;
                  }
                  else if (subcommand == 0x10006)
                  {
                    id = 0x20001;
                  }
                  else
                  {
                    id = subCommandId;
                  }
                  _statusItemCollection.Add(new StatusItem
                  {
                    Id = id,
                    Data = bytes
                  });
                }

                _responseItemCollection.Add(new ResponseItem()
                {
                  SequenceNumber = ((UserData)userData).SequenceNumber,
                  SubcommandId = subCommandId,
                  Status = statusCode,
                  Message = bytes
                });

                PostResponseReceived(((UserData)userData).SequenceNumber);
              }
            ), new UserData()
            {
              SequenceNumber = command.SequenceNumber
            },
            out sentSequenceNumber);
            PostMessageSent(command.SequenceNumber);
          break;
      }
      r = isMessageSent ? InstrumentCommandResult.Ok : InstrumentCommandResult.ConnectionLost;
      // The wait runs only if the send succeeded. A failed send keeps ConnectionLost.
      if (isMessageSent && !ackNakEvent.WaitOne(5000))
      {
        // On timeout the client's pending entry is removed using the client's own sent sequence
        // number.
        _client.DeleteCommandInProgress(sentSequenceNumber);
        r = InstrumentCommandResult.Timeout;
        command.Exception = new MessageAckTimeOutException();
        ApplicationLog.Debug(string.Format("MERCURYCOMMSLESS: ACK/NAK TIMEOUT, REQUEST:0x{0:X8} {1}", command.SubCommandId, command.CommandKey));
      }
      else if (wasNakked)
      {
        // The nak error code is cast through int to NakErrors for the exception and is also stored
        // in ErrorCode below.
        r = InstrumentCommandResult.Nak;
        command.Exception = new MessageNakException("", (NakErrors)(int)error);
      }

      // DEBUG:
      TimeSpan end = Process.GetCurrentProcess().TotalProcessorTime;
      if ((end - start).TotalMilliseconds > 1000)
      {
        ApplicationLog.Debug(string.Format("MERCURYCOMMSLESS: SendCommandImpl: {0} ms", (end - start).TotalMilliseconds));
      }

      // ErrorCode stays 0 unless a nak arrived.
      command.Result = r;
      command.ErrorCode = error;
      ackNakEvent.Dispose();

      return r;
    }
  }
}
