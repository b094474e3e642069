using NAudio.Utils;
using NAudio.Wave;

namespace AudioDeviceManager
{
    /// <summary>
    /// Base class for converting from a WaveStream into an ISampleProvider.
    /// Required because WaveFormatExtensible needed to be supported and implicit cast of WaveFormat
    /// by default to WaveFormatExtensible is not implicit
    /// </summary>
    public abstract class SampleExtensibleProviderConverterBase : ISampleProvider
    {
        /// <summary>Source Wave Provider</summary>
        protected IWaveProvider source;
        private WaveFormat waveFormat;

        /// <summary>
        /// Initialises a new instance of the SampleExtensibleProviderConverterBase class
        /// </summary>
        /// <param name="source">Source wave provider</param>
        public SampleExtensibleProviderConverterBase(IWaveProvider source)
        {
            this.source = source;
            // The output always declares 32 bits at the source rate and channel count, whatever
            // the source depth, because samples come out as floats.
            waveFormat = new WaveFormatExtensible(source.WaveFormat.SampleRate, 32, source.WaveFormat.Channels);
        }

        /// <summary>
        /// Gets the WaveFormat
        /// </summary>
        public WaveFormat WaveFormat
        {
            get { return this.waveFormat; }
        }

        /// <summary>Abstract methods to override</summary>
        public abstract int Read(float[] buffer, int offset, int count);

        /// <summary>
        /// Helper function
        /// </summary>
        protected byte[] sourceBuffer;
        protected void EnsureSourceBuffer(int sourceBytesRequired)
        {
            // The buffer is reused across reads and only replaced when a larger read needs more
            // room.
            this.sourceBuffer = BufferHelpers.Ensure(this.sourceBuffer, sourceBytesRequired);
        }
    }
}
