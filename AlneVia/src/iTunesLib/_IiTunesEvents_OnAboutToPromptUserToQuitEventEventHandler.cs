/*
 * A parameterless delegate for the iTunes event raised before iTunes prompts the user to quit.
 * TypeIdentifier marks it as an embedded interop type.
 */
using System.Runtime.InteropServices;

namespace iTunesLib
{
	[TypeIdentifier("9e93c96f-cf0d-43f6-8ba8-b807a3370712", "iTunesLib._IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler")]
	public delegate void _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler();
}
