// Stand-in for Agilent Command Expert's SCPI runtime (Agilent.CommandExpert.Scpi), which no
// package registry serves. Without the vendor's instrument definition files a session builds each
// SCPI message from the node's path and the generated driver method that runs it: a method named
// Query... sends "header? args" and parses the reply into the types of its out parameters, any
// other sends "header args"; a parameter named X_num_ is the numeric suffix of keyword X. The
// instrument behind a session is a StandInInstrument (or, on "[CALLBACK]", the caller's delegates).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;

namespace Agilent.CommandExpert.Scpi
{
    /// <summary>Opens SCPI sessions.</summary>
    public static class ScpiExecution
    {
        /// <summary>The location that makes a session whose I/O goes through the caller's delegates.</summary>
        public const string CallbackLocation = "[CALLBACK]";

        /// <summary>
        /// Opens a session to the instrument at location (a VISA address, or "[CALLBACK]"). The
        /// definition names which driver asks; timeout is the default I/O timeout, -1 for the
        /// usual one.
        /// </summary>
        public static ISource CreateSource(Assembly assembly, string location, string definitionName, RHFlags flags, int timeout = -1)
        {
            return new ScpiSource(location, timeout);
        }
    }

    /// <summary>
    /// The device stand-in: it records every message sent to it and answers a query with the next
    /// reply queued for it, or with an empty reply when none is queued. One stands at each
    /// address, so a reply can be queued before a driver connects.
    /// </summary>
    public sealed class StandInInstrument
    {
        private static readonly Dictionary<string, StandInInstrument> s_instruments =
            new Dictionary<string, StandInInstrument>(StringComparer.OrdinalIgnoreCase);

        private readonly List<string> _received = new List<string>();
        private readonly Queue<string> _replies = new Queue<string>();

        private StandInInstrument(string address)
        {
            Address = address;
        }

        public string Address { get; }

        /// <summary>The messages sent to this instrument, oldest first.</summary>
        public IReadOnlyList<string> Received
        {
            get
            {
                lock (_received)
                {
                    return _received.ToArray();
                }
            }
        }

        /// <summary>The instrument at address, made on first use.</summary>
        public static StandInInstrument At(string address)
        {
            lock (s_instruments)
            {
                if (!s_instruments.TryGetValue(address ?? string.Empty, out StandInInstrument instrument))
                {
                    instrument = new StandInInstrument(address ?? string.Empty);
                    s_instruments.Add(instrument.Address, instrument);
                }
                return instrument;
            }
        }

        /// <summary>Queues the reply to a later query.</summary>
        public void EnqueueReply(string reply)
        {
            lock (_received)
            {
                _replies.Enqueue(reply ?? string.Empty);
            }
        }

        internal void Write(string message)
        {
            lock (_received)
            {
                _received.Add(message);
            }
        }

        internal string Query(string message)
        {
            lock (_received)
            {
                _received.Add(message);
                return _replies.Count > 0 ? _replies.Dequeue() : string.Empty;
            }
        }
    }

    /// <summary>A session's connection on "[CALLBACK]": the caller's delegates do the I/O.</summary>
    internal sealed class CallbackScpiConnection : ICallbackScpiConnection
    {
        // The message bytes are the text in Latin-1, so that binary block data keeps its bytes.
        private static readonly Encoding s_encoding = Encoding.GetEncoding(28591);

        private SendMessageType _send;
        private SendAndReceiveMessageType _sendAndReceive;

        public void SetCallbacks(SendMessageType sendMessage, SendAndReceiveMessageType sendAndReceiveMessage)
        {
            _send = sendMessage;
            _sendAndReceive = sendAndReceiveMessage;
        }

        internal void Write(string message, int timeout)
        {
            if (_send == null)
            {
                throw new CommunicationException("No send callback is set for this connection.");
            }
            byte[] buffer = s_encoding.GetBytes(message + "\n");
            _send(timeout, buffer, buffer.Length);
        }

