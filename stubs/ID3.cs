// Stand-in for the ID3 tag library the audio screen was written against, which no registry
// serves. It keeps the frames the screen sets (text frames and attached pictures) and hands the
// writing of the ID3v2 tag to TagLibSharp. Save tags the MP3 it is given and moves it to the
// path the tag was opened for, so the made file ends up under its final name.
using System.Collections.Generic;
using System.IO;
using ID3.ID3v2_3Frames.BFrames;

namespace ID3
{
    /// <summary>
    /// Values are the frame flag bits as TagLib's Id3v2.FrameFlags.
    /// </summary>
    public enum FrameFlags
    {
        None = 0
    }

    /// <summary>
    /// Values are the ID3v2 text-encoding bytes, as TagLib's StringType.
    /// </summary>
    public enum TextEncodings
    {
        Ascii = 0
    }

    public class ID3Version
    {
        public int Minor { get; internal set; }
    }

    public class ID3v2
    {
        internal readonly Dictionary<string, string> TextFrames = new Dictionary<string, string>();

        public ID3v2()
        {
            AttachedPictureFrames = new List<AttachedPictureFrame>();
            VersionInfo = new ID3Version();
        }

        public List<AttachedPictureFrame> AttachedPictureFrames { get; private set; }

        /// <summary>
        /// Only a tag with HaveTag set is written to the file.
        /// </summary>
        public bool HaveTag { get; set; }

        public ID3Version VersionInfo { get; private set; }

        public void SetMinorVersion(int minor)
        {
            VersionInfo.Minor = minor;
        }

        public void SetTextFrame(string frameId, string text)
        {
            TextFrames[frameId] = text;
        }
    }

    public class ID3Info
    {
        private readonly string FilePath;

        /// <summary>
        /// The tag is built anew, so nothing is read from the file whatever loadData says.
        /// </summary>
        public ID3Info(string filePath, bool loadData)
        {
            FilePath = filePath;
            ID3v2Info = new ID3v2();
        }

        public ID3v2 ID3v2Info { get; private set; }

        /// <summary>
        /// Writes the tag as ID3v2.minor into the MP3 at audioPath, then moves that file to the
        /// path this tag was opened for, replacing any file there.
        /// </summary>
        public void Save(int minor, string audioPath)
        {
            using (TagLib.Mpeg.AudioFile file = new TagLib.Mpeg.AudioFile(audioPath))
            {
                TagLib.Id3v2.Tag tag = (TagLib.Id3v2.Tag)file.GetTag(TagLib.TagTypes.Id3v2, ID3v2Info.HaveTag);
                if (tag != null)
                {
                    tag.Version = (byte)minor;
                    foreach (KeyValuePair<string, string> frame in ID3v2Info.TextFrames)
                    {
                        tag.SetTextFrame(frame.Key, frame.Value);
                    }
                    foreach (AttachedPictureFrame picture in ID3v2Info.AttachedPictureFrames)
                    {
                        TagLib.Id3v2.AttachmentFrame apic = new TagLib.Id3v2.AttachmentFrame();
                        apic.Flags = (TagLib.Id3v2.FrameFlags)picture.Flags;
                        apic.Description = picture.Description;
                        apic.TextEncoding = (TagLib.StringType)picture.TextEncoding;
                        apic.MimeType = picture.MIMEType;
                        apic.Type = (TagLib.PictureType)picture.PictureType;
                        apic.Data = new TagLib.ByteVector(picture.Data.ToArray());
                        tag.AddFrame(apic);
                    }
                }
                file.Save();
            }
            if (!string.Equals(audioPath, FilePath, System.StringComparison.OrdinalIgnoreCase))
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                File.Move(audioPath, FilePath);
            }
        }
    }
}

namespace ID3.ID3v2_3Frames.BFrames
{
    public class AttachedPictureFrame
    {
        /// <summary>
        /// Values are the ID3v2 picture-type bytes, as TagLib's PictureType.
        /// </summary>
        public enum PictureTypes
        {
            Other = 0
        }

        public AttachedPictureFrame(FrameFlags flags, string description, TextEncodings textEncoding, string mimeType, PictureTypes pictureType, MemoryStream data)
        {
            Flags = flags;
            Description = description;
            TextEncoding = textEncoding;
            MIMEType = mimeType;
            PictureType = pictureType;
            Data = data;
        }

        public FrameFlags Flags { get; private set; }
        public string Description { get; private set; }
        public TextEncodings TextEncoding { get; private set; }
        public string MIMEType { get; private set; }
        public PictureTypes PictureType { get; private set; }
        public MemoryStream Data { get; private set; }
    }
}
