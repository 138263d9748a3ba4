// Stand-in for Borland.Studio.ToolsAPI (RAD Studio's managed Open Tools API): the compile and file
// events of the IDE service. Only the members the RAD Studio plug-in calls; the IDE (bds.exe)
// makes the argument objects.
using System;

namespace Borland.Studio.ToolsAPI
{
    public delegate void BeforeCompileHandler(object sender, BeforeCompileArgs args);
    public delegate void AfterCompileHandler(object sender, AfterCompileArgs args);
    public delegate void FileNotificationHandler(object sender, FileNotificationEventArgs args);

    public class BeforeCompileArgs : EventArgs
    {
        public IOTAProject Project { get; internal set; }
        /// <summary>Always false: the stand-in has no code-insight compiles.</summary>
        public bool IsCodeInsight { get { return false; } }
        /// <summary>Set by a handler to stop the compile.</summary>
        public bool Cancel { get; set; }
    }

    public class AfterCompileArgs : EventArgs
    {
        public bool Succeeded { get; internal set; }
        public bool IsCodeInsight { get { return false; } }
    }

    public enum OTAFileNotification
    {
        ofnFileOpening,
        ofnFileClosing
    }

    public class FileNotificationEventArgs : EventArgs
    {
        public OTAFileNotification NotifyCode { get; internal set; }
        public string FileName { get; internal set; }
    }
}
