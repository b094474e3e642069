/*
 * Fills the speaker panel in code: each of the seven listed 7.1 speaker ids gets an entry that
 * uses one sound file for both single and looped playback.
 */
using System;
using System.IO;
using System.Windows;
using IxreRixSettingsWPFControls;

namespace IxreRixSettingsExample
{
    /// <summary>
    /// The controls on the engine; the speaker panel's seven 7.1 speakers play a sound Windows
    /// ships.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // The path is built from the Windows folder at run time, so it follows wherever the
            // system is installed.
            string sSound = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Media", "Windows Ding.wav");
            NSSpeakerList speakers = new NSSpeakerList();
            foreach (ESpeakerId id in new[] { ESpeakerId.k_FrontLeft71, ESpeakerId.k_FrontRight71, ESpeakerId.k_Center71,
                ESpeakerId.k_RearLeft71, ESpeakerId.k_RearRight71, ESpeakerId.k_SideLeft71, ESpeakerId.k_SideRight71 })
            {
                NSSpeaker speaker = new NSSpeaker();
                speaker.SpeakerId = id;
                speaker.NSAudioFile = sSound;
                speaker.NSLoopedAudioFile = sSound;
                speakers.Add(speaker);
            }
            // The list is assigned once, after all seven entries have been added.
            Speakers.NSSpeakers = speakers;
        }
    }
}
