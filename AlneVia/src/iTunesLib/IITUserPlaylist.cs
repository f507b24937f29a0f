/*
 * A COM interop user playlist whose AddFile method passes a file path as a BSTR. It returns an
 * IITOperationStatus whose InProgress flag reports whether the add is still running.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace iTunesLib
{
	[TypeIdentifier]
	[Guid("0A504DED-A0B5-465A-8A94-50E20D7DF692")]
	[ComImport]
	public interface IITUserPlaylist : IITPlaylist
	{
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IITOperationStatus AddFile([In] [MarshalAs(UnmanagedType.BStr)] string filePath);
	}
}
