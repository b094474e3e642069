/*
 * Names four speaker layouts, each with a fixed integer mask; no combinations are declared
 * members.
 */
using NAudio.CoreAudioApi;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;


namespace IxreRixSettingsWPFControls
{
    public enum EAudioMask
    {
        k_STEREO = 3,
        k_QUADRI = 51,
        k_5POINT1 = 63,
        k_7POINT1 = 1599 
    }

   

}