        internal string Query(string message, int timeout)
        {
            if (_sendAndReceive == null)
            {
                throw new CommunicationException("No send-and-receive callback is set for this connection.");
            }
            byte[] buffer = s_encoding.GetBytes(message + "\n");
            _sendAndReceive(timeout, buffer, buffer.Length, out byte[] reply, out int replyLength);
            if (reply == null)
            {
                return string.Empty;
            }
            return s_encoding.GetString(reply, 0, Math.Max(0, Math.Min(replyLength, reply.Length)));
        }
    }

    /// <summary>A SCPI session: the command tree's nodes, the session settings and the I/O.</summary>
    internal sealed class ScpiSource : IScpiSource, IDisposable
    {
        // VISA's usual I/O timeout, used when the caller gives none.
        private const int UsualTimeout = 2000;

        private readonly StandInInstrument _instrument;
        private readonly CallbackScpiConnection _callback;
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly List<string> _batch = new List<string>();
        private bool _disposed;

        internal ScpiSource(string location, int timeout)
        {
            if (location == ScpiExecution.CallbackLocation)
            {
                _callback = new CallbackScpiConnection();
            }
            else
            {
                _instrument = StandInInstrument.At(location);
            }
            _settings["DefaultTimeout"] = timeout >= 0 ? timeout : UsualTimeout;
            _settings["CommandBatching"] = "None";
            _settings["ErrorQueryBehavior"] = "None";
            _settings["OpcBehavior"] = "None";
            _settings["OmitDefaultKeywords"] = false;
            _settings["UseShortFormKeywords"] = false;
        }

        public ICallbackScpiConnection CallbackConnection => _callback;

        public IResourceNode GetNode(string root, HierarchyPath path)
        {
            if (root == "Transport")
            {
                // SendBatchedCommands is the one session action; every other transport node is a setting.
                return path.Path == "SendBatchedCommands"
                    ? new Node(new BatchSendAction(this))
                    : new Node(new SettingEntity(this, path.Path));
            }
            return new Node(new ScpiBehavior(this, path));
        }

        internal object GetSetting(string name) => _settings.TryGetValue(name, out object value) ? value : null;

        internal void SetSetting(string name, object value) => _settings[name] = value;

        internal int DefaultTimeout => GetSetting("DefaultTimeout") is int timeout ? timeout : UsualTimeout;

        internal bool UseShortForm => GetSetting("UseShortFormKeywords") is bool shortForm && shortForm;

        private bool Batching => !string.Equals(GetSetting("CommandBatching") as string ?? "None", "None", StringComparison.OrdinalIgnoreCase);

        /// <summary>Sends a command, or holds it back while command batching is on.</summary>
        internal void Write(string message, int timeout)
        {
            EnsureOpen();
            if (Batching)
            {
                _batch.Add(message);
                return;
            }
            Send(message, timeout);
        }

        /// <summary>Sends a query, after any commands held back, and returns the reply text.</summary>
        internal string Query(string message, int timeout)
        {
            EnsureOpen();
            SendBatchedCommands();
            return _callback != null ? _callback.Query(message, timeout) : _instrument.Query(message);
        }

        /// <summary>Sends the commands held back while batching, as one message.</summary>
        internal void SendBatchedCommands()
        {
            EnsureOpen();
            if (_batch.Count == 0)
            {
                return;
            }
            string message = string.Join(";", _batch);
            _batch.Clear();
            Send(message, DefaultTimeout);
        }

        private void Send(string message, int timeout)
        {
            if (_callback != null)
            {
                _callback.Write(message, timeout);
            }
            else
            {
                _instrument.Write(message);
            }
        }

