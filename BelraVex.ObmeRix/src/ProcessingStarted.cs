/*
 * Marks an analysis run for the lifetime of one instance. The constructor sets the shared static
 * flags, installs this object as the thread's COM message filter, and disables the package
 * commands and options panel. Dispose puts the previous filter back and enables the commands and
 * panel again. While it is installed, the filter accepts every incoming call, retries calls
 * rejected with retry-later every 150 ms, and waits without dispatching pending messages.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
		public class ProcessingStarted : MarshalByRefObject, IDisposable, IMessageFilter
		{
			private const int SERVERCALL_ISHANDLED = 0;
			private const int PENDINGMSG_WAITNOPROCESS = 2;
			private const int SERVERCALL_RETRYLATER = 2;
			private IMessageFilter oldFilter;

			/// <summary>
			/// Static and volatile so other threads read the current values; the constructor clears
			/// both change flags at the start of each run.
			/// </summary>
			public static volatile bool IsRunning;
			public static volatile bool SolutionHasBeenChanged;
			public static volatile bool ProjectItemsHaveBeenChanged;

			[DllImport ("ole32.dll")]
			private static extern int CoRegisterMessageFilter (IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

			/// <summary>
			/// Mono has no ole32 (and no COM apartments to filter), so there the filter is skipped.
			/// </summary>
			private static void RegisterMessageFilter (IMessageFilter newFilter, out IMessageFilter previousFilter)
			{
				try {
					CoRegisterMessageFilter (newFilter, out previousFilter);
				} catch (DllNotFoundException) {
					previousFilter = null;
				} catch (EntryPointNotFoundException) {
					previousFilter = null;
				}
			}

			public ProcessingStarted ()
			{
				IsRunning = true;
				SolutionHasBeenChanged = false;
				ProjectItemsHaveBeenChanged = false;
				// COM keeps a message filter per thread, so the replaced filter is stored in
				// oldFilter for Dispose to restore.
				RegisterMessageFilter (this, out oldFilter);
				// IsRunning was just set to true, so false is passed and the commands are
				// disabled.
				APIWrapper.EnableCommands (!ProcessingStarted.IsRunning);
				if (DynamicErrorList.Instance != null) {
					DynamicErrorList.Instance.OptionsPanelEnabled (!ProcessingStarted.IsRunning);
				}
			}

			public void Dispose ()
			{
				IMessageFilter inOldFilter;

				RegisterMessageFilter (oldFilter, out inOldFilter);

				if (DynamicErrorList.Instance != null) {
					DynamicErrorList.Instance.DumpTestData ();

					// While the execution dialog exists and the IDE is shutting down, the
					// controls are left untouched.
					if (ProcessingEngine.Instance.dlg != null) {
						if (!APIWrapper.IDEWantsShutDown ()) {
							DynamicErrorList.Instance.OptionsPanelEnabled (ProcessingStarted.IsRunning);
						}

					} else {
						DynamicErrorList.Instance.OptionsPanelEnabled (ProcessingStarted.IsRunning);
					}
				}

				if (ProcessingEngine.Instance.dlg != null) {
					if (!APIWrapper.IDEWantsShutDown ()) {
						APIWrapper.EnableCommands (ProcessingStarted.IsRunning);
					}

				} else {
					APIWrapper.EnableCommands (ProcessingStarted.IsRunning);
				}

				if (DynamicErrorList.Instance != null) {
					DynamicErrorList.Instance.TrayAnimationSet (false);
					DynamicErrorList.Instance.tray_EVBENOR.ContextMenuStrip = null;
				}

				// Cleared only after the calls above, which pass IsRunning while it is still true
				// and so enable the panel and commands.
				ProcessingStarted.IsRunning = false;
			}

			#region IMessageFilter implementation

			int IMessageFilter.HandleInComingCall (int dwCallType, IntPtr threadIdCaller, Int32 dwTickCount, IntPtr lpInterfaceInfo)
			{
				return SERVERCALL_ISHANDLED;
			}

			int IMessageFilter.RetryRejectedCall (System.IntPtr threadIDCallee, int dwTickCount, int dwRejectType)
			{
				// A rejection of type retry-later returns 150, so COM waits 150 ms and retries;
				// any other type returns -1, which cancels the call.
				if (dwRejectType == SERVERCALL_RETRYLATER) {
					// retry after 150 milliseconds
					return 150;
				}
				return -1;
			}

			int IMessageFilter.MessagePending (IntPtr threadIDCallee, int dwTickCount, int dwPendingType)
			{
				return PENDINGMSG_WAITNOPROCESS;
			}
			#endregion IMessageFilter implementation
		}
}
