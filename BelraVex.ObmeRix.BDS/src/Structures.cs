/*
 * Declares the enums, version constants and COM message-filter interface of this namespace; some
 * enum members set explicit values, so their numbers are not simply sequential.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
	public enum AnalyzerType
	{
		Unknown,
		Garsanor,
		VivaMP,
		/// <summary>
		/// Value 3 is skipped: General is 4, so Optimization becomes 5.
		/// </summary>
		General = 4,
		Optimization
	}
	public enum AnalysisTimeout
	{
		/// <summary>
		/// The values match the named timeouts in seconds; for example, 1800 is 30 × 60.
		/// </summary>
		After_10_minutes = 600,
		After_30_minutes = 1800,
		After_60_minutes = 3600,
		No_timeout = 999999
	}
	public enum FileModifIntervals
	{
		/// <summary>
		/// Check_All_Files is 0, and each In_last_N_days member equals N up to 7; In_last_30_days
		/// then jumps to 30.
		/// </summary>
		Check_All_Files,
		In_last_day,
		In_last_2_days,
		In_last_3_days,
		In_last_4_days,
		In_last_5_days,
		In_last_6_days,
		In_last_7_days,
		In_last_30_days = 30
	}
	public enum OptionPagesIndexesSupression
	{
		DetectableErrorsPage,
		DontCheckFilesPage,
		MessageSuppressionPage
	}
	public enum TraceMode
	{
		Off,
		Information,
		Verbose
	}
	public enum ProcessLineCommand
	{
		Insert,
		Remove
	}
	public enum IncrementalDepthLevels
	{
		Preserve_Current_Levels,
		Show_Level1_Only,
		Show_Level1_and_Level2,
		Show_All_Levels
	}
	public enum PreprocessorEnum
	{
		VisualCPP,
		Clang,
		VisualCPPAfterClang,
		BorlandCpp
	}
	public enum IncrementalTempSwitch
	{
		Enable,
		Disable,
		Cycle
	}
	internal static class VersionInfo
	{
		public const string Current = "5.02.8450.1";
		public const string ShortCurrent = "5.02";
	}
	internal enum FileType { C, CPP, Unspecified }
	/// <summary>
	/// Mirrors the OLE IMessageFilter COM interface. PreserveSig makes each method return its raw
	/// int result instead of turning failure codes into exceptions.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000016-0000-0000-C000-000000000046")]
	public interface IMessageFilter
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int HandleInComingCall(
				int dwCallType,
				IntPtr hTaskCaller,
				int dwTickCount,
				IntPtr lpInterfaceInfo);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
	}
}
