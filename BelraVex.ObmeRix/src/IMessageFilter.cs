/*
 * Declares the standard COM message filter interface by its IID on an IUnknown base, so a .NET
 * object can handle incoming, rejected and pending COM calls.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
    #region MessageFilter interface
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        /// <summary>
        /// PreserveSig returns each int to COM unchanged instead of mapping it to exceptions, and
        /// the method order must stay as declared because it fixes the vtable slots.
        /// </summary>
        [PreserveSig]
        int HandleInComingCall(
            int dwCallType,
            IntPtr hTaskCaller,
            int dwTickCount,
            IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwRejectType);

        [PreserveSig]
        int MessagePending(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwPendingType);
    }
    #endregion
}