        private void EnsureOpen()
        {
            if (_disposed)
            {
                throw new CommandExpertException("The instrument session is closed.");
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private sealed class Node : IResourceNode
        {
            internal Node(object resource)
            {
                Resource = resource;
            }

            public object Resource { get; }
        }
    }

    /// <summary>A session setting under the "Transport" root.</summary>
    internal sealed class SettingEntity : IEntity
    {
        private readonly ScpiSource _source;
        private readonly string _name;

        internal SettingEntity(ScpiSource source, string name)
        {
            _source = source;
            _name = name;
        }

        public object Get() => _source.GetSetting(_name);

        public void Set(object value) => _source.SetSetting(_name, value);
    }

    /// <summary>The transport action that sends the commands held back while batching.</summary>
    internal sealed class BatchSendAction : IBehavior
    {
        private readonly ScpiSource _source;

        internal BatchSendAction(ScpiSource source)
        {
            _source = source;
        }

        public IReadOnlyList<IBehaviorDescription> Syntaxes => new IBehaviorDescription[] { new SyntaxDescription(_source) };

        public object[] Invoke(int syntax, object[] parameters)
        {
            _source.SendBatchedCommands();
            return new object[0];
        }
    }

    /// <summary>The timeout of one syntax; until it is set it follows the session's DefaultTimeout.</summary>
    internal sealed class SyntaxDescription : IScpiBehaviorDescription
    {
        private readonly ScpiSource _source;
        private int? _timeout;

        internal SyntaxDescription(ScpiSource source)
        {
            _source = source;
        }

        public int Timeout
        {
            get => _timeout ?? _source.DefaultTimeout;
            set => _timeout = value;
        }
    }

    /// <summary>A SCPI command node.</summary>
    internal sealed class ScpiBehavior : IBehavior
    {
        private readonly ScpiSource _source;
        private readonly string[] _keywords;
        private readonly SyntaxList _syntaxes;

        internal ScpiBehavior(ScpiSource source, HierarchyPath path)
        {
            _source = source;
            _keywords = path.Path.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            _syntaxes = new SyntaxList(source);
        }

        public IReadOnlyList<IBehaviorDescription> Syntaxes => _syntaxes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] Invoke(int syntax, object[] parameters)
        {
            MethodBase caller = DriverCall.Find();
            bool query = caller != null && caller.Name.StartsWith("Query", StringComparison.Ordinal);
            ParameterInfo[] all = caller?.GetParameters() ?? new ParameterInfo[0];
            ParameterInfo[] inputs = all.Where(p => !p.ParameterType.IsByRef).ToArray();
            Type[] outputs = all.Where(p => p.ParameterType.IsByRef).Select(p => p.ParameterType.GetElementType()).ToArray();

            // Values of X_num_ parameters become keyword suffixes; the rest are the arguments.
            string[] suffixes = new string[_keywords.Length];
            var arguments = new List<string>();
            parameters = parameters ?? new object[0];
            bool named = inputs.Length == parameters.Length;
            for (int i = 0; i < parameters.Length; i++)
            {
                object value = parameters[i] is DBNull ? null : parameters[i];
                int keyword = named ? SuffixedKeyword(inputs[i].Name) : -1;
                if (keyword >= 0)
                {
                    if (value != null)
                    {
                        suffixes[keyword] = ScpiText.Format(value);
                    }
                }
                else if (value != null)
                {
                    // An argument left null is an optional one not sent.
                    arguments.Add(ScpiText.Format(value));
                }
            }

            string message = Header(suffixes) + (query ? "?" : string.Empty)
                + (arguments.Count > 0 ? " " + string.Join(",", arguments) : string.Empty);
            int timeout = ((IScpiBehaviorDescription)_syntaxes[syntax]).Timeout;
            if (!query)
            {
                _source.Write(message, timeout);
                return new object[0];
            }
            return ScpiText.ParseReply(_source.Query(message, timeout), outputs);
        }

        private int SuffixedKeyword(string parameterName)
        {
            const string marker = "_num_";
            if (parameterName == null || !parameterName.EndsWith(marker, StringComparison.Ordinal))
            {
                return -1;
            }
            string keyword = parameterName.Substring(0, parameterName.Length - marker.Length);
            int index = Array.FindIndex(_keywords, k => string.Equals(k, keyword, StringComparison.Ordinal));
            return index >= 0 ? index : Array.FindIndex(_keywords, k => string.Equals(k, keyword, StringComparison.OrdinalIgnoreCase));
        }

        private string Header(string[] suffixes)
        {
            var header = new StringBuilder();
            for (int i = 0; i < _keywords.Length; i++)
            {
                string keyword = _keywords[i];
                // Common commands (*IDN, *RST) stand alone; subsystem keywords start with a colon.
                if (!keyword.StartsWith("*", StringComparison.Ordinal))
                {
                    header.Append(':');
                }
                header.Append(_source.UseShortForm ? ScpiText.ShortForm(keyword) : keyword).Append(suffixes[i]);
            }
            return header.ToString();
        }

        /// <summary>A behavior's syntax descriptions, made as they are first asked for.</summary>
        private sealed class SyntaxList : IReadOnlyList<IBehaviorDescription>
        {
            private readonly ScpiSource _source;
            private readonly List<IBehaviorDescription> _items = new List<IBehaviorDescription>();

            internal SyntaxList(ScpiSource source)
            {
                _source = source;
            }

            public IBehaviorDescription this[int index]
            {
                get
                {
                    if (index < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                    while (_items.Count <= index)
                    {
                        _items.Add(new SyntaxDescription(_source));
                    }
                    return _items[index];
                }
            }

            public int Count => _items.Count;

            public IEnumerator<IBehaviorDescription> GetEnumerator() => _items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>Finds the generated driver method that called into the runtime.</summary>
    internal static class DriverCall
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MethodBase Find()
        {
            string runtime = typeof(DriverCall).Namespace;
            StackFrame[] frames = new StackTrace(1, false).GetFrames() ?? new StackFrame[0];
            foreach (StackFrame frame in frames)
            {
                MethodBase method = frame.GetMethod();
                if (method != null && method.DeclaringType?.Namespace != runtime)
                {
                    return method;
                }
            }
            return null;
        }
    }

    /// <summary>SCPI text: argument formatting, short-form keywords and reply parsing.</summary>
    internal static class ScpiText
    {
        private static readonly Encoding s_latin1 = Encoding.GetEncoding(28591);

        /// <summary>A parameter value as SCPI program data.</summary>
        internal static string Format(object value)
        {
            switch (value)
            {
                case string text:
                    return text;
                case bool flag:
                    return flag ? "1" : "0";
                case double number:
                    return FormatReal(number);
                case float number:
                    return FormatReal(number);
                case ResourceValue resource:
                    return Format(resource.Value) + resource.Units;
                case Enum member:
                    return member.ToString();
                case byte[] block:
                    // Definite-length block: #, the digit count of the length, the length, the bytes.
                    string length = block.Length.ToString(CultureInfo.InvariantCulture);
                    return "#" + length.Length.ToString(CultureInfo.InvariantCulture) + length + s_latin1.GetString(block);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case IEnumerable items:
                    return string.Join(",", items.Cast<object>().Select(Format));
                default:
                    return value.ToString();
            }
        }

        private static string FormatReal(double number)
        {
            if (double.IsNaN(number))
            {
                return "NAN";
            }
            if (double.IsInfinity(number))
            {
                return number > 0 ? "INF" : "NINF";
            }
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>The short form of a keyword: its upper-case part ("COMParator" gives "COMP").</summary>
        internal static string ShortForm(string keyword)
        {
            return new string(keyword.Where(c => !char.IsLower(c)).ToArray());
        }

        /// <summary>
        /// Splits a reply into the values of the given types, in order: a string last in line takes
        /// the rest of the reply, an array takes every remaining field. A field the reply lacks, or
        /// an empty one, gives the type's empty value (0, false, "", no items).
        /// </summary>
        internal static object[] ParseReply(string reply, Type[] types)
        {
            reply = (reply ?? string.Empty).TrimEnd('\r', '\n');
            List<(int Start, string Text)> fields = SplitFields(reply);
            var values = new object[types.Length];
            int next = 0;
            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                if (type == typeof(byte[]))
                {
                    values[i] = ParseBlock(next < fields.Count ? reply.Substring(fields[next].Start) : string.Empty);
                    next = fields.Count;
                }
                else if (type.IsArray)
                {
                    Type element = type.GetElementType();
                    List<string> rest = fields.Skip(next).Select(f => f.Text).Where(f => f.Length > 0).ToList();
                    Array array = Array.CreateInstance(element, rest.Count);
                    for (int j = 0; j < rest.Count; j++)
                    {
                        array.SetValue(Convert(rest[j], element), j);
                    }
                    values[i] = array;
                    next = fields.Count;
                }
                else if (type == typeof(string) && i == types.Length - 1)
                {
                    values[i] = next < fields.Count ? Unquote(reply.Substring(fields[next].Start).Trim()) : string.Empty;
                    next = fields.Count;
                }
                else
                {
                    values[i] = Convert(next < fields.Count ? fields[next].Text : string.Empty, type);
                    next++;
                }
            }
            return values;
        }

        /// <summary>The comma-separated fields of a reply, with where each starts; commas inside quotes do not split.</summary>
        private static List<(int Start, string Text)> SplitFields(string reply)
        {
            var fields = new List<(int, string)>();
            if (reply.Length == 0)
            {
                return fields;
            }
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= reply.Length; i++)
            {
                if (i == reply.Length || (reply[i] == ',' && !quoted))
                {
                    fields.Add((start, reply.Substring(start, i - start).Trim()));
                    start = i + 1;
                }
                else if (reply[i] == '"')
                {
                    quoted = !quoted;
                }
            }
            return fields;
        }

        private static string Unquote(string text)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                return text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
            }
            return text;
        }

