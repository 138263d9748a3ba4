namespace Microsoft.VisualStudio.VCProjectEngine {
	using System;
	/// <summary>
	/// Equivalence is by scope GUID and full delegate name. Both arguments arrive as IDispatch
	/// objects, the removed item and its parent, so handlers cast them.
	/// </summary>
	[System.Runtime.InteropServices.TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine._dispVCProjectEngineEvents_ItemRemovedEventHandler")]
	// Delegate declaration for event "_dispVCProjectEngineEvents_ItemRemovedEvent".
	public delegate void _dispVCProjectEngineEvents_ItemRemovedEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Item, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object ItemParent);

	/// <summary>
	/// The project-engine events object (DTE.Events.GetObject("VCProjectEngineEventsObject")), with
	/// only the event the package handles. No [TypeIdentifier] (see VCProjectItem).
	/// </summary>
	[System.Runtime.InteropServices.Guid("BC11C64A-17BB-4C0D-8E31-E85AC066A120")]
	[System.Runtime.InteropServices.ComImport()]
	public interface VCProjectEngineEvents
	{
		event _dispVCProjectEngineEvents_ItemRemovedEventHandler ItemRemoved;
	}
}
