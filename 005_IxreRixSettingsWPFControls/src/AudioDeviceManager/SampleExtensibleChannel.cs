using System;
using System.Linq;
using System.Text;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace AudioDeviceManager
{
    /// <summary>
    /// Wraps a wave stream as float samples. Mono sources are widened to stereo, and a level meter
    /// sits ahead of the volume stage.
    /// </summary>
    public class SampleExtensibleChannel : ISampleProvider
    {
        private VolumeSampleProvider volumeProvider;
        private MeteringSampleProvider preVolumeMeter;
        private WaveFormat waveFormat;

        /// <summary>
        /// Initializes a new instance of the SampleExtensibleChannel class
        /// </summary>
        /// <param name="waveProvider">the input stream</param>
        public SampleExtensibleChannel(IWaveProvider waveProvider)
        {
            ISampleProvider sampleProvider;

            // Extensible formats at any depth other than 32 bits take the integer PCM path. 32-bit
            // extensible takes the float path below.
            if (waveProvider.WaveFormat.Encoding == WaveFormatEncoding.Pcm || (waveProvider.WaveFormat.Encoding == WaveFormatEncoding.Extensible && waveProvider.WaveFormat.BitsPerSample != 32))
            {
                if (waveProvider.WaveFormat.BitsPerSample == 8)
                {
                    sampleProvider = new Pcm8BitToSampleProvider(waveProvider);
                }
                else if (waveProvider.WaveFormat.BitsPerSample == 16)
                {
                    sampleProvider = new Pcm16BitToSampleProvider(waveProvider);
                }
                else if (waveProvider.WaveFormat.BitsPerSample == 24)
                {
                    // 24-bit input goes through the local converter, whose output format is a
                    // 32-bit extensible one.
                    sampleProvider = new Pcm24BitExtensibleToSampleProvider(waveProvider); //modified from original Pcm24BitToSampleProvider to support 24bit extensible format
                }
                else
                {
                    // Only 8, 16 and 24 bit integer depths are handled here. Any other depth
                    // throws.
                    throw new InvalidOperationException("Unsupported operation");
                }
            }
            else if (waveProvider.WaveFormat.Encoding == WaveFormatEncoding.IeeeFloat || (waveProvider.WaveFormat.Encoding == WaveFormatEncoding.Extensible && waveProvider.WaveFormat.BitsPerSample == 32))
            {
                // we can't assume it's 32 bit floats. Could be 24 bit or 64 bit
                sampleProvider = new WaveToSampleProvider(waveProvider);
            }
            else
            {
                throw new ArgumentException("Unsupported source encoding");
            }
            // Mono becomes two channels. Other channel counts pass through unchanged.
            if (sampleProvider.WaveFormat.Channels == 1)
            {
                sampleProvider = new MonoToStereoSampleProvider(sampleProvider);
            }

            // The format is read after the mono-to-stereo step, so it reports the widened channel
            // count.
            this.waveFormat = sampleProvider.WaveFormat;
            // The meter reads samples before the volume stage, so PreVolumeMeter levels are not
            // affected by Volume.
            this.preVolumeMeter = new MeteringSampleProvider(sampleProvider);
            this.volumeProvider = new VolumeSampleProvider(preVolumeMeter);
        }

        /// <summary>
        /// Reads audio from this sample provider
        /// </summary>
        /// <param name="buffer">buffer to be filled with sample data</param>
        /// <param name="offset">offset to write to within that buffer</param>
        /// <param name="sampleCount">number of samples desired</param>
        /// <returns>Number of samples read</returns>
        public int Read(float[] buffer, int offset, int sampleCount)
        {
            return volumeProvider.Read(buffer, offset, sampleCount);
        }

        /// <summary>
        /// WaveFormat of this SampleProvider
        /// </summary>
        public WaveFormat WaveFormat
        {
            get { return waveFormat; }
        }

        /// <summary>
        /// Allows adjusting the volume, 1.0f = full volume
        /// </summary>
        public float Volume
        {
            get { return this.volumeProvider.Volume; }
            set { this.volumeProvider.Volume = value; }
        }


        /// <summary>
        /// Raised periodically to inform the user of the max volume
        /// (before the volume meter)
        /// </summary>
        public event EventHandler<StreamVolumeEventArgs> PreVolumeMeter
        {
            add { this.preVolumeMeter.StreamVolume += value; }
            remove { this.preVolumeMeter.StreamVolume -= value; }
        }
    }
}
