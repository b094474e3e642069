using NAudio.Wave;

namespace AudioDeviceManager
{
    /// <summary>
    /// Converts 24 bit PCM extensible to floating point samples.
    /// Modified implementation from original Pcm24BitToSampleProvider (https://github.com/naudio/NAudio/blob/master/NAudio/Wave/SampleProviders/Pcm24BitToSampleProvider.cs)
    /// to support the 24 bit extensible wave format
    /// </summary>
    public class Pcm24BitExtensibleToSampleProvider : SampleExtensibleProviderConverterBase
    {
        public Pcm24BitExtensibleToSampleProvider(IWaveProvider source)
            : base(source)
        {
        }

        public override int Read(float[] buffer, int offset, int count)
        {
            // Each sample is three source bytes, so 512 samples need 1536 bytes.
            var sourceBytesRequired = count * 3;
            this.EnsureSourceBuffer(sourceBytesRequired);
            var bytesRead = this.source.Read(this.sourceBuffer, 0, sourceBytesRequired);
            var outputIndex = offset;
            for (var n = 0; n < bytesRead; n += 3)
            {
                // Bytes are little-endian, and casting the third byte to sbyte carries the sign.
                // Dividing by 2^23 maps -8388608..8388607 onto -1.0 up to just under 1.0.
                buffer[outputIndex++] = (((sbyte)this.sourceBuffer[n + 2] << 16) | (this.sourceBuffer[n + 1] << 8) | this.sourceBuffer[n]) / 8388608f;
            }
            return bytesRead / 3;
        }

    }

}
