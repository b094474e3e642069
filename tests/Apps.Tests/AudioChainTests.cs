/*
 * Each test writes raw samples to its own temporary WAV file and reads them back through a
 * LoopStream, a SampleExtensibleChannel and a SampleExtensibleToWaveProvider. It then checks the
 * float bytes that come out. Chain keeps the reader in _reader so Dispose can close it before
 * deleting the file. The last two tests build each chain stage alone to check which input formats
 * it refuses.
 */
using System;
using System.IO;
using AudioDeviceManager;
using NAudio.Wave;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// The chain ObnenexAudioPlayer.Load builds: file, LoopStream, SampleExtensibleChannel,
    /// SampleExtensibleToWaveProvider.
    /// </summary>
    public class AudioChainTests : IDisposable
    {
        /// <summary>
        /// A new GUID name for each test instance keeps tests from sharing or overwriting one file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
        private WaveFileReader _reader;

        public void Dispose()
        {
            _reader?.Dispose();
            File.Delete(_file);
        }

        private IWaveProvider Chain(WaveFormat format, byte[] data, bool looped)
        {
            // Disposing the writer at the end of the using block finishes the WAV header before
            // the reader opens the file.
            using (WaveFileWriter writer = new WaveFileWriter(_file, format))
            {
                writer.Write(data, 0, data.Length);
            }
            _reader = new WaveFileReader(_file);
            LoopStream loopStream = new LoopStream(_reader);
            loopStream.EnableLooping = looped;
            return new SampleExtensibleToWaveProvider(new SampleExtensibleChannel(loopStream));
        }

        private static float[] ReadFloats(IWaveProvider output, int floatCount, out int floatsRead)
        {
            // Four bytes per float; Read returns a byte count, so dividing by 4 gives the floats
            // produced, and any unfilled tail stays 0f.
            byte[] bytes = new byte[floatCount * 4];
            floatsRead = output.Read(bytes, 0, bytes.Length) / 4;
            float[] samples = new float[floatCount];
            Buffer.BlockCopy(bytes, 0, samples, 0, bytes.Length);
            return samples;
        }

        [Fact]
        public void Mono24BitExtensible_ComesOutAsStereoFloats()
        {
            // 0x400000, -0x400000 and 0x000001, little-endian.
            byte[] data = { 0x00, 0x00, 0x40, 0x00, 0x00, 0xC0, 0x01, 0x00, 0x00 };
            IWaveProvider output = Chain(new WaveFormatExtensible(48000, 24, 1), data, false);

            // Three mono samples come out as six floats, each sample once per stereo channel;
            // 0x400000 over 2^23 is 0.5, and 0x000001 is the smallest 24-bit step.
            float[] samples = ReadFloats(output, 6, out int read);

            Assert.Equal(WaveFormatEncoding.IeeeFloat, output.WaveFormat.Encoding);
            Assert.Equal(2, output.WaveFormat.Channels);
            Assert.Equal(6, read);
            Assert.Equal(new[] { 0.5f, 0.5f, -0.5f, -0.5f, 1f / 8388608, 1f / 8388608 }, samples);
        }

        [Fact]
        public void Looped_WrapsToTheStartAndFillsTheRequest()
        {
            // Three 16-bit samples: 0.5, -0.25, 0.125.
            byte[] data = { 0x00, 0x40, 0x00, 0xE0, 0x00, 0x10 };
            IWaveProvider output = Chain(new WaveFormat(8000, 16, 1), data, true);

            // 14 floats are seven stereo frames against a three-frame file, so the loop wraps
            // twice and ends on the first sample again.
            float[] samples = ReadFloats(output, 14, out int read);

            Assert.Equal(14, read);
            Assert.Equal(new[] { 0.5f, 0.5f, -0.25f, -0.25f, 0.125f, 0.125f, 0.5f, 0.5f, -0.25f, -0.25f, 0.125f, 0.125f, 0.5f, 0.5f }, samples);
        }

        [Fact]
        public void NotLooped_ReturnsShortAtTheEnd()
        {
            byte[] data = { 0x00, 0x40, 0x00, 0xE0, 0x00, 0x10 };
            IWaveProvider output = Chain(new WaveFormat(8000, 16, 1), data, false);

            // Without looping the first read stops after the file's six floats, and a read past
            // the end gives none.
            ReadFloats(output, 14, out int read);
            ReadFloats(output, 14, out int readAfterEnd);

            Assert.Equal(6, read);
            Assert.Equal(0, readAfterEnd);
        }

        [Fact]
        public void SampleExtensibleChannel_Refuses32BitPcm()
        {
            // Eight zero bytes of 32-bit mono PCM, a format the channel constructor rejects.
            RawSourceWaveStream source = new RawSourceWaveStream(new MemoryStream(new byte[8]), new WaveFormat(8000, 32, 1));

            Assert.Throws<InvalidOperationException>(() => new SampleExtensibleChannel(source));
        }

        [Fact]
        public void SampleExtensibleToWaveProvider_RefusesASourceThatIsNotFloat()
        {
            Assert.Throws<ArgumentException>(() => new SampleExtensibleToWaveProvider(new PcmSamples()));
        }

        /// <summary>
        /// Reports 16-bit PCM rather than IEEE float, which is all the wrapper's constructor needs
        /// to see to throw.
        /// </summary>
        private class PcmSamples : ISampleProvider
        {
            public WaveFormat WaveFormat { get; } = new WaveFormat(8000, 16, 2);

            public int Read(float[] buffer, int offset, int count)
            {
                return 0;
            }
        }
    }
}
