using System;
using NAudio.Wave;

namespace AudioDeviceManager
{
    /// <summary>
    /// Converts ISampleProvider to IWaveProvider allows bit depth conversion
    /// Required because WaveFormatExtensible needed to be supported and implicit cast of WaveFormat
    /// by default to WaveFormatExtensible is not implicit
    /// </summary>
    public class SampleExtensibleToWaveProvider : IWaveProvider
    {
        private ISampleProvider source;

        /// <summary>
        /// Instantiates a new SampleProviderConverter
        /// </summary>
        /// <param name="source">Source sample provider</param>
        public SampleExtensibleToWaveProvider(ISampleProvider source)
        {
            // Float or extensible encodings are accepted. Bit depth is not checked for extensible
            // sources.
            if (source.WaveFormat.Encoding != WaveFormatEncoding.IeeeFloat && source.WaveFormat.Encoding != WaveFormatEncoding.Extensible)
            {
                throw new ArgumentException("Must be already floating point");
            }
            this.source = source;
        }

        /// <summary>
        /// Reads bytes from this wave stream
        /// </summary>
        /// <param name="buffer">The destination buffer</param>
        /// <param name="offset">Offset into the destination buffer</param>
        /// <param name="count">Number of bytes read</param>
        /// <returns>Number of bytes read.</returns>
        public int Read(byte[] buffer, int offset, int count)
        {
            // Each float sample is four bytes, so a request for 4096 bytes asks for 1024 samples.
            int sourceSamplesRequired = count / 4;
            // WaveBuffer lets the same array be read as floats, so the source writes straight into
            // the caller's buffer.
            WaveBuffer sourceBuffer = new WaveBuffer(buffer);
            // The byte offset is turned into a float index, so it must be a multiple of 4 to line
            // up. The sample count is scaled back to bytes.
            return source.Read(sourceBuffer.FloatBuffer, offset / 4, sourceSamplesRequired) * 4;
        }

        /// <summary>
        /// the WaveFormat of this IWaveProvider
        /// </summary>
        public WaveFormat WaveFormat
        {
            get { return source.WaveFormat; }
        }
    }
}