        private static byte[] ParseBlock(string text)
        {
            // A definite-length block (#<digits><length><bytes>) gives its bytes; other text its own bytes.
            if (text.Length >= 2 && text[0] == '#' && char.IsDigit(text[1]) && text[1] != '0')
            {
                int digits = text[1] - '0';
                if (text.Length >= 2 + digits
                    && int.TryParse(text.Substring(2, digits), NumberStyles.None, CultureInfo.InvariantCulture, out int length))
                {
                    int available = Math.Min(length, text.Length - 2 - digits);
                    return s_latin1.GetBytes(text.Substring(2 + digits, available));
                }
            }
            return s_latin1.GetBytes(text);
        }

        private static object Convert(string field, Type type)
        {
            string text = field.Trim();
            try
            {
                if (type == typeof(string))
                {
                    return Unquote(text);
                }
                if (type == typeof(bool))
                {
                    if (text.Length == 0 || text.Equals("OFF", StringComparison.OrdinalIgnoreCase) || text.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                    if (text.Equals("ON", StringComparison.OrdinalIgnoreCase) || text.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    return ParseReal(text) != 0.0;
                }
                if (type == typeof(double))
                {
                    return text.Length == 0 ? 0.0 : ParseReal(text);
                }
                if (type == typeof(float))
                {
                    return text.Length == 0 ? 0f : (float)ParseReal(text);
                }
                if (type.IsEnum)
                {
                    return Enum.Parse(type, Unquote(text), true);
                }
                if (type.IsPrimitive)
                {
                    // Integers may come back in real notation ("+1.00000E+00").
                    return System.Convert.ChangeType(text.Length == 0 ? 0.0 : Math.Round(ParseReal(text)), type, CultureInfo.InvariantCulture);
                }
                return text;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
            {
                throw new CommandExpertException("The reply \"" + field + "\" is not a " + type.Name + ".", e);
            }
        }

        private static double ParseReal(string text)
        {
            switch (text.ToUpperInvariant())
            {
                case "NAN":
                    return double.NaN;
                case "INF":
                case "+INF":
                    return double.PositiveInfinity;
                case "NINF":
                case "-INF":
                    return double.NegativeInfinity;
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
