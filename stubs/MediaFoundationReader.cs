// Stand-in for the Media Foundation reader the audio screen was written against: NAudio 2.2.1
// (NAudio.Wasapi) has no reader built from a file name and a memory stream. This one derives
// from NAudio's StreamMediaFoundationReader and lets it decode the wave data in the stream.
using System.IO;
using NAudio.Wave;

namespace AlneVia
{
    public class MediaFoundationReader : StreamMediaFoundationReader
    {
        /// <summary>
        /// file names the audio file that is being made from the stream; the audio is read from
        /// the stream alone, from its start.
        /// </summary>
        public MediaFoundationReader(string file, MemoryStream stream)
            : base(Rewind(stream))
        {
        }

        private static MemoryStream Rewind(MemoryStream stream)
        {
            stream.Position = 0;
            return stream;
        }
    }
}
