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
        internal BeforeCompileArgs(IOTAProject project, bool isCodeInsight)
        {
            Project = project;
            IsCodeInsight = isCodeInsight;
        }

        public IOTAProject Project { get; private set; }
        public bool IsCodeInsight { get; private set; }
        /// <summary>Set by a handler to stop the compile.</summary>
        public bool Cancel { get; set; }
    }

    public class AfterCompileArgs : EventArgs
    {
        internal AfterCompileArgs(bool succeeded, bool isCodeInsight)
        {
            Succeeded = succeeded;
            IsCodeInsight = isCodeInsight;
        }

        public bool Succeeded { get; private set; }
        public bool IsCodeInsight { get; private set; }
    }

    public enum OTAFileNotification
    {
        ofnFileOpening,
        ofnFileClosing
    }

    public class FileNotificationEventArgs : EventArgs
    {
        internal FileNotificationEventArgs(OTAFileNotification notifyCode, string fileName)
        {
            NotifyCode = notifyCode;
            FileName = fileName;
        }

        public OTAFileNotification NotifyCode { get; private set; }
        public string FileName { get; private set; }
    }
}
