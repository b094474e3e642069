using System;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace AudioDeviceManager
{
    /// <summary>
    /// Plays one wave file on a WASAPI render endpoint. Load joins the file, a LoopStream, a
    /// SampleExtensibleChannel (float stereo) and a SampleExtensibleToWaveProvider for the output.
    /// </summary>
    public class ObnenexAudioPlayer : IDisposable
    {
        private MMDevice device;
        private WaveFileReader reader;
        private IWaveProvider output;
        private WasapiOut wasapiOut;

        /// <summary>
        /// Read by Load, so it is set before Load.
        /// </summary>
        public bool IsLooped { get; set; }

        /// <summary>
        /// Raised when playback stops, at the end of a file that is not looped or on Stop. A
        /// disposed player raises it no more.
        /// </summary>
        public event EventHandler AudioStopped;

        /// <summary>
        /// Selects the render endpoint with this id; null or empty keeps the default one.
        /// </summary>
        public void SetMMDevice(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            using (MMDeviceEnumerator enumerator = new MMDeviceEnumerator())
            {
                this.device = enumerator.GetDevice(id);
            }
        }

        public void Load(string file)
        {
            this.reader = new WaveFileReader(file);
            LoopStream loopStream = new LoopStream(this.reader);
            loopStream.EnableLooping = this.IsLooped;
            this.output = new SampleExtensibleToWaveProvider(new SampleExtensibleChannel(loopStream));
        }

        /// <summary>
        /// Starts playback in shared mode; false when nothing is loaded or the device refuses.
        /// </summary>
        public bool Play()
        {
            if (this.output == null)
            {
                return false;
            }
            try
            {
                if (this.device == null)
                {
                    using (MMDeviceEnumerator enumerator = new MMDeviceEnumerator())
                    {
                        this.device = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                    }
                }
                this.wasapiOut = new WasapiOut(this.device, AudioClientShareMode.Shared, true, 200);
                this.wasapiOut.PlaybackStopped += this.WasapiOut_PlaybackStopped;
                this.wasapiOut.Init(this.output);
                this.wasapiOut.Play();
                return true;
            }
            catch (Exception)
            {
                this.CloseOutput();
                return false;
            }
        }

        public void Stop()
        {
            if (this.wasapiOut != null)
            {
                this.wasapiOut.Stop();
            }
        }

        private void WasapiOut_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            EventHandler handler = this.AudioStopped;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void CloseOutput()
        {
            if (this.wasapiOut != null)
            {
                this.wasapiOut.Dispose();
                this.wasapiOut = null;
            }
        }

        public void Dispose()
        {
            this.AudioStopped = null;
            this.CloseOutput();
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
            if (this.device != null)
            {
                this.device.Dispose();
                this.device = null;
            }
            this.output = null;
        }
    }
}
