/*
 * Logs each message twice: it writes to the console at once on the caller's thread, and it queues
 * the message for a background task that appends it to a rolling log file. The constructor starts
 * QueueWorker, which takes an entry from the bounded queue and passes it to FlushQueue. FlushQueue
 * drains more queued entries into one batch, runs their callbacks and appends the batch to the
 * current file. When the running line count reaches the limit, the worker builds a new timestamped
 * file name. A message callback therefore runs once for the console and again when it is written
 * to the file. Dispose cancels the token that stops the worker.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger {
    public sealed class ConsoleAndFileLogger : IDcrLogger, IDisposable {
        /// <summary>
        /// BuildFileName creates this folder if needed before naming each file.
        /// </summary>
        public static readonly string BASE_LOG_FOLDER = "C:\\ProgramData\\CalroVex\\DCR Logs\\TRIOS";

        /// <summary>
        /// Used for console text only; the file path formats with the current culture.
        /// </summary>
        public static readonly CultureInfo cultureInfo                        = CultureInfo.GetCultureInfo("en-US");
        public static readonly int         DEFAULT_LINES_PER_FILE             = 100000;
        private readonly       int         _maxLinesPerFile;
        private readonly       ITimeProvider                               _timeProvider;
        /// <summary>
        /// Bounded to 4096 entries, so a logging call blocks in Add while the queue is full until
        /// the worker takes entries.
        /// </summary>
        private readonly BlockingCollection<LogEntry> _logQueue   = new BlockingCollection<LogEntry>(4096);

        private readonly Task _workerTask;
        private readonly CancellationTokenSource _cancellationTokenSource;

        public ConsoleAndFileLogger(ITimeProvider timeProvider) : this(DEFAULT_LINES_PER_FILE, timeProvider) {}

        private bool _alreadyDisposed = false;

        public ConsoleAndFileLogger(int maxLinesPerFile, ITimeProvider timeProvider) {
            _maxLinesPerFile           = maxLinesPerFile.ThrowIfLessThan(1, nameof(maxLinesPerFile));
            _timeProvider              = timeProvider.ThrowIfNull(nameof(timeProvider));

            _cancellationTokenSource = new CancellationTokenSource();

            // The worker wakes at least every 30 seconds to recheck the stop callback even when
            // nothing is logged.
            int takeTimeoutMS = 30000;

            // The method group ConsoleWrite resolves here to the one-argument overload, whose body
            // is empty, so batched entries print nothing more.
            _workerTask = Task.Run(() => 
                QueueWorker(_logQueue, 
                            _maxLinesPerFile, 
                            takeTimeoutMS, 
                            (fileName, logQueue, logEntry, currentLineCount, maxLineCount) => FlushQueue(fileName, logQueue, logEntry, currentLineCount, maxLineCount, ConsoleWrite),      
                            () => BuildFileName(_timeProvider),
                            (exception, memberName, filePath, lineNumber) => HandleException(exception, memberName, filePath, lineNumber),
                            () => _cancellationTokenSource.Token.IsCancellationRequested,
                            _cancellationTokenSource.Token));                                          
        }

        /// <summary>
        /// Holds the caller's callbacks without running them; each QueueEntry overload sets exactly
        /// one of the three and leaves the others null.
        /// </summary>
        public sealed class LogEntry {
            public LogEntry(DateTime time, string severity, Func<FormattableString> stringCallback, Func<Exception> exceptionCallback, Func<(Exception, FormattableString)> exceptionStringCallback, string  memberName, string  filePath, int lineNumber) {
                Time                    = time;
                Severity                = severity;
                StringCallback          = stringCallback;
                ExceptionCallback       = exceptionCallback;
                ExceptionStringCallback = exceptionStringCallback;
                MemberName              = memberName;
                FilePath                = filePath;
                LineNumber              = lineNumber;
            }

            public DateTime                  Time                    { get; }
            public string                    Severity                { get; }
            public Func<FormattableString>   StringCallback          { get; }
            public Func<Exception>           ExceptionCallback       { get; }
            public Func<(Exception, FormattableString)> ExceptionStringCallback { get; }
            public string                    MemberName              { get; }
            public string                    FilePath                { get; }
            public int                       LineNumber              { get; }
        }

        public sealed class FileLogEntry {
            public FileLogEntry(DateTime time, string severity, string message, string memberName, string filePath, int lineNumber) {
                Time       = time;
                Severity   = severity;
                Message    = message;
                MemberName = memberName;
                FilePath   = filePath;
                LineNumber = lineNumber;
            }

            public DateTime Time         { get; }
            public string   Severity     { get; }
            public string   Message      { get; }
            public Func<Exception> ExceptionCallback { get; }
            public string   MemberName   { get; }
            public string   FilePath     { get; }
            public int      LineNumber   { get; }
        }

        public void Info(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            // The console line uses this time, while the queued entry takes a second DateTime.Now,
            // so the console and file times can differ slightly.
            DateTime logTime = DateTime.Now;
            ConsoleWrite("Info", callback().ToString(cultureInfo), memberName, filePath, lineNumber, logTime);
            QueueEntry(_logQueue, DateTime.Now, "Info", callback, memberName, filePath, lineNumber);
        }

        public void Warning(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            DateTime logTime = DateTime.Now;
            ConsoleWrite("Warn", callback().ToString(cultureInfo), memberName, filePath, lineNumber, logTime);
            QueueEntry(_logQueue, DateTime.Now, "Warn", callback, memberName, filePath, lineNumber);
        }

        public void Error(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            DateTime logTime = DateTime.Now;
            ConsoleWrite("Error", callback().ToString(cultureInfo), memberName, filePath, lineNumber, logTime);
            QueueEntry(_logQueue, DateTime.Now, "Error", callback, memberName, filePath, lineNumber);
        }

        public void Error(Func<Exception> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            DateTime logTime = DateTime.Now;
            ConsoleWrite("Errr", callback().ToString(), memberName, filePath, lineNumber, logTime);
            QueueEntry(_logQueue, DateTime.Now, "Error", callback, memberName, filePath, lineNumber);
        }

        public void Error(Func<(Exception, FormattableString)> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            DateTime logTime = DateTime.Now;
            // Runs the callback here for the console; FlushQueue runs it again when writing the
            // file.
            var ex = callback();
            var (exception, message) = ex;
            // This overload queues before the console write, unlike the others.
            QueueEntry(_logQueue, DateTime.Now, "Error", callback, memberName, filePath, lineNumber);
            ConsoleWrite("Errr", $"{exception}, '{message.ToString(cultureInfo)}'", memberName, filePath, lineNumber, logTime);
        }

        /// <summary>
        /// Example output: "**** DCR 14:03:07.1234 [Info]  5 Pump.Start() 42 text", with the thread
        /// id padded to two characters and the file name shown without folder or extension.
        /// </summary>
        public static void ConsoleWrite(string severity, string message, string memberName, string filePath, int lineNumber, DateTime now) {
            string newFilePath = Path.GetFileNameWithoutExtension(filePath);
            string ut = $"{now:HH:mm:ss.ffff}";
            int    ti = Thread.CurrentThread.ManagedThreadId;
            Console.WriteLine($"**** DCR {ut} [{severity}] {ti,2} {newFilePath}.{memberName}() {lineNumber} {message}");
        }

        public static void QueueEntry(BlockingCollection<LogEntry> logQueue, DateTime time, string severity, Func<FormattableString> stringCallback,            string memberName, string filePath, int lineNumber) {
            // Add blocks while the queue is at its 4096 capacity.
            logQueue.Add(new LogEntry(time, severity, stringCallback, null, null, memberName, filePath, lineNumber));
        }

        public static void QueueEntry(BlockingCollection<LogEntry> logQueue, DateTime time, string severity, Func<Exception> exceptionCallback,         string memberName, string filePath, int lineNumber) {
            logQueue.Add(new LogEntry(time, severity, null, exceptionCallback, null, memberName, filePath, lineNumber));
        }
        
        public static void QueueEntry(BlockingCollection<LogEntry> logQueue, DateTime time, string severity, Func<(Exception, FormattableString)> exceptionStringCallback, string memberName, string filePath, int lineNumber) {
            logQueue.Add(new LogEntry(time, severity, null, null, exceptionStringCallback, memberName, filePath, lineNumber));
        }
        
        /// <summary>
        /// Static, with every dependency passed in as a delegate. It loops until stopWorkerCallback
        /// returns true. After Dispose, TryTake throws OperationCanceledException, which is caught
        /// and reported; the stop check then ends the loop, and any entries still queued are not
        /// written.
        /// </summary>
        public static void QueueWorker(BlockingCollection<LogEntry>         logQueue,
                                       int                                  maxLinesPerFile,
                                       int                                  takeTimeoutMS,
                                       Func<string, BlockingCollection<LogEntry>, LogEntry, int, int, int> flushQueueCallback, 
                                       Func<string>                         buildFileNameCallback, 
                                       Action<Exception, string, string, int> handleExceptionCallback, 
                                       Func<bool>                           stopWorkerCallback, 
                                       CancellationToken                    cancellationToken
                                       ) {
            int    currentLineCount = 0;
            // The first file is named when the worker starts, not when the first entry arrives.
            string fileName         = buildFileNameCallback();
            while (! stopWorkerCallback()) {
                try {
                    // Returns false when the timeout passes with no entry, and the loop simply
                    // checks the stop condition again.
                    bool result = logQueue.TryTake(out LogEntry logEntry, takeTimeoutMS, cancellationToken);
                    if (result) {
                        currentLineCount = flushQueueCallback(fileName, logQueue, logEntry, currentLineCount, maxLinesPerFile);
                        // Example: with a limit of 3, a batch that brings the count to 3 makes the
                        // next entry go to a newly named file, with the count back at 0.
                        if (currentLineCount >= maxLinesPerFile) {
                            fileName         = buildFileNameCallback();
                            currentLineCount = 0;
                        }
                    }
                }
                catch (Exception exception) {
                    // Reported with line number -1; the loop continues afterwards.
                    handleExceptionCallback(exception, nameof(ConsoleAndFileLogger), nameof(QueueWorker), -1);
                }
            }
        }
        
        /// <summary>
        /// Writes the entry already taken, then keeps taking while the queue is not empty and the
        /// count is below maxLineCount, and appends the whole batch with one file write. Example:
        /// count 99998, max 100000 and 5 entries queued gives two lines written and 100000
        /// returned, and the other 3 entries wait for the next file.
        /// </summary>
        public static int FlushQueue(string fileName, BlockingCollection<LogEntry> logQueue, LogEntry logEntry, int currentLineCount, int maxLineCount, Action<string> consoleWriteCallback) {
            try {
                // Nothing taken and nothing queued means nothing to write, so the count comes back
                // unchanged.
                if (logEntry == null && logQueue.Count == 0) {
                    return currentLineCount;
                }
                
                var stringBuilder = new System.Text.StringBuilder();
                do {
                    // The first pass uses the entry handed in; after it is set to null, later
                    // passes take from the queue.
                    logEntry = logEntry ?? logQueue.Take();
                    string messageToLog;
                    // When several callbacks are set, the exception callback wins, then the string
                    // callback, then the pair. An entry with none is written as just its header.
                    if (logEntry.ExceptionCallback != null) {
                        messageToLog = FormatExceptionCallBack(logEntry);
                    }
                    else if (logEntry.StringCallback != null) {
                        messageToLog = FormatStringCallBack(logEntry);
                    } else if (logEntry.ExceptionStringCallback != null) {
                        messageToLog = FormatExceptionStringCallBack(logEntry);
                    }
                    else {
                        messageToLog = FormatFileEntry("", logEntry);
                    }
                    
                    consoleWriteCallback(messageToLog);
                    stringBuilder.Append(messageToLog);
                    stringBuilder.Append(",\n");
                    logEntry = null;
                    currentLineCount++;
                } while (logQueue.Count > 0 && currentLineCount < maxLineCount);
                
                // The trimmed text only decides whether there is anything to write; the untrimmed
                // builder text is what gets appended.
                var concatStrings    = stringBuilder.ToString().Trim();
                if (!String.IsNullOrEmpty(concatStrings)) {
                    bool success = true;
                    // Retries at once and without limit, so the worker stays here for as long as
                    // the file cannot be appended to.
                    do {
                        try {
                            File.AppendAllText(fileName, stringBuilder.ToString());
                            success = true;
                        }
                        catch {
                            success = false;
                        }
                    } while (!success);
                }
            } catch (Exception exception) {
                // Any exception in building the batch is printed to the console, and the count
                // reached so far is still returned.
                HandleException(exception);
            }

            return currentLineCount;
        }

        public static void ConsoleWrite(string message) {
        }

        public static string FormatStringCallBack(LogEntry logEntry) {
            // ToString() without arguments uses the current culture, not the en-US culture used
            // for the console line.
            string message = logEntry.StringCallback().ToString();
            return FormatFileEntry(message, logEntry);
        }

        public static string FormatExceptionCallBack(LogEntry logEntry) {
            string message = logEntry.ExceptionCallback().ToString();
            return FormatFileEntry(message, logEntry);
        }

        public static string FormatExceptionStringCallBack(LogEntry logEntry) {
            var ex = logEntry.ExceptionStringCallback();
            var (exception, message) = ex;
            // A null exception interpolates as empty text, leaving the line starting with ", ".
            var text = $"{exception}, {message.ToString()}";
            return FormatFileEntry(text, logEntry);
        }

        /// <summary>
        /// Uses the time stored when the entry was queued. The thread id is the worker's thread,
        /// not the thread of the caller who logged.
        /// </summary>
        public static string FormatFileEntry(string message, LogEntry logEntry) {
            string filePath = Path.GetFileNameWithoutExtension(logEntry.FilePath);
            string ut = $"{logEntry.Time:HH:mm:ss.ffff}";
            int    ti = Thread.CurrentThread.ManagedThreadId;
            string result = $"{ut} [{logEntry.Severity}] {ti,2} {filePath}.{logEntry.MemberName}() {logEntry.LineNumber} {message}";
            return result;
        }

        public static void HandleException(Exception exception, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
            // Uses UTC time from a new TimeProvider, whereas the console lines of the logging
            // methods use local DateTime.Now.
            ITimeProvider timeProvider = new TimeProvider();
            string        newFilePath  = Path.GetFileNameWithoutExtension(filePath);
            string        ut           = $"{timeProvider.UtcNow:HH:mm:ss.ffff}";
            int           ti           = Thread.CurrentThread.ManagedThreadId;
            Console.WriteLine($"**** DCR {ut} [ERROR] {ti,2} {newFilePath}.{memberName}() {lineNumber} {exception}");
        }

        public static string BuildFileName(ITimeProvider timeProvider) {
            Directory.CreateDirectory(BASE_LOG_FOLDER);
            // The name is dcr_log_trios_ followed by the UTC time to milliseconds and .log.
            return string.Format(@"{0}\dcr_log_trios_{1:yyyy-MM-dd.HH.mm.ss.fff}.log", BASE_LOG_FOLDER, timeProvider.UtcNow);
        }

        public void Dispose() {
            Dispose(isDisposing:true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancels only once; it does not wait for the worker or drain the queue.
        /// </summary>
        private void Dispose(bool isDisposing) {
            if (_alreadyDisposed) {
                return;
            }

            if (isDisposing) {
                _cancellationTokenSource.Cancel();
                _alreadyDisposed = true;
            }
        }
    }
}
