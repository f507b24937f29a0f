// Stand-in for the Media Foundation encoder members the audio screen calls that NAudio 2.2.1
// (NAudio.Wasapi) keeps private: the output media type, a sink writer for a file and the
// conversion of one buffer. It derives from NAudio's MediaFoundationEncoder and does the work
// through NAudio's public Media Foundation API.
using System;
using System.Runtime.InteropServices;
using NAudio.MediaFoundation;
using NAudio.Wave;

namespace AlneVia
{
    public class MediaFoundationEncoder : NAudio.Wave.MediaFoundationEncoder
    {
        public readonly MediaType outputMediaType;

        public MediaFoundationEncoder(MediaType outputMediaType)
            : base(outputMediaType)
        {
            this.outputMediaType = outputMediaType;
        }

        /// <summary>
        /// Media Foundation picks the container from the file's extension.
        /// </summary>
        public static IMFSinkWriter CreateSinkWriter(string outputFile)
        {
            MediaFoundationApi.Startup();
            IMFAttributes attributes = MediaFoundationApi.CreateAttributes(1);
            attributes.SetUINT32(MediaFoundationAttributes.MF_READWRITE_ENABLE_HARDWARE_TRANSFORMS, 1);
            try
            {
                IMFSinkWriter writer;
                MediaFoundationInterop.MFCreateSinkWriterFromURL(outputFile, null, attributes, out writer);
                return writer;
            }
            finally
            {
                Marshal.ReleaseComObject(attributes);
            }
        }

        /// <summary>
        /// Reads one buffer from the input and writes it to the stream as one sample starting at
        /// position (100-ns units). Returns the sample's duration in 100-ns units, 0 at the end of
        /// the input.
        /// </summary>
        public static long ConvertOneBuffer(IMFSinkWriter writer, int streamIndex, IWaveProvider input, long position, byte[] managedBuffer)
        {
            int read = input.Read(managedBuffer, 0, managedBuffer.Length);
            if (read <= 0)
            {
                return 0;
            }
            long duration = 10000000L * read / input.WaveFormat.AverageBytesPerSecond;
            IMFMediaBuffer buffer = MediaFoundationApi.CreateMemoryBuffer(read);
            IMFSample sample = MediaFoundationApi.CreateSample();
            try
            {
                IntPtr data;
                int maxLength;
                int currentLength;
                buffer.Lock(out data, out maxLength, out currentLength);
                Marshal.Copy(managedBuffer, 0, data, read);
                buffer.Unlock();
                buffer.SetCurrentLength(read);
                sample.AddBuffer(buffer);
                sample.SetSampleTime(position);
                sample.SetSampleDuration(duration);
                writer.WriteSample(streamIndex, sample);
            }
            finally
            {
                Marshal.ReleaseComObject(sample);
                Marshal.ReleaseComObject(buffer);
            }
            return duration;
        }
    }
}
