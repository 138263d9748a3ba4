using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

namespace BelraVex.ObmeRix
{		
	/// <summary>
    /// The class of analysis task for the thread.
    /// </summary>
	public class ThreadTask
	{
        /// <summary>
        /// Each task owns one worker thread, the temporary files it writes and the output captured
        /// from the external process.
        /// </summary>
        public System.Threading.Thread m_Thread;
		public string m_cmdFilename;    //Temporary file with the analyzer and preprocessor command string
		public string m_clcmdFilename;  //Temporary file with the preprocessor command string    
		public string m_clcfgFilename;  //Temporary file with Preprocessor parameters
		public string m_iFilename;	    //Name of the i file (preprocessor result)	
		public string m_cfgFilename;    //Temporary file with analyzer parameters
        public string m_analyzerCommandLine; // Analyzer's command line.
        public string fileName;            //Name of processed file
        public string projectName;         //Name of processed project
		public int ProjectItemIndex;	//Index of processed file in the VS object model		
        public int EVBENORExitCode;
        public PreprocessorEnum PreprocessedBy;

        /// <summary>
        /// Handle "Standard error" stream
        /// </summary>
        public void ProcessStdErr(Object sendingProcess, DataReceivedEventArgs outLine)
        {
            lock (strStandardError)
            {
                // Empty or null lines from the process are dropped, so blank lines never reach the
                // captured text.
                if (!String.IsNullOrEmpty(outLine.Data))
                {
                    // Each kept line gets CRLF appended, so lines "a" and "b" give "a\r\nb\r\n".
                    strStandardError = strStandardError + outLine.Data + "\r\n";
                }
            }
        }

        /// <summary>
        /// Handle "Standard output" stream
        /// </summary>
        public void ProcessStdOut(Object sendingProcess, DataReceivedEventArgs outLine)
        {
            lock (strStandardOutput)
            {
                if (!String.IsNullOrEmpty(outLine.Data))
                {
                    strStandardOutput = strStandardOutput + outLine.Data + "\r\n";
                }
            }
        }
                
        /// <summary>
        /// These start empty rather than null because the handlers lock on and append to them.
        /// </summary>
        public string strStandardError = String.Empty;
        public string strStandardOutput = String.Empty;
	}
}
