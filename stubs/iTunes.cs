// Stand-in for the iTunes host program's COM library (iTunesLib), which is not rebuilt here: an
// in-memory library whose playlists are kept for the life of the program. Playlists are found by
// name, created by name, and take files that exist on disk; adding a file finishes at once. It
// keeps what it is given in memory only and reaches no real iTunes.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace iTunesLib
{
    public interface IITPlaylist
    {
        string Name { get; }
    }

    public class iTunesApp
    {
        private static readonly iTunesLibrarySource Library = new iTunesLibrarySource();

        public iTunesLibrarySource LibrarySource
        {
            get { return Library; }
        }

        public IITPlaylist CreatePlaylist(string playlistName)
        {
            iTunesPlaylist playlist = new iTunesPlaylist(playlistName);
            Library.Playlists.Items.Add(playlist);
            return playlist;
        }
    }

    public class iTunesLibrarySource
    {
        private readonly iTunesPlaylistCollection PlaylistCollection = new iTunesPlaylistCollection();

        public iTunesPlaylistCollection Playlists
        {
            get { return PlaylistCollection; }
        }
    }

    public class iTunesPlaylistCollection : IITPlaylistCollection
    {
        internal readonly List<IITPlaylist> Items = new List<IITPlaylist>();

        /// <summary>
        /// Null when no playlist has this name.
        /// </summary>
        public IITPlaylist this[string Name]
        {
            get
            {
                return Items.Find(p => p.Name == Name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class iTunesPlaylist : IITUserPlaylist
    {
        private readonly List<string> Files = new List<string>();

        public iTunesPlaylist(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IITOperationStatus AddFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The file to add to the playlist does not exist.", filePath);
            }
            Files.Add(filePath);
            return new iTunesOperationStatus();
        }
    }

    public class iTunesOperationStatus : IITOperationStatus
    {
        public bool InProgress
        {
            get { return false; }
        }
    }
}
