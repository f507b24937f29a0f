/*
 * A COM interop interface, matched to iTunes by its GUID, that exposes a read-only InProgress flag
 * for a running operation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace iTunesLib
{
	[ComImport]
	[TypeIdentifier]
	[Guid("206479C9-FE32-4F9B-A18A-475AC939B479")]
	public interface IITOperationStatus
	{
		[DispId(1610743808)]
		bool InProgress
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743808)]
			get;
		}
	}
}
