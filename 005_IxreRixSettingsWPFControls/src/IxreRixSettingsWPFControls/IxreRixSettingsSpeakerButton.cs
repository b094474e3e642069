/*
 * Button that carries one NSSpeaker and exposes IsPlaying as a dependency property, so NSSpeaker
 * can switch it from its start and stop paths and a style or template can bind to it. IsDragging
 * and IsMovable are plain auto-properties with no behaviour in this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxreRixSettingsWPFControls
{
    public class IxreRixSettingsSpeakerButton : Button
    {
        public static readonly DependencyProperty IsPlayingProperty;

        static IxreRixSettingsSpeakerButton()
        {
            // Registered without metadata, so the default is false.
            IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(IxreRixSettingsSpeakerButton));
        }

        public IxreRixSettingsSpeakerButton()
        {
            IsPlaying = false;

            this.MouseDown += SpeakerMouseDown;
            this.MouseUp += SpeakerMouseUp;

            // Passing true for handledEventsToo runs these handlers even after Button has marked
            // the left-button events handled during a click, which would otherwise keep them from
            // being called.
            this.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(SpeakerMouseDown), true);
            this.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(SpeakerMouseUp), true);
        }

        private void SpeakerMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void SpeakerMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        #region Functional Properties

        public NSSpeaker Speaker { get; set; }

        public bool IsPlaying
        {
            get { return (bool)this.GetValue(IsPlayingProperty); }
            set { this.SetValue(IsPlayingProperty, value); }
        }

        public bool IsDragging { get; set; }

        public bool IsMovable { get; set; }

        #endregion
    }
}
