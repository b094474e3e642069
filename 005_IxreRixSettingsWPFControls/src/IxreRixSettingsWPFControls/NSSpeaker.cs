/*
 * Holds one speaker's configuration and plays its test audio through an ObnenexAudioPlayer on the
 * device named by MMDeviceId. Setting SpeakerId fills the channel setting, default radian angle
 * and audio mask from ESpeakersDeflautValues. Play and StartLoopAudio each stop and dispose the
 * current player and build a fresh one under audioPlayerLock. A successful start sets
 * NSSpeakerButton.IsPlaying to true, and the player's AudioStopped event sets it back to false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    public class NSSpeakerList : List<NSSpeaker>
    {
    }

    public class NSSpeaker
    {
        /// <summary>
        /// Shared by every speaker: raised in audioStarted and lowered in audioStopped only while
        /// above zero, so it never goes negative.
        /// </summary>
        private static int numAudioPlay = 0;

        private ESpeakerId speakerId;

        public ESpeakerId SpeakerId
        {
            get
            {
                return speakerId;
            }
            set
            {
                // The lookups run before speakerId is stored, so an unknown id throws from the
                // first lookup and leaves all four fields at their previous values.
                nsAudioChannelSetting = ESpeakersDeflautValues.GetEIxreRixSetting(value);
                defRadAngle = ESpeakersDeflautValues.GetDefaultRadAngle(value);
                audioMask = ESpeakersDeflautValues.GetEAudioMask(value);
                speakerId = value;
            }
        }
        public EIxreRixSetting NSAudioChannelSetting
        {
            get
            {
                return nsAudioChannelSetting;
            }
        }

        public EAudioMask NSAudioMask
        {
            get
            {
                return audioMask;
            }
        }

        public string NSAudioFile { get; set; }
        public string NSLoopedAudioFile { get; set; }
        public double DefaultRadAngle
        {
            get
            {
                return defRadAngle;
            }
        }
        /// <summary>
        /// Separate from DefaultRadAngle and not set by SpeakerId, so it stays 0 until assigned.
        /// </summary>
        public double NSRadAngle { get; set; }
        public string MMDeviceId { get; set; }
        public IxreRixSettingsSpeakerButton NSSpeakerButton { get; set; }

        public object NSSpkTooltip { get; set; }

        public static readonly DependencyProperty NSSpkTooltipProperty =
            DependencyProperty.Register("NSSpkTooltip", typeof(object),
                typeof(NSSpeaker));

        private EIxreRixSetting nsAudioChannelSetting = EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT;
        private double defRadAngle = 30.0;
        private EAudioMask audioMask = EAudioMask.k_STEREO;
        private AudioDeviceManager.ObnenexAudioPlayer audioPlayer;
        /// <summary>
        /// Guards audioPlayer, which Play and StartLoopAudio replace, so it is never itself the
        /// object locked.
        /// </summary>
        private readonly object audioPlayerLock = new object();

        public NSSpeaker()
        {
            audioPlayer = new AudioDeviceManager.ObnenexAudioPlayer();
        }

        /// <summary>
        /// Compares only the channel setting, which ignores layout: FrontLeft20 and FrontLeft71
        /// speakers are equal, so NSSpeakerList lookups such as Contains or IndexOf match any
        /// speaker at the same position.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((NSSpeaker)obj).NSAudioChannelSetting.Equals(NSAudioChannelSetting);
        }

        public override int GetHashCode()
        {
            return NSAudioChannelSetting.GetHashCode();
        }

        public void Play()
        {
            try
            {
                lock (this.audioPlayerLock)
                {
                    // Any sound already playing on this speaker is stopped and its player disposed
                    // before a one-shot player is built for NSAudioFile on MMDeviceId.
                    audioPlayer.Stop();
                    audioPlayer.Dispose();
                    audioPlayer = new AudioDeviceManager.ObnenexAudioPlayer();
                    audioPlayer.IsLooped = false;
                    audioPlayer.SetMMDevice(MMDeviceId);
                    audioPlayer.Load(NSAudioFile);
                    audioPlayer.AudioStopped += ObnenexAudioPlayer_AudioStopped;

                    // IsPlaying and the counter change only when the player reports a successful
                    // start; any exception, including one from Load or a null NSSpeakerButton, is
                    // swallowed by the outer catch.
                    if (audioPlayer.Play())
                    {
                        audioStarted();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void StartLoopAudio()
        {
            try
            {
                // With no looped file set, the current player is left untouched and nothing
                // starts.
                if (NSLoopedAudioFile == null)
                    return;

                lock (this.audioPlayerLock)
                {
                    audioPlayer.Stop();
                    audioPlayer.Dispose();
                    audioPlayer = new AudioDeviceManager.ObnenexAudioPlayer();
                    audioPlayer.IsLooped = true;
                    audioPlayer.SetMMDevice(MMDeviceId);
                    audioPlayer.Load(NSLoopedAudioFile);
                    audioPlayer.AudioStopped += ObnenexAudioPlayer_AudioStopped;

                    if (audioPlayer.Play())
                    {
                        audioStarted();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void StopLoopAudio()
        {
            try
            {
                lock (this.audioPlayerLock)
                {
                    // Stops but keeps the player; it is disposed by the next Play or
                    // StartLoopAudio.
                    audioPlayer.Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Taking audioPlayerLock keeps this update from interleaving with a Play or StartLoopAudio
        /// that is swapping the player.
        /// </summary>
        private void ObnenexAudioPlayer_AudioStopped(object sender, EventArgs e)
        {
            lock (audioPlayerLock)
            {
                audioStopped();
            }
        }

        private void audioStarted()
        {
            numAudioPlay++;
            NSSpeakerButton.IsPlaying = true;
        }

        private void audioStopped()
        {
            NSSpeakerButton.IsPlaying = false;
            if (numAudioPlay > 0)
            {
                numAudioPlay--;
            }
        }
    }
}
