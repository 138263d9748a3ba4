using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Writes the package's trace to ApplicationData\EVBENOR-Studio\EVBENORTrace.log. A guard
    /// writes an "Entering" line when it is created and a "Leaving" line when it is disposed, so
    /// a using block around a method traces its span; TraceMessage writes a single line. The
    /// trace mode decides what is written: Off writes nothing, Information writes messages of
    /// level Information and above (Critical, Error, Warning), Verbose writes all of them.
    /// Tracing never throws into the code it traces.
    /// </summary>
    public class TraceGuard : IDisposable
    {
        private const string LogName = "EVBENORTrace";
        private const string LogExtension = ".log";

        /// <summary>
        /// When the log is locked by another instance, EVBENORTrace1.log ... EVBENORTrace9.log
        /// are tried in turn; past that, tracing stops until the mode is set again.
        /// </summary>
        private const int MaxLogFiles = 10;

        private static readonly object sync = new object();
        private static TraceMode mode = TraceMode.Off;
        private static StreamWriter writer;
        private static bool gaveUp;

        /// <summary>
        /// Nesting depth of the open guards on the current thread; it indents the lines.
        /// </summary>
        [ThreadStatic]
        private static int depth;

        private readonly string method;
        private readonly TraceEventType eventType;
        private bool disposed;

        public TraceGuard(string method, TraceEventType eventType)
            : this(method, null, eventType)
        {
        }

        /// <param name="info">Extra text for the "Entering" line, such as the argument the
        /// method works on; null adds nothing.</param>
        public TraceGuard(string method, string info, TraceEventType eventType)
        {
            this.method = method;
            this.eventType = eventType;
            TraceMessage(string.IsNullOrEmpty(info) ? "Entering " + method : "Entering " + method + ": " + info, eventType);
            depth++;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            depth--;
            TraceMessage("Leaving " + method, eventType);
        }

        /// <summary>
        /// Takes effect at once. Setting a mode again after the log files ran out retries them;
        /// Off closes the log.
        /// </summary>
        public static void SetTraceMode(TraceMode newMode)
        {
            lock (sync)
            {
                mode = newMode;
                gaveUp = false;
                if (newMode == TraceMode.Off && writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }
        }

        public static void TraceMessage(string message, TraceEventType eventType)
        {
            string report = null;
            try
            {
                lock (sync)
                {
                    if (!IsTraced(eventType) || gaveUp)
                        return;
                    if (writer == null)
                        report = OpenLog();
                    if (writer != null)
                    {
                        writer.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-11} {3}{4}",
                            DateTime.Now, Thread.CurrentThread.ManagedThreadId, eventType,
                            new string(' ', 2 * Math.Max(depth, 0)), message));
                    }
                }
                // Shown outside the lock: the message box may take long, and other threads keep
                // tracing meanwhile.
                if (report != null)
                    Utility.WarningMessage(report);
            }
            catch (Exception e)
            {
                // A log that cannot be opened at all (no access, bad folder) is not retried on
                // every message.
                lock (sync)
                {
                    if (writer == null)
                        gaveUp = true;
                }
                System.Diagnostics.Trace.WriteLine("EVBENOR-Studio tracing failed: " + e.Message);
            }
        }

        private static bool IsTraced(TraceEventType eventType)
        {
            switch (mode)
            {
                case TraceMode.Verbose:
                    return true;
                case TraceMode.Information:
                    return eventType <= TraceEventType.Information;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Opens the first log file that no other instance holds, appending to it. Returns the
        /// text to show the user when the usual file was locked, or null.
        /// </summary>
        private static string OpenLog()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Utility.GetAppName());
            string firstPath = Path.Combine(folder, LogName + LogExtension);
            Directory.CreateDirectory(folder);
            for (int i = 0; i < MaxLogFiles; i++)
            {
                string path = i == 0 ? firstPath : Path.Combine(folder, LogName + i + LogExtension);
                try
                {
                    // FileShare.Read lets others read the log while it is written but keeps a
                    // second writer out, which is how a locked log is found.
                    FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read);
                    writer = new StreamWriter(stream, Encoding.UTF8);
                    writer.AutoFlush = true;
                    return i == 0 ? null : Resources.TracingLogLocked + Environment.NewLine + firstPath + Environment.NewLine + "-> " + path;
                }
                catch (IOException)
                {
                }
            }
            gaveUp = true;
            return Resources.TracingLogsTooMany + Environment.NewLine + folder;
        }
    }
}
