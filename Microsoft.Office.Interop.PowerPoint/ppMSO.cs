/*
 * Declares PowerPoint COM interfaces so a caller can reach a running slide show's view and step it
 * forward or back.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint {

	#region "PowerPoint Interrop Classes"
	// this section is part of PowerPoint
	[ComImport, TypeIdentifier, Guid("91493453-5A91-11CF-8700-00AA0060263B")]
	public interface SlideShowWindow
	{
		/// <summary>
		/// The getter returns the view as a COM interface pointer.
		/// </summary>
		SlideShowView View {
			// DISPID: 2003
			[DispId(2003)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// Declares only the view's slide navigation calls, each tagged with its dispatch ID.
	/// </summary>
	[ComImport, Guid("91493459-5A91-11CF-8700-00AA0060263B"), TypeIdentifier]
	public interface SlideShowView
	{
		// DISPID: 2019
		[DispId(2019)]
		void Next();

		// DISPID: 2020
		[DispId(2020)]
		void Previous();
	}
	#endregion
}
