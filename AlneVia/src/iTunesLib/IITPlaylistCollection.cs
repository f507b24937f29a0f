/*
 * A COM interop view of iTunes playlists that can be enumerated and looked up by name. The
 * IndexerName attribute publishes the indexer as ItemByName, and the name is passed to COM as a
 * BSTR.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace iTunesLib
{
	[TypeIdentifier]
	[Guid("FF194254-909D-4437-9C50-3AAC2AE6305C")]
	[ComImport]
	public interface IITPlaylistCollection : IEnumerable
	{
		[DispId(1610743810)]
		[IndexerName("ItemByName")]
		IITPlaylist this[[In] [MarshalAs(UnmanagedType.BStr)] string Name]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743810)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
